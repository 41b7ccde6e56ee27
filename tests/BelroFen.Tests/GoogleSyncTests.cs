/*
 * Runs the program's Google sync end to end against a file store whose folder, one per test run,
 * is named by GOOGLE_STANDIN_STORE. Each test first builds the server side through the Google
 * Calendar and Tasks client services. It then registers a local calendar the way the add wizard
 * does: download to an .ics file, fill a CalendarInfo, and hand it to CalendarManager. After that
 * it changes one or both sides, asks the sync thread for a pass and waits until that calendar's
 * LastSyncTime moves past the request. The Agrees helpers reload the .ics from disk, list the
 * server's items and assert that both hold the same keys. Every helper that registers a calendar
 * records it in a list, and Dispose removes each one from the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using Google.Apis.Calendar.v3;
using Google.Apis.Tasks.v1;
using HttpStandIn;
using Xunit;
using GEvent = Google.Apis.Calendar.v3.Data.Event;
using GTask = Google.Apis.Tasks.v1.Data.Task;

namespace BelroFen.Tests
{
    /// <summary>
    /// Google personal calendars, public calendars and task lists against the Google stand-ins:
    /// the first download as the add-calendar wizard makes it, and sync both ways through
    /// CalendarManager's sync thread ("sync now"). Each test ends by comparing the local .ics with
    /// the stand-in's store. The test plays the account's other client (the web page) through
    /// the same services. They share the kernel tests' collection, whose fixture stops the sync
    /// thread at the end.
    /// </summary>
    [Collection("Kernel")]
    public class GoogleSyncTests : IDisposable
    {
        /// <summary>The stand-in servers' store, one per test run.</summary>
        private static readonly string Store = Path.Combine(Path.GetTempPath(), "belrofen-google-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Gives the program's data folder (AppDataPath) and icon folder; every file path built
        /// here starts from it.
        /// </summary>
        private readonly Setting setting;
        private readonly CalendarManager manager;
        /// <summary>
        /// Each CalendarInfo registered through AddPersonalCalendar, AddTaskList or
        /// AddPublicCalendar, in order, so Dispose can remove exactly those.
        /// </summary>
        private readonly List<CalendarInfo> added = new List<CalendarInfo>();

        public GoogleSyncTests()
        {
            // Store is static, so every test instance in the run points at the same folder; tests
            // keep apart because each one inserts fresh calendars and task lists with new ids.
            Environment.SetEnvironmentVariable("GOOGLE_STANDIN_STORE", Store);
            setting = Setting.Instance();
            // Writes the token for account "user", which is the Account of the personal calendars
            // and task lists added here and the account WebTasks signs in as.
            SignIn("user");
            manager = CalendarManager.Instance();
        }

        /// <summary>
        /// Takes the test's calendars out of the calendar list again.
        /// </summary>
        public void Dispose()
        {
            // Removes only this test's calendars from the manager; the helpers add nothing else to
            // the list.
            foreach (CalendarInfo info in added)
            {
                manager.RemoveCalendarInfo(info);
            }
        }

        [Fact]
        public void FirstDownloadOfPersonalCalendarAndTaskList()
        {
            // Plays the account's web client; it shares the token and store with the program, so
            // both sides see the same data.
            CalendarService web = Web("user");
            string calendarId = NewCalendar(web);
            GEvent dentist = AddEvent(web, calendarId, "Dentist", false);
            dentist.Reminders = new GEvent.RemindersData { UseDefault = true };
            web.Events.Update(dentist, calendarId, dentist.Id).Execute();
            AddEvent(web, calendarId, "Holiday", true);
            web.Events.Insert(Placeholder("Buy milk"), calendarId).Execute();
            TasksService webTasks = WebTasks();
            string listId = NewTaskList(webTasks);
            string packId = AddTask(webTasks, listId, "Pack", null);
            // Socks is made a subtask of Pack, so the download must carry a parent id through.
            AddTask(webTasks, listId, "Socks", packId);

            CalendarInfo calendar = AddPersonalCalendar(calendarId);
            CalendarInfo taskList = AddTaskList(listId);

            // The download leaves a copy named after the .ics plus "_bak" for both kinds of
            // calendar.
            Assert.True(File.Exists(calendar.LocalPath + "_bak"));
            Assert.True(File.Exists(taskList.LocalPath + "_bak"));
            // The sorted summaries come back in ordinal order: "Buy milk" < "Dentist" < "Holiday".
            Assert.Equal(new[] { "Buy milk", "Dentist", "Holiday" }, AssertCalendarAgrees(calendar, web, 2, 1));
            Assert.Equal(new[] { "Pack", "Socks" }, AssertTaskListAgrees(taskList, webTasks, 2));
            Assert.Single(calendar.CalObject.Events.First(e => e.Summary.Value == "Dentist").Alarms);
        }

        [Fact]
        public void DeletedOnEitherSideIsDeletedOnTheOther()
        {
            CalendarService web = Web("user");
            string calendarId = NewCalendar(web);
            web.Events.Insert(Placeholder("Buy milk"), calendarId).Execute();
            GEvent call = web.Events.Insert(Placeholder("Call Bob"), calendarId).Execute();
            AddEvent(web, calendarId, "Gym", false);
            AddEvent(web, calendarId, "Swim", false);
            CalendarInfo calendar = AddPersonalCalendar(calendarId);
            BaseCalendar local = calendar.CalObject;
            // Stamps here are compared in whole seconds, so waiting 1.1 s puts the local delete at
            // least one second after the download.
            Thread.Sleep(1100);

            // An event changed lately, deleted here.
            local.DeleteEvent(local.Events.First(e => e.Summary.Value == "Gym"));
            // First pass: only the local deletion of Gym is pending.
            SyncNow(calendar);

            // Days later: a to-do deleted here, one deleted there.
            string stored = Path.Combine(Path.Combine(Store, "calendars"), Uri.EscapeDataString(calendarId) + ".json");
            // Every "updated" field in that file is moved five days back. The items left on the
            // server then carry stamps well before the first sync, standing in for days going by.
            File.WriteAllText(stored, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(stored),
                "\"updated\": \"[^\"]*\"", "\"updated\": \"" + DateTime.UtcNow.AddDays(-5).ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "\""));
            Thread.Sleep(1100);
            local.DeleteTodo(local.Todos.First(t => t.Summary.Value == "Buy milk"));
            web.Events.Delete(calendarId, call.Id).Execute();
            SyncNow(calendar);

            Assert.Equal(new[] { "Swim" }, AssertCalendarAgrees(calendar, web, 1, 0));
        }

        [Fact]
        public void SyncPersonalCalendarBothWays()
        {
            CalendarService web = Web("user");
            string calendarId = NewCalendar(web);
            GEvent dentist = AddEvent(web, calendarId, "Dentist", false);
            GEvent holiday = AddEvent(web, calendarId, "Holiday", true);
            GEvent gym = AddEvent(web, calendarId, "Gym", false);
            CalendarInfo calendar = AddPersonalCalendar(calendarId);
            // Changes are told apart by their stamps in whole seconds.
            Thread.Sleep(1100);

            // Here: a new event, an edited event and a new to-do.
            BaseCalendar local = calendar.CalObject;
            // Team lunch is placed two days ahead at 12:00 UTC for one hour.
            Event lunch = local.CreateEvent();
            lunch.Summary = "Team lunch";
            lunch.Start = new iCalDateTime(DateTime.UtcNow.Date.AddDays(2).AddHours(12)) { IsUniversalTime = true };
            lunch.End = lunch.Start.AddHours(1);
            // Without a fresh Last-Modified, the sync could not tell this item changed after the
            // download; the same holds for each Touch below.
            Touch(lunch);
            local.SaveEvent(lunch);
            // Local events are matched to server events by UID equal to Google's ICalUID.
            Event edited = local.Events.First(e => e.UID.Value == dentist.ICalUID);
            edited.Summary = "Dentist (moved)";
            Touch(edited);
            local.SaveEvent(edited);
            Todo call = local.CreateTodo();
            call.Summary = "Call Bob";
            Touch(call);
            local.SaveTodo(call);

            // There: a new event, an edited event and a deleted one.
            AddEvent(web, calendarId, "Board meeting", false);
            holiday.Summary = "Holiday (long)";
            web.Events.Update(holiday, calendarId, holiday.Id).Execute();
            web.Events.Delete(calendarId, gym.Id).Execute();

            SyncNow(calendar);

            Assert.Equal(new[] { "Board meeting", "Call Bob", "Dentist (moved)", "Holiday (long)", "Team lunch" },
                AssertCalendarAgrees(calendar, web, 4, 1));
        }

        [Fact]
        public void SyncPublicCalendarFromOwner()
        {
            // A second account owns the public calendar; Web writes a token for it as well.
            CalendarService owner = Web("holidays");
            string calendarId = NewPublicCalendar(owner);
            GEvent newYear = AddEvent(owner, calendarId, "New Year", true);
            AddEvent(owner, calendarId, "Epiphany", true);
            GEvent moved = AddEvent(owner, calendarId, "Bank holiday", true);
            // The subscription is read-only, so in this test all changes come from the owner.
            CalendarInfo calendar = AddPublicCalendar(owner, calendarId);
            Thread.Sleep(1100);

            // The owner adds, edits and deletes holidays; the subscriber reads them.
            newYear.Summary = "New Year's Day";
            owner.Events.Update(newYear, calendarId, newYear.Id).Execute();
            owner.Events.Delete(calendarId, moved.Id).Execute();
            AddEvent(owner, calendarId, "Carnival", true);

            // Expected: New Year is renamed, Bank holiday is gone and Carnival is new, giving 3
            // events and no to-dos.
            SyncNow(calendar);

            Assert.Equal(new[] { "Carnival", "Epiphany", "New Year's Day" }, AssertCalendarAgrees(calendar, owner, 3, 0));
        }

        [Fact]
        public void SyncTaskListBothWays()
        {
            TasksService web = WebTasks();
            string listId = NewTaskList(web);
            string packId = AddTask(web, listId, "Pack", null);
            AddTask(web, listId, "Socks", packId);
            string hotelId = AddTask(web, listId, "Book hotel", null);
            CalendarInfo taskList = AddTaskList(listId);
            Thread.Sleep(1100);

            // Here: a new to-do and an edited one.
            BaseCalendar local = taskList.CalObject;
            Todo tickets = local.CreateTodo();
            // An empty GTASK-PARENTID marks a top-level task. AssertTaskListAgrees reads this
            // property on every to-do.
            tickets.AddProperty("GTASK-PARENTID", "");
            tickets.Summary = "Print tickets";
            Touch(tickets);
            local.SaveTodo(tickets);
            // Local to-dos are matched to server tasks through their GTASK-TASKID property.
            Todo hotel = local.Todos.First(t => t.Properties["GTASK-TASKID"].Value == hotelId);
            hotel.Summary = "Book hotel in Rome";
            Touch(hotel);
            local.SaveTodo(hotel);

            // There: a new task and a completed one.
            AddTask(web, listId, "Renew passport", null);
            // Status is changed by fetching the task, editing it and sending the whole task back.
            GTask pack = web.Tasks.Get(listId, packId).Execute();
            pack.Status = "completed";
            web.Tasks.Update(pack, listId, packId).Execute();

            SyncNow(taskList);

            Assert.Equal(new[] { "Book hotel in Rome", "Pack", "Print tickets", "Renew passport", "Socks" },
                AssertTaskListAgrees(taskList, web, 5));
            // The file is reloaded from disk, so the completed status is checked as it was
            // written, not as it is held in memory.
            Assert.Equal(TodoStatus.Completed, BaseCalendar.LoadCalendar(taskList.LocalPath).Todos.First(t => t.Summary.Value == "Pack").Status);
        }

        [Fact]
        public void TaskMovedOrSubtaskDeletedLeavesTheOtherTasksAlone()
        {
            TasksService web = WebTasks();
            string listId = NewTaskList(web);
            string packId = AddTask(web, listId, "Pack", null);
            AddTask(web, listId, "Book hotel", null);
            // Socks is a completed subtask of Pack. The list holds Pack, Book hotel and Socks.
            string socksId = AddTask(web, listId, "Socks", packId);
            GTask socks = web.Tasks.Get(listId, socksId).Execute();
            socks.Status = "completed";
            web.Tasks.Update(socks, listId, socksId).Execute();
            CalendarInfo taskList = AddTaskList(listId);
            Thread.Sleep(1100);

            // Pack moves to the top with its subtask; Socks, now followed by Book hotel, goes.
            BaseCalendar local = taskList.CalObject;
            Todo pack = local.Todos.First(t => t.Summary.Value == "Pack");
            // Moves Pack locally before any sync; SetPosition must report success.
            Assert.True(local.SetPosition(pack, 0, 1));
            Todo socksHere = local.Todos.First(t => t.Summary.Value == "Socks");
            Assert.Equal(TodoStatus.Completed, socksHere.Status);
            Assert.True(local.DeleteTodo(socksHere));
            // Local order after the move and the delete. AssertTaskListAgrees compares in list
            // order, so the server must end in the same order.
            Assert.Equal(new[] { "Pack", "Book hotel" }, local.Todos.Select(t => t.Summary.Value));

            SyncNow(taskList);

            Assert.Equal(new[] { "Book hotel", "Pack" }, AssertTaskListAgrees(taskList, web, 2));
        }

        [Fact]
        public void TaskListLongerThanAPageIsKeptWhole()
        {
            TasksService web = WebTasks();
            string listId = NewTaskList(web);
            // 101 tasks, one more than an even hundred, are inserted as top-level tasks.
            for (int i = 0; i < 101; i++)
            {
                AddTask(web, listId, "Task " + i, null);
            }
            CalendarInfo taskList = AddTaskList(listId);
            // The count is checked once after the download and again after a sync pass, so neither
            // step may drop or duplicate tasks.
            Assert.Equal(101, BaseCalendar.LoadCalendar(taskList.LocalPath).Todos.Count);

            SyncNow(taskList);

            Assert.Equal(101, BaseCalendar.LoadCalendar(taskList.LocalPath).Todos.Count);
        }

        [Fact]
        public void EventEditedOnBothSidesKeepsTheLaterEdit()
        {
            CalendarService web = Web("user");
            string calendarId = NewCalendar(web);
            GEvent dentist = AddEvent(web, calendarId, "Dentist", false);
            GEvent gym = AddEvent(web, calendarId, "Gym", false);
            CalendarInfo calendar = AddPersonalCalendar(calendarId);
            BaseCalendar local = calendar.CalObject;
            Thread.Sleep(1100);

            // Dentist: edited there, then here. Gym: edited here, then there.
            dentist.Summary = "Dentist (there)";
            web.Events.Update(dentist, calendarId, dentist.Id).Execute();
            Event gymHere = local.Events.First(e => e.UID.Value == gym.ICalUID);
            gymHere.Summary = "Gym (here)";
            Touch(gymHere);
            local.SaveEvent(gymHere);
            // Dentist: edited there at time T, here at T+1 s, so the edit made here wins. Gym:
            // edited here at T, there at T+1 s, so the edit made there wins.
            Thread.Sleep(1100);
            Event dentistHere = local.Events.First(e => e.UID.Value == dentist.ICalUID);
            dentistHere.Summary = "Dentist (here)";
            Touch(dentistHere);
            local.SaveEvent(dentistHere);
            gym.Summary = "Gym (there)";
            web.Events.Update(gym, calendarId, gym.Id).Execute();

            SyncNow(calendar);

            Assert.Equal(new[] { "Dentist (here)", "Gym (there)" }, AssertCalendarAgrees(calendar, web, 2, 0));
        }

        [Fact]
        public void EventEditedHereButDeletedThereIsDropped()
        {
            CalendarService web = Web("user");
            string calendarId = NewCalendar(web);
            GEvent dentist = AddEvent(web, calendarId, "Dentist", false);
            AddEvent(web, calendarId, "Gym", false);
            CalendarInfo calendar = AddPersonalCalendar(calendarId);
            BaseCalendar local = calendar.CalObject;
            Thread.Sleep(1100);

            Event dentistHere = local.Events.First(e => e.UID.Value == dentist.ICalUID);
            dentistHere.Summary = "Dentist (moved)";
            Touch(dentistHere);
            local.SaveEvent(dentistHere);
            web.Events.Delete(calendarId, dentist.Id).Execute();

            SyncNow(calendar);

            Assert.Equal(new[] { "Gym" }, AssertCalendarAgrees(calendar, web, 1, 0));
        }

        #region The program's steps (as FormCalendarAdd and the sync menu take them)

        /// <summary>
        /// FormCalendarAdd.AddPersonalCalendar for one calendar the account owns.
        /// </summary>
        private CalendarInfo AddPersonalCalendar(string calendarId)
        {
            // Eight hex characters of a new Guid give each test its own calendar name and data
            // file.
            string name = "Personal " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string fileName = DataFile(name);
            // Fills the file for calendar id, account "user" and access level "owner"; the
            // returned time becomes UpdateTimeOnServer in UTC.
            DateTime tempDate = GooglePersonalCalendar.DownloadCalendarFile(fileName, calendarId, "user", "owner");
            CalendarInfo calInfo = new CalendarInfo();
            calInfo.Name = name;
            calInfo.LocalPath = fileName;
            calInfo.Icon = setting.AppCalendarIcons + "DefaultCalendar.png";
            calInfo.IsReadOnly = false;
            calInfo.IsActive = true;
            calInfo.CalendarType = "GooglePersonal";
            calInfo.IdOnServer = calendarId;
            calInfo.AccessLevel = "owner";
            calInfo.Color = CalendarManager.GetDefaultColor();
            calInfo.Account = "user";
            calInfo.UpdateTimeOnServer = tempDate.ToUniversalTime();
            // LastModifyTime and LastSyncTime both start at the file's write time in local time.
            // SyncNow compares LastSyncTime with DateTime.Now, so the first pass must move it.
            calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
            // The calendar object is built from the info once all its fields are set.
            calInfo.CalObject = new GooglePersonalCalendar(calInfo);
            calInfo.LastSyncTime = calInfo.LastModifyTime;
            manager.AddCalendarInfo(calInfo, "");
            // Recorded so Dispose takes it out again.
            added.Add(calInfo);
            return calInfo;
        }

        /// <summary>
        /// FormCalendarAdd.AddPersonalCalendar for one task list.
        /// </summary>
        private CalendarInfo AddTaskList(string listId)
        {
            string name = "Tasks " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string fileName = DataFile(name);
            // Task lists take no access level; the info's AccessLevel is left empty.
            DateTime tempDate = GoogleTasks.DownloadTaskListFile(fileName, listId, "user");
            CalendarInfo calInfo = new CalendarInfo();
            calInfo.Name = name;
            calInfo.IdOnServer = listId;
            calInfo.Account = "user";
            calInfo.Icon = setting.AppCalendarIcons + "DefaultCalendar.png";
            calInfo.IsReadOnly = false;
            calInfo.IsActive = true;
            calInfo.CalendarType = "GoogleTask";
            calInfo.AccessLevel = "";
            calInfo.Color = CalendarManager.GetDefaultColor();
            calInfo.UpdateTimeOnServer = tempDate.ToUniversalTime();
            calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
            calInfo.LocalPath = fileName;
            // Same steps as AddPersonalCalendar, with the GoogleTasks type and object.
            calInfo.CalObject = new GoogleTasks(calInfo);
            calInfo.LastSyncTime = calInfo.LastModifyTime;
            manager.AddCalendarInfo(calInfo, "");
            added.Add(calInfo);
            return calInfo;
        }

        /// <summary>
        /// Subscribes to one public calendar as FormCalendarAdd.AddPublicCalendar does (the wizard's
        /// own path is WizardTests' job 58), its public feed served by the HTTP stand-in.
        /// </summary>
        private CalendarInfo AddPublicCalendar(CalendarService owner, string calendarId)
        {
            string root = Path.Combine(Store, "web");
            // The feed is written at <store>/web/<calendarId>/public/basic.ics, under the folder
            // the HTTP server is given as its root.
            string feed = Path.Combine(Path.Combine(Path.Combine(root, calendarId), "public"), "basic.ics");
            Directory.CreateDirectory(Path.GetDirectoryName(feed));
            File.WriteAllText(feed, Feed(owner, calendarId));
            // The loopback port comes from FreePort, so parallel runs do not need a fixed port.
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            StandInServer server = new StandInServer(prefix, root).Start();
            // The program's public calendar URL setting is pointed at this server, so the download
            // below fetches the feed from it. The setting is not restored afterwards.
            BelroFen.Properties.Settings.Default["GooglePublicCalendarUrl"] = prefix;
            try
            {
                string name = "Holidays " + Guid.NewGuid().ToString("N").Substring(0, 8);
                string fileName = DataFile(name);
                DateTime tempDate = GooglePublicCalendar.DownloadCalendarFile(fileName, calendarId);
                CalendarInfo calInfo = new CalendarInfo();
                calInfo.Name = name;
                calInfo.LocalPath = fileName;
                calInfo.IsReadOnly = true;
                calInfo.IsActive = true;
                calInfo.CalendarType = "GooglePublic";
                calInfo.IdOnServer = calendarId;
                calInfo.Color = CalendarManager.GetDefaultColor();
                calInfo.Account = "";
                calInfo.UpdateTimeOnServer = tempDate.ToUniversalTime();
                calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
                calInfo.AccessLevel = "read";
                calInfo.Icon = setting.AppCalendarIcons + "DefaultCalendar.png";
                calInfo.CalObject = new GooglePublicCalendar(calInfo);
                calInfo.LastSyncTime = calInfo.LastModifyTime;
                manager.AddCalendarInfo(calInfo, "");
                added.Add(calInfo);
                return calInfo;
            }
            finally
            {
                // The server is stopped even when the download or the registration throws.
                server.Stop();
            }
        }

        /// <summary>
        /// "Sync now" (job 8): the sync thread syncs every calendar on its next pass (job 7).
        /// </summary>
        private void SyncNow(CalendarInfo calendar)
        {
            // Taken before the request, so only a pass that ends after the request counts.
            DateTime asked = DateTime.Now;
            manager.SyncCalendars();
            DateTime giveUp = asked.AddSeconds(60);
            // Polls every 200 ms for at most 60 s. With asked at 10:00:00, giving up happens at
            // 10:01:00 after at most about 300 polls.
            while (calendar.LastSyncTime < asked && DateTime.Now < giveUp)
            {
                Thread.Sleep(200);
            }
            // Fails with the calendar's name when no pass came within the limit, then fails with
            // the calendar's own message when the pass reported an error.
            Assert.True(calendar.LastSyncTime >= asked, "the sync thread did not sync " + calendar.Name);
            Assert.False(calendar.ErrorOccurred, calendar.ErrorMsg);
        }

        private static void Touch(UniqueComponent component)
        {
            // A component that never had a Last-Modified gets one first; the stamp is then marked
            // UTC and set to now.
            if (component.Last_Modified == null) component.Last_Modified = new iCalDateTime();
            component.Last_Modified.IsUniversalTime = true;
            component.Last_Modified.Value = DateTime.UtcNow;
        }

        private string DataFile(string name)
        {
            // The folder is created on each call. Paths use a backslash, as elsewhere in this
            // program's data folder.
            Directory.CreateDirectory(setting.AppDataPath + "CalendarData");
            return setting.AppDataPath + "CalendarData\\" + name + ".ics";
        }

        #endregion

        #region The other side: the account on the web, and what is compared

        /// <summary>
        /// A token in the program's token store stands in for a finished sign-in.
        /// </summary>
        private void SignIn(string user)
        {
            // The token file is named as the Google library's file data store names a
            // TokenResponse stored under key user. It carries an issue time of now and a lifetime
            // of 3599 s, so credentials load it without a sign-in.
            string folder = setting.AppDataPath + "GoogleToken";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "\\Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + user,
                "{\"access_token\":\"stand-in\",\"token_type\":\"Bearer\",\"expires_in\":3599,\"refresh_token\":\"stand-in\",\"IssuedUtc\":\""
                + DateTime.UtcNow.ToString("o") + "\"}");
        }

        private CalendarService Web(string user)
        {
            // Signs in the given account first, so the credential finds its token.
            SignIn(user);
            return GoogleServices.GoogleCalendarService(GoogleServices.CreateUserCredential(user));
        }

        private static TasksService WebTasks()
        {
            // Always account "user", whose token the constructor has written.
            return GoogleServices.GoogleTasksService(GoogleServices.CreateUserCredential("user"));
        }

        private static string NewCalendar(CalendarService web)
        {
            return web.Calendars.Insert(new Google.Apis.Calendar.v3.Data.Calendar { Summary = "Calendar" }).Execute().Id;
        }

        private static string NewPublicCalendar(CalendarService owner)
        {
            string id = NewCalendar(owner);
            // A reader rule with the "default" scope makes the calendar readable by everyone,
            // which is how the Calendar API publishes a calendar.
            owner.Acl.Insert(new Google.Apis.Calendar.v3.Data.AclRule
            {
                Role = "reader",
                Scope = new Google.Apis.Calendar.v3.Data.AclRule.ScopeData { Type = "default" }
            }, id).Execute();
            return id;
        }

        private static string NewTaskList(TasksService web)
        {
            return web.Tasklists.Insert(new Google.Apis.Tasks.v1.Data.TaskList { Title = "Trip" }).Execute().Id;
        }

        private static GEvent AddEvent(CalendarService web, string calendarId, string summary, bool allDay)
        {
            GEvent ev = new GEvent { Summary = summary };
            // Every event falls one week from today's UTC date.
            DateTime day = DateTime.UtcNow.Date.AddDays(7);
            if (allDay)
            {
                // All-day events use date strings, and the end date is the next day because the
                // end is exclusive.
                ev.Start = new Google.Apis.Calendar.v3.Data.EventDateTime { Date = day.ToString("yyyy-MM-dd") };
                ev.End = new Google.Apis.Calendar.v3.Data.EventDateTime { Date = day.AddDays(1).ToString("yyyy-MM-dd") };
            }
            else
            {
                // Timed events run 09:00 to 10:00 UTC that day.
                ev.Start = new Google.Apis.Calendar.v3.Data.EventDateTime { DateTime = DateTime.SpecifyKind(day.AddHours(9), DateTimeKind.Utc) };
                ev.End = new Google.Apis.Calendar.v3.Data.EventDateTime { DateTime = DateTime.SpecifyKind(day.AddHours(10), DateTimeKind.Utc) };
            }
            return web.Events.Insert(ev, calendarId).Execute();
        }

        /// <summary>
        /// A to-do as the program keeps it on a Google calendar: a "MyTodos" event.
        /// </summary>
        private static GEvent Placeholder(string summary)
        {
            // The to-do gets a Last-Modified through Touch before the program's own converter
            // turns it into a Google event.
            Todo todo = new iCalendar().Create<Todo>();
            todo.Summary = summary;
            Touch(todo);
            GEvent ev = new GEvent();
            GooglePersonalCalendar.VtodoToGevent(todo, ev);
            return ev;
        }

        private static string AddTask(TasksService web, string listId, string title, string parentId)
        {
            // Inserted at top level; a parent is set only by the separate move request below.
            string id = web.Tasks.Insert(new GTask { Title = title }, listId).Execute().Id;
            if (parentId != null)
            {
                TasksResource.MoveRequest move = web.Tasks.Move(listId, id);
                move.Parent = parentId;
                move.Execute();
            }
            return id;
        }

        /// <summary>
        /// The calendar's public feed as Google publishes it (all-day events only).
        /// </summary>
        private static string Feed(CalendarService owner, string calendarId)
        {
            // Lines end in CRLF as iCalendar requires.
            string ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Stand-in//Public feed//EN\r\n";
            foreach (GEvent ev in owner.Events.List(calendarId).Execute().Items)
            {
                // Each event's Start.Date is read directly, so every event on the calendar must be
                // all-day. "YYYY-MM-DD" becomes the iCalendar form "YYYYMMDD", and LAST-MODIFIED
                // is the server's update time in UTC with a trailing Z.
                ics += "BEGIN:VEVENT\r\nDTSTART;VALUE=DATE:" + ev.Start.Date.Replace("-", "") + "\r\nDTEND;VALUE=DATE:" + ev.End.Date.Replace("-", "")
                    + "\r\nUID:" + ev.ICalUID + "\r\nSUMMARY:" + ev.Summary
                    + "\r\nLAST-MODIFIED:" + ev.Updated.Value.ToUniversalTime().ToString("yyyyMMddTHHmmssZ") + "\r\nEND:VEVENT\r\n";
            }
            return ics + "END:VCALENDAR\r\n";
        }

        /// <summary>
        /// The local .ics and the server's calendar hold the same events and to-dos (by UID and
        /// summary); returns the summaries, sorted.
        /// </summary>
        private static string[] AssertCalendarAgrees(CalendarInfo calendar, CalendarService web, int events, int todos)
        {
            List<string> remote = new List<string>();
            foreach (GEvent ev in web.Events.List(calendar.IdOnServer).Execute().Items)
            {
                // Placeholder events with the summary "MyTodos" are decoded back to their to-do,
                // and that to-do's summary is compared.
                string summary = ev.Summary == "MyTodos" ? GooglePersonalCalendar.GenerateIcalByGoogleEntry(ev).Todos[0].Summary.Value : ev.Summary;
                remote.Add(ev.ICalUID + " " + summary);
            }
            iCalendar ical = BaseCalendar.LoadCalendar(calendar.LocalPath);
            // Keys are "UID summary" for events and to-dos alike, so a to-do on one side matches a
            // placeholder on the other.
            List<string> local = ical.Events.Select(e => e.UID.Value + " " + e.Summary.Value)
                .Concat(ical.Todos.Select(t => t.UID.Value + " " + t.Summary.Value)).ToList();
            // Both lists are sorted ordinally, so the server's order and the file's order do not
            // matter here.
            remote.Sort(StringComparer.Ordinal);
            local.Sort(StringComparer.Ordinal);

            // Counts are asserted before the key lists, so a wrong split between events and to-dos
            // is reported first.
            Assert.Equal(events, ical.Events.Count);
            Assert.Equal(todos, ical.Todos.Count);
            Assert.Equal(remote, local);
            return ical.Events.Select(e => e.Summary.Value).Concat(ical.Todos.Select(t => t.Summary.Value))
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// The local .ics and the server's task list hold the same tasks in the same order (by id,
        /// parent, status and title); returns the titles, sorted.
        /// </summary>
        private static string[] AssertTaskListAgrees(CalendarInfo taskList, TasksService web, int count)
        {
            // A task without a parent gives an empty field, matching the empty GTASK-PARENTID
            // written for top-level to-dos.
            List<string> remote = web.Tasks.List(taskList.IdOnServer).Execute().Items
                .Select(t => t.Id + " " + (t.Parent ?? "") + " " + t.Status + " " + t.Title).ToList();
            List<Todo> todos = BaseCalendar.LoadCalendar(taskList.LocalPath).Todos;
            List<string> local = todos
                .Select(t => t.Properties["GTASK-TASKID"].Value + " " + t.Properties["GTASK-PARENTID"].Value + " "
                    + (t.Status == TodoStatus.Completed ? "completed" : "needsAction") + " " + t.Summary.Value).ToList();

            Assert.Equal(count, local.Count);
            // Unlike AssertCalendarAgrees, neither list is sorted, so the server's task order must
            // equal the file's to-do order.
            Assert.Equal(remote, local);
            return todos.Select(t => t.Summary.Value).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port; the listener is stopped again
            // once its port is read.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        #endregion
    }
}
