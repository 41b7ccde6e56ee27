// Stands in for the DDay.iCal library: reading and writing DATE, DATE-TIME and DURATION text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Internal
{
    /// <summary>Collects zoned values read from one text so their TZIDs can be resolved at the end.</summary>
    internal sealed class ParseContext
    {
        public readonly List<iCalDateTime> Zoned = new List<iCalDateTime>();

        /// <summary>Points every zoned value at the first VTIMEZONE with its TZID in the given calendars.</summary>
        public void Resolve(params global::DDay.iCal.iCalendar[] calendars)
        {
            foreach (iCalDateTime dt in Zoned)
            {
                foreach (global::DDay.iCal.iCalendar cal in calendars)
                {
                    if (cal == null || dt.Zone != null)
                    {
                        continue;
                    }
                    foreach (global::DDay.iCal.Components.iCalTimeZone tz in cal.TimeZones)
                    {
                        if (tz.TZID != null && tz.TZID.ID == dt.TZID.ID)
                        {
                            dt.Zone = tz;
                            break;
                        }
                    }
                }
            }
        }
    }

    internal static class DateTimeText
    {
        /// <summary>Parses "yyyyMMdd" or "yyyyMMddTHHmmss[Z]"; throws on anything else.</summary>
        public static void Parse(string text, out DateTime value, out bool utc, out bool hasTime)
        {
            string s = text.Trim();
            utc = s.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            if (utc)
            {
                s = s.Substring(0, s.Length - 1);
            }
            hasTime = s.Length > 8;
            if ((s.Length != 8 && s.Length != 15) || (hasTime && s[8] != 'T' && s[8] != 't'))
            {
                throw new FormatException("Invalid date-time: " + text);
            }
            int year = Digits(s, 0, 4);
            int month = Digits(s, 4, 2);
            int day = Digits(s, 6, 2);
            value = new DateTime(year, month, day);
            if (hasTime)
            {
                int hour = Digits(s, 9, 2);
                int minute = Digits(s, 11, 2);
                int second = Digits(s, 13, 2);
                value = new DateTime(year, month, day, hour, minute, second == 60 ? 59 : second,
                    utc ? DateTimeKind.Utc : DateTimeKind.Unspecified);
            }
        }

        private static int Digits(string s, int start, int length)
        {
            int n = 0;
            for (int i = start; i < start + length; i++)
            {
                if (s[i] < '0' || s[i] > '9')
                {
                    throw new FormatException("Invalid date-time: " + s);
                }
                n = n * 10 + (s[i] - '0');
            }
            return n;
        }

        /// <summary>The value text: "yyyyMMdd" for dates, else "yyyyMMddTHHmmss" plus "Z" for UTC.</summary>
        public static string FormatValue(iCalDateTime dt, bool asDate)
        {
            if (asDate || !dt.HasTime)
            {
                return dt.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }
            return dt.Value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture) + (dt.IsUniversalTime ? "Z" : "");
        }

        /// <summary>UNTIL text: a DATE for all-day rules, UTC for zoned values, else as stored.</summary>
        public static string FormatUntil(iCalDateTime until, bool allDay)
        {
            if (allDay || !until.HasTime)
            {
                return until.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }
            if (until.TZID != null && !until.IsUniversalTime)
            {
                return until.UTC.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture) + "Z";
            }
            return FormatValue(until, false);
        }

        /// <summary>Reads a DATE or DATE-TIME property value with its VALUE and TZID parameters.</summary>
        public static iCalDateTime Read(RawLine line, ParseContext ctx)
        {
            return Read(line.Value, line.GetParam("VALUE"), line.GetParam("TZID"), ctx);
        }

        public static iCalDateTime Read(string text, string valueType, string tzid, ParseContext ctx)
        {
            iCalDateTime dt = new iCalDateTime(text);
            if (string.Equals(valueType, "DATE", StringComparison.OrdinalIgnoreCase))
            {
                dt.HasTime = false;
            }
            if (!string.IsNullOrEmpty(tzid) && !dt.IsUniversalTime && dt.HasTime)
            {
                dt.TZID = new TZID(tzid);
                ctx.Zoned.Add(dt);
            }
            return dt;
        }

        /// <summary>The parameter text for a value: ";VALUE=DATE", ";TZID=..." or nothing.</summary>
        public static string Params(iCalDateTime dt, bool asDate)
        {
            if (asDate || !dt.HasTime)
            {
                return ";VALUE=DATE";
            }
            if (dt.TZID != null && !dt.IsUniversalTime && !string.IsNullOrEmpty(dt.TZID.ID))
            {
                string id = dt.TZID.ID;
                if (id.IndexOfAny(new[] { ':', ';', ',' }) >= 0)
                {
                    id = "\"" + id + "\"";
                }
                return ";TZID=" + id;
            }
            return "";
        }

        /// <summary>Writes NAME[;params]:value for a date-time, or nothing when it is null.</summary>
        public static void Write(LineWriter w, string name, iCalDateTime dt, bool asDate)
        {
            if (dt != null)
            {
                w.Write(name, Params(dt, asDate), FormatValue(dt, asDate));
            }
        }

        /// <summary>Writes EXDATE/RDATE lines, one per run of values that share a frame.</summary>
        public static void WriteDates(LineWriter w, string name, RecurrenceDates dates)
        {
            List<Period> run = new List<Period>();
            string runParams = null;
            foreach (Period p in dates.Periods)
            {
                if (p == null || p.StartTime == null)
                {
                    continue;
                }
                string prm = Params(p.StartTime, false);
                if (p.EndTime != null)
                {
                    prm += ";VALUE=PERIOD";
                }
                if (runParams != null && prm != runParams)
                {
                    WriteRun(w, name, runParams, run);
                    run.Clear();
                }
                runParams = prm;
                run.Add(p);
            }
            if (run.Count > 0)
            {
                WriteRun(w, name, runParams, run);
            }
        }

        private static void WriteRun(LineWriter w, string name, string prm, List<Period> run)
        {
            RecurrenceDates rd = new RecurrenceDates();
            rd.Periods.AddRange(run);
            w.Write(name, prm, rd.ContentLine.Value);
        }

        /// <summary>Reads the comma list of an EXDATE/RDATE line.</summary>
        public static RecurrenceDates ReadDates(RawLine line, ParseContext ctx)
        {
            RecurrenceDates rd = new RecurrenceDates();
            string valueType = line.GetParam("VALUE");
            string tzid = line.GetParam("TZID");
            foreach (string item in line.Value.Split(','))
            {
                string s = item.Trim();
                if (s.Length == 0)
                {
                    continue;
                }
                Period p = new Period();
                int slash = s.IndexOf('/');
                if (slash > 0)
                {
                    p.StartTime = Read(s.Substring(0, slash), null, tzid, ctx);
                    string rest = s.Substring(slash + 1);
                    p.EndTime = rest.StartsWith("P") || rest.StartsWith("+P") || rest.StartsWith("-P")
                        ? p.StartTime + ParseDuration(rest)
                        : Read(rest, null, tzid, ctx);
                }
                else
                {
                    p.StartTime = Read(s, valueType, tzid, ctx);
                }
                rd.Periods.Add(p);
            }
            return rd;
        }

        /// <summary>Parses "[+-]P[nW][nD][T[nH][nM][nS]]".</summary>
        public static TimeSpan ParseDuration(string text)
        {
            string s = text.Trim().ToUpperInvariant();
            bool negative = s.StartsWith("-");
            s = s.TrimStart('+', '-');
            if (!s.StartsWith("P"))
            {
                throw new FormatException("Invalid duration: " + text);
            }
            TimeSpan result = TimeSpan.Zero;
            bool inTime = false;
            int number = 0;
            bool haveNumber = false;
            for (int i = 1; i < s.Length; i++)
            {
                char c = s[i];
                if (c >= '0' && c <= '9')
                {
                    number = number * 10 + (c - '0');
                    haveNumber = true;
                    continue;
                }
                if (c == 'T')
                {
                    inTime = true;
                    continue;
                }
                if (!haveNumber)
                {
                    throw new FormatException("Invalid duration: " + text);
                }
                switch (c)
                {
                    case 'W': result += TimeSpan.FromDays(7 * number); break;
                    case 'D': result += TimeSpan.FromDays(number); break;
                    case 'H': result += TimeSpan.FromHours(number); break;
                    case 'M': result += inTime ? TimeSpan.FromMinutes(number) : TimeSpan.FromDays(30 * number); break;
                    case 'S': result += TimeSpan.FromSeconds(number); break;
                    default: throw new FormatException("Invalid duration: " + text);
                }
                number = 0;
                haveNumber = false;
            }
            return negative ? result.Negate() : result;
        }

        /// <summary>Writes a span as "-P1W", "P1D", "-PT1H30M" or "PT0S".</summary>
        public static string FormatDuration(TimeSpan ts)
        {
            if (ts == TimeSpan.Zero)
            {
                return "PT0S";
            }
            StringBuilder sb = new StringBuilder();
            if (ts < TimeSpan.Zero)
            {
                sb.Append('-');
                ts = ts.Negate();
            }
            sb.Append('P');
            TimeSpan time = new TimeSpan(0, ts.Hours, ts.Minutes, ts.Seconds);
            if (ts.Days > 0 && ts.Days % 7 == 0 && time == TimeSpan.Zero)
            {
                return sb.Append(ts.Days / 7).Append('W').ToString();
            }
            if (ts.Days > 0)
            {
                sb.Append(ts.Days).Append('D');
            }
            if (time != TimeSpan.Zero)
            {
                sb.Append('T');
                if (time.Hours > 0)
                {
                    sb.Append(time.Hours).Append('H');
                }
                if (time.Minutes > 0)
                {
                    sb.Append(time.Minutes).Append('M');
                }
                if (time.Seconds > 0)
                {
                    sb.Append(time.Seconds).Append('S');
                }
            }
            return sb.ToString();
        }
    }
}
