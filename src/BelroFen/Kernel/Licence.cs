using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using BelroFen.Properties;

namespace BelroFen.Kernel
{
    /// <summary>
    /// The licence check. A fresh install runs for a trial of <see cref="TrialDays"/> days from
    /// its first start, recorded in custom.ini. After that the program starts only for a
    /// registration that the licence server (Settings.LicenceServerUrl) accepts; the name and key
    /// of an accepted registration are kept in custom.ini and sent to the server again at every
    /// start.
    /// </summary>
    internal static class Licence
    {
        #region constants

        /// <summary>
        /// Length of the trial, in days from the first start.
        /// </summary>
        public const int TrialDays = 30;

        private const string SecLicence = "Licence";
        private const string DateFormat = "yyyy-MM-dd";

        #endregion

        /// <summary>
        /// The state found by the last check or registration.
        /// </summary>
        public enum LicenceStatus
        {
            /// <summary>Inside the trial.</summary>
            Trial,
            /// <summary>The trial is over and no registration was accepted.</summary>
            Expired,
            /// <summary>The licence server accepted the registration.</summary>
            Registered
        }

        /// <summary>
        /// The state found by the last check or registration.
        /// </summary>
        public static LicenceStatus LicStatus { get; private set; }

        /// <summary>
        /// Checks the licence at start. Returns true when the program must end: the trial is over
        /// (or its recorded first start is not a day of the trial) and the licence server does not
        /// accept a kept registration. The first start of a fresh install is recorded here.
        /// </summary>
        /// <param name="showMessage">Tell the user, in a message box, that the trial is over.</param>
        public static bool CheckLicence(bool showMessage)
        {
            IniFile ini = new IniFile(Setting.Instance().AppDataPath + "custom.ini");

            string name = ini.ReadString(SecLicence, "Name", "");
            string key = ini.ReadString(SecLicence, "Key", "");
            string answer;
            if (name != "" && key != "" && SendRegistration(name, key, out answer))
                return false;

            string firstStart = ini.ReadString(SecLicence, "FirstStart", "");
            if (firstStart == "")
            {
                firstStart = DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture);
                ini.WriteString(SecLicence, "FirstStart", firstStart);
            }

            DateTime first;
            if (DateTime.TryParseExact(firstStart, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out first)
                && DateTime.Today >= first && DateTime.Today < first.AddDays(TrialDays))
            {
                LicStatus = LicenceStatus.Trial;
                return false;
            }

            LicStatus = LicenceStatus.Expired;
            SysLog.AddLog("Licence: the trial that started on {0} is over.", firstStart);
            if (showMessage)
                MessageBox.Show("The trial period is over. Please register to go on using the program.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        /// <summary>
        /// Sends a name and key to the licence server (an HTTP POST of name and key, form
        /// encoded). Returns true when the server accepts them (a 2xx answer); the registration is
        /// then kept in custom.ini and LicStatus is Registered. answer holds the server's text, or
        /// the error when the server cannot be reached.
        /// </summary>
        public static bool SendRegistration(string name, string key, out string answer)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Settings.Default.LicenceServerUrl);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes("name=" + Uri.EscapeDataString(name) + "&key=" + Uri.EscapeDataString(key));
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);

                using (WebResponse response = request.GetResponse())
                    answer = ReadAnswer(response);
            }
            catch (Exception ex)
            {
                WebException web = ex as WebException;
                answer = web != null && web.Response != null ? ReadAnswer(web.Response) : ex.Message;
                SysLog.AddLog("Licence: registration refused: " + answer);
                return false;
            }

            IniFile ini = new IniFile(Setting.Instance().AppDataPath + "custom.ini");
            ini.WriteString(SecLicence, "Name", name);
            ini.WriteString(SecLicence, "Key", key);
            LicStatus = LicenceStatus.Registered;
            return true;
        }

        private static string ReadAnswer(WebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }
}
