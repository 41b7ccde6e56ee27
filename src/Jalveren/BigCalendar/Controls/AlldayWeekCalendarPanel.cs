/*
 * Draws all-day and multi-day calendar events as horizontal bars across a row of day cells, for a
 * week or a single day, and lets the user select, move, stretch, copy, create and rename them. A
 * mouse press picks the event under the pointer and a mode: a 5-pixel band at either end of its
 * bar means a left or right resize, and elsewhere inside it means a move. Moving the pointer past
 * a small margin starts drag-and-drop, and OnDragEnter and OnDragOver feed HandleDrag, which
 * rewrites the event's start and end in whole days. A drop, or a release after a resize, writes
 * the calendar back with SaveToIcs and then calls SelectablePanel.RefreshiCalendar. PrepareBmp
 * sizes an off-screen bitmap, DrawBackground lays the cells out to the right of a label column,
 * and DrawContent stacks overlapping bars and sets the panel's height to fit them. The fields
 * mouseoperate, startPoint and the moving and resizing flags carry state from one mouse handler to
 * the next, and OnMouseUp clears the flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BelroFen.Kernel;
using DDay.iCal;
using DDay.iCal.DataTypes;
using DDay.iCal.Components;
using Jalveren.BigCalendar.Core;
using BelroFen.Kernel.Calendars;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// The all-day strip of a calendar view: one row of day cells whose height grows as overlapping
    /// event bars are stacked below each other.
    /// </summary>
    internal class AlldayWeekCalendarPanel : BaseCalendarPanel
    {

        /// <summary>
        /// Height threshold in RenderEventView: a bar taller than this gets a start-time line above
        /// its summary. Bars built by CalcEventViewRect are 20 pixels high, so they take the short
        /// form.
        /// </summary>
        static int HalfHourHeight = 30;
        /// <summary>
        /// Set on a press inside the selected bar away from its ends, or when OnDragEnter turns a
        /// timed event into an all-day one. HandleDrag then shifts the whole event. Cleared in
        /// OnMouseUp.
        /// </summary>
        bool moving;
        /// <summary>
        /// Set by OnMouseDown when the press lands within 5 pixels of the selected bar's left edge.
        /// HandleDrag then moves only the start day.
        /// </summary>
        bool resizingLeft;
        /// <summary>
        /// Set by OnMouseDown when the press lands within 5 pixels of the selected bar's right
        /// edge. HandleDrag then moves only the end day.
        /// </summary>
        bool resizingRight;
        /// <summary>
        /// Client position of the last mouse press. It is the origin of the drag threshold in
        /// OnMouseMove and gives the target day for PasteEventAtPoint and NewEventAtPoint.
        /// </summary>
        Point startPoint;
        /// <summary>
        /// The event most recently built by OnMouseDoubleClick or NewEventAtPoint.
        /// </summary>
        CalendarEvent tempCreatedEvent;
        /// <summary>
        /// Drops the selected bar from the drawn list only. The iCalendar data is left untouched
        /// and nothing is repainted here.
        /// </summary>
        public void RemoveSelected()
        {
            if (mouseoperate.SelectedEventView != null)
            {
                eventViewList.Remove(mouseoperate.SelectedEventView);
            }
        }
        /// <summary>
        /// Opens on the week that contains today, with the title and subtitle rows hidden. Start
        /// and End are taken from the week list once it is built.
        /// </summary>
        public AlldayWeekCalendarPanel()
        {
            AllowDrop = true;

            InternalCalendarView.View = ViewType.Week;
            InternalCalendarView.SelectedDate = DateTime.Now;
            InternalCalendarView.BuildWeekList();
            Start = InternalCalendarView.FirstDate;
            End = InternalCalendarView.LastDate;

            InternalCalendarView.IsTitleShow = false;
            InternalCalendarView.IsSubTitleShow = false;
            InternalCalendarView.SubTitleHeight = 0;

            AutoScroll = false;
        }

        /// <summary>
        /// Opens on the week or day of dateValue. For any other ViewType neither case runs, so
        /// View, Start and End stay as the base class left them.
        /// </summary>
        public AlldayWeekCalendarPanel(DateTime dateValue, ViewType typeValue)
        {
            AllowDrop = true;
            InternalCalendarView.SelectedDate = dateValue;

            InternalCalendarView.IsTitleShow = false;
            InternalCalendarView.IsSubTitleShow = false;
            InternalCalendarView.SubTitleHeight = 0;
            // In Day view Start and End are both the bare date of dateValue. In Week view they
            // come from the built week list.
            switch (typeValue)
            {
                case ViewType.Week:
                    {
                        InternalCalendarView.View = ViewType.Week;
                        InternalCalendarView.BuildWeekList();
                        Start = InternalCalendarView.FirstDate;
                        End = InternalCalendarView.LastDate;

                        break;
                    }
                case ViewType.Day:
                    {
                        InternalCalendarView.View = ViewType.Day;
                        InternalCalendarView.BuildDayList();
                        Start = dateValue.Date;
                        End = dateValue.Date;

                        break;
                    }
            }
        }

        /// <summary>
        /// Paints one event into OffBmp from its first rectangle. It skips events with no rectangle
        /// or one marked out of range. It also stores the text area in ev.TextRect, which OnClick
        /// uses to decide whether a second click opens title editing.
        /// </summary>
        private void RenderEventView(CalendarEvent ev)
        {
            // Only Rects[0] is used here, and CalcEventViewRect builds a single rectangle for each
            // event.
            if (ev.Rects.Count < 1 || ev.Rects[0].OutOfRange)
                return;

            GdiUtils gd = new GdiUtils(OffBmp);
            Rectangle bounds;
            bounds = ev.Rects[0].Rect;

            Color textColor;
            textColor = Color.White;
            StringFormat sf;
            sf = new StringFormat();
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.Alignment = StringAlignment.Near;
            sf.FormatFlags = StringFormatFlags.LineLimit;
            // A bar taller than HalfHourHeight gets a 15-pixel line with the occurrence's start
            // time, and the summary is drawn below it. A shorter bar shows only the summary, with
            // the last flag following the selection.
            if ((bounds.Height > HalfHourHeight))
            {
                gd.DrawRoundRect(bounds, 5, ev.Color, ev.IsSelected, ev.IsSelected, false);
                Rectangle inRect;
                inRect = bounds;
                inRect.Height = 15;
                gd.DrawString(ev.ObjOccurrence.Period.StartTime.ToString("hh:mm"), inRect, textColor, sf);
                bounds.Y = bounds.Y + inRect.Height;
                gd.DrawString(ev.EventData.Summary, bounds, textColor, sf);
            }
            else
            {
                gd.DrawRoundRect(bounds, 5, ev.Color, ev.IsSelected, ev.IsSelected, ev.IsSelected);
                gd.DrawString(ev.EventData.Summary, bounds, textColor, sf);
            }
            // This is computed from bounds after the shift, so in the tall form it covers only the
            // summary area.
            ev.TextRect = gd.CalcEventTextRect(ev.Summary, bounds);
            gd.Dispose();
        }

        /// <summary>
        /// Maps a client point to the date of the first cell whose rectangle contains it. It
        /// returns default(DateTime) when no cell does, for example over the label column, and
        /// callers compare against that value to mean no day.
        /// </summary>
        private DateTime PtToDatetime(Point pt)
        {
            DateTime d;
            d = default(DateTime);
            foreach (CellView c in InternalCalendarView.CellList)
            {
                if (c.r.Contains(pt))
                {
                    d = c.Date;
                    break;
                }
            }
            return d;
        }

        /// <summary>
        /// Right-button moves are ignored. Otherwise the cursor shape is updated, and a left-button
        /// drag of a selected event in a writable calendar either starts drag-and-drop or is
        /// handled directly.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Right)
                return;

            // This runs even with no button held, so hovering over the ends of the selected bar
            // shows the split cursor before any press.
            ChangeOperationState(e.Location);

            //Intial Drag-n-Drop
            if (mouseoperate.SelectedEventView != null)
                if (e.Button == MouseButtons.Left
                    && mouseoperate.SelectedEventView.ObjCalendarInfo.CanCreateEvent)
                    if (IsOutOfRect(startPoint, 6, e.Location))
                    {
                        // OnMouseDown sets Operate to drag whenever a press selects an event, so
                        // this branch is the usual path. isInPanelDrag is set before DoDragDrop,
                        // which does not return until the drop ends, so OnDragEnter can tell that
                        // the data came from this panel.
                        if (mouseoperate.Operate == OperationOfMouse.drag)
                        {
                            isInPanelDrag = true;
                            this.DoDragDrop(mouseoperate.SelectedEventView, DragDropEffects.Move);
                        }
                        else
                            HandleDrag(e.Location);
                    }
        }

        /// <summary>
        /// Sets the cursor only while the pointer is over the selected bar as BetweenRectH judges
        /// it. Example: for a bar with X=100 and Width=200, X=103 or X=297 gives the split cursor,
        /// while X=150 gives the default cursor unless a resize is already under way.
        /// </summary>
        private void ChangeOperationState(Point pt)
        {
            if (mouseoperate.SelectedEventView != null)
            {
                if (mouseoperate.SelectedEventView.Rects.Count > 0)
                    if (BetweenRectH(mouseoperate.SelectedEventView.Rects[0].Rect, pt))
                    {
                        // Ends are found by a distance of less than 5 pixels from the left edge
                        // (X) or the right edge (X + Width).
                        if (Math.Abs(pt.X - mouseoperate.SelectedEventView.Rects[0].Rect.X) < 5)
                        {
                            Cursor.Current = Cursors.VSplit;
                        }
                        else if (Math.Abs(pt.X - (mouseoperate.SelectedEventView.Rects[0].Rect.X + mouseoperate.SelectedEventView.Rects[0].Rect.Width)) < 5)
                        {
                            Cursor.Current = Cursors.VSplit;
                        }
                        else if (resizingLeft || resizingRight)
                        {
                            Cursor.Current = Cursors.VSplit;
                        }
                        else
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
            }
        }

        /// <summary>
        /// A press selects the day cell and the event bar under the pointer, counts repeated
        /// presses on the same bar, and picks the operation that later moves will perform. It then
        /// repaints.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (onClick != null)
                onClick(this, e);
            // PasteEventAtPoint and NewEventAtPoint do nothing until a press has set this flag.
            isFocusOn = true;

            // Kept for the drag threshold in OnMouseMove and as the target day for paste and
            // new-event commands.
            startPoint.X = e.Location.X;
            startPoint.Y = e.Location.Y;
            //Select Date
            bool isDataSelected = false;
            // Every cell is set or cleared, so a press outside all cells leaves none selected and
            // raises no date change.
            foreach (CellView c in InternalCalendarView.CellList)
            {
                c.IsSelected = c.r.Contains(e.Location);
                if (c.IsSelected)
                    isDataSelected = true;
            }
            if (isDataSelected)
                if (SelectedDateChanged != null)
                    SelectedDateChanged(SenderType.AlldayPanel, PtToDatetime(e.Location).Date);

            //Select Event
            mouseoperate.SelectedEventView = null;
            // The selection is rebuilt from scratch. Every bar containing the point is flagged,
            // and since the loop does not stop at a hit, the last such bar in list order becomes
            // SelectedEventView.
            foreach (CalendarEvent ev in eventViewList)
            {
                if (ev.Rects.Count > 0)
                    ev.IsSelected = ev.Rects[0].Rect.Contains(e.Location);
                else
                    ev.IsSelected = false;
                if (ev.IsSelected)
                {
                    // clickNum counts presses on the same rectangle. Example: a first press on a
                    // bar gives 1, and a second press on the unchanged bar gives 2, which OnClick
                    // takes as a request to edit the title. A press on a different bar restarts
                    // the count at 1.
                    if (clickRect != ev.Rects[0].Rect)
                    {
                        clickRect = ev.Rects[0].Rect;
                        clickNum = 1;
                    }
                    else
                    {
                        clickNum += 1;
                    }

                    // The event's Parent is cast to iCalendar here, so pressing an event with any
                    // other kind of parent throws.
                    ActiveCalendar = (iCalendar)ev.EventData.Parent;
                    mouseoperate.SelectedEventView = ev;
                    mouseoperate.Operate = OperationOfMouse.drag;

                    mouseoperate.Location = e.Location;
                    mouseoperate.Date = PtToDatetime(e.Location);

                    if (ClickEvent != null)
                        ClickEvent(this, e);

                }
            }

            // The mode is chosen once per press. Near the left end within the bar's band means
            // resizingLeft, near the right end means resizingRight, and otherwise, if BetweenRectV
            // accepts the point and no resize is set, it means moving.
            if (mouseoperate.SelectedEventView != null)
                if (mouseoperate.SelectedEventView.Rects.Count > 0)
                {
                    // The !moving test keeps a move that is already active from turning into a
                    // resize.
                    if (Math.Abs(e.Location.X - mouseoperate.SelectedEventView.Rects[0].Rect.X) < 5 && !moving)
                    {
                        if (BetweenRectH(mouseoperate.SelectedEventView.Rects[0].Rect, e.Location))
                        {
                            resizingLeft = true;

                        }
                    }
                    else if (Math.Abs(e.Location.X - (mouseoperate.SelectedEventView.Rects[0].Rect.X + mouseoperate.SelectedEventView.Rects[0].Rect.Width)) < 5 && !moving)
                    {
                        if (BetweenRectH(mouseoperate.SelectedEventView.Rects[0].Rect, e.Location))
                        {
                            resizingRight = true;

                        }
                    }
                    else if (!resizingLeft && !resizingRight)
                        if (BetweenRectV(mouseoperate.SelectedEventView.Rects[0].Rect, e.Location))
                        {
                            moving = true;
                        }
                }
            

            // This is raised on every press, with null when nothing was hit, so listeners also
            // learn about deselection.
            if (SelectedItemChanged != null)
                SelectedItemChanged(SenderType.AlldayPanel, mouseoperate.SelectedEventView);
            PrepareBmp();
            DrawBmptoWindow();
        }

        /// <summary>
        /// A release ends any operation. A resize is written to the calendar file, and an event
        /// just created by double-click gets its title editor opened.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (PanelGetFocus != null)
                PanelGetFocus(SenderType.AlldayPanel, null);
            AllowDrop = true;
            if (mouseoperate.SelectedEventView != null)
            {
                // A move ends in OnDragDrop, which does its own save, so only the resize operation
                // is saved here.
                if (mouseoperate.Operate == OperationOfMouse.resize)
                {
                    mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveToIcs();
                    SelectablePanel.RefreshiCalendar();

                }
            }
            // OnMouseDoubleClick sets newEvent after creating an event. The title edit is raised
            // here so it starts only once the button is released.
            if (newEvent)
            {
                newEvent = false;
                TitleEdited(this, e);
                editing = true;
            }
            // Clearing these means the next press starts with no mode, so the choice in
            // OnMouseDown is not inherited from an earlier gesture.
            moving = false;
            resizingLeft = false;
            resizingRight = false;
            mouseoperate.Operate = OperationOfMouse.none;
        }

        /// <summary>
        /// The Delete key removes the selected event through DeleteCalendarEvent. No other key is
        /// handled here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                DeleteCalendarEvent();
            }
        }

        /// <summary>
        /// Starts title editing on a second click on the selected bar's text. The click carries no
        /// position, so the current cursor position is converted into client coordinates.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            editing = false;
            Point local;
            // Cursor.Position is in screen coordinates, and PointToClient makes it comparable to
            // TextRect.
            local = Cursor.Position;
            local = PointToClient(local);
            if (mouseoperate.SelectedEventView != null)
            {
                // Events that cannot be created in, and clicks outside the drawn text, leave the
                // click count as it is.
                if (!mouseoperate.SelectedEventView.CanCreateEvent)
                    return;
                if (!mouseoperate.SelectedEventView.TextRect.Contains(local))
                    return;
                // After editing starts, the counter and remembered rectangle are reset, so a third
                // click needs a fresh pair of presses.
                if (clickNum >= 2)
                {
                    clickNum = 0;
                    clickRect = new Rectangle(0, 0, 0, 0);
                    TitleEdited(this, e);
                    editing = true;
                    return;
                }
            }
            else
            {
                clickNum = 0;
                clickRect = new Rectangle(0, 0, 0, 0);
            }

        }

        /// <summary>
        /// A double-click on a selected event opens the editor. On an empty spot in a day cell,
        /// with a writable selected calendar, it creates an event for that day.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            clickNum = 0;
            bool isChanged;
            isChanged = false;
            if (mouseoperate.SelectedEventView != null)
            {
                // EditCalendarEvent reports whether anything changed, and only then is ItemChanged
                // raised at the end.
                isChanged = EditCalendarEvent();
            }
            else if (CalendarManager.SelectedCalendar != null
                  && CalendarManager.SelectedCalendar.CanCreateEvent)
            {
                //Create a new event
                if (PtToDatetime(e.Location) != default(DateTime))
                {
                    // The new event starts at midnight of the clicked cell's date and ends 24
                    // hours later. Example: a double-click on the 12th gives 12th 00:00 to 13th
                    // 00:00.
                    tempCreatedEvent = new CalendarEvent();
                    tempCreatedEvent.IsMultiDay = false;
                    tempCreatedEvent.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();
                    tempCreatedEvent.EventData.Start = new iCalDateTime(PtToDatetime(e.Location).Date);
                    tempCreatedEvent.EventData.End = tempCreatedEvent.EventData.Start.AddHours(24);
                    tempCreatedEvent.Color = CalendarManager.SelectedCalendar.Color;
                    Text newSummary;
                    newSummary = new Text();
                    newSummary.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
                    tempCreatedEvent.EventData.Summary = newSummary;
                    tempCreatedEvent.ObjCalendarInfo = CalendarManager.SelectedCalendar;
                    // The occurrence is taken as the first one returned for the start date, so the
                    // bar can be placed from its Period like events already loaded.
                    tempCreatedEvent.ObjOccurrence = tempCreatedEvent.EventData.GetOccurrences(tempCreatedEvent.EventData.Start)[0];
                    SaveTimeZone(tempCreatedEvent);
                    isChanged = true;
                    mouseoperate.SelectedEventView = tempCreatedEvent;
                    if (mouseoperate.SelectedEventView != null)
                    {
                        mouseoperate.Operate = OperationOfMouse.none;

                        mouseoperate.Location = e.Location;
                        mouseoperate.Date = PtToDatetime(e.Location);

                        // The event is added to eventViewList directly, so it is drawn before any
                        // reload of the calendar collection.
                        eventViewList.Add(mouseoperate.SelectedEventView);

                        if (SelectedItemChanged != null)
                            SelectedItemChanged(SenderType.AlldayPanel, mouseoperate.SelectedEventView);


                    }

                    CalendarManager.SelectedCalendar.CalObject.SaveToIcs();
                    PrepareBmp();
                    DrawBmptoWindow();
                    SelectablePanel.RefreshiCalendar();
                    // OnMouseUp acts on this flag and opens the title editor for the new event
                    // after the button comes up.
                    newEvent = true;
                }
            }

            if (isChanged)
                if (ItemChanged != null)
                    ItemChanged(SenderType.AlldayPanel, null);
        }

        /// <summary>
        /// Pastes a copy of eventData into destCalendar on the day of the last press in this panel.
        /// The copy keeps the original local time of day and duration.
        /// </summary>
        public override void PasteEventAtPoint(Event eventData, CalendarInfo destCalendar)
        {

            // Without a prior press in this panel, startPoint belongs to no gesture here, so the
            // paste is ignored.
            if (!isFocusOn)
                return;

            Event cpEvent;
            cpEvent = eventData.Copy();
            DateTime destDate;
            destDate = PtToDatetime(startPoint);
            // A press outside every day cell (the label column) gives no day to paste on.
            if (destDate == default(DateTime))
                return;
            // The time of day is taken from the source start converted from UTC to local time.
            // Example: a source starting at 09:30 local and lasting 2 hours, pasted on the 20th,
            // gives 20th 09:30 to 11:30.
            cpEvent.Start.Value = destDate.Date + eventData.Start.UTC.ToLocalTime().TimeOfDay;
            cpEvent.End.Value = cpEvent.Start.Value + eventData.Duration;
            // A fresh UID makes the copy a separate event instead of another instance of the
            // source.
            cpEvent.UID = Guid.NewGuid().ToString();
            destCalendar.CalObject.AddChild(cpEvent);
            destCalendar.CalObject.SaveToIcs();
            SelectablePanel.RefreshiCalendar();
        }

        /// <summary>
        /// Creates a 24-hour event on the day of the last press, in the selected calendar. It then
        /// opens title editing. It shows a message when the calendar is read-only or none is
        /// selected.
        /// </summary>
        public override void NewEventAtPoint()
        {
            if (!isFocusOn)
                return;

            if (CalendarManager.SelectedCalendar != null)
            {
                // A read-only calendar gets a message and no event.
                if (!CalendarManager.SelectedCalendar.CanCreateEvent)
                {
                    MessageBox.Show(Languages.GetResString("CCalendarPromptSelectedCalendarReadOnly"),
                    Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (CalendarManager.SelectedCalendar.CanCreateEvent)
                    if (PtToDatetime(startPoint) != default(DateTime))
                    {
                        tempCreatedEvent = new CalendarEvent();
                        tempCreatedEvent.IsMultiDay = false;
                        tempCreatedEvent.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();
                        tempCreatedEvent.EventData.Start = new iCalDateTime(PtToDatetime(startPoint).Date);
                        tempCreatedEvent.EventData.End = tempCreatedEvent.EventData.Start.AddHours(24);
                        tempCreatedEvent.Color = CalendarManager.SelectedCalendar.Color;
                        Text newSummary;
                        newSummary = new Text();
                        newSummary.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
                        tempCreatedEvent.EventData.Summary = newSummary;
                        tempCreatedEvent.ObjCalendarInfo = CalendarManager.SelectedCalendar;
                        tempCreatedEvent.ObjOccurrence = tempCreatedEvent.EventData.GetOccurrences(tempCreatedEvent.EventData.Start)[0];
                        CalendarManager.SelectedCalendar.CalObject.SaveToIcs();
                        // The new event becomes the selection and is added to the drawn list
                        // before the repaint that follows.
                        mouseoperate.SelectedEventView = tempCreatedEvent;
                        if (mouseoperate.SelectedEventView != null)
                        {
                            mouseoperate.Operate = OperationOfMouse.none;

                            eventViewList.Add(mouseoperate.SelectedEventView);
                            if (SelectedItemChanged != null)
                                SelectedItemChanged(SenderType.AlldayPanel, mouseoperate.SelectedEventView);
                        }

                        PrepareBmp();
                        DrawBmptoWindow();
                        if (PanelGetFocus != null)
                            PanelGetFocus(SenderType.WeekPanel, null);

                        if (mouseoperate.SelectedEventView != null)
                        {
                            mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveToIcs();
                        }
                        // The calendar collection is rebuilt after saving, then title editing
                        // starts and the shared iCalendar view is refreshed.
                        objCalendars.BuildCalendarCollection();
                        TitleEdited(this, this);
                        editing = true;
                        SelectablePanel.RefreshiCalendar();
                        return;
                    }
            }
            else
                if (CalendarManager.Instance().GetCalendarTotalNum() > 0)
                {
                    // With no selected calendar, the message depends on whether any calendars
                    // exist at all: the first asks the user to pick one, the second is shown when
                    // none exist.
                    MessageBox.Show(Languages.GetResString("CCalendarPromptMsgPlsSelectCalendar1"),
                    Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    MessageBox.Show(Languages.GetResString("CCalendarPromptMsgPlsSelectCalendar2"),
                    Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;

                }

        }

        /// <summary>
        /// Finishes a drag. HandleDrag has already rewritten the dates during the drag, so the drop
        /// only resets the operation, saves the selected event's calendar and repaints. ItemChanged
        /// is raised even when nothing was selected.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The effect is set to None here after the event has been changed in place.
            if (mouseoperate.SelectedEventView != null)
            {
                drgevent.Effect = DragDropEffects.None;
                mouseoperate.Operate = OperationOfMouse.none;
                mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveToIcs();
                PrepareBmp();
                DrawBmptoWindow();
                SelectablePanel.RefreshiCalendar();
            }
            if (ItemChanged != null)
                ItemChanged(SenderType.AlldayPanel, null);
        }

        /// <summary>
        /// Accepts only data holding a CalendarEvent. A timed, non-recurring event dragged in is
        /// turned into an all-day event on the day under the pointer, keeping its span in calendar
        /// days.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (drgevent.Data == null)
                return;

            // The dragged event is stored in DragEvent. Data of any other type returns here, and
            // the effect stays as it was.
            DragEvent = (CalendarEvent)drgevent.Data.GetData(typeof(CalendarEvent));
            if (DragEvent == null)
                return;

            // Listeners are notified only for drags that started outside this panel.
            if (!isInPanelDrag && DragInHandle != null)
                DragInHandle(SenderType.AlldayPanel, null);

            TimeSpan duration;
            // Only the date parts are subtracted, so the span counts calendar days. Example: 3rd
            // 22:00 to 4th 01:00 gives 1 day, and 3rd 10:00 to 3rd 11:00 gives 0 days.
            duration = DragEvent.EventData.End.Date - DragEvent.EventData.Start.Date;

            if (DragEvent != null)
            {
                drgevent.Effect = DragDropEffects.Move;
                // Events that are already all-day just get the Move effect and are left to
                // HandleDrag.
                if (!DragEvent.EventData.IsAllDay)
                {
                    Point pt;
                    pt = PointToClient(Cursor.Position);
                    DateTime currentDate;
                    currentDate = PtToDatetime(pt);
                    // Entering outside every cell (the label column), the event keeps its own day
                    // until the pointer reaches a cell.
                    if (currentDate == default(DateTime))
                        currentDate = DragEvent.StartDate;
                    DateTime endDate;
                    // The all-day end is exclusive, hence the extra day. Example: a 0-day span
                    // entered on the 7th gives 7th to 8th, and a 1-day span gives 7th to 9th.
                    endDate = currentDate.AddDays(duration.TotalDays + 1);

                    // Only non-recurring events become all-day here, with new dates. A recurring
                    // event keeps its dates and stays timed.
                    if (DragEvent.EventData.RRule == null)
                    {
                        // mouseoperate.Date is set to the entry day so that HandleDrag's first
                        // shift is measured from here.
                        DragEvent.EventData.IsAllDay = true;
                        moving = true;
                        mouseoperate.Operate = OperationOfMouse.drag;
                        mouseoperate.Date = currentDate;

                        DragEvent.EventData.Start = currentDate;
                        DragEvent.EventData.End = endDate;
                        DragEvent.EventData.Duration = endDate - currentDate;
                        DragEvent.ObjOccurrence.Period.StartTime = currentDate;
                        DragEvent.ObjOccurrence.Period.EndTime = endDate;
                        DragEvent.IsMultiDay = false;
                        DragEvent.IsSelected = true;
                        // Removing before adding keeps a single entry whether or not the event was
                        // already listed. Appending it last means AlignEventViews pushes this bar
                        // down when it overlaps others.
                        this.eventViewList.Remove(DragEvent);
                        this.eventViewList.Add(DragEvent);
                        isInPanelDrag = true;
                    }

                    PrepareBmp();
                    DrawBmptoWindow();
                }
            }
        }

        /// <summary>
        /// Empty override: the base DragLeave handling does not run, and nothing set in OnDragEnter
        /// is undone when the pointer leaves.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnDragLeave(EventArgs e)
        {
        }

        /// <summary>
        /// On each drag step inside the day area, the dragged event becomes the selection and
        /// HandleDrag applies the move or resize.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent.Data == null)
                return;

            Point pt;
            // drgevent.X and drgevent.Y are screen coordinates and are converted before the hit
            // test.
            pt = new Point(drgevent.X, drgevent.Y);
            pt = PointToClient(pt);

            // The label column to the left of TimeWidth and the scrollbar strip on the right
            // refuse the drop.
            if (pt.X < WeekCalendarPanel.TimeWidth || pt.X > (Width - SystemInformation.VerticalScrollBarWidth))
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }

            drgevent.Effect = DragDropEffects.Move;
            // Selecting the dragged data here means a drag from another panel acts on that event.
            mouseoperate.SelectedEventView = (CalendarEvent)drgevent.Data.GetData(typeof(CalendarEvent));
            HandleDrag(PointToClient(Cursor.Position));
        }

        /// <summary>
        /// Applies one drag step to the selected event by whole days, depending on the mode flags,
        /// and then repaints. mouseoperate.Date keeps the last day reached, so each step applies
        /// only the change since the previous step.
        /// </summary>
        private void HandleDrag(Point pt)
        {
            DateTime currentDate;
            currentDate = PtToDatetime(pt);
            // Dates more than one month before now are ignored. Since PtToDatetime returns
            // default(DateTime) off the cells, points outside every cell are also ignored by this
            // test.
            if (currentDate.Date < DateTime.Now.AddMonths(-1))
                return;

            TimeSpan ts;
            // ts holds the day shift since the last step. Example: pressing on the 3rd and
            // reaching the 5th gives +2 days, and going back to the 4th then gives -1.
            ts = currentDate - mouseoperate.Date;
            if (mouseoperate.SelectedEventView == null)
                return;

            if (!mouseoperate.SelectedEventView.ObjCalendarInfo.CanCreateEvent)
                return;

            iCalDateTime normalisedTime;
            normalisedTime = null;

            // The new start is the date of the cell under the cursor, applied only when it is not
            // later than the end day. The stamp and Last-Modified are set to the current UTC time.
            if (resizingLeft)
            {
                normalisedTime = new iCalDateTime(PtToDatetime(PointToClient(Cursor.Position)));
                DateTime endDay;
                endDay = mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.Value;
                DateTime temp;
                temp = normalisedTime.Value;
                // Example: with the end on the 9th, the start can be dragged to any day up to and
                // including the 9th. Dragging to the 10th is not applied.
                if (endDay.Date.Subtract(temp.Date).TotalDays >= 0)
                {
                    mouseoperate.SelectedEventView.EventData.Start = normalisedTime;
                    mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime = normalisedTime;
                    mouseoperate.SelectedEventView.EventData.DTStamp.IsUniversalTime = true;
                    mouseoperate.SelectedEventView.EventData.DTStamp.Value = DateTime.Now.ToUniversalTime();
                    if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
                        mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
                    mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
                    mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
                }
            }
            else if (resizingRight)
            {
                normalisedTime = new iCalDateTime(PtToDatetime(PointToClient(Cursor.Position)));
                if (normalisedTime.Value.Date.Subtract(mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Value.Date).TotalDays >= 0)
                {
                    // The end is one day after the cell reached, because an all-day end is
                    // exclusive. Example: with the start on the 3rd, reaching the 5th sets the end
                    // to the 6th, so the bar covers the 3rd to the 5th.
                    mouseoperate.SelectedEventView.EventData.End = normalisedTime.AddDays(1);
                    mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime = normalisedTime.AddDays(1);
                    mouseoperate.SelectedEventView.EventData.DTStamp.IsUniversalTime = true;
                    mouseoperate.SelectedEventView.EventData.DTStamp.Value = DateTime.Now.ToUniversalTime();
                    if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
                        mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
                    mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
                    mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
                }
            }
            else if (moving)
            {
                // A move shifts start and end by the same number of whole days and copies them
                // into the occurrence period that drawing uses.
                mouseoperate.SelectedEventView.EventData.Start = mouseoperate.SelectedEventView.EventData.Start.AddDays(ts.Days);
                mouseoperate.SelectedEventView.EventData.End = mouseoperate.SelectedEventView.EventData.End.AddDays(ts.Days);
                mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime = mouseoperate.SelectedEventView.EventData.Start;
                mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime = mouseoperate.SelectedEventView.EventData.End;
                mouseoperate.SelectedEventView.EventData.DTStamp.IsUniversalTime = true;
                mouseoperate.SelectedEventView.EventData.DTStamp.Value = DateTime.Now.ToUniversalTime();
                if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
                    mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
                mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
                mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
            }

            // This is updated even when no flag is set, so the next step's ts starts from the
            // current day.
            mouseoperate.Date = currentDate;
            PrepareBmp();
            DrawBmptoWindow();

        }




        /// <summary>
        /// Lays the cells out to the right of the label column, then paints the background, the
        /// label in the leftmost 50 pixels, the cell borders and the selected cell's highlight.
        /// </summary>
        protected override void DrawBackground()
        {
            base.DrawBackground();
            // The grid width leaves out TimeWidth on the left and a scrollbar's width on the
            // right, so the columns can line up with the timed view.
            InternalCalendarView.Resize(this.Width - WeekCalendarPanel.TimeWidth - SystemInformation.VerticalScrollBarWidth, this.Height);
            InternalCalendarView.OffsetCells(WeekCalendarPanel.TimeWidth, 0);
            GdiUtils gd;
            gd = new GdiUtils(OffBmp);
            Rectangle cell;

            ThemeRender.GetRender("Background").Render(this.ClientRectangle, gd);

            // The label rectangle starts at the client origin and spans the full client height.
            cell = this.ClientRectangle;
            cell.Width = 50;
            gd.DrawString(Languages.FmtResString("CCalendarHeaderAllDay"), cell, Color.LightGray);

            foreach (CellView c in InternalCalendarView.CellList)
            {
                ThemeRender.GetRender("CellBorder").Render(c.r, gd);
                if (c.IsSelected)
                    ThemeRender.GetRender("CellSelectedBackground").Render(c.r, gd);
            }

            gd.Dispose();
        }

        /// <summary>
        /// Sets the panel height from the stacked layout, then draws unselected bars first and the
        /// selected bar last, so it sits on top.
        /// </summary>
        protected override void DrawContent()
        {
            base.DrawContent();

            // The panel grows or shrinks to fit the stacked rows.
            this.Height = AlignEventViews();

            foreach (CalendarEvent ev in eventViewList)
            {

                // A selected bar is held back, and the last one in list order becomes
                // SelectedEventView.
                if (!ev.IsSelected)
                    RenderEventView(ev);
                else mouseoperate.SelectedEventView = ev;
            }
            // The Contains check skips a selection that is no longer in the list, such as one
            // removed by RemoveSelected.
            if (mouseoperate.SelectedEventView != null)
                if (eventViewList.Contains(mouseoperate.SelectedEventView))//Draw new created event on top.
                    RenderEventView(mouseoperate.SelectedEventView);

        }

        /// <summary>
        /// Recomputes every bar and pushes overlapping ones down into lower rows. It returns the
        /// height the panel needs, at least 21.
        /// </summary>
        private int AlignEventViews()
        {
            int maxBottom;
            maxBottom = 0;
            // 21 is one 20-pixel bar plus a 1-pixel gap.
            if (eventViewList.Count > 0)
                maxBottom = 21;

            foreach (CalendarEvent ev in eventViewList)
            {
                CalcEventViewRect(ev);
            }

            // Each pair is checked in list order, and the later bar of an overlapping pair moves
            // down by its height plus 1. Example: three bars on one day. Pass one moves the second
            // to Y=21, the third to Y=21 and then to Y=42, for a height of 63. A second pass
            // catches overlaps created by those moves.
            for (int i = 0; i < 2; i++)
            {
                for (int a = 0; a < this.eventViewList.Count; a++)
                {
                    for (int b = a + 1; b < this.eventViewList.Count; b++)
                    {
                        CalendarEvent evA;
                        CalendarEvent evB;
                        evA = eventViewList[a];
                        evB = eventViewList[b];
                        if (evA.Rects.Count > 0 & evB.Rects.Count > 0)
                            if (evA.Rects[0].Rect.IntersectsWith(evB.Rects[0].Rect))
                            {

                                RectExtend rt;
                                rt = evB.Rects[0];
                                // The rectangle entry is read, offset and written back into
                                // Rects[0].
                                rt.Rect.Offset(0, rt.Rect.Height + 1);
                                evB.Rects[0] = rt;
                                if (maxBottom < (rt.Rect.Bottom + 1))
                                {
                                    maxBottom = rt.Rect.Bottom + 1;
                                }


                            }

                    }
                }
            }

            // With no events, or none moved, the height stays at the 21-pixel minimum.
            if (maxBottom < 21)
                maxBottom = 21;//Min Height;

            return maxBottom;
        }

        /// <summary>
        /// Builds the single bar rectangle for an all-day or multi-day event, from its start cell
        /// to its end cell. Events outside the shown range, and timed single-day events, get no new
        /// rectangle.
        /// </summary>
        private void CalcEventViewRect(CalendarEvent ev)
        {
            // default(DateTime) is treated as a missing date, and such events are not placed.
            if (ev.EndDate == default(DateTime) || ev.StartDate == default(DateTime))
                return;

            if (ev.StartDate < InternalCalendarView.FirstDate & ev.EndDate < InternalCalendarView.FirstDate)
                return;

            // An all-day end is exclusive, so an all-day event ending exactly on the first shown
            // date is not visible.
            if (ev.EndDate <= InternalCalendarView.FirstDate & ev.EventData.IsAllDay)
                return;

            if (ev.StartDate > InternalCalendarView.LastDate)
                return;

            if (ev.EventData.IsAllDay || ev.IsMultiDay)
            {
                ev.Rects.Clear();
                DateTime startDate;
                DateTime endDate;
                RectExtend multiDayRect;
               
                startDate = ev.ObjOccurrence.Period.StartTime.UTC.ToLocalTime();
                if (startDate < InternalCalendarView.FirstDate)//In order to show the event picture at the left of the first cell
                    startDate = InternalCalendarView.FirstDate;
                endDate = ev.ObjOccurrence.Period.EndTime.UTC.ToLocalTime();
                multiDayRect = new RectExtend();

                CellView sCell, eCell;

                // When the start has no cell in the grid, the bar starts at the first cell.
                sCell = InternalCalendarView.GetCellbyDate(startDate.Date);
                if (sCell == null)
                    sCell = InternalCalendarView.CellList[0];


                // An all-day event whose start equals its end has its end moved one day later.
                // Otherwise the exclusive all-day end is moved back one day. Example: 3rd to 6th
                // is drawn over the 3rd to the 5th.
                if (ev.EventData.IsAllDay && startDate == endDate)
                    endDate = endDate.AddDays(1);
                else if (ev.EventData.IsAllDay)
                    endDate = endDate.AddDays(-1);


                // An end beyond the grid runs the bar to the last cell.
                eCell = InternalCalendarView.GetCellbyDate(endDate.Date);
                if (eCell == null)
                    eCell = InternalCalendarView.CellList[InternalCalendarView.CellList.Count - 1];
                

                    // Every bar starts at Y=0 with a height of 20. AlignEventViews moves
                    // overlapping ones down.
                    multiDayRect.Rect = new Rectangle()
                {
                    X = sCell.r.Left,
                    Y = 0,
                    Width = eCell.r.Right - sCell.r.Left,
                    Height = 20
                };

                ev.Rects.Add(multiDayRect);
            }
        }

        /// <summary>
        /// Re-lays out the grid to the new size and rebuilds the off-screen bitmap, without copying
        /// it to the window.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            InternalCalendarView.Resize(this.Width - WeekCalendarPanel.TimeWidth - SystemInformation.VerticalScrollBarWidth, this.Height);
            InternalCalendarView.OffsetCells(WeekCalendarPanel.TimeWidth, 0);
            PrepareBmp();
        }

        /// <summary>
        /// Loads the WeekCalendar theme and makes OffBmp match the client size before the base
        /// class draws into it.
        /// </summary>
        public override void PrepareBmp()
        {
            ThemeRender.LoadRenderList("WeekCalendar");
            Rectangle r;
            r = this.ClientRectangle;
            // A Bitmap cannot have a zero dimension, so a collapsed panel uses 1 pixel.
            if (r.Width == 0)
                r.Width = 1;
            if (r.Height == 0)
                r.Height = 1;
            // The bitmap is recreated, and the old one disposed, only when the size changes.
            if (OffBmp.Width != r.Width || OffBmp.Height != r.Height)
            {
                OffBmp.Dispose();
                OffBmp = new Bitmap(r.Width, r.Height);
            }
            InternalCalendarView.Resize(r.Width, r.Height);
            base.PrepareBmp();
        }

        /// <summary>
        /// Admits only all-day or multi-day events, the same two cases for which CalcEventViewRect
        /// builds a bar.
        /// </summary>
        protected override bool NeedAddToEventViewList(CalendarEvent ev)
        {
            return ev.EventData.IsAllDay || ev.IsMultiDay;
        }

        /// <summary>
        /// After the base class takes the new collection, the panel height is recomputed so all
        /// stacked rows fit.
        /// </summary>
        public override void SetCalendarCollection(iCalendarCollection col)
        {
            base.SetCalendarCollection(col);

            this.Height = AlignEventViews();
        }







    }
}
