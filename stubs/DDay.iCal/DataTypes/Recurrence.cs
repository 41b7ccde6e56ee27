// Stands in for the DDay.iCal library: RRULE patterns, BYDAY entries and EXDATE/RDATE lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DDay.iCal.Internal;

namespace DDay.iCal.DataTypes
{
    /// <summary>One BYDAY entry: a weekday with an optional ordinal (0 means none).</summary>
    public class DaySpecifier
    {
        /// <summary>Sunday, no ordinal.</summary>
        public DaySpecifier()
        {
        }

        /// <summary>A weekday without ordinal.</summary>
        public DaySpecifier(DayOfWeek day)
        {
            DayOfWeek = day;
        }

        /// <summary>A weekday with an ordinal (e.g. 2 = second, -1 = last).</summary>
        public DaySpecifier(DayOfWeek day, int num)
        {
            DayOfWeek = day;
            Num = num;
        }

        /// <summary>The weekday.</summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>The ordinal; 0 when there is none.</summary>
        public int Num { get; set; }
    }

    /// <summary>An RRULE.</summary>
    public class RecurrencePattern
    {
        internal const string CountAndUntil = "Both COUNT and UNTIL cannot be supplied together; they are mutually exclusive.";

        /// <summary>A pattern with INTERVAL 1, WKST Monday and empty lists.</summary>
        public RecurrencePattern()
        {
            Interval = 1;
            Wkst = DayOfWeek.Monday;
            ByDay = new List<DaySpecifier>();
            ByMonth = new List<int>();
            ByMonthDay = new List<int>();
        }

        /// <summary>FREQ.</summary>
        public FrequencyType Frequency { get; set; }

        /// <summary>INTERVAL.</summary>
        public int Interval { get; set; }

        /// <summary>UNTIL (inclusive), or null.</summary>
        public iCalDateTime Until { get; set; }

        /// <summary>WKST.</summary>
        public DayOfWeek Wkst { get; set; }

        /// <summary>BYDAY.</summary>
        public List<DaySpecifier> ByDay { get; set; }

        /// <summary>BYMONTH.</summary>
        public List<int> ByMonth { get; set; }

        /// <summary>BYMONTHDAY.</summary>
        public List<int> ByMonthDay { get; set; }

        internal int Count;
        internal bool WkstGiven;
        internal List<int> BySetPos = new List<int>();
        internal List<int> ByHour = new List<int>();
        internal List<int> ByMinute = new List<int>();
        internal List<int> BySecond = new List<int>();
        internal List<int> ByYearDay = new List<int>();
        internal List<string> Extra = new List<string>();

        private static readonly string[] DayNames = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        /// <summary>Parses the value of an RRULE line.</summary>
        internal static RecurrencePattern Parse(string text)
        {
            RecurrencePattern rp = new RecurrencePattern();
            foreach (string part in text.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string name = part.Substring(0, eq).Trim().ToUpperInvariant();
                string value = part.Substring(eq + 1).Trim();
                switch (name)
                {
                    case "FREQ":
                        rp.Frequency = (FrequencyType)Enum.Parse(typeof(FrequencyType), value, true);
                        break;
                    case "INTERVAL":
                        rp.Interval = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "COUNT":
                        rp.Count = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "UNTIL":
                        rp.Until = new iCalDateTime(value);
                        break;
                    case "WKST":
                        rp.Wkst = ParseDay(value);
                        rp.WkstGiven = true;
                        break;
                    case "BYDAY":
                        foreach (string d in value.Split(','))
                        {
                            string t = d.Trim();
                            int num = t.Length > 2 ? int.Parse(t.Substring(0, t.Length - 2), CultureInfo.InvariantCulture) : 0;
                            rp.ByDay.Add(new DaySpecifier(ParseDay(t.Substring(t.Length - 2)), num));
                        }
                        break;
                    case "BYMONTH":
                        rp.ByMonth.AddRange(ParseInts(value));
                        break;
                    case "BYMONTHDAY":
                        rp.ByMonthDay.AddRange(ParseInts(value));
                        break;
                    case "BYSETPOS":
                        rp.BySetPos.AddRange(ParseInts(value));
                        break;
                    case "BYHOUR":
                        rp.ByHour.AddRange(ParseInts(value));
                        break;
                    case "BYMINUTE":
                        rp.ByMinute.AddRange(ParseInts(value));
                        break;
                    case "BYSECOND":
                        rp.BySecond.AddRange(ParseInts(value));
                        break;
                    case "BYYEARDAY":
                        rp.ByYearDay.AddRange(ParseInts(value));
                        break;
                    default:
                        rp.Extra.Add(part.Trim());
                        break;
                }
            }
            if (rp.Count > 0 && rp.Until != null)
            {
                throw new ArgumentException(CountAndUntil);
            }
            return rp;
        }

        /// <summary>The value text of the RRULE line; UNTIL goes out as a DATE for all-day events.</summary>
        internal string ToText(bool allDay)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("FREQ=").Append(Frequency.ToString().ToUpperInvariant());
            if (Until != null)
            {
                sb.Append(";UNTIL=").Append(DateTimeText.FormatUntil(Until, allDay));
            }
            if (Count > 0)
            {
                sb.Append(";COUNT=").Append(Count.ToString(CultureInfo.InvariantCulture));
            }
            if (Interval != 1)
            {
                sb.Append(";INTERVAL=").Append(Interval.ToString(CultureInfo.InvariantCulture));
            }
            AppendList(sb, "BYSECOND", BySecond);
            AppendList(sb, "BYMINUTE", ByMinute);
            AppendList(sb, "BYHOUR", ByHour);
            if (ByDay != null && ByDay.Count > 0)
            {
                List<string> days = new List<string>();
                foreach (DaySpecifier d in ByDay)
                {
                    days.Add((d.Num != 0 ? d.Num.ToString(CultureInfo.InvariantCulture) : "") + DayNames[(int)d.DayOfWeek]);
                }
                sb.Append(";BYDAY=").Append(string.Join(",", days.ToArray()));
            }
            AppendList(sb, "BYMONTHDAY", ByMonthDay);
            AppendList(sb, "BYYEARDAY", ByYearDay);
            AppendList(sb, "BYMONTH", ByMonth);
            AppendList(sb, "BYSETPOS", BySetPos);
            if (WkstGiven || Wkst != DayOfWeek.Monday)
            {
                sb.Append(";WKST=").Append(DayNames[(int)Wkst]);
            }
            foreach (string extra in Extra)
            {
                sb.Append(';').Append(extra);
            }
            return sb.ToString();
        }

        private static void AppendList(StringBuilder sb, string name, List<int> list)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            sb.Append(';').Append(name).Append('=');
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append(i > 0 ? "," : "").Append(list[i].ToString(CultureInfo.InvariantCulture));
            }
        }

        private static List<int> ParseInts(string value)
        {
            List<int> list = new List<int>();
            foreach (string s in value.Split(','))
            {
                list.Add(int.Parse(s.Trim(), CultureInfo.InvariantCulture));
            }
            return list;
        }

        private static DayOfWeek ParseDay(string s)
        {
            int i = Array.IndexOf(DayNames, s.Trim().ToUpperInvariant());
            if (i < 0)
            {
                throw new FormatException("Invalid weekday: " + s);
            }
            return (DayOfWeek)i;
        }
    }

    /// <summary>The serialized form of a property value.</summary>
    public class ContentLine
    {
        internal ContentLine(string value)
        {
            Value = value;
        }

        /// <summary>The value text after the colon.</summary>
        public string Value { get; private set; }
    }

    /// <summary>The values of one EXDATE (or RDATE) line.</summary>
    public class RecurrenceDates
    {
        private readonly List<Period> periods = new List<Period>();

        /// <summary>An empty list.</summary>
        public RecurrenceDates()
        {
        }

        /// <summary>Appends a date or date-time.</summary>
        public void Add(iCalDateTime dt)
        {
            Period p = new Period();
            p.StartTime = dt;
            periods.Add(p);
        }

        /// <summary>The values; each period's <see cref="Period.StartTime"/> is the date-time.</summary>
        public List<Period> Periods
        {
            get { return periods; }
        }

        /// <summary>The value text of the line: the values joined with ",".</summary>
        public ContentLine ContentLine
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (Period p in periods)
                {
                    parts.Add(DateTimeText.FormatValue(p.StartTime, false)
                        + (p.EndTime != null ? "/" + DateTimeText.FormatValue(p.EndTime, false) : ""));
                }
                return new ContentLine(string.Join(",", parts.ToArray()));
            }
        }
    }
}
