/*
 * Exercises program start-up from end to end: the trial and expiry licence check, registration
 * refused by a server, the update check's notice and its skip list, webcal subscription from a
 * command-line argument and from the clipboard, and the about box. Licence checks go through
 * Start, which hands a CrossAppDomainDelegate to ProgramStart.Run over a fresh data folder so that
 * Setting and Licence begin clean. The delegate reports back through Result, which stores a string
 * under "result" in its AppDomain's data. Network tests first call Serve, which picks a free
 * loopback port, sets the static Prefix and starts a StandInServer, then point a Settings URL at
 * Prefix and stop the server in finally. The webcal tests launch the real program under mono, with
 * XDG_CONFIG_HOME set to a fresh home, and poll its Calendars.xml.
 */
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
            // NewFolder gives an empty config home, so the check finds no custom.ini;
            // CheckFreshLicence reports the end flag, the status and the FirstStart the check
            // recorded.
            string result = Start(NewFolder(), CheckFreshLicence);

            // The test expects the program not to end, the status to be Trial, and today's date in
            // invariant yyyy-MM-dd to have been written as the first start.
            Assert.Equal("False|Trial|" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), result);
        }

        [Fact]
        public void ExpiredTrialEndsTheProgram()
        {
            string home = NewFolder();
            // This is the data folder the program is expected to use under this home; the tests
            // read and write custom.ini and Calendars.xml there.
            string data = home + "/norroro/BelroFen/";
            Directory.CreateDirectory(data);
            // FirstStart lies exactly TrialDays days back, and the test expects that boundary day
            // itself to count as expired, so the check returns True (end) with status Expired.
            File.WriteAllText(data + "custom.ini", "[Licence]\nFirstStart=" +
                DateTime.Today.AddDays(-Licence.TrialDays).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "\n");

            string result = Start(home, CheckLicence);

            Assert.Equal("True|Expired", result);
        }

        [Fact]
        public void RegistrationIsRefusedByTheLicenceServer()
        {
            // Only the server's routes are needed here, so the folder it serves is empty.
            StandInServer server = Serve(NewFolder());
            // Sends registration to the server's register route; the asserts below expect the form
            // to show LicenceRoute.Refusal as the answer.
            Settings.Default["LicenceServerUrl"] = Prefix + "register";
            try
            {
                using (FormRegister form = new FormRegister())
                {
                    // The form is shown so that its controls are live; Button.PerformClick raises
                    // Click only when the button can be selected, and that needs it visible.
                    form.Show();
                    // Controls are looked up by name with searchAllChildren true, so they may sit
                    // in nested containers; [0] throws when the name is absent.
                    form.Controls.Find("txtName", true)[0].Text = "Test User";
                    form.Controls.Find("txtKey", true)[0].Text = "ABCD-EFGH";
                    ((Button)form.Controls.Find("btnRegister", true)[0]).PerformClick();

                    // A refusal must put the refusal text in lblAnswer, leave the licence short of
                    // Registered and keep the form open.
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
            // An empty skip list, so nothing holds the notice back.
            Settings.Default.IgnoreVersion = "";
            try
            {
                // The object is not kept: creating it starts the check, and the notice is then
                // looked for among the open forms.
                new CheckUpdate(Settings.Default.UpdateUrl, false);

                UpdateNotificationForm form = WaitForNotice();
                Assert.NotNull(form);
                Assert.Equal("9.1.0.0", form.NewVersionNumber);
                // The Description text, braces included, is expected verbatim in the message
                // label.
                Assert.Contains("Faster start {beta}", form.Controls.Find("lblMessage", true)[0].Text);

                Button skip = (Button)form.Controls.Find("btnSkip", true)[0];
                // Invoke runs the click on the thread that owns the form's handle.
                form.Invoke((MethodInvoker)delegate { skip.PerformClick(); });
                // Skip should close and dispose the notice within 5 s.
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
                // Cleared so that the skip list does not carry over into other tests.
                Settings.Default.IgnoreVersion = "";
            }
        }

        #endregion

        // "-url <link>": the program, started as a user starts it, subscribes to the web calendar.
        [Fact]
        public void StartWithUrlSubscribesToTheWebCalendar()
        {
            string site = NewFolder();
            StandInServer server = Serve(site);
            string home = NewFolder();
            XElement team;
            try
            {
                team = RunUntilWebCalendar(site, home, "-url webcal" + Prefix.Substring(4) + "team.ics", "team", () => { });
            }
            finally
            {
                server.Stop();
            }

            Assert.NotNull(team);
            // The entry must record WebCal as its type and be read-only.
            Assert.Equal("WebCal|true", (string)team.Element("CalendarType") + "|" + (string)team.Element("IsReadOnly"));
            // The program is expected to have downloaded the served file into CalendarData under
            // the fresh home; Standup is the event RunUntilWebCalendar wrote.
            Assert.Contains("SUMMARY:Standup", File.ReadAllText(home + "/norroro/BelroFen/CalendarData/team.ics"));
        }

        // A webcal link copied while the program runs is subscribed to: the program, as the
        // clipboard viewer, hears of each clipboard change.
        [Fact]
        public void CopiedWebcalLinkSubscribesToTheWebCalendar()
        {
            string site = NewFolder();
            StandInServer server = Serve(site);
            string home = NewFolder();
            // Each xclip started is kept so that any still running can be killed at the end.
            List<Process> copies = new List<Process>();
            XElement team;
            try
            {
                // Copied again each second until the program has joined the clipboard viewers.
                team = RunUntilWebCalendar(site, home, "", "teamdays", () =>
                {
                    // With -quiet, xclip stays in the foreground while it serves the CLIPBOARD
                    // selection; the link is fed through standard input, and closing that input
                    // ends the text.
                    ProcessStartInfo copy = new ProcessStartInfo("xclip", "-quiet -selection clipboard");
                    copy.UseShellExecute = false;
                    copy.RedirectStandardInput = true;
                    copies.Add(Process.Start(copy));
                    copies.Last().StandardInput.Write("webcal" + Prefix.Substring(4) + "teamdays.ics");
                    copies.Last().StandardInput.Close();
                });
            }
            finally
            {
                // An xclip that owns the selection keeps running until another copy takes it over,
                // so leftovers are killed; HasExited skips the ones already gone.
                foreach (Process copy in copies.Where(c => !c.HasExited))
                {
                    copy.Kill();
                }
                server.Stop();
            }

            Assert.NotNull(team);
            Assert.Equal("WebCal|true", (string)team.Element("CalendarType") + "|" + (string)team.Element("IsReadOnly"));
        }

        [Fact]
        public void AboutShowsTheProductAndItsVersion()
        {
            using (FormAbout form = new FormAbout())
            {
                Assert.Equal("BelroFen", form.Controls.Find("lblProduct", true)[0].Text);
                // The label is expected to read "Version " followed by the GUI assembly's version.
                Assert.Equal("Version " + typeof(FormAbout).Assembly.GetName().Version,
                    form.Controls.Find("lblVersion", true)[0].Text);
            }
        }

        #region helpers

        /// <summary>
        /// Builds the update file: a Version root holding a DeskCalendar entry with Number and
        /// Description; only Number varies.
        /// </summary>
        private static string VersionFile(string number)
        {
            return "<Version><DeskCalendar><Number>" + number + "</Number>" +
                "<Description>Faster start {beta}</Description></DeskCalendar></Version>";
        }

        /// <summary>
        /// The update notice the check opened within 5 s, or null.
        /// </summary>
        private static UpdateNotificationForm WaitForNotice()
        {
            UpdateNotificationForm found = null;
            // The result of SpinUntil is ignored: found keeps the last lookup, which is still null
            // if 5 s pass with no notice open.
            SpinWait.SpinUntil(() =>
            {
                found = Application.OpenForms.OfType<UpdateNotificationForm>().FirstOrDefault();
                return found != null;
            }, 5000);
            return found;
        }

        private static void CheckFreshLicence()
        {
            // The returned flag becomes the first field, and the tests read True as the program
            // ending.
            bool end = Licence.CheckLicence(false);
            // Reads back the FirstStart the check wrote under AppDataPath, with an empty default
            // when the key is absent.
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
            // A Guid in N format, 32 hex digits, keeps the folders of repeated runs apart.
            string folder = "/tmp/belrofen-tests/start-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Set by each Serve call and read by the tests; being one static, it always belongs to the
        /// most recently started server.
        /// </summary>
        private static string Prefix;

        /// <summary>
        /// Serves the files of a folder (and the stand-in's routes) on 127.0.0.1 at a free port;
        /// Prefix holds its address.
        /// </summary>
        private static StandInServer Serve(string folder)
        {
            // Binding port 0 makes the OS pick a free port; the listener stops at once so that the
            // server can bind the same port.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Prefix = "http://127.0.0.1:" + port + "/";
            // Callers keep the started server and Stop it in finally.
            return new StandInServer(Prefix, folder).Start();
        }

        /// <summary>
        /// Serves the web calendar name.ics from site, starts the program as a user starts it,
        /// with arguments, over a fresh data folder under home, and calls each once a second
        /// until the calendar is in Calendars.xml, or for a minute; then ends the program and
        /// returns the calendar's entry, or null.
        /// </summary>
        private static XElement RunUntilWebCalendar(string site, string home, string arguments, string name, Action each)
        {
            // A one-event calendar with CRLF line ends; the URL test looks for its SUMMARY in the
            // program's copy.
            File.WriteAllText(site + "/" + name + ".ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
                "BEGIN:VEVENT\r\nUID:team-1\r\nDTSTAMP:20260101T000000Z\r\nDTSTART:20270105T090000\r\n" +
                "DTEND:20270105T100000\r\nSUMMARY:Standup\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            // Runs the GUI assembly under mono as a user start would; the path is quoted so that
            // spaces survive, and the arguments are appended as given.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(FormCalendar).Assembly.Location + "\" " + arguments);
            start.UseShellExecute = false;
            // Points the program's config home at home, so its data folder and Calendars.xml land
            // there.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            Process program = Process.Start(start);
            XElement found = null;
            try
            {
                // The Sleep sits in the loop's step, so each() runs at once on the first pass and
                // then once a second; the loop stops at the first match or after one minute.
                for (DateTime end = DateTime.Now.AddMinutes(1); found == null && DateTime.Now < end; Thread.Sleep(1000))
                {
                    each();
                    // Calendars.xml may not exist yet, or may be half written, so any load error
                    // just means trying again next second.
                    try
                    {
                        // Matches the CalendarInfo whose Name child equals name; the string cast
                        // gives null when Name is absent.
                        found = XDocument.Load(home + "/norroro/BelroFen/Calendars.xml").Descendants("CalendarInfo")
                            .FirstOrDefault(c => (string)c.Element("Name") == name);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                // The program is killed whatever happened, and WaitForExit waits until it is gone
                // before the caller reads its folder.
                program.Kill();
                program.WaitForExit();
            }
            return found;
        }

        private static void Result(string text)
        {
            // Stored in this AppDomain's data so that Start can return it as a string from outside
            // the domain.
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
