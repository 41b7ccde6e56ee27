using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Properties;
using HttpStandIn;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// Starting the program: the licence check, registration, the update check and the about box.
    /// Tests that need a fresh install run in a fresh AppDomain over a fresh data folder.
    /// </summary>
    [Collection("Kernel")]
    public class StartTests
    {
        #region licence

        [Fact]
        public void FreshInstallIsInsideItsTrialAndStarts()
        {
            string result = Start(NewFolder(), CheckFreshLicence);

            Assert.Equal("False|Trial|" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), result);
        }

        [Fact]
        public void ExpiredTrialEndsTheProgram()
        {
            string home = NewFolder();
            string data = home + "/norroro/BelroFen/";
            Directory.CreateDirectory(data);
            File.WriteAllText(data + "custom.ini", "[Licence]\nFirstStart=" +
                DateTime.Today.AddDays(-Licence.TrialDays).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "\n");

            string result = Start(home, CheckLicence);

            Assert.Equal("True|Expired", result);
        }

        [Fact]
        public void RegistrationIsRefusedByTheLicenceServer()
        {
            StandInServer server = Serve(NewFolder());
            Settings.Default["LicenceServerUrl"] = Prefix + "register";
            try
            {
                using (FormRegister form = new FormRegister())
                {
                    form.Show();
                    form.Controls.Find("txtName", true)[0].Text = "Test User";
                    form.Controls.Find("txtKey", true)[0].Text = "ABCD-EFGH";
                    ((Button)form.Controls.Find("btnRegister", true)[0]).PerformClick();

                    Assert.Equal(LicenceRoute.Refusal, form.Controls.Find("lblAnswer", true)[0].Text);
                    Assert.NotEqual(Licence.LicenceStatus.Registered, Licence.LicStatus);
                    Assert.False(form.IsDisposed);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        #endregion

        #region update check

        [Fact]
        public void NewerVersionIsShownAndCanBeSkipped()
        {
            string site = NewFolder();
            File.WriteAllText(site + "/version2.xml", VersionFile("9.1.0.0"));
            StandInServer server = Serve(site);
            Settings.Default["UpdateUrl"] = Prefix + "version2.xml";
            Settings.Default.IgnoreVersion = "";
            try
            {
                new CheckUpdate(Settings.Default.UpdateUrl, false);

                UpdateNotificationForm form = WaitForNotice();
                Assert.NotNull(form);
                Assert.Equal("9.1.0.0", form.NewVersionNumber);
                Assert.Contains("Faster start", form.Controls.Find("lblMessage", true)[0].Text);

                Button skip = (Button)form.Controls.Find("btnSkip", true)[0];
                form.Invoke((MethodInvoker)delegate { skip.PerformClick(); });
                Assert.True(SpinWait.SpinUntil(() => form.IsDisposed, 5000));
                Assert.Equal("9.1.0.0,", Settings.Default.IgnoreVersion);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SkippedVersionIsNotShown()
        {
            string site = NewFolder();
            File.WriteAllText(site + "/version2.xml", VersionFile("9.2.0.0"));
            StandInServer server = Serve(site);
            Settings.Default["UpdateUrl"] = Prefix + "version2.xml";
            Settings.Default.IgnoreVersion = "9.1.0.0,9.2.0.0,";
            try
            {
                new CheckUpdate(Settings.Default.UpdateUrl, false);

                Assert.Null(WaitForNotice());
            }
            finally
            {
                server.Stop();
                Settings.Default.IgnoreVersion = "";
            }
        }

        #endregion

        // "-url <link>": the program, started as a user starts it, subscribes to the web calendar.
        [Fact]
        public void StartWithUrlSubscribesToTheWebCalendar()
        {
            string site = NewFolder();
            File.WriteAllText(site + "/team.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
                "BEGIN:VEVENT\r\nUID:team-1\r\nDTSTAMP:20260101T000000Z\r\nDTSTART:20270105T090000\r\n" +
                "DTEND:20270105T100000\r\nSUMMARY:Standup\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            StandInServer server = Serve(site);
            string home = NewFolder();
            string data = home + "/norroro/BelroFen/";
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + typeof(FormCalendar).Assembly.Location + "\" -url webcal" + Prefix.Substring(4) + "team.ics");
            start.UseShellExecute = false;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            Process program = Process.Start(start);
            XElement team = null;
            try
            {
                SpinWait.SpinUntil(() =>
                {
                    try
                    {
                        team = XDocument.Load(data + "Calendars.xml").Descendants("CalendarInfo")
                            .FirstOrDefault(c => (string)c.Element("Name") == "team");
                    }
                    catch (Exception)
                    {
                    }
                    return team != null;
                }, 60000);
            }
            finally
            {
                program.Kill();
                program.WaitForExit();
                server.Stop();
            }

            Assert.NotNull(team);
            Assert.Equal("WebCal|true", (string)team.Element("CalendarType") + "|" + (string)team.Element("IsReadOnly"));
            Assert.Contains("SUMMARY:Standup", File.ReadAllText(data + "CalendarData/team.ics"));
        }

        [Fact]
        public void AboutShowsTheProductAndItsVersion()
        {
            using (FormAbout form = new FormAbout())
            {
                Assert.Equal("BelroFen", form.Controls.Find("lblProduct", true)[0].Text);
                Assert.Equal("Version " + typeof(FormAbout).Assembly.GetName().Version,
                    form.Controls.Find("lblVersion", true)[0].Text);
            }
        }

        #region helpers

        private static string VersionFile(string number)
        {
            return "<Version><DeskCalendar><Number>" + number + "</Number>" +
                "<Description>Faster start</Description></DeskCalendar></Version>";
        }

        /// <summary>
        /// The update notice the check opened within 5 s, or null.
        /// </summary>
        private static UpdateNotificationForm WaitForNotice()
        {
            UpdateNotificationForm found = null;
            SpinWait.SpinUntil(() =>
            {
                found = Application.OpenForms.OfType<UpdateNotificationForm>().FirstOrDefault();
                return found != null;
            }, 5000);
            return found;
        }

        private static void CheckFreshLicence()
        {
            bool end = Licence.CheckLicence(false);
            IniFile ini = new IniFile(Setting.Instance().AppDataPath + "custom.ini");
            Result(end + "|" + Licence.LicStatus + "|" + ini.ReadString("Licence", "FirstStart", ""));
        }

        private static void CheckLicence()
        {
            bool end = Licence.CheckLicence(false);
            Result(end + "|" + Licence.LicStatus);
        }

        private static string NewFolder()
        {
            string folder = "/tmp/belrofen-tests/start-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Prefix;

        /// <summary>
        /// Serves the files of a folder (and the stand-in's routes) on 127.0.0.1 at a free port;
        /// Prefix holds its address.
        /// </summary>
        private static StandInServer Serve(string folder)
        {
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Prefix = "http://127.0.0.1:" + port + "/";
            return new StandInServer(Prefix, folder).Start();
        }

        private static void Result(string text)
        {
            AppDomain.CurrentDomain.SetData("result", text);
        }

        /// <summary>
        /// Runs body as one start of the program: in a fresh AppDomain (its own Setting and
        /// Licence) whose data folder lies under configHome. Returns what body passed to Result.
        /// </summary>
        private static string Start(string configHome, CrossAppDomainDelegate body)
        {
            return ProgramStart.Run(configHome, body, null, new Dictionary<string, object>());
        }

        #endregion
    }
}
