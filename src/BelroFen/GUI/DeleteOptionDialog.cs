using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// Asked before a recurring event is deleted: the whole series, or only the chosen
    /// occurrence.
    /// </summary>
    public partial class DeleteOptionDialog : Form
    {
        public DeleteOptionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when the whole series is to be deleted, false for only this occurrence. Read it
        /// after ShowDialog returned OK.
        /// </summary>
        public bool DeleteSerials
        {
            get { return rdoBtnSerials.Checked; }
        }
    }
}
