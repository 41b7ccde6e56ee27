/*
 * Keeps a local iCalendar file in two-way sync with a private Google calendar, carrying both
 * events and to-dos. Events map field by field onto Google events. Each to-do travels as a
 * placeholder all-day Google event whose summary is "MyTodos", whose day lies before a fixed early
 * cutoff, and whose description holds the to-do's full iCalendar text. SyncWithRemote diffs the
 * local calendar against its "_bak" copy to find local changes and pushes them, then applies
 * server entries changed since the last sync; when anything changed, it rewrites the backup so the
 * next run diffs against the merged state. The Google event id is kept on local components in the
 * UrlWellenor property and is what later get, update and delete calls use. To-do order rests on
 * the numeric GTODO-POSITION property, which SortGTodo uses to reorder the calendar's to-dos
 * before saving.
 */
using System;
using System.Collections.Generic;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using DDay.iCal.Serialization.iCalendar.Components;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using System.IO;
using System.Globalization;
using Event = DDay.iCal.Components.Event;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// Google personal calendar
    /// </summary>
    internal class GooglePersonalCalendar : GooglePublicCalendar
    {
        #region Constructor

        /// <summary>
        /// Adds no state of its own; everything comes from the base calendar built from the same
        /// CalendarInfo.
        /// </summary>
        public GooglePersonalCalendar(CalendarInfo info)
            : base(info)
        {

        }

        #endregion

        #region Publics

        /// <summary>
        /// Moves a to-do to a new place. The stored to-do with the same UID takes the
        /// GTODO-POSITION value of the passed to-do, so the passed to-do is expected to carry that
        /// property. The stored to-do is then moved to the given index and the file is saved.
        /// Returns false when the passed to-do is null or no stored to-do has its UID, and then
        /// nothing is written.
        /// </summary>
        public override bool SetPosition(Todo todo, int index, int step)
        {
            // Check
            if (null == todo) { return false; }

            // The lock guards icalObject, which SortTodo also reorders under this same lock, so a
            // move and a sort never interleave.
            lock (ObjcalendarLock)
            {
                // The modified Todo at target calendar
                Todo todoModified = null;
                // Search it at the icalendar
                foreach (Todo todoInCalendar in this.icalObject.Todos)
                {
                    // UIDs are compared by value, so the caller's copy need not be the very object
                    // stored in the calendar.
                    if (todo.UID.Value == todoInCalendar.UID.Value)
                    {
                        todoModified = todoInCalendar;
                        break;
                    }
                }
                // Update it at the icalendar
                if (null != todoModified)
                {
                    // Check for position property
                    if (todoModified.Properties.ContainsKey("GTODO-POSITION"))
                    {
                        todoModified.Properties["GTODO-POSITION"].Value = todo.Properties["GTODO-POSITION"].Value;
                    }
                    else
                    {
                        todoModified.AddProperty("GTODO-POSITION", todo.Properties["GTODO-POSITION"].Value);
                    }
                    // The fresh UTC stamp makes this to-do newer than the server's Updated time,
                    // so if it is later pushed as a Modified change, UpdateGoogleEntryByTodo sends
                    // it instead of overwriting it from the server.
                    todoModified.Last_Modified.Value = DateTime.UtcNow;
                    // update the index
                    this.icalObject.Children.Remove(todoModified);
                    // index counts positions in Children, which holds every component of the
                    // calendar, not only to-dos; removing first and then inserting keeps the to-do
                    // from appearing twice.
                    this.icalObject.Children.Insert(index, todoModified);

                    // Save it
                    // Sorted by the 'GTODO-POSITION'
                    BaseCalendar.SaveCalendar(this.calendarInfo.LocalPath, this.icalObject);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs one two-way sync and returns true on success. Local changes come from diffing the
        /// loaded calendar against the "_bak" file. Remote changes come from listing events updated
        /// since LastSyncTime minus two days, so entries near the last sync time are read again.
        /// Any exception, including those rethrown by the push helpers, ends the run in the catch
        /// below, which records the error on calendarInfo and returns false.
        /// </summary>
        public override bool SyncWithRemote()
        {
            SysLog.AddLog("Calendar Information:");
            SysLog.AddLog("\tName: " + this.calendarInfo.Name);
            SysLog.AddLog("\tType: " + this.calendarInfo.CalendarType);
            SysLog.AddLog("\t Sync Start.");

            // Set by any push or pull below; only then are the backup, sort, save and reload steps
            // run.
            bool needSync = false;

            try
            {
                // A credential is built from the calendar's account on every sync, and this one
                // service serves all remote calls of the run.
                CalendarService service = GoogleServices.GoogleCalendarService(GoogleServices.CreateUserCredential(this.calendarInfo.Account));

                //create the local calendar
                iCalendar ical = null;
                // load the local This also make some initializing works.
                this.LoadFromIcs(ref ical);
                //load the backup ical file
                iCalendar icalBackup = BaseCalendar.LoadCalendar(this.calendarInfo.LocalPath + "_bak");
                // Get the local changed entries
                List<ChangedComponent> localChanges = BaseCalendar.GetLocalChangedComponent(ical, icalBackup);

                // Get the modified google calendar entry
                Events modifiedEntry = this.GetModifiedGoogleEntry(service, "private", this.Info.LastSyncTime.AddDays(-2));

                // A read-only calendar skips the push entirely, and this branch then leaves
                // needSync unset.
                if (localChanges.Count > 0 && !this.calendarInfo.IsReadOnly)
                {
                    foreach (ChangedComponent change in localChanges)
                    {
                        if (change.CoType == ChangedComponent.ComponentType.iCalEvent)
                        {
                            // Events and to-dos go to separate helpers because a to-do is carried
                            // as a placeholder event whose description holds its iCalendar text.
                            this.UpdateGoogleEntryByEvent(ical, icalBackup, (ChangedEvent)change, service);
                        }
                        else if (change.CoType == ChangedComponent.ComponentType.iCalTodo)
                        {
                            this.UpdateGoogleEntryByTodo(ical, icalBackup, (ChangedTodo)change, service);
                        }
                    }
                    needSync = true;
                }

                if (null != modifiedEntry && modifiedEntry.Items != null && modifiedEntry.Items.Count > 0)
                {
                    foreach (Google.Apis.Calendar.v3.Data.Event ent in modifiedEntry.Items)
                    {
                        // Only the confirmed, tentative and cancelled statuses are acted on; an
                        // entry with any other status is skipped.
                        if (ent.Status.EndsWith("confirmed") || ent.Status.EndsWith("tentative"))
                        {
                            // A timed start is converted to UTC, while an all-day start has only
                            // Date and is parsed from that string.
                            DateTime startTime = ent.Start.DateTime != null ? ((DateTime)ent.Start.DateTime).ToUniversalTime() : DateTime.Parse(ent.Start.Date);
                            // An entry counts as a to-do only when both the "MyTodos" summary and
                            // a start before the fixed cutoff match, which is the pair
                            // VtodoToGevent writes; a real event titled "MyTodos" on a later day
                            // is still merged as an event.
                            if(ent.Summary=="MyTodos" && startTime < DateTime.Parse("1970/1/18 00:00:00", CultureInfo.InvariantCulture))
                            {
                                this.UpdateIcalTodo(ical, icalBackup, ent, service);
                                needSync = true;
                            }
                            else
                            {
                                this.UpdateIcalEvent(ical, icalBackup, ent, service);
                                needSync = true;
                            }
                            
                        }
                        else if (ent.Status.EndsWith("cancelled"))
                        {
                            // The start is read as above: the all-day placeholder that
                            // VtodoToGevent writes has only Start.Date.
                            if (ent.Summary == "MyTodos" && ent.Start != null && (ent.Start.DateTime != null ? ((DateTime)ent.Start.DateTime).ToUniversalTime() : DateTime.Parse(ent.Start.Date)) < DateTime.Parse("1970/1/18 00:00:00", CultureInfo.InvariantCulture))
                            {
                                // A cancelled to-do is removed by matching the entry's iCalendar
                                // UID, not its Google id.
                                this.DelIcalTodo(ical, icalBackup, ent);
                                needSync = true;
                            }
                            else
                            {
                                this.DelIcalEvent(ical, icalBackup, ent);
                                needSync = true;
                            }
                        }
                    }
                }

                // The merged calendar is written to the backup before sorting, so the next sync's
                // diff starts from this state. The sort then runs on the instance calendar, which
                // is saved and loaded again.
                if (needSync)
                {
                    //save the changed ical
                    BaseCalendar.SaveCalendar(this.calendarInfo.LocalPath + "_bak", ical);
                    //sort the calendar
                    this.SortTodo();

                    //save the sorted file for the future editing.
                    this.SaveToIcs();

                    //reload the calendar
                    this.LoadFromIcs();
                }

                // The server update time is taken as local DateTime.Now, unlike the UTC stamps
                // kept on components.
                this.calendarInfo.UpdateTimeOnServer = DateTime.Now;

                this.calendarInfo.ErrorOccurred = false;
                this.calendarInfo.ErrorMsg = "";

                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + this.calendarInfo.Name);
                SysLog.AddLog("\tType: " + this.calendarInfo.CalendarType);
                SysLog.AddLog("\t Sync end.");

                return true;
            }
            catch (Exception ex)
            {
                // The error is recorded on calendarInfo instead of being thrown, so the caller
                // sees only the false result and the stored message.
                this.calendarInfo.ErrorOccurred = true;
                this.calendarInfo.ErrorMsg = Languages.FmtResString("ErrorGoogleSync", Languages.FmtResString("StringPrivate"), calendarInfo.Name, ex.Message);

                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + this.calendarInfo.Name);
                SysLog.AddLog("\tType: " + this.calendarInfo.CalendarType);
                SysLog.AddLog("SyncWithRemote, exception: " + ex.Message + "\n" + ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Download the Google Calendar file 
        /// </summary>
        /// <param name="filename">Local disk file</param>
        /// <param name="id">Only download one calendar</param>
        /// <param name="account">Account key of the Google user</param>
        /// <param name="level"></param>
        static public DateTime DownloadCalendarFile(string filename, string id, string account, string level)
        {
            FileStream fs = null;
            Stream st = null;
            StreamReader sr = null;
            BinaryWriter bw = null;
            // Counters used only for the summary log written after the last page.
            int deletedEntry = 0;
            int totalEntry = 0;

            // Builds a fresh local calendar from every page of the Google calendar with the given
            // id, replacing whatever the file held, and returns the local time of completion.
            // Exceptions reach the caller.
            try
            {
                CalendarService service = GoogleServices.GoogleCalendarService(GoogleServices.CreateUserCredential(account));

                //create an empty ical file
                BaseCalendar.CreateNewCalendarFile(filename);

                // request all the data, next page token
                string pageToken = "*";
                // the calendar
                iCalendar ical = BaseCalendar.LoadCalendar(filename);

                // "*" marks the first request, which is sent without a page token; the loop ends
                // once a response carries no NextPageToken.
                while (null != pageToken)
                {
                    EventsResource.ListRequest request = service.Events.List(id);
                    // Up to 2000 events per page; larger calendars take several rounds of this
                    // loop.
                    request.MaxResults = 2000;
                    if (pageToken != "*")
                    {
                        request.PageToken = pageToken;
                    }

                    Events events = request.Execute();
                    pageToken = events.NextPageToken;

                    // transform every events
                    foreach (Google.Apis.Calendar.v3.Data.Event ent in events.Items)
                    {
                        totalEntry++;
                        if(ent.Summary == "Squash")
                        {
                            SysLog.AddLog("ok");
                        }
                        // Cancelled entries are only counted, so a fresh download holds live
                        // entries only.
                        if(ent.Status != "cancelled")
                        {
                            if(ent.Summary == "Off PM")
                            {
                                SysLog.AddLog("OK");
                            }
                            // convert the DateTime value to UTC
                            DateTime startTime = ent.Start.DateTime != null ? ((DateTime)ent.Start.DateTime).ToUniversalTime() : DateTime.Parse(ent.Start.Date);
                            // Same to-do test as in SyncWithRemote: the "MyTodos" summary together
                            // with a start before the fixed cutoff.
                            if(ent.Summary == "MyTodos" && startTime < DateTime.Parse("1970/1/18 00:00:00", CultureInfo.InvariantCulture))
                            {
                                // The to-do is parsed from the placeholder's description; an entry
                                // whose description yields no to-do is skipped.
                                iCalendar todoIcalendar = GenerateIcalByGoogleEntry(ent);
                                if (null != todoIcalendar && null != todoIcalendar.Todos && todoIcalendar.Todos.Count > 0)
                                {
                                    // Add the additional information from google event.
                                    todoIcalendar.Todos[0].UID.Value = ent.ICalUID;
                                    // Storing the Google id lets later syncs fetch, update or
                                    // delete this entry.
                                    todoIcalendar.Todos[0].AddProperty("UrlWellenor", ent.Id);
                                    if (null == todoIcalendar.Todos[0].Last_Modified)
                                    {
                                        todoIcalendar.Todos[0].Last_Modified = new iCalDateTime();
                                    }
                                    todoIcalendar.Todos[0].Last_Modified.IsUniversalTime = true;
                                    // GetValueOrDefault turns a missing Updated value into the
                                    // default DateTime instead of an error.
                                    todoIcalendar.Todos[0].Last_Modified.Value = ent.Updated.GetValueOrDefault().ToUniversalTime();

                                    // Only the parsed to-do is moved into the result; the rest of
                                    // the parsed envelope is discarded.
                                    ical.AddChild(todoIcalendar.Todos[0]);
                                }
                            }
                            else
                            {
                                // Create new event
                                Event evnt = ical.Create<Event>();
                                GeventToVevent(evnt, ent);
                                // GeventToVevent may already have set UrlWellenor, so it is added
                                // only when absent.
                                if (!evnt.Properties.ContainsKey("UrlWellenor"))
                                {
                                    evnt.AddProperty("UrlWellenor", ent.Id);
                                }
                                evnt.Last_Modified.IsUniversalTime = true;
                                // Last_Modified takes the server's Updated time in UTC, which is
                                // the stamp later syncs compare against.
                                evnt.Last_Modified.Value = ent.Updated.GetValueOrDefault().ToUniversalTime();
                                GeventReminderToVeventAlarm(evnt, ent);
                                GeventCategoryToVeventCategory(evnt, ent);
                            }
                        }
                        else
                        {
                            deletedEntry++;
                        }
                    }               
                }
                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + id);
                SysLog.AddLog("\tType: Google Calendar");
                SysLog.AddLog("\tTotal, " + totalEntry.ToString() + " entries.");
                SysLog.AddLog("\tTotal, " + deletedEntry.ToString() + " deleted entries.");

                // Save the calendar
                // Save the backup first.
                BaseCalendar.SaveCalendar(filename + "_bak", ical);
                // Sort the todo
                SortGTodo(ical);
                // Save the final file
                BaseCalendar.SaveCalendar(filename, ical);

                return DateTime.Now;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
                if (st != null)
                {
                    st.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
                if (bw != null)
                {
                    bw.Close();
                }
            }
        }

        /// <summary>
        /// Generate the ExDate part by Vevent
        /// </summary>
        /// <param name="vevent"></param>
        /// <returns></returns>
        public static List<String> GenerateExDate(Event vevent)
        {
            // Turns each EXDATE entry of the event into its own "EXDATE:" line holding the entry's
            // raw content-line value, the form that Google's recurrence list takes alongside the
            // RRULE line.
            List<String> contents = new List<string>();
            foreach (RecurrenceDates date in vevent.ExDate)
            {
                string str = "EXDATE:";
                str += date.ContentLine.Value;
                contents.Add(str);
            }
            return contents;
        }

        /// <summary>
        /// Generate the Recurrence rule from Vevent
        /// </summary>
        /// <param name="vevent"></param>
        /// <returns></returns>
        public static string GenerateRecurrence(Event vevent)
        {
            // Builds a single RRULE line from the event's first recurrence rule only; further
            // rules are not carried. UNTIL is written as a UTC timestamp when it has a time and as
            // a bare yyyyMMdd date otherwise. Weekday names are cut to their first two letters and
            // upper-cased, so Monday gives MO.
            RecurrencePattern pt = vevent.RRule[0];
            string str = "RRULE:";
            if (pt.Until != null)
            {
                if (pt.Until.HasTime)
                {
                    str += String.Format("UNTIL={0};",
                                         pt.Until.UTC.ToString("yyyyMMddTHHmmssZ",
                                                               CultureInfo.InvariantCulture));
                }
                else
                {
                    str += String.Format("UNTIL={0};",
                                         pt.Until.Value.ToString("yyyyMMdd",
                                                               CultureInfo.InvariantCulture));
                }
            }

            switch (pt.Frequency)
            {
                case DDay.iCal.DataTypes.FrequencyType.Daily:
                    str += "FREQ=DAILY;";
                    str += string.Format("INTERVAL={0};", pt.Interval);
                    // Daily writes WKST without a trailing semicolon because no BY part follows.
                    str += string.Format("WKST={0}", pt.Wkst.ToString().ToUpper().Substring(0, 2));
                    break;
                case DDay.iCal.DataTypes.FrequencyType.Monthly:
                    str += "FREQ=MONTHLY;";
                    str += string.Format("INTERVAL={0};", pt.Interval);
                    str += string.Format("WKST={0};", pt.Wkst.ToString().ToUpper().Substring(0, 2));
                    if (pt.ByMonthDay.Count > 0)
                    {
                        str += string.Format("BYMONTHDAY={0}", pt.ByMonthDay[0]);
                    }
                    else if (pt.ByDay.Count > 0)
                    {
                        // Num is the weekday's ordinal in the month, so a rule for the second
                        // Tuesday yields BYDAY=2TU.
                        str += string.Format("BYDAY={0}{1}", pt.ByDay[0].Num, pt.ByDay[0].DayOfWeek.ToString().ToUpper().Substring(0, 2));
                    }
                    break;
                case DDay.iCal.DataTypes.FrequencyType.Weekly:
                    str += "FREQ=WEEKLY;";
                    str += string.Format("INTERVAL={0};", pt.Interval);
                    str += string.Format("WKST={0};", pt.Wkst.ToString().ToUpper().Substring(0, 2));
                    if (pt.ByDay != null && pt.ByDay.Count > 0)
                    {
                        str += "BYDAY=";
                        foreach (DDay.iCal.DataTypes.DaySpecifier daySpec in pt.ByDay)
                        {
                            str += daySpec.DayOfWeek.ToString().ToUpper().Substring(0, 2) + ",";
                        }
                    }
                    // Drops the last character: the comma after the final BYDAY day, or the
                    // semicolon after WKST when ByDay is empty. Example: interval 2, week start
                    // Monday, days Monday and Wednesday give
                    // RRULE:FREQ=WEEKLY;INTERVAL=2;WKST=MO;BYDAY=MO,WE.
                    str = str.Substring(0, str.Length - 1);
                    break;
                case DDay.iCal.DataTypes.FrequencyType.Yearly:
                    str += "FREQ=YEARLY;";
                    str += string.Format("INTERVAL={0};", pt.Interval);
                    str += string.Format("WKST={0};", pt.Wkst.ToString().ToUpper().Substring(0, 2));
                    if (pt.ByMonthDay.Count > 0)
                    {
                        // Only the first BYMONTHDAY and BYMONTH values are written, so a yearly
                        // rule with several days keeps just one.
                        str += string.Format("BYMONTHDAY={0};BYMONTH={1}", pt.ByMonthDay[0], pt.ByMonth[0]);
                    }
                    else if (pt.ByDay.Count > 0)
                    {
                        str += string.Format("BYDAY={0}{1};", pt.ByDay[0].Num, pt.ByDay[0].DayOfWeek.ToString().ToUpper().Substring(0, 2));
                        str += string.Format("BYMONTH={0}", pt.ByMonth[0]);
                    }
                    else
                    {
                        // With no BY part, the semicolon after WKST is trimmed.
                        str = str.Substring(0, str.Length - 1);
                    }
                    break;
                // Sub-daily frequencies add no FREQ part; the line is returned as built so far.
                case DDay.iCal.DataTypes.FrequencyType.Hourly:
                case DDay.iCal.DataTypes.FrequencyType.Minutely:
                case DDay.iCal.DataTypes.FrequencyType.Secondly:
                    break;
            }
            return str;
        }

        /// <summary>
        /// Convert Vevent to Google event.
        /// </summary>
        /// <param name="vevent"></param>
        /// <param name="gevent"></param>
        public static void VeventToGevent(Event vevent, Google.Apis.Calendar.v3.Data.Event gevent)
        {

            // Copies the local event onto a Google event in place, so the same call serves a new
            // event before Insert and a fetched one before Update. A missing summary or
            // description leaves the Google value as it was. UID, location and recurrence are
            // overwritten in every case.
            if (null != vevent.Summary)
            {
                gevent.Summary = vevent.Summary.Value;
            }
            if (null != vevent.Description)
            {
                gevent.Description = vevent.Description.Value;
            }
            gevent.ICalUID = vevent.UID.Value;
            gevent.Location = vevent.Location;

            // Every start and end is tagged with this fixed zone label; timed values are sent as
            // UTC.
            string gmtZone = "GMT +0:00";

            // Repeat
            if (vevent.RRule != null && vevent.RRule.Length > 0)
            {
                // Earlier recurrence lines on a fetched event are cleared, so the list holds the
                // RRULE line followed by one EXDATE line per exception.
                if (null != gevent.Recurrence)
                {
                    gevent.Recurrence.Clear();
                }
                else
                {
                    gevent.Recurrence = new List<string>();
                }

                gevent.Recurrence.Add(GenerateRecurrence(vevent));
                if (vevent.ExDate != null)
                {
                    List<String> exceptions = GenerateExDate(vevent);
                    foreach (string exdate in exceptions)
                    {
                        gevent.Recurrence.Add(exdate);
                    }
                }
            }
            else
            {
                gevent.Recurrence = null;
            }

            if (vevent.IsAllDay)
            {
                gevent.Start = new EventDateTime();
                // All-day events send only a yyyy-MM-dd date for start and end.
                gevent.Start.Date = vevent.Start.ToString("yyyy-MM-dd");
                gevent.Start.TimeZone = gmtZone;

                gevent.End = new EventDateTime();
                gevent.End.Date = vevent.End.ToString("yyyy-MM-dd");
                gevent.End.TimeZone = gmtZone;
            }
            else
            {
                gevent.Start = new EventDateTime();
                gevent.Start.DateTime = vevent.Start.UTC;

                gevent.End = new EventDateTime();
                gevent.End.DateTime = vevent.End.UTC;
                gevent.End.TimeZone = gmtZone;
                gevent.Start.TimeZone = gmtZone;
            }

            // Category
            if (null != vevent.Category)
            {
                if (null == gevent.ExtendedProperties)
                {
                    gevent.ExtendedProperties = new Google.Apis.Calendar.v3.Data.Event.ExtendedPropertiesData();
                }
                if (null == gevent.ExtendedProperties.Private)
                {
                    gevent.ExtendedProperties.Private = new Dictionary<string, string>();
                }
                // Clearing first leaves the category as the only private extended property on the
                // event.
                gevent.ExtendedProperties.Private.Clear();
                gevent.ExtendedProperties.Private.Add("Wellenor-Categories", vevent.Category);
            }

            // Reminder
            if (vevent.Alarms != null && vevent.Alarms.Count > 0)
            {
                // Only the first alarm is sent, and only when its AlarmWellenor tag is alert, sms
                // or email; alert becomes Google's popup method.
                Alarm alarm = vevent.Alarms[0];
                if (alarm.Properties != null)
                {
                    if (alarm.Properties.ContainsKey("AlarmWellenor"))
                    {
                        string alarmTag = alarm.Properties["AlarmWellenor"].Value;
                        if ("alert" == alarmTag || "sms" == alarmTag || "email" == alarmTag)
                        {
                            EventReminder reminder = new EventReminder();

                            // The trigger counts back from the start, so its minutes are negated:
                            // a trigger of minus 15 minutes gives TotalMinutes -15 and a 15-minute
                            // reminder.
                            reminder.Minutes = -(int)alarm.Trigger.Duration.Value.TotalMinutes;
                            reminder.Method = alarm.Properties["AlarmWellenor"].Value;
                            if ("alert" == reminder.Method)
                            {
                                reminder.Method = "popup";
                            }

                            if (null == gevent.Reminders)
                            {
                                gevent.Reminders = new Google.Apis.Calendar.v3.Data.Event.RemindersData();
                            }
                            // The overrides list is replaced by this single reminder, and the
                            // calendar's default reminders are switched off.
                            gevent.Reminders.Overrides = new EventReminder[] { reminder };
                            gevent.Reminders.UseDefault = false;
                        }
                    }
                }
            }
        }

        static public void VtodoToGevent(Todo vtodo, Google.Apis.Calendar.v3.Data.Event gevent)
        {
            gevent.Summary = "MyTodos";
            gevent.Description = TodoAsDescription(vtodo);
            gevent.ICalUID = vtodo.UID.Value;
            gevent.Location = "todo";
            gevent.Recurrence = null;
            gevent.Start = new EventDateTime();
            gevent.Start.Date = "1970-01-15";
            gevent.End = new EventDateTime();
            gevent.End.Date = "1970-01-15";
        }

        /// <summary>
        /// Generate the iCalendar data from Google entry
        /// </summary>
        /// <param name="gevent"></param>
        /// <returns></returns>
        static public iCalendar GenerateIcalByGoogleEntry(Google.Apis.Calendar.v3.Data.Event gevent)
        {
            // Reads a to-do back out of a placeholder's description by parsing it as iCalendar
            // text after each tab is turned into a carriage return. A null description fails here
            // with a NullReferenceException before any parsing.
            string description = gevent.Description.Replace('\t', '\r');
            return BaseCalendar.LoadFromString(description);
        }

        /// <summary>
        /// Display the todo item by description.
        /// </summary>
        /// <param name="todo"></param>
        /// <returns></returns>
        static public string TodoAsDescription(Todo todo)
        {
            // Wraps the serialized to-do in a minimal VCALENDAR envelope with CRLF line ends, so
            // the description parses on its own as a whole calendar.
            UniqueComponentSerializer uniSerializer = new UniqueComponentSerializer(todo);

            string content = "BEGIN:VCALENDAR\r\n" +
                "VERSION:2.0\r\n" +
                "PRODID:DUMMY\r\n" +
                "CALSCALE:GREGORIAN\r\n"
                + uniSerializer.SerializeToString()
                + "END:VCALENDAR\r\n";

            return content;
        }

        /// <summary>
        /// Parses a to-do out of an event's description after unescaping each "\;" back to ";";
        /// returns the first to-do found, or null when there is none.
        /// </summary>
        static public Todo GetTodoFromEventDes(Event evt)
        {
            string strEvent = "";

            strEvent += evt.Description.Value.Replace(@"\;", ";") + "\r\n";

            iCalendar ical = BaseCalendar.LoadFromString(strEvent);

            if (null != ical.Todos && ical.Todos.Count > 0)
            {
                return ical.Todos[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Because the original ical file doesn't have a google uid, so we must
        /// delete and re-create one at the sync process.
        /// </summary>
        /// <param name="vevent"></param>
        /// <param name="myService"></param>
        /// <param name="id"></param>
        static public void UploadOldTodo(ref Event vevent, CalendarService myService, string id)
        {
            // Creates a new Google event from the local one, then writes the returned Google id
            // into UrlWellenor and the server's Updated time into Last_Modified. The event is
            // passed by ref but is changed in place.
            Google.Apis.Calendar.v3.Data.Event gevent = new Google.Apis.Calendar.v3.Data.Event();
            VeventToGevent(vevent, gevent);
            gevent = myService.Events.Insert(gevent, id).Execute();
            if (!vevent.Properties.ContainsKey("UrlWellenor"))
            {
                vevent.AddProperty("UrlWellenor", gevent.Id);
            }
            else
            {
                vevent.Properties["UrlWellenor"].Value = gevent.Id;
            }
            if (null == vevent.Last_Modified)
            {
                vevent.Last_Modified = new iCalDateTime();
            }
            vevent.Last_Modified.IsUniversalTime = true;
            vevent.Last_Modified.Value = gevent.Updated.GetValueOrDefault().ToUniversalTime();
        }

        #endregion

        #region Privates

        /// <summary>
        /// Swaps the WKST=DF marker in UTF-8 text for a concrete week start: SU when the general
        /// setting starts weeks on Sunday, MO otherwise. Only that exact marker is replaced; other
        /// WKST values are left as they are.
        /// </summary>
        static private byte[] ReplaceDefaultWeekStart(Byte[] bytes)
        {
            string str = System.Text.Encoding.UTF8.GetString(bytes);
            if (BaseCalendar.objSetting.ObjGeneralSetting.IsStartFromSunday)
            {
                str = str.Replace("WKST=DF", "WKST=SU");
            }
            else
            {
                str = str.Replace("WKST=DF", "WKST=MO");
            }
            return System.Text.Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Sorting the todo by GTODO-POSITION
        /// </summary>
        /// <param name="ical"></param>
        static public void SortGTodo(iCalendar ical)
        {
            // Rebuilds the calendar's to-do list in GTODO-POSITION order. To-dos with a position
            // are sorted ascending by repeated selection of the smallest. Those with a missing or
            // empty position follow in their original order, each placed 1000 above the one
            // before. Example: positions 3000, 1000 and 2000 plus two unpositioned to-dos come out
            // as 1000, 2000, 3000, 4000, 5000. With no positioned to-do, the first new position is
            // 100001000. Every present position must parse as a long.
            List<Todo> lTodo = new List<Todo>();
            List<Todo> dTodo = new List<Todo>();
            List<Todo> sTodo = new List<Todo>();
            foreach (Todo todo in ical.Todos)
            {
                lTodo.Add(todo);
            }

            int index = 0;
            int len = lTodo.Count;
            // get the todo without GTODO-POSITION property.
            // Default newly
            while (index < len)
            {
                // len shrinks with each removal and index advances only when nothing is removed,
                // so the item that slides into the freed slot is not skipped.
                Todo item = lTodo[index];
                if (!item.Properties.ContainsKey("GTODO-POSITION")
                    || item.Properties["GTODO-POSITION"].Value == "")
                {
                    dTodo.Add(item);
                    lTodo.Remove(item);
                    len--;
                }
                else
                {
                    index++;
                }
            }

            while (lTodo.Count > 0)
            {
                Todo item = lTodo[0];
                // search 
                foreach (Todo todo in lTodo)
                {
                    // min is re-read from the current best on each pass, so after a switch the
                    // remaining comparisons use the new minimum; ties keep the earlier to-do.
                    long min = long.Parse(item.Properties["GTODO-POSITION"].Value);
                    long compare = long.Parse(todo.Properties["GTODO-POSITION"].Value);
                    if (compare < min)
                    {
                        item = todo;
                    }
                }
                sTodo.Add(item);
                lTodo.Remove(item);
            }

            // remove all children
            while (ical.Todos.Count > 0)
            {
                // All to-dos are detached before any is re-added, so they return in the new order.
                ical.RemoveChild(ical.Todos[0]);
            }

            {
                long bottomPos = 100000000;
                if (sTodo.Count > 0)
                {
                    // The last sorted to-do holds the highest position, so new positions continue
                    // above it.
                    bottomPos = long.Parse(sTodo[sTodo.Count - 1].Properties["GTODO-POSITION"].Value);
                }

                foreach (Todo todo in dTodo)
                {
                    bottomPos += 1000;
                    if (todo.Properties.ContainsKey("GTODO-POSITION"))
                    {
                        todo.Properties["GTODO-POSITION"].Value = bottomPos.ToString();
                    }
                    else
                    {
                        todo.AddProperty("GTODO-POSITION", bottomPos.ToString());
                    }
                    // A to-do without LAST-MODIFIED (e.g. imported) gets one here.
                    if (null == todo.Last_Modified)
                    {
                        todo.Last_Modified = new iCalDateTime(DateTime.UtcNow);
                    }
                    // The stamp is refreshed even when one existed, so to-dos given a position
                    // here look changed to anything that compares Last_Modified.
                    todo.Last_Modified.Value = DateTime.UtcNow;
                    sTodo.Add(todo);
                }

                foreach (Todo todo in sTodo)
                {
                    ical.AddChild(todo);
                }
            }
        }

        /// <summary>
        /// Extends the base copy with the UrlWellenor Google id, so a copied event keeps its link
        /// to the server entry, and copies DTStamp when updateTime is set.
        /// </summary>
        protected override void VeventToVevent(Event src, Event dst, bool updateTime = false)
        {
            // UrlWellenor
            base.VeventToVevent(src, dst, updateTime);
            if (src.Properties.ContainsKey("UrlWellenor"))
            {
                if (!dst.Properties.ContainsKey("UrlWellenor"))
                {
                    dst.AddProperty("UrlWellenor", src.Properties["UrlWellenor"].Value);
                }
                else
                {
                    dst.Properties["UrlWellenor"].Value = src.Properties["UrlWellenor"].Value;
                }
            }
            if (updateTime)
            {
                dst.DTStamp = src.DTStamp;
            }
        }

        /// <summary>
        /// Like VeventToVevent, but it also carries GTODO-POSITION, so a to-do pulled from the
        /// server keeps its place in the sorted order. A property missing on src is left unchanged
        /// on dst, not removed.
        /// </summary>
        protected override void VtodoToVtodo(Todo src, Todo dst, bool updateTime = false)
        {
            // GTODO-POSITION
            // UrlWellenor
            base.VtodoToVtodo(src, dst, updateTime);
            if (src.Properties.ContainsKey("GTODO-POSITION"))
            {
                if (dst.Properties.ContainsKey("GTODO-POSITION"))
                {
                    dst.Properties["GTODO-POSITION"].Value = src.Properties["GTODO-POSITION"].Value;
                }
                else
                {
                    dst.AddProperty("GTODO-POSITION", src.Properties["GTODO-POSITION"].Value);
                }
            }
            if (src.Properties.ContainsKey("UrlWellenor"))
            {
                if (!dst.Properties.ContainsKey("UrlWellenor"))
                {
                    dst.AddProperty("UrlWellenor", src.Properties["UrlWellenor"].Value);
                }
                else
                {
                    dst.Properties["UrlWellenor"].Value = src.Properties["UrlWellenor"].Value;
                }
            }
            if (updateTime)
            {
                dst.DTStamp = src.DTStamp;
            }
        }

        /// <summary>
        /// Sort the todos
        /// </summary>
        private void SortTodo()
        {
            // Sorts the instance calendar under the same lock SetPosition takes.
            lock (this.ObjcalendarLock)
            {
                SortGTodo(this.icalObject);
            }
        }

        /// <summary>
        /// Update the google event entry by local vevent event
        /// </summary>
        /// <param name="ical">The local iCalendar data</param>
        /// <param name="icalBackup">The local iCalendar data</param>
        /// <param name="changedEvent">The changed vevent event</param>
        /// <param name="myService">The google Calendar service</param>
        private void UpdateGoogleEntryByEvent(iCalendar ical, iCalendar icalBackup, ChangedEvent changedEvent, CalendarService myService)
        {
            // Pushes one local event change to the server. Added inserts the event and records the
            // new Google id and Updated time locally. Modified fetches the server copy by its
            // stored id and lets the newer side win by comparing Last_Modified with Updated.
            // Deleted removes the server entry. Conflict (409) and not-found (404) answers are
            // handled per case below; any other error is rethrown to SyncWithRemote.
            Event vEvent = changedEvent.ObjEvent;
            Google.Apis.Calendar.v3.Data.Event gEvent = new Google.Apis.Calendar.v3.Data.Event();

            switch (changedEvent.ChType)
            {
                case ChangedComponent.ChangeType.Added:

                    try
                    {
                        // Convert vevent to google event for add
                        VeventToGevent(vEvent, gEvent);

                        // Insert the vevent to google cloud
                        gEvent = myService.Events.Insert(gEvent, calendarInfo.IdOnServer).Execute();
                        if (!vEvent.Properties.ContainsKey("UrlWellenor"))
                        {
                            vEvent.AddProperty("UrlWellenor", gEvent.Id);
                        }
                        else
                        {
                            vEvent.Properties["UrlWellenor"].Value = gEvent.Id;
                        }
                        // If LAST-MODIFIED is empty (could be due to import from outlook), create a LAST-MODIFIED tag
                        if (null == vEvent.Last_Modified)
                        {
                            vEvent.Last_Modified = new iCalDateTime();
                        }
                        vEvent.Last_Modified.IsUniversalTime = true;
                        vEvent.Last_Modified.Value = gEvent.Updated.GetValueOrDefault().ToUniversalTime();
                        SaveEvent(vEvent, true);
                    }
                    catch (Exception ex)
                    {
                        // Insert fails because UID already existed
                        if (ex.InnerException != null && ex.InnerException.Message.Contains("(409)"))
                        {
                            SysLog.AddLog("Calendar Information:");
                            SysLog.AddLog("\tName: " + this.calendarInfo.Name);
                            SysLog.AddLog("\tType: " + this.calendarInfo.CalendarType);
                            SysLog.AddLog("UpdateGoogleEntryByEvent, add event, exception: " + ex.Message + "\n" + ex.StackTrace);
                            vEvent.Copy(icalBackup);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    break;
                case ChangedComponent.ChangeType.Modified:
                    try
                    {
                        // Get the google calendar by id
                        string geventId = vEvent.Properties["UrlWellenor"].Value;
                        // A missing local Last_Modified counts as newer and pushes; equal times
                        // pull from the server, since the test is strictly greater.
                        gEvent = myService.Events.Get(calendarInfo.IdOnServer, geventId).Execute();

                        // Check the events is the same one
                        if (IsEventCompare(vEvent, gEvent))
                        {
                            // Compare the time
                            if (null == vEvent.Last_Modified || vEvent.Last_Modified.UTC > gEvent.Updated.GetValueOrDefault().ToUniversalTime())
                            {
                                // Convert the vevent to gevent and update it to google cloud
                                VeventToGevent(vEvent, gEvent);
                                // The server's reply is kept, so the local stamp set below equals
                                // the server's Updated time afterwards.
                                gEvent = myService.Events.Update(gEvent, calendarInfo.IdOnServer, gEvent.Id).Execute();

                                if (null == vEvent.Last_Modified)
                                {
                                    vEvent.Last_Modified = new iCalDateTime();
                                }
                                vEvent.Last_Modified.IsUniversalTime = true;
                                vEvent.Last_Modified.Value = gEvent.Updated.GetValueOrDefault().ToUniversalTime();
                                SaveEvent(vEvent, true);

                            }
                            else
                            {
                                // Update the local ical file
                                GeventToVevent(vEvent, gEvent);
                                SaveEvent(vEvent, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The id has deleted or the id is invalid
                        //  Remove the event from local side
                        if (ex.InnerException != null && (ex.InnerException.Message.Contains("(409)") || ex.InnerException.Message.Contains("(404)")))
                        {
                            SysLog.AddLog("Calendar Information:");
                            SysLog.AddLog("\tName: " + this.calendarInfo.Name);
                            SysLog.AddLog("\tType: " + this.calendarInfo.CalendarType);
                            SysLog.AddLog("Modify the event on google: " + ex.Message + "\n" + ex.StackTrace);
                            // A 404 or 409 means the server entry is gone or invalid, so the event
                            // is dropped from both the sync calendar and the instance calendar
                            // instead of being re-created.
                            BaseCalendar.RemoveVevent(ical, vEvent);
                            DeleteEvent(vEvent);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    break;
                case ChangedComponent.ChangeType.Deleted:
                    // Delete the google entry
                    try
                    {
                        //Get the Url
                        string evntId = vEvent.Properties["UrlWellenor"].Value;
                        // A 404 or 409 reply here means the entry is already gone and is only
                        // logged.
                        myService.Events.Delete(calendarInfo.IdOnServer, evntId).Execute();
                    }
                    catch (Exception ex)
                    {
                        // The id has deleted or the id is invalid
                        //nothing to do
                        if (ex.InnerException != null && (ex.InnerException.Message.Contains("(409)") || ex.InnerException.Message.Contains("(404)")))
                        {
                            SysLog.AddLog("Calendar Information:");
                            SysLog.AddLog("\tName: " + this.calendarInfo.Name);
                            SysLog.AddLog("\tType: " + this.calendarInfo.CalendarType);
                            SysLog.AddLog("Delete the event on google: " + ex.Message + "\n" + ex.StackTrace);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Update the google event entry by local todo event
        /// </summary>
        /// <param name="ical">The local iCalendar data</param>
        /// <param name="icalBackup">The local iCalendar data</param>
        /// <param name="changedTodo">The changed todo</param>
        /// <param name="myService">The google Calendar service</param>
        private void UpdateGoogleEntryByTodo(iCalendar ical, iCalendar icalBackup, ChangedTodo changedTodo, CalendarService myService)
        {
            // Same push logic as UpdateGoogleEntryByEvent, for to-dos carried as placeholder
            // events. On Modified, only the description of the fetched placeholder is replaced, so
            // its summary, date and location stay as VtodoToGevent wrote them. When the server
            // copy is not older, the to-do text is parsed from its description and copied over the
            // local to-do.
            Todo todo = changedTodo.ObjTodo;
            Google.Apis.Calendar.v3.Data.Event gevent = new Google.Apis.Calendar.v3.Data.Event();

            switch (changedTodo.ChType)
            {
                case ChangedComponent.ChangeType.Added:

                    try
                    {
                        // Convert vevent to google event for add
                        VtodoToGevent(todo, gevent);

                        // Insert the vevent to google cloud
                        gevent = myService.Events.Insert(gevent, calendarInfo.IdOnServer).Execute();
                        if (!todo.Properties.ContainsKey("UrlWellenor"))
                        {
                            todo.AddProperty("UrlWellenor", gevent.Id);
                        }
                        else
                        {
                            todo.Properties["UrlWellenor"].Value = gevent.Id;
                        }
                        // If LAST-MODIFIED is empty (could be due to import from outlook), create a LAST-MODIFIED tag
                        if (null == todo.Last_Modified)
                        {
                            todo.Last_Modified = new iCalDateTime();
                        }
                        todo.Last_Modified.IsUniversalTime = true;
                        todo.Last_Modified.Value = gevent.Updated.GetValueOrDefault().ToUniversalTime();
                        SaveTodo(todo, true);
                    }
                    catch (Exception ex)
                    {
                        // Insert fails because UID already existed
                        if (ex.InnerException != null && ex.InnerException.Message.Contains("(409)"))
                        {
                            // Only 409 is absorbed on insert; any other failure aborts the whole
                            // sync.
                            SysLog.AddLog("Add the event to google: " + ex.Message);
                            todo.Copy(icalBackup);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    break;
                case ChangedComponent.ChangeType.Modified:
                    try
                    {
                        // Get the google calendar by id
                        string geventId = todo.Properties["UrlWellenor"].Value;
                        gevent = myService.Events.Get(calendarInfo.IdOnServer, geventId).Execute();

                        // compare the last modified time, if the changed component has
                        // the empty LAST-MODIFIED, it will be updated at most.
                        if (null == todo.Last_Modified || todo.Last_Modified.UTC > gevent.Updated.GetValueOrDefault().ToUniversalTime())
                        {
                            gevent.Description = TodoAsDescription(todo);
                            gevent = myService.Events.Update(gevent, calendarInfo.IdOnServer, gevent.Id).Execute();

                            if (null == todo.Last_Modified)
                            {
                                todo.Last_Modified = new iCalDateTime();
                            }

                            todo.Last_Modified.IsUniversalTime = true;
                            todo.Last_Modified.Value = gevent.Updated.GetValueOrDefault().ToUniversalTime();
                            SaveTodo(todo, true);
                        }
                        else
                        {
                            // Update the local ical file
                            // if the google server has not the new version.
                            iCalendar todoIcalendar = GenerateIcalByGoogleEntry(gevent);
                            if (null != todoIcalendar && null != todoIcalendar.Todos && todoIcalendar.Todos.Count > 0)
                            {
                                // When the parsed to-do lacks UrlWellenor or GTODO-POSITION, the
                                // local values are kept, so the link to the server entry and the
                                // sort order survive the pull.
                                this.VtodoToVtodo(todoIcalendar.Todos[0], todo);
                                if (null == todo.Last_Modified)
                                {
                                    todo.Last_Modified = new iCalDateTime();
                                }
                                todo.Last_Modified.IsUniversalTime = true;
                                todo.Last_Modified.Value = gevent.Updated.GetValueOrDefault().ToUniversalTime();
                                SaveTodo(todo, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The id has deleted or the id is invalid
                        //  Remove the event from local side
                        if (ex.InnerException != null && (ex.InnerException.Message.Contains("(409)") || ex.InnerException.Message.Contains("(404)")))
                        {
                            SysLog.AddLog("Modify the event on google: " + ex.InnerException.Message);
                            // A 404 or 409 drops the to-do locally, from both the sync calendar
                            // and the instance calendar.
                            ical.RemoveChild(todo);
                            DeleteTodo(todo);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    break;
                case ChangedComponent.ChangeType.Deleted:
                    // Delete the google entry
                    try
                    {
                        // The remote id is the one stored when the to-do was added or downloaded.
                        myService.Events.Delete(calendarInfo.IdOnServer, todo.Properties["UrlWellenor"].Value).Execute();
                    }
                    catch (Exception ex)
                    {
                        // The id has deleted or the id is invalid
                        //nothing to do
                        if (ex.InnerException != null && (ex.InnerException.Message.Contains("(409)") || ex.InnerException.Message.Contains("(404)")))
                        {
                            SysLog.AddLog("Delete the event on google: " + ex.InnerException.Message);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes the first local to-do whose UID equals the cancelled entry's iCalendar UID, from
        /// both the sync calendar and the instance calendar; the backup is not consulted.
        /// </summary>
        private void DelIcalTodo(iCalendar ical, iCalendar icalBackup, Google.Apis.Calendar.v3.Data.Event entry)
        {
            // Remove the ical for
            foreach (Todo todo in ical.Todos)
            {
                // A remote deletion is matched to the local to-do by its iCalendar UID, as
                // UpdateIcalTodo matches an update.
                if (todo.UID.Value == entry.ICalUID)
                {
                    ical.RemoveChild(todo);
                    DeleteTodo(todo);
                    // Leaving the loop right after the removal stops iteration over the collection
                    // that was just changed, and removes at most one to-do.
                    break;
                }
            }
        }

        /// <summary>
        /// Applies one live remote to-do entry in one of three cases. If it is present locally, it
        /// is pulled when the server copy is newer. If it is absent locally but present in the
        /// backup, it was deleted locally, so the server entry is deleted. If it is absent from
        /// both, it is new on the server and is created locally.
        /// </summary>
        private void UpdateIcalTodo(iCalendar ical, iCalendar icalBackup, Google.Apis.Calendar.v3.Data.Event entry, CalendarService service)
        {
            bool localExist = false;
            bool backupExist = false;
            Todo localTodo = null;

            //search for local todo item
            foreach (Todo todo in ical.Todos)
            {
                if (todo.UID.Value == entry.ICalUID)
                {
                    localTodo = todo;
                    localExist = true;
                    break;
                }
            }
            //search for backup todo item
            if (null != icalBackup)
            {
                foreach (Todo todo in icalBackup.Todos)
                {
                    if (todo.UID.Value == entry.ICalUID)
                    {
                        backupExist = true;
                        break;
                    }
                }
            }

            if (localExist)
            {
                // The GClient gives the Entry.Updated the local time.
                // While the Wellenor-Task on google gives the Entry.Updated the UTC time.
                // So I convert it to the UTC to keep the right time.
                DateTime entryTime = entry.Updated.GetValueOrDefault().ToUniversalTime();
                // The rebuilt value drops fractions of a second: an Updated time of 12:30:05.8
                // becomes 12:30:05, which is not later than a local stamp of 12:30:05, so no pull
                // happens.
                entryTime = new DateTime(entryTime.Year, entryTime.Month, entryTime.Day,
                                        entryTime.Hour, entryTime.Minute, entryTime.Second);
                if (null == localTodo.Last_Modified || entryTime > localTodo.Last_Modified.UTC)
                {
                    this.UpdateIcalTodoByGoogleEntry(localTodo, entry);
                }
            }
            else
            {
                // Remove
                if (backupExist && !localExist)
                {
                    // Remove the event in backup file
                    // A list read before the sync pushed this local deletion still shows the entry;
                    // the server then answers that it is gone, which is no error.
                    try
                    {
                        service.Events.Delete(calendarInfo.IdOnServer, entry.Id).Execute();
                    }
                    catch (Exception ex)
                    {
                        // Only 404 and 409 are swallowed; an exception without an inner exception
                        // is rethrown.
                        if (ex.InnerException == null || !(ex.InnerException.Message.Contains("(409)") || ex.InnerException.Message.Contains("(404)")))
                            throw ex;
                    }
                }
                else if (!localExist && !backupExist)
                {
                    // The backup file doesn't exist, so it should be
                    // Created by the google cloud
                    CreateIcalTodoByGoogleEntry(ical, entry);
                }
            }
        }

        /// <summary>
        /// Update the ical by the google entry
        /// </summary>
        /// <param name="todo"></param>
        /// <param name="entry"></param>
        private void UpdateIcalTodoByGoogleEntry(Todo todo, Google.Apis.Calendar.v3.Data.Event entry)
        {
            // Get the ical data from Description
            iCalendar todoIcalendar = GenerateIcalByGoogleEntry(entry);
            // The parsed to-do is copied over the local one, stamped with the server's Updated
            // time and saved; a description with no to-do leaves the local to-do untouched.
            if (null != todoIcalendar && todoIcalendar.Todos.Count > 0)
            {
                this.VtodoToVtodo(todoIcalendar.Todos[0], todo);

                if (null == todo.Last_Modified)
                {
                    todo.Last_Modified = new iCalDateTime();
                }

                todo.Last_Modified.IsUniversalTime = true;
                todo.Last_Modified.Value = entry.Updated.GetValueOrDefault().ToUniversalTime();
                this.SaveTodo(todo, false);
            }
        }

        /// <summary>
        /// Update the ical file by the google entry
        /// </summary>
        /// <param name="ical"></param>
        /// <param name="entry"></param>
        private void CreateIcalTodoByGoogleEntry(iCalendar ical, Google.Apis.Calendar.v3.Data.Event entry)
        {
            // Get the ical data from Description
            iCalendar todoIcalendar = GenerateIcalByGoogleEntry(entry);
            // The new to-do takes the entry's iCalendar UID and Google id, so later syncs match it
            // by UID and address it by id. It is added both to the sync calendar passed in and to
            // this instance's calendar.
            if (null != todoIcalendar && todoIcalendar.Todos.Count > 0)
            {
                // Add the additional information from google event.
                todoIcalendar.Todos[0].UID.Value = entry.ICalUID;
                todoIcalendar.Todos[0].AddProperty("UrlWellenor", entry.Id);
                if (null == todoIcalendar.Todos[0].Last_Modified)
                {
                    todoIcalendar.Todos[0].Last_Modified = new iCalDateTime();
                }
                todoIcalendar.Todos[0].Last_Modified.IsUniversalTime = true;
                todoIcalendar.Todos[0].Last_Modified.Value = entry.Updated.GetValueOrDefault().ToUniversalTime();

                ical.AddChild(todoIcalendar.Todos[0]);
                this.AddChild(todoIcalendar.Todos[0]);
            }
        }

        #endregion
    }
}
