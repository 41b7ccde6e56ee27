/*
 * These tests drive the main explorer window through its own panels. Run builds a fresh calendar
 * and a MainForm on the test thread, runs one job and tears both down. Jobs give points in content
 * coordinates; Press, Release, MoveTo and Drop turn them into client or screen points, scroll the
 * timed grid when needed, move the real pointer and invoke the protected mouse and drag handlers
 * by reflection. Results are checked in the raw .ics text and in the panels' private event lists.
 * Get and Call search base classes, because the handlers and fields live at different levels of
 * the panel hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using Jalveren.BigCalendar.Controls;
using Jalveren.BigCalendar.Core;
using Jalveren.BigCalendar.Forms;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The explorer window's jobs, run in MainForm under Xvfb through its own panels (their
    /// mouse handlers are called as Windows Forms calls them), checked in the calendar's .ics.
    /// </summary>
    public class ExplorerTests
    {
        #region Jobs
        [Fact]
        public void OpenFromTheMenuShowsTheMonthAndClosingClearsIt()
        {
            Run((cal, form) =>
            {
                // The event is saved to the file first; RefreshData then loads it into the month
                // panel.
                AddEvent(cal, "Dentist", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10));
                form.RefreshData();
                MonthCalendarPanel month = Get<MonthCalendarPanel>(form, "monthPanel");
                Assert.Contains(Events(month), e => e.Summary == "Dentist");
                form.Close();
                // Closing the window leaves the static MooCalendar null.
                Assert.Null(MainForm.MooCalendar);
            });
        }

        [Fact]
        public void MonthBarsOfAnEventAcrossWeeksStayInTheirRows()
        {
            Run((cal, form) =>
            {
                // The layout is read before the event exists, to pick cell dates. It is read again
                // after the refresh.
                List<CellView> cells = Layout(Get<MonthCalendarPanel>(form, "monthPanel")).CellList;
                // The event runs from cell 10 to cell 16. With seven cells a row, cells 7 to 13
                // form one row and 14 to 16 start the next, so the event needs two bars.
                AddEvent(cal, "Course", cells[10].Date.AddHours(9), cells[16].Date.AddHours(17));
                form.RefreshData();
                MonthCalendarPanel month = Get<MonthCalendarPanel>(form, "monthPanel");
                cells = Layout(month).CellList;
                CalendarEvent ev = Events(month).Find(e => e.Summary == "Course");
                Assert.Equal(2, ev.Rects.Count);
                // The first bar must end no further right than cell 13, the last cell of its row.
                Assert.True(ev.Rects[0].Rect.Right <= cells[13].r.Right, "the first bar ends in its row");
            });
        }

        [Fact]
        public void MonthCreateMoveDelete()
        {
            Run((cal, form) =>
            {
                MonthCalendarPanel month = Get<MonthCalendarPanel>(form, "monthPanel");
                DateTime day = FirstOfMonthCell(month);
                Point inDay = Center(CellRect(month, day));
                // Press, double-click and release come in the order a real double-click delivers
                // them. They create an event that starts at 8:00 on that day, as asserted.
                Press(month, inDay);
                Call(month, "OnMouseDoubleClick", Mouse(Client(month, inDay), 2));
                Release(month, inDay);
                // Times are searched in the .ics as yyyyMMdd'T'HHmmss of the local time.
                Assert.Contains("DTSTART:" + day.AddHours(8).ToString("yyyyMMdd'T'HHmmss"), Ics(cal));

                CalendarEvent ev = Events(month).Find(e => e.Summary == NewEventTitle);
                Point onEvent = Center(ev.Rects[0].Rect);
                Press(month, onEvent);
                Point nextDay = Center(CellRect(month, day.AddDays(2)));
                // A move with the left button held, from the bar to the cell two days later, drags
                // the event there; the release saves it.
                Call(month, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, nextDay.X, nextDay.Y, 0));
                Release(month, nextDay);
                Assert.Contains("DTSTART:" + day.AddDays(2).AddHours(8).ToString("yyyyMMdd'T'HHmmss"), Ics(cal));

                ev = Events(month).Find(e => e.Summary == NewEventTitle);
                // The press selects the event for the Delete menu item.
                Press(month, Center(ev.Rects[0].Rect));
                Click(form, "toolStripMenuItemDelete");
                Assert.DoesNotContain(NewEventTitle, Ics(cal));
            });
        }

        [Fact]
        public void WeekCreateByDragAndNameInPlace()
        {
            Run((cal, form) =>
            {
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                // Cell index 2 is the third day column of the week.
                DateTime day = CellDate(week, 2);
                Point from = TimePoint(week, day.AddHours(10));
                Point to = TimePoint(week, day.AddHours(11));
                Press(week, from);
                // A drag from 10:00 to 11:00 in an empty column creates an event over that span
                // and opens the in-place title box.
                MoveTo(week, to, MouseButtons.Left);
                Release(week, to);
                TypeTitle(form, "Team meeting");
                string ics = Ics(cal);
                Assert.Contains("SUMMARY:Team meeting", ics);
                Assert.Contains("DTSTART:" + day.AddHours(10).ToString("yyyyMMdd'T'HHmmss"), ics);
                Assert.Contains("DTEND:" + day.AddHours(11).ToString("yyyyMMdd'T'HHmmss"), ics);
            });
        }

        [Fact]
        public void DayCreateByDoubleClick()
        {
            Run((cal, form) =>
            {
                WeekCalendarPanel dayPanel = ShowWeek(form, ViewType.Day);
                Assert.IsType<DayCalendarPanel>(dayPanel);
                DateTime day = CellDate(dayPanel, 0);
                Point at = TimePoint(dayPanel, day.AddHours(14));
                Press(dayPanel, at);
                // In the day view a double-click at 14:00 makes an event that lasts half an hour,
                // ending at 14:30.
                Call(dayPanel, "OnMouseDoubleClick", Mouse(Client(dayPanel, at), 2));
                Release(dayPanel, at);
                TypeTitle(form, "Call back");
                string ics = Ics(cal);
                Assert.Contains("SUMMARY:Call back", ics);
                Assert.Contains("DTSTART:" + day.AddHours(14).ToString("yyyyMMdd'T'HHmmss"), ics);
                Assert.Contains("DTEND:" + day.AddHours(14.5).ToString("yyyyMMdd'T'HHmmss"), ics);
            });
        }

        [Fact]
        public void WeekResizeAndMove()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                AddEvent(cal, "Review", day.AddHours(9), day.AddHours(10));
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                CalendarEvent ev = Events(week).Find(e => e.Summary == "Review");
                Rectangle r = ev.Rects[0].Rect;
                // The press lands one pixel above the bar's bottom edge, so the drag resizes the
                // end instead of moving the event.
                Point bottom = new Point(r.X + 5, r.Bottom - 1);
                Press(week, bottom);
                MoveTo(week, TimePoint(week, day.AddHours(11)), MouseButtons.Left);
                Release(week, TimePoint(week, day.AddHours(11)));
                Assert.Contains("DTEND:" + day.AddHours(11).ToString("yyyyMMdd'T'HHmmss"), Ics(cal));

                ev = Events(week).Find(e => e.Summary == "Review");
                r = ev.Rects[0].Rect;
                // The bar now spans 9:00 to 11:00, and its vertical middle is 10:00.
                Point body = new Point(r.X + 5, r.Y + r.Height / 2);
                Press(week, body);
                // The drop at 10:00 on the next day keeps the offset from where the bar was
                // grabbed: the start lands at 9:00 and the end at 11:00.
                Drop(week, ev, TimePoint(week, day.AddDays(1).AddHours(9).AddMinutes(60)));
                string ics = Ics(cal);
                Assert.Contains("DTSTART:" + day.AddDays(1).AddHours(9).ToString("yyyyMMdd'T'HHmmss"), ics);
                Assert.Contains("DTEND:" + day.AddDays(1).AddHours(11).ToString("yyyyMMdd'T'HHmmss"), ics);
            });
        }

        [Fact]
        public void RenameInPlaceBySecondClick()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                AddEvent(cal, "Lunch", day.AddHours(12), day.AddHours(13));
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                CalendarEvent ev = Events(week).Find(e => e.Summary == "Lunch");
                Point onTitle = new Point(ev.TextRect.X + 2, ev.TextRect.Y + 2);
                // The first press and release select the event. The second press on the title of
                // the selected event starts renaming.
                Press(week, onTitle);
                Release(week, onTitle);
                Press(week, onTitle);
                // OnClick carries no position, so the pointer is placed on the title first.
                Cursor.Position = week.PointToScreen(Client(week, onTitle));
                Call(week, "OnClick", EventArgs.Empty);
                Release(week, onTitle);
                TypeTitle(form, "Lunch with Ann");
                Assert.Contains("SUMMARY:Lunch with Ann", Ics(cal));
            });
        }

        [Fact]
        public void CopyAndPasteAtAnotherTime()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                AddEvent(cal, "Standup", day.AddHours(9), day.AddHours(9.5));
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                CalendarEvent ev = Events(week).Find(e => e.Summary == "Standup");
                Press(week, Center(ev.Rects[0].Rect));
                Release(week, Center(ev.Rects[0].Rect));
                Click(form, "toolStripMenuItemCopy");
                // Pressing an empty time slot three days on, at 15:00, sets where the copy is
                // pasted.
                Point target = TimePoint(week, day.AddDays(3).AddHours(15));
                Press(week, target);
                Release(week, target);
                Click(form, "toolStripMenuItemPaste");
                string ics = Ics(cal);
                Assert.Equal(2, Count(ics, "SUMMARY:Standup"));
                Assert.Contains("DTSTART:" + day.AddDays(3).AddHours(15).ToString("yyyyMMdd'T'HHmmss"), ics);
                Assert.Contains("DTSTART:" + day.AddHours(9).ToString("yyyyMMdd'T'HHmmss"), ics);

                BaseCalendarPanel allday = Get<BaseCalendarPanel>(form, "alldayPanel");
                // After a press in the all-day strip the paste adds nothing; the count stays at
                // two.
                Press(allday, new Point(10, 10));
                Release(allday, new Point(10, 10));
                Click(form, "toolStripMenuItemPaste");
                Assert.Equal(2, Count(Ics(cal), "SUMMARY:Standup"));
            });
        }

        [Fact]
        public void DeleteWithTheDeleteKey()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                AddEvent(cal, "Gym", day.AddHours(18), day.AddHours(19));
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                CalendarEvent ev = Events(week).Find(e => e.Summary == "Gym");
                Press(week, Center(ev.Rects[0].Rect));
                Release(week, Center(ev.Rects[0].Rect));
                Call(week, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.DoesNotContain("Gym", Ics(cal));
            });
        }

        [Fact]
        public void ReadOnlyCalendarKeepsItsEventOnDelete()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                AddEvent(cal, "Fixed", day.AddHours(10), day.AddHours(11));
                // The flag is set after the event is saved, so the event is already in the file
                // when Delete is pressed.
                cal.IsReadOnly = true;
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                CalendarEvent ev = Events(week).Find(e => e.Summary == "Fixed");
                Press(week, Center(ev.Rects[0].Rect));
                Release(week, Center(ev.Rects[0].Rect));
                Call(week, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Contains("SUMMARY:Fixed", Ics(cal));
                // The event stays both in the file and in the panel's list.
                Assert.Contains(Events(week), e => e.Summary == "Fixed");
            });
        }

        [Fact]
        public void TimedToAllDayAndBack()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                AddEvent(cal, "Trip", day.AddDays(1).AddHours(9), day.AddDays(1).AddHours(10));
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                BaseCalendarPanel allday = Get<BaseCalendarPanel>(form, "alldayPanel");
                CalendarEvent ev = Events(week).Find(e => e.Summary == "Trip");
                Press(week, Center(ev.Rects[0].Rect));
                Point dayCell = Center(CellRect(allday, day.AddDays(2)));
                // Dropped on an all-day cell, the timed event becomes a date-only event on that
                // day.
                Drop(allday, ev, dayCell);
                Assert.Contains("DTSTART;VALUE=DATE:" + day.AddDays(2).ToString("yyyyMMdd"), Ics(cal));

                ev = Events(allday).Find(e => e.Summary == "Trip");
                Press(allday, Center(ev.Rects[0].Rect));
                // Dropped back at 16:00 on the grid, it becomes a timed event lasting one hour.
                Drop(week, ev, TimePoint(week, day.AddDays(4).AddHours(16)));
                string ics = Ics(cal);
                Assert.Contains("DTSTART:" + day.AddDays(4).AddHours(16).ToString("yyyyMMdd'T'HHmmss"), ics);
                Assert.Contains("DTEND:" + day.AddDays(4).AddHours(17).ToString("yyyyMMdd'T'HHmmss"), ics);
            });
        }

        [Fact]
        public void RecurringAndLabelColumnDragsKeepTheirDates()
        {
            Run((cal, form) =>
            {
                DateTime day = WeekStart();
                RecurrencePattern weekly = new RecurrencePattern();
                weekly.Frequency = FrequencyType.Weekly;
                // The rules are set after AddEvent's save, so the SaveToIcs below is what writes
                // them.
                AddEvent(cal, "Sync", day.AddDays(1).AddHours(9), day.AddDays(1).AddHours(10)).RRule = new[] { weekly };
                Event gym = AddEvent(cal, "Gym", day.AddDays(2), day.AddDays(3));
                gym.IsAllDay = true;
                gym.RRule = new[] { weekly };
                AddEvent(cal, "Walk", day.AddDays(3).AddHours(7), day.AddDays(3).AddHours(8));
                cal.CalObject.SaveToIcs();
                WeekCalendarPanel week = ShowWeek(form, ViewType.Week);
                BaseCalendarPanel allday = Get<BaseCalendarPanel>(form, "alldayPanel");

                CalendarEvent ev = Events(week).Find(e => e.Summary == "Sync");
                Press(week, Center(ev.Rects[0].Rect));
                Drop(allday, ev, Center(CellRect(allday, day.AddDays(4))));
                // A recurring timed event dropped on the all-day strip keeps its start.
                Assert.Contains("DTSTART:" + day.AddDays(1).AddHours(9).ToString("yyyyMMdd'T'HHmmss"), Ics(cal));

                ev = Events(allday).Find(e => e.Summary == "Gym");
                Press(allday, Center(ev.Rects[0].Rect));
                Drop(week, ev, TimePoint(week, day.AddDays(4).AddHours(16)));
                // A recurring all-day event dropped on the grid keeps its date.
                Assert.Contains("DTSTART;VALUE=DATE:" + day.AddDays(2).ToString("yyyyMMdd"), Ics(cal));

                // Entering the all-day strip over its label column, then saved by a later change.
                ev = Events(week).Find(e => e.Summary == "Walk");
                Press(week, Center(ev.Rects[0].Rect));
                Point label = allday.PointToScreen(Client(allday, new Point(10, 10)));
                Cursor.Position = label;
                Application.DoEvents();
                // Only OnDragEnter is called, over the strip's label column at (10,10). That alone
                // turns the event into an all-day event on its own day, which shows in the file
                // once SaveToIcs runs.
                Call(allday, "OnDragEnter", new DragEventArgs(new DataObject(ev), 0, label.X, label.Y, DragDropEffects.Move, DragDropEffects.None));
                cal.CalObject.SaveToIcs();
                Assert.Contains("DTSTART;VALUE=DATE:" + day.AddDays(3).ToString("yyyyMMdd"), Ics(cal));
            });
        }

        [Fact]
        public void ListARangeAndDeleteFromIt()
        {
            Run((cal, form) =>
            {
                DateTime day = DateTime.Today.AddDays(1);
                AddEvent(cal, "Inside", day.AddHours(9), day.AddHours(10));
                AddEvent(cal, "Outside", day.AddDays(4).AddHours(9), day.AddDays(4).AddHours(10));
                Click(form, "toolStripButtonList");
                Control header = Get<Control>(form, "headerPanel");
                // From and To are set through the header's own date pickers before its OK box is
                // clicked.
                PickDate(header, "fromDateRect", day);
                PickDate(header, "toDateRect", day.AddDays(2));
                Call(header, "OnMouseClick", Mouse(Center(Get<Rectangle>(header, "btnOkRect")), 1));
                ListPannel list = Get<ListPannel>(form, "listPanel");
                List<CalendarEvent> rows = Get<List<CalendarEvent>>(list, "ListOccurrence");
                Assert.Contains(rows, e => e.Summary == "Inside");
                Assert.DoesNotContain(rows, e => e.Summary == "Outside");

                int row = rows.FindIndex(e => e.Summary == "Inside");
                // Rows are taken as 20 pixels high, so the click lands in the middle of the row:
                // row 2 gives y = 50.
                Call(list, "OnMouseClick", Mouse(new Point(30, row * 20 + 10), 1));
                // The menu handler deletes the occurrence that the click selected.
                Call(list, "toolStripMenuItemDelete_Click", list, EventArgs.Empty);
                string ics = Ics(cal);
                Assert.DoesNotContain("Inside", ics);
                Assert.Contains("Outside", ics);
            });
        }

        [Fact]
        public void SearchFindsOnlyMatches()
        {
            Run((cal, form) =>
            {
                AddEvent(cal, "Quarterly zebra report", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10));
                AddEvent(cal, "Other", DateTime.Today.AddHours(11), DateTime.Today.AddHours(12));
                ToolStripTextBox box = Get<ToolStripTextBox>(form, "toolStripTextBoxSearch");
                // The message reports the actual width if the box is too narrow.
                Assert.True(box.TextBox.Width >= 100, "the shown search box is " + box.TextBox.Width + " pixels wide");
                box.Text = "zebra";
                Click(form, "toolStripButtonSearch");
                List<CalendarEvent> rows = Get<List<CalendarEvent>>(Get<ListPannel>(form, "listPanel"), "ListOccurrence");
                Assert.Single(rows);
                Assert.Equal("Quarterly zebra report", rows[0].Summary);
            });
        }

        [Fact]
        public void MonthLayoutOfADayWithATimeOfDay()
        {
            // No window is needed; the layout class is tested alone.
            CalendarView view = new CalendarView();
            DateTime at = new DateTime(2026, 2, 27, 15, 30, 0);
            // The day is given with a time of day, 15:30; the cell lookup must still find it.
            view.GotoADay(at);
            Assert.True(view.GetCellbyDate(at).IsSelectWeek, "the week of the day is marked");
            // LastDate plus 15 hours must map to the last cell, index Days - 1.
            Assert.Same(view.CellList[view.Days - 1], view.GetCellbyDate(view.LastDate.AddHours(15)));
        }

        [Fact]
        public void PrintPreviewOfTheMonth()
        {
            Run((cal, form) =>
            {
                AddEvent(cal, "Printed", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10));
                Click(form, "toolStripButtonPrintPreview");
                PictureBox preview = Get<PictureBox>(form, "pictureBoxPreview");
                Assert.Same(Get<Panel>(form, "panelView"), preview.Parent);
                Bitmap page = (Bitmap)preview.Image;
                // The preview image has a fixed page size in pixels.
                Assert.Equal(new Size(1169, 827), page.Size);
                int dark = 0;
                // Every third pixel in both directions is sampled; a pixel counts as dark when its
                // brightness is below 0.5.
                for (int x = 0; x < page.Width; x += 3)
                {
                    for (int y = 0; y < page.Height; y += 3)
                    {
                        if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        {
                            dark++;
                        }
                    }
                }
                // More than 1000 dark samples show that the page is more than a blank sheet.
                Assert.True(dark > 1000, "the page holds the month grid and its texts");
            });
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The summary the program gives a newly created event, read from the current language's
        /// resources.
        /// </summary>
        private static readonly string NewEventTitle = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");

        /// <summary>
        /// Runs the job on the test thread with a fresh local calendar (selected for new events)
        /// and the explorer window opened as the menu opens it; both are removed afterwards.
        /// The test thread, as every other window test uses it: Mono's WinForms posts every
        /// BackgroundWorker completion to a control made once, on the first thread that builds a
        /// control, so a window built first on a thread that then ends strands the completions
        /// of all later windows (the program has one UI thread for its whole run).
        /// </summary>
        private static void Run(Action<CalendarInfo, MainForm> job)
        {
            CalendarInfo cal = null;
            try
            {
                cal = NewCalendar();
                // Stored in the static field, as the menu stores it, so that code reading
                // MooCalendar finds this window.
                MainForm.MooCalendar = new MainForm(false);
                // Within xvfb-run's 640x480 screen, so that pointer positions are exact.
                MainForm.MooCalendar.StartPosition = FormStartPosition.Manual;
                MainForm.MooCalendar.Bounds = new Rectangle(0, 0, 640, 480);
                MainForm.MooCalendar.Show();
                // DoEvents lets the window load and lay out its panels before the job runs.
                Application.DoEvents();
                job(cal, MainForm.MooCalendar);
            }
            finally
            {
                // The window is closed and the calendar removed even when the job throws.
                if (MainForm.MooCalendar != null)
                {
                    MainForm.MooCalendar.Close();
                }
                if (cal != null)
                {
                    CalendarManager.Instance().RemoveCalendarInfo(cal);
                }
            }
        }

        private static CalendarInfo NewCalendar()
        {
            Setting setting = Setting.Instance();
            CalendarInfo info = new CalendarInfo();
            // The full GUID makes the calendar name and its file unique for each run.
            info.Name = "Explorer " + Guid.NewGuid().ToString("N");
            info.LocalPath = setting.AppDataPath + @"CalendarData\" + info.Name + ".ics";
            info.IsActive = true;
            info.CalendarType = "Local";
            info.Color = Color.SteelBlue;
            Directory.CreateDirectory(setting.AppDataPath + "CalendarData");
            BaseCalendar.CreateNewCalendarFile(info.LocalPath);
            info.CalObject = new LocalCalendar(info);
            CalendarManager.Instance().AddCalendarInfo(info);
            // The new calendar is the selected one, so events created in the panels go to it.
            CalendarManager.SelectedCalendar = info;
            return info;
        }

        private static Event AddEvent(CalendarInfo cal, string summary, DateTime start, DateTime end)
        {
            Event ev = cal.CalObject.CreateEvent();
            ev.Start = new iCalDateTime(start);
            ev.End = new iCalDateTime(end);
            Text text = new Text();
            text.Value = summary;
            ev.Summary = text;
            // SaveToIcs writes the whole calendar. Changes made later to the returned event need
            // another SaveToIcs, as one test does.
            cal.CalObject.SaveToIcs();
            return ev;
        }

        private static string Ics(CalendarInfo cal)
        {
            // Tests match text in the raw file, without parsing it.
            return File.ReadAllText(cal.LocalPath);
        }

        private static int Count(string text, string part)
        {
            // Splitting on the part gives one piece more than the number of matches: "xAyA" split
            // on "A" gives 3 pieces, so the count is 2.
            return text.Split(new string[] { part }, StringSplitOptions.None).Length - 1;
        }

        private static WeekCalendarPanel ShowWeek(MainForm form, ViewType view)
        {
            // Both views use the weekPanel field; in the day view it holds a DayCalendarPanel.
            Click(form, view == ViewType.Week ? "toolStripButtonWeek" : "toolStripButtonDay");
            return Get<WeekCalendarPanel>(form, "weekPanel");
        }

        private static DateTime WeekStart()
        {
            // A separate CalendarView built for today gives the first day of the week layout. It
            // matches the form's week only if the form also shows today's week.
            return CalendarViewOf(DateTime.Today).FirstDate;
        }

        private static CalendarView CalendarViewOf(DateTime date)
        {
            CalendarView view = new CalendarView();
            view.SelectedDate = date;
            view.BuildWeekList();
            return view;
        }

        private static List<CalendarEvent> Events(BaseCalendarPanel panel)
        {
            return Get<List<CalendarEvent>>(panel, "eventViewList");
        }

        private static CalendarView Layout(BaseCalendarPanel panel)
        {
            return Get<CalendarView>(panel, "InternalCalendarView");
        }

        private static Rectangle CellRect(BaseCalendarPanel panel, DateTime day)
        {
            // The rectangle is in content coordinates, not client coordinates.
            return Layout(panel).GetCellbyDate(day).r;
        }

        private static DateTime CellDate(BaseCalendarPanel panel, int index)
        {
            return Layout(panel).CellList[index].Date;
        }

        private static DateTime FirstOfMonthCell(MonthCalendarPanel month)
        {
            // The tenth of the current month is always a cell of the current month; the day is set
            // from today, not from the panel.
            return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 10);
        }

        /// <summary>
        /// The point of the timed grid (content coordinates) for a date and time.
        /// </summary>
        private static Point TimePoint(WeekCalendarPanel panel, DateTime at)
        {
            Rectangle cell = CellRect(panel, at.Date);
            Bitmap bmp = Get<Bitmap>(panel, "OffBmp");
            // The y value is minutes since midnight times the bitmap height over 1440, rounded up.
            // For example, 10:30 on a 960-pixel bitmap gives 630 * 960 / 1440 = 420.
            int y = (int)Math.Ceiling((at - at.Date).TotalMinutes * bmp.Height / 1440);
            // The x value is the middle of that day's column.
            return new Point(cell.X + cell.Width / 2, y);
        }

        /// <summary>
        /// Scrolls the timed grid so that the point is on the screen.
        /// </summary>
        private static void Reveal(Control panel, Point content)
        {
            WeekCalendarPanel week = panel as WeekCalendarPanel;
            if (week == null)
            {
                return;
            }
            // WinForms reports the scroll position as a negative number, so negating it gives the
            // top visible content row.
            int top = -week.AutoScrollPosition.Y;
            if (content.Y < top + 10 || content.Y > top + week.ClientSize.Height - 10)
            {
                // A point within 10 pixels of an edge, or off screen, is scrolled to the middle of
                // the view, never above 0.
                week.AutoScrollPosition = new Point(0, Math.Max(0, content.Y - week.ClientSize.Height / 2));
            }
        }

        private static Point Client(Control panel, Point content)
        {
            // Reveal runs first, so the offset added below is the one after any scroll.
            Reveal(panel, content);
            ScrollableControl sc = (ScrollableControl)panel;
            // The negative scroll offset moves content to client coordinates: scrolled 300 down,
            // content y 420 becomes client y 120.
            return new Point(content.X + sc.AutoScrollPosition.X, content.Y + sc.AutoScrollPosition.Y);
        }

        private static Point Center(Rectangle r)
        {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        private static MouseEventArgs Mouse(Point p, int clicks)
        {
            return new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0);
        }

        private static void Press(Control panel, Point content)
        {
            Point p = Client(panel, content);
            // The real pointer moves to the same place, so code that reads Cursor.Position sees
            // the same point as the event.
            Cursor.Position = panel.PointToScreen(p);
            Call(panel, "OnMouseDown", Mouse(p, 1));
        }

        private static void Release(Control panel, Point content)
        {
            Point p = Client(panel, content);
            Cursor.Position = panel.PointToScreen(p);
            Call(panel, "OnMouseUp", Mouse(p, 1));
        }

        private static void MoveTo(Control panel, Point content, MouseButtons button)
        {
            Point p = Client(panel, content);
            Cursor.Position = panel.PointToScreen(p);
            // Pending messages are processed before the move, so the panel handles it with the new
            // pointer position.
            Application.DoEvents();
            Call(panel, "OnMouseMove", new MouseEventArgs(button, 0, p.X, p.Y, 0));
        }

        /// <summary>
        /// Drags the event in and drops it at the point, as a drag and drop between the panels.
        /// </summary>
        private static void Drop(Control panel, CalendarEvent ev, Point content)
        {
            Point p = Client(panel, content);
            // DragEventArgs take screen coordinates, while the mouse events take client
            // coordinates.
            Point screen = panel.PointToScreen(p);
            Cursor.Position = screen;
            Application.DoEvents();
            DataObject data = new DataObject(ev);
            // Enter, Over and Drop come in the order of a real drag. Move is allowed throughout,
            // and Move is only the effect at the drop.
            Call(panel, "OnDragEnter", new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.None));
            Call(panel, "OnDragOver", new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.None));
            Call(panel, "OnDragDrop", new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
        }

        /// <summary>
        /// Opens the header's date picker of that box and picks the day in it.
        /// </summary>
        private static void PickDate(Control header, string box, DateTime day)
        {
            Call(header, "OnMouseClick", Mouse(Center(Get<Rectangle>(header, box)), 1));
            DatePicker picker = null;
            foreach (Form open in Application.OpenForms)
            {
                // After the loop, picker holds the last DatePicker in the open forms. With none
                // open it stays null and Call fails.
                picker = open as DatePicker ?? picker;
            }
            // The day is given as both the start and the end of the selected range.
            Call(picker, "monthCalendar_DateSelected", picker, new DateRangeEventArgs(day, day));
        }

        private static void TypeTitle(MainForm form, string title)
        {
            TextBox box = Get<TextBox>(form, "textBoxTitle");
            Assert.True(box.Visible, "the title editor is open");
            box.Text = title;
            // The Enter key through the box's KeyDown handler commits the title.
            Call(form, "textBoxTitle_KeyDown", box, new KeyEventArgs(Keys.Enter));
        }

        private static void Click(MainForm form, string item)
        {
            Get<ToolStripItem>(form, item).PerformClick();
            // DoEvents runs the messages the click queued before the test goes on.
            Application.DoEvents();
        }

        private static T Get<T>(object target, string field)
        {
            // Each level is searched because GetField on a derived type does not return private
            // fields declared in its base classes.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return (T)f.GetValue(target);
                }
            }
            // The exception names the runtime type, not the level where the search ended.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static object Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // DeclaredOnly searches one level at a time, so a derived type's own method is
                // found before one with the same name in a base type.
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Matched by name and parameter count only; the first such method found is
                    // invoked.
                    if (m.Name == method && m.GetParameters().Length == args.Length)
                    {
                        try
                        {
                            return m.Invoke(target, args);
                        }
                        catch (TargetInvocationException e)
                        {
                            // The inner exception is rethrown, so a failing assertion or error
                            // inside the handler reaches the test as itself rather than wrapped.
                            throw e.InnerException;
                        }
                    }
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }
        #endregion
    }
}
