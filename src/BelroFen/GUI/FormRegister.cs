using System;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    /// <summary>
    /// Registration: sends the user's name and licence key to the licence server and shows its
    /// answer. An accepted registration closes the window; a refusal stays on it.
    /// </summary>
    public partial class FormRegister : Form
    {
        public FormRegister()
        {
            InitializeComponent();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            string answer;
            Cursor = Cursors.WaitCursor;
            bool accepted = Licence.SendRegistration(txtName.Text.Trim(), txtKey.Text.Trim(), out answer);
            Cursor = Cursors.Default;

            lblAnswer.Text = answer;
            if (accepted)
            {
                MessageBox.Show(Languages.FmtResString("RegisteredMsg"), Languages.FmtResString("StringThanks"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
