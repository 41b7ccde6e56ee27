/*
 * Brings the events of a remote Google calendar into a local iCalendar store. SyncWithRemote lists
 * the events changed since calendarInfo.LastSyncTime, or all of them when that time is more than
 * 20 days old. It sends cancelled entries to DelIcalEvent and confirmed or tentative ones to
 * UpdateIcalEvent, then saves and sets or clears the error state on calendarInfo. Both paths match
 * remote to local events through IsEventCompare, which keys on the iCal UID, the remote Id kept in
 * the UrlWellenor property, and the original start of series instances. GeventToVevent copies
 * fields, reminders and categories onto a local event, and GetRRuleFromRecurrence parses the
 * remote recurrence lines through a generated VCALENDAR text. DownloadCalendarFile separately
 * saves a calendar's public basic.ics feed to a file.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Net;
using System.IO;
using DDay.iCal;
using Google.Apis.Calendar.v3;

using Google.Apis.Calendar.v3.Data;

namespace BelroFen.Kernel.Calendars
{
	class GooglePublicCalendar : BaseCalendar
	{
		public GooglePublicCalendar(CalendarInfo info) : base(info, null)
		{
		}
        /// <summary>
        /// Returns true only when at least one remote entry came back and the whole pass ran
        /// without an exception. A null or empty list returns false before the error fields are
        /// touched, so an earlier error flag stays as it was. Any exception, including one from an
        /// entry whose Status is null, lands in the catch, which records a localized message and
        /// returns false.
        /// </summary>
        public override bool SyncWithRemote()
        {
            try
            {
                CalendarService myService = GoogleServices.GoogleCalendarService(GoogleServices.CreateUserCredential(calendarInfo.Account));

                Events feed = GetModifiedGoogleEntry(myService, "public", calendarInfo.LastSyncTime);
                iCalendar ical = LoadCalendar(calendarInfo.LocalPath);
                if (feed == null || feed.Items == null || feed.Items.Count == 0) return false;
                {
                    foreach (Event entry in feed.Items)
                    {
                        // Statuses are matched by suffix, and an entry with any other status is
                        // skipped. A null backup is passed in both branches, so the backup steps
                        // in the helpers do nothing here.
                        if (entry.Status.EndsWith("cancelled"))
                        {
                            DelIcalEvent(ical, null, entry);
                        }
                        else if (entry.Status.EndsWith("confirmed") || entry.Status.EndsWith("tentative"))
                        {
                            UpdateIcalEvent(ical, null, entry, myService);
                        }
                    }
                    // Saving and stamping UpdateTimeOnServer with local time happen only after
                    // every entry has been handled, so an exception midway skips them.
                    SaveToIcs();
                    calendarInfo.UpdateTimeOnServer = DateTime.Now;
                    calendarInfo.ErrorOccurred = false;
                    calendarInfo.ErrorMsg = "";
                    return true;
                }
            }
            catch (Exception ex)
            {
                calendarInfo.ErrorOccurred = true;
                calendarInfo.ErrorMsg = Languages.FmtResString("ErrorGoogleSync", Languages.FmtResString("StringPublic"), calendarInfo.Name, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds the feed address from the configured base, the id and the public/basic.ics
        /// suffix, overwrites filename with the bytes, and returns the local time of the download.
        /// A reply of zero or one byte counts as a failure and, like any download or file error,
        /// reaches the caller as an exception. The finally block disposes the WebClient on every
        /// path.
        /// </summary>
        public static DateTime DownloadCalendarFile(string filename, string id)
        {
            WebClient MyWebClient = new WebClient();
            string url = Properties.Settings.Default.GooglePublicCalendarUrl + id + "/public/basic.ics";
            try
            {
                Byte[] pageData = MyWebClient.DownloadData(url);
                if (pageData.Length <= 1) throw new Exception();
                FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                fs.Write(pageData, 0, pageData.Length);
                fs.Close();
                return DateTime.Now;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                MyWebClient.Dispose();
            }
        }
        public static bool IsEventCompare(DDay.iCal.Components.Event vevent, Event gevent)
        {
            // Matches are tried in order: the same UID for a non-recurring pair, then the stored
            // remote Id in UrlWellenor for a master, then the same UID plus the original start for
            // a single instance of a series.
            if (gevent.ICalUID == vevent.UID.Value && vevent.Recurrence_ID == null && gevent.RecurringEventId == null)
                return true;
            else if (vevent.Properties["UrlWellenor"] != null && gevent.Id == vevent.Properties["UrlWellenor"].Value && vevent.Recurrence_ID == null && gevent.Id != null)
                return true;
            else if (gevent.ICalUID == vevent.UID.Value && vevent.Recurrence_ID != null && gevent.RecurringEventId != null && gevent.OriginalStartTime != null)
            {
                // An all-day instance has only the Date string, so it is parsed; a timed one uses
                // the DateTime value.
                DateTime dt = gevent.OriginalStartTime.DateTime == null ? DateTime.Parse(gevent.OriginalStartTime.Date) : gevent.OriginalStartTime.DateTime.Value;

                // Timed ids are compared in UTC, the form GeventToVevent stores them in. For
                // example, an original start of 09:00 at UTC+2 becomes 07:00 UTC and equals a
                // stored Recurrence_ID of 07:00 UTC. Date-only ids compare just the date part.
                if (vevent.Recurrence_ID.HasTime)
                {
                    if (vevent.Recurrence_ID.UTC == dt.ToUniversalTime())
                        return true;
                }
                else
                {
                    if (vevent.Recurrence_ID.Date == dt.Date)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Lists the events of the calendar with id calendarInfo.IdOnServer. Errors are logged with
        /// the inner message and rethrown, so the catch in SyncWithRemote records them.
        /// </summary>
        protected Events GetModifiedGoogleEntry(CalendarService myService, string style, DateTime lastUpdate)
        {
            Events feed;

            try
            {
                EventsResource.ListRequest eventListRequest = myService.Events.List(calendarInfo.IdOnServer);
                // The incremental filter applies only when the last sync lies within the last 20
                // days. A sync 5 days ago sets UpdatedMin to that time; one 30 days ago leaves it
                // unset, and the full list is requested.
                if (DateTime.Now.AddDays(-20) < lastUpdate) eventListRequest.UpdatedMin = lastUpdate;
                eventListRequest.MaxResults = 2400;
                                
                // A single request is executed, so the result is one response holding up to
                // MaxResults items.
                feed = eventListRequest.Execute();
            }
            catch (Exception ex)
            {
                SysLog.AddLog("GetGoogleModifiedEvent error MSG:" + ex.Message + " Inner:" + (ex.InnerException == null ? "" : ex.InnerException.Message));
                throw ex;
            }
            return feed;
        }
        protected void DelIcalEvent(iCalendar ical, iCalendar icalBackup, Event entry)
        {
            foreach (DDay.iCal.Components.Event evt in ical.Events)
            {
                if (IsEventCompare(evt, entry))
                {
                    DeleteEvent(evt);
                    if (icalBackup != null)
                        BaseCalendar.RemoveVevent(icalBackup, evt);
                    break;
                }
                else if (evt.UID.Value == entry.RecurringEventId + "@google.com" && evt.Recurrence_ID == null && entry.RecurringEventId != null &&
                    !IsInExDates(evt.ExDate, entry.OriginalStartTime))
                {
                    // ExDate is an array, so adding a date means allocating a new array one longer
                    // and copying the old entries, and each cancelled instance gets its own
                    // RecurrenceDates holding one date. A master with two entries ends with three,
                    // the new one at index 2.
                    if (evt.ExDate == null)
                    {
                        evt.ExDate = new DDay.iCal.DataTypes.RecurrenceDates[1];
                        evt.ExDate[0] = new DDay.iCal.DataTypes.RecurrenceDates();
                        // All-day instances carry only Date. For timed ones the raw string is
                        // parsed, and a string with an offset comes back converted to local time.
                        if (entry.OriginalStartTime.DateTime == null)
                            evt.ExDate[0].Add(new DDay.iCal.DataTypes.iCalDateTime(DateTime.Parse(entry.OriginalStartTime.Date)));
                        else
                            evt.ExDate[0].Add(new DDay.iCal.DataTypes.iCalDateTime(DateTime.Parse(entry.OriginalStartTime.DateTimeRaw)));
                    }
                    else
                    {
                        DDay.iCal.DataTypes.RecurrenceDates[] recu = new DDay.iCal.DataTypes.RecurrenceDates[evt.ExDate.Length + 1];
                        for (int i = 0; i < evt.ExDate.Length; i++)
                        {
                            recu[i] = evt.ExDate[i];
                        }
                        recu[evt.ExDate.Length] = new DDay.iCal.DataTypes.RecurrenceDates();
                        if (entry.OriginalStartTime.DateTime == null)
                            recu[evt.ExDate.Length].Add(new DDay.iCal.DataTypes.iCalDateTime(DateTime.Parse(entry.OriginalStartTime.Date)));
                        else
                            recu[evt.ExDate.Length].Add(new DDay.iCal.DataTypes.iCalDateTime(DateTime.Parse(entry.OriginalStartTime.DateTimeRaw)));

                        evt.ExDate = recu;
                    }
                    // The master is saved at once. The loop does not stop here, so another master
                    // with the same UID also gets the date.
                    SaveEvent(evt, true);
                }
            }
        }
        /// <summary>
        /// Checks whether a remote original start already appears as a period start among the
        /// exception dates. DateTime equality compares ticks and ignores Kind. checkTime is
        /// computed before the null check, so a malformed Date string throws even when exDates is
        /// null.
        /// </summary>
        private bool IsInExDates(DDay.iCal.DataTypes.RecurrenceDates[] exDates, EventDateTime checkDate)
        {

            DateTime checkTime = checkDate.DateTimeRaw == null ? DateTime.Parse(checkDate.Date) : checkDate.DateTime.Value;

            if (exDates == null) return false;
            foreach (var exDate in exDates)
            {
                foreach (var period in exDate.Periods)
                {
                    var dt = period.StartTime.Value;
                    if (dt == checkTime)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Looks up the local and backup matches first, then picks one of three outcomes: update a
        /// local match, delete on the server an entry that only the backup still holds, or add a
        /// new local event. With the null backup that SyncWithRemote passes, foundBak stays false,
        /// so an unmatched entry is always added.
        /// </summary>
        protected void UpdateIcalEvent(iCalendar ical, iCalendar icalBackup, Event entry, CalendarService service)
        {
            bool found = false, foundBak = false;
            DDay.iCal.Components.Event ievent = null;
            foreach (DDay.iCal.Components.Event evt in ical.Events)
            {
                if (IsEventCompare(evt, entry))
                {
                    ievent = evt;
                    found = true;
                    break;
                }
            }
            if (icalBackup != null)
            {
                foreach (DDay.iCal.Components.Event evt in icalBackup.Events)
                {
                    if (IsEventCompare(evt, entry))
                    {
                        foundBak = true;
                        break;
                    }
                }
            }
            if (found)
            {
                // The remote time is cut to whole seconds in UTC before the comparison, so
                // milliseconds alone don't count as newer. For example, 10:00:00.500 becomes
                // 10:00:00, equals a local Last_Modified of 10:00:00, and the event is left as is.
                // A missing Updated becomes MinValue, which updates only when the local event has
                // no Last_Modified.
                DateTime gTimeModify = entry.Updated == null ? DateTime.MinValue : entry.Updated.Value;
                var cv = gTimeModify.ToUniversalTime();
                gTimeModify = new DateTime(cv.Year, cv.Month, cv.Day, cv.Hour, cv.Minute, cv.Second);
                if (ievent.Last_Modified == null || gTimeModify > ievent.Last_Modified.UTC)
                {
                    GeventToVevent(ievent, entry);
                    SaveEvent(ievent, true);
                }
            }
            else
            {
                if (foundBak && !found)
                {
                    // A list read before the sync pushed this local deletion still shows the entry;
                    // the server then answers that it is gone, which is no error.
                    try
                    {
                        service.Events.Delete(calendarInfo.IdOnServer, entry.Id).Execute();
                    }
                    catch (Exception ex)
                    {
                        // Only errors whose inner message names status 409 or 404 are swallowed.
                        // Any other error, or one with no inner exception, goes up to the caller.
                        if (ex.InnerException == null || !(ex.InnerException.Message.Contains("(409)") || ex.InnerException.Message.Contains("(404)")))
                            throw ex;
                    }
                }
                else if (!found && !foundBak)
                {
                    // The new event is created through ical, filled from the remote entry, and
                    // only then passed to AddChild.
                    DDay.iCal.Components.Event newEvent = ical.Create<DDay.iCal.Components.Event>();
                    GeventToVevent(newEvent, entry);
                    AddChild(newEvent);
                }
            }
        }

        /// <summary>
        /// Overwrites a local event with the remote fields. Summary and Description are always
        /// copied, even when null, but Location only when the remote one is present, so a cleared
        /// remote location keeps the old local text.
        /// </summary>
        protected static void GeventToVevent(DDay.iCal.Components.Event vevent, Event gevent)
        {
            vevent.UID.Value = gevent.ICalUID;
            if (vevent.Summary == null) vevent.Summary = new DDay.iCal.DataTypes.Text();
            vevent.Summary.Value = gevent.Summary;
            if (vevent.Description == null)
                vevent.Description = new DDay.iCal.DataTypes.Text();
            vevent.Description.Value = gevent.Description;
            if (gevent.Location != null)
            {
                if (vevent.Location == null) vevent.Location = new DDay.iCal.DataTypes.Text();
                vevent.Location.Value = gevent.Location;
            }
            if (vevent.Last_Modified == null)
            {
                vevent.Last_Modified = new DDay.iCal.DataTypes.iCalDateTime();
            }
            // Last_Modified follows the UTC flag already on the local value.
            if (vevent.Last_Modified.IsUniversalTime)
                vevent.Last_Modified.Value = (gevent.Updated == null ? DateTime.MinValue : gevent.Updated.Value).ToUniversalTime();
            else
                vevent.Last_Modified.Value = gevent.Updated == null ? DateTime.MinValue : gevent.Updated.Value;
            // New Start and End values default to UTC, so the timed values below are converted for
            // them, while existing ones keep their flag.
            if (vevent.Start == null)
            {
                vevent.Start = new DDay.iCal.DataTypes.iCalDateTime();
                vevent.Start.IsUniversalTime = true;
            }
            if (vevent.End == null)
            {
                vevent.End = new DDay.iCal.DataTypes.iCalDateTime();
                vevent.End.IsUniversalTime = true;
            }
            if (gevent.Start.DateTime != null)
            {
                vevent.IsAllDay = false;
                if (vevent.Start.IsUniversalTime)
                    vevent.Start.Value = gevent.Start.DateTime.Value.ToUniversalTime();
                else
                    vevent.Start.Value = gevent.Start.DateTime.Value;
                // A timed start with no timed end leaves the local End as it was.
                if (gevent.End.DateTime != null)
                {
                    if (vevent.End.IsUniversalTime)
                        vevent.End.Value = gevent.End.DateTime.Value.ToUniversalTime();
                    else
                        vevent.End.Value = gevent.End.DateTime.Value;
                }
            }
            else
            {
                // All-day events take both Date strings parsed as midnight, with no conversion.
                vevent.Start.Value = DateTime.Parse(gevent.Start.Date);
                vevent.End.Value = DateTime.Parse(gevent.End.Date);
                vevent.IsAllDay = true;
            }
            // Without a remote recurrence, any local RRule is cleared. Otherwise the rule comes
            // from the first event of the calendar parsed by GetRRuleFromRecurrence, and only the
            // zones whose TZID the local calendar lacks are added, so no zone is duplicated.
            if (gevent.Recurrence == null)
            {
                if (vevent.RRule != null && vevent.RRule.Length > 0)
                    vevent.RRule = null;
            }
            else if (gevent.Recurrence != null)
            {
                iCalendar ical = GetRRuleFromRecurrence(gevent);
                DDay.iCal.Components.Event evt = ical.Events[0];
                vevent.RRule = evt.RRule;
                if (ical.TimeZones != null && ical.TimeZones.Count > 0)
                {
                    if (vevent.iCalendar.TimeZones == null)
                        vevent.iCalendar.TimeZones = new List<DDay.iCal.Components.iCalTimeZone>();
                    foreach (var tz in ical.TimeZones)
                    {
                        bool bFound = false;
                        foreach (var tzSrc in vevent.iCalendar.TimeZones)
                        {
                            if (tzSrc.TZID.ID == tz.TZID.ID)
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (!bFound)
                            vevent.iCalendar.AddChild(tz);
                    }
                }
            }

            // UrlWellenor stores the remote event Id. It is the second key that the matching step
            // uses.
            if (!vevent.Properties.ContainsKey("UrlWellenor"))
                vevent.AddProperty("UrlWellenor", gevent.Id);
            else
                vevent.Properties["UrlWellenor"].Value = gevent.Id;
            // Series instances get a Recurrence_ID from the original start: a Date gives a
            // date-only id, and a DateTime is stored in UTC, the form IsEventCompare compares
            // against.
            if (gevent.RecurringEventId != null)
            {
                if (vevent.Recurrence_ID == null)
                    vevent.Recurrence_ID = new DDay.iCal.DataTypes.iCalDateTime();
                if (gevent.OriginalStartTime.Date != null)
                {
                    vevent.Recurrence_ID.HasTime = false;
                    vevent.Recurrence_ID = DateTime.Parse(gevent.OriginalStartTime.Date);
                }
                else if (gevent.OriginalStartTime.DateTime != null)
                {
                    vevent.Recurrence_ID.IsUniversalTime = true;
                    vevent.Recurrence_ID = gevent.OriginalStartTime.DateTime.Value.ToUniversalTime();
                }
            }

            GeventReminderToVeventAlarm(vevent, gevent);
            GeventCategoryToVeventCategory(vevent, gevent);


        }

        /// <summary>
        /// Mirrors remote reminders onto local alarms. With no Reminders object, an existing local
        /// list is only cleared; with one, the alarms are rebuilt.
        /// </summary>
        protected static void GeventReminderToVeventAlarm(DDay.iCal.Components.Event vevent, Event gevent)
        {
            if (gevent.Reminders != null)
            {
                // Existing alarms are detached from the event one at a time before the list is
                // rebuilt from the overrides, or else from the default reminder.
                if (vevent.Alarms == null)
                    vevent.Alarms = new List<DDay.iCal.Components.Alarm>();
                else while (vevent.Alarms.Count > 0) vevent.RemoveChild(vevent.Alarms[0]);
                vevent.Alarms.Clear();
                // Overrides win over UseDefault. Each override fires its Minutes before the start,
                // with a null Minutes giving 0; 15 yields a trigger of minus 15 minutes. Only
                // popup, email and sms are kept, tagged alert, email and sms in AlarmWellenor; for
                // any other method the alarm is built but never added.
                if (gevent.Reminders.Overrides != null)
                    foreach (EventReminder reminder in gevent.Reminders.Overrides)
                    {
                        DDay.iCal.Components.Alarm alarm = new DDay.iCal.Components.Alarm();
                        alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-reminder.Minutes.GetValueOrDefault()));
                        switch (reminder.Method)
                        {
                            case "popup":
                                new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "alert");
                                vevent.AddAlarm(alarm);
                                break;
                            case "email":
                                new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "email");
                                vevent.AddAlarm(alarm);
                                break;
                            case "sms":
                                new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "sms");
                                vevent.AddAlarm(alarm);
                                break;
                        }
                    }
                else if (gevent.Reminders.UseDefault != null && gevent.Reminders.UseDefault == true)
                {
                    // The default path adds a single alert 30 minutes before the start.
                    DDay.iCal.Components.Alarm alarm = new DDay.iCal.Components.Alarm();
                    alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-30));
                    new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "alert");
                    vevent.AddAlarm(alarm);
                }
            }
            else if (vevent.Alarms != null)
                vevent.Alarms.Clear();
        }


        protected static void GeventCategoryToVeventCategory(DDay.iCal.Components.Event vevent, Event gevent)
        {
            // Categories are reset each time. Only the first private property named
            // Wellenor-Categories is copied, as one category.
            vevent.Categories = null;
            if (gevent.ExtendedProperties != null && gevent.ExtendedProperties.Private != null)
                foreach (var s in gevent.ExtendedProperties.Private)
                {
                    // The key must match exactly, case included.
                    if ("Wellenor-Categories" == s.Key)
                    {
                        vevent.AddCategory(s.Value);
                        break;
                    }
                }
        }
        /// <summary>
        /// Turns the remote recurrence lines into a calendar that can be parsed. The lines are
        /// joined with CRLF, any VTIMEZONE block is cut out and placed ahead of a placeholder
        /// VEVENT that holds the rest, and the text is loaded with LoadFromString. GeventToVevent
        /// uses only the RRule and the time zones of the result.
        /// </summary>
        protected static iCalendar GetRRuleFromRecurrence(Event gEvent)
        {
            string vcalendar = "BEGIN:VCALENDAR\r\n";
            int begin = 0;
            int end = 0;
            string timezone = "";
            string rrule = "";
            foreach (var recu in gEvent.Recurrence)
            {
                rrule = rrule + recu + "\r\n";
            }
            // Only IndexOf results above zero count as found. With no block, both stay 0, begin <
            // end fails, and timezone stays empty, which leaves a blank line in the text. A single
            // line RRULE:FREQ=WEEKLY then goes into the VEVENT unchanged.
            if (rrule.IndexOf("BEGIN:VTIMEZONE") > 0)
            {
                begin  = rrule.IndexOf("BEGIN:VTIMEZONE");
            }
            if (rrule.IndexOf("END:VTIMEZONE") > 0)
            {
                end = rrule.IndexOf("END:VTIMEZONE");
            }
            if (begin < end)
            {
                timezone = rrule.Substring(begin, end + "END:VTIMEZONE".Length - begin);
                rrule = rrule.Replace(timezone, "");
                // After the block is removed, a trailing semicolon, with or without its line
                // break, is trimmed from the end of the remaining text.
                if (rrule.EndsWith(";\r\n"))
                    rrule = rrule.Substring(0, rrule.Length - 3);
                if (rrule.EndsWith(";"))
                    rrule = rrule.Substring(0, rrule.Length - 1);
            }
            vcalendar += "VERSION:2.0\r\n";
            vcalendar += "PRODID:DUMMY\r\n";
            vcalendar += "CALSCALE:GREGORIAN\r\n";
            vcalendar += timezone + "\r\n";
            vcalendar += "BEGIN:VEVENT\r\n";
            vcalendar += "UID:DUMMY\r\n";
            vcalendar += "SUMMARY:DUMMY\r\n";
            vcalendar += rrule;
            vcalendar += "\r\nEND:VEVENT\r\n";
            vcalendar += "END:VCALENDAR\r\n";
            // The WKST=DF token in a rule becomes SU or MO, following the week-start setting;
            // rules without that token are unchanged.
            if (objSetting.ObjGeneralSetting.IsStartFromSunday == true) // sunday
            {
                vcalendar = vcalendar.Replace("WKST=DF", "WKST=SU");
            }
            else // monday
            {
                vcalendar = vcalendar.Replace("WKST=DF", "WKST=MO");
            }
            return BaseCalendar.LoadFromString(vcalendar);
        }


    }
}
