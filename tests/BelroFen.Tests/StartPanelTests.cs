/*
 * Runs the calendar program end to end, one run per test. Run writes an update file with the
 * requested version, serves it and a licence route over HTTP on a free loopback port, and hands a
 * body to ProgramStart.Run together with a data folder and both URLs as AppDomain data. Each body
 * calls Program, which sets the settings to those URLs, shows FormCalendar, pumps messages, runs a
 * job on the form and stores the job's string under "result". The jobs drive the panels through
 * reflection helpers that read, write and call members by name, so a renamed field or handler
 * fails with a missing-member exception. Tests that run twice over one folder see what the first
 * run left on disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using BelroFen.Properties;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using HttpStandIn;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The program's jobs from the calendar panel, its menu (also the tray icon's menu), the tray
    /// icon and the timers. Each test is one run of the program, as Program.Main starts it, in a
    /// fresh AppDomain over its own data folder; the stand-in serves the update file there.
    /// </summary>
    [Collection("Kernel")]
    public class StartPanelTests
    {
        #region start

        [Fact]
        public void LaterStartShowsThePanelsAndTheTrayIcon()
        {
            // The first run only starts and closes the program, so the second run over the same
            // folder is the later start being checked.
            string home = NewFolder();
            Run(home, Nothing);

            string result = Run(home, DescribeStart);

            // "wizard False": FormCalendarAdd.staticForm stays null in a start that follows an
            // earlier one.
            Assert.Equal("panels True True True True|tray True True|wizard False", result);
        }

        [Fact]
        public void FreshStartSeedsTheDefaultCalendars()
        {
            // A fresh folder, so this is the program's first start.
            string result = Run(NewFolder(), DescribeCalendars);

            // A local calendar counts as True only if its file exists. The holiday calendar's name
            // keeps its trailing space.
            Assert.Equal("Local Default Calendar:Local:True|US Holidays :GooglePublic:True", result);
        }

        [Fact]
        public void FirstStartOpensTheWizardAndArrangesThePanels()
        {
            string result = Run(NewFolder(), DescribeFirstStart);

            // "first False" is the IsFirstTime value custom.ini holds after the first start;
            // "arranged" compares the stored weather position with where that panel stands.
            Assert.Equal("wizard True|first False|arranged True", result);
        }

        [Fact]
        public void FirstStartWizardAddsTheCalendarOnce()
        {
            string result = Run(NewFolder(), AddCalendarInFirstWizard);

            // Counts calendars named Work, so adding it twice from the wizard would give "2".
            Assert.Equal("1", result);
        }

        [Fact]
        public void CalendarsThatFailedToOpenAreNamedInABalloon()
        {
            string result = Run(NewFolder(), DescribeBalloon);

            // The balloon text is read from the tray icon after the start, with the holiday
            // calendar's trailing space kept inside the quotes.
            Assert.Equal("Open 'US Holidays ' calendar failed. Please try to remove it from the calendar list and add it again.", result);
        }

        [Fact]
        public void StartFindsANewerVersion()
        {
            string result = Run(NewFolder(), DescribeUpdate, "9.1.0.0");

            Assert.Equal("9.1.0.0", result);
        }

        #endregion

        #region tray and timers

        [Fact]
        public void SyncNowQueuesEveryCalendar()
        {
            string result = Run(NewFolder(), SyncNow);

            // "queued" is read right after the menu click; "taken" means the flag cleared again
            // within 8 s.
            Assert.Equal("queued True|taken True", result);
        }

        [Fact]
        public void TrayIconShowsSyncingAndToday()
        {
            string result = Run(NewFolder(), DescribeTray);

            // DescribeTray removes the weekday from the tooltip's first line, so only the long
            // date is compared.
            Assert.Equal("syncing True|idle True|tip " + DateTime.Now.ToLongDateString(), result);
        }

        [Fact]
        public void HourlyChimeWaitsForTheFullHour()
        {
            string result = Run(NewFolder(), TickChime);

            // The chime itself needs a tick at hh:00:00, which a test cannot choose.
            if (!result.StartsWith("full hour"))
                Assert.Equal("silent", result);
        }

        [Fact]
        public void DisplayFollowsMidnight()
        {
            string result = Run(NewFolder(), PassMidnight);

            // PassMidnight moves the shown date two months back and the last run date to
            // yesterday. The hourly tick must bring the date back to today and select today's day.
            Assert.Equal(DateTime.Today.ToString("d", CultureInfo.InvariantCulture) + "|" + DateTime.Today.Day, result);
        }

        [Fact]
        public void TrayClickBringsThePanelsToTheFront()
        {
            string result = Run(NewFolder(), ClickTray);

            // One log line per click whichever Desktop setting is in force, and all four panels
            // still visible afterwards.
            Assert.Equal("2|True", result);
        }

        #endregion

        #region calendar panel and menu

        [Fact]
        public void MonthsAndYearsAreBrowsed()
        {
            string result = Run(NewFolder(), Browse);

            DateTime today = DateTime.Today;
            // The order of the moves in Browse: next year, previous year, the next-month arrow,
            // then today.
            Assert.Equal(string.Join("|", today.AddYears(1).ToString("yyyy-MM"), today.ToString("yyyy-MM"),
                today.AddMonths(1).ToString("yyyy-MM"), today.ToString("yyyy-MM")), result);
        }

        [Fact]
        public void PickedDayIsSelected()
        {
            string result = Run(NewFolder(), PickDay);

            Assert.Equal("15|15", result);
        }

        [Fact]
        public void DayTooltipListsItsEvents()
        {
            string result = Run(NewFolder(), HoverDay);

            // HoverDay rewrites the local short time of 9:00 to "09:00", so the expectation holds
            // under any time format.
            Assert.Equal("09:00 - Dentist", result);
        }

        [Fact]
        public void CalendarIsHiddenAndShownFromTheMenu()
        {
            string result = Run(NewFolder(), ToggleCalendar);

            // The first click on the calendar's menu entry makes it inactive; the second makes it
            // active again.
            Assert.Equal("False|True", result);
        }

        [Fact]
        public void PanelsAreHiddenFromTheMenu()
        {
            string result = Run(NewFolder(), HidePanels);

            // The Display settings in memory and the General keys in custom.ini are both false
            // after the three menu clicks; the INI keys use the Appointment and Task names.
            Assert.Equal("False False False|DisplayAppointment=False DisplayTask=False DisplayWeather=False", result);
        }

        [Fact]
        public void PanelsAreLocked()
        {
            string result = Run(NewFolder(), Lock);

            // Movable is off, the lock item is checked, and the drag tried while locked did not
            // move the panel.
            Assert.Equal("False|Checked|False", result);
        }

        [Fact]
        public void HoverLastsWhileThePointerIsOnAPanel()
        {
            string result = Run(NewFolder(), Hover);

            // For each panel: True with the pointer on it after two leave-timer ticks, then False
            // after two ticks with the pointer off it.
            Assert.Equal("FormCalendar True False|FormEvent True False|FormTodo True False|FormWeather True False", result);
        }

        [Fact]
        public void MovedPanelKeepsItsPosition()
        {
            string home = NewFolder();
            // The first run returns "before>after" for the dragged calendar panel; the second run
            // over the same folder must start at the "after" position.
            string[] moved = Run(home, MoveCalendar).Split('>');
            string next = Run(home, DescribeCalendarPosition);

            Assert.NotEqual(moved[0], moved[1]);
            Assert.Equal(moved[1], next);
        }

        [Fact]
        public void PanelsAreArrangedAlongTheRightEdge()
        {
            string result = Run(NewFolder(), Arrange);

            // Arrange moves both panels away from the right edge before clicking, so the check
            // fails unless arranging moves them.
            Assert.Equal("weather top right True|calendar below True|positions kept True", result);
        }

        [Fact]
        public void HelpWithoutItsFileSaysSo()
        {
            string result = Run(NewFolder(), OpenHelp);

            // The message box text is the localized formCalendarMessageText2 string followed by
            // the current directory.
            Assert.Equal(Languages.FmtResString("formCalendarMessageText2") + Environment.CurrentDirectory, result);
        }

        [Fact]
        public void RegisterOpensTheRegistrationWhichIsRefused()
        {
            string result = Run(NewFolder(), RegisterFromMenu);

            // LicenceRoute.Refusal is the answer shown after the register click, and the licence
            // status stays Trial.
            Assert.Equal(LicenceRoute.Refusal + "|Trial", result);
        }

        [Fact]
        public void AboutOpensFromTheMenu()
        {
            string result = Run(NewFolder(), OpenAbout);

            // The About window's version label must show the assembly's version.
            Assert.Equal("Version " + typeof(FormAbout).Assembly.GetName().Version, result);
        }

        [Fact]
        public void SettingsSkinCalendarsAndExplorerOpenFromThePanelsMenus()
        {
            string result = Run(NewFolder(), OpenWindowsFromMenus);

            // Per panel: settings opened and visible, then the skin editor's selected tab (0 to 3,
            // one per panel). The calendar part adds the management and explorer windows. "closed
            // True" means every static window reference was cleared on close.
            Assert.Equal("FormCalendar True 0 True True|FormEvent True 1|FormTodo True 2|FormWeather True 3|closed True", result);
        }

        [Fact]
        public void ThreeMonthsChosenInSettingsLengthenTheCalendar()
        {
            string result = Run(NewFolder(), ShowThreeMonths);

            // Settings saved, the settings window closed and disposed, more than 7 extra day rows,
            // and a taller panel.
            Assert.Equal("True|closed True|more rows True|taller True", result);
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            string result = Run(NewFolder(), Exit);

            // The form is disposed, the tray icon was disposed by the exit itself, and the last
            // log line (from "Application" on) is the closing message.
            Assert.Equal("True|tray icon disposed True|Application closing!", result);
        }

        #endregion

        #region runs (each in the test's AppDomain)

        private static void Nothing()
        {
            // Starts and closes the program with an empty result, leaving the folder past its
            // first start.
            Program(form => "");
        }

        private static void DescribeStart()
        {
            // FormCalendarAdd.staticForm is the wizard; non-null means it was opened during this
            // run.
            Program(form => "panels " + form.Visible + " " + Panel("FormEvent").Visible + " " + Panel("FormTodo").Visible + " " +
                Panel("FormWeather").Visible +
                "|tray " + Get<NotifyIcon>(form, "notifyIconCalendar").Visible + " " + (Get<NotifyIcon>(form, "notifyIconCalendar").Icon != null) +
                "|wizard " + (FormCalendarAdd.staticForm != null));
        }

        private static void DescribeCalendars()
        {
            // Only local calendars need their file on disk; other types pass this part as True.
            Program(form => string.Join("|", CalendarManager.Instance().GetAllCalendars().Select(c =>
                c.Name + ":" + c.CalendarType + ":" + (c.CalendarType != "Local" || File.Exists(c.LocalPath)))));
        }

        private static void DescribeFirstStart()
        {
            Program(form =>
            {
                // custom.ini holds the FirstRun flag, and the position file holds each panel's
                // CurrentPos as "left,top".
                IniFile custom = new IniFile(Setting.Instance().AppDataPath + "custom.ini");
                IniFile pos = new IniFile(Setting.Instance().AppFormPosFilename);
                return "wizard " + (FormCalendarAdd.staticForm != null && FormCalendarAdd.staticForm.Visible) +
                    "|first " + custom.ReadString("FirstRun", "IsFirstTime", "") +
                    "|arranged " + (pos.ReadString("FormWeather", "CurrentPos", "") == Panel("FormWeather").Left + "," + Panel("FormWeather").Top);
            });
        }

        private static void AddCalendarInFirstWizard()
        {
            Program(form =>
            {
                // Follows the wizard's pages: choose a local calendar, press Next, name it Work,
                // then press Next on the local page to add it.
                FormCalendarAdd wizard = FormCalendarAdd.staticForm;
                ((RadioButton)wizard.Controls.Find("rdoBtnLocal", true)[0]).Checked = true;
                ((Button)wizard.Controls["objPageAddCalendar"].Controls["btnNext"]).PerformClick();
                wizard.Controls.Find("txtBoxFilename", true)[0].Text = "Work";
                ((Button)wizard.Controls["objPageLocalCalendar"].Controls["btnNext"]).PerformClick();
                return CalendarManager.Instance().GetAllCalendars().Count(c => c.Name == "Work").ToString();
            });
        }

        private static void DescribeBalloon()
        {
            // The balloon text the start left on the tray icon.
            Program(form => Get<NotifyIcon>(form, "notifyIconCalendar").BalloonTipText);
        }

        private static void DescribeUpdate()
        {
            Program(form =>
            {
                UpdateNotificationForm notice = null;
                // Waits up to the default 5 s for the update check's notice window; without a
                // notice the run returns "no notice".
                Pump(() => (notice = Application.OpenForms.OfType<UpdateNotificationForm>().FirstOrDefault()) != null);
                if (notice == null)
                    return "no notice";
                // Closed through Invoke, so the call runs on the thread that owns the notice
                // window.
                notice.Invoke((MethodInvoker)notice.Close);
                return notice.NewVersionNumber;
            });
        }

        private static void SyncNow()
        {
            Program(form =>
            {
                CalendarManager manager = CalendarManager.Instance();
                // The first sync pass after the start has run.
                Pump(() => !manager.IsSyncing && Get<bool>(manager, "NeedSyncAllCalendars") == false, 8000);
                // The menu item is clicked only once the first pass has finished, so the flag read
                // next comes from this click.
                Click(form, "wToolStripMenuItem");
                bool queued = Get<bool>(manager, "NeedSyncAllCalendars");
                bool taken = Pump(() => !Get<bool>(manager, "NeedSyncAllCalendars"), 8000);
                return "queued " + queued + "|taken " + taken;
            });
        }

        private static void DescribeTray()
        {
            Program(form =>
            {
                CalendarManager manager = CalendarManager.Instance();
                NotifyIcon tray = Get<NotifyIcon>(form, "notifyIconCalendar");
                List<Icon> frames = Get<List<Icon>>(form, "icons");
                // With IsSyncing set, one tick must put one of the animation frames held in icons
                // on the tray icon.
                Set(manager, "IsSyncing", true);
                Call(form, "timerUpdate_Tick", null, EventArgs.Empty);
                bool syncing = frames.Contains(tray.Icon);
                Set(manager, "IsSyncing", false);
                // After syncing ends, the next tick must restore defaultIcon.
                Call(form, "timerUpdate_Tick", null, EventArgs.Empty);
                bool idle = tray.Icon == Get<Icon>(form, "defaultIcon");
                // The tooltip is read after a mouse move over the tray icon; its first line,
                // before '\n', holds the date and weekday.
                Call(form, "notifyIconCalendar_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                return "syncing " + syncing + "|idle " + idle + "|tip " + tray.Text.Split('\n')[0].Replace(" " + DateTime.Now.DayOfWeek, "");
            });
        }

        private static void TickChime()
        {
            Program(form =>
            {
                string wav = Setting.Instance().AppDataPath + "chime.wav";
                // A sound file is written into the data folder and set as the reminder sound, with
                // the hourly announcement turned on.
                File.WriteAllBytes(wav, new byte[44]);
                Setting.Instance().ObjGeneralSetting.HourlyTimeAnnouncement = true;
                Setting.Instance().ObjGeneralSetting.ReminderWav = wav;
                // Timing the tick tells a played chime (3 s or more) from a silent tick.
                DateTime before = DateTime.Now;
                Call(form, "timerHourly_Tick", null, EventArgs.Empty);
                // Only a tick at hh:00:00 plays the chime, which holds the panel for 3 s.
                return (before.Minute == 0 && before.Second == 0 ? "full hour " : "") +
                    ((DateTime.Now - before).TotalSeconds >= 3 ? "chimed" : "silent");
            });
        }

        private static void PassMidnight()
        {
            Program(form =>
            {
                // A last run date of yesterday makes the tick see a new day. The shown date is
                // moved two months away so a reset is visible.
                Set(form, "appRunDate", DateTime.Today.AddDays(-1));
                FormParent_CurrentDate(DateTime.Today.AddMonths(-2));
                Call(form, "timerHourly_Tick", null, EventArgs.Empty);
                // The "d" format in InvariantCulture is MM/dd/yyyy, the same format the test
                // builds its expectation in.
                return FormParent_CurrentDate().ToString("d", CultureInfo.InvariantCulture) + "|" + Get<int>(form, "selectedDay");
            });
        }

        private static void ClickTray()
        {
            Program(form =>
            {
                // Without a window manager (Xvfb) activation shows nowhere; the click's own log
                // line and the panels' state are what can be seen.
                Setting.Instance().ObjAppearanceSetting.Desktop = false;
                Call(form, "notifyIconCalendar_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Setting.Instance().ObjAppearanceSetting.Desktop = true;
                Call(form, "notifyIconCalendar_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // Gives the clicks 300 ms of pumped messages before the log is read.
                Pump(() => false, 300);
                string[] log = File.ReadAllLines(Setting.Instance().AppDataPath + "applog.txt");
                // Counts the log lines ending in the handler name and "Left", expecting one per
                // click.
                return log.Count(l => l.EndsWith("notifyIconCalendar_MouseClick Left")) + "|" +
                    new[] { "FormCalendar", "FormEvent", "FormTodo", "FormWeather" }.All(n => Panel(n).Visible);
            });
        }

        private static void Browse()
        {
            Program(form =>
            {
                List<string> months = new List<string>();
                // Next year then previous year should leave the current month; each step's month
                // is recorded.
                Click(form, "nextYearToolStripMenuItem");
                months.Add(FormParent_CurrentDate().ToString("yyyy-MM"));
                Click(form, "previousYearToolStripMenuItem");
                months.Add(FormParent_CurrentDate().ToString("yyyy-MM"));
                // rectNxt is the next-month arrow; clicking its centre through Form_MouseClick
                // moves one month forward.
                Rectangle next = Get<Rectangle>(form, "rectNxt");
                Call(form, "Form_MouseClick", form, new MouseEventArgs(MouseButtons.Left, 1, next.X + next.Width / 2, next.Y + next.Height / 2, 0));
                months.Add(FormParent_CurrentDate().ToString("yyyy-MM"));
                Click(form, "gotoTodayToolStripMenuItem");
                months.Add(FormParent_CurrentDate().ToString("yyyy-MM"));
                return string.Join("|", months);
            });
        }

        private static void PickDay()
        {
            Program(form =>
            {
                // A down and an up on the same cell, at the centre DayCell gives for day 15,
                // select that day.
                Call(form, "Form_MouseDown", form, DayCell(form, 15, MouseButtons.Left));
                Call(form, "Form_MouseUp", form, DayCell(form, 15, MouseButtons.Left));
                return Get<int>(form, "selectedDay") + "|" + Get<DateTime>(form, "daySelected").Day;
            });
        }

        private static void HoverDay()
        {
            Program(form =>
            {
                // Saves a one-hour event at 09:00 local time on day 15 of this month into the
                // first local calendar; the times are stored in UTC.
                CalendarInfo info = CalendarManager.Instance().GetAllCalendars().First(c => c.CalendarType == "Local");
                Event evt = info.CalObject.CreateEvent();
                evt.Summary = "Dentist";
                DateTime start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15, 9, 0, 0);
                evt.DTStart = new iCalDateTime(start.ToUniversalTime());
                evt.DTStart.IsUniversalTime = true;
                evt.DTEnd = new iCalDateTime(start.AddHours(1).ToUniversalTime());
                evt.DTEnd.IsUniversalTime = true;
                info.CalObject.SaveEvent(evt, false);
                // As after an edit: the months' events are read again and the panels redrawn.
                FormParent.ShouldRefresh(RefreshType.All);
                Call(form, "Form_MouseMove", form, DayCell(form, 15, MouseButtons.None));
                // The tooltip shows the local short time, rewritten to "09:00" so the result is
                // the same in every culture.
                return Get<ToolTip>(form, "toolTipCalendar").GetToolTip(form).Replace(start.ToShortTimeString(), "09:00");
            });
        }

        private static void ToggleCalendar()
        {
            Program(form =>
            {
                CalendarInfo info = CalendarManager.Instance().GetAllCalendars()[0];
                // The tray menu is opened with a right click, as a user would, before the first
                // item under Calendars is clicked.
                Call(form, "notifyIconCalendar_MouseClick", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                ((ToolStripMenuItem)Get<ToolStripMenuItem>(form, "calendarsToolStripMenuItem").DropDownItems[0]).PerformClick();
                // IsActive after the first click, expected False.
                bool hidden = info.IsActive;
                Call(form, "notifyIconCalendar_MouseClick", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                ((ToolStripMenuItem)Get<ToolStripMenuItem>(form, "calendarsToolStripMenuItem").DropDownItems[0]).PerformClick();
                return hidden + "|" + info.IsActive;
            });
        }

        private static void HidePanels()
        {
            Program(form =>
            {
                // The right click opens the tray menu before the three panel items are clicked.
                Call(form, "notifyIconCalendar_MouseClick", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                Click(form, "eventToolStripMenuItem");
                Click(form, "todoToolStripMenuItem");
                Click(form, "weatherToolStripMenuItem");
                // Both the settings in memory and custom.ini are read, so the result shows the
                // change was applied and also saved.
                Setting.GeneralSettings g = Setting.Instance().ObjGeneralSetting;
                IniFile ini = new IniFile(Setting.Instance().AppDataPath + "custom.ini");
                return g.DisplayEvent + " " + g.DisplayTodo + " " + g.DisplayWeather + "|" +
                    string.Join(" ", new[] { "DisplayAppointment", "DisplayTask", "DisplayWeather" }.Select(k => k + "=" + ini.ReadString("General", k, "")));
            });
        }

        private static void Lock()
        {
            Program(form =>
            {
                // Locks first, then tries a left-button drag from (30,5) to (60,25) in client
                // coordinates.
                Click(form, "lockAllToolStripMenuItem");
                Point before = form.Location;
                Call(form, "Form_MouseDown", form, new MouseEventArgs(MouseButtons.Left, 1, 30, 5, 0));
                Call(form, "Form_MouseMove", form, new MouseEventArgs(MouseButtons.Left, 0, 60, 25, 0));
                return Setting.Instance().ObjAppearanceSetting.Movable + "|" +
                    Get<ToolStripMenuItem>(form, "lockAllToolStripMenuItem").CheckState + "|" + (form.Location != before);
            });
        }

        /// <summary>
        /// Each panel away from the screen's origin, hovered: two ticks of its leave timer with the
        /// pointer on it, then two with the pointer off it (below and right of it).
        /// </summary>
        private static void Hover()
        {
            Program(form => string.Join("|", new[] { "FormCalendar", "FormEvent", "FormTodo", "FormWeather" }.Select(name =>
            {
                Form panel = Panel(name);
                // At (250,150), the first pointer position (260,160) is 10 pixels inside the
                // panel's top-left corner.
                panel.Location = new Point(250, 150);
                string result = name;
                foreach (Point pointer in new[] { new Point(260, 160), new Point(520, 320) })
                {
                    Cursor.Position = pointer;
                    // isMouseIn is set before each pair of ticks, so each result shows what the
                    // leave timer decided from the pointer position alone.
                    Set(panel, "isMouseIn", true);
                    Call(panel, "timerMouseLeave_Tick", null, EventArgs.Empty);
                    Call(panel, "timerMouseLeave_Tick", null, EventArgs.Empty);
                    result += " " + Get<bool>(panel, "isMouseIn");
                }
                return result;
            })));
        }

        private static void MoveCalendar()
        {
            Program(form =>
            {
                string before = form.Left + "," + form.Top;
                // A left drag from (30,5) to (10,45), ended by a mouse-up at the same point.
                Call(form, "Form_MouseDown", form, new MouseEventArgs(MouseButtons.Left, 1, 30, 5, 0));
                Call(form, "Form_MouseMove", form, new MouseEventArgs(MouseButtons.Left, 0, 10, 45, 0));
                Call(form, "Form_MouseUp", form, new MouseEventArgs(MouseButtons.Left, 1, 10, 45, 0));
                return before + ">" + form.Left + "," + form.Top;
            });
        }

        private static void DescribeCalendarPosition()
        {
            // Read in a second run over the same folder, to see where the panel starts.
            Program(form => form.Left + "," + form.Top);
        }

        private static void Arrange()
        {
            Program(form =>
            {
                Form weather = Panel("FormWeather");
                // Both panels are placed away from the right edge first, so arranging has to move
                // them.
                form.Location = new Point(5, 5);
                weather.Location = new Point(5, 400);
                Click(form, "arrangeWindowsToolStripMenuItem");
                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                IniFile pos = new IniFile(Setting.Instance().AppFormPosFilename);
                // Weather at top 10 and within 40 pixels of the working area's right edge;
                // calendar at or below the weather panel's bottom, on the same left edge; the
                // calendar's new position stored in the position file.
                return "weather top right " + (weather.Top == 10 && weather.Right > screen.Right - 40) +
                    "|calendar below " + (form.Top >= weather.Bottom && form.Left == weather.Left) +
                    "|positions kept " + (pos.ReadString("FormCalendar", "CurrentPos", "") == form.Left + "," + form.Top);
            });
        }

        private static void OpenHelp()
        {
            // The help item is expected to open a message box, whose text becomes the result.
            Program(form => AnswerMessageBox(() => Click(form, "helpToolStripMenuItem")));
        }

        private static void RegisterFromMenu()
        {
            Program(form =>
            {
                Click(form, "toolStripMenuItemRegister");
                FormRegister register = Application.OpenForms.OfType<FormRegister>().FirstOrDefault();
                if (register == null)
                    return "no window";
                // Name and key are filled in before Register is pressed; the answer label and the
                // licence status form the result.
                register.Controls.Find("txtName", true)[0].Text = "Test User";
                register.Controls.Find("txtKey", true)[0].Text = "ABCD-EFGH";
                ((Button)register.Controls.Find("btnRegister", true)[0]).PerformClick();
                return register.Controls.Find("lblAnswer", true)[0].Text + "|" + Licence.LicStatus;
            });
        }

        private static void OpenAbout()
        {
            Program(form =>
            {
                Click(form, "aboutToolStripMenuItem");
                FormAbout about = Application.OpenForms.OfType<FormAbout>().FirstOrDefault();
                // Without an About window the run returns "no window" instead of throwing.
                return about == null ? "no window" : about.Controls.Find("lblVersion", true)[0].Text;
            });
        }

        private static void OpenWindowsFromMenus()
        {
            Program(form =>
            {
                List<string> parts = new List<string>();
                // Settings and Edit skin in each panel's menu; the calendar panel's menu also
                // opens the calendar management and the explorer window.
                string[][] menus =
                {
                    new[] { "FormCalendar", "settingToolStripMenuItem", "editSkinToolStripMenuItem" },
                    new[] { "FormEvent", "settingToolStripMenuItem", "editSkinToolStripMenuItem" },
                    new[] { "FormTodo", "toolStripMenuItemSetting", "toolStripMenuItemEditSkin" },
                    new[] { "FormWeather", "settingToolStripMenuItem", "editSkinToolStripMenuItem" },
                };
                foreach (string[] menu in menus)
                {
                    Form panel = Panel(menu[0]);
                    Click(panel, menu[1]);
                    // FormSetting.staticForm is set while the settings window is open, and must be
                    // null after Close for the final check.
                    string part = menu[0] + " " + (FormSetting.staticForm != null && FormSetting.staticForm.Visible);
                    FormSetting.staticForm.Close();
                    Click(panel, menu[2]);
                    // The selected tab shows which panel's page the skin editor opened on.
                    part += " " + Get<TabControl>(FormSkinEdit.staticForm, "tabControlSkin").SelectedIndex;
                    FormSkinEdit.staticForm.Close();
                    // Only the calendar panel's menu has the calendar management and explorer
                    // items.
                    if (panel == form)
                    {
                        Click(form, "manageCalendarsToolStripMenuItem");
                        part += " " + (FormCalendarManagement.staticForm != null && FormCalendarManagement.staticForm.Visible);
                        FormCalendarManagement.staticForm.Close();
                        Click(form, "explorerWindowToolStripMenuItem");
                        part += " " + (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null && Jalveren.BigCalendar.Forms.MainForm.MooCalendar.Visible);
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.Close();
                    }
                    parts.Add(part);
                }
                // Every static window reference must be null once its window has been closed.
                parts.Add("closed " + (FormSetting.staticForm == null && FormSkinEdit.staticForm == null &&
                    FormCalendarManagement.staticForm == null && Jalveren.BigCalendar.Forms.MainForm.MooCalendar == null));
                return string.Join("|", parts);
            });
        }

        private static void ShowThreeMonths()
        {
            Program(form =>
            {
                // Day rows and panel height are recorded before the change; three months must add
                // more than 7 rows and make the panel taller.
                uint rows = Get<uint>(form, "dayLines");
                int height = form.Height;
                Click(form, "settingToolStripMenuItem");
                FormSetting settings = FormSetting.staticForm;
                settings.chkShowThreeMonths.Checked = true;
                settings.btnOK.PerformClick();
                // Waits up to 3 s for the panel to redraw with the extra rows.
                Pump(() => Get<uint>(form, "dayLines") > rows, 3000);
                return Setting.Instance().ObjGeneralSetting.ShowThreeMonths + "|closed " + (FormSetting.staticForm == null && settings.IsDisposed) +
                    "|more rows " + (Get<uint>(form, "dayLines") > rows + 7) + "|taller " + (form.Height > height);
            });
        }

        private static void Exit()
        {
            Program(form =>
            {
                // A tray icon left to its finalizer hides its window where no message loop runs.
                bool trayDisposed = false;
                // Subscribed before the click, so the flag shows the exit path disposed the icon
                // itself.
                Get<NotifyIcon>(form, "notifyIconCalendar").Disposed += (s, e) => trayDisposed = true;
                Click(form, "exitToolStripMenuItem");
                Pump(() => form.IsDisposed, 2000);
                string log = File.ReadAllLines(Setting.Instance().AppDataPath + "applog.txt").Last();
                // Keeps the log line only from "Application" on, dropping whatever precedes it.
                return form.IsDisposed + "|tray icon disposed " + trayDisposed + "|" + log.Substring(log.IndexOf("Application"));
            });
        }

        #endregion

        #region helpers

        /// <summary>
        /// Starts the program as Program.Main does (its main form shown, its messages pumped), runs
        /// the job on it and passes what the job returns to Result; then closes the program.
        /// </summary>
        private static void Program(Func<FormCalendar, string> job)
        {
            // The update and licence URLs come from the AppDomain data that Run passes in, and are
            // set before the form is built.
            AppDomain domain = AppDomain.CurrentDomain;
            Settings.Default["UpdateUrl"] = domain.GetData("update");
            Settings.Default["LicenceServerUrl"] = domain.GetData("licence");
            FormCalendar form = new FormCalendar();
            string result;
            try
            {
                form.Show();
                // 1.5 s of pumped messages lets the start-up work run before the job.
                Pump(() => false, 1500);
                result = job(form);
            }
            finally
            {
                // Copies the list first, since disposing forms changes Application.OpenForms while
                // it is walked. Forms that need Invoke belong to another thread and are skipped.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open != form && !open.IsDisposed && !open.InvokeRequired)
                        open.Dispose();
                }
                if (!form.IsDisposed)
                    form.Close();
                // Stops the calendar sync thread so it does not outlive the run.
                CalendarManager.Instance().StopSyncThread();
                Pump(() => false, 300);
            }
            // Stored under "result", the key whose value Run returns to the test.
            domain.SetData("result", result);
        }

        /// <summary>
        /// Pumps the window messages until done says so or the time is up; returns done's answer.
        /// </summary>
        private static bool Pump(Func<bool> done, int milliseconds = 5000)
        {
            // done is checked before each wait, so a condition that is already true returns at
            // once. With done always false, as Program uses it, this is simply a pumped wait of
            // the given length.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                // The 20 ms sleep keeps the loop from spinning between message batches.
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Runs action, which opens a message box, and returns the box's text once it is closed
        /// (a window timer answers it from inside the box's own message loop).
        /// </summary>
        private static string AnswerMessageBox(Action action)
        {
            string text = "no message box";
            // A window timer ticks on the UI thread inside the message box's own loop, so it can
            // find and close the box while action is still blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // The box is matched by its type's name, and its text is read from the non-public
                // msgbox_text field.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                timer.Stop();
                text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                box.Close();
            };
            timer.Start();
            action();
            // Stopped again in case no box appeared and the tick never stopped it.
            timer.Stop();
            return text;
        }

        /// <summary>
        /// Looks up a registered panel by name in FormParent.forms.
        /// </summary>
        private static Form Panel(string name)
        {
            return FormParent.forms[name];
        }

        private static DateTime FormParent_CurrentDate()
        {
            return FormParent.CurrentDate;
        }

        private static void FormParent_CurrentDate(DateTime date)
        {
            FormParent.CurrentDate = date;
        }

        /// <summary>
        /// Mouse arguments at the centre of a day's cell in the shown month.
        /// </summary>
        private static MouseEventArgs DayCell(FormCalendar form, int day, MouseButtons button)
        {
            // Example: for day 15 in a month whose dayOfWeek is 3, num = 14 + 3 = 17, giving
            // column 17 % 7 = 3 and row 17 / 7 = 2. So x = grid.X + 3.5 × daySize.Width and y =
            // grid.Y + 2.5 × vspace, truncated to whole pixels.
            Rectangle grid = Get<Rectangle>(form, "rectFont");
            SizeF size = Get<SizeF>(form, "daySize");
            int row = Get<int>(form, "vspace");
            int num = day - 1 + (int)Get<uint>(form, "dayOfWeek");
            int x = grid.X + (int)(num % 7 * size.Width + size.Width / 2);
            int y = grid.Y + num / 7 * row + row / 2;
            return new MouseEventArgs(button, 1, x, y, 0);
        }

        private static void Click(Form form, string item)
        {
            Get<ToolStripMenuItem>(form, item).PerformClick();
        }

        private static T Get<T>(object target, string name)
        {
            // Walks up the base types so members declared on FormParent or other bases are found.
            // At each level a field is tried before a property, and static members are included.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(target);
                PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (property != null)
                    return (T)property.GetValue(target);
            }
            // Reached only when no type in the chain declares the name.
            throw new MissingMemberException(target.GetType().Name, name);
        }

        private static void Set(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                // Unlike Get, static members are not searched here.
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
                PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (property != null)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        private static void Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                // DeclaredOnly together with the walk makes the most derived declaration win. Two
                // overloads declared under one name would make GetMethod throw
                // AmbiguousMatchException.
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    // An exception thrown by the handler arrives wrapped in
                    // TargetInvocationException.
                    method.Invoke(target, args);
                    return;
                }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        private static string NewFolder()
        {
            // A fixed /tmp path, with a GUID keeping each folder apart.
            string folder = "/tmp/belrofen-tests/start-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs body as one run of the program in a fresh AppDomain whose data folder lies under
        /// configHome, with the update file (of the given version, else the running one) and the
        /// licence route served on 127.0.0.1. Returns what the run passed to Result.
        /// </summary>
        private static string Run(string configHome, CrossAppDomainDelegate body, string version = null)
        {
            string site = NewFolder();
            // version2.xml holds the number the update check reads: the given version, otherwise
            // the running assembly's own.
            File.WriteAllText(site + "/version2.xml", "<Version><DeskCalendar><Number>" +
                (version ?? typeof(FormCalendar).Assembly.GetName().Version.ToString()) +
                "</Number><Description>Faster start</Description></DeskCalendar></Version>");
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // so the server can listen on it.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            StandInServer server = new StandInServer(prefix, site).Start();

            try
            {
                // The body runs in a new AppDomain over configHome, with the two URLs as data
                // under "update" and "licence", which Program reads back.
                return ProgramStart.Run(configHome, body, null, new Dictionary<string, object>
                {
                    { "update", prefix + "version2.xml" },
                    { "licence", prefix + "register" },
                });
            }
            finally
            {
                // The server is stopped whatever the run's outcome.
                server.Stop();
            }
        }

        #endregion
    }
}
