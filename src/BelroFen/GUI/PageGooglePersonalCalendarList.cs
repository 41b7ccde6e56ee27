using System.Collections.Generic;
using System.Windows.Forms;
using BelroFen.Kernel.Calendars;

namespace BelroFen.GUI
{
    /// <summary>
    /// Lists the Google account's calendars and task lists with check boxes; the ticked ones are
    /// added when Finish is clicked.
    /// </summary>
    public partial class PageGooglePersonalCalendarList : PageWizard
    {
        private CalendarManager calManager;

        public PageGooglePersonalCalendarList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The calendar manager of the program.
        /// </summary>
        public CalendarManager CalManager
        {
            set
            {
                calManager = value;
            }
        }

        /// <summary>
        /// The account's calendars, by calendar ID (from the account page).
        /// </summary>
        public Dictionary<string, PersonalCalendar> Calendars { get; set; }

        /// <summary>
        /// The account's task lists, by task list ID (from the account page).
        /// </summary>
        public Dictionary<string, PersonalTaskList> TaskLists { get; set; }

        /// <summary>
        /// Fills the tree: the account's calendars under one node, its task lists under another.
        /// </summary>
        public void SetTreeNodes(string userId)
        {
            treeViewCalendars.Nodes.Clear();

            TreeNode calendarsNode = new TreeNode("Calendars (" + userId + ")");
            if (Calendars != null)
            {
                foreach (KeyValuePair<string, PersonalCalendar> item in Calendars)
                {
                    TreeNode node = new TreeNode(item.Value.Name);
                    node.Tag = item.Key;
                    calendarsNode.Nodes.Add(node);
                }
            }
            treeViewCalendars.Nodes.Add(calendarsNode);

            TreeNode taskListsNode = new TreeNode("Task lists (" + userId + ")");
            if (TaskLists != null)
            {
                foreach (KeyValuePair<string, PersonalTaskList> item in TaskLists)
                {
                    TreeNode node = new TreeNode(item.Value.Name);
                    node.Tag = item.Key;
                    taskListsNode.Nodes.Add(node);
                }
            }
            treeViewCalendars.Nodes.Add(taskListsNode);

            treeViewCalendars.ExpandAll();
        }

        /// <summary>
        /// The ticked calendars and task lists, by their IDs.
        /// </summary>
        public void GetChecked(out Dictionary<string, PersonalCalendar> calendars, out Dictionary<string, PersonalTaskList> taskLists)
        {
            calendars = new Dictionary<string, PersonalCalendar>();
            taskLists = new Dictionary<string, PersonalTaskList>();
            if (treeViewCalendars.Nodes.Count < 2)
                return;

            foreach (TreeNode node in treeViewCalendars.Nodes[0].Nodes)
            {
                if (node.Checked)
                    calendars.Add((string)node.Tag, Calendars[(string)node.Tag]);
            }
            foreach (TreeNode node in treeViewCalendars.Nodes[1].Nodes)
            {
                if (node.Checked)
                    taskLists.Add((string)node.Tag, TaskLists[(string)node.Tag]);
            }
        }

        private void treeViewCalendars_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Ticking a group node ticks (or clears) everything under it.
            if (e.Action != TreeViewAction.Unknown)
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = e.Node.Checked;
                }
            }
        }
    }
}
