namespace Jalveren.BigCalendar.Controls.CalendarTree
{
    /// <summary>
    /// A node of a CalendarTree; it holds its own child nodes.
    /// </summary>
    public class CalendarTreeNode : CalendarTree
    {
    }
}
