using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// Local calendar page: the name of a new calendar, or an existing .ics file chosen with
    /// Browse. The host reads txtBoxFilename when Finish is clicked.
    /// </summary>
    public partial class PageLocalCalendar : PageWizard
    {
        public PageLocalCalendar()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtBoxFilename.Text = openFileDialog.FileName;
            }
        }
    }
}
