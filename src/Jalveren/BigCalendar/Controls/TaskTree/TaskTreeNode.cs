namespace Jalveren.BigCalendar.Controls.TaskTree
{
    /// <summary>
    /// A node of a TaskTree; it holds its own child nodes.
    /// </summary>
    public class TaskTreeNode : TaskTree
    {
    }
}
