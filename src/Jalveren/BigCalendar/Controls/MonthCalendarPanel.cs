/*
 * Draws a month grid of day cells into an off-screen bitmap, lays event bars over it, and handles
 * mouse and keyboard input to select days and events, drag events between days, and create, paste,
 * edit or delete events. Construction builds the cell list for the month of a given date and
 * records its first and last cell dates as Start and End. PrepareBmp loads the "MonthCalendar"
 * theme and sizes the bitmap and view before handing off to the base class. DrawContent lays out
 * all-day and multi-day events before timed ones through GetEventViewRects and CalcMonthEventRect,
 * which share rectViewList to stack bars and mark cells whose content overflows so DrawMoreButton
 * can add a "More" label. The mouse handlers share the mouseoperate state: OnMouseDown selects a
 * cell and an event, OnMouseMove shifts a dragged event by whole days and sets isDirty, and
 * OnMouseUp saves it once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using Jalveren.BigCalendar.Core;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// Row counts throughout are taken as CellList.Count / 7, so the cell list is treated as whole
    /// weeks of seven days.
    /// </summary>
    public class MonthCalendarPanel : BaseCalendarPanel
    {
        #region Min Cell Width and Height
        public const int MinCellWidth = 100;
        /// <summary>
        /// Also the height of each More label placed at the bottom of an overflowing cell.
        /// </summary>
        public const int MinCellHeight = 15;
        /// <summary>
        /// Minimum height per week row; GetBounds multiplies it by the row count, so a six-row
        /// month needs at least 480 pixels.
        /// </summary>
        public const int MinMonthCellHeight = 80;

        #endregion

        #region Title and SubTitle size
        public const int TitleHeight = 30;
        /// <summary>
        /// Event bars start this far below their cell's top, and the view is given the same value
        /// as its subtitle height.
        /// </summary>
        public const int SubTitleHeight = 20;
        #endregion

        #region Time Line Width
        public const int TimeWidth = 30;
        #endregion


        #region Private variable definitions
        /// <summary>
        /// Rebuilt on each DrawMoreButton call with one entry per cell whose event content is
        /// taller than the cell.
        /// </summary>
        private ArrayList moreButtonList;

        /// <summary>
        /// Rectangles of bars already placed in the current DrawContent pass; CalcMonthEventRect
        /// pushes later bars below any they intersect. Cleared at the start of each pass.
        /// </summary>
        private ArrayList rectViewList;
        /// <summary>
        /// Set when a drag moves an event to another day and cleared once OnMouseUp saves it, so a
        /// click without movement saves nothing.
        /// </summary>
        private bool isDirty;
        #endregion

        #region Calendar Initialization
        /// <summary>
        /// Shows the month containing the current date; the steps match the DateTime constructor
        /// given DateTime.Now.
        /// </summary>
        public MonthCalendarPanel() : base()
        {
            InitializeComponent();

            InternalCalendarView.View = ViewType.Month;
            InternalCalendarView.SelectedDate = DateTime.Now;
            InternalCalendarView.BuildMonthList();

            // Read right after BuildMonthList, so Start and End are the dates of the first and
            // last cells of the freshly built grid, which can include days of the neighbouring
            // months.
            Start = InternalCalendarView.CellList[0].Date;
            End = InternalCalendarView.CellList[InternalCalendarView.CellList.Count - 1].Date;

            InternalCalendarView.IsTitleShow = false;
            InternalCalendarView.IsSubTitleShow = false;
            InternalCalendarView.SubTitleHeight = SubTitleHeight;

            moreButtonList = new ArrayList();

            rectViewList = new ArrayList();
        }

        /// <summary>
        /// Shows the month containing dateValue. Without an explicit initializer C# still calls the
        /// parameterless base constructor, as the other constructor does.
        /// </summary>
        public MonthCalendarPanel(DateTime dateValue)
        {
            InitializeComponent();

            InternalCalendarView.View = ViewType.Month;
            InternalCalendarView.SelectedDate = dateValue;
            InternalCalendarView.BuildMonthList();

            Start = InternalCalendarView.CellList[0].Date;
            End = InternalCalendarView.CellList[InternalCalendarView.CellList.Count - 1].Date;

            InternalCalendarView.IsTitleShow = false;
            InternalCalendarView.IsSubTitleShow = false;
            InternalCalendarView.SubTitleHeight = SubTitleHeight;

            moreButtonList = new ArrayList();

            rectViewList = new ArrayList();
        }
        #endregion

        #region Prepare to Draw
        /// <summary>
        /// Loads the month theme, reallocates OffBmp only when its size differs from the computed
        /// bounds, resizes the view to the same size, then lets the base class continue. OnResize
        /// and the mouse handlers call it before DrawBmptoWindow.
        /// </summary>
        public override void PrepareBmp()
        {
            ThemeRender.LoadRenderList("MonthCalendar");
            Rectangle r = GetBounds(Width, Height);

            // Matching sizes reuse the bitmap; otherwise the old one is disposed before the
            // replacement is created.
            if (OffBmp.Width != r.Width || OffBmp.Height != r.Height)
            {
                OffBmp.Dispose();
                OffBmp = new Bitmap(r.Width, r.Height);
            }

            InternalCalendarView.Resize(r.Width, r.Height);
            base.PrepareBmp();
        }

        /// <summary>
        /// Keeps the requested width and raises the height to at least MinMonthCellHeight per row.
        /// With 42 cells and h = 300: 80 * 42 / 7 = 480, so the height becomes 480; with h = 600 it
        /// stays 600.
        /// </summary>
        private Rectangle GetBounds(int w, int h)
        {
            Rectangle rTemp = new Rectangle();
            rTemp.Width = w;
            rTemp.Height = h;

            if (h < MinMonthCellHeight * InternalCalendarView.CellList.Count / 7)
            {
                rTemp.Height = MinMonthCellHeight * InternalCalendarView.CellList.Count / 7;
            }

            return rTemp;
        }        

        /// <summary>
        /// Paints the panel background, then for each cell its border, a selection highlight and
        /// its number. Cells outside the current month get a dimmed background and the normal font;
        /// the today cell inside the month uses its own font. When the current language is
        /// "Chinese" each cell also shows its Chinese calendar date.
        /// </summary>
        protected override void DrawBackground()
        {
            GdiUtils gu = new GdiUtils(OffBmp);
            ThemeRender.GetRender("Background").Render(ClientRectangle, gu);

            foreach (CellView cv in InternalCalendarView.CellList)
            {
                ThemeRender.GetRender("CellBorder").Render(cv.r, gu);

                // Backgrounds are drawn before the numbers in every branch, so the numbers are
                // painted on top.
                if (cv.IsSelected)
                {
                    ThemeRender.GetRender("CellSelectedBackground").Render(cv.r, gu);
                }

                if (!cv.IsCurrentMonth)
                {
                    ThemeRender.GetRender("NotCurrentMonthBackground").Render(cv.r, gu);
                    
                    ThemeRender.GetRender("CellFont").RenderBackNumber(cv.DisplayValue, cv.r, gu);
                    
                    if (Languages.CurrentLanguage == "Chinese")
                    {
                        ThemeRender.GetRender("CellChineseFont").RenderBackNumber(ChineseCalendar.GetChineseDate(cv.Date), cv.r, gu);
                    }
                }
                else
                {
                    if (cv.IsToday)
                    {
                        ThemeRender.GetRender("CellTodayFont").RenderBackNumber(cv.DisplayValue, cv.r, gu);
                        
                        if (Languages.CurrentLanguage == "Chinese")
                        {
                            ThemeRender.GetRender("CellChineseFont").RenderBackNumber(ChineseCalendar.GetChineseDate(cv.Date), cv.r, gu);
                        }
                    }
                    else
                    {
                        ThemeRender.GetRender("CellFont").RenderBackNumber(cv.DisplayValue, cv.r, gu);
                        
                        if (Languages.CurrentLanguage == "Chinese")
                        {
                            ThemeRender.GetRender("CellChineseFont").RenderBackNumber(ChineseCalendar.GetChineseDate(cv.Date), cv.r, gu);
                        }
                    }
                }
            }

            gu.Dispose();
        }

        /// <summary>
        /// Rebuilds ev.Rects with the bars that show ev in this month and returns how many there
        /// are. An event wholly outside FirstDate to LastDate gets none. A single-day event becomes
        /// one bar; a multi-day event is split at each week-row boundary into one bar per row.
        /// </summary>
        private int GetEventViewRects(CalendarEvent ev)
        {
            ev.Rects.Clear();
            // CalcMonthEventRect pads the title again when measuring its height.
            string title = "  " + (string)ev.EventData.Summary;
            iCalDateTime adjustedEndTime = ev.ObjOccurrence.Period.EndTime;
            if (ev.EventData.IsAllDay)
            {
                adjustedEndTime = adjustedEndTime.AddDays(-1); //All day events go to the next morning, we need to adjust for this.
            }
            // Visibility test: the adjusted end must be on or after FirstDate and the start before
            // the day after LastDate.
            if (adjustedEndTime >= (iCalDateTime)InternalCalendarView.FirstDate)
            {
                if (ev.ObjOccurrence.Period.StartTime < (iCalDateTime)InternalCalendarView.LastDate.AddDays(1))
                {
                    if (!ev.IsMultiDay)
                    {
                        DateTime endDate = ev.EndDate;
                        // An all-day event whose StartDate equals EndDate gets one day added, so
                        // its bar covers one cell.
                        if (ev.EventData.IsAllDay && ev.StartDate == ev.EndDate)
                        {
                            endDate = ev.EndDate.AddDays(1);
                        }

                        // End dates passed on are exclusive and the bar spans their difference in
                        // cells. A timed event on the 3rd spans one cell; an all-day event with
                        // StartDate the 3rd and EndDate the 5th spans two.
                        RectExtend re = ev.EventData.IsAllDay ?
                            CalcMonthEventRect(ev.StartDate, endDate, title) :
                            CalcMonthEventRect(ev.StartDate, endDate.AddDays(1), title);
                        // Only bars placed at Y of 3 or more are kept; a placed bar starts
                        // SubTitleHeight below its cell's top.
                        if (re.Rect.Y >= 3)
                        {
                            ev.Rects.Add(re);
                        }
                    }
                    else
                    {
                        // Walks the week rows from the first cell; each row boundary after the
                        // event's start date and on or before its adjusted end becomes a split
                        // point, stored at index lines, so titlePoints[0] stays unused. An event
                        // from the fourth cell of row 1 to the third cell of row 3 crosses the
                        // starts of rows 2 and 3, giving lines = 3.
                        DateTime dt = InternalCalendarView.CellList[0].Date;
                        int weekCount = InternalCalendarView.CellList.Count / 7;
                        int lines = 1;
                        DateTime[] titlePoints = new DateTime[weekCount + 1];

                        for (int i = 0; i < weekCount; i++)
                        {
                            DateTime end = dt.AddDays(7);
                            if (ev.ObjOccurrence.Period.StartTime.Date < end && adjustedEndTime.Date >= end)
                            {
                                titlePoints[lines] = end;
                                lines++;
                            }
                            dt = dt.AddDays(7);
                        }

                        // Counts one line fewer when the event ends after LastDate; the last
                        // remaining bar then runs from its row start to the adjusted end.
                        if (adjustedEndTime.Date > InternalCalendarView.LastDate)
                        {
                            lines--;
                        }

                        // The first bar starts at the event's start date, clamped to FirstDate so
                        // an event begun before the grid starts at the first shown date.
                        dt = ev.ObjOccurrence.Period.StartTime.Date;

                        if (dt < InternalCalendarView.FirstDate)
                        {
                            dt = InternalCalendarView.FirstDate;
                        }

                        for (int i = 0; i < lines; i++)
                        {
                            RectExtend re = new RectExtend();
                            // The first bar runs from the start to the next row boundary. Middle
                            // bars fill a whole row of 7 days, and the last bar runs from its row
                            // start to the adjusted end. End dates passed on are exclusive: a row
                            // boundary already is, the adjusted end gets AddDays(1).
                            if (i == 0)
                            {
                                if (lines == 1)
                                {
                                    re = CalcMonthEventRect(dt, adjustedEndTime.Date.AddDays(1), title);
                                }
                                else
                                {
                                    re = CalcMonthEventRect(dt, titlePoints[i + 1], title);
                                }
                            }
                            else if (i == lines - 1)
                            {
                                re = CalcMonthEventRect(titlePoints[i], adjustedEndTime.Date.AddDays(1), title);
                            }
                            else
                            {
                                re = CalcMonthEventRect(titlePoints[i], titlePoints[i].AddDays(7), title);
                            }
                            ev.Rects.Add(re);
                        }
                    }
                }
            }
            return ev.Rects.Count;
        }

        /// <summary>
        /// Records each cell whose EventHeight exceeds its height, which MarkUsedHeight sets to
        /// height + 1, and draws a gray right-aligned "More" in a 30 by 15 box ending 10 pixels
        /// left of the cell's right edge and flush with its bottom. The list is cleared first so it
        /// holds only cells of the current pass.
        /// </summary>
        private void DrawMoreButton()
        {
            moreButtonList.Clear();
            foreach (CellView cell in InternalCalendarView.CellList)
            {
                if (cell.EventHeight > cell.r.Height)
                {
                    MoreButton mb = new MoreButton();
                    mb.date = cell.Date;
                    mb.Rect.X = cell.r.Right - 40;
                    mb.Rect.Y = cell.r.Bottom - MinCellHeight;
                    mb.Rect.Width = 30;
                    mb.Rect.Height = MinCellHeight;
                    moreButtonList.Add(mb);
                }
            }
            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.Alignment = StringAlignment.Far;

            GdiUtils gu = new GdiUtils(OffBmp);
            gu.SetFont("Arial", 8);
            foreach (MoreButton mb in moreButtonList)
            {
                gu.DrawString("More", mb.Rect, Color.Gray, stringFormat);
            }
        }

        /// <summary>
        /// Clears the placement list and the cells' used heights, then lays out and draws all-day
        /// and multi-day events before timed single-day ones, so spanning bars take the highest
        /// free slots and timed bars are stacked below them. More labels come last, once every
        /// cell's used height is known.
        /// </summary>
        protected override void DrawContent()
        {
            rectViewList.Clear();
            InternalCalendarView.ClearCellViewEventHeight();

            foreach (CalendarEvent ev in eventViewList)
            {
                if (ev.EventData.IsAllDay || ev.IsMultiDay)
                {
                    GetEventViewRects(ev);
                    RenderEventView(ev);
                }
            }

            foreach (CalendarEvent ev in eventViewList)
            {
                if (!ev.EventData.IsAllDay && !ev.IsMultiDay)
                {
                    GetEventViewRects(ev);
                    RenderEventView(ev);
                }
            }

            DrawMoreButton();
        }

        /// <summary>
        /// Places a bar from startDate up to the exclusive endDate: 2 pixels into the start cell,
        /// SubTitleHeight below its top, days * cell width - 4 wide, and as tall as the measured
        /// title up to 25. It is then moved below intersecting placed bars, recorded in
        /// rectViewList unless pushed past the start cell's bottom, and the covered cells' used
        /// heights are updated. With 100-pixel cells and a three-day span the width is 100 * 3 - 4
        /// = 296.
        /// </summary>
        private RectExtend CalcMonthEventRect(DateTime startDate, DateTime endDate, String title)
        {
            GdiUtils gu = new GdiUtils(OffBmp);
            CellView cv = InternalCalendarView.CellList[0];
            TimeSpan ts = startDate - cv.Date;
            // A start before the first cell is clamped to cell 0, as for an event that began
            // before the grid.
            int startCell = ts.Days;
            if (startCell < 0)
            {
                startCell = 0;
            }
            RectExtend re = new RectExtend();

            // A start past the last cell places nothing and returns the RectExtend as created.
            if (startCell < InternalCalendarView.CellList.Count && startCell >= 0)
            {
                cv = InternalCalendarView.CellList[startCell];
                Rectangle r = new Rectangle();
                r.X = cv.r.X + 2;
                r.Y = cv.r.Top + SubTitleHeight;

                TimeSpan ts2 = endDate - startDate;

                // A negative span falls back to one cell's width.
                if (ts2.TotalDays < 0)
                {
                    r.Width = cv.r.Width;
                }
                else
                {
                    // The cast drops any fraction of a day from the span.
                    r.Width = cv.r.Width * (int)ts2.TotalDays - 4;
                }

                r.Height = gu.GetStringHeight("  " + title, r);
                if (r.Height > 25)
                {
                    r.Height = 25;
                }
                MarkUsedHeight(cv, r.Height + 2, (int)ts2.TotalDays);

                re.Rect = r;
                re.StartCellIndex = startCell;
                // For a one-day bar starting at cell 10 EndCellIndex is 11; it is then kept
                // between StartCellIndex and the last cell.
                re.EndCellIndex = startCell + (endDate - startDate).Days;

                if (re.EndCellIndex < re.StartCellIndex)
                {
                    re.EndCellIndex = re.StartCellIndex;
                }

                if (re.EndCellIndex >= InternalCalendarView.CellList.Count)
                {
                    re.EndCellIndex = InternalCalendarView.CellList.Count - 1;
                }

                // Each intersecting placed bar moves this one to 2 pixels below it. The list is in
                // placement order, so a bar moved onto a later entry is moved again by it;
                // OutOfRange reflects the last move and is true once the bar's bottom passes the
                // start cell's bottom.
                foreach (Rectangle v in rectViewList)
                {
                    if (v.IntersectsWith(re.Rect))
                    {
                        re.Rect.Y = v.Bottom + 2;
                        re.OutOfRange = re.Rect.Bottom > cv.r.Bottom;
                    }
                }

                // This mark uses the bar's final bottom, so cells it is pushed past get flagged
                // for a More label.
                MarkUsedHeight(cv, re.Rect.Bottom, (int)ts2.TotalDays);

                // Out-of-range bars stay off rectViewList, so they never push later bars down.
                if (!re.OutOfRange)
                {
                    rectViewList.Add(re.Rect);
                }

                gu.Dispose();
            }

            return re;
        }

        /// <summary>
        /// For the totalDays cells starting at c, stopping at the end of the list, sets EventHeight
        /// to the cell height plus one whenever height lies below the cell's bottom edge. A bar
        /// ending at y = 205 over cells with bottom 200 flags them; 180 leaves them as they were.
        /// Values are only raised here and reset by ClearCellViewEventHeight at the start of a
        /// pass.
        /// </summary>
        private void MarkUsedHeight(CellView c, int height, int totalDays)
        {
            int startCellIndex = InternalCalendarView.CellList.IndexOf(c);
            for (int i = 0; i < totalDays; i++)
            {
                if (i + startCellIndex < InternalCalendarView.CellList.Count)
                {
                    CellView cell = InternalCalendarView.CellList[i + startCellIndex];
                    if (height > cell.r.Bottom)
                    {
                        cell.EventHeight = (cell.r.Height + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Draws every bar of the event; RenderPartlyEventView skips bars flagged OutOfRange.
        /// </summary>
        private void RenderEventView(CalendarEvent eventView)
        {
            foreach (RectExtend re in eventView.Rects)
            {
                RenderPartlyEventView(eventView, re);
            }
        }

        /// <summary>
        /// Fills the bar and writes the summary in the theme style for selected, all-day or
        /// multi-day, or timed events, then draws a 6 by 6 dot offset 1 right and 5 down from the
        /// bar's corner. A selected bar gets a white dot. Unselected bars use the event's color as
        /// background and the theme's previous background color for the dot; the shared theme
        /// render keeps the event color as its BackColor afterwards.
        /// </summary>
        private void RenderPartlyEventView(CalendarEvent eventView, RectExtend re)
        {
            if (re.OutOfRange)
            {
                return;
            }

            Color color;
            GdiUtils g = new GdiUtils(OffBmp);
            Rectangle dotRect = re.Rect;
            dotRect.Offset(1, 5);
            dotRect.Width = 6;
            dotRect.Height = 6;

            if (eventView.IsSelected)
            {
                ThemeRender.GetRender("SelectedEventBackground").Render(re.Rect, g);
                ThemeRender.GetRender("SelectedEventFont").Render("  " + (string)eventView.EventData.Summary, re.Rect, g);
                g.DrawDot(dotRect, Color.White);
            }
            else
            {
                if (eventView.EventData.IsAllDay || eventView.IsMultiDay)
                {
                    BackgroundRender br = ThemeRender.GetRender("AllDayEventBackground") as BackgroundRender;
                    color = br.BackColor;
                    br.BackColor = eventView.Color;
                    br.Render(re.Rect, g);
                    ThemeRender.GetRender("AllDayEventFont").Render("   " + (String)eventView.EventData.Summary, re.Rect, g);
                    g.DrawDot(dotRect, color);
                }
                else
                {
                    BackgroundRender br = ThemeRender.GetRender("EventBackground") as BackgroundRender;
                    color = br.BackColor;
                    br.BackColor = eventView.Color;
                    br.Render(re.Rect, g);
                    ThemeRender.GetRender("EventFont").Render("  " + (String)eventView.EventData.Summary, re.Rect, g);
                    g.DrawDot(dotRect, color);
                }
            }
            g.Dispose();
        }
        #endregion

        #region Overriden methods
        /// <summary>
        /// Ignores an empty client area. Otherwise sizes the panel to the parent's height, raised
        /// to the row minimum, keeps the width, and redraws before raising the base event. Setting
        /// Height raises Resize again; that pass finds the height already matching and only
        /// redraws.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            Rectangle rTemp = ClientRectangle;
            if (rTemp.Width < 1 || ClientRectangle.Height < 1)
            {
                return;
            }

            Rectangle r = GetBounds(Width, Parent.Height);
            if (r.Width != Width)
            {
                Width = r.Width;
            }
            if (r.Height != Height)
            {
                Height = r.Height;
            }
            PrepareBmp();
            DrawBmptoWindow();

            base.OnResize(e);          
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick (e);
        }

        /// <summary>
        /// Only the Delete key is handled, deleting through DeleteCalendarEvent.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                DeleteCalendarEvent();
            }
        }

        /// <summary>
        /// Copies eventData into destCalendar on the day last chosen in mouseoperate, keeping its
        /// time of day and duration and giving it a new UID so it is a separate event. A 14:30
        /// event of one hour pasted on the 9th runs 14:30 to 15:30 on the 9th. The calendar is
        /// saved and the collection rebuilt before the view refreshes.
        /// </summary>
        public override void PasteEventAtPoint(Event eventData, CalendarInfo destCalendar)
        {
            DateTime currentDate = mouseoperate.Date.Date;

            Event evClone = eventData.Copy();
            evClone.UID = Guid.NewGuid().ToString();
            evClone.Start.Value = currentDate.Date + eventData.DTStart.TimeOfDay;
            evClone.End.Value = evClone.Start.Value + (TimeSpan)eventData.Duration;
            destCalendar.CalObject.AddChild(evClone);
            destCalendar.CalObject.SaveToIcs();
            CalendarManager.Instance().BuildCalendarCollection();
            RefreshiCalendar();
        }

        /// <summary>
        /// With an event selected, opens FormEventEdit for it. Otherwise, if the selected calendar
        /// is active and can create events, builds an event from that calendar's CreateEvent
        /// starting at 08:00 on the chosen day, lasting 30 minutes, with the localized new-event
        /// text as summary.
        /// </summary>
        public override void NewEventAtPoint()
        {
            if (mouseoperate.SelectedEventView != null)
            {
                FormEventEdit formEdit =
                    new FormEventEdit(mouseoperate.SelectedEventView, true);
                formEdit.ShowDialog();
            }
            else
                if (CalendarManager.SelectedCalendar != null &&
                    CalendarManager.SelectedCalendar.IsActive &&
                    CalendarManager.SelectedCalendar.CanCreateEvent)
                {
                    CalendarEvent cal = new CalendarEvent();
                    cal.IsMultiDay = false;
                    cal.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();
                    cal.EventData.Start = mouseoperate.Date.Date.AddHours(8);
                    cal.EventData.End = cal.EventData.Start.AddMinutes(30);
                    cal.Color = CalendarManager.SelectedCalendar.Color;
                    Text txt = new Text();
                    txt.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
                    cal.EventData.Summary = txt;
                    cal.ObjCalendarInfo = CalendarManager.SelectedCalendar;
                    // ObjOccurrence is what layout and dragging read, so it is taken from the
                    // occurrences at the event's start.
                    cal.ObjOccurrence = cal.EventData.GetOccurrences(cal.EventData.Start)[0];
                }

            // Saving runs whenever the selected calendar can create events, also after the edit
            // dialog.
            if (CalendarManager.SelectedCalendar != null && CalendarManager.SelectedCalendar.CanCreateEvent)
            {
                CalendarManager.SelectedCalendar.CalObject.SaveToIcs();
                RefreshiCalendar();
            }

            if (ItemChanged != null)
            {
                ItemChanged(SenderType.WeekPanel, null);
            }
            UpdateSelf();
        }

        /// <summary>
        /// Right double-clicks do nothing. Otherwise edits the selected event, or creates a
        /// 30-minute event at 08:00 on the chosen day in the selected calendar and saves it;
        /// listeners are notified and the panel updated in both cases.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }
            if (mouseoperate.SelectedEventView != null)
            {
                EditCalendarEvent();
            }
            else
                if (CalendarManager.SelectedCalendar != null && CalendarManager.SelectedCalendar.IsActive && CalendarManager.SelectedCalendar.CanCreateEvent)
            {
                CalendarEvent cal = new CalendarEvent();
                cal.IsMultiDay = false;
                cal.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();
                cal.EventData.Start = mouseoperate.Date.Date.AddHours(8);
                cal.EventData.End = cal.EventData.Start.AddMinutes(30);
                cal.Color = CalendarManager.SelectedCalendar.Color;
                Text txt = new Text();
                txt.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
                cal.EventData.Summary = txt;
                cal.ObjCalendarInfo = CalendarManager.SelectedCalendar;
                cal.ObjOccurrence = cal.EventData.GetOccurrences(cal.EventData.Start)[0];

                CalendarManager.SelectedCalendar.CalObject.SaveToIcs();

                RefreshiCalendar();
            }

            if (ItemChanged != null)
            {
                ItemChanged(SenderType.WeekPanel, null);
            }
            UpdateSelf();
        }

        /// <summary>
        /// Selects the cell under the pointer, records its date in mouseoperate and raises
        /// SelectedDateChanged only when that date changed. Then marks every event whose view
        /// contains the point as selected; the last such event in eventViewList becomes
        /// mouseoperate.SelectedEventView and starts a drag. SelectedItemChanged is raised, with
        /// null when no event was hit, and the panel is redrawn.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown (e);

            if (onClick != null)
            {
                this.onClick(this, e);
            }

            bool isDateChanged = false;

            foreach (CellView cell in InternalCalendarView.CellList)
            {
                cell.IsSelected = cell.r.Contains(e.Location);
                if (cell.IsSelected)
                {
                    if (mouseoperate.Date != cell.Date)
                    {
                        isDateChanged = true;
                    }

                    mouseoperate.Date = cell.Date;
                }
            }

            if (isDateChanged && SelectedDateChanged != null)
            {
                SelectedDateChanged(SenderType.MonthPanel, mouseoperate.Date.Date);
            }

            // Cleared before the loop so a click on empty space leaves no event selected.
            mouseoperate.SelectedEventView = null;
            foreach (CalendarEvent eventView in eventViewList)
            {
                eventView.IsSelected = eventView.PtInTheView(e.Location);
                if (eventView.IsSelected)
                {
                    mouseoperate.Operate = OperationOfMouse.drag;
                    mouseoperate.Location = e.Location;
                    mouseoperate.SelectedEventView = eventView;
                }
            }

            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(SenderType.MonthPanel, mouseoperate.SelectedEventView);
            }

            PrepareBmp();
            DrawBmptoWindow();
        }

        public override void GotoNextPeriod()
        {
            base.GotoNextPeriod();
        }

        public override void DrawBmptoWindow()
        {
            base.DrawBmptoWindow();
        }

        /// <summary>
        /// While the left button drags a selected event whose calendar can create events, entering
        /// a cell with another date moves the occurrence and the event's Start and End by the date
        /// difference and stamps DTStamp and Last-Modified with the current UTC time. Dragging from
        /// the 10th to the 13th shifts both ends by 3 days.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (e.Button == MouseButtons.Left &&
                mouseoperate.SelectedEventView != null &&
                mouseoperate.SelectedEventView.ObjCalendarInfo.CanCreateEvent &&
                mouseoperate.Operate == OperationOfMouse.drag)
            {
                foreach(CellView cell in InternalCalendarView.CellList)
                {
                    if (cell.r.Contains(e.Location) && cell.Date != mouseoperate.Date)
                    {
                        TimeSpan ts = cell.Date.Subtract(mouseoperate.Date);
                        mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime = 
                            mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime + ts;
                        mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime = 
                            mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime + ts;

                        mouseoperate.SelectedEventView.EventData.Start.Value = mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Value;
                        mouseoperate.SelectedEventView.EventData.End.Value = mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.Value;
                        mouseoperate.SelectedEventView.EventData.DTStamp.IsUniversalTime = true;
                        mouseoperate.SelectedEventView.EventData.DTStamp.Value = DateTime.Now.ToUniversalTime();                        
                        if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
                        {
                            mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
                        }
                        mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
                        mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();            
                        // mouseoperate.Date follows the pointer, so the next move adds only the
                        // further difference instead of counting from the first day again.
                        mouseoperate.Date = cell.Date;
                        mouseoperate.Operate = OperationOfMouse.drag;
                        // The change is only marked here; OnMouseUp saves it.
                        isDirty = true;

                        PrepareBmp();
                        base.DrawBmptoWindow();
                    }
                }
            }
        }

        /// <summary>
        /// With no operation in progress only the base handler runs. A right-button release returns
        /// without ending the operation or calling the base handler. Otherwise the drag ends and,
        /// if the event was moved and its view's CanCreateEvent is true, the occurrence's component
        /// is saved to its calendar, isDirty cleared and the view refreshed.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (mouseoperate.Operate == OperationOfMouse.none)
            {
                base.OnMouseUp(e);
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            mouseoperate.Operate = OperationOfMouse.none;

            if (mouseoperate.SelectedEventView != null &&
                mouseoperate.SelectedEventView.CanCreateEvent &&
                isDirty)
            {
                Event ev = (Event)mouseoperate.SelectedEventView.ObjOccurrence.Component;
                mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveEvent(ev, false);
                isDirty = false;
                RefreshiCalendar();
            }

            base.OnMouseUp (e);
        }

        #endregion

        #region Erstwhile Generated Code
        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class
        /// dispose.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private IContainer components;
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
                this.components = new System.ComponentModel.Container();
        }
        #endregion

        #endregion
    }
}
