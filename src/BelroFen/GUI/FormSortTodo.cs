using System;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    /// <summary>
    /// Picks up to three sort keys for the to-do list, each ascending or descending, and saves
    /// them with TodoSort.SaveSortToFile.
    /// </summary>
    public partial class FormSortTodo : Form
    {
        #region Variable Declaration

        // the order of the entries in the three lists
        private static readonly SortType[] sortTypes = new SortType[] {
            SortType.None, SortType.Created, SortType.DueDate, SortType.Priority,
            SortType.StartDate, SortType.Subject, SortType.Completed };

        private TodoSort todoSort;
        private ComboBox[] cboBoxSort;
        private RadioButton[] rdoBtnAscending;
        private RadioButton[] rdoBtnDescending;

        #endregion

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="todoSort">the sort order to edit</param>
        public FormSortTodo(TodoSort todoSort)
        {
            InitializeComponent();
            this.todoSort = todoSort;
            // Groups the designer controls so that slot i of each array belongs to SortStyles[i];
            // Load and OK loop over these arrays with the same index.
            cboBoxSort = new ComboBox[] { cboBoxSort1, cboBoxSort2, cboBoxSort3 };
            rdoBtnAscending = new RadioButton[] { rdoBtnAscending1, rdoBtnAscending2, rdoBtnAscending3 };
            rdoBtnDescending = new RadioButton[] { rdoBtnDescending1, rdoBtnDescending2, rdoBtnDescending3 };
        }

        #endregion

        #region Event handler

        private void FormSortTodo_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < 3; i++)
            {
                cboBoxSort[i].Items.Clear();
                cboBoxSort[i].Items.AddRange(new object[] {
                    Languages.FmtResString("ListItemNone"), "Created", "Due date", "Priority",
                    "Start date", "Subject", "% Completed" });
                // A stored type not found in sortTypes gives -1, which Math.Max turns into 0, so
                // that row shows None.
                cboBoxSort[i].SelectedIndex = Math.Max(0, Array.IndexOf(sortTypes, todoSort.SortStyles[i].SortType));
                rdoBtnAscending[i].Checked = todoSort.SortStyles[i].Ascending;
                rdoBtnDescending[i].Checked = !todoSort.SortStyles[i].Ascending;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 3; i++)
            {
                todoSort.SortStyles[i].SortType = sortTypes[Math.Max(0, cboBoxSort[i].SelectedIndex)];
                todoSort.SortStyles[i].Ascending = rdoBtnAscending[i].Checked;
            }

            try
            {
                todoSort.SaveSortToFile();
            }
            catch (Exception exp)
            {
                SysLog.AddLog("Sort todo: " + exp.Message);
                MessageBox.Show(exp.Message, Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion
    }
}
