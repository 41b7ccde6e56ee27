/*
 * Drives the add-calendar wizard as a user would, by ticking radio buttons, filling fields and
 * clicking each page's Next button, then checks what the shared CalendarManager holds afterwards.
 * Each test sets up its own server first: a radicale process for CalDAV and iCloud, a
 * StandInServer over a scratch folder for web and Google public calendars, or calendars and task
 * lists created through the Google services. The Wizard helper reaches pages and controls by name,
 * and while it is open a MessageBoxes timer closes every message box and records its text. Tests
 * look up what they added with Added, which demands exactly one match, and take it back off the
 * list with Remove so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Calendar.v3;
using Google.Apis.Tasks.v1;
using Google.Apis.Util.Store;
using HttpStandIn;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The add-calendar wizard (jobs 57-62) driven through FormCalendarAdd as the user clicks
    /// through its pages, its error messages, and a CalDAV calendar's sync both ways (job 7).
    /// CalDAV and iCloud calendars come from a radicale started on 127.0.0.1, web and Google
    /// public calendars from the HTTP stand-in, Google personal calendars from the Google
    /// stand-in.
    /// </summary>
    [Collection("Kernel")]
    public class WizardTests
    {
        /// <summary>
        /// Shared with the code under test; AppDataPath is used as a prefix for the calendar data
        /// and Google token folders.
        /// </summary>
        private static readonly Setting setting = Setting.Instance();
        /// <summary>
        /// The calendar list every test reads and cleans up; the Kernel collection keeps these
        /// tests from running alongside others that use it.
        /// </summary>
        private static readonly CalendarManager manager = CalendarManager.Instance();

        /// <summary>
        /// One event on 5 January 2026 from 10:00 to 11:00 UTC; Put swaps its UID and summary text,
        /// so every copy on a server stays distinct.
        /// </summary>
        private const string FirstEvent =
            "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
            "BEGIN:VEVENT\r\nUID:first-event\r\nDTSTAMP:20260101T000000Z\r\n" +
            "DTSTART:20260105T100000Z\r\nDTEND:20260105T110000Z\r\nSUMMARY:First event\r\n" +
            "END:VEVENT\r\nEND:VCALENDAR\r\n";

        /// <summary>A daily series whose second day is moved (a recurrence exception).</summary>
        private const string Series =
            "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
            "BEGIN:VEVENT\r\nUID:first-event\r\nDTSTAMP:20260101T000000Z\r\nDTSTART:20260105T100000Z\r\n" +
            "DTEND:20260105T110000Z\r\nRRULE:FREQ=DAILY;COUNT=3\r\nSUMMARY:First event\r\nEND:VEVENT\r\n" +
            "BEGIN:VEVENT\r\nUID:first-event\r\nDTSTAMP:20260101T000000Z\r\nRECURRENCE-ID:20260106T100000Z\r\n" +
            "DTSTART:20260106T140000Z\r\nDTEND:20260106T150000Z\r\nSUMMARY:First event moved\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";

        #region jobs

        [Fact]
        public void LocalCalendarIsAddedNewOrFromAnExistingFile()
        {
            // A GUID suffix keeps the name unique, so Added finds only this run's calendar even if
            // an earlier run left one behind.
            string name = "Local " + Guid.NewGuid().ToString("N");
            string existing = NewFolder() + "/Existing.ics";
            // Real content lets the second wizard run be checked by reading the event back out of
            // the opened file.
            File.WriteAllText(existing, FirstEvent);

            using (Wizard wizard = new Wizard())
            {
                // The first run passes a bare name, so the wizard makes a new file; the second
                // passes a full path to a file that already exists.
                wizard.Choose("objPageAddCalendar", "rdoBtnLocal");
                wizard.Fill("objPageLocalCalendar", "txtBoxFilename", name);
                wizard.Finish("objPageLocalCalendar");
            }
            using (Wizard wizard = new Wizard())
            {
                wizard.Choose("objPageAddCalendar", "rdoBtnLocal");
                wizard.Fill("objPageLocalCalendar", "txtBoxFilename", existing);
                wizard.Finish("objPageLocalCalendar");
            }

            CalendarInfo created = Added(c => c.Name == name);
            CalendarInfo opened = Added(c => c.LocalPath == existing);
            Assert.Equal("Local", created.CalendarType);
            // A bare name ends up as a file named after it under CalendarData in the app data
            // folder.
            Assert.True(File.Exists(setting.AppDataPath + "CalendarData/" + name + ".ics"));
            Assert.Equal("First event", opened.CalObject.Events.Single().Summary.Value);
            Remove(created, opened);
        }

        [Fact]
        public void GooglePublicCalendarIsChosenFromTheListAndDownloaded()
        {
            string site = NewFolder();
            Directory.CreateDirectory(site + "/usa__en@holiday.calendar.google.com/public");
            File.WriteAllText(site + "/usa__en@holiday.calendar.google.com/public/basic.ics", FirstEvent);
            string url = FreeUrl();
            StandInServer http = new StandInServer(url, site).Start();
            // Points the Google public list at the local server; the setting is not restored
            // afterwards.
            Properties.Settings.Default["GooglePublicCalendarUrl"] = url;
            try
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Choose("objPageAddCalendar", "rdobtnGoogle");
                    wizard.Choose("pageGoogleCalendar", "radioButtonPublic");
                    PageGooglePublicCalendarList page = wizard.Page<PageGooglePublicCalendarList>("pageGooglePublicCalendarList");
                    // The tree has group nodes with calendars beneath them; Single fails the test
                    // if "US Holidays" is missing or appears twice.
                    page.treeViewGoogle.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == "US Holidays").Checked = true;
                    wizard.Finish("pageGooglePublicCalendarList");
                }
            }
            finally
            {
                // Stopped in finally so a failed assertion inside the wizard does not leave the
                // listener running.
                http.Stop();
            }

            CalendarInfo info = Added(c => c.IdOnServer == "usa__en@holiday.calendar.google.com");
            Assert.Equal("GooglePublic", info.CalendarType);
            Assert.True(info.IsReadOnly);
            Assert.Equal("First event", info.CalObject.Events.Single().Summary.Value);
            Remove(info);
        }

        [Fact]
        public void GooglePersonalCalendarsAndTaskListsAreAdded()
        {
            string calendarName = "Work " + Guid.NewGuid().ToString("N");
            string taskListName = "Errands " + Guid.NewGuid().ToString("N");
            // Must come before CreateUserCredential, which reads the stored token kept under the
            // same key, "user".
            SignInToGoogle();
            CalendarService calendarService = GoogleServices.GoogleCalendarService(GoogleServices.CreateUserCredential("user"));
            // The calendar and the task list are made on the server before the wizard runs, so
            // they appear in its list.
            string calendarId = calendarService.Calendars.Insert(new Google.Apis.Calendar.v3.Data.Calendar { Summary = calendarName }).Execute().Id;
            calendarService.Events.Insert(new Google.Apis.Calendar.v3.Data.Event
            {
                Summary = "Planning",
                Start = new Google.Apis.Calendar.v3.Data.EventDateTime { DateTime = DateTime.Today.AddHours(9) },
                End = new Google.Apis.Calendar.v3.Data.EventDateTime { DateTime = DateTime.Today.AddHours(10) }
            }, calendarId).Execute();
            TasksService tasksService = GoogleServices.GoogleTasksService(GoogleServices.CreateUserCredential("user"));
            string taskListId = tasksService.Tasklists.Insert(new Google.Apis.Tasks.v1.Data.TaskList { Title = taskListName }).Execute().Id;
            tasksService.Tasks.Insert(new Google.Apis.Tasks.v1.Data.Task { Title = "Buy stamps" }, taskListId).Execute();

            using (Wizard wizard = new Wizard())
            {
                wizard.Choose("objPageAddCalendar", "rdobtnGoogle");
                wizard.Choose("pageGoogleCalendar", "radioButtonPersonal");
                wizard.Next("pageGooglePersonalAccount");
                TreeView tree = (TreeView)wizard.Find("pageGooglePersonalCalendarList", "treeViewCalendars");
                foreach (TreeNode node in tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()))
                    node.Checked = node.Text == calendarName || node.Text == taskListName;
                wizard.Finish("pageGooglePersonalCalendarList");
            }

            CalendarInfo calendar = Added(c => c.IdOnServer == calendarId);
            CalendarInfo taskList = Added(c => c.IdOnServer == taskListId);
            Assert.Equal("GooglePersonal", calendar.CalendarType);
            Assert.False(calendar.IsReadOnly);
            // Single also checks that exactly one event came down, the one inserted above.
            Assert.Equal("Planning", calendar.CalObject.Events.Single().Summary.Value);
            Assert.Equal("GoogleTask", taskList.CalendarType);
            Assert.Equal("Buy stamps", taskList.CalObject.Todos.Single().Summary.Value);
            Remove(calendar, taskList);
        }

        [Fact]
        public void ICloudCalendarsAreFoundOnTheServerAndAdded()
        {
            using (Radicale server = new Radicale())
            {
                // The wizard contacts the radicale started above in place of the real service; the
                // setting is left changed.
                Properties.Settings.Default["ICloudServerUrl"] = server.Url;
                using (Wizard wizard = new Wizard())
                {
                    wizard.Choose("objPageAddCalendar", "rdoBtniCloud");
                    wizard.Fill("pageiPhoneCalendarAccount", "comboBoxAccount", Radicale.User);
                    wizard.Fill("pageiPhoneCalendarAccount", "textBoxPassword", Radicale.Password);
                    wizard.Next("pageiPhoneCalendarAccount");
                    DataGridView grid = (DataGridView)wizard.Find("pageiPhoneCalendar", "dataGridViewCalendars");
                    // Column 1 holds the display name, taken from the props file Radicale writes;
                    // column 0 is the tick box for adding.
                    Assert.Equal("Home", grid.Rows[0].Cells[1].Value);
                    grid.Rows[0].Cells[0].Value = true;
                    wizard.Finish("pageiPhoneCalendar");
                }

                CalendarInfo info = Added(c => c.IdOnServer == server.CalendarUrl);
                Assert.Equal("Home", info.Name);
                Assert.Equal("iCloudEvent", info.CalendarType);
                Assert.Equal("First event", info.CalObject.Events.Single().Summary.Value);
                // Besides the calendar, the account and its password are kept by the manager under
                // the user name.
                Assert.Equal(Radicale.Password, manager.ICloudAccount[Radicale.User].Password);
                Remove(info);
            }
        }

        [Fact]
        public void CalDavCalendarIsAddedByAddressAndSyncsBothWays()
        {
            using (Radicale server = new Radicale())
            {
                string name = "Team " + Guid.NewGuid().ToString("N");
                using (Wizard wizard = new Wizard())
                {
                    wizard.Choose("objPageAddCalendar", "radioWebCal");
                    wizard.Choose("pageOtherCalendar", "radioButtonCalDav");
                    wizard.Fill("pageCalDavOther", "textBoxName", name);
                    wizard.Fill("pageCalDavOther", "textBoxLocation", server.CalendarUrl);
                    wizard.Fill("pageCalDavOther", "comboBoxAccount", Radicale.User);
                    wizard.Fill("pageCalDavOther", "textBoxPassword", Radicale.Password);
                    wizard.Finish("pageCalDavOther");
                }

                CalendarInfo info = Added(c => c.Name == name);
                try
                {
                    Assert.Equal("CalDAV", info.CalendarType);
                    Assert.Equal(server.CalendarUrl, info.IdOnServer);
                    Assert.Equal("First event", info.CalObject.Events.Single().Summary.Value);
                    // The local file keeps the collection's ETag on a DCETAG line with a quoted
                    // value.
                    Assert.Matches("DCETAG:\"[^\"]+\"", File.ReadAllText(info.LocalPath));

                    // A change made by another client; SyncWithRemote must pull it in.
                    server.Put("remote-event", "Remote event");
                    Assert.True(info.CalObject.SyncWithRemote());
                    Assert.Contains(info.CalObject.Events, e => e.Summary.Value == "Remote event");

                    Event local = info.CalObject.CreateEvent();
                    local.Summary = "Local event";
                    local.DTStart = new iCalDateTime(DateTime.Today.AddHours(14));
                    local.DTEnd = new iCalDateTime(DateTime.Today.AddHours(15));
                    // A local change saved before syncing; after the sync it has to be among the
                    // files on the server.
                    info.CalObject.SaveEvent(local, true);
                    Assert.True(info.CalObject.SyncWithRemote());
                    Assert.Contains("SUMMARY:Local event", server.Items());

                    // Two series moved on the same day; then one of them is no longer moved.
                    server.Put("series-a", "Series A", Series);
                    // Both series carry a moved second day, so after this sync two occurrences
                    // have a Recurrence_ID, "Series A moved" and "Series B moved".
                    server.Put("series-b", "Series B", Series);
                    Assert.True(info.CalObject.SyncWithRemote());
                    // Cuts Series just before its last BEGIN:VEVENT, dropping the moved occurrence
                    // from series-b and keeping only the daily rule.
                    server.Put("series-b", "Series B", Series.Substring(0, Series.LastIndexOf("BEGIN:VEVENT")) + "END:VCALENDAR\r\n");
                    Assert.True(info.CalObject.SyncWithRemote());
                    // After the second sync only series-a still has a moved occurrence; this
                    // checks that the removal on series-b did not also drop series-a's.
                    Assert.Equal(new[] { "Series A moved" }, info.CalObject.Events.Where(e => e.Recurrence_ID != null).Select(e => e.Summary.Value));
                }
                finally
                {
                    // In finally so a failed sync does not leave the calendar or its files behind.
                    Remove(info);
                }
            }
        }

        // The server's other answers, asked as DavCalendar asks them: an item by its UID with its
        // ETag, the ETags of a time range (asked three times on one account) and a delete.
        [Fact]
        public void CalDavServerGivesEtagsAndDeletes()
        {
            using (Radicale server = new Radicale())
            {
                CalDavServer dav = new CalDavServer(Radicale.User, Radicale.Password, server.CalendarUrl);
                string item = dav.GetUniqueComponentByUid("first-event");
                // Takes the text after "DCETAG:" up to the end of that line, the ETag the server
                // gave with the item.
                string etag = item.Split(new[] { "DCETAG:" }, StringSplitOptions.None)[1].Split('\r')[0];

                Assert.StartsWith("BEGIN:VEVENT", item);
                Assert.NotEqual("", etag);
                // The range 09:00 to 12:00 UTC on 5 January holds the event at 10:00 to 11:00, so
                // the ETag matches the item's.
                Assert.Equal(etag, dav.GetEtag(new DateTime(2026, 1, 5, 9, 0, 0, DateTimeKind.Utc), new DateTime(2026, 1, 5, 12, 0, 0, DateTimeKind.Utc)));
                // February holds no event, and an empty range gives an empty string.
                Assert.Equal("", dav.GetEtag(new DateTime(2026, 2, 1, 0, 0, 0, DateTimeKind.Utc), new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc)));
                // Third ask on the same account, now with times of unspecified kind covering all
                // of January.
                Assert.Equal(etag, dav.GetEtag(new DateTime(2026, 1, 1), new DateTime(2026, 2, 1)));
                Assert.True(dav.DeleteUniqueComponent("first-event"));
                // Reads the storage folder directly, so this shows the file itself is gone from
                // the server.
                Assert.DoesNotContain("first-event", server.Items());
            }
        }

        [Fact]
        public void WebCalendarIsSubscribedByAddress()
        {
            string site = NewFolder();
            string name = "holidays-" + Guid.NewGuid().ToString("N");
            // The file name becomes the last part of the link; the test then expects it as the
            // calendar's name.
            File.WriteAllText(site + "/" + name + ".ics", FirstEvent);
            string url = FreeUrl();
            StandInServer http = new StandInServer(url, site).Start();
            try
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Choose("objPageAddCalendar", "radioWebCal");
                    wizard.Choose("pageOtherCalendar", "radioButtonWebCal");
                    // The address ends with the file's name, so the calendar's Url is built from
                    // the same parts.
                    wizard.Fill("pageWebCal", "textLink", url + name + ".ics");
                    wizard.Finish("pageWebCal");
                }
            }
            finally
            {
                http.Stop();
            }

            CalendarInfo info = Added(c => c.Url == url + name + ".ics");
            Assert.Equal(name, info.Name);
            Assert.Equal("WebCal", info.CalendarType);
            Assert.Equal("First event", info.CalObject.Events.Single().Summary.Value);
            Remove(info);
        }

        #endregion

        #region error paths

        [Fact]
        public void WrongPasswordGetsUnauthorized()
        {
            using (Radicale server = new Radicale())
            using (Wizard wizard = new Wizard())
            {
                wizard.Choose("objPageAddCalendar", "radioWebCal");
                wizard.Choose("pageOtherCalendar", "radioButtonCalDav");
                wizard.Fill("pageCalDavOther", "textBoxName", "Wrong password");
                wizard.Fill("pageCalDavOther", "textBoxLocation", server.CalendarUrl);
                wizard.Fill("pageCalDavOther", "comboBoxAccount", Radicale.User);
                wizard.Fill("pageCalDavOther", "textBoxPassword", "wrong");
                // Next, not Finish: a refusal leaves the wizard open, which Finish would treat as
                // a failure.
                wizard.Next("pageCalDavOther");

                Assert.Equal(new[] { "Unauthorized." }, wizard.Messages);
                Assert.True(wizard.Form.Visible);
                // A refused calendar must not be added to the list at all.
                Assert.DoesNotContain(manager.GetAllCalendars(), c => c.Name == "Wrong password");
            }
        }

        [Fact]
        public void EmptyAccountFieldGetsEmptyStringIsInvalid()
        {
            // A free port on which no server is started; the expected message concerns the empty
            // account field.
            Properties.Settings.Default["ICloudServerUrl"] = FreeUrl();
            using (Wizard wizard = new Wizard())
            {
                wizard.Choose("objPageAddCalendar", "rdoBtniCloud");
                wizard.Fill("pageiPhoneCalendarAccount", "textBoxPassword", Radicale.Password);
                wizard.Next("pageiPhoneCalendarAccount");

                Assert.Equal(new[] { "Empty string is invalid." }, wizard.Messages);
                // The account page is still shown, so the user can fill the account in.
                Assert.True(wizard.Page<Control>("pageiPhoneCalendarAccount").Visible);
            }
        }

        [Fact]
        public void DuplicateWebCalendarGetsAlreadyExists()
        {
            string site = NewFolder();
            File.WriteAllText(site + "/team.ics", FirstEvent);
            string url = FreeUrl();
            StandInServer http = new StandInServer(url, site).Start();
            try
            {
                // The same link twice: the first run adds the calendar, the second must be
                // refused.
                for (int i = 0; i < 2; i++)
                {
                    using (Wizard wizard = new Wizard())
                    {
                        wizard.Choose("objPageAddCalendar", "radioWebCal");
                        wizard.Choose("pageOtherCalendar", "radioButtonWebCal");
                        wizard.Fill("pageWebCal", "textLink", url + "team.ics");
                        wizard.Next("pageWebCal");
                        // First run: no message and the wizard closes; second run: one message
                        // about the duplicate.
                        Assert.Equal(i == 0 ? new string[0] : new[] { "Calendar already exists in the calendar list." }, wizard.Messages);
                        // refused, the wizard stays open for the link to be changed
                        Assert.Equal(i == 1, wizard.Form.Visible);
                    }
                }
            }
            finally
            {
                http.Stop();
            }
            // Single also proves the refused second add left only one calendar with this link.
            Remove(Added(c => c.Url == url + "team.ics"));
        }

        #endregion

        #region helpers

        /// <summary>
        /// The one calendar of the list that matches.
        /// </summary>
        private static CalendarInfo Added(Func<CalendarInfo, bool> match)
        {
            // Single throws when nothing matches or more than one does, so a missing or doubled
            // calendar fails the test here.
            return manager.GetAllCalendars().Where(match).Single();
        }

        /// <summary>
        /// Takes calendars a test added off the list, with their files.
        /// </summary>
        private static void Remove(params CalendarInfo[] infos)
        {
            // Each calendar comes off the list along with its local file and the copy ending in
            // _bak.
            foreach (CalendarInfo info in infos)
            {
                manager.RemoveCalendarInfo(info);
                File.Delete(info.LocalPath);
                File.Delete(info.LocalPath + "_bak");
            }
            // Writes the list once after all removals, so the saved list matches the manager's.
            manager.SaveToFile();
        }

        /// <summary>
        /// An address on 127.0.0.1 at a free port, for the HTTP stand-in.
        /// </summary>
        private static string FreeUrl()
        {
            // Binding to port 0 lets the system choose a free port; it is read and released so the
            // server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// FormCalendarAdd shown; its pages are reached by name, and every message box it shows is
        /// answered and recorded.
        /// </summary>
        private sealed class Wizard : IDisposable
        {
            /// <summary>
            /// Created as the helper is made; tests read Visible to see whether the wizard closed.
            /// </summary>
            public readonly FormCalendarAdd Form = new FormCalendarAdd();
            /// <summary>
            /// Made alongside the form, so a message box that appears while the wizard is open is
            /// answered.
            /// </summary>
            private readonly MessageBoxes boxes = new MessageBoxes();

            /// <summary>
            /// Shows the form and pumps messages once, so the first page is laid out and visible
            /// before a test clicks.
            /// </summary>
            public Wizard()
            {
                // The program's start makes CalendarData before the wizard can be opened.
                Directory.CreateDirectory(setting.AppDataPath + "CalendarData");
                Form.Show();
                Application.DoEvents();
            }

            /// <summary>
            /// Texts of the message boxes shown so far, in the order they appeared.
            /// </summary>
            public List<string> Messages
            {
                get { return boxes.Texts; }
            }

            /// <summary>
            /// Pages are direct children of the form, looked up by control name.
            /// </summary>
            public T Page<T>(string page) where T : Control
            {
                return (T)Form.Controls[page];
            }

            /// <summary>
            /// Searches the page and all its nested controls; an unknown name throws when index 0
            /// is read.
            /// </summary>
            public Control Find(string page, string control)
            {
                return Form.Controls[page].Controls.Find(control, true)[0];
            }

            /// <summary>
            /// Setting Text works for text boxes and editable combo boxes alike.
            /// </summary>
            public void Fill(string page, string field, string text)
            {
                Find(page, field).Text = text;
            }

            /// <summary>Ticks one of a page's radio buttons and clicks Next.</summary>
            public void Choose(string page, string radioButton)
            {
                ((RadioButton)Find(page, radioButton)).Checked = true;
                // The button is ticked first so the Next handler sees the choice.
                Next(page);
            }

            /// <summary>Clicks Next (or Finish) on the page shown.</summary>
            public void Next(string page)
            {
                // Fails early with the page's name when an earlier step left the wizard on a
                // different page.
                Assert.True(Form.Controls[page].Visible, page + " is not shown");
                ((Button)Form.Controls[page].Controls["btnNext"]).PerformClick();
                // Lets the work queued by the click run before the test reads the result.
                Application.DoEvents();
            }

            /// <summary>Clicks Finish; the wizard closes without a message.</summary>
            public void Finish(string page)
            {
                // Fails if any message box appeared or the form is still shown.
                Next(page);
                Assert.Empty(Messages);
                Assert.False(Form.Visible);
            }

            /// <summary>
            /// Stops answering message boxes before the form is disposed.
            /// </summary>
            public void Dispose()
            {
                boxes.Dispose();
                Form.Dispose();
            }
        }

        /// <summary>
        /// A sign-in already made: the token GoogleServices keeps for the account key "user".
        /// </summary>
        private static void SignInToGoogle()
        {
            // A token issued now and valid for an hour counts as unexpired, so the services are
            // not asked to refresh it.
            TokenResponse token = new TokenResponse();
            token.AccessToken = "stand-in-access";
            token.RefreshToken = "stand-in-refresh";
            token.TokenType = "Bearer";
            token.ExpiresInSeconds = 3600;
            token.IssuedUtc = DateTime.UtcNow;
            // True makes FileDataStore use the path as given, inside the app data folder, and Wait
            // holds until it is written.
            new FileDataStore(setting.AppDataPath + "GoogleToken", true).StoreAsync("user", token).Wait();
        }

        /// <summary>
        /// A new scratch folder under /tmp, made unique by a GUID in its name.
        /// </summary>
        private static string NewFolder()
        {
            string folder = "/tmp/belrofen-tests/wizard-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Answers (OK) and records every message box shown while it lives.
        /// </summary>
        private sealed class MessageBoxes : IDisposable
        {
            /// <summary>
            /// Filled from the timer's tick; Wizard.Messages hands this list out as it is.
            /// </summary>
            public readonly List<string> Texts = new List<string>();
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, also while a modal message box runs
            /// its own loop, so it can close that box.
            /// </summary>
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            public MessageBoxes()
            {
                // The 50 ms interval means a box closes soon after it opens, without a test having
                // to wait for it.
                timer.Interval = 50;
                timer.Tick += Answer;
                timer.Start();
            }

            /// <summary>
            /// Other forms, such as the wizard, lack the field and are left open.
            /// </summary>
            private void Answer(object sender, EventArgs e)
            {
                // A copy is taken because closing a box changes OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Mono's message box keeps its text in this field.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        // The text is saved before Close, so a failed close still leaves the
                        // message recorded.
                        Texts.Add((string)text.GetValue(box));
                        box.Close();
                    }
                }
            }

            /// <summary>
            /// Only the timer is stopped; texts already recorded stay readable.
            /// </summary>
            public void Dispose()
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Debian's radicale on a free port of 127.0.0.1, in a scratch folder: one user (plain
        /// htpasswd) with one calendar, "Home", holding one event.
        /// </summary>
        private sealed class Radicale : IDisposable
        {
            /// <summary>
            /// Written into the plain htpasswd file; Put sends the same pair with Basic
            /// authentication.
            /// </summary>
            public const string User = "alice";
            public const string Password = "secret";
            /// <summary>
            /// The server's root address; CalendarUrl is this user's "home" collection beneath it.
            /// </summary>
            public readonly string Url;
            public readonly string CalendarUrl;
            /// <summary>
            /// Scratch folder holding config, users and storage.
            /// </summary>
            private readonly string folder;
            /// <summary>
            /// The collection's folder inside the storage tree; Items reads files straight from
            /// here.
            /// </summary>
            private readonly string calendarFolder;
            /// <summary>
            /// Killed on Dispose, so each test's server lives only inside its using block.
            /// </summary>
            private readonly Process process;

            public Radicale()
            {
                folder = NewFolder();
                // Storage lives under collection-root, then the user's name, then the collection's
                // name, which gives the address user/home/.
                calendarFolder = folder + "/storage/collection-root/" + User + "/home";
                Directory.CreateDirectory(calendarFolder);
                // The props file makes the folder a calendar collection named "Home", as the
                // iCloud test expects in the grid.
                File.WriteAllText(calendarFolder + "/.Radicale.props", "{\"tag\": \"VCALENDAR\", \"D:displayname\": \"Home\"}");
                File.WriteAllText(calendarFolder + "/first-event.ics", FirstEvent);
                File.WriteAllText(folder + "/users", User + ":" + Password + "\n");

                // Same probe as FreeUrl: the system picks a free port that is then handed to
                // radicale through its config.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                File.WriteAllText(folder + "/config",
                    "[server]\nhosts = 127.0.0.1:" + port + "\n" +
                    "[auth]\ntype = htpasswd\nhtpasswd_filename = " + folder + "/users\nhtpasswd_encryption = plain\n" +
                    "[rights]\ntype = owner_only\n" +
                    "[storage]\nfilesystem_folder = " + folder + "/storage\n" +
                    "[web]\ntype = none\n" +
                    "[logging]\nlevel = warning\n");
                // Starts radicale with only this config file.
                ProcessStartInfo start = new ProcessStartInfo("radicale", "-C " + folder + "/config");
                start.UseShellExecute = false;
                process = Process.Start(start);

                Url = "http://127.0.0.1:" + port + "/";
                CalendarUrl = Url + User + "/home/";
                // Polls the port until radicale accepts a connection: attempt 100 rethrows, so it
                // gives up after 101 attempts and 100 pauses of 100 ms, about ten seconds.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", port))
                            break;
                    }
                    catch (SocketException)
                    {
                        if (i == 100)
                            throw;
                        Thread.Sleep(100);
                    }
                }
            }

            /// <summary>
            /// Another client adds or changes an event (by default one like FirstEvent).
            /// </summary>
            public void Put(string uid, string summary, string ics = FirstEvent)
            {
                // The item's name is its UID plus .ics, so a second Put with the same UID replaces
                // the earlier item.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CalendarUrl + uid + ".ics");
                request.Method = "PUT";
                request.ContentType = "text/calendar; charset=utf-8";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password));
                // Replaces every UID and summary in the text; for Series, "First event moved"
                // becomes "Series A moved" when the summary is "Series A".
                byte[] body = Encoding.UTF8.GetBytes(ics.Replace("first-event", uid).Replace("First event", summary));
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                // GetResponse throws on an error status, so a refused PUT fails the test here.
                request.GetResponse().Close();
            }

            /// <summary>
            /// The text of every item the server keeps in the calendar.
            /// </summary>
            public string Items()
            {
                // Joins the files' texts with newlines, so Contains checks look through all items
                // at once.
                return string.Join("\n", Directory.GetFiles(calendarFolder, "*.ics").Select(File.ReadAllText));
            }

            /// <summary>
            /// Waits for the process to exit so the port is released before the next test picks
            /// one.
            /// </summary>
            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        #endregion
    }
}
