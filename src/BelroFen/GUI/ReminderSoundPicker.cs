using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// Picks the sound file a reminder plays and whether it plays at all. OK reports both
    /// through OnMsgReport; Cancel reports nothing.
    /// </summary>
    public partial class ReminderSoundPicker : Form
    {
        /// <summary>
        /// Carries the chosen sound file and the "play sound" flag back to the owner.
        /// </summary>
        public delegate void MsgReport(string path, bool reminderChecked);

        /// <summary>
        /// Raised when the user confirms with OK.
        /// </summary>
        public event MsgReport OnMsgReport;

        public ReminderSoundPicker(string soundPath, bool soundChecked)
        {
            InitializeComponent();
            txtBoxPath.Text = soundPath;
            ckBoxSound.Checked = soundChecked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (openFileSoundDialog.ShowDialog() == DialogResult.OK)
            {
                txtBoxPath.Text = openFileSoundDialog.FileName;
                ckBoxSound.Checked = true;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (OnMsgReport != null)
            {
                OnMsgReport(txtBoxPath.Text, ckBoxSound.Checked);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
