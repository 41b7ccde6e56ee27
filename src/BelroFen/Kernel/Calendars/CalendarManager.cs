using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Windows.Forms;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using DDay.iCal.Serialization;
using System.Globalization;
using System.Drawing;


namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// XmlSerializer writes this object under a &lt;Root&gt; element, taking its public fields and
    /// public read/write properties. Members marked XmlIgnore and all private fields stay out of
    /// the file. Deserializing runs the parameterless constructor, so every loaded object gets its
    /// own sync thread, created but not started.
    /// </summary>
    [XmlRoot("Root")]
    public class CalendarManager
    {
        /// <summary>
        /// Guards the creation of the shared instance. Instance() takes this lock on every call,
        /// not only the first one.
        /// </summary>
        private static object instanceLock = new object();
        /// <summary>
        /// Holds the shared manager. It stays null until Instance() succeeds, and it is set back to
        /// null when loading the file throws.
        /// </summary>
        private static CalendarManager instance = null;
        /// <summary>
        /// Settings are read once, when the type is initialized. They supply the file paths, the
        /// sync interval and the rotating colour index.
        /// </summary>
        private static Setting objSetting = Setting.Instance();
        /// <summary>
        /// The file path is copied once when the type is initialized, so a later change to
        /// AppCalendarFile is not seen by this class.
        /// </summary>
        private static string cfgFilename = objSetting.AppCalendarFile;

        // Save the calendar categories
        [XmlArray("Categories")]
        public volatile List<CalendarCategory> ListCategory = new List<CalendarCategory>();


        // Save account info for google login
        [XmlArray("GoogleAccounts")]
        public List<AccountInfo> googleAccount = new List<AccountInfo>();

        // Save account info for CalDAV login
        [XmlArray("CalDAVAccounts")]
        public List<AccountInfo> caldavAccount = new List<AccountInfo>();

        // Save account info for iCloud login
        [XmlArray("iCloudAccounts")]
        public List<AccountInfo> iCloudAccount = new List<AccountInfo>();

        /// <summary>
        /// This field is private, so it is never written to the file. BuildCalendarCollection
        /// rebuilds it from the active calendars.
        /// </summary>
        private iCalendarCollection calCollection = new iCalendarCollection();

        /// <summary>
        /// The constructor sets this to false. When a file is loaded, the stored value is read back
        /// from the NeedUpdate element.
        /// </summary>
        [XmlElement("NeedUpdate")]
        public bool NeedUpdate { get; set; }

        // Use as synchronized
        private object listMutex = new object();
        private log4net.ILog log;

        /// <summary>
        /// Raised on the sync thread, not on the UI thread, once for each calendar whose
        /// SyncWithRemote returns true. Handlers that touch WinForms controls have to marshal the
        /// call back to the UI thread.
        /// </summary>
        public event EventHandler CalendarSyncEvent;

        /// <summary>
        /// Runs for Instance(), for the Lite loaders and for every deserialization. The thread it
        /// creates is not started here. IsBackground is false, so once started the thread keeps the
        /// process alive until StopSyncThread makes it return.
        /// </summary>
        private CalendarManager()
        {
            log = log4net.LogManager.GetLogger("BelroFen");
            NeedUpdate = false;
            SyncFailed = false;
            IsSyncing = false;
            syncThread = new Thread(new ThreadStart(SyncThread));
            syncThread.IsBackground = false;
        }

        /// <summary>
        /// A Thread can be started only once. Only Instance() calls this, and only on the shared
        /// manager.
        /// </summary>
        private void StartSyncThread()
        {
            syncThread.Start();
        }

        //thread function for syncing
        private void SyncThread()
        {
            //wait for the app to be fully initialized
            Thread.Sleep(5000);

            // Each pass reads the interval from the settings again, so a changed interval takes
            // effect on the next pass. A pass that synced something loops again at once; a pass
            // with nothing to do sleeps for two seconds.
            while (true)
            {
                int checkInterval = objSetting.ObjGeneralSetting.SyncGoogleInterval;

                // GetAllCalendars returns a copy made under the lock, so calendars added or
                // removed during the pass do not disturb this loop.
                List<CalendarInfo> listCalendars = GetAllCalendars();
                List<CalendarInfo> listSyncCalendar = new List<CalendarInfo>();

                if (stopThread)
                    return;

                // From 21:00 until 04:59 local time the interval is raised to at least 60 minutes.
                if (DateTime.Now.Hour >= 21 || DateTime.Now.Hour < 5)
                {
                    if (checkInterval < 60)
                    {
                        checkInterval = 60;
                    }
                }

                // The interval is in minutes and never drops below 20. For example, a setting of 5
                // becomes 20 by day and 60 by night, while a setting of 90 stays 90 at all hours.
                if (checkInterval < 20) checkInterval = 20;

                // With no calendars there is nothing to sync, so a pending Synchronize request is
                // dropped here rather than kept for later.
                if (listCalendars.Count == 0)
                {
                    IsSyncing = false;
                    NeedSyncAllCalendars = false;
                    Thread.Sleep(2000);
                    continue;
                }
                
                //if the user press the Synchronize button, should sync overall the calendars
                if (NeedSyncAllCalendars)
                {
                    // Every calendar is queued, including ones whose CalObject is null. Those are
                    // skipped later, in the sync loop.
                    foreach (CalendarInfo info in listCalendars)
                    {
                        IsSyncing = true;
                        listSyncCalendar.Add(info);
                    }
                    NeedSyncAllCalendars = false;
                }
                else
                {
                    foreach (CalendarInfo info in listCalendars)
                    {
                        // Automatic syncing looks only at calendars whose iCal object has been
                        // loaded.
                        if (info.CalObject != null && info.CalObject.HasiCalObject)
                        {
                            // The write time is read from the file on disk on every pass, so edits
                            // made outside this class are noticed.
                            info.LastModifyTime = File.GetLastWriteTime(info.LocalPath);

                            TimeSpan span = new TimeSpan(DateTime.Now.Ticks - info.LastModifyTime.Ticks);
                            // A calendar is pushed once its file is newer than the last sync and
                            // has not changed for 10 seconds. For example, a file written at
                            // 10:00:00 is picked up on the first pass after 10:00:10.
                            if (info.LastModifyTime > info.LastSyncTime && span.TotalSeconds >= 10)
                            {
                                IsSyncing = true;
                                listSyncCalendar.Add(info);
                            }
                            else
                            {
                                // Otherwise the calendar is due once the full interval has passed
                                // since its last sync. With an interval of 20 minutes, that means
                                // 1200 seconds.
                                span = new TimeSpan(DateTime.Now.Ticks - info.LastSyncTime.Ticks);
                                if (span.TotalSeconds >= checkInterval * 60)
                                {
                                    IsSyncing = true;
                                    listSyncCalendar.Add(info);
                                }
                            }
                        }
                    }
                }

                if (stopThread)
                    return;
                
                // Nothing is due. IsSyncing is cleared so the UI stops showing progress, and the
                // thread waits two seconds.
                if (listSyncCalendar.Count == 0)
                {
                    IsSyncing = false;
                    Thread.Sleep(2000);
                    continue;
                }

                //sync with server
                bool fileChange = false;
                foreach (CalendarInfo info in listSyncCalendar)
                {
                    // StopSyncThread is checked between calendars, so a stop request waits only
                    // for the SyncWithRemote call already running.
                    if (stopThread)
                        return;

                    if (info.CalObject == null)
                        continue;
                    
                    // SyncWithRemote returning true is the only thing that raises
                    // CalendarSyncEvent.
                    if (info.CalObject.SyncWithRemote())
                    {
                        if (this.CalendarSyncEvent != null)
                            this.CalendarSyncEvent(this, new EventArgs());
                    }

                    // The timestamp is set whatever SyncWithRemote returned, so this calendar is
                    // not retried until its interval passes again or its file changes again.
                    info.LastSyncTime = DateTime.Now;

                    // Calendar objects set NeedSave. It is cleared here, and all saves from one
                    // pass are combined into a single SaveToFile.
                    if (info.NeedSave)
                    {
                        info.NeedSave = false; 
                        fileChange = true;
                    }
                }

                if (fileChange)
                {
                    // SaveToFile takes listMutex and rewrites the whole configuration file.
                    SaveToFile();
                }
            }
        }

        /// <summary>
        /// Adds the account, or updates it if one with the same AccountID exists. For an existing
        /// account only the password is replaced and its other fields stay as they are. No lock is
        /// taken and nothing is written to disk until SaveToFile runs.
        /// </summary>
        public void AddGoogleAccount(AccountInfo info)
        {
            foreach (AccountInfo existingInfo in googleAccount)
            {
                if (existingInfo.AccountID == info.AccountID)
                {
                    existingInfo.Password = info.Password;
                    return;
                }
            }
            this.googleAccount.Add(info);

        }

        /// <summary>
        /// Same add-or-update rule as AddGoogleAccount, matched on AccountID, but for the CalDAV
        /// list.
        /// </summary>
        public void AddCalDavAccount(AccountInfo info)
        {
            foreach (AccountInfo existingInfo in caldavAccount)
            {
                if (existingInfo.AccountID == info.AccountID)
                {
                    existingInfo.Password = info.Password;
                    return;
                }
            }
            this.caldavAccount.Add(info);
        }

        /// <summary>
        /// Same add-or-update rule as AddGoogleAccount, matched on AccountID, but for the iCloud
        /// list.
        /// </summary>
        public void AddiCloudAccount(AccountInfo info)
        {
            foreach (AccountInfo existingInfo in iCloudAccount)
            {
                if (existingInfo.AccountID == info.AccountID)
                {
                    existingInfo.Password = info.Password;
                    return;
                }
            }
            this.iCloudAccount.Add(info);
        }

        /// <summary>
        /// Files a calendar by category name. A blank name means the category named "Default". When
        /// no category matches, a new CalendarCategory of that name (or "Default") is created and
        /// appended. CalObject must not be null here.
        /// </summary>
        public void AddCalendarInfo(CalendarInfo calendarInfo, string categoryName = "")
        {

            lock (listMutex)
            {
                CalendarCategory calCategory = null;
                // The calendar object's properties are attached while the lock is held, before the
                // calendar is filed into a category.
                calendarInfo.CalObject.AttachPropertiestoCalendar();
                // Trim is used only to test for a blank name. Matching uses the name exactly as
                // given, so " Work " does not match a category named "Work".
                if (categoryName.Trim() != "")
                {
                    foreach (CalendarCategory cate in this.ListCategory)
                    {
                        if (cate.Name == categoryName)
                        {
                            calCategory = cate;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (CalendarCategory cate in this.ListCategory)
                    {
                        if (cate.Name == "Default")
                        {
                            calCategory = cate;
                            break;
                        }
                    }


                }
                // No category matched, so the new category is appended to the end of ListCategory.
                if (calCategory == null)
                {
                    calCategory = new CalendarCategory();
                    if (categoryName.Trim() != "")
                        calCategory.Name = categoryName;
                    this.ListCategory.Add(calCategory);
                }

                calCategory.ListItem.Add(calendarInfo);

            }
        }

        /// <summary>
        /// Categories are matched by CategoryId, not by name. If an existing category has that id,
        /// the item joins it and the category object passed in is dropped. Otherwise the passed
        /// category receives the item and is appended to ListCategory. The item is not checked for
        /// duplicates.
        /// </summary>
        public void AddCalendarInfo(CalendarCategory category, CalendarInfo item)
        {
            bool isOldCate = false;
            CalendarCategory oldCate = null;
            // This runs before the lock is taken, unlike the other overload. CalObject must not be
            // null here.
            item.CalObject.AttachPropertiestoCalendar();
            lock (listMutex)
            {
                foreach (CalendarCategory cate in this.ListCategory)
                {
                    if (cate.CategoryId == category.CategoryId)
                    {
                        oldCate = cate;
                        isOldCate = true;
                        break;
                    }
                }
                if (isOldCate)
                {
                    oldCate.ListItem.Add(item);
                }
                else
                {
                    category.ListItem.Add(item);
                    ListCategory.Add(category);
                }
            }
        }

        /// <summary>
        /// Counts calendars in every category except those of type GoogleTask and iCloudTodo. For
        /// example, two Local calendars plus one GoogleTask list give 2.
        /// </summary>
        public int GetCalendarTotalNum()
        {
            int i = 0;
            lock (listMutex)
            {
                foreach (CalendarCategory category in ListCategory)
                {
                    foreach (CalendarInfo info in category.ListItem)
                    {
                        if (info.CalendarType == "GoogleTask" || info.CalendarType == "iCloudTodo")
                            continue;
                        i++;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Creates two Local calendars, Work and Home. Each is filed with a new category object
        /// named Default, and CreateLocalCalendars swallows any error it meets.
        /// </summary>
        public void CreateDefaultCalendars()
        {
            CreateLocalCalendars("Work");
            CreateLocalCalendars("Home");
        }

        /// <summary>
        /// Matches by CalendarID. The matching calendar gets AsDefault true and every other
        /// calendar gets false, so if nothing matches, no calendar is left as default. The change
        /// is not saved to disk.
        /// </summary>
        public void SetDefaultCalendar(CalendarInfo info)
        {
            List<CalendarInfo> calendars = new List<CalendarInfo>();
            GetCalendars(calendars);
            foreach (CalendarInfo eachinfo in calendars)
            {
                if (eachinfo.CalendarID == info.CalendarID)
                {
                    eachinfo.AsDefault = true;
                }
                else
                {
                    eachinfo.AsDefault = false;
                }
            }
        }

        /// <summary>
        /// Only the first category whose list contains the calendar is changed. If the removed
        /// calendar was the selected one, SelectedCalendar is cleared. The method returns false
        /// when no category holds the calendar. The file is not rewritten here.
        /// </summary>
        public bool RemoveCalendarInfo(CalendarInfo info)
        {
            lock (listMutex)
            {
                foreach (CalendarCategory category in ListCategory)
                {
                    if (category.ListItem.Contains(info))
                    {
                        if (info == SelectedCalendar)
                            SelectedCalendar = null;
                        category.ListItem.Remove(info);
                        info.RemoveCalendarInfoInReg("");
                        return true;
                    }
                }
            }
            return false;
        }

        //function:move and exchange calendarinfo
        public bool MoveCalendarTo(CalendarInfo cal, CalendarInfo destCal)
        {
            // A calendar moved onto itself is a no-op and returns false.
            if (cal.CalendarID == destCal.CalendarID) return false;
            // Both categories are looked up by CalendarID before listMutex is taken.
            CalendarCategory sourceCate = GetCategoryByCalendar(cal);
            CalendarCategory destCate = GetCategoryByCalendar(destCal);
            if (sourceCate == null) return false;
            if (destCate == null) return false;
            lock (listMutex)
            {
                // Within the same category the two calendars swap positions. Otherwise the moved
                // calendar is inserted just before destCal and then removed from its source.
                if (destCate == sourceCate)//exchange
                {
                    // Within one category the two calendars swap places. For example, [A, B, C]
                    // with A dropped on C becomes [C, B, A].
                    ExchangeItem(destCate.ListItem.IndexOf(destCal), destCate.ListItem.IndexOf(cal), destCate);
                    return true;
                }
                else
                {
                    // The calendar is inserted before the removal. For example, moving A onto Y in
                    // [X, Y] gives [X, A, Y], and A is then removed from its old category.
                    destCate.ListItem.Insert(destCate.ListItem.IndexOf(destCal), cal);
                    sourceCate.ListItem.Remove(cal);
                    return true;
                }
            }
        }
        /// <summary>
        /// The calendar is removed first, then inserted at index. An index greater than Count puts
        /// it at the front, while an index equal to Count appends it. Within one category the
        /// removal shifts later positions: [A, B, C] with A moved to index 2 gives [B, C, A].
        /// </summary>
        public bool MoveCalendarTo(CalendarInfo cal, CalendarCategory destCate, int index = 0)
        {
            CalendarCategory sourceCate = GetCategoryByCalendar(cal);
            if (sourceCate == null) return false;
            if (destCate == null) return false;
            lock (listMutex)
            {
                sourceCate.ListItem.Remove(cal);
                if (index > destCate.ListItem.Count) index = 0;
                destCate.ListItem.Insert(index, cal);
                return true;
            }
        }

        /// <summary>
        /// Returns true only when a different category, one with another CategoryId, already uses
        /// exactly the same name. The comparison is case-sensitive, a null category gives false,
        /// and no lock is taken.
        /// </summary>
        public bool IsCategoryNameExist(CalendarCategory cate)
        {
            if (cate == null) return false;
            foreach (CalendarCategory category in this.ListCategory)
            {
                if (cate.Name == category.Name && category.CategoryId != cate.CategoryId) return true;
            }
            return false;
        }

        /// <summary>
        /// Uses an exact, case-sensitive string comparison on Url across a copy of every calendar.
        /// </summary>
        public bool IsUrlExists(string url)
        {
            List<CalendarInfo> list = GetAllCalendars();
            foreach (CalendarInfo info in list)
            {
                if (info.Url == url)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// The category's calendars are dropped along with it. SelectedCalendar is cleared if it
        /// was one of them. A category that is not in the list is ignored.
        /// </summary>
        public void RemoveCategory(CalendarCategory item)
        {
            lock (listMutex)
            {
                if (ListCategory.Contains(item))
                {
                    foreach (CalendarInfo info in item.ListItem)
                    {
                        if (info == SelectedCalendar)
                            SelectedCalendar = null;
                    }
                    ListCategory.Remove(item);
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates any existing file. Holding listMutex keeps the category lists
        /// still while the serializer walks them. This runs from the sync thread, from the import,
        /// and from any caller.
        /// </summary>
        public void SaveToFile()
        {
            lock (listMutex)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CalendarManager));
                using (FileStream stream = new FileStream(cfgFilename, FileMode.Create))
                {
                    serializer.Serialize(stream, this);
                }
            }
        }


        /// <summary>
        /// Returns a new list, so callers can iterate it while the category lists change. The
        /// CalendarInfo objects inside are shared, not copied.
        /// </summary>
        public List<CalendarInfo> GetAllCalendars()
        {
            List<CalendarInfo> result = new List<CalendarInfo>();
            lock (listMutex)
            {
                foreach (CalendarCategory category in ListCategory)
                {
                    result.AddRange(category.ListItem.ToArray());
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps only calendars whose CanCreateEvent is true, in category order.
        /// </summary>
        public List<CalendarInfo> GetEventCalendars()
        {
            List<CalendarInfo> controlCalendarList = new List<CalendarInfo>();
            lock (listMutex)
            {
                foreach (CalendarCategory category in ListCategory)
                {
                    foreach (CalendarInfo info in category.ListItem)
                    {
                        if (info.CanCreateEvent)
                        {
                            controlCalendarList.Add(info);
                        }
                    }
                }
            }
            return controlCalendarList;
        }

        /// <summary>
        /// Keeps only calendars whose CanCreateTodo is true, in category order.
        /// </summary>
        public List<CalendarInfo> GetTodoCalendars()
        {
            List<CalendarInfo> controlCalendarList = new List<CalendarInfo>();
            lock (listMutex)
            {
                foreach (CalendarCategory category in ListCategory)
                {
                    foreach (CalendarInfo info in category.ListItem)
                    {
                        if (info.CanCreateTodo)
                        {
                            controlCalendarList.Add(info);
                        }
                    }
                }
            }
            return controlCalendarList;
        }

        /// <summary>
        /// Clears the caller's list first and then fills it under the lock, so the caller ends up
        /// with its own snapshot.
        /// </summary>
        public void GetCalendars(List<CalendarInfo> calendars)
        {
            calendars.Clear();
            lock (listMutex)
            {
                foreach (CalendarCategory category in ListCategory)
                {
                    foreach (CalendarInfo info in category.ListItem)
                    {
                        calendars.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// The calendar objects are asked for one extra month on each side of the range. Each
        /// occurrence is then checked against the exact startDate and endDate below. The result is
        /// sorted.
        /// </summary>
        public void GetEvents(List<CalendarEvent> calendarEventList, DateTime startDate, DateTime endDate)
        {
            
            iCalDateTime fromTime = new iCalDateTime();
            iCalDateTime endTime = new iCalDateTime();
            // Whether ToUniversalTime is applied depends on how a freshly built iCalDateTime
            // reports IsUniversalTime.
            if (fromTime.IsUniversalTime)
            {
                fromTime.Value = startDate.AddMonths(-1).ToUniversalTime();
            }
            else
            {
                fromTime.Value = startDate.AddMonths(-1);
            }
            if (endTime.IsUniversalTime)
            {
                endTime.Value = endDate.AddMonths(1).ToUniversalTime();
            }
            else
            {
                endTime.Value = endDate.AddMonths(1);
            }
            calendarEventList.Clear();
            List<CalendarInfo> listCalendars = new List<CalendarInfo>();
            GetCalendars(listCalendars);
            foreach (CalendarInfo info in listCalendars)
            {
                if (!info.IsActive) continue;
                if (info.CalObject == null) continue;
                if (!info.CalObject.HasiCalObject) continue;
                // GoogleTask calendars are skipped here, but iCloudTodo calendars are not.
                if (info.CalendarType == "GoogleTask") continue;
                
                List<Occurrence> listOccurrences = info.CalObject.GetEvents(fromTime, endTime);
                RemoveRecurrenceIDRepeat(listOccurrences);
                foreach (Occurrence occurrence in listOccurrences)
                {
                    Event ev = occurrence.Component as Event;
                    if (ev == null)
                        continue;

                    // Fetch only events
                    if (ev.IsActive() == false)
                        continue;

                    // && binds tighter than ||, so there are three cases: the occurrence starts
                    // inside the range, ends inside it, or spans it. Example: for a range of 1 Mar
                    // 00:00–23:59:59, an event from 28 Feb 22:00 to 1 Mar 02:00 passes the second
                    // test. An event ending exactly at startDate is excluded.
                    if (occurrence.Period.StartTime.UTC.ToLocalTime() >= startDate 
                        && occurrence.Period.StartTime.UTC.ToLocalTime() <= endDate
                        || occurrence.Period.EndTime.UTC.ToLocalTime() > startDate
                        && occurrence.Period.EndTime.UTC.ToLocalTime() <= endDate
                        || occurrence.Period.StartTime.UTC.ToLocalTime() < startDate && occurrence.Period.EndTime.UTC.ToLocalTime() > endDate)
                    {
                        calendarEventList.Add(new CalendarEvent(info, occurrence));
                    }
                }
            }

            // CalendarEvent.CompareEvent decides the final order.
            calendarEventList.Sort(CalendarEvent.CompareEvent);
        }

        /// <summary>
        /// Matches by case-sensitive substring in summary, location or description. An empty
        /// searchStr therefore matches every event that has any of those three values. Each
        /// matching event adds at most one entry: the first occurrence found between its DTStart
        /// and DTEnd.
        /// </summary>
        public void GetSearchResult(List<CalendarEvent> ListOccurrence, string searchStr)
        {
            ListOccurrence.Clear();
            List<CalendarInfo> ListCalInfo = new List<CalendarInfo>();
            GetCalendars(ListCalInfo);
            foreach (CalendarInfo info in ListCalInfo)
            {
                foreach (Event evt in info.CalObject.Events)
                {
                    bool IsExist = false;
                    if (evt.Summary != null && evt.Summary.Value.Contains(searchStr))
                        IsExist = true;
                    if (evt.Location != null && evt.Location.Value.Contains(searchStr))
                        IsExist = true;
                    if (evt.Description != null && evt.Description.Value.Contains(searchStr))
                        IsExist = true;

                    if (IsExist)
                    {
                        List<Occurrence> evtOccurrences = evt.GetOccurrences(evt.DTStart, evt.DTEnd);
                        if (evtOccurrences.Count > 0)
                        {
                            ListOccurrence.Add(new CalendarEvent(info,evtOccurrences[0]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The day runs from 00:00:00 to 23:59:59. An occurrence counts if it starts on or before
        /// that date and its end, less one second, falls on or after it. So an event from 09:00 on
        /// the 3rd until 00:00 on the 4th is listed on the 3rd only.
        /// </summary>
        public void GetOccurrenceByDate(List<Occurrence> occurrenceList, DateTime dateTime)
        {
            List<CalendarEvent> listEvents = new List<CalendarEvent>();
            DateTime StartTime = dateTime.Date;
            DateTime endTime = dateTime.Date.AddDays(1).AddSeconds(-1);
            GetEvents(listEvents, StartTime, endTime);

            // The output list is cleared only after GetEvents finishes, so it is filled entirely
            // from the freshly filtered events.
            occurrenceList.Clear();
            foreach (CalendarEvent evt in listEvents)
            {
                if (evt.ObjOccurrence.Period.StartTime.UTC.ToLocalTime().Date <= dateTime.Date && evt.ObjOccurrence.Period.EndTime.UTC.ToLocalTime().AddSeconds(-1).Date >= dateTime.Date)
                {
                    occurrenceList.Add(evt.ObjOccurrence);
                }
            }
            RemoveRecurrenceIDRepeat(occurrenceList);
        }


        /// <summary>
        /// Uses the same day window and the same filter as GetOccurrenceByDate, but returns a new
        /// list instead of filling one the caller passes in.
        /// </summary>
        public List<Occurrence> FindEventByDate(DateTime dateTime)
        {
            List<Occurrence> resultEventList = new List<Occurrence>();
            List<CalendarEvent> listEvents = new List<CalendarEvent>();
            DateTime StartTime = dateTime.Date;
            DateTime endTime = dateTime.Date.AddDays(1).AddSeconds(-1);
            GetEvents(listEvents, StartTime, endTime);

            foreach (CalendarEvent evt in listEvents)
            {
                if (evt.ObjOccurrence.Period.StartTime.UTC.ToLocalTime().Date <= dateTime.Date && evt.ObjOccurrence.Period.EndTime.UTC.ToLocalTime().AddSeconds(-1).Date >= dateTime.Date)
                {
                    resultEventList.Add(evt.ObjOccurrence);
                }
            }
            RemoveRecurrenceIDRepeat(resultEventList);
            return resultEventList;
        }

        public void RemoveRecurrenceIDRepeat(List<Occurrence> list)
        {
        }

        /// <summary>
        /// Looks from now until one month ahead. It collects occurrences of active events that have
        /// at least one alarm, and does not check when those alarms would fire.
        /// </summary>
        public void GetAlarmEvents(List<Occurrence> alarmEventsList)
        {
            iCalDateTime fromTime = new iCalDateTime();
            iCalDateTime endTime = new iCalDateTime();
            if (fromTime.IsUniversalTime)
            {
                // The DateTime is assigned straight to an iCalDateTime variable, which relies on
                // the library's implicit conversion.
                fromTime = DateTime.Now.ToUniversalTime();
            }
            else
            {
                fromTime = DateTime.Now;
            }
            if (endTime.IsUniversalTime)
            {
                endTime = fromTime.UTC.AddMonths(1);
            }
            else
            {
                endTime = fromTime.AddMonths(1);
            }
            alarmEventsList.Clear();
            List<CalendarInfo> calendarInfoList = new List<CalendarInfo>();
            GetCalendars(calendarInfoList);
            foreach (CalendarInfo info in calendarInfoList)
            {
                if (!info.IsActive) continue;
                if (info.CalObject == null) continue;
                if (!info.CalObject.HasiCalObject) continue;
                if (info.CalendarType == "GoogleTask") continue;
                
                List<Occurrence> listOccurrences = info.CalObject.GetEvents(fromTime, endTime);
                RemoveRecurrenceIDRepeat(listOccurrences);
                foreach (Occurrence occurrence in listOccurrences)
                {
                    Event ev = occurrence.Component as Event;
                    if (ev == null)
                        continue;

                    // Fetch only events
                    if (ev.IsActive() == false)
                        continue;

                    if (ev.Alarms != null && ev.Alarms.Count > 0)
                    {
                        alarmEventsList.Add(occurrence);
                    }
                }
            }
        }

        public void GetAlarmTodos(List<Todo> alarmTodosList)
        {
            alarmTodosList.Clear();
            List<CalendarInfo> calendarInfoList = new List<CalendarInfo>();
            GetCalendars(calendarInfoList);
            foreach (CalendarInfo info in calendarInfoList)
            {
                if (!info.IsActive) continue;
                if (info.CalObject == null) continue;
                if (!info.CalObject.HasiCalObject) continue;
                alarmTodosList.AddRange(info.CalObject.GetTodos());
            }
        }

        /// <summary>
        /// First call: create the manager, load it from the configuration file or import
        /// CalList.xml, fill the palette, start syncing, then pick the selected calendar from the
        /// IsSelected flags. Later calls return the same object.
        /// </summary>
        public static CalendarManager Instance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    // A fresh object serves when no file exists. When the file is found, this
                    // object is replaced by the deserialized one.
                    instance = new CalendarManager();

                    //Load the stored calendars if there is any.
                    if (File.Exists(cfgFilename))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(CalendarManager));
                        try
                        {
                            using (FileStream stream = new FileStream(cfgFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                // instance already points at the loaded object before
                                // LoadCalendars runs. That is why LoadCalendars' this == instance
                                // test passes, and why it sets SelectedCalendar.
                                instance = (CalendarManager)serializer.Deserialize(stream);

                                //init all calendars
                                instance.LoadCalendars();
                            }
                        }
                        catch
                        {
                            // A file that fails to load leaves no half-built instance behind, so
                            // the next call loads it again.
                            instance = null;
                            throw;
                        }
                    }
                    else
                    {
                        //try to load data from the old version
                        string oldFilename = objSetting.AppDataPath + "CalList.xml";
                        // The file is deleted only when the import returns true. By then the
                        // import has already written the new configuration file.
                        if (File.Exists(oldFilename))
                        {
                            if (instance.LoadFromOldVersion(oldFilename))
                            {
                                //remove old file
                                File.Delete(oldFilename);
                            }
                        }
                    }
                    // InitColors is reached only after loading succeeds. CreateLocalCalendars, and
                    // anything else calling GetDefaultColor, needs the palette filled first.
                    InitColors();
                    // Only the shared manager's thread is ever started. Its first pass waits five
                    // seconds.
                    instance.StartSyncThread();

                    //set selected calendars
                    SelectedCalendar = GetSelectedCalendar();
                }
            }

            return instance;
        }

        //get a list of CalendarInfo without creating the calendar object
        public static List<CalendarInfo> GetCalendarInfoInLite(string filename)
        {
            // Reads another configuration file into a temporary manager and builds its calendar
            // objects through LoadCalendars. It returns the flat calendar list, or null on any
            // exception. The temporary manager's sync thread is never started, and
            // SelectedCalendar is left alone because the temporary manager is not instance.
            try
            {
                // This object is replaced by the deserialized one below. Its own thread is never
                // started.
                CalendarManager calManager = new CalendarManager();

                XmlSerializer serializer = new XmlSerializer(typeof(CalendarManager));
                FileStream stream = null;
                try
                {
                    stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    calManager = (CalendarManager)serializer.Deserialize(stream);

                    //init all calendars
                    calManager.LoadCalendars();

                    return calManager.GetAllCalendars();
                }
                finally
                {
                    if (stream != null)
                        stream.Close();
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Loads the file the same way as GetCalendarInfoInLite, then returns the account
        /// dictionary chosen by type: "GooglePersonal", "iCloud" or "CalDAV". Any other type, or
        /// any exception, returns null, including a repeated AccountID that makes GetAccount throw.
        /// </summary>
        public static Dictionary<string, AccountInfo> GetAccountInfoInLite(string filename, string type)
        {
            try
            {
                CalendarManager calManager = new CalendarManager();

                XmlSerializer serializer = new XmlSerializer(typeof(CalendarManager));
                using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    calManager = (CalendarManager)serializer.Deserialize(stream);

                    //init all calendars
                    calManager.LoadCalendars();

                    switch (type)
                    {
                        case "GooglePersonal":
                            return calManager.PersonalAccount;

                        case "iCloud":
                            return calManager.ICloudAccount;

                        case "CalDAV":
                            return calManager.CalDavAccount;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the first calendar with IsSelected set, in category order. It returns null when
        /// there is no shared instance yet or when no calendar is selected.
        /// </summary>
        public static CalendarInfo GetSelectedCalendar()
        {
            if (instance != null)
            {
                //set selected calendars
                List<CalendarInfo> collection = new List<CalendarInfo>();
                instance.GetCalendars(collection);
                foreach (CalendarInfo info in collection)
                {
                    if (info.IsSelected)
                        return info;
                }
            }

            return null;
        }

        /// <summary>
        /// Static, so it is shared by every manager object; only the shared instance sets it, not
        /// the temporary ones made by the Lite loaders.
        /// </summary>
        [XmlIgnore]
        public static CalendarInfo SelectedCalendar = null;

        //create the calendar objects for all stored calendars
        private void LoadCalendars()
        {
            // An exception is logged with its message and thrown again, so in Instance() the catch
            // sets instance back to null.
            try
            {
                Dictionary<string, AccountInfo> account = null;
                foreach (CalendarCategory category in ListCategory)
                {
                    foreach (CalendarInfo info in category.ListItem)
                    {
                        // The CalendarType string picks the calendar class. "iCloud",
                        // "iCloudEvent" and "iCloudTodo" all become DavCalendar with iCloud
                        // accounts. An unknown type leaves CalObject null, and the sync loop and
                        // queries then skip that calendar.
                        switch (info.CalendarType)
                        {
                            case "Local":
                                SysLog.AddLog("Local calendar: " + info.Name);
                                info.CalObject = new LocalCalendar(info, null);
                                break;

                            case "GooglePublic":
                                SysLog.AddLog("GooglePublic calendar: " + info.Name);
                                info.CalObject = new GooglePublicCalendar(info);
                                break;

                            case "WebCal":
                                SysLog.AddLog("WebCal calendar: " + info.Name);
                                info.CalObject = new WebCalendar(info, null);
                                break;

                            case "GoogleTask":
                                SysLog.AddLog("GoogleTask calendar: " + info.Name);
                                info.CalObject = new GoogleTasks(info);
                                // PersonalAccount builds a new dictionary on every read. A
                                // repeated AccountID in googleAccount throws here and fails the
                                // whole load.
                                account = this.PersonalAccount;
                                if (account != null && account.ContainsKey(info.Account))
                                {
                                    info.CalObject.AccountInfo = account[info.Account];
                                }
                                break;

                            case "GooglePersonal":
                                SysLog.AddLog("GooglePersonal calendar: " + info.Name);
                                info.CalObject = new GooglePersonalCalendar(info);
                                account = this.PersonalAccount;
                                if (account != null && account.ContainsKey(info.Account))
                                {
                                    info.CalObject.AccountInfo = account[info.Account];
                                }
                                break;

                            case "CalDAV":
                                SysLog.AddLog("CalDAV calendar: " + info.Name);
                                info.CalObject = new DavCalendar(info, null);
                                account = this.CalDavAccount;
                                if (account != null && account.ContainsKey(info.Account))
                                {
                                    info.CalObject.AccountInfo = account[info.Account];
                                }
                                break;

                            case "iCloud":
                            case "iCloudEvent":
                            case "iCloudTodo":
                                SysLog.AddLog("iCloud calendar: " + info.Name);
                                info.CalObject = new DavCalendar(info, null);
                                account = this.ICloudAccount;
                                if (account != null && account.ContainsKey(info.Account))
                                {
                                    info.CalObject.AccountInfo = account[info.Account];
                                }
                                break;

                            default:
                                break;
                        }

                        // If LocalPath does not exist, GetLastWriteTime does not throw. It returns
                        // a fixed date in 1601, adjusted to local time.
                        info.LastModifyTime = File.GetLastWriteTime(info.LocalPath);
                        // Setting the last sync 30 minutes before the file's write time makes
                        // LastModifyTime later than LastSyncTime. So every loaded calendar whose
                        // file is over 10 seconds old is synced on the thread's first pass.
                        info.LastSyncTime = info.LastModifyTime.AddMinutes(-30);
                        if (info.IsSelected && this == instance)
                        {
                            SelectedCalendar = info;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Load calendars: " + ex.Message);
                throw ex;
            }
        }

        //try to get the calendar based on uid, if not found, return null

        public CalendarInfo GetCalendarInfoByObject(iCalendar obj)
        {
            // The iCalendar's WISGUID property is compared with CalendarID. A calendar without
            // that property returns null. No lock is taken.
            if (obj.Properties["WISGUID"] == null)
            {
                return null;
            }
            string guid = obj.Properties["WISGUID"].Value.ToString();
            foreach (CalendarCategory category in ListCategory)
            {
                foreach (CalendarInfo info in category.ListItem)
                {
                    if (guid == info.CalendarID)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first category holding a calendar with the same CalendarID. It takes no lock
        /// itself, so callers such as MoveCalendarTo call it before locking.
        /// </summary>
        private CalendarCategory GetCategoryByCalendar(CalendarInfo cal)
        {
            foreach (CalendarCategory category in ListCategory)
            {
                foreach (CalendarInfo info in category.ListItem)
                {
                    if (info.CalendarID == cal.CalendarID)
                    {
                        return category;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the first free file name: Work.ics, then Work_1.ics, Work_2.ics and so on, and
        /// writes an empty iCalendar there. The calendar's name is taken from that file name, such
        /// as Work_1. AppDataPath is joined by plain concatenation, so it has to end with a
        /// separator. Any exception is swallowed, and the calendar is simply not added.
        /// </summary>
        private void CreateLocalCalendars(string calendarName)
        {
            try
            {
                if (!Directory.Exists(objSetting.AppDataPath + "CalendarData"))
                {
                    Directory.CreateDirectory(objSetting.AppDataPath + "CalendarData");
                }

                CalendarInfo info = new CalendarInfo();
                info.LocalPath = objSetting.AppDataPath + "CalendarData\\" + calendarName + ".ics";
                int i = 1;
                while (File.Exists(info.LocalPath))
                {
                    info.LocalPath = objSetting.AppDataPath + "CalendarData\\" + calendarName + "_" + i + ".ics";
                    i++;
                }
                info.Name = Path.GetFileNameWithoutExtension(info.LocalPath);
                info.IsReadOnly = false;
                info.IsActive = true;
                info.CalendarType = "Local";
                info.Account = "";
                info.UpdateTimeOnServer = DateTime.Now;
                info.AccessLevel = "";

                iCalendar newCalendar = new iCalendar();
                iCalendarSerializer ser = new iCalendarSerializer(newCalendar);
                // The empty .ics file is written before the LocalCalendar is created, so the
                // calendar object opens a file that already exists.
                ser.Serialize(info.LocalPath);

                info.CalObject = new LocalCalendar(info, newCalendar);

                // GetDefaultColor also advances the stored ColorIndex. Before InitColors has run
                // the palette is empty, this throws, and the catch below drops the calendar.
                info.Color = GetDefaultColor();
                info.LastModifyTime = File.GetLastWriteTime(info.LocalPath);

                CalendarCategory cate = new CalendarCategory();
                cate.Name = "Default";
                // The new category is filed by CategoryId, so whether it merges with an existing
                // Default category depends on the id CalendarCategory assigns.
                this.AddCalendarInfo(cate, info);
            }
            catch (Exception)
            {
                ;
            }
        }

        /// <summary>
        /// Swaps two positions in place. Both indexes must be valid, and an IndexOf result of -1
        /// throws.
        /// </summary>
        private void ExchangeItem(int i, int j, CalendarCategory cate)
        {
            CalendarInfo exchange = cate.ListItem[i];
            cate.ListItem[i] = cate.ListItem[j];
            cate.ListItem[j] = exchange;
        }

        /// <summary>
        /// Keys each account by AccountID. Dictionary.Add throws on a repeated or null id. The
        /// Add*Account methods keep ids unique within each list.
        /// </summary>
        private Dictionary<string, AccountInfo> GetAccount(List<AccountInfo> list)
        {
            Dictionary<string, AccountInfo> accounts = new Dictionary<string, AccountInfo>();

            foreach (AccountInfo info in list)
            {
                accounts.Add(info.AccountID, info);
            }

            return accounts;
        }


        /// <summary>
        /// Imports the CalList.xml format: account lists first, then one calendar per Cal element.
        /// It saves the result in the current format, returns true on success and logs any
        /// exception and returns false. A calendar already imported before a failure stays in
        /// memory.
        /// </summary>
        private bool LoadFromOldVersion(string filename)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                doc.Load(filename);

                //get google accounts
                XmlNode xmlGoogle = doc.SelectSingleNode("//AccountList");
                // If the AccountList node is missing, xmlGoogle is null. The loop throws, the
                // catch handles it, and the import returns false.
                for (int i = 0; i < xmlGoogle.ChildNodes.Count; i++)
                {
                    AccountInfo info = new AccountInfo();
                    foreach (XmlAttribute attr in xmlGoogle.ChildNodes[i].Attributes)
                    {
                        switch (attr.Name)
                        {
                            case "AccountID":
                                info.AccountID = attr.InnerText;
                                break;
                            case "Password":
                                // Stored passwords go through Register.Decrypt with
                                // Register.PassKey before they are kept in the account list.
                                info.Password = Register.Decrypt(attr.InnerText, Register.PassKey);
                                break;
                        }
                    }
                    googleAccount.Add(info);
                }

                XmlNode xmlCalDav = doc.SelectSingleNode("//AccountCalDAVList");
                if (xmlCalDav == null)
                {
                    //2.12 version doesn't have this node
                    xmlCalDav = doc.CreateNode(XmlNodeType.Element, "AccountCalDAVList", null);
                    // The empty node added here makes the CalDAV loop below run zero times instead
                    // of failing on null.
                    doc.DocumentElement.AppendChild(xmlCalDav);
                }

                //get caldav accounts
                for (int i = 0; i < xmlCalDav.ChildNodes.Count; i++)
                {
                    AccountInfo info = new AccountInfo();
                    foreach (XmlAttribute attr in xmlCalDav.ChildNodes[i].Attributes)
                    {
                        switch (attr.Name)
                        {
                            case "AccountID":
                                info.AccountID = attr.InnerText;
                                break;
                            case "Password":
                                info.Password = Register.Decrypt(attr.InnerText, Register.PassKey);
                                break;
                        }
                    }
                    caldavAccount.Add(info);
                }


                // Each attribute of a Cal element maps to one CalendarInfo field, and unknown
                // attributes are ignored. GoogleName fills IdOnServer.
                XmlNodeList nodeList = doc.SelectNodes("//Cal");
                //read the list of calendars from the xml file
                for (int i = 0; i < nodeList.Count; i++)
                {
                    Dictionary<string, AccountInfo> account = null;
                    CalendarInfo info = new CalendarInfo();
                    foreach (XmlAttribute attr in nodeList[i].Attributes)
                    {
                        switch (attr.Name)
                        {
                            case "Name":
                                info.Name = attr.InnerText;
                                break;
                            case "GoogleName":
                                info.IdOnServer = attr.InnerText;
                                break;
                            case "CalendarType":
                                info.CalendarType = attr.InnerText;
                                break;
                            case "IsActive":
                                info.IsActive = Boolean.Parse(attr.InnerText);
                                break;
                            case "IsReadOnly":
                                info.IsReadOnly = Boolean.Parse(attr.InnerText);
                                break;
                            case "LocalPath":
                                info.LocalPath = attr.InnerText;
                                break;
                            case "Color":
                                string color = attr.InnerText;
                                // The first character is dropped and the rest parsed as hex, then
                                // turned back into an HTML colour string. For example "#FF0000"
                                // becomes 0xFF0000, which is 16711680, and ToHtml gives "#FF0000"
                                // again.
                                color = color.Substring(1, color.Length - 1);
                                int color_int = int.Parse(color, NumberStyles.HexNumber);
                                info.ColorName = ColorTranslator.ToHtml(Color.FromArgb(color_int));
                                break;
                            case "Account":
                                info.Account = attr.InnerText;
                                break;
                            case "AsDefault":
                                info.AsDefault = Boolean.Parse(attr.InnerText);
                                break;
                            case "URL":
                                info.Url = attr.InnerText;
                                break;
                            case "Icon":
                                info.Icon = attr.InnerText;
                                break;
                            case "AccessLevel":
                                info.AccessLevel = attr.InnerText;
                                break;
                        }
                    }
                    // Takes the calendar's sync time from the registry, keyed by the file name of
                    // LocalPath.
                    info.UpdateTimeOnServer = GetOldVersionSyncTime(info.LocalPath);

                    // Unlike LoadCalendars, this switch has no iCloud types. Any type not listed
                    // leaves CalObject null.
                    switch (info.CalendarType)
                    {
                        case "Local":
                            info.CalObject = new LocalCalendar(info, null);
                            break;

                        case "GooglePublic":
                            info.CalObject = new GooglePublicCalendar(info);
                            break;

                        case "GooglePersonal":
                            info.CalObject = new GooglePersonalCalendar(info);
                            account = this.PersonalAccount;
                            if (account != null && account.ContainsKey(info.Account))
                            {
                                info.CalObject.AccountInfo = account[info.Account];
                            }
                            break;

                        case "GoogleTask":
                            info.CalObject = new GoogleTasks(info);
                            account = this.PersonalAccount;
                            if (account != null && account.ContainsKey(info.Account))
                            {
                                info.CalObject.AccountInfo = account[info.Account];
                            }
                            break;

                        case "WebCal":
                            info.CalObject = new WebCalendar(info, null);
                            break;

                        case "CalDAV":
                            info.CalObject = new DavCalendar(info, null);
                            account = this.CalDavAccount;
                            if (account != null && account.ContainsKey(info.Account))
                            {
                                info.CalObject.AccountInfo = account[info.Account];
                            }
                            break;

                        default:
                            break;

                    }
                    // A blank category name files the calendar under "Default". AddCalendarInfo
                    // uses CalObject, so a calendar left with a null CalObject throws there and
                    // the import returns false.
                    this.AddCalendarInfo(info);
                }

                // The current-format file is written before returning true, so the next start
                // takes the File.Exists branch in Instance().
                SaveToFile();

                return true;
            }
            catch (Exception ex)
            {
                SysLog.AddLog("LoadFromOldVersion exception: " + ex.Message);
            }
            return false;
        }


        /// <summary>
        /// Opens, or creates, a key under HKEY_CURRENT_USER with write access and reads the value
        /// named after the file name of path. A missing value falls back to one day ago, formatted
        /// as yyyy-MM-dd HH:mm:ss. The text is parsed with the current culture, and a parse error
        /// goes up to the import's catch.
        /// </summary>
        private DateTime GetOldVersionSyncTime(string path)
        {
            RegistryKey isKey = null;
            RegistryKey software = Registry.CurrentUser;

            DateTime result = DateTime.Now;
            try
            {
                isKey = software.OpenSubKey(@"Software\norroro\icalendar", true);
                if (isKey == null) isKey = software.CreateSubKey(@"Software\norroro\icalendar");
                DateTime defaultValue = DateTime.Now.AddDays(-1);
                string storedTime = (string)isKey.GetValue(Path.GetFileName(path), defaultValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), RegistryValueOptions.DoNotExpandEnvironmentNames);
                result = DateTime.Parse(storedTime);
            }
            finally
            {
                isKey.Close();
                software.Close();
            }
            return result;
        }

        /// <summary>
        /// The palette is static and shared by every manager. InitColors fills it, and
        /// GetDefaultColor reads it.
        /// </summary>
        private static List<Color> colors = new List<Color>();

        /// <summary>
        /// Appends ten colours, each built with Color.FromArgb from a six-digit hex integer. It is
        /// called once per successful Instance() setup, so the palette holds exactly those ten
        /// entries.
        /// </summary>
        private static void InitColors()
        {
            colors.Add(Color.FromArgb(int.Parse("FF5757", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("33CCFF", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("9ABC57", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("579AFF", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("9A7957", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("9A79BC", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("FFCC00", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("999999", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("FF6600", System.Globalization.NumberStyles.HexNumber)));
            colors.Add(Color.FromArgb(int.Parse("CC3399", System.Globalization.NumberStyles.HexNumber)));
            
        }

        //get the default previously set color
        public static Color GetDefaultColor()
        {
            // The index wraps at 10. For example, a stored ColorIndex of 13 picks entry 3, and the
            // stored index then becomes 14, so successive new calendars cycle through the palette.
            int ind = objSetting.ColorIndex;
            if (ind >= 10)
            {
                ind = ind % 10;
            }
            objSetting.ColorIndex++;
            return colors[ind];
        }

        #region Sync Thread
        /// <summary>
        /// Runtime-only state, left out of the saved file.
        /// </summary>
        [XmlIgnore]
        public bool SyncFailed { get; private set; }

        /// <summary>
        /// SyncCalendars sets this at once, so the UI can show progress before the thread picks up
        /// the request. The thread clears it when a pass finds nothing to sync.
        /// </summary>
        [XmlIgnore]
        public bool IsSyncing { get; private set; }

        /// <summary>
        /// Volatile, so the sync thread sees writes made on other threads without taking a lock.
        /// </summary>
        volatile bool NeedSyncAllCalendars;
        volatile bool stopThread;

        Thread syncThread;

        /// <summary>
        /// Only raises the flag. The thread queues every calendar on its next pass, which comes
        /// within about two seconds while it is idle.
        /// </summary>
        public void SyncCalendars()
        {
            IsSyncing = true;
            NeedSyncAllCalendars = true;
        }
        
        /// <summary>
        /// The stop is cooperative. The thread returns at its next check, which comes after any
        /// current sleep or running SyncWithRemote. A stopped Thread cannot be started again.
        /// </summary>
        public void StopSyncThread()
        {
            stopThread = true;
        }

        #endregion

        #region Account for download caldav and google calendars

        /// <summary>
        /// Computed from googleAccount on every read, which is why it is left out of the file.
        /// Changing the returned dictionary does not change the list, but the AccountInfo objects
        /// are shared.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, AccountInfo> PersonalAccount
        {
            get
            {
                return GetAccount(googleAccount);
            }
        }
        /// <summary>
        /// Rebuilt from caldavAccount on every read, following the same rules as PersonalAccount.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, AccountInfo> CalDavAccount
        {
            get
            {
                return GetAccount(caldavAccount);
            }
        }

        /// <summary>
        /// Rebuilt from iCloudAccount on every read, following the same rules as PersonalAccount.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, AccountInfo> ICloudAccount
        {
            get
            {
                return GetAccount(iCloudAccount);
            }
        }
        #endregion

        #region Calendar collection

        /// <summary>
        /// Left out of the file. Only this class can replace the collection, through
        /// BuildCalendarCollection.
        /// </summary>
        [XmlIgnore]
        public iCalendarCollection CalendarCollection
        {
            get
            {
                return calCollection;
            }
            private set
            {
                calCollection = value;
            }
        }

        /// <summary>
        /// Clears the collection and refills it with the iCal object of every active calendar that
        /// has a CalObject. Only the calendar snapshot is taken under the lock; the collection
        /// itself is changed without one.
        /// </summary>
        public void BuildCalendarCollection()
        {
            List<CalendarInfo> calendars = new List<CalendarInfo>();
            GetCalendars(calendars);
            if (this.CalendarCollection == null)
            {
                this.CalendarCollection = new iCalendarCollection();
            }
            this.CalendarCollection.Clear();
            foreach (CalendarInfo info in calendars)
            {
                if (info.IsActive && info.CalObject != null)
                {
                    this.CalendarCollection.Add(info.CalObject.iCalObject);
                }
            }

        }
        #endregion

    }

}
