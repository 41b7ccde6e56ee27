// Stands in for the DDay.iCal library: VEVENT.
using System;
using System.Collections.Generic;
using DDay.iCal.DataTypes;
using DDay.iCal.Internal;

namespace DDay.iCal.Components
{
    /// <summary>VEVENT STATUS.</summary>
    public enum EventStatus
    {
        /// <summary>No STATUS property.</summary>
        None,
        /// <summary>TENTATIVE.</summary>
        Tentative,
        /// <summary>CONFIRMED.</summary>
        Confirmed,
        /// <summary>CANCELLED.</summary>
        Cancelled
    }

    /// <summary>A VEVENT.</summary>
    public class Event : RecurringComponent
    {
        private TimeSpan? duration;

        /// <summary>An empty event.</summary>
        public Event()
        {
            Name = "VEVENT";
        }

        /// <summary>DTEND (exclusive; the next midnight for all-day events), or null.</summary>
        public iCalDateTime DTEnd { get; set; }

        /// <summary>The same value as <see cref="DTEnd"/>.</summary>
        public iCalDateTime End
        {
            get { return DTEnd; }
            set { DTEnd = value; }
        }

        /// <summary>
        /// DTEND - DTSTART when both exist, else the stored DURATION, else one day for all-day
        /// events and zero otherwise. Setting it never moves DTEND.
        /// </summary>
        public Duration Duration
        {
            get { return InstanceLength; }
            set { duration = value == null ? (TimeSpan?)null : value.Value; }
        }

        /// <summary>True when DTSTART and DTEND are written as dates.</summary>
        public bool IsAllDay { get; set; }

        /// <summary>LOCATION, or null.</summary>
        public Text Location { get; set; }

        /// <summary>STATUS.</summary>
        public EventStatus Status { get; set; }

        /// <summary>The first value of the last CATEGORIES entry, or null.</summary>
        public string Category
        {
            get
            {
                if (Categories == null || Categories.Length == 0)
                {
                    return null;
                }
                TextCollection last = Categories[Categories.Length - 1];
                return last != null && last.Values.Count > 0 && last.Values[0] != null ? last.Values[0].Value : null;
            }
        }

        /// <summary>False for a cancelled event.</summary>
        public bool IsActive()
        {
            return Status != EventStatus.Cancelled;
        }

        /// <summary>The instances of this event that overlap the range (both ends inclusive).</summary>
        public List<Occurrence> GetOccurrences(iCalDateTime from, iCalDateTime to)
        {
            return Occurrences.Evaluate(this, from.UTC, to.UTC, Occurrences.OverridesOf(this));
        }

        /// <summary>The instances of this event that start on the local day of <paramref name="day"/>.</summary>
        public List<Occurrence> GetOccurrences(iCalDateTime day)
        {
            DateTime localDay = day.UTC.ToLocalTime().Date;
            DateTime from = DateTime.SpecifyKind(localDay, DateTimeKind.Local).ToUniversalTime();
            DateTime to = DateTime.SpecifyKind(localDay.AddDays(1), DateTimeKind.Local).ToUniversalTime().AddTicks(-1);
            List<Occurrence> list = Occurrences.Evaluate(this, from, to, Occurrences.OverridesOf(this));
            list.RemoveAll(o => o.Period.StartTime.UTC.ToLocalTime().Date != localDay);
            return list;
        }

        /// <summary>A deep copy with the same parent, not inserted into the parent's children.</summary>
        public Event Copy()
        {
            Event copy = (Event)CloneDetached(Parent);
            copy.Parent = Parent;
            return copy;
        }

        internal override bool AllDay
        {
            get { return IsAllDay || base.AllDay; }
        }

        internal override TimeSpan InstanceLength
        {
            get
            {
                if (DTStart != null && DTEnd != null)
                {
                    return DTEnd - DTStart;
                }
                if (duration.HasValue)
                {
                    return duration.Value;
                }
                return AllDay ? TimeSpan.FromDays(1) : TimeSpan.Zero;
            }
        }

        internal override iCalDateTime InstanceEnd(iCalDateTime start)
        {
            if (DTEnd != null && DTStart != null && DTEnd.IsUniversalTime == DTStart.IsUniversalTime
                && TimeZoneResolver.SameZone(DTEnd.TZID, DTStart.TZID))
            {
                return DTEnd.WithValue(start.Value + InstanceLength);
            }
            return base.InstanceEnd(start);
        }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "DTEND":
                    DTEnd = DateTimeText.Read(line, ctx);
                    return true;
                case "DURATION":
                    duration = DateTimeText.ParseDuration(line.Value);
                    return true;
                case "LOCATION":
                    Location = TextEscaping.Unescape(line.Value);
                    return true;
                case "STATUS":
                    EventStatus status;
                    if (Enum.TryParse(line.Value.Trim(), true, out status) && status != EventStatus.None)
                    {
                        Status = status;
                        return true;
                    }
                    return false;
            }
            return base.ReadProperty(line, ctx);
        }

        /// <summary>All-day comes from a DATE start; DURATION becomes DTEND.</summary>
        internal override void EndParse(string componentText)
        {
            base.EndParse(componentText);
            IsAllDay = DTStart != null && !DTStart.HasTime;
            if (DTStart != null && DTEnd == null)
            {
                DTEnd = DTStart.WithValue(DTStart.Value + InstanceLength);
                duration = null;
            }
        }

        internal override void WriteOwn(LineWriter w)
        {
            if (DTEnd != null)
            {
                DateTimeText.Write(w, "DTEND", DTEnd, AllDay);
            }
            else if (duration.HasValue)
            {
                w.Write("DURATION", "", DateTimeText.FormatDuration(duration.Value));
            }
            if (Location != null && Location.Value != null)
            {
                w.Write("LOCATION", "", TextEscaping.Escape(Location.Value));
            }
            if (Status != EventStatus.None)
            {
                w.Write("STATUS", "", Status.ToString().ToUpperInvariant());
            }
        }
    }
}
