using System.Collections.Generic;
using System.Windows.Forms;
using BelroFen.Kernel.Calendars;

namespace BelroFen.GUI
{
    /// <summary>
    /// Lists the iCloud account's calendars in a grid with check boxes; the ticked ones are
    /// added when Finish is clicked.
    /// </summary>
    public partial class PageiPhoneCalendarList : PageWizard
    {
        /// <summary>
        /// The kinds of server the calendars come from.
        /// </summary>
        public enum ServerType
        {
            iCloudServer
        }

        private CalendarManager calManager;

        public PageiPhoneCalendarList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The calendar manager of the program.
        /// </summary>
        public CalendarManager CalManager
        {
            set
            {
                calManager = value;
            }
        }

        /// <summary>
        /// The calendars to offer, by their address on the server (from the account page).
        /// </summary>
        public Dictionary<string, PersonalCalendar> Calendars { get; set; }

        /// <summary>
        /// The kind of server.
        /// </summary>
        public ServerType Type { get; set; }

        /// <summary>
        /// Fills the grid with one unticked row per calendar.
        /// </summary>
        public void SetGridValue()
        {
            dataGridViewCalendars.Rows.Clear();
            if (Calendars == null)
                return;
            foreach (KeyValuePair<string, PersonalCalendar> item in Calendars)
            {
                int index = dataGridViewCalendars.Rows.Add(false, item.Value.Name);
                dataGridViewCalendars.Rows[index].Tag = item.Key;
            }
        }

        /// <summary>
        /// Adds the ticked calendars to result, by their address on the server.
        /// </summary>
        public void GetChecked(Dictionary<string, PersonalCalendar> result)
        {
            // A box ticked just before Finish is still being edited.
            dataGridViewCalendars.EndEdit();
            foreach (DataGridViewRow row in dataGridViewCalendars.Rows)
            {
                if (row.Cells[0].Value is bool && (bool)row.Cells[0].Value)
                {
                    string key = (string)row.Tag;
                    result.Add(key, Calendars[key]);
                }
            }
        }
    }
}
