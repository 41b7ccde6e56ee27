// Stands in for the DDay.iCal library: the iCalendar DATE / DATE-TIME value.
using System;
using DDay.iCal.Components;
using DDay.iCal.Internal;

namespace DDay.iCal.DataTypes
{
    /// <summary>
    /// A DATE or DATE-TIME value. <see cref="Value"/> is the wall clock in its own frame: UTC when
    /// <see cref="IsUniversalTime"/>, the zone named by <see cref="TZID"/>, or else floating
    /// (taken as the machine's local time).
    /// </summary>
    public class iCalDateTime : IComparable<iCalDateTime>
    {
        /// <summary>The VTIMEZONE the TZID was resolved to when the text was read.</summary>
        internal iCalTimeZone Zone;

        /// <summary>A floating date-time at <see cref="DateTime.MinValue"/>.</summary>
        public iCalDateTime()
        {
            Value = DateTime.MinValue;
            HasTime = true;
        }

        /// <summary>Takes the value as is; UTC when its Kind is Utc, otherwise floating.</summary>
        public iCalDateTime(DateTime value)
        {
            Value = value;
            IsUniversalTime = value.Kind == DateTimeKind.Utc;
            HasTime = true;
        }

        /// <summary>Parses iCalendar text: "yyyyMMdd", "yyyyMMddTHHmmss" or "yyyyMMddTHHmmssZ".</summary>
        public iCalDateTime(string icalText)
        {
            DateTime value;
            bool utc;
            bool hasTime;
            DateTimeText.Parse(icalText, out value, out utc, out hasTime);
            Value = value;
            IsUniversalTime = utc;
            HasTime = hasTime;
        }

        /// <summary>The wall-clock value in this value's own frame.</summary>
        public DateTime Value { get; set; }

        /// <summary>True when the value is in UTC (written with 'Z').</summary>
        public bool IsUniversalTime { get; set; }

        /// <summary>False for a DATE value.</summary>
        public bool HasTime { get; set; }

        /// <summary>The time zone of the value, or null for UTC and floating values.</summary>
        public TZID TZID { get; set; }

        /// <summary>The instant as a UTC <see cref="DateTime"/> (Kind Utc).</summary>
        public DateTime UTC
        {
            get { return TimeZoneResolver.ToUtc(Value, IsUniversalTime, TZID, Zone); }
        }

        /// <summary>The date part of <see cref="Value"/>.</summary>
        public DateTime Date
        {
            get { return Value.Date; }
        }

        /// <summary>The time of day of <see cref="Value"/>.</summary>
        public TimeSpan TimeOfDay
        {
            get { return Value.TimeOfDay; }
        }

        /// <summary>The month of <see cref="Value"/>.</summary>
        public int Month
        {
            get { return Value.Month; }
        }

        /// <summary>The day of <see cref="Value"/>.</summary>
        public int Day
        {
            get { return Value.Day; }
        }

        /// <summary>The minute of <see cref="Value"/>.</summary>
        public int Minute
        {
            get { return Value.Minute; }
        }

        /// <summary>A new value, minutes later, in the same frame.</summary>
        public iCalDateTime AddMinutes(double n)
        {
            return WithValue(Value.AddMinutes(n));
        }

        /// <summary>A new value, hours later, in the same frame.</summary>
        public iCalDateTime AddHours(double n)
        {
            return WithValue(Value.AddHours(n));
        }

        /// <summary>A new value, days later, in the same frame.</summary>
        public iCalDateTime AddDays(double n)
        {
            return WithValue(Value.AddDays(n));
        }

        /// <summary>A new value, months later, in the same frame.</summary>
        public iCalDateTime AddMonths(int n)
        {
            return WithValue(Value.AddMonths(n));
        }

        /// <summary>A copy of this value's frame (UTC flag, zone, DATE flag) holding another value.</summary>
        internal iCalDateTime WithValue(DateTime value)
        {
            iCalDateTime dt = new iCalDateTime();
            dt.Value = value;
            dt.IsUniversalTime = IsUniversalTime;
            dt.HasTime = HasTime;
            dt.TZID = TZID;
            dt.Zone = Zone;
            return dt;
        }

        /// <summary>The value in the current culture, readable by <see cref="DateTime.Parse(string)"/>.</summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>Formats <see cref="Value"/>.</summary>
        public string ToString(string format)
        {
            return Value.ToString(format);
        }

        /// <summary>Formats <see cref="Value"/>.</summary>
        public string ToString(string format, IFormatProvider provider)
        {
            return Value.ToString(format, provider);
        }

        /// <summary>Compares instants.</summary>
        public int CompareTo(iCalDateTime other)
        {
            if (ReferenceEquals(other, null))
            {
                return 1;
            }
            return UTC.CompareTo(other.UTC);
        }

        /// <summary>Equal when both name the same instant.</summary>
        public override bool Equals(object obj)
        {
            iCalDateTime other = obj as iCalDateTime;
            return !ReferenceEquals(other, null) && UTC == other.UTC;
        }

        /// <summary>Hash of the instant.</summary>
        public override int GetHashCode()
        {
            return UTC.GetHashCode();
        }

        /// <summary>Wraps a <see cref="DateTime"/>; UTC when its Kind is Utc, otherwise floating.</summary>
        public static implicit operator iCalDateTime(DateTime value)
        {
            return new iCalDateTime(value);
        }

        /// <summary>Null-safe instant equality.</summary>
        public static bool operator ==(iCalDateTime a, iCalDateTime b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, null) && ReferenceEquals(b, null);
            }
            return a.UTC == b.UTC;
        }

        /// <summary>Null-safe instant inequality.</summary>
        public static bool operator !=(iCalDateTime a, iCalDateTime b)
        {
            return !(a == b);
        }

        /// <summary>Instant order.</summary>
        public static bool operator <(iCalDateTime a, iCalDateTime b)
        {
            return a.UTC < b.UTC;
        }

        /// <summary>Instant order.</summary>
        public static bool operator >(iCalDateTime a, iCalDateTime b)
        {
            return a.UTC > b.UTC;
        }

        /// <summary>Instant order.</summary>
        public static bool operator <=(iCalDateTime a, iCalDateTime b)
        {
            return a.UTC <= b.UTC;
        }

        /// <summary>Instant order.</summary>
        public static bool operator >=(iCalDateTime a, iCalDateTime b)
        {
            return a.UTC >= b.UTC;
        }

        /// <summary>
        /// The time between two values: the wall-clock difference when both are in the same
        /// frame (so all-day spans stay whole days across DST), else the difference of instants.
        /// </summary>
        public static TimeSpan operator -(iCalDateTime a, iCalDateTime b)
        {
            if (a.IsUniversalTime == b.IsUniversalTime && TimeZoneResolver.SameZone(a.TZID, b.TZID))
            {
                return a.Value - b.Value;
            }
            return a.UTC - b.UTC;
        }

        /// <summary>A new value later by the span, in the same frame.</summary>
        public static iCalDateTime operator +(iCalDateTime a, TimeSpan b)
        {
            return a.WithValue(a.Value + b);
        }
    }
}
