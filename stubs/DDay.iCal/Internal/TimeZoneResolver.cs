// Stands in for the DDay.iCal library: converting zoned and floating times to UTC.
using System;
using System.Collections.Concurrent;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Internal
{
    internal static class TimeZoneResolver
    {
        /// <summary>System zones looked up by TZID (null when the machine does not know it).</summary>
        private static readonly ConcurrentDictionary<string, TimeZoneInfo> SystemZones =
            new ConcurrentDictionary<string, TimeZoneInfo>();

        public static bool SameZone(TZID a, TZID b)
        {
            string ida = a == null ? null : a.ID;
            string idb = b == null ? null : b.ID;
            return ida == idb;
        }

        /// <summary>
        /// The UTC instant of a wall-clock value: UTC as is; a TZID through its VTIMEZONE, else
        /// the system zone of that name; anything else as the machine's local time.
        /// </summary>
        public static DateTime ToUtc(DateTime value, bool utc, TZID tzid, iCalTimeZone zone)
        {
            if (utc)
            {
                return DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
            if (tzid != null && !string.IsNullOrEmpty(tzid.ID))
            {
                if (zone != null && zone.TimeZoneInfos != null && zone.TimeZoneInfos.Count > 0)
                {
                    return Clamp(value, -GetOffset(zone, value));
                }
                TimeZoneInfo system = FindSystemZone(tzid.ID);
                if (system != null)
                {
                    return Clamp(value, -system.GetUtcOffset(DateTime.SpecifyKind(value, DateTimeKind.Unspecified)));
                }
            }
            return DateTime.SpecifyKind(value, DateTimeKind.Local).ToUniversalTime();
        }

        private static DateTime Clamp(DateTime value, TimeSpan shift)
        {
            long ticks = value.Ticks + shift.Ticks;
            ticks = Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, ticks));
            return new DateTime(ticks, DateTimeKind.Utc);
        }

        private static TimeZoneInfo FindSystemZone(string id)
        {
            return SystemZones.GetOrAdd(id, key =>
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(key);
                }
                catch (Exception)
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// The offset from UTC of a VTIMEZONE at a wall-clock time: TZOFFSETTO of the observance
        /// (STANDARD or DAYLIGHT) with the latest onset at or before it.
        /// </summary>
        public static TimeSpan GetOffset(iCalTimeZone zone, DateTime wall)
        {
            wall = DateTime.SpecifyKind(wall, DateTimeKind.Unspecified);
            TimeSpan? best = null;
            DateTime bestOnset = DateTime.MinValue;
            DateTime earliest = DateTime.MaxValue;
            TimeSpan earliestFrom = TimeSpan.Zero;
            foreach (iCalTimeZoneInfo info in zone.TimeZoneInfos)
            {
                if (info.DTStart == null || info.TZOffsetTo == null)
                {
                    continue;
                }
                DateTime start = DateTime.SpecifyKind(info.DTStart.Value, DateTimeKind.Unspecified);
                if (start < earliest)
                {
                    earliest = start;
                    earliestFrom = info.TZOffsetFrom != null ? info.TZOffsetFrom.Offset : info.TZOffsetTo.Offset;
                }
                DateTime onset;
                if (LatestOnset(info, start, wall, out onset) && (best == null || onset > bestOnset))
                {
                    bestOnset = onset;
                    best = info.TZOffsetTo.Offset;
                }
            }
            return best ?? earliestFrom;
        }

        private static bool LatestOnset(iCalTimeZoneInfo info, DateTime start, DateTime wall, out DateTime onset)
        {
            onset = DateTime.MinValue;
            bool found = false;
            if (start <= wall)
            {
                onset = start;
                found = true;
            }
            if (info.RRule != null)
            {
                foreach (RecurrencePattern rp in info.RRule)
                {
                    if (rp == null)
                    {
                        continue;
                    }
                    DateTime seed = start;
                    // A yearly rule with BYMONTH gives the same onsets each year, so evaluation
                    // can begin shortly before the year asked for.
                    if (rp.Frequency == FrequencyType.Yearly && rp.Interval <= 1 && rp.Count == 0
                        && rp.ByMonth.Count > 0 && wall.Year - 1 > start.Year)
                    {
                        seed = new DateTime(wall.Year - 1, 1, 1) + start.TimeOfDay;
                    }
                    Func<DateTime, bool> untilOk = UntilTest(rp.Until, false, null);
                    foreach (DateTime d in RecurrenceEvaluator.Expand(rp, seed, wall, untilOk, true))
                    {
                        if (d <= wall && d > onset)
                        {
                            onset = d;
                            found = true;
                        }
                    }
                }
            }
            ParseContext ctx = new ParseContext();
            foreach (Property p in info.Properties.Items)
            {
                if (!string.Equals(p.Name, "RDATE", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                RawLine raw = new RawLine();
                raw.Name = p.Name;
                raw.ParamText = p.ParamText;
                raw.Value = p.Value ?? "";
                foreach (Period period in DateTimeText.ReadDates(raw, ctx).Periods)
                {
                    DateTime d = DateTime.SpecifyKind(period.StartTime.Value, DateTimeKind.Unspecified);
                    if (d <= wall && d > onset)
                    {
                        onset = d;
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// A test "is this wall-clock instance within UNTIL", for instances in the frame of
        /// <paramref name="frame"/> (null: plain wall clock). DATE values compare by date.
        /// </summary>
        public static Func<DateTime, bool> UntilTest(iCalDateTime until, bool allDay, iCalDateTime frame)
        {
            if (until == null)
            {
                return d => true;
            }
            if (!until.HasTime || allDay)
            {
                DateTime last = until.HasTime && until.IsUniversalTime ? until.UTC.ToLocalTime().Date : until.Value.Date;
                return d => d.Date <= last;
            }
            if (frame == null)
            {
                DateTime limit = until.Value;
                return d => d <= limit;
            }
            DateTime utcLimit = until.UTC;
            return d => ToUtc(d, frame.IsUniversalTime, frame.TZID, frame.Zone) <= utcLimit;
        }
    }
}
