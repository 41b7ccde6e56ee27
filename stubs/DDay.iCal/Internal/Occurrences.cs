// Stands in for the DDay.iCal library: the instances of events and to-dos in a range.
using System;
using System.Collections.Generic;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Internal
{
    internal static class Occurrences
    {
        /// <summary>The RECURRENCE-IDs of the components that override instances of this master.</summary>
        public static List<iCalDateTime> OverridesOf(RecurringComponent master)
        {
            List<iCalDateTime> ids = new List<iCalDateTime>();
            global::DDay.iCal.iCalendar cal = master.iCalendar;
            if (cal == null || master.Recurrence_ID != null || master.UID == null)
            {
                return ids;
            }
            foreach (iCalObject child in cal.Children)
            {
                RecurringComponent rc = child as RecurringComponent;
                if (rc != null && rc.Recurrence_ID != null && rc.UID != null && rc.UID.Value == master.UID.Value
                    && rc.GetType() == master.GetType())
                {
                    ids.Add(rc.Recurrence_ID);
                }
            }
            return ids;
        }

        /// <summary>
        /// The instances of <paramref name="c"/> that overlap [from, to] (UTC, both inclusive):
        /// DTSTART, RRULE and RDATE instances, less EXDATEs and overridden instances, sorted.
        /// </summary>
        public static List<Occurrence> Evaluate(RecurringComponent c, DateTime fromUtc, DateTime toUtc, List<iCalDateTime> overridden)
        {
            List<Occurrence> list = new List<Occurrence>();
            iCalDateTime start = c.DTStart;
            if (start == null)
            {
                return list;
            }
            bool allDay = c.AllDay;
            DateTime seed = DateTime.SpecifyKind(start.Value, DateTimeKind.Unspecified);
            DateTime windowEnd = toUtc < DateTime.MaxValue.AddDays(-1)
                ? DateTime.SpecifyKind(toUtc, DateTimeKind.Unspecified).AddDays(1) : DateTime.MaxValue;
            List<DateTime> walls = new List<DateTime>();
            walls.Add(seed);
            if (c.RRule != null)
            {
                foreach (RecurrencePattern rp in c.RRule)
                {
                    if (rp != null)
                    {
                        Func<DateTime, bool> untilOk = TimeZoneResolver.UntilTest(rp.Until, allDay, start);
                        walls.AddRange(RecurrenceEvaluator.Expand(rp, seed, windowEnd, untilOk, false));
                    }
                }
            }
            walls.AddRange(RDates(c, start));
            walls.Sort();

            List<iCalDateTime> excluded = new List<iCalDateTime>(overridden);
            if (c.ExDate != null)
            {
                foreach (RecurrenceDates rd in c.ExDate)
                {
                    if (rd != null)
                    {
                        foreach (Period p in rd.Periods)
                        {
                            if (p != null && p.StartTime != null)
                            {
                                excluded.Add(p.StartTime);
                            }
                        }
                    }
                }
            }

            TimeSpan length = c.InstanceLength;
            DateTime earliestWall = fromUtc.Ticks > TimeSpan.FromDays(2).Ticks + Math.Abs(length.Ticks)
                ? DateTime.SpecifyKind(fromUtc, DateTimeKind.Unspecified).AddDays(-2) - (length > TimeSpan.Zero ? length : TimeSpan.Zero)
                : DateTime.MinValue;
            DateTime previous = DateTime.MinValue;
            bool first = true;
            foreach (DateTime wall in walls)
            {
                if (!first && wall == previous)
                {
                    continue;
                }
                first = false;
                previous = wall;
                if (wall < earliestWall)
                {
                    continue;
                }
                iCalDateTime instanceStart = start.WithValue(DateTime.SpecifyKind(wall, start.Value.Kind));
                if (IsExcluded(instanceStart, allDay, excluded))
                {
                    continue;
                }
                iCalDateTime instanceEnd = c.InstanceEnd(instanceStart);
                DateTime s = instanceStart.UTC;
                DateTime e = instanceEnd.UTC;
                if (s > toUtc)
                {
                    break;
                }
                if (s <= toUtc && (e >= fromUtc || s >= fromUtc))
                {
                    Occurrence o = new Occurrence();
                    o.Component = c;
                    o.Period = new Period();
                    o.Period.StartTime = instanceStart;
                    o.Period.EndTime = instanceEnd;
                    list.Add(o);
                }
            }
            return list;
        }

        private static bool IsExcluded(iCalDateTime instance, bool allDay, List<iCalDateTime> excluded)
        {
            DateTime utc = instance.UTC;
            DateTime localDate = utc.ToLocalTime().Date;
            foreach (iCalDateTime ex in excluded)
            {
                if (allDay || !ex.HasTime)
                {
                    if (ex.UTC.ToLocalTime().Date == localDate)
                    {
                        return true;
                    }
                }
                else if (ex.UTC == utc)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>RDATE values (kept raw on the component) as wall-clock values of DTSTART's frame.</summary>
        private static List<DateTime> RDates(RecurringComponent c, iCalDateTime start)
        {
            List<DateTime> list = new List<DateTime>();
            ParseContext ctx = new ParseContext();
            foreach (Property p in c.Properties.Items)
            {
                if (!string.Equals(p.Name, "RDATE", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                RawLine raw = new RawLine();
                raw.Name = p.Name;
                raw.ParamText = p.ParamText;
                raw.Value = p.Value ?? "";
                RecurrenceDates rd = DateTimeText.ReadDates(raw, ctx);
                ctx.Resolve(c.iCalendar);
                foreach (Period period in rd.Periods)
                {
                    iCalDateTime dt = period.StartTime;
                    bool sameFrame = dt.IsUniversalTime == start.IsUniversalTime && TimeZoneResolver.SameZone(dt.TZID, start.TZID);
                    DateTime wall = sameFrame ? dt.Value
                        : (start.IsUniversalTime ? dt.UTC : (start.TZID == null ? dt.UTC.ToLocalTime() : dt.Value));
                    list.Add(DateTime.SpecifyKind(wall, DateTimeKind.Unspecified));
                }
            }
            return list;
        }
    }
}
