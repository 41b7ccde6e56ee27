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
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The add-calendar wizard's pages (jobs 59-61) and a CalDAV calendar's sync both ways (job 7).
    /// FormCalendarAdd itself waits for FormCalendarManagement, FormParent and MainForm, so each
    /// test fills a page as the user does, calls the page methods FormCalendarAdd calls, and
    /// hands their results to the kernel calls FormCalendarAdd makes with them. CalDAV and iCloud
    /// calendars come from a radicale started on 127.0.0.1, Google calendars from the Google
    /// stand-in.
    /// </summary>
    [Collection("Kernel")]
    public class WizardTests
    {
        private static readonly Setting setting = Setting.Instance();
        private static readonly CalendarManager manager = CalendarManager.Instance();

        private const string FirstEvent =
            "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
            "BEGIN:VEVENT\r\nUID:first-event\r\nDTSTAMP:20260101T000000Z\r\n" +
            "DTSTART:20260105T100000Z\r\nDTEND:20260105T110000Z\r\nSUMMARY:First event\r\n" +
            "END:VEVENT\r\nEND:VCALENDAR\r\n";

        #region jobs

        [Fact]
        public void GooglePersonalCalendarsAndTaskListsAreListedAndDownloaded()
        {
            string calendarName = "Work " + Guid.NewGuid().ToString("N");
            string taskListName = "Errands " + Guid.NewGuid().ToString("N");
            SignInToGoogle();
            CalendarService calendarService = GoogleServices.GoogleCalendarService(GoogleServices.CreateUserCredential("user"));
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

            // The account page, then the list page, as FormCalendarAdd passes them on.
            PageGooglePersonalAccount account = new PageGooglePersonalAccount();
            account.CalManager = manager;
            Assert.True(account.Retrieve());
            PageGooglePersonalCalendarList list = new PageGooglePersonalCalendarList();
            list.CalManager = manager;
            list.Calendars = account.Calendars;
            list.TaskLists = account.TaskLists;
            string userId = "";
            string password = "";
            account.GetAccount(ref userId, ref password);
            list.SetTreeNote(userId);
            Tick(list, calendarId, taskListId);
            Dictionary<string, PersonalCalendar> calendars;
            Dictionary<string, PersonalTaskList> taskLists;
            list.GetChecked(out calendars, out taskLists);

            Assert.Equal(calendarName, calendars[calendarId].Name);
            Assert.Equal("owner", calendars[calendarId].AccessLevel);
            Assert.Equal(taskListName, taskLists[taskListId].Name);
            Assert.Equal(2, calendars.Count + taskLists.Count);

            // FormCalendarAdd.AddPersonalCalendar downloads each with the account's key.
            string folder = NewFolder();
            GooglePersonalCalendar.DownloadCalendarFile(folder + "/calendar.ics", calendarId, userId, calendars[calendarId].AccessLevel);
            GoogleTasks.DownloadTaskListFile(folder + "/tasks.ics", taskListId, userId);
            Assert.Contains("SUMMARY:Planning", File.ReadAllText(folder + "/calendar.ics"));
            Assert.Contains("SUMMARY:Buy stamps", File.ReadAllText(folder + "/tasks.ics"));
        }

        [Fact]
        public void ICloudCalendarsAreFoundOnTheServerAndDownloaded()
        {
            using (Radicale server = new Radicale())
            {
                Properties.Settings.Default["ICloudServerUrl"] = server.Url;
                PageiPhoneCalendarAccount account = new PageiPhoneCalendarAccount();
                account.CalManager = manager;
                account.Type = PageiPhoneCalendarAccount.ServerType.iCloudServer;
                account.SetAccount();
                Fill(account, "comboBoxAccount", Radicale.User);
                Fill(account, "textBoxPassword", Radicale.Password);
                Assert.False(account.isNullText());
                Assert.True(account.Retrieve());

                PageiPhoneCalendarList list = new PageiPhoneCalendarList();
                list.CalManager = manager;
                list.Calendars = account.Calendars;
                list.Type = PageiPhoneCalendarList.ServerType.iCloudServer;
                list.SetGridValue();
                DataGridView grid = (DataGridView)list.Controls.Find("dataGridViewCalendars", true)[0];
                Assert.Equal("Home", grid.Rows.Cast<DataGridViewRow>().Single().Cells[1].Value);
                grid.Rows[0].Cells[0].Value = true;
                Dictionary<string, PersonalCalendar> calendars = new Dictionary<string, PersonalCalendar>();
                list.GetChecked(calendars);
                AccountInfo info = new AccountInfo();
                account.GetAccount(info);

                // FormCalendarAdd.AddCalDAVCalendar reads each calendar from its address.
                KeyValuePair<string, PersonalCalendar> home = calendars.Single();
                Assert.Equal(server.CalendarUrl, home.Key);
                Assert.Equal(server.CalendarUrl, home.Value.ID);
                DDay.iCal.iCalendar ical = new CalDavServer(info.AccountID, info.Password, home.Key).GetCalendarICS();
                Assert.Equal("First event", ical.Events.Single().Summary.Value);
            }
        }

        [Fact]
        public void CalDavCalendarIsAddedByAddressAndSyncsBothWays()
        {
            using (Radicale server = new Radicale())
            {
                string name = "Team " + Guid.NewGuid().ToString("N");
                PageCalDavOther page = new PageCalDavOther();
                page.CalManager = manager;
                Fill(page, "textBoxName", name);
                Fill(page, "textBoxLocation", server.CalendarUrl);
                Fill(page, "comboBoxAccount", Radicale.User);
                Fill(page, "textBoxPassword", Radicale.Password);
                Assert.False(page.isNullText());
                AccountInfo account = new AccountInfo();
                CalendarInfo info = page.GetCalDAVCalendar(ref account);

                // As FormCalendarAdd.AddOtherCalDAVCalendar stores it.
                info.LocalPath = NewFolder() + "/" + Win32.HandleInvalidString(name) + ".ics";
                info.CalObject.SaveToIcs();
                File.Copy(info.LocalPath, info.LocalPath + "_bak", true);
                info.CalendarType = "CalDAV";
                info.IdOnServer = info.Url;
                info.CalObject.AccountInfo = account;
                manager.AddCalendarInfo(info, "");
                try
                {
                    Assert.Equal("First event", info.CalObject.Events.Single().Summary.Value);

                    server.Put("remote-event", "Remote event");
                    Assert.True(info.CalObject.SyncWithRemote());
                    Assert.Contains(info.CalObject.Events, e => e.Summary.Value == "Remote event");

                    Event local = info.CalObject.CreateEvent();
                    local.Summary = "Local event";
                    local.DTStart = new iCalDateTime(DateTime.Today.AddHours(14));
                    local.DTEnd = new iCalDateTime(DateTime.Today.AddHours(15));
                    info.CalObject.SaveEvent(local, true);
                    Assert.True(info.CalObject.SyncWithRemote());
                    Assert.Contains("SUMMARY:Local event", server.Items());
                    Assert.False(info.ErrorOccured);
                }
                finally
                {
                    manager.RemoveCalendarInfo(info);
                }
            }
        }

        #endregion

        #region error paths

        [Fact]
        public void WrongPasswordIsRefusedAsUnauthorized()
        {
            using (Radicale server = new Radicale())
            {
                Properties.Settings.Default["ICloudServerUrl"] = server.Url;
                PageiPhoneCalendarAccount account = new PageiPhoneCalendarAccount();
                account.CalManager = manager;
                Fill(account, "comboBoxAccount", Radicale.User);
                Fill(account, "textBoxPassword", "wrong");
                using (MessageBoxes boxes = new MessageBoxes())
                {
                    Assert.False(account.Retrieve());
                    Assert.Equal(new[] { "Unauthorized." }, boxes.Texts);
                }

                PageCalDavOther page = new PageCalDavOther();
                page.CalManager = manager;
                Fill(page, "textBoxName", "Team");
                Fill(page, "textBoxLocation", server.CalendarUrl);
                Fill(page, "comboBoxAccount", Radicale.User);
                Fill(page, "textBoxPassword", "wrong");
                AccountInfo info = new AccountInfo();
                Exception refused = Assert.Throws<Exception>(() => page.GetCalDAVCalendar(ref info));
                Assert.Equal("Unauthorized.", refused.Message);
            }
        }

        [Fact]
        public void EmptyAccountFieldIsNullText()
        {
            PageiPhoneCalendarAccount account = new PageiPhoneCalendarAccount();
            Fill(account, "comboBoxAccount", "alice");
            Fill(account, "textBoxPassword", " ");
            Assert.True(account.isNullText());
        }

        #endregion

        #region helpers

        /// <summary>
        /// A sign-in already made: the token GoogleServices keeps for the account key "user".
        /// </summary>
        private static void SignInToGoogle()
        {
            TokenResponse token = new TokenResponse();
            token.AccessToken = "stand-in-access";
            token.RefreshToken = "stand-in-refresh";
            token.TokenType = "Bearer";
            token.ExpiresInSeconds = 3600;
            token.IssuedUtc = DateTime.UtcNow;
            new FileDataStore(setting.AppDataPath + "GoogleToken", true).StoreAsync("user", token).Wait();
        }

        /// <summary>
        /// Ticks the tree nodes of the given ids.
        /// </summary>
        private static void Tick(Control page, params string[] ids)
        {
            TreeView tree = (TreeView)page.Controls.Find("treeViewCalendars", true)[0];
            foreach (TreeNode group in tree.Nodes)
            {
                foreach (TreeNode node in group.Nodes)
                {
                    node.Checked = ids.Contains((string)node.Tag);
                }
            }
        }

        /// <summary>
        /// Types into a page's field.
        /// </summary>
        private static void Fill(Control page, string field, string text)
        {
            page.Controls.Find(field, true)[0].Text = text;
        }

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
            public readonly List<string> Texts = new List<string>();
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            public MessageBoxes()
            {
                timer.Interval = 50;
                timer.Tick += Answer;
                timer.Start();
            }

            private void Answer(object sender, EventArgs e)
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Mono's message box keeps its text in this field.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Texts.Add((string)text.GetValue(box));
                        box.Close();
                    }
                }
            }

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
            public const string User = "alice";
            public const string Password = "secret";
            public readonly string Url;
            public readonly string CalendarUrl;
            private readonly string folder;
            private readonly string calendarFolder;
            private readonly Process process;

            public Radicale()
            {
                folder = NewFolder();
                calendarFolder = folder + "/storage/collection-root/" + User + "/home";
                Directory.CreateDirectory(calendarFolder);
                File.WriteAllText(calendarFolder + "/.Radicale.props", "{\"tag\": \"VCALENDAR\", \"D:displayname\": \"Home\"}");
                File.WriteAllText(calendarFolder + "/first-event.ics", FirstEvent);
                File.WriteAllText(folder + "/users", User + ":" + Password + "\n");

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
                ProcessStartInfo start = new ProcessStartInfo("radicale", "-C " + folder + "/config");
                start.UseShellExecute = false;
                process = Process.Start(start);

                Url = "http://127.0.0.1:" + port + "/";
                CalendarUrl = Url + User + "/home/";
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
            /// Another client adds an event to the calendar.
            /// </summary>
            public void Put(string uid, string summary)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CalendarUrl + uid + ".ics");
                request.Method = "PUT";
                request.ContentType = "text/calendar; charset=utf-8";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password));
                byte[] body = Encoding.UTF8.GetBytes(FirstEvent.Replace("first-event", uid).Replace("First event", summary));
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                request.GetResponse().Close();
            }

            /// <summary>
            /// The text of every item the server keeps in the calendar.
            /// </summary>
            public string Items()
            {
                return string.Join("\n", Directory.GetFiles(calendarFolder, "*.ics").Select(File.ReadAllText));
            }

            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        #endregion
    }
}
