using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;

namespace BelroFen.GUI
{
    /// <summary>
    /// iCloud account page: the account (saved accounts are offered) and its password. Retrieve
    /// finds the account's calendars on the server named by the ICloudServerUrl setting.
    /// </summary>
    public partial class PageiPhoneCalendarAccount : PageWizard
    {
        /// <summary>
        /// The kinds of server the page signs in to.
        /// </summary>
        public enum ServerType
        {
            iCloudServer
        }

        private CalendarManager calManager;

        private Dictionary<string, PersonalCalendar> calendars;

        public PageiPhoneCalendarAccount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The calendar manager, whose saved iCloud accounts SetAccount offers.
        /// </summary>
        public CalendarManager CalManager
        {
            set
            {
                calManager = value;
            }
        }

        /// <summary>
        /// The kind of server.
        /// </summary>
        public ServerType Type { get; set; }

        /// <summary>
        /// The calendars found by Retrieve, by their address on the server.
        /// </summary>
        public Dictionary<string, PersonalCalendar> Calendars
        {
            get
            {
                return calendars;
            }
        }

        /// <summary>
        /// Fills the account list with the saved iCloud accounts.
        /// </summary>
        public void SetAccount()
        {
            comboBoxAccount.Items.Clear();
            foreach (KeyValuePair<string, AccountInfo> kt in calManager.ICloudAccount)
            {
                comboBoxAccount.Items.Add(kt.Key);
            }
        }

        /// <summary>
        /// True when the account or the password is empty or only whitespace.
        /// </summary>
        public bool isNullText()
        {
            return comboBoxAccount.Text.Trim() == "" || textBoxPassword.Text.Trim() == "";
        }

        /// <summary>
        /// Signs in to the server, finds the account's calendar home from its principal and lists
        /// the calendars in it. Shows the error and returns false when that fails.
        /// </summary>
        public bool Retrieve()
        {
            try
            {
                Uri server = new Uri(Properties.Settings.Default.ICloudServerUrl);
                CalDavServer dav = new CalDavServer(comboBoxAccount.Text, textBoxPassword.Text, server.ToString());
                // The principal is ".../principal/" on iCloud, with the calendars in
                // ".../calendars/"; elsewhere the principal is the calendar home itself.
                string principal = dav.GetPrincipal(server.ToString());
                string home = new Uri(server, principal.Replace("/principal/", "/calendars/")).ToString();

                Dictionary<string, PersonalCalendar> result = new Dictionary<string, PersonalCalendar>();
                foreach (KeyValuePair<string, string> item in dav.GetCalendars(home))
                {
                    string url = new Uri(server, item.Key).ToString();
                    // The home collection answers too; only the collections in it are calendars.
                    if (url == home)
                        continue;
                    PersonalCalendar calendar = new PersonalCalendar();
                    calendar.ID = url;
                    calendar.Name = item.Value;
                    result.Add(url, calendar);
                }
                calendars = result;
                return true;
            }
            catch (Exception ex)
            {
                SysLog.AddLog("iCloud account: " + ex.Message);
                string message = ex.Message.Contains("(401)") ? "Unauthorized." : ex.Message;
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Fills in the account and password that were entered.
        /// </summary>
        public void GetAccount(AccountInfo account)
        {
            account.AccountID = comboBoxAccount.Text;
            account.Password = textBoxPassword.Text;
        }

        private void comboBoxAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A saved account fills in its password.
            string key = comboBoxAccount.SelectedItem.ToString();
            Dictionary<string, AccountInfo> accounts = calManager.ICloudAccount;
            if (accounts.ContainsKey(key))
            {
                textBoxPassword.Text = accounts[key].Password;
            }
        }
    }
}
