/*
 * Wraps one occurrence of an iCal event together with the calendar info it belongs to, for use in
 * the calendar view. Every constructor fixes the component kind to event, and the two-argument
 * form also takes the Event out of the occurrence. The read-only and create permissions are passed
 * on to the calendar info, and they give the restrictive answer when it is missing. Static
 * comparers order events by start time, then by summary, for sorting lists.
 */
using System;
using System.Drawing;
using DDay.iCal.Components;

namespace BelroFen.Kernel.Calendars
{
    public class CalendarEvent : CalendarComponent
    {
        #region public - variables
        public Event EventData;
        public Rectangle TextRect;
        public int EventStyle;
        public bool IsMultiDay;

        public Occurrence ObjOccurrence;
        #endregion

        #region public - constructor
        public CalendarEvent()
            : base(ETType.vcalEvent)
        {
            ObjCalendarInfo = new CalendarInfo();
        }
        public CalendarEvent(CalendarInfo ObjCalendarInfo)
            : base(ETType.vcalEvent)
        {
            this.ObjCalendarInfo = ObjCalendarInfo;
        }

        public CalendarEvent(CalendarInfo ObjCalendarInfo, Occurrence ObjOccurrence)
            : base(ETType.vcalEvent)
        {
            this.ObjCalendarInfo = ObjCalendarInfo;
            this.ObjOccurrence = ObjOccurrence;
            // Component is cast with as, so a component that is not an Event leaves EventData null
            // and Summary then returns an empty string.
            if (ObjOccurrence != null)
            {
                EventData = ObjOccurrence.Component as Event;
            }
        }
        #endregion

        #region public member - properties
        public string Summary
        {
            get
            {
                if (EventData == null || EventData.Summary == null)
                    return "";
                else
                    return EventData.Summary.ToString();
            }
        }
        /// <summary>
        /// Both date properties need ObjOccurrence to be set. They convert the UTC time to local
        /// time and drop the time of day, so an event ending exactly at local midnight reports that
        /// new day as its EndDate.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                DateTime start = this.ObjOccurrence.Period.StartTime.UTC;
                return start.ToLocalTime().Date;
            }
        }

        public DateTime EndDate
        {
            get
            {
                DateTime end = this.ObjOccurrence.Period.EndTime.UTC;
                return end.ToLocalTime().Date;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                // With no calendar info, the event is treated as read-only.
                if (ObjCalendarInfo == null)
                    return true;
                return ObjCalendarInfo.IsReadOnly;
            }
        }

        public bool CanCreateEvent
        {
            get
            {
                if (ObjCalendarInfo == null || ObjCalendarInfo.CalObject == null)
                    return false;
                return ObjCalendarInfo.CalObject.CanCreateEvent();
            }
        }
        public bool CanCreateTodo
        {
            get
            {
                if (ObjCalendarInfo == null || ObjCalendarInfo.CalObject == null)
                    return false;
                return ObjCalendarInfo.CalObject.CanCreateTodo();
            }
        }
        #endregion

        #region public member - method
        /// <summary>
        /// Orders by UTC start time and breaks ties with a culture-sensitive comparison of
        /// summaries. For example, two events that both start at 09:00 sort as "Lunch" before
        /// "Review". The signature fits a Comparison delegate for List.Sort.
        /// </summary>
        public static int CompareEvent(CalendarEvent ev1, CalendarEvent ev2)
        {
            if (ev1.ObjOccurrence.Period.StartTime.UTC < ev2.ObjOccurrence.Period.StartTime.UTC)
            {
                return -1;
            }
            else if (ev1.ObjOccurrence.Period.StartTime.UTC == ev2.ObjOccurrence.Period.StartTime.UTC)
                return CompareEventBySummary(ev1, ev2);
            else
            {
                return 1;
            }
        }
        public static int CompareEventByOccurrence(CalendarEvent ev1, CalendarEvent ev2)
        {
            // Leaves the ordering entirely to the occurrence's own CompareTo.
            return ev1.ObjOccurrence.CompareTo(ev2.ObjOccurrence);
        }
        public static int CompareEventBySummary(CalendarEvent ev1, CalendarEvent ev2)
        {
            return string.Compare(ev1.Summary, ev2.Summary);
        }

        public static int CompareOccurrence(Occurrence ev1, Occurrence ev2)
        {
            // Compares the raw start times rather than their UTC values, and returns 0 for equal
            // starts without any summary tie-break.
            if (ev1.Period.StartTime < ev2.Period.StartTime)
            {
                return -1;
            }
            else if (ev1.Period.StartTime == ev2.Period.StartTime)
                return 0;
            else
            {
                return 1;
            }
        }
        #endregion
    }
}
