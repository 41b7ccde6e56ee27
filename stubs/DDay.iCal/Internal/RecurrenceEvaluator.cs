// Stands in for the DDay.iCal library: RRULE expansion (RFC 5545 3.3.10).
using System;
using System.Collections.Generic;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Internal
{
    internal static class RecurrenceEvaluator
    {
        private const int MaxPeriods = 200000;

        /// <summary>
        /// The wall-clock instances of a rule after <paramref name="seed"/> (DTSTART, which is
        /// always the first instance and counts for COUNT, but is not returned), up to the first
        /// instance after <paramref name="windowEnd"/>. With <paramref name="fiveIsLast"/> an
        /// ordinal 5 means "last" (the Win32 convention of time-zone rules).
        /// </summary>
        public static List<DateTime> Expand(RecurrencePattern rp, DateTime seed, DateTime windowEnd,
            Func<DateTime, bool> untilOk, bool fiveIsLast)
        {
            List<DateTime> result = new List<DateTime>();
            seed = DateTime.SpecifyKind(seed, DateTimeKind.Unspecified);
            windowEnd = DateTime.SpecifyKind(windowEnd, DateTimeKind.Unspecified);
            int interval = Math.Max(1, rp.Interval);
            int count = 1;
            DateTime weekStart = seed.Date.AddDays(-(((int)seed.DayOfWeek - (int)rp.Wkst + 7) % 7));
            for (int n = 0; n < MaxPeriods; n++)
            {
                long k = (long)n * interval;
                DateTime periodStart;
                List<DateTime> candidates;
                try
                {
                    switch (rp.Frequency)
                    {
                        case FrequencyType.Yearly:
                            periodStart = new DateTime(seed.Year, 1, 1).AddYears((int)k);
                            candidates = WithTimes(rp, seed, YearDates(rp, seed, periodStart.Year, fiveIsLast));
                            break;
                        case FrequencyType.Monthly:
                            periodStart = new DateTime(seed.Year, seed.Month, 1).AddMonths((int)k);
                            candidates = WithTimes(rp, seed, MonthDates(rp, seed, periodStart.Year, periodStart.Month, fiveIsLast, true));
                            break;
                        case FrequencyType.Weekly:
                            periodStart = weekStart.AddDays(7 * k);
                            candidates = WithTimes(rp, seed, WeekDates(rp, seed, periodStart));
                            break;
                        case FrequencyType.Daily:
                            periodStart = seed.Date.AddDays(k);
                            candidates = WithTimes(rp, seed, DayMatches(rp, periodStart) ? One(periodStart) : new List<DateTime>());
                            break;
                        case FrequencyType.Hourly:
                            periodStart = seed.AddHours(k);
                            candidates = SubDaily(rp, periodStart);
                            break;
                        case FrequencyType.Minutely:
                            periodStart = seed.AddMinutes(k);
                            candidates = SubDaily(rp, periodStart);
                            break;
                        case FrequencyType.Secondly:
                            periodStart = seed.AddSeconds(k);
                            candidates = SubDaily(rp, periodStart);
                            break;
                        default:
                            return result;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    return result;
                }
                if (periodStart > windowEnd)
                {
                    return result;
                }
                candidates.Sort();
                candidates = ApplySetPos(rp, Distinct(candidates));
                foreach (DateTime c in candidates)
                {
                    if (c <= seed)
                    {
                        continue;
                    }
                    if (!untilOk(c))
                    {
                        return result;
                    }
                    count++;
                    if (rp.Count > 0 && count > rp.Count)
                    {
                        return result;
                    }
                    result.Add(c);
                    if (c > windowEnd)
                    {
                        return result;
                    }
                }
            }
            return result;
        }

        private static List<DateTime> One(DateTime d)
        {
            List<DateTime> list = new List<DateTime>();
            list.Add(d);
            return list;
        }

        private static List<DateTime> Distinct(List<DateTime> sorted)
        {
            List<DateTime> list = new List<DateTime>();
            foreach (DateTime d in sorted)
            {
                if (list.Count == 0 || list[list.Count - 1] != d)
                {
                    list.Add(d);
                }
            }
            return list;
        }

        private static List<DateTime> ApplySetPos(RecurrencePattern rp, List<DateTime> set)
        {
            if (rp.BySetPos.Count == 0 || set.Count == 0)
            {
                return set;
            }
            List<DateTime> list = new List<DateTime>();
            foreach (int pos in rp.BySetPos)
            {
                int i = pos > 0 ? pos - 1 : set.Count + pos;
                if (i >= 0 && i < set.Count && !list.Contains(set[i]))
                {
                    list.Add(set[i]);
                }
            }
            list.Sort();
            return list;
        }

        /// <summary>Adds the times of day (BYHOUR/BYMINUTE/BYSECOND, else the seed's) to each date.</summary>
        private static List<DateTime> WithTimes(RecurrencePattern rp, DateTime seed, List<DateTime> dates)
        {
            List<int> hours = rp.ByHour.Count > 0 ? rp.ByHour : new List<int> { seed.Hour };
            List<int> minutes = rp.ByMinute.Count > 0 ? rp.ByMinute : new List<int> { seed.Minute };
            List<int> seconds = rp.BySecond.Count > 0 ? rp.BySecond : new List<int> { seed.Second };
            List<DateTime> list = new List<DateTime>();
            foreach (DateTime d in dates)
            {
                foreach (int h in hours)
                {
                    foreach (int m in minutes)
                    {
                        foreach (int s in seconds)
                        {
                            list.Add(d.Date.AddHours(h).AddMinutes(m).AddSeconds(s));
                        }
                    }
                }
            }
            return list;
        }

        private static List<DateTime> SubDaily(RecurrencePattern rp, DateTime t)
        {
            List<DateTime> list = new List<DateTime>();
            // Each BY rule here only keeps or drops the single tick of the period. With
            // FREQ=HOURLY;BYMINUTE=0,30 and a seed at minute 0, that gives one instance an hour,
            // and with a seed at minute 15 it gives none. RFC 5545, which the library follows,
            // instead expands BYMINUTE and BYSECOND for HOURLY rules and BYSECOND for MINUTELY
            // rules, which would give two instances an hour in that example.
            if (DayMatches(rp, t.Date)
                && (rp.ByHour.Count == 0 || rp.ByHour.Contains(t.Hour))
                && (rp.ByMinute.Count == 0 || rp.ByMinute.Contains(t.Minute))
                && (rp.BySecond.Count == 0 || rp.BySecond.Contains(t.Second)))
            {
                list.Add(t);
            }
            return list;
        }

        /// <summary>BYMONTH, BYMONTHDAY and BYDAY (weekday only) used as limits on one date.</summary>
        private static bool DayMatches(RecurrencePattern rp, DateTime d)
        {
            if (rp.ByMonth.Count > 0 && !rp.ByMonth.Contains(d.Month))
            {
                return false;
            }
            if (rp.ByMonthDay.Count > 0 && !MonthDayMatches(rp.ByMonthDay, d))
            {
                return false;
            }
            return WeekdayMatches(rp, d);
        }

        private static bool WeekdayMatches(RecurrencePattern rp, DateTime d)
        {
            if (rp.ByDay.Count == 0)
            {
                return true;
            }
            foreach (DaySpecifier spec in rp.ByDay)
            {
                if (spec.DayOfWeek == d.DayOfWeek)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool MonthDayMatches(List<int> monthDays, DateTime d)
        {
            int days = DateTime.DaysInMonth(d.Year, d.Month);
            foreach (int md in monthDays)
            {
                int day = md > 0 ? md : days + md + 1;
                if (day == d.Day)
                {
                    return true;
                }
            }
            return false;
        }

        private static List<DateTime> WeekDates(RecurrencePattern rp, DateTime seed, DateTime weekStart)
        {
            List<DateTime> list = new List<DateTime>();
            for (int i = 0; i < 7; i++)
            {
                DateTime d = weekStart.AddDays(i);
                bool dayOk = rp.ByDay.Count > 0 ? WeekdayMatches(rp, d) : d.DayOfWeek == seed.DayOfWeek;
                if (dayOk && (rp.ByMonth.Count == 0 || rp.ByMonth.Contains(d.Month)))
                {
                    list.Add(d);
                }
            }
            return list;
        }

        /// <summary>The dates of one month, from BYMONTHDAY, else BYDAY, else the seed's day.</summary>
        private static List<DateTime> MonthDates(RecurrencePattern rp, DateTime seed, int year, int month, bool fiveIsLast, bool limitByMonth)
        {
            List<DateTime> list = new List<DateTime>();
            if (limitByMonth && rp.ByMonth.Count > 0 && !rp.ByMonth.Contains(month))
            {
                return list;
            }
            int days = DateTime.DaysInMonth(year, month);
            if (rp.ByMonthDay.Count > 0)
            {
                foreach (int md in rp.ByMonthDay)
                {
                    int day = md > 0 ? md : days + md + 1;
                    if (day >= 1 && day <= days)
                    {
                        DateTime d = new DateTime(year, month, day);
                        if (WeekdayMatches(rp, d))
                        {
                            list.Add(d);
                        }
                    }
                }
            }
            else if (rp.ByDay.Count > 0)
            {
                foreach (DaySpecifier spec in rp.ByDay)
                {
                    list.AddRange(NthInRange(new DateTime(year, month, 1), days, spec, fiveIsLast));
                }
            }
            else if (seed.Day <= days)
            {
                list.Add(new DateTime(year, month, seed.Day));
            }
            return list;
        }

        private static List<DateTime> YearDates(RecurrencePattern rp, DateTime seed, int year, bool fiveIsLast)
        {
            List<DateTime> list = new List<DateTime>();
            DateTime jan1 = new DateTime(year, 1, 1);
            int daysInYear = DateTime.IsLeapYear(year) ? 366 : 365;
            if (rp.ByYearDay.Count > 0)
            {
                foreach (int yd in rp.ByYearDay)
                {
                    int day = yd > 0 ? yd : daysInYear + yd + 1;
                    if (day >= 1 && day <= daysInYear)
                    {
                        DateTime d = jan1.AddDays(day - 1);
                        if (DayMatches(rp, d))
                        {
                            list.Add(d);
                        }
                    }
                }
            }
            else if (rp.ByMonth.Count > 0 || rp.ByMonthDay.Count > 0)
            {
                for (int m = 1; m <= 12; m++)
                {
                    if (rp.ByMonth.Count > 0 && !rp.ByMonth.Contains(m))
                    {
                        continue;
                    }
                    if (rp.ByMonthDay.Count == 0 && rp.ByDay.Count == 0)
                    {
                        if (seed.Day <= DateTime.DaysInMonth(year, m))
                        {
                            list.Add(new DateTime(year, m, seed.Day));
                        }
                        continue;
                    }
                    list.AddRange(MonthDates(rp, seed, year, m, fiveIsLast, false));
                }
            }
            else if (rp.ByDay.Count > 0)
            {
                foreach (DaySpecifier spec in rp.ByDay)
                {
                    list.AddRange(NthInRange(jan1, daysInYear, spec, fiveIsLast));
                }
            }
            else if (seed.Day <= DateTime.DaysInMonth(year, seed.Month))
            {
                list.Add(new DateTime(year, seed.Month, seed.Day));
            }
            return list;
        }

        /// <summary>Every matching weekday in the range (ordinal 0), or the n-th / n-th from the end.</summary>
        private static List<DateTime> NthInRange(DateTime first, int length, DaySpecifier spec, bool fiveIsLast)
        {
            List<DateTime> all = new List<DateTime>();
            for (int i = 0; i < length; i++)
            {
                DateTime d = first.AddDays(i);
                if (d.DayOfWeek == spec.DayOfWeek)
                {
                    all.Add(d);
                }
            }
            int num = spec.Num;
            if (fiveIsLast && num == 5)
            {
                num = -1;
            }
            if (num == 0)
            {
                return all;
            }
            List<DateTime> list = new List<DateTime>();
            int index = num > 0 ? num - 1 : all.Count + num;
            if (index >= 0 && index < all.Count)
            {
                list.Add(all[index]);
            }
            return list;
        }
    }
}
