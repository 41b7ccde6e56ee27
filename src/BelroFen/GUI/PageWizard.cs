using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// Base of the add-calendar wizard's pages: a heading, a sub-heading, a separator line and
    /// the Back, Next and Cancel buttons, whose clicks are passed on to the host as events.
    /// </summary>
    public partial class PageWizard : UserControl
    {
        /// <summary>
        /// Handler of a page's Back, Next or Cancel click; sender is the page.
        /// </summary>
        public delegate void PageClick(PageWizard sender, EventArgs e);

        /// <summary>
        /// Raised when Next (or Finish) is clicked.
        /// </summary>
        public event PageClick OnNextClick;

        /// <summary>
        /// Raised when Back is clicked.
        /// </summary>
        public event PageClick OnBackClick;

        /// <summary>
        /// Raised when Cancel is clicked.
        /// </summary>
        public event PageClick OnCancelClick;

        public PageWizard()
        {
            InitializeComponent();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (OnBackClick != null)
                OnBackClick(this, e);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (OnNextClick != null)
                OnNextClick(this, e);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (OnCancelClick != null)
                OnCancelClick(this, e);
        }
    }
}
