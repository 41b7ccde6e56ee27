using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;

namespace BelroFen.GUI
{
    /// <summary>
    /// Manages the calendar list: categories and their calendars in a tree (the check box shows
    /// or hides a calendar, a label edit renames), the selected calendar's colour, icon and
    /// default flag in a property grid, and buttons to add, remove and reorder. Every change is
    /// saved to the calendar list at once and the panels are refreshed.
    /// </summary>
    public partial class FormCalendarManagement : Form
    {
        #region member variables

        /// <summary>
        /// The open window, null when none is open.
        /// </summary>
        public static FormCalendarManagement staticForm = null;

        /// <summary>
        /// The calendar list file (CalendarManager saves to it).
        /// </summary>
        private string calendarFile;

        private CalendarManager objCalManager;

        /// <summary>
        /// The tree is being filled: its check events change nothing.
        /// </summary>
        private bool filling = false;

        #endregion

        /// <summary>
        /// Shows the calendar list of the calendar manager.
        /// </summary>
        /// <param name="calendarFile">The calendar list file</param>
        public FormCalendarManagement(string calendarFile)
        {
            InitializeComponent();
            this.calendarFile = calendarFile;
            objCalManager = CalendarManager.Instance();
            FillTree();
        }

        /// <summary>
        /// Shows the calendar list again (after calendars were added).
        /// </summary>
        public void ShouldRefresh()
        {
            FillTree();
        }

        #region private

        /// <summary>
        /// One node per category, holding one node per calendar, checked when it is shown.
        /// </summary>
        private void FillTree()
        {
            filling = true;
            treeViewCalendars.BeginUpdate();
            treeViewCalendars.Nodes.Clear();
            foreach (CalendarCategory category in objCalManager.ListCategory)
            {
                TreeNode categoryNode = new TreeNode(category.Name);
                categoryNode.Tag = category;
                bool allShown = category.ListItem.Count > 0;
                foreach (CalendarInfo info in category.ListItem)
                {
                    TreeNode node = new TreeNode(info.Name);
                    node.Tag = info;
                    node.Checked = info.IsActive;
                    allShown &= info.IsActive;
                    categoryNode.Nodes.Add(node);
                }
                categoryNode.Checked = allShown;
                treeViewCalendars.Nodes.Add(categoryNode);
            }
            treeViewCalendars.ExpandAll();
            treeViewCalendars.EndUpdate();
            propertyGridCalendar.SelectedObject = null;
            filling = false;
        }

        /// <summary>
        /// Selects the node of a category or calendar.
        /// </summary>
        private void SelectNode(object item)
        {
            foreach (TreeNode categoryNode in treeViewCalendars.Nodes)
            {
                if (categoryNode.Tag == item)
                    treeViewCalendars.SelectedNode = categoryNode;
                foreach (TreeNode node in categoryNode.Nodes)
                {
                    if (node.Tag == item)
                        treeViewCalendars.SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// The category of the selected node (the node's own or its calendar's), or null.
        /// </summary>
        private CalendarCategory SelectedCategory()
        {
            TreeNode node = treeViewCalendars.SelectedNode;
            if (node == null)
                return null;
            if (node.Parent != null)
                node = node.Parent;
            return node.Tag as CalendarCategory;
        }

        /// <summary>
        /// Saves the calendar list and has the panels load and draw the calendars again.
        /// </summary>
        private void SaveAndRefresh()
        {
            objCalManager.SaveToFile();
            FormParent.ShouldRefresh(RefreshType.All);
        }

        /// <summary>
        /// Shows or hides a calendar. A calendar whose file did not load cannot be shown.
        /// </summary>
        private bool ShowCalendar(CalendarInfo info, bool show)
        {
            if (show && (info.CalObject == null || !info.CalObject.HasiCalObject))
            {
                MessageBox.Show("Open this calendar failed. Please try to" +
                    " remove it from the calendar list and add it again.",
                    Languages.FmtResString("StringWarning"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
            info.IsActive = show;
            return true;
        }

        /// <summary>
        /// Removes the selected calendar, or the selected category with its calendars, from the
        /// calendar list. The calendars' files stay.
        /// </summary>
        private void RemoveSelected()
        {
            TreeNode node = treeViewCalendars.SelectedNode;
            if (node == null)
                return;
            if (node.Tag is CalendarInfo)
                objCalManager.RemoveCalendarInfo((CalendarInfo)node.Tag);
            else
                objCalManager.RemoveCategory((CalendarCategory)node.Tag);
            SaveAndRefresh();
            FillTree();
        }

        /// <summary>
        /// Moves the selected calendar one place up (-1) or down (1); past the first or last place
        /// of its category it goes to the end of the category before or the start of the one after.
        /// </summary>
        private void MoveSelected(int step)
        {
            TreeNode node = treeViewCalendars.SelectedNode;
            if (node == null || !(node.Tag is CalendarInfo))
                return;
            CalendarInfo info = (CalendarInfo)node.Tag;
            CalendarCategory category = (CalendarCategory)node.Parent.Tag;
            int index = category.ListItem.IndexOf(info) + step;
            if (index >= 0 && index < category.ListItem.Count)
            {
                objCalManager.MoveCalendarTo(info, category.ListItem[index]);
            }
            else
            {
                int categoryIndex = objCalManager.ListCategory.IndexOf(category) + step;
                if (categoryIndex < 0 || categoryIndex >= objCalManager.ListCategory.Count)
                    return;
                CalendarCategory destination = objCalManager.ListCategory[categoryIndex];
                objCalManager.MoveCalendarTo(info, destination, step < 0 ? destination.ListItem.Count : 0);
            }
            SaveAndRefresh();
            FillTree();
            SelectNode(info);
        }

        private void treeViewCalendars_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (filling)
                return;
            filling = true;
            CalendarInfo info = e.Node.Tag as CalendarInfo;
            if (info != null)
            {
                if (!ShowCalendar(info, e.Node.Checked))
                    e.Node.Checked = info.IsActive;
            }
            else
            {
                // A category's check box shows or hides all its calendars.
                foreach (TreeNode node in e.Node.Nodes)
                {
                    ShowCalendar((CalendarInfo)node.Tag, e.Node.Checked);
                    node.Checked = ((CalendarInfo)node.Tag).IsActive;
                }
            }
            filling = false;
            SaveAndRefresh();
        }

        private void treeViewCalendars_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CalendarInfo info = e.Node.Tag as CalendarInfo;
            propertyGridCalendar.SelectedObject = info == null ? null : new CalendarProperties(objCalManager, info);
        }

        private void treeViewCalendars_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit was cancelled.
            if (e.Label == null || e.Label.Trim() == "")
            {
                e.CancelEdit = true;
                return;
            }
            CalendarInfo info = e.Node.Tag as CalendarInfo;
            if (info != null)
            {
                info.Name = e.Label;
            }
            else
            {
                CalendarCategory category = (CalendarCategory)e.Node.Tag;
                string oldName = category.Name;
                category.Name = e.Label;
                if (objCalManager.IsCategoryNameExist(category))
                {
                    category.Name = oldName;
                    e.CancelEdit = true;
                    MessageBox.Show("A category with this name already exists.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            SaveAndRefresh();
        }

        private void propertyGridCalendar_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            SaveAndRefresh();
        }

        private void btnAddCalendar_Click(object sender, EventArgs e)
        {
            CalendarCategory category = SelectedCategory();
            if (FormCalendarAdd.staticForm == null)
            {
                FormCalendarAdd.staticForm = new FormCalendarAdd(category == null ? "" : category.Name);
                FormCalendarAdd.staticForm.Show();
            }
            else
            {
                FormCalendarAdd.staticForm.Activate();
            }
        }

        private void btnAddCategory_Click(object sender, EventArgs e)
        {
            CalendarCategory category = new CalendarCategory();
            category.Name = "New category";
            for (int i = 2; objCalManager.IsCategoryNameExist(category); i++)
            {
                category.Name = "New category " + i;
            }
            objCalManager.ListCategory.Add(category);
            objCalManager.SaveToFile();
            FillTree();
            SelectNode(category);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            TreeNode node = treeViewCalendars.SelectedNode;
            if (node == null)
                return;
            if (MessageBox.Show("Remove \"" + node.Text + "\" from the calendar list?", this.Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RemoveSelected();
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormCalendarManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            staticForm = null;
        }

        #endregion

        #region CalendarProperties

        /// <summary>
        /// What the property grid shows of a calendar; a change goes to the calendar at once.
        /// </summary>
        internal class CalendarProperties
        {
            private CalendarManager objCalManager;
            private CalendarInfo info;

            /// <summary>
            /// Shows a calendar of the manager.
            /// </summary>
            public CalendarProperties(CalendarManager objCalManager, CalendarInfo info)
            {
                this.objCalManager = objCalManager;
                this.info = info;
            }

            /// <summary>
            /// The colour of the calendar's events, also kept in its file.
            /// </summary>
            [Description("The colour of the calendar's events.")]
            public Color Color
            {
                get { return info.Color; }
                set
                {
                    if (info.CalObject != null && info.CalObject.HasiCalObject)
                        info.CalObject.SetColorProperty(value);
                    else
                        info.Color = value;
                }
            }

            /// <summary>
            /// The calendar's icon file.
            /// </summary>
            [Description("The calendar's icon.")]
            [Editor(typeof(IconCustomFileNameEditor), typeof(UITypeEditor))]
            public string Icon
            {
                get { return info.Icon; }
                set { info.Icon = value; }
            }

            /// <summary>
            /// New events go to this calendar.
            /// </summary>
            [Description("New events go to this calendar.")]
            public bool Default
            {
                get { return info.AsDefault; }
                set
                {
                    if (value)
                        objCalManager.SetDefaultCalendar(info);
                    else
                        info.AsDefault = false;
                }
            }
        }

        #endregion
    }
}
