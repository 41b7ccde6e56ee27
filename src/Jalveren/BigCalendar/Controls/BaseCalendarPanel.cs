using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BelroFen;
using BelroFen.GUI;
using BelroFen.Kernel.Calendars;
using DDay.iCal;
using DDay.iCal.Components;
using Jalveren.BigCalendar.Core;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// Base of the day, week, month and all-day panels: it holds the layout (InternalCalendarView),
    /// the shown range Start..End with its events (eventViewList), the state of the mouse gesture,
    /// and the notifications the host (MainForm) listens to.
    /// </summary>
    public abstract class BaseCalendarPanel : SelectablePanel
    {
        #region Delegates
        /// <summary>
        /// The pressed date changed.
        /// </summary>
        public delegate void SelectedDateChangedHandler(SenderType sender, DateTime date);

        /// <summary>
        /// The selected event changed (null: none selected).
        /// </summary>
        public delegate void SelectedItemChangedHandler(SenderType sender, CalendarEvent item);

        /// <summary>
        /// A notification from a panel without data of its own (ItemChanged, PanelGetFocus, DragInHandle).
        /// </summary>
        public delegate void PanelEventHandler(SenderType sender, object arg);

        /// <summary>
        /// The title of the selected event is to be edited in place.
        /// </summary>
        public delegate void TitleEditedHandler(object sender, object arg);
        #endregion

        #region Notifications to the host
        // Fields rather than events, because the subclasses raise them.

        /// <summary>
        /// Raised when a day is pressed.
        /// </summary>
        public SelectedDateChangedHandler SelectedDateChanged;

        /// <summary>
        /// Raised when the selected event changes.
        /// </summary>
        public SelectedItemChangedHandler SelectedItemChanged;

        /// <summary>
        /// Raised after the panel changed calendar data.
        /// </summary>
        public PanelEventHandler ItemChanged;

        /// <summary>
        /// Raised when the panel becomes the one that takes new and pasted events.
        /// </summary>
        public PanelEventHandler PanelGetFocus;

        /// <summary>
        /// Raised when an event of another panel is dragged into this one.
        /// </summary>
        public PanelEventHandler DragInHandle;

        /// <summary>
        /// Raised when an event is pressed.
        /// </summary>
        public MouseEventHandler ClickEvent;

        /// <summary>
        /// Raised when the panel is clicked.
        /// </summary>
        public EventHandler onClick;

        /// <summary>
        /// Called when the title of the selected event is to be edited in place; never null (the
        /// host adds its editor).
        /// </summary>
        public TitleEditedHandler TitleEdited = delegate { };
        #endregion

        #region State shared with the subclasses
        /// <summary>
        /// The cells of the shown period.
        /// </summary>
        protected CalendarView InternalCalendarView = new CalendarView();

        /// <summary>
        /// First day of the shown range.
        /// </summary>
        protected DateTime Start;

        /// <summary>
        /// Last day of the shown range (the whole day counts).
        /// </summary>
        protected DateTime End;

        /// <summary>
        /// The events drawn by the panel.
        /// </summary>
        protected List<CalendarEvent> eventViewList = new List<CalendarEvent>();

        /// <summary>
        /// The current mouse gesture.
        /// </summary>
        protected MouseOperate mouseoperate = new MouseOperate();

        /// <summary>
        /// Last press point, in content coordinates.
        /// </summary>
        protected Point pressPoint;

        /// <summary>
        /// The calendar of the last pressed event.
        /// </summary>
        protected iCalendar ActiveCalendar;

        /// <summary>
        /// The calendars.
        /// </summary>
        protected CalendarManager objCalendars = CalendarManager.Instance();

        /// <summary>
        /// An event dragged in from another panel.
        /// </summary>
        protected CalendarEvent DragEvent;

        /// <summary>
        /// The drag started in this panel.
        /// </summary>
        protected bool isInPanelDrag;

        /// <summary>
        /// An event was just created and its title is to be edited.
        /// </summary>
        protected bool newEvent;

        /// <summary>
        /// The title is being edited.
        /// </summary>
        protected bool editing;

        /// <summary>
        /// Number of repeated presses on the same event.
        /// </summary>
        protected int clickNum;

        /// <summary>
        /// Rectangle of the last pressed event.
        /// </summary>
        protected Rectangle clickRect;

        /// <summary>
        /// The active calendars the panel shows.
        /// </summary>
        protected iCalendarCollection calendarCollection;
        #endregion

        #region Public members
        /// <summary>
        /// The selected event, or null.
        /// </summary>
        public CalendarEvent SelectedEvent
        {
            get { return mouseoperate.SelectedEventView; }
        }

        /// <summary>
        /// Takes the calendars to show and reloads the events of the shown range.
        /// </summary>
        public virtual void SetCalendarCollection(iCalendarCollection col)
        {
            calendarCollection = col;
            QueryEvents();
        }

        /// <summary>
        /// Shows the next month, week or day.
        /// </summary>
        public virtual void GotoNextPeriod()
        {
            InternalCalendarView.GotoNextPeriod(1);
            PeriodChanged();
        }

        /// <summary>
        /// Shows the previous month, week or day.
        /// </summary>
        public virtual void GotoPreviousPeriod()
        {
            InternalCalendarView.GotoPreviousPeriod(1);
            PeriodChanged();
        }

        /// <summary>
        /// Shows the period holding the date, with that day selected.
        /// </summary>
        public virtual void GotoADay(DateTime date)
        {
            InternalCalendarView.GotoADay(date);
            PeriodChanged();
        }

        /// <summary>
        /// Draws the background, then the events, into OffBmp.
        /// </summary>
        public override void PrepareBmp()
        {
            DrawBackground();
            DrawContent();
        }

        /// <summary>
        /// Shows OffBmp on the screen at once.
        /// </summary>
        public virtual void DrawBmptoWindow()
        {
            Invalidate();
            Update();
        }

        /// <summary>
        /// Redraws the panel.
        /// </summary>
        public void UpdateSelf()
        {
            PrepareBmp();
            Invalidate();
        }

        /// <summary>
        /// Pastes a copy of the event at the last pressed day or time, into destCalendar.
        /// </summary>
        public virtual void PasteEventAtPoint(Event eventData, CalendarInfo destCalendar)
        {
        }

        /// <summary>
        /// Creates a new event at the last pressed day or time.
        /// </summary>
        public virtual void NewEventAtPoint()
        {
        }

        /// <summary>
        /// Opens the event editor on the selected event, then reloads and redraws the events.
        /// FormEventEdit never sets a DialogResult, so every closing counts as a change.
        /// </summary>
        public bool EditCalendarEvent()
        {
            if (mouseoperate.SelectedEventView == null)
            {
                return false;
            }
            FormEventEdit formEdit = new FormEventEdit(mouseoperate.SelectedEventView, true);
            formEdit.ShowDialog();
            objCalendars.BuildCalendarCollection();
            QueryEvents();
            PrepareBmp();
            DrawBmptoWindow();
            return true;
        }

        /// <summary>
        /// Deletes the selected event from its calendar (the whole series for a recurring one),
        /// unless its calendar is read-only.
        /// </summary>
        public void DeleteCalendarEvent()
        {
            CalendarEvent ev = mouseoperate.SelectedEventView;
            if (ev == null || !ev.CanCreateEvent)
            {
                return;
            }
            ev.ObjCalendarInfo.CalObject.DeleteEvent(ev.EventData);
            eventViewList.Remove(ev);
            mouseoperate.SelectedEventView = null;
            objCalendars.BuildCalendarCollection();
            RefreshiCalendar();
            PrepareBmp();
            DrawBmptoWindow();
        }
        #endregion

        #region For the subclasses
        /// <summary>
        /// Draws the background of the panel.
        /// </summary>
        protected virtual void DrawBackground()
        {
        }

        /// <summary>
        /// Draws the events of the panel.
        /// </summary>
        protected virtual void DrawContent()
        {
        }

        /// <summary>
        /// Whether the panel draws this event; all by default.
        /// </summary>
        protected virtual bool NeedAddToEventViewList(CalendarEvent ev)
        {
            return true;
        }

        /// <summary>
        /// Reloads eventViewList with the occurrences of the active calendars from Start to the
        /// end of End's day. A timed occurrence that ends on a later day is multi-day.
        /// </summary>
        protected void QueryEvents()
        {
            List<CalendarEvent> list = new List<CalendarEvent>();
            objCalendars.GetEvents(list, Start.Date, End.Date.AddDays(1).AddSeconds(-1));
            eventViewList.Clear();
            mouseoperate.SelectedEventView = null;
            foreach (CalendarEvent ev in list)
            {
                ev.Color = ev.ObjCalendarInfo.Color;
                ev.IsMultiDay = !ev.EventData.IsAllDay
                    && ev.ObjOccurrence.Period.EndTime.UTC.ToLocalTime().AddTicks(-1).Date > ev.StartDate;
                if (NeedAddToEventViewList(ev))
                {
                    eventViewList.Add(ev);
                }
            }
        }

        /// <summary>
        /// True once current lies more than tolerance pixels from origin on either axis.
        /// </summary>
        protected bool IsOutOfRect(Point origin, int tolerance, Point current)
        {
            return Math.Abs(current.X - origin.X) > tolerance || Math.Abs(current.Y - origin.Y) > tolerance;
        }

        /// <summary>
        /// True when the point lies in the rectangle's column.
        /// </summary>
        protected bool BetweenRectV(Rectangle rect, Point pt)
        {
            return pt.X >= rect.Left && pt.X <= rect.Right;
        }

        /// <summary>
        /// True when the point lies in the rectangle's row.
        /// </summary>
        protected bool BetweenRectH(Rectangle rect, Point pt)
        {
            return pt.Y >= rect.Top && pt.Y <= rect.Bottom;
        }

        /// <summary>
        /// Makes sure the event's calendar holds the local time zone (VTIMEZONE), as the event
        /// editor does: one whose TZID is the system's standard name is reused, else one is added.
        /// </summary>
        protected void SaveTimeZone(CalendarEvent ev)
        {
            iCalendar calendar = ev.EventData.iCalendar;
            Win32.TimeZoneInformation tzinfo;
            Win32.GetTimeZoneInformation(out tzinfo);
            if (calendar.TimeZones != null)
            {
                foreach (iCalTimeZone zone in calendar.TimeZones)
                {
                    if (zone.TZID != null && zone.TZID.ID == tzinfo.standardName)
                    {
                        return;
                    }
                }
            }
            ev.ObjCalendarInfo.CalObject.CreateTimeZone(tzinfo);
        }
        #endregion

        /// <summary>
        /// Takes the new period's range from the layout, reloads its events and redraws.
        /// </summary>
        private void PeriodChanged()
        {
            Start = InternalCalendarView.FirstDate;
            End = InternalCalendarView.LastDate;
            QueryEvents();
            PrepareBmp();
            Invalidate();
        }
    }
}
