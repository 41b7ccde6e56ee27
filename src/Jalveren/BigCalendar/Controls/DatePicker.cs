using System;
using System.Windows.Forms;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// A small borderless month calendar that pops up at Location (screen coordinates), reports
    /// the picked day through DateSelectedEvent and closes; it also closes when it loses focus.
    /// </summary>
    public partial class DatePicker : Form
    {
        /// <summary>
        /// Handler of DateSelectedEvent; e.Start is the picked day.
        /// </summary>
        public delegate void SelectedEventHandler(object sender, DateRangeEventArgs e);

        /// <summary>
        /// Raised when a day is picked.
        /// </summary>
        public event SelectedEventHandler DateSelectedEvent;

        /// <summary>
        /// Creates the picker; the caller sets Location and shows it.
        /// </summary>
        public DatePicker()
        {
            InitializeComponent();
        }

        private void monthCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            if (DateSelectedEvent != null)
            {
                DateSelectedEvent(this, e);
            }
            Close();
        }

        private void DatePicker_Deactivate(object sender, EventArgs e)
        {
            Close();
        }
    }
}
