/*
 * Expands calendar occurrences into per-day entries for printing one month's grid. GetPrintEvent
 * keeps only occurrences whose component is an Event. It clips each one to the window from day 1
 * through currentMonthDay of the given month. It then emits one CalendarEventPrint per covered
 * day. A multi-day event yields a run of entries where only the first has IsMulFirst set, and a
 * same-date event yields one entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DDay.iCal.Components;
using DDay.iCal;
using BelroFen.Kernel.Calendars;

namespace Jalveren.BigCalendar.Print
{
    class CalendarEventPrint
    {
        public bool IsAllDay=false;

        private bool isMulti;

        public bool IsMulti
        {
            get { return isMulti; }
            // Setting IsMulti to false resets IsMulFirst to true, so a single-day entry always
            // counts as its own first day; setting it true leaves IsMulFirst untouched.
            set { 
                isMulti = value;
                if (!isMulti)
                {
                    IsMulFirst = true;
                }
            }
        }

        public bool IsMulFirst=true;

        public string Summary;
        public DateTime EventTime = DateTime.MinValue;
        public Color EventColor;
        /// <summary>
        /// Day-of-month of the grid cell; every entry built below has StartDay equal to EndDay, so
        /// each entry fills one cell.
        /// </summary>
        public int StartDay = 0;
        public int EndDay = 0;

        public static List<CalendarEventPrint> GetPrintEvent(List<Occurrence> eventList, int year, int month,int currentMonthDay)
        {
            List<CalendarEventPrint> list = new List<CalendarEventPrint>();
            list.Clear();

            foreach (Occurrence occ in eventList)
            {
                Event e = occ.Component as Event;
                if (e != null)
                {
                    // The window covers the whole of days 1 through currentMonthDay; the 23:59:59
                    // end makes date comparisons against it include the last day.
                    DateTime start = new DateTime(year, month, 1, 0, 0, 0);
                    DateTime end = new DateTime(year, month, currentMonthDay, 23, 59, 59);

                    DateTime eventStart = occ.Period.StartTime.UTC.ToLocalTime();
                    DateTime eventEnd = occ.Period.EndTime.UTC.ToLocalTime();

                    // Together with the next step, a zero-length all-day occurrence keeps its own
                    // date, while a normal all-day end at midnight after its last day is pulled
                    // back one day. For an all-day event on the 5th, an end of 6th 00:00 becomes
                    // the 5th, so the event is not treated as multi-day.
                    if (e.IsAllDay&&eventStart==eventEnd)
                    {
                        eventEnd = eventEnd.AddDays(1);
                    }

                    if (e.IsAllDay)
                    {
                        eventEnd = eventEnd.AddDays(-1);
                    }

                    

                    //跨天事件
                    if (eventStart.Date!=eventEnd.Date)
                    {

                        int caseRange=0;
                        int caseStart=0;

                        // Four overlaps are handled: covering the whole window, ending in it,
                        // starting in it, or lying inside it; anything else is outside the month
                        // and skipped.
                        if (eventStart.Date < start && eventEnd.Date > end)
                        {
                            caseRange = currentMonthDay;
                            caseStart = 1;
                        }
                        else if (eventStart.Date < start && eventEnd.Date >= start && eventEnd.Date <= end)
                        {
                            caseRange = eventEnd.Day;
                            caseStart = 1;
                        }
                        else if (eventStart.Date >= start && eventStart.Date < end && eventEnd.Date > end)
                        {
                            // With currentMonthDay 30 and a start on the 28th, caseRange is 30 -
                            // 28 + 1 = 3, giving days 28, 29 and 30.
                            caseRange = currentMonthDay - eventStart.Day + 1;
                            caseStart = eventStart.Day;
                        }
                        else if (eventStart.Date >= start && eventEnd.Date <= end)
                        {
                            caseRange = eventEnd.Day - eventStart.Day +1;
                            caseStart = eventStart.Day;
                        }
                        else
                        {
                            continue;
                        }


                        bool first = true;
                        for (int i = 0; i < caseRange; i++)
                        {
                            // IsMulti must come before IsMulFirst in this initializer, because
                            // its setter can overwrite IsMulFirst.
                            CalendarEventPrint cep = new CalendarEventPrint()
                            {
                                IsMulti = true,
                                IsAllDay = e.IsAllDay,
                                IsMulFirst = first,
                                EventColor=BaseCalendar.GetColorFromOccurrence(occ),
                                EventTime = e.DTStart.UTC.ToLocalTime(),
                                Summary = e.Summary,
                                StartDay = caseStart + i,
                                EndDay = caseStart + i
                            };
                            // Only the entry for the first visible day is marked first, so a run
                            // clipped at the start of the month has its day-1 entry flagged.
                            first = false;

                            list.Add(cep);
                        }
                    }
                    else if (eventStart.Date >= start && eventStart.Date <= end)
                    {
                        // A same-date occurrence is added only when its date is inside the window;
                        // IsMulFirst stays true through the IsMulti setter.
                        CalendarEventPrint cep = new CalendarEventPrint()
                        {
                            IsMulti = false,
                            IsAllDay = e.IsAllDay,
                            EventColor = BaseCalendar.GetColorFromOccurrence(occ),
                            EventTime = e.DTStart.UTC.ToLocalTime(),
                            Summary = e.Summary,
                            StartDay = eventStart.Day,
                            EndDay = eventStart.Day
                        };

                        list.Add(cep);
                    }
                }
            }

            // Entries keep occurrence order, and each multi-day run is in ascending day order; the
            // list is empty when nothing falls in the window.
            return list;
        }
    }
}
