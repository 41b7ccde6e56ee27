/*
 * Exercises the calendar kernel end to end: CalendarManager, Setting, the local and web calendar
 * classes, WebCal downloads and SysLog. Tests that share the process run against the singleton
 * manager and Setting. Each of those tests adds its calendars through the AddLocalCalendar and
 * AddWebCalendar helpers and takes them out again in a finally block, so other tests do not see
 * them. Tests about program start (seeding, upgrade, damaged list, settings, logs, sync thread)
 * pass a body to Start. Start runs that body in a new AppDomain over its own data folder, and the
 * body reports back one pipe-joined string through Result. Web tests serve a temporary folder over
 * loopback HTTP with Serve, which also sets the shared port field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BelroFen;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using HttpStandIn;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// Stops the calendar manager's sync thread (a foreground thread) when the kernel tests end.
    /// </summary>
    public class KernelFixture : IDisposable
    {
        /// <summary>
        /// Runs once, after every test in the "Kernel" collection has finished, so the manager's
        /// sync thread cannot keep the test process alive.
        /// </summary>
        public void Dispose()
        {
            CalendarManager.Instance().StopSyncThread();
        }
    }

    /// <summary>
    /// Every test class marked [Collection("Kernel")] shares one KernelFixture, and xUnit runs the
    /// tests of a collection one after another, which the shared singletons and the static port
    /// field rely on.
    /// </summary>
    [CollectionDefinition("Kernel")]
    public class KernelCollection : ICollectionFixture<KernelFixture>
    {
    }

    /// <summary>
    /// The kernel's jobs through CalendarManager and the calendar classes, joined as the forms join
    /// them. Tests that need a program start of their own run it in a fresh AppDomain over a
    /// fresh data folder (see Start).
    /// </summary>
    [Collection("Kernel")]
    public class KernelTests
    {
        /// <summary>
        /// Both statics call Instance() when the class initializes, so in-process tests load the
        /// real data folder's calendar list before any test body runs.
        /// </summary>
        private static readonly Setting setting = Setting.Instance();
        private static readonly CalendarManager manager = CalendarManager.Instance();

        /// <summary>
        /// A one-event calendar template for string.Format: {0} is the UID, {1} a DateTime written
        /// as yyyyMMdd for a 09:00 to 10:00 event on that day, {2} the summary.
        /// </summary>
        private const string Ics =
            "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
            "BEGIN:VEVENT\r\nUID:{0}\r\nDTSTAMP:20240101T000000Z\r\nDTSTART:{1:yyyyMMdd}T090000\r\n" +
            "DTEND:{1:yyyyMMdd}T100000\r\nSUMMARY:{2}\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";

        #region jobs

        [Fact]
        public void FreshInstallSeedsTheListAndKeepsItAcrossStarts()
        {
            string home = NewFolder();
            // Two starts over the same folder: the first seeds an empty list and saves it, and the
            // second only reads what was saved.
            string first = Start(home, SeedLikeFirstStart);
            string second = Start(home, DescribeList);

            Assert.Equal("seeded", first);
            // Reads as NeedUpdate false, the seeded name and type, active, and the calendar's file
            // carries a WISGUID equal to its CalendarID.
            Assert.Equal("False|Local Default Calendar|Local|True|True", second);
        }

        [Fact]
        public void OldVersionListIsUpgraded()
        {
            string home = NewFolder();
            string data = home + "/norroro/BelroFen/";
            Directory.CreateDirectory(data);
            File.WriteAllText(data + "old.ics", string.Format(Ics, "old-1", DateTime.Today, "Old event"));
            // An old-style CalList.xml holding one local calendar and one account whose password
            // is encrypted with Register.PassKey, as the old list stored it.
            File.WriteAllText(data + "CalList.xml",
                "<Root><AccountList><Account AccountID=\"me@example.com\" Password=\"" +
                Register.Encrypt("secret", Register.PassKey) + "\"/></AccountList>" +
                "<CalList><Cal Name=\"Old\" CalendarType=\"Local\" IsActive=\"True\" IsReadOnly=\"False\" " +
                "LocalPath=\"" + data + "old.ics\" Color=\"#FF5757\" Account=\"\" AsDefault=\"True\"/></CalList></Root>");

            string result = Start(home, DescribeUpgrade);

            // False means CalList.xml is gone after the upgrade; the name, colour and default flag
            // carry over, the one event is read from old.ics, and the account password comes back
            // decrypted.
            Assert.Equal("False|Old|#FF5757|True|1|secret", result);
        }

        [Fact]
        public void DamagedListFailsTheLoadUntilItIsMended()
        {
            string home = NewFolder();
            Directory.CreateDirectory(home + "/norroro/BelroFen");
            // An unclosed root element, so the XML cannot parse.
            File.WriteAllText(home + "/norroro/BelroFen/Calendars.xml", "<Root><Categories>");

            // Expects the first load to fail and the load after deleting the file to start with
            // zero calendars.
            Assert.Equal("failed|0", Start(home, DamagedList.Load));
        }

        [Fact]
        public void LiteListIsImported()
        {
            string folder = NewFolder();
            File.WriteAllText(folder + "/lite.ics", string.Format(Ics, "lite-1", DateTime.Today, "Lite event"));
            File.WriteAllText(folder + "/Calendars.xml",
                "<Root><Categories><CalendarCategory Name=\"Default\" ID=\"c1\"><Calendars><CalendarInfo>" +
                "<Name>Lite</Name><LocalPath>" + folder + "/lite.ics</LocalPath><CalendarType>Local</CalendarType>" +
                "<Account></Account><IsActive>true</IsActive><IsSelected>true</IsSelected></CalendarInfo></Calendars></CalendarCategory></Categories>" +
                "<GoogleAccounts><AccountInfo><AccountID>me@example.com</AccountID><PasswordEncrypted>" +
                Register.Encrypt("pw", Register.PassKey) + "</PasswordEncrypted></AccountInfo></GoogleAccounts>" +
                "<NeedUpdate>false</NeedUpdate></Root>");

            // Both calls are static and read the lite-format file directly, without touching the
            // running manager's list.
            List<CalendarInfo> calendars = CalendarManager.GetCalendarInfoInLite(folder + "/Calendars.xml");
            Dictionary<string, AccountInfo> accounts = CalendarManager.GetAccountInfoInLite(folder + "/Calendars.xml", "GooglePersonal");

            Assert.Equal("Lite event", calendars.Single().CalObject.Events.Single().Summary.Value);
            Assert.Equal("pw", accounts["me@example.com"].Password);
            // Importing must not change the running manager's selected calendar; the ?. keeps the
            // check from throwing when nothing is selected.
            Assert.NotEqual("Lite", CalendarManager.SelectedCalendar?.Name);
        }

        [Fact]
        public void LocalCalendarIsAddedNewOrFromAnExistingFile()
        {
            string existing = NewFolder() + "/existing.ics";
            // With a to-do as other programs write it: no position, no LAST-MODIFIED.
            File.WriteAllText(existing, string.Format(Ics, "ex-1", DateTime.Today, "Existing event")
                .Replace("END:VCALENDAR", "BEGIN:VTODO\r\nUID:ex-2\r\nSUMMARY:Imported\r\nEND:VTODO\r\nEND:VCALENDAR"));

            // A bare name with no such file gets a new file under CalendarData, while the full
            // path of a file that exists is registered where it lies.
            CalendarInfo created = AddLocalCalendar("New " + Guid.NewGuid().ToString("N"));
            CalendarInfo opened = AddLocalCalendar(existing);
            try
            {
                Assert.True(File.Exists(created.LocalPath));
                Assert.Equal(existing, opened.LocalPath);
                Assert.Equal("Existing event", opened.CalObject.Events.Single().Summary.Value);
                Assert.Equal("Imported", opened.CalObject.Todos.Single().Summary.Value);
                // Saving writes a WISGUID line with the new CalendarID into the existing file
                // itself.
                Assert.Contains("WISGUID:" + opened.CalendarID, File.ReadAllText(existing));
                Assert.Contains(created, manager.GetEventCalendars());
            }
            finally
            {
                Remove(created, opened);
            }
        }

        [Fact]
        public void CalendarsAreFiledAndMovedByCategory()
        {
            string name = "Trip " + Guid.NewGuid().ToString("N");
            CalendarInfo first = AddLocalCalendar("First " + Guid.NewGuid().ToString("N"), name);
            CalendarInfo second = AddLocalCalendar("Second " + Guid.NewGuid().ToString("N"), name);
            CalendarCategory twin = new CalendarCategory();
            twin.Name = name;
            CalendarInfo other = AddLocalCalendar("Other " + Guid.NewGuid().ToString("N"), null);
            // twin is a second category with the same name. other joins it directly because
            // passing null as the category kept AddLocalCalendar from filing it.
            manager.AddCalendarInfo(twin, other);
            // Looking up by membership rather than by name keeps the two same-named categories
            // apart.
            CalendarCategory filed = manager.ListCategory.Single(c => c.ListItem.Contains(first));
            try
            {
                Assert.Equal(name, filed.Name);
                Assert.Equal(new[] { first, second }, filed.ListItem);

                // Moving second next to other puts it into twin, ahead of other, and takes it out
                // of filed.
                Assert.True(manager.MoveCalendarTo(second, other));
                Assert.Equal(new[] { second, other }, twin.ListItem);
            }
            finally
            {
                // Categories are removed before their calendars, so a failed assertion still
                // leaves the shared manager as it was.
                manager.RemoveCategory(filed);
                manager.RemoveCategory(twin);
                Remove(first, second, other);
            }
        }

        [Fact]
        public void TimeZoneOfAHalfHourZoneIsWrittenInHoursAndMinutes()
        {
            CalendarInfo info = AddLocalCalendar("Zones " + Guid.NewGuid().ToString("N"));
            try
            {
                Win32.TimeZoneInformation india = new Win32.TimeZoneInformation();
                // Win32 bias is in minutes, with UTC = local + bias, so -330 is UTC+5:30, which
                // must be written as TZOFFSETTO:+0530 and not as a decimal hour count.
                india.bias = -330;
                india.standardName = "India Standard Time";
                info.CalObject.CreateTimeZone(india);

                Assert.Contains("TZOFFSETTO:+0530", File.ReadAllText(info.LocalPath));
            }
            finally
            {
                Remove(info);
            }
        }

        [Fact]
        public void EventsAreCreatedAndFoundByDateRangeAndAlarm()
        {
            CalendarInfo info = AddLocalCalendar("Events " + Guid.NewGuid().ToString("N"));
            try
            {
                // Tomorrow, so the alarm on Meeting still lies in the future.
                DateTime day = DateTime.Today.AddDays(1);
                Event meeting = NewEvent(info, "Meeting", day.AddHours(10), day.AddHours(11), false, 15);
                NewEvent(info, "Holiday", day, day.AddDays(1), true, -1);
                Event daily = NewEvent(info, "Daily", day.AddHours(8), day.AddHours(9), false, -1);
                daily.RRule = new RecurrencePattern[] { new RecurrencePattern() };
                daily.RRule[0].Frequency = FrequencyType.Daily;
                daily.RRule[0].Interval = 1;
                // Until is the third 08:00 start, so Daily occurs on day, day+1 and day+2 before
                // the exception below.
                daily.RRule[0].Until = new iCalDateTime(day.AddDays(2).AddHours(9));
                info.CalObject.SaveEvent(daily, false);
                // Delete the second occurrence only, as the event panel does.
                daily.AddSingleException(new iCalDateTime(day.AddDays(1).AddHours(8)));
                info.CalObject.SaveEvent(daily, false);

                // A new LocalCalendar reads the file again, so the asserts check what was written
                // to disk, not objects held in memory.
                info.CalObject = new LocalCalendar(info, null);   // read back from the file
                List<CalendarEvent> events = new List<CalendarEvent>();
                // The range runs from day 00:00 to one second before day+3, covering all three
                // days.
                manager.GetEvents(events, day, day.AddDays(3).AddSeconds(-1));
                List<Occurrence> alarms = new List<Occurrence>();
                manager.GetAlarmEvents(alarms);

                // Sorted by start: the all-day Holiday, Daily at 08:00 and Meeting at 10:00 on
                // day, then Daily on day+2. The day+1 occurrence is gone because of the exception.
                Assert.Equal(new[] { "Holiday", "Daily", "Meeting", "Daily" },
                    events.Where(e => e.ObjCalendarInfo == info).Select(e => e.Summary).ToArray());
                // The last entry belongs to the third day, and its StartDate compares equal to
                // that day's midnight.
                Assert.Equal(day.AddDays(2), events.Last(e => e.ObjCalendarInfo == info).StartDate);
                // Only Meeting was given an alarm, 15 minutes before start, so it must appear
                // exactly once among this calendar's alarms.
                Assert.Single(alarms, o => o.Component.UID.Value == meeting.UID.Value);
            }
            finally
            {
                Remove(info);
            }
        }

        [Fact]
        public void EventsAndTodosAreChangedAndDeleted()
        {
            CalendarInfo info = AddLocalCalendar("Edits " + Guid.NewGuid().ToString("N"));
            try
            {
                DateTime day = DateTime.Today.AddDays(2);
                Event evt = NewEvent(info, "Draft", day.AddHours(10), day.AddHours(11), false, -1);
                Todo todo = info.CalObject.CreateTodo();
                todo.Summary = "Buy milk";
                todo.Due = new iCalDateTime(day);
                Alarm alarm = new Alarm();
                alarm.Action = AlarmAction.Display;
                alarm.Trigger = new Trigger(TimeSpan.Zero);
                // An absolute trigger one hour before the due day, given in UTC.
                alarm.Trigger.DateTime = new iCalDateTime(day.AddHours(-1).ToUniversalTime());
                todo.AddAlarm(alarm);
                info.CalObject.SaveTodo(todo, false);
                List<Todo> alarmTodos = new List<Todo>();
                manager.GetAlarmTodos(alarmTodos);
                Assert.Contains(alarmTodos, t => t.UID.Value == todo.UID.Value);

                evt.Summary = "Final";
                info.CalObject.SaveEvent(evt, false);
                todo.Status = TodoStatus.Completed;
                info.CalObject.SaveTodo(todo, false);
                // Each reload checks that the edit above reached the file.
                info.CalObject = new LocalCalendar(info, null);
                Assert.Equal("Final", info.CalObject.Events.Single().Summary.Value);
                Assert.Equal(TodoStatus.Completed, info.CalObject.Todos.Single().Status);

                Assert.True(info.CalObject.DeleteEvent(info.CalObject.Events.Single()));
                // Only completed to-dos are deleted, and the one to-do was just marked completed,
                // so the list empties.
                Assert.True(info.CalObject.DelCalendarCompletedTodos());
                info.CalObject = new LocalCalendar(info, null);
                Assert.Empty(info.CalObject.Events);
                Assert.Empty(info.CalObject.Todos);
            }
            finally
            {
                Remove(info);
            }
        }

        [Fact]
        public void SettingsAndPanelPositionsAreKeptAcrossStarts()
        {
            string home = NewFolder();
            Start(home, StoreSettings);
            string result = Start(home, DescribeSettings);

            // Every value must come from the stored files in a second, fresh start. The last field
            // is the raw INI string kept for the event panel.
            Assert.Equal("False|False|Berlin|EDDT|Germany|public|False|False|1578,200", result);
        }

        [Fact]
        public void AccountPasswordsAreEncryptedInTheList()
        {
            string id = "dav" + Guid.NewGuid().ToString("N") + "@example.com";
            manager.AddCalDavAccount(new AccountInfo(id, "s3cret-pass"));
            try
            {
                // Saves explicitly, so the file read next holds the account just added.
                manager.SaveToFile();
                string list = File.ReadAllText(setting.AppCalendarFile);

                Assert.Contains(id, list);
                Assert.DoesNotContain("s3cret-pass", list);
                // Reading the list back in lite form with the CalDAV kind decrypts the password,
                // so the stored form round-trips.
                Assert.Equal("s3cret-pass", CalendarManager.GetAccountInfoInLite(setting.AppCalendarFile, "CalDAV")[id].Password);
            }
            finally
            {
                // Takes the account out and saves again, so the real list is left without it.
                manager.caldavAccount.RemoveAll(a => a.AccountID == id);
                manager.SaveToFile();
            }
        }

        [Fact]
        public void WebCalendarIsSubscribedAndRefreshed()
        {
            string site = NewFolder();
            string name = "holidays-" + Guid.NewGuid().ToString("N");
            File.WriteAllText(site + "/" + name + ".ics", string.Format(Ics, "web-1", DateTime.Today, "First"));
            StandInServer server = Serve(site);
            // A webcal scheme on a plain HTTP server; the subscribe path must accept it and fetch
            // the file over HTTP.
            string url = "webcal://127.0.0.1:" + port + "/" + name + ".ics";

            CalendarInfo info = AddWebCalendar(url);
            try
            {
                // The calendar name is the remote file name without .ics.
                Assert.Equal(name, info.Name);
                Assert.Equal("First", info.CalObject.Events.Single().Summary.Value);
                Assert.True(manager.IsUrlExists(url));   // the wizard and the clipboard refuse it again

                File.WriteAllText(site + "/" + name + ".ics", string.Format(Ics, "web-2", DateTime.Today, "Second"));
                // The remote file now holds a different event; a sync replaces the local copy and
                // writes the WISGUID back into it.
                Assert.True(info.CalObject.SyncWithRemote());
                Assert.Equal("Second", info.CalObject.Events.Single().Summary.Value);
                Assert.Contains("WISGUID:" + info.CalendarID, File.ReadAllText(info.LocalPath));

                File.Delete(site + "/" + name + ".ics");
                // With the remote file gone the sync reports failure and flags the calendar, but
                // the last good events stay.
                Assert.False(info.CalObject.SyncWithRemote());
                Assert.True(info.ErrorOccurred);
                Assert.Equal("Second", info.CalObject.Events.Single().Summary.Value);
            }
            finally
            {
                server.Stop();
                Remove(info);
            }
        }

        [Fact]
        public void SyncThreadSyncsLocalAndWebCalendars()
        {
            string site = NewFolder();
            File.WriteAllText(site + "/sync.ics", string.Format(Ics, "sync-1", DateTime.Today, "Before"));
            StandInServer server = Serve(site);
            // The fresh AppDomain cannot see these locals; Start copies both values into it under
            // the same keys.
            AppDomain.CurrentDomain.SetData("site", site);
            AppDomain.CurrentDomain.SetData("url", "http://127.0.0.1:" + port + "/sync.ics");
            try
            {
                string result = Start(NewFolder(), SyncAll);

                // True: the local calendar synced after the body's start time. After: the web
                // calendar picked up the new remote file. True: CalendarSyncEvent was raised at
                // least twice.
                Assert.Equal("True|After|True", result);
            }
            finally
            {
                server.Stop();
            }
        }

        #endregion

        #region rules and error paths

        [Fact]
        public void WebCalValidatesTheAddress()
        {
            WebCal wcal = new WebCal();

            // An empty string means accepted. Surrounding spaces are tolerated, and a bare file
            // name or an ftp address gets a message.
            Assert.Equal("", wcal.ValidateUrl("webcal://example.com/holidays.ics"));
            Assert.Equal("", wcal.ValidateUrl(" https://example.com/feed "));
            Assert.NotEqual("", wcal.ValidateUrl("holidays.ics"));
            Assert.NotEqual("", wcal.ValidateUrl("ftp://example.com/holidays.ics"));
            // The ICS file name is the last path segment with %20 unescaped to a space.
            Assert.Equal("my cal.ics", wcal.GetICSFileName("webcal://example.com/cals/my%20cal.ics"));
        }

        [Fact]
        public void DownloadRefusesAPageThatIsNotACalendar()
        {
            string site = NewFolder();
            File.WriteAllText(site + "/page.ics", "<html>not here</html>");
            StandInServer server = Serve(site);
            string file = NewFolder() + "/page.ics";
            try
            {
                // An HTML body and a missing file both return a message, and neither may leave the
                // target file on disk.
                Assert.NotEqual("", new WebCal().Download("http://127.0.0.1:" + port + "/page.ics", file));
                Assert.NotEqual("", new WebCal().Download("http://127.0.0.1:" + port + "/missing.ics", file));
                Assert.False(File.Exists(file));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void GoogleAddressGivesItsCalendarId()
        {
            // The calendar ID is the path segment after /ical/, unescaped. An address without that
            // shape gives an empty string.
            Assert.Equal("usa__en@holiday.calendar.google.com",
                WebCalendar.ExtractGoogleID("webcal://www.google.com/calendar/ical/usa__en%40holiday.calendar.google.com/public/basic.ics"));
            Assert.Equal("", WebCalendar.ExtractGoogleID("webcal://example.com/calendar/holidays.ics"));
        }

        [Fact]
        public void ShippedDataServesTheSortOrderAndThePublicCalendars()
        {
            // Checks the data files found through Setting: no to-do sort style is preset, and the
            // public list includes the holiday calendar asserted here.
            Assert.All(TodoSort.Instance().SortStyles, s => Assert.Equal(SortType.None, s.SortType));
            Assert.Contains(PublicCalendarList.GetPublicList(setting.AppPublicCldFile),
                c => c.Dic.ContainsValue("usa__en@holiday.calendar.google.com"));
        }

        // Past 200 KB, reading the log trims it to today's lines.
        [Fact]
        public void LogPast200KbIsTrimmedToTodaysLines()
        {
            string home = NewFolder();
            Directory.CreateDirectory(home + "/norroro/BelroFen");
            string today = DateTime.Now.ToString() + " Sync Start.";
            File.WriteAllText(home + "/norroro/BelroFen/applog.txt",
                string.Concat(Enumerable.Repeat(new DateTime(2001, 1, 1).ToString() + " Sync Start.\r\n", 8000)) + today + "\r\n");

            Assert.Equal(today + "\r\n", Start(home, ReadLogs));
            // The trim is written back to the file, not only returned.
            Assert.Equal(today + "\r\n", File.ReadAllText(home + "/norroro/BelroFen/applog.txt"));
        }

        [Fact]
        public void ChineseDateNamesLunarMonthsAndDays()
        {
            // Each date is checked against the name GetChineseDate gives for it. One case expects
            // a leap-month name, so month names, leap months and day names are all checked.
            Assert.Equal("正月", ChineseCalendar.GetChineseDate(new DateTime(2024, 2, 10)));
            Assert.Equal("初二", ChineseCalendar.GetChineseDate(new DateTime(2024, 2, 11)));
            Assert.Equal("二十", ChineseCalendar.GetChineseDate(new DateTime(2024, 2, 29)));
            Assert.Equal("闰二月", ChineseCalendar.GetChineseDate(new DateTime(2023, 3, 22)));
            Assert.Equal("三月", ChineseCalendar.GetChineseDate(new DateTime(2023, 4, 20)));
        }

        #endregion

        #region bodies run in a fresh start

        private static void SeedLikeFirstStart()
        {
            CalendarManager cm = CalendarManager.Instance();
            // Seeds only on a list that asks for an update and holds no calendars, so on the
            // second start this body would do nothing.
            if (!cm.NeedUpdate || cm.GetAllCalendars().Count != 0)
                return;
            // As FormCalendar's constructor seeds a fresh list.
            CalendarInfo info = new CalendarInfo();
            info.Name = "Local Default Calendar";
            info.LocalPath = Setting.Instance().AppDataPath + @"CalendarData\" + Win32.HandleInvalidString(info.Name) + @".ics";
            info.IsReadOnly = false;
            info.IsActive = true;
            info.CalendarType = "Local";
            info.Color = CalendarManager.GetDefaultColor();
            Directory.CreateDirectory(Setting.Instance().AppDataPath + "CalendarData");
            // The .ics file must exist before LocalCalendar reads it.
            BaseCalendar.CreateNewCalendarFile(info.LocalPath);
            info.CalObject = new LocalCalendar(info);
            cm.AddCalendarInfo(info);
            // Clearing NeedUpdate before SaveToFile stores the flag, and that stored flag is what
            // keeps later starts from seeding again.
            cm.NeedUpdate = false;
            cm.SaveToFile();
            Result("seeded");
        }

        private static void DescribeList()
        {
            CalendarManager cm = CalendarManager.Instance();
            CalendarInfo info = cm.GetAllCalendars().Single();
            Result(string.Join("|", cm.NeedUpdate, info.Name, info.CalendarType, info.IsActive,
                info.CalObject.HasiCalObject && info.CalObject.GetWisGUID() == info.CalendarID));
        }

        private static void DescribeUpgrade()
        {
            CalendarManager cm = CalendarManager.Instance();
            CalendarInfo info = cm.GetAllCalendars().Single();
            // Password is read from PersonalAccount, which is where the upgrade put the old list's
            // account.
            Result(string.Join("|", File.Exists(Setting.Instance().AppDataPath + "CalList.xml"), info.Name,
                info.ColorName, info.AsDefault, info.CalObject.Events.Count, cm.PersonalAccount["me@example.com"].Password));
        }

        private static void ReadLogs()
        {
            // SysLog must be pointed at the start's data path before GetLogs, which reads, and
            // past the size bound trims, applog.txt there.
            SysLog.InitSysLog(Setting.Instance().AppDataPath);
            Result(SysLog.GetLogs());
        }

        private static void StoreSettings()
        {
            Setting s = Setting.Instance();
            s.StoreDisplay("DisplayWeather", false);
            s.StoreMovable(false);
            s.StoreLocation("Berlin", "EDDT", "Germany", "public");
            s.StoreCheckUpdate(false);
            // Marks the first run as done, so IsFirstTime reads False on the next start.
            s.StoreFirstTime();
            // As FormParent.PositionManagement keeps a panel's place.
            new IniFile(s.AppFormPosFilename).WriteString("FormEvent", "CurrentPos", "1578,200");
        }

        private static void DescribeSettings()
        {
            Setting s = Setting.Instance();
            Result(string.Join("|", s.ObjGeneralSetting.DisplayWeather, s.ObjAppearanceSetting.Movable,
                s.ObjWeather.cityname, s.ObjWeather.station, s.ObjWeather.country, s.ObjWeather.citytype,
                s.ObjGeneralSetting.CheckUpdate, s.ObjFirstRun.IsFirstTime,
                new IniFile(s.AppFormPosFilename).ReadString("FormEvent", "CurrentPos", "")));
        }

        private static void SyncAll()
        {
            CalendarManager cm = CalendarManager.Instance();
            CalendarInfo local = AddLocalCalendar("Sync local");
            CalendarInfo web = AddWebCalendar((string)AppDomain.CurrentDomain.GetData("url"));
            File.WriteAllText(AppDomain.CurrentDomain.GetData("site") + "/sync.ics", string.Format(Ics, "sync-2", DateTime.Today, "After"));
            DateTime before = DateTime.Now;
            int raised = 0;
            cm.CalendarSyncEvent += delegate { Interlocked.Increment(ref raised); };

            cm.SyncCalendars();   // the "Synchronize" menu item
            // Polls up to 100 times at 200 ms, about 20 seconds, until both calendars report a
            // sync newer than before; afterwards the result shows which did.
            for (int i = 0; i < 100 && (local.LastSyncTime < before || web.LastSyncTime < before); i++)
                Thread.Sleep(200);

            // raised is read after the loop while handlers may still run on the sync thread, which
            // is why it is incremented with Interlocked.
            Result(string.Join("|", local.LastSyncTime >= before, web.CalObject.Events.Single().Summary.Value, raised >= 2));
        }

        /// <summary>
        /// A start over a damaged list, apart from this class, whose static fields load the list.
        /// </summary>
        private static class DamagedList
        {
            public static void Load()
            {
                string first = "loaded";
                try
                {
                    // A list that cannot parse makes Instance() throw InvalidOperationException.
                    CalendarManager.Instance();
                }
                catch (InvalidOperationException)
                {
                    first = "failed";
                }
                // The user takes the damaged list away; the next call starts a fresh one.
                File.Delete(Setting.Instance().AppCalendarFile);
                // A later call builds a new manager, so the earlier failure is not kept; with the
                // file gone it starts from an empty list.
                CalendarManager cm = CalendarManager.Instance();
                CalendarManager.GetDefaultColor();
                // Same key Result uses, which Start reads back.
                AppDomain.CurrentDomain.SetData("result", first + "|" + cm.GetAllCalendars().Count);
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// Adds a local calendar as the Add Calendar wizard does: a bare name makes a new file in
        /// CalendarData, an existing file is registered in place (its to-dos sorted), filed under
        /// category (null: not filed).
        /// </summary>
        private static CalendarInfo AddLocalCalendar(string fullName, string category = "")
        {
            Setting s = Setting.Instance();
            // The check ignores case, so "X.ICS" is left as it is.
            if (!fullName.ToLower().EndsWith(".ics"))
                fullName += ".ics";
            Directory.CreateDirectory(s.AppDataPath + "CalendarData");
            CalendarInfo info = new CalendarInfo();
            info.Name = Path.GetFileNameWithoutExtension(fullName);
            info.IsActive = true;
            info.CalendarType = "Local";
            info.Color = CalendarManager.GetDefaultColor();
            if (!File.Exists(fullName))
            {
                // HandleInvalidString is applied to the whole given name, so callers pass a bare
                // name when they want a new file.
                info.LocalPath = s.AppDataPath + "CalendarData\\" + Win32.HandleInvalidString(fullName);
                LocalCalendar.CreateNewCalendarFile(info.LocalPath);
            }
            else
            {
                info.LocalPath = Path.GetFullPath(fullName);
            }
            info.CalObject = new LocalCalendar(info, null);
            // Both times start at the file's last write time, so the calendar does not look
            // changed since its last sync.
            info.LastModifyTime = File.GetLastWriteTime(info.LocalPath);
            info.LastSyncTime = info.LastModifyTime;
            // Sorts the to-dos, then SaveToIcs writes the file, which is where the WISGUID line
            // appears.
            GooglePersonalCalendar.SortGTodo(info.CalObject.iCalObject);
            info.CalObject.SaveToIcs();
            // An empty category is passed on to AddCalendarInfo, while null leaves the calendar
            // out of the manager's list entirely.
            if (category != null)
                CalendarManager.Instance().AddCalendarInfo(info, category);
            return info;
        }

        /// <summary>
        /// Subscribes to a web calendar as the wizard's AddWebCal does.
        /// </summary>
        private static CalendarInfo AddWebCalendar(string url)
        {
            WebCal wbc = new WebCal();
            Assert.Equal("", wbc.ValidateUrl(url));
            // Subscribing the same URL twice is refused, so each test builds a unique file name
            // into its URL.
            Assert.False(CalendarManager.Instance().IsUrlExists(url));
            string fileName = wbc.GetICSFileName(url);
            string name = fileName.Replace(".ics", "");
            fileName = Setting.Instance().AppDataPath + "CalendarData\\" + fileName;
            // Download returns an empty string on success and a message otherwise.
            Assert.Equal("", wbc.Download(url, fileName));

            CalendarInfo info = new CalendarInfo();
            info.LocalPath = fileName;
            info.Name = name;
            info.IsActive = true;
            info.IsReadOnly = true;
            info.CalendarType = "WebCal";
            info.CalObject = new WebCalendar(info, null);
            info.AccessLevel = "read";
            info.Url = url;
            info.LastModifyTime = DateTime.Now;
            info.Color = CalendarManager.GetDefaultColor();
            info.LastSyncTime = info.LastModifyTime;
            CalendarManager.Instance().AddCalendarInfo(info, "");
            // A _bak copy is kept beside the downloaded file, and Remove deletes it too.
            File.Copy(info.LocalPath, info.LocalPath + "_bak", true);
            return info;
        }

        /// <summary>
        /// Creates and saves an event as the event editor does; alarmMinutes &lt; 0 means none.
        /// </summary>
        private static Event NewEvent(CalendarInfo info, string summary, DateTime start, DateTime end, bool allDay, int alarmMinutes)
        {
            Event evt = info.CalObject.CreateEvent();
            evt.Summary = summary;
            if (allDay)
            {
                // All-day events keep only the dates, so day to day+1 covers exactly one day.
                evt.IsAllDay = true;
                evt.DTStart = start.Date;
                evt.DTEnd = end.Date;
            }
            else
            {
                evt.DTStart = new iCalDateTime(start);
                evt.DTEnd = new iCalDateTime(end);
            }
            // Duration is stored as well as DTEnd, derived from the two, so both agree in the
            // saved event.
            evt.Duration = evt.DTEnd - evt.DTStart;
            if (alarmMinutes >= 0)
            {
                Alarm alarm = new Alarm();
                alarm.Action = AlarmAction.Display;
                // A negative offset fires before the start: alarmMinutes 15 gives a trigger at
                // minus 15 minutes.
                alarm.Trigger = new Trigger(TimeSpan.FromMinutes(-alarmMinutes));
                evt.AddAlarm(alarm);
            }
            info.CalObject.SaveEvent(evt, false);
            return evt;
        }

        private static void Remove(params CalendarInfo[] infos)
        {
            foreach (CalendarInfo info in infos)
            {
                CalendarManager.Instance().RemoveCalendarInfo(info);
                File.Delete(info.LocalPath);
                File.Delete(info.LocalPath + "_bak");
            }
            // Saved once after all removals, so the list file no longer names the deleted files.
            CalendarManager.Instance().SaveToFile();
        }

        private static string NewFolder()
        {
            // A new GUID folder each call keeps tests and starts from sharing files; the folders
            // are not deleted afterwards.
            string folder = "/tmp/belrofen-tests/kernel-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Set by the latest Serve call and read right after it to build the test's URLs.
        /// </summary>
        private static int port;

        /// <summary>
        /// Serves the files of a folder on 127.0.0.1 at a free port (kept in port).
        /// </summary>
        private static StandInServer Serve(string folder)
        {
            // Binding to port 0 lets the OS pick a free port; the probe is stopped so the server
            // can bind that port next.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new StandInServer("http://127.0.0.1:" + port + "/", folder).Start();
        }

        private static void Result(string text)
        {
            // The fresh AppDomain's data slot is how a body's answer crosses back to Start.
            AppDomain.CurrentDomain.SetData("result", text);
        }

        /// <summary>
        /// Runs body as one start of the program: in a fresh AppDomain (its own Setting and
        /// CalendarManager) whose data folder lies under configHome. Returns what body passed to
        /// Result.
        /// </summary>
        private static string Start(string configHome, CrossAppDomainDelegate body)
        {
            // The url and site entries are copied into the new domain, and StopSync, which stops
            // that domain's own sync thread, is handed to ProgramStart.Run together with body.
            return ProgramStart.Run(configHome, body, StopSync, new Dictionary<string, object>
            {
                { "url", AppDomain.CurrentDomain.GetData("url") },
                { "site", AppDomain.CurrentDomain.GetData("site") },
            });
        }

        private static void StopSync()
        {
            CalendarManager.Instance().StopSyncThread();
        }

        #endregion
    }
}
