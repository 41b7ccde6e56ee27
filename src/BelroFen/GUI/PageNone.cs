using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// The empty recurrence page shown while the period is "None".
    /// </summary>
    public partial class PageNone : UserControl
    {
        public PageNone()
        {
            InitializeComponent();
        }
    }
}
