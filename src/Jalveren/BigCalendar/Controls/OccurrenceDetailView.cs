using System;
using System.Collections.Generic;
using System.Drawing;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using Jalveren.BigCalendar.Core;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// One 20-px row of the agenda list: the texts of an occurrence (date, time, title,
    /// duration) laid out in the list's columns. A row without an event only fills the stripes.
    /// </summary>
    public class OccurrenceDetailView
    {
        /// <summary>
        /// Height of a row.
        /// </summary>
        public const int RowHeight = 20;

        private CalendarEvent occurrenceEvent;
        private Point location;
        private bool selected;
        private Rectangle eventRect;
        private string[] contents = new string[7];
        private Rectangle[] views = new Rectangle[7];

        /// <summary>
        /// A row for the event (null for an empty row) at location, width wide, in the given columns.
        /// </summary>
        public OccurrenceDetailView(CalendarEvent ev, Point location, int width, List<CellView> columns)
        {
            this.occurrenceEvent = ev;
            this.location = location;
            for (int i = 0; i < contents.Length; i++)
            {
                contents[i] = "";
            }
            if (ev != null)
            {
                DateTime start = ev.ObjOccurrence.Period.StartTime.UTC.ToLocalTime();
                DateTime end = ev.ObjOccurrence.Period.EndTime.UTC.ToLocalTime();
                contents[0] = start.ToShortDateString();
                if (ev.EventData.IsAllDay)
                {
                    contents[1] = Languages.GetResString("CCalendarHeaderAllDay");
                }
                else
                {
                    contents[1] = start.ToShortTimeString();
                }
                contents[2] = ev.Summary;
                contents[3] = FormatDuration(end - start);
            }
            Resize(width, columns);
        }

        /// <summary>
        /// The row's event; null for an empty row.
        /// </summary>
        public CalendarEvent OccurrenceEvent
        {
            get { return occurrenceEvent; }
        }

        /// <summary>
        /// Whether the row is selected.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
        }

        /// <summary>
        /// The whole row.
        /// </summary>
        public Rectangle EventRect
        {
            get { return eventRect; }
        }

        /// <summary>
        /// The text of each column.
        /// </summary>
        public string[] Contents
        {
            get { return contents; }
        }

        /// <summary>
        /// The rectangle of each column within the row.
        /// </summary>
        public Rectangle[] Views
        {
            get { return views; }
        }

        /// <summary>
        /// Lays the row out again for a new width and column layout.
        /// </summary>
        public void Resize(int width, List<CellView> columns)
        {
            eventRect = new Rectangle(location.X, location.Y, width, RowHeight);
            for (int i = 0; i < views.Length; i++)
            {
                if (i < columns.Count)
                {
                    views[i] = new Rectangle(columns[i].r.X, location.Y, columns[i].r.Width, RowHeight);
                }
                else
                {
                    views[i] = new Rectangle(location.X + width, location.Y, 0, RowHeight);
                }
            }
        }

        /// <summary>
        /// Selects the row when the click (in content coordinates) hits it, and deselects it otherwise.
        /// </summary>
        public void OnClick(Point contentPoint)
        {
            selected = occurrenceEvent != null && eventRect.Contains(contentPoint);
        }

        /// <summary>
        /// "2 Days", "1 Hour 30 Minutes" and the like.
        /// </summary>
        private static string FormatDuration(TimeSpan span)
        {
            if (span.Days > 0 && span.Hours == 0 && span.Minutes == 0)
            {
                return span.Days + " " + Languages.GetResString(span.Days == 1 ? "StringDay" : "StringDays");
            }
            string text = "";
            int hours = (int)span.TotalHours;
            if (hours > 0)
            {
                text = hours + " " + Languages.GetResString(hours == 1 ? "StringHour" : "StringHours");
            }
            if (span.Minutes > 0 || hours == 0)
            {
                text = (text + " " + span.Minutes + " " + Languages.GetResString("StringMinutes")).Trim();
            }
            return text;
        }
    }
}
