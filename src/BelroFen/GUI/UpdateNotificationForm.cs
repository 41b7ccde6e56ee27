using System;
using System.Windows.Forms;
using BelroFen.Properties;

namespace BelroFen.GUI
{
    /// <summary>
    /// The start-up notice of a newer version (CheckUpdate). "Skip this version" adds the version
    /// to Settings.IgnoreVersion, so later start-up checks stay silent about it.
    /// </summary>
    public partial class UpdateNotificationForm : Form
    {
        public UpdateNotificationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The announced version, "x.y.z.w".
        /// </summary>
        public string NewVersionNumber { get; set; }

        /// <summary>
        /// Sets the text of the notice.
        /// </summary>
        public void SetUpdateMessage(string message)
        {
            lblMessage.Text = message;
        }

        /// <summary>
        /// Shows the notice and runs its message loop until it is closed. CheckUpdate calls this
        /// from the thread-pool thread that read the answer, which has no message loop of its own.
        /// </summary>
        public new void Show()
        {
            Application.Run(this);
        }

        private void btnSkip_Click(object sender, EventArgs e)
        {
            Settings.Default.IgnoreVersion += NewVersionNumber + ",";
            Settings.Default.Save();
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
