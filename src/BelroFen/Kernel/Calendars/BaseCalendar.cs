/*
 * Holds one calendar as an in-memory iCalendar that is loaded from the file at
 * calendarInfo.LocalPath, and writes the whole calendar back to that same file after each change.
 * Instance methods reach the shared icalObject under ObjcalendarLock. They find stored events by
 * UID plus Recurrence_ID and to-dos by UID alone, copy the edited fields into the stored object,
 * and then call SaveCalendar. Loading retries once after rewriting the input to fix two known
 * kinds of parse failure. Static helpers build VTIMEZONE components from Win32 time-zone data and
 * list the differences between a calendar and a backup copy so that subclasses can sync.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.IO;

using DDay.iCal;
using DDay.iCal.DataTypes;
using DDay.iCal.Components;
using DDay.iCal.Serialization;
using DDay.iCal.Serialization.iCalendar;
using DDay.iCal.Serialization.iCalendar.Components;

using BelroFen.Properties;

namespace BelroFen.Kernel.Calendars {
    /// <summary>
    /// Base for the calendar kinds. Its virtual methods work only on the local file, and subclasses
    /// can override them to also reach a remote source.
    /// </summary>
    public class BaseCalendar {
        /// <summary>
        /// Supplies LocalPath, which every save writes to, along with the Color, CalendarID and
        /// IsReadOnly flags read below.
        /// </summary>
        protected CalendarInfo calendarInfo;
        protected AccountInfo  accountInfo;
        /// <summary>
        /// Stays null when there is no path or loading failed. Every instance accessor checks for
        /// null and then returns an empty result, null or false.
        /// </summary>
        protected iCalendar    icalObject;
        /// <summary>
        /// Read and written through IsSyncing under isSyncingLock. The base SyncWithRemote writes
        /// the field directly.
        /// </summary>
        protected bool         isSyncing;

        /// <summary>
        /// Guards icalObject. Saves run while it is held, so another thread cannot change the
        /// calendar in the middle of a serialization.
        /// </summary>
        protected object       ObjcalendarLock = new object();
        /// <summary>
        /// A separate lock, so checking the sync flag never waits on calendar work that holds
        /// ObjcalendarLock.
        /// </summary>
        protected object       isSyncingLock = new object();

        protected static Setting objSetting = Setting.Instance();

        /// <summary>
        /// String names for the calendar kinds. Because they are const, their values are compiled
        /// into every caller.
        /// </summary>
        public class CalendarType {
            public const string Local      = "Local";
            public const string GooglePublic    = "GooglePublic";
            public const string GooglePersonal  = "GooglePersonal";
            public const string GoogleTask = "GoogleTask";
            public const string CalDAV = "CalDAV";
            public const string WebCal = "WebCal";
            public const string iCloud = "iCloud";
            public const string iCloudEvent = "iCloudEvent";
            public const string iCloudTodo = "iCloudTodo";
        }

        /// <summary>
        /// Returns the shared object itself without taking the lock. Changes made through it are
        /// only written to disk when a later save runs.
        /// </summary>
        public iCalendar iCalObject {
            get { return icalObject; }
        }

        public bool HasiCalObject {
            get { return (icalObject != null); }
        }

        public CalendarInfo Info {
            get {
                return calendarInfo;
            }
        }
        public AccountInfo AccountInfo {
            get {
                return accountInfo;
            }
            set {
                accountInfo = value;
            }
        }
        /// <summary>
        /// When a calendar is loaded this returns the live child list, so edits to it change the
        /// calendar. Otherwise it returns a fresh empty list, and edits to that are lost. The lock
        /// covers only the fetch.
        /// </summary>
        public List<DDay.iCal.Components.iCalObject> Children {
            get {
                lock (ObjcalendarLock) {
                    if (icalObject != null)
                        return icalObject.Children;
                    else
                        return new List<DDay.iCal.Components.iCalObject>();
                }
            }
        }
        /// <summary>
        /// Builds a new list on each call by picking children named VEVENT. The list is a snapshot,
        /// but its items are the live Event objects.
        /// </summary>
        public List<Event> Events {
            get {
                List<Event> events = new List<Event>();
                lock (ObjcalendarLock) {
                    if (icalObject != null)
                        foreach (iCalObject obj in icalObject.Children)
                            if (obj.Name == "VEVENT")
                                events.Add(obj as Event);
                }
                return events;
            }
        }
        public List<Todo> Todos {
            get {
                List<Todo> todos = new List<Todo>();
                lock (ObjcalendarLock) {
                    if (icalObject != null)
                        foreach (iCalObject obj in icalObject.Children)
                            if (obj.Name == "VTODO")
                                todos.Add(obj as Todo);
                }
                return todos;
            }
        }
        /// <summary>
        /// Copies the time zones into a new list, so callers can change the list without touching
        /// the calendar.
        /// </summary>
        public List<iCalTimeZone> TimeZones {
            get {
                List<iCalTimeZone> tz = new List<iCalTimeZone>();
                lock (ObjcalendarLock) {
                    if(icalObject != null)
                        tz.AddRange(icalObject.TimeZones);
                    return tz;
                }
            }
        }
        /// <summary>
        /// Each read and write takes isSyncingLock, so the flag is seen consistently across
        /// threads.
        /// </summary>
        public bool IsSyncing {
            get {
                lock (isSyncingLock) {
                    return isSyncing;
                }
            }
            set {
                lock (isSyncingLock) {
                    isSyncing = value;
                }
            }
        }

        /// <summary>
        /// A calObj that is passed in is used as is, and the file is not read. Otherwise the file
        /// is loaded only when LocalPath is non-empty. If loading throws, the calendar is marked
        /// inactive and icalObject stays null, so the instance still builds and every accessor
        /// returns an empty result.
        /// </summary>
        public BaseCalendar(CalendarInfo info, iCalendar calObj = null) {
            calendarInfo = info;
            if (calObj != null) {
                icalObject = calObj;
                return;
            }
            if (info.LocalPath != null && info.LocalPath != "") {
                try {
                        LoadFromIcs();
                }
                catch (Exception e) {
                    calendarInfo.IsActive = false;
                    this.icalObject = null;
                    SysLog.AddLog("LoadFromIcs Exception, Calendar: " + info.Name + "\n" + e.Message);
                }
            }
        }
        //
        // these methods are for sub calendar object
        //
        public virtual bool DeleteEvent(Event evt) {
            // Finds the first stored event with the same UID and Recurrence_ID, removes it and
            // saves. Returns false for a null event, an unloaded calendar or no match.
            if (evt == null)
                return false;

            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    // Walks Children by index instead of Events, so that j is a valid position for
                    // RemoveAt.
                    for (int j = 0; j < icalObject.Children.Count; j++) {
                        if (icalObject.Children[j] is Event) {
                            Event tmpEvent = (Event)icalObject.Children[j];
                            if (IsEventCompare(tmpEvent, evt)) {
                                // An instance that overrides a single occurrence (it has a
                                // Recurrence_ID) is removed at its exact index. The master event
                                // goes through RemoveChild.
                                if (tmpEvent.Recurrence_ID != null) {
                                    icalObject.Children.RemoveAt(j);
                                }
                                else {
                                    icalObject.RemoveChild(tmpEvent);
                                }
                                // Saves while the lock is still held and stops at the first match.
                                // Deleting a master leaves any override instances with the same
                                // UID in place, because IsEventCompare never matches a master with
                                // an override.
                                SaveCalendar(calendarInfo.LocalPath, icalObject);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Only updates an event that is already there and never adds one. With no match it returns
        /// false, so a new event must be added with AddChild first. The fields are copied by the
        /// virtual VeventToVevent and the calendar is then saved.
        /// </summary>
        public virtual bool SaveEvent(Event evt, bool updateTime = false) {
            if (evt == null)
                return false;
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    for (int j = 0; j < icalObject.Events.Count; j++) {
                        Event tmpEvent = icalObject.Events[j];
                        if (IsEventCompare(tmpEvent, evt)) {
                            VeventToVevent(evt, tmpEvent, updateTime);
                            SaveCalendar(calendarInfo.LocalPath, icalObject);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        public virtual bool SaveExceptionEvent(CalendarEvent calendarEvent, Event evt) {
            // Turns evt into an override for one occurrence. Its Recurrence_ID and start are the
            // occurrence's start and its end is the occurrence's end. RRule and ExDate are cleared
            // so the override does not recur itself. This needs a loaded calendar, and it returns
            // false whether or not the add succeeds.
            evt.Recurrence_ID = calendarEvent.ObjOccurrence.Period.StartTime;
            evt.DTStart       = calendarEvent.ObjOccurrence.Period.StartTime;
            evt.DTEnd         = calendarEvent.ObjOccurrence.Period.EndTime;
            evt.RRule         = null;
            evt.ExDate        = null;
            icalObject.AddChild(evt);
            SaveCalendar(calendarInfo.LocalPath, icalObject);
            return false;
        }
        /// <summary>
        /// To-dos are matched by UID alone. The method returns right after RemoveChild, so the
        /// foreach never advances over the collection it has just changed.
        /// </summary>
        public virtual bool DeleteTodo(Todo td) {
            if (td == null)
                return false;

            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    foreach (Todo tmpTodo in icalObject.Todos) {
                        if (tmpTodo.UID.Value == td.UID.Value) {
                            icalObject.RemoveChild(tmpTodo);
                            SaveCalendar(calendarInfo.LocalPath, icalObject);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        public virtual bool SaveTodo(Todo td, bool updateTime = false) {
            if (td == null)
                return false;

            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    // Clears the cached recurrence evaluation before the stored to-do changes, so
                    // the next occurrence query computes again.
                    icalObject.ClearEvaluation();
                    for (int j = 0; j < icalObject.Todos.Count; j++) {
                        Todo tmpTodo = icalObject.Todos[j];
                        if (tmpTodo.UID.Value == td.UID.Value) {
                            VtodoToVtodo(td, tmpTodo, updateTime);
                            SaveCalendar(calendarInfo.LocalPath, icalObject);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The base class has no ordering of to-dos to change, so it reports false.
        /// </summary>
        public virtual bool SetPosition(Todo todo, int index, int step) {
            return false;
        }

        /// <summary>
        /// With no remote side there is nothing to do, so the flag is cleared and success is
        /// reported.
        /// </summary>
        public virtual bool SyncWithRemote() {
            isSyncing = false;
            return true;
        }

        /// <summary>
        /// Deletes every to-do whose status is Completed, one per pass. Each pass takes a fresh
        /// snapshot because the delete changes the calendar. Returns true if at least one was
        /// found. It calls the virtual DeleteTodo, so a subclass's delete logic applies to each
        /// item.
        /// </summary>
        public bool DelCalendarCompletedTodos() {
            bool ret = false;
            while (true) {
                Todo dt = null;
                List<Todo> vTodos = GetTodos();
                foreach (Todo vtodo in vTodos) {
                    if (vtodo.Status == TodoStatus.Completed) {
                        dt = vtodo;
                        ret = true;
                        break;
                    }
                }

                if (dt == null)
                    break;

                DeleteTodo(dt);
            }
            return ret;
        }

        /// <summary>
        /// Only a read-only calendar refuses new events. CanCreateTodo below follows the same rule.
        /// </summary>
        public virtual bool CanCreateEvent() {
            if (calendarInfo.IsReadOnly == false)
                return true;
            return false;
        }
        public virtual bool CanCreateTodo() {
            if (calendarInfo.IsReadOnly == false)
                return true;
            return false;
        }

        //
        // These methods are for iCalObject
        //

        public Event CreateEvent() {
            // Returns null when no calendar is loaded. Nothing is written to disk here, so a save
            // must follow for the new item to last.
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    return icalObject.Create<Event>();
                return null;
            }
        }
        public Todo CreateTodo() {
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    return icalObject.Create<Todo>();
                return null;
            }
        }
        /// <summary>
        /// Clears the evaluation so that later occurrence queries include the new child. The file
        /// is not saved.
        /// </summary>
        public void AddChild(iCalObject obj) {
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    icalObject.AddChild(obj);
                    icalObject.ClearEvaluation();
                }
            }
        }
        /// <summary>
        /// Copies obj with the loaded calendar passed as the argument. Returns null when no
        /// calendar is loaded.
        /// </summary>
        public iCalObject Copy(iCalObject obj) {
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    return obj.Copy<iCalObject>(icalObject);
                return null;
            }
        }
        /// <summary>
        /// Edits the child list directly: no evaluation is cleared and nothing is saved.
        /// </summary>
        public void Insert(int index, iCalObject obj) {
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    icalObject.Children.Insert(index, obj);
            }
        }
        public void Remove(iCalObject obj) {
            lock (ObjcalendarLock) {
                if(icalObject != null)
                    icalObject.Children.Remove(obj);
            }
        }
        /// <summary>
        /// Clears the evaluation on every call, so recurrences are expanded again from the current
        /// data. Returns an empty list when no calendar is loaded.
        /// </summary>
        public List<Occurrence> GetEvents(iCalDateTime iCalStart, iCalDateTime iCalEnd) {
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    icalObject.ClearEvaluation();
                    return icalObject.GetOccurrences(iCalStart, iCalEnd);
                }
                return new List<Occurrence>();
            }
        }
        public List<Todo> GetTodos() {
            List<Todo> todos = new List<Todo>();
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    foreach (iCalObject obj in icalObject.Children)
                        if (obj.Name == "VTODO")
                            todos.Add(obj as Todo);
            }
            return todos;
        }
        /// <summary>
        /// Same as GetEvents, but the range is given as DateTime values.
        /// </summary>
        public List<Occurrence> GetOccurrences(DateTime FromDate, DateTime ToDate) {
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    icalObject.ClearEvaluation();
                    return icalObject.GetOccurrences(FromDate, ToDate);
                }
                return new List<Occurrence>();
            }
        }
        /// <summary>
        /// Returns a copy of the child list, so a caller can loop over it while other code changes
        /// the calendar.
        /// </summary>
        public List<iCalObject> GetChildren() {
            List<iCalObject> children = new List<iCalObject>();
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    children.AddRange(icalObject.Children);
            }
            return children;
        }

        /// <summary>
        /// Reads without the lock. Returns null when no calendar is loaded or when the WISGUID
        /// property is missing.
        /// </summary>
        public string GetWisGUID() {
            if (icalObject != null && icalObject.Properties.ContainsKey("WISGUID"))
                return icalObject.Properties["WISGUID"].Value.ToString();
            return null;
        }
        //
        // Tools methods
        //

        public void AttachPropertiestoCalendar() {
            // Makes sure the calendar file carries WISGUID and COLOR, and keeps calendarInfo's ID
            // equal to the file's. An existing WISGUID in the file wins over CalendarID. When
            // WISGUID is missing, CalendarID is used, or a new GUID when CalendarID is null. For
            // example, if the file has WISGUID x and CalendarID is y, ChangeID(x) is called and
            // the file is saved.
            String guid = "";
            String color;
            bool dirty = false;
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    {//WISGUID
                        if (icalObject.Properties["WISGUID"] == null) {
                            guid = calendarInfo.CalendarID;
                            if (guid == null)
                                guid = Guid.NewGuid().ToString();
                            new Property(icalObject, "WISGUID", guid);
                            dirty = true;
                        }
                        else
                            guid = icalObject.Properties["WISGUID"].Value;
                    }
                    {//COLOR
                        if (icalObject.Properties["COLOR"] == null) {
                            // Colours are stored as the decimal text of the Win32 int
                            // (ColorTranslator.ToWin32), which GetColorFromOccurrence parses back.
                            color = (ColorTranslator.ToWin32(calendarInfo.Color)).ToString();
                            new Property(icalObject, "COLOR", color);
                            dirty = true;
                        } 
                        else {
                            // COLOR is always overwritten from calendarInfo.Color. That overwrite
                            // alone does not set dirty, so it reaches disk only if some other
                            // change triggers the save.
                            color = (ColorTranslator.ToWin32(calendarInfo.Color)).ToString();
                            icalObject.Properties["COLOR"].Value = color;
                        }
                    }
                    if (calendarInfo.CalendarID != guid) {
                        calendarInfo.ChangeID(guid);
                        dirty = true;
                    }
                    if (dirty) {
                        SaveCalendar(calendarInfo.LocalPath, icalObject);
                    }
                }
            }
        }
        /// <summary>
        /// Updates both calendarInfo.Color and the COLOR property and always saves. Nothing happens
        /// when no calendar is loaded.
        /// </summary>
        public void SetColorProperty(Color color) {
            String rgbColor;
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    calendarInfo.Color = color;
                    if (icalObject.Properties["COLOR"] == null) {
                        rgbColor = (ColorTranslator.ToWin32(calendarInfo.Color)).ToString();
                        new Property(icalObject, "COLOR", rgbColor);
                    }
                    else {
                        rgbColor = (ColorTranslator.ToWin32(calendarInfo.Color)).ToString();
                        icalObject.Properties["COLOR"].Value = rgbColor;
                    }
                    BaseCalendar.SaveCalendar(calendarInfo.LocalPath, icalObject);
                }
            }
        }
        //
        // Methods for ICS
        //
        public iCalTimeZone CreateTimeZone(Win32.TimeZoneInformation timezone) {
            string offset;
            int    bias;
            iCalTimeZone vtimezone = new iCalTimeZone();

            vtimezone.TZID = new TZID(timezone.standardName);
            vtimezone.Name = "VTIMEZONE";
            vtimezone.Last_Modified = new iCalDateTime(DateTime.Now);
            vtimezone.TimeZoneInfos = new List<iCalTimeZoneInfo>();
            // DAYLIGHT
            if (timezone.daylightBias != 0 && timezone.daylightDate.month > 0 && timezone.daylightDate.month < 13) {
                iCalTimeZoneInfo tzInfo_Daylight = new iCalTimeZoneInfo("DAYLIGHT", vtimezone);
                tzInfo_Daylight.RRule = new RecurrencePattern[1];
                tzInfo_Daylight.RRule[0] = new RecurrencePattern();
                RecurrencePattern rp = tzInfo_Daylight.RRule[0];
                rp.Frequency = FrequencyType.Yearly;
                rp.ByMonth = new List<int>();
                rp.ByMonth.Add(timezone.daylightDate.month);
                rp.ByDay = new List<DaySpecifier>();
                // The Win32 day field is used as the week number (1 to 5) of the given weekday in
                // the month. It is not a day of the month.
                rp.ByDay.Add(new DaySpecifier((DayOfWeek)timezone.daylightDate.dayOfWeek, timezone.daylightDate.day));
                tzInfo_Daylight.DTStart  = new iCalDateTime(getTimeStr(timezone.daylightDate));
                // Win32 bias is in minutes and west-positive, so it is negated; whole hours then
                // become the hh digits and the rest the mm digits. For bias -60: 100, which
                // becomes "+0100". For bias -330: 530, "+0530". For bias 300: -500, "-0500".
                bias = (-timezone.bias) / 60 * 100 + (-timezone.bias) % 60;
                offset    = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
                tzInfo_Daylight.TZOffsetFrom = new UTC_Offset(offset);
                // The daylight offset adds daylightBias (usually -60) to the standard bias. For
                // bias -60: -(-60-60) = 120 minutes, which becomes "+0200".
                bias = (-(timezone.bias + timezone.daylightBias)) / 60 * 100 + (-(timezone.bias + timezone.daylightBias)) % 60;
                offset    = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
                tzInfo_Daylight.TZOffsetTo = new UTC_Offset(offset);
                vtimezone.TimeZoneInfos.Add(tzInfo_Daylight);
            }
            // STANDARD
            iCalTimeZoneInfo tzInfo_Standard = new iCalTimeZoneInfo("STANDARD", vtimezone);
            tzInfo_Standard.DTStart       = new iCalDateTime(getTimeStr(timezone.standardDate));
            if (timezone.daylightBias != 0 && timezone.standardDate.month != 0 && timezone.standardDate.month < 13) {
                tzInfo_Standard.RRule = new RecurrencePattern[1];
                tzInfo_Standard.RRule[0] = new RecurrencePattern();
                RecurrencePattern rp = tzInfo_Standard.RRule[0];
                rp.Frequency = FrequencyType.Yearly;
                rp.ByMonth = new List<int>();
                rp.ByMonth.Add(timezone.standardDate.month);
                rp.ByDay = new List<DaySpecifier>();
                rp.ByDay.Add(new DaySpecifier((DayOfWeek)timezone.standardDate.dayOfWeek, timezone.standardDate.day));
            }

            // STANDARD runs the opposite way to DAYLIGHT: from the daylight offset to the standard
            // offset. For bias -60 and daylightBias -60 this gives from +0200 to +0100. When
            // daylightBias is 0, both offsets are the same. For bias 30, 0*100 + -30 gives -30,
            // which becomes "-0030".
            bias   =  (-(timezone.bias + timezone.daylightBias)) / 60 * 100 + (-(timezone.bias + timezone.daylightBias)) % 60;
            offset = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
            tzInfo_Standard.TZOffsetFrom = new UTC_Offset(offset);
            bias   = (-timezone.bias) / 60 * 100 + (-timezone.bias) % 60;
            offset = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
            tzInfo_Standard.TZOffsetTo   = new UTC_Offset(offset);
            vtimezone.TimeZoneInfos.Add(tzInfo_Standard);

            // The same vtimezone object is both added to the calendar and returned. If no calendar
            // is loaded, it is only returned.
            lock (ObjcalendarLock) {
                if (icalObject != null) {
                    icalObject.AddChild(vtimezone);
                    SaveCalendar(calendarInfo.LocalPath, icalObject);
                }
            }
            return vtimezone;
        }

        /// <summary>
        /// Replaces icalObject with a fresh load from LocalPath. Exceptions from LoadCalendar
        /// propagate to the caller; the constructor catches them.
        /// </summary>
        public void LoadFromIcs() {
            lock (ObjcalendarLock) {
                icalObject = LoadCalendar(Info.LocalPath);                
            }
        }

        /// <summary>
        /// Loads into the caller's variable and leaves icalObject untouched. Holding the lock stops
        /// a save by this instance from overlapping the read.
        /// </summary>
        public void LoadFromIcs(ref iCalendar ical) {
            lock (ObjcalendarLock) {
                ical = LoadCalendar(Info.LocalPath);
            }
        }
        public void SaveToIcs(){
            lock (ObjcalendarLock) {
                if (icalObject != null)
                    SaveCalendar(calendarInfo.LocalPath, icalObject);
            }
        }
        /// <summary>
        /// Returns the longest Duration among the events, or zero when there are none or no
        /// calendar is loaded. Each event must have a Duration value.
        /// </summary>
        public TimeSpan GetMaxDuration() {
            TimeSpan dt;
            dt = new TimeSpan();
            if (icalObject == null) {
                return dt;
            }
            lock (ObjcalendarLock) 
                foreach (Event evt in icalObject.Events) {
                    if (dt < evt.Duration.Value)
                        dt = evt.Duration.Value;
                }
            return dt;
        }

        /// <summary>
        /// Serializes an empty iCalendar to filename, giving a file that LoadCalendar can read.
        /// </summary>
        public static void CreateNewCalendarFile(string filename) {
            iCalendar ical = new iCalendar();
            iCalendarSerializer serializer = new iCalendarSerializer(ical);
            serializer.Serialize(filename);
        }

        /// <summary>
        /// On any load exception, the file on disk is rewritten in place with one of two repairs,
        /// chosen by the exact message text, and loading is tried once more. An exception from the
        /// second try propagates, and the file stays rewritten even then.
        /// </summary>
        public static iCalendar LoadCalendar(string filename) {
            iCalendar ical = null;
            try {
                ical = iCalendar.LoadFromFile(filename);
            }
            catch (Exception e) {
                if (e.Message == "Both COUNT and UNTIL cannot be supplied together; they are mutually exclusive.")
                    BaseCalendar.DealWithWrongUntilCountFile(filename);
                else
                    BaseCalendar.DealWithWrongSyntaxFile(filename);
                ical = iCalendar.LoadFromFile(filename);
            }
            return ical;
        }

        /// <summary>
        /// Same repair-and-retry as LoadCalendar, but the repair changes only this method's copy of
        /// the string. The caller's string and any file are left alone.
        /// </summary>
        public static iCalendar LoadFromString(string str) {
            iCalendar ical = null;
            try {
                ical = iCalendar.LoadFromStream(new MemoryStream(UTF8Encoding.UTF8.GetBytes(str)));
            }
            catch (Exception e) {
                if (e.Message == "Both COUNT and UNTIL cannot be supplied together; they are mutually exclusive.")
                    BaseCalendar.DealWithWrongUntilCount(ref str);
                else
                    BaseCalendar.DealWithWrongSyntax(ref str);
                ical = iCalendar.LoadFromStream(new MemoryStream(UTF8Encoding.UTF8.GetBytes(str)));
            }
            return ical;
        }

        /// <summary>
        /// Serializes the whole calendar over filepath and writes the file name to the console.
        /// </summary>
        public static void SaveCalendar(string filepath, iCalendar iCal) {
            iCalendarSerializer serializer = new iCalendarSerializer(iCal);
            serializer.Serialize(filepath);
            Console.WriteLine("SaveCalendar:" + Path.GetFileName(filepath));
        }

        /// <summary>
        /// Event identity is the UID plus the Recurrence_ID compared in UTC. A master (no
        /// Recurrence_ID) never matches an override of the same UID. For example, two events with
        /// UID a, where only one has a Recurrence_ID, do not match. Both UIDs must be non-null.
        /// </summary>
        public static bool IsEventCompare(Event veventA, Event veventB) {
            /* exception evts have the same UID */
            if (veventA.UID.Value == veventB.UID.Value && veventA.Recurrence_ID == null && veventB.Recurrence_ID == null)
                return true;
            if (veventA.UID.Value == veventB.UID.Value && veventA.Recurrence_ID != null && veventB.Recurrence_ID != null && veventA.Recurrence_ID.UTC == veventB.Recurrence_ID.UTC)
                return true;
            return false;
        }

        /// <summary>
        /// Keeps the events that do not match, removes every event, then adds back the ones kept.
        /// Every matching copy goes, the kept events keep their relative order after the other
        /// children, and nothing is saved.
        /// </summary>
        public static void RemoveVevent(iCalendar ical, Event evt) {
            List<Event> events = new List<Event>();
            for (int i = 0; i < ical.Events.Count; i++) {
                if (!IsEventCompare(evt, ical.Events[i]))
                    events.Add(ical.Events[i]);
            }
            while (ical.Events.Count > 0)
                ical.RemoveChild(ical.Events[0]);

            foreach (Event evt1 in events)
                ical.AddChild(evt1);
        }

        /// <summary>
        /// Reads the whole file as UTF-8, applies the text fixes and overwrites the file with the
        /// result.
        /// </summary>
        private static void DealWithWrongSyntaxFile(string calFile) {
            StreamReader r = new StreamReader(calFile,UTF8Encoding.UTF8);
            string str = UTF8Encoding.UTF8.GetString(UTF8Encoding.UTF8.GetBytes(r.ReadToEnd ()));
            r.Close();
            DealWithWrongSyntax(ref str);
            StreamWriter w = new StreamWriter(calFile,false,UTF8Encoding.UTF8);
            w.Write(str);
            w.Close();        
        }
        /// <summary>
        /// Same read, patch and overwrite cycle, using the COUNT and UNTIL fix.
        /// </summary>
        private static void DealWithWrongUntilCountFile(string calFile) {
            string str;
            StreamReader r = new StreamReader(calFile,UTF8Encoding.UTF8);
            str  = UTF8Encoding.UTF8.GetString(UTF8Encoding.UTF8.GetBytes(r.ReadToEnd ()));
            r.Close();
            DealWithWrongUntilCount(ref str);
            StreamWriter w = new StreamWriter(calFile,false,UTF8Encoding.UTF8);
            w.Write(str);
            w.Close();
        }

        /// <summary>
        /// These are plain text replacements over the whole content, not only at line starts.
        /// CREATED: is renamed so the parser no longer reads it as that property. Two
        /// vendor-specific alarm ACTION values become DISPLAY, and NONE becomes PROCEDURE.
        /// </summary>
        private static void DealWithWrongSyntax(ref string str) {
            str = str.Replace("CREATED:", "CREATE-Robin:");
            str = str.Replace("ACTION:X_YAHOO_CALENDAR_ACTION_IM", "ACTION:DISPLAY");
            str = str.Replace("ACTION:X_YAHOO_CALENDAR_ACTION_MOBILE", "ACTION:DISPLAY");
            str = str.Replace("ACTION:NONE", "ACTION:PROCEDURE");
        }

        /// <summary>
        /// For each RRULE line that has both UNTIL and COUNT, removes the COUNT part and keeps
        /// UNTIL. For example, RRULE:FREQ=DAILY;COUNT=5;UNTIL=x deletes "COUNT=5;" and gives
        /// RRULE:FREQ=DAILY;UNTIL=x. When COUNT comes last, "COUNT=5" is removed and TrimEnd drops
        /// the ';' left behind.
        /// </summary>
        private static void DealWithWrongUntilCount(ref string str) {
            StreamReader r = new StreamReader(new MemoryStream(UTF8Encoding.UTF8.GetBytes(str)));
            string tmp = "";
            string line;
            line = r.ReadLine();
            while (line != null) {
                if (line.StartsWith("RRULE:") == true && line.Contains("UNTIL=") == true && line.Contains("COUNT=") == true) {
                    int indexOfCount = line.IndexOf("COUNT=");
                    int indexOfEnd = line.IndexOf(";", indexOfCount);
                    string deleteStr;
                    if (indexOfEnd == -1) {
                        deleteStr = line.Substring(indexOfCount);
                    }
                    else {
                        deleteStr = line.Substring(indexOfCount, indexOfEnd - indexOfCount + 1);
                    }
                    line = line.Replace(deleteStr, "").TrimEnd(';');
                }
                // Lines are joined again with CRLF, so every line ending becomes CRLF and the
                // result ends with one.
                tmp += line + "\r\n";
                line = r.ReadLine();
            }
            r.Close();
            str = tmp;
        }
        /// <summary>
        /// Builds the VTIMEZONE text by hand. Only the first RRule of each part is written, and the
        /// text ends without a final CRLF.
        /// </summary>
        public static string CreateTimeZoneStr(iCalTimeZone vtimezone) {
            string ret = "";

            ret += "BEGIN:VTIMEZONE\r\n";
            ret += "TZID:" + vtimezone.TZID.ID + "\r\n";

            foreach (iCalTimeZoneInfo tzinfo in vtimezone.TimeZoneInfos) {
                ret += string.Format("BEGIN:{0}\r\n", tzinfo.Name);
                ret += "TZOFFSETFROM:" + tzinfo.TZOffsetFrom + "\r\n";
                ret += "TZOFFSETTO:" + tzinfo.TZOffsetTo + "\r\n";
                ret += "TZNAME:" + tzinfo.TimeZoneName + "\r\n";
                ret += "DTSTART:" + tzinfo.Start.Value.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "\r\n";
                if (tzinfo.RRule != null && tzinfo.RRule.Length > 0) {
                    ret += "RRULE:" + getRuleStr(tzinfo.RRule[0]) + "\r\n";
                }
                ret += string.Format("END:{0}\r\n", tzinfo.Name);
            }

            ret += "END:VTIMEZONE";

            return ret;
        }
            
        /// <summary>
        /// Fills the vtimezone passed in, which must be non-null, with the same DAYLIGHT and
        /// STANDARD parts as CreateTimeZone. It does not add the zone to any calendar or save.
        /// </summary>
        public static void CreateVTimeZone(Win32.TimeZoneInformation timezone, ref iCalTimeZone vtimezone) {
            string offset;
            int    bias;
            vtimezone.TZID = new TZID(timezone.standardName);
            vtimezone.Name = "VTIMEZONE";
            vtimezone.Last_Modified = new iCalDateTime(DateTime.Now);

            vtimezone.TimeZoneInfos = new List<iCalTimeZoneInfo>();

            // DAYLIGHT
            if (timezone.daylightBias != 0 && timezone.daylightDate.month > 0 && timezone.daylightDate.month < 13) {
                iCalTimeZoneInfo tzInfo_Daylight = new iCalTimeZoneInfo("DAYLIGHT", vtimezone);
                tzInfo_Daylight.RRule = new RecurrencePattern[1];
                tzInfo_Daylight.RRule[0] = new RecurrencePattern();
                RecurrencePattern rp = tzInfo_Daylight.RRule[0];
                rp.Frequency = FrequencyType.Yearly;
                rp.ByMonth = new List<int>();
                rp.ByMonth.Add(timezone.daylightDate.month);
                rp.ByDay = new List<DaySpecifier>();
                rp.ByDay.Add(new DaySpecifier((DayOfWeek)timezone.daylightDate.dayOfWeek, timezone.daylightDate.day));
                tzInfo_Daylight.DTStart = new iCalDateTime(getTimeStr(timezone.daylightDate));
                bias   = (-timezone.bias) / 60 * 100 + (-timezone.bias) % 60;
                offset = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
                tzInfo_Daylight.TZOffsetFrom = new UTC_Offset(offset);
                bias   = (-(timezone.bias + timezone.daylightBias)) / 60 * 100 + (-(timezone.bias + timezone.daylightBias)) % 60;
                offset = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
                tzInfo_Daylight.TZOffsetTo = new UTC_Offset(offset);
                vtimezone.TimeZoneInfos.Add(tzInfo_Daylight);
            }
            // STANDARD
            iCalTimeZoneInfo tzInfo_Standard = new iCalTimeZoneInfo("STANDARD", vtimezone);
            tzInfo_Standard.DTStart = new iCalDateTime(getTimeStr(timezone.standardDate));
            if (timezone.daylightBias != 0 && timezone.standardDate.month != 0 && timezone.standardDate.month < 13) {
                tzInfo_Standard.RRule = new RecurrencePattern[1];
                tzInfo_Standard.RRule[0] = new RecurrencePattern();
                RecurrencePattern rp = tzInfo_Standard.RRule[0];
                rp.Frequency = FrequencyType.Yearly;
                rp.ByMonth = new List<int>();
                rp.ByMonth.Add(timezone.standardDate.month);
                rp.ByDay = new List<DaySpecifier>();
                rp.ByDay.Add(new DaySpecifier((DayOfWeek)timezone.standardDate.dayOfWeek, timezone.standardDate.day));
            }
            bias   =  (-(timezone.bias + timezone.daylightBias)) / 60 * 100 + (-(timezone.bias + timezone.daylightBias)) % 60;
            offset = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
            tzInfo_Standard.TZOffsetFrom = new UTC_Offset(offset);
            bias   = (-timezone.bias) / 60 * 100 + (-timezone.bias) % 60;
            offset = ((bias < 0) ? "" : "+") + string.Format("{0:D4}", bias);
            tzInfo_Standard.TZOffsetTo = new UTC_Offset(offset);
            vtimezone.TimeZoneInfos.Add(tzInfo_Standard);
        }

        /// <summary>
        /// Turns a Win32 transition into an RRULE value. For month 3, day 2 and dayOfWeek 0 it
        /// gives FREQ=YEARLY;BYMONTH=3;BYDAY=2SU. The day code is the first two letters of the
        /// English DayOfWeek name.
        /// </summary>
        public static string getRuleStr(Win32.SystemTime time) {
            string ret = "FREQ=YEARLY;";
            ret += string.Format("BYMONTH={0};", time.month);
            ret += "BYDAY=" + time.day + ((DayOfWeek)time.dayOfWeek).ToString().Substring(0, 2).ToUpper();
            return ret;
        }

        /// <summary>
        /// Reads only the first ByMonth and ByDay entries, and throws if either list is empty. For
        /// ByMonth 10 with Num 5 on Sunday it gives FREQ=YEARLY;BYMONTH=10;BYDAY=5SU.
        /// </summary>
        public static string getRuleStr(RecurrencePattern rp)
        {
            string ret = "FREQ=YEARLY;";
            ret += string.Format("BYMONTH={0};", rp.ByMonth[0]);
            ret += "BYDAY=" + rp.ByDay[0].Num + ((DayOfWeek)rp.ByDay[0].DayOfWeek).ToString().Substring(0, 2).ToUpper();
            return ret;
        }

        /// <summary>
        /// Turns the Win32 month, week number and weekday form into a concrete date and time in
        /// 1970. Month 0 means there is no transition and returns a fixed default. For example,
        /// with month 3, day 2, dayOfWeek 0 and hour 2, day 1 of that month is a Sunday, so the
        /// second Sunday falls at i=7 and the result is day 8 at 02:00.
        /// </summary>
        public static string getTimeStr(Win32.SystemTime time) {
            DateTime dt;
            if (time.month == 0) return "19700101T000000";
            dt = DateTime.Parse("1970-" + time.month.ToString("D2") + "-01 " + time.hour.ToString("D2") + ":" + time.minute.ToString("D2") + ":" + time.second.ToString("D2"));
            int cnt = 0;
            // Day 5 means the last such weekday, which in a month with only four is the fourth:
            // it is taken when no further one fits in the month.
            for (int i = 0; i < DateTime.DaysInMonth(1970, time.month); i++) {
                if (((int)dt.AddDays(i).DayOfWeek) == time.dayOfWeek)
                    if (++cnt == time.day || (time.day == 5 && i + 7 >= DateTime.DaysInMonth(1970, time.month))) {
                        dt = dt.AddDays(i);
                        break;
                    }
            }
            return dt.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
        }
        public static Color GetColorFromOccurrence(Occurrence oc) {
            // The component's parent must be the iCalendar itself, or the cast throws. A missing
            // COLOR throws, and a value that is not an integer makes int.Parse throw.
            iCalendar parentCal = (iCalendar)oc.Component.Parent;
            if (parentCal.Properties["COLOR"] == null) {
                throw new Exception("No \"COLOR\" properties found.");
            }
            return ColorTranslator.FromWin32(int.Parse(parentCal.Properties["COLOR"].Value));
        }

        /// <summary>
        /// Copies an edited event into the stored one. The src == dst check matters because
        /// clearing dst's alarms would also empty src's alarms before they could be copied back.
        /// </summary>
        protected virtual void VeventToVevent(Event src, Event dst, bool updateTime = false) {
            if (src == dst)
                return;
            dst.Summary   = src.Summary;
            dst.Start     = src.Start;
            dst.End       = src.End;
            dst.IsAllDay  = src.IsAllDay;
            dst.Description = src.Description;
            dst.Categories  = src.Categories;
            dst.RRule       = src.RRule;
            dst.Status      = src.Status;
            dst.Recurrence_ID = src.Recurrence_ID;
            dst.Last_Modified = src.Last_Modified;
            // Duration is computed again from the copied End and Start instead of being taken from
            // src.
            dst.Duration      = dst.End - dst.Start;

            if (dst.Alarms == null)
                dst.Alarms = new List<Alarm>();
            else {
                // Removes alarms through RemoveChild one at a time. The loop ends only because
                // each call shrinks Alarms.
                while (dst.Alarms.Count > 0)
                    dst.RemoveChild( dst.Alarms[0] as iCalObject );
            }
            if (src.Alarms != null && src.Alarms.Count > 0) {
                foreach (Alarm alarm in src.Alarms)
                    dst.AddAlarm(alarm);
            }
            // ExDate is copied into a new array only when src has entries. Otherwise dst keeps the
            // ExDate it already had.
            if (src.ExDate != null && src.ExDate.Length > 0) {
                dst.ExDate = new RecurrenceDates[src.ExDate.Length];
                src.ExDate.CopyTo(dst.ExDate, 0);
            }
            // Categories was assigned by reference above. Here it is rebuilt text by text, so dst
            // ends up with its own collection.
            if (src.Categories != null && src.Categories.Length > 0) {
                dst.Categories = null;
                foreach (TextCollection tc in src.Categories) {
                    dst.AddCategory(tc.ToString());
                }
            }
            // The timestamp is copied only on request, so an ordinary save keeps dst's DTStamp.
            if (updateTime) {
                dst.DTStamp = src.DTStamp;
            }
        }

        /// <summary>
        /// Copies a smaller set of fields than VeventToVevent. The alarms are replaced by a new
        /// list that holds at most src's first alarm, and recurrence fields are not touched.
        /// </summary>
        protected virtual void VtodoToVtodo(Todo src, Todo dst, bool updateTime = false) {
            if (src == dst)
                return;
            dst.Summary  = src.Summary;
            dst.Start    = src.Start;
            dst.Due      = src.Due;
            dst.Status   = src.Status;
            dst.Priority = src.Priority;
            dst.Percent_Complete = src.Percent_Complete;
            dst.Description = src.Description;
            dst.Categories = src.Categories;
            dst.Last_Modified = src.Last_Modified;
            dst.Alarms = new List<Alarm>();
            dst.Alarms.Clear();
            if (src.Alarms != null && src.Alarms.Count > 0) {
                dst.Alarms.Add(src.Alarms[0]);
            }
            if (updateTime) {
                dst.DTStamp = src.DTStamp;
            }
        }
        /// <summary>
        /// Compares the current calendar with its backup and lists what changed. The order is:
        /// event deletions and edits, event additions, to-do additions, then to-do deletions and
        /// edits. Every pair is checked, so the cost grows with the product of the two counts.
        /// </summary>
        protected static List<ChangedComponent> GetLocalChangedComponent(iCalendar ical, iCalendar icalBackup) {
            List<ChangedComponent> changedComponents = new List<ChangedComponent>();
            ComponentBaseSerializer calSerializer = new ComponentBaseSerializer();
            // check the deleted or modified Event
            foreach (Event evtBk in icalBackup.Events) {// local backup
                bool deleted = true;
                foreach (Event evt in ical.Events) {// local
                    if (IsEventCompare(evt, evtBk)) {
                        deleted = false;
                        // Each check treats two nulls as equal and exactly one null as a
                        // difference. An event counts as edited only when its Summary text,
                        // DTStamp or Last_Modified differs. The break means it is listed at most
                        // once.
                        if ((evt.Summary != null && evtBk.Summary != null && evt.Summary.Value != evtBk.Summary.Value) ||
                            (evt.Summary == null && evtBk.Summary != null) ||
                            (evt.Summary != null && evtBk.Summary == null)) {
                             changedComponents.Add(new ChangedEvent(evt, ChangedComponent.ChangeType.Modified));
                             break;
                        }

                        if ((evt.DTStamp != null && evtBk.DTStamp != null && evt.DTStamp.UTC != evtBk.DTStamp.UTC) ||
                            (evt.DTStamp == null && evtBk.DTStamp != null) ||
                            (evt.DTStamp != null && evtBk.DTStamp == null)) {
                             changedComponents.Add(new ChangedEvent(evt, ChangedComponent.ChangeType.Modified));
                             break;
                        }

                        if ((evt.Last_Modified != null && evtBk.Last_Modified != null && evt.Last_Modified.UTC != evtBk.Last_Modified.UTC) ||
                             (evt.Last_Modified == null && evtBk.Last_Modified  != null) ||
                             (evt.Last_Modified != null && evtBk.Last_Modified == null)) {
                             changedComponents.Add(new ChangedEvent(evt, ChangedComponent.ChangeType.Modified));
                             break;
                        }
                        // A matched event with no difference in those three fields is not
                        // reported, even if other fields such as the start time changed.
                        break;
                    }
                }
                if (deleted)
                    changedComponents.Add(new ChangedEvent(evtBk, ChangedComponent.ChangeType.Deleted));
            }
            //check new added Event
            foreach (Event evt1 in ical.Events) {// new
                bool added = true;
                foreach (Event evt1Bk in icalBackup.Events) {// Old
                    if (IsEventCompare(evt1, evt1Bk)) {
                        added = false;
                        break;
                    }
                }
                if (added)
                    changedComponents.Add(new ChangedEvent(evt1, ChangedComponent.ChangeType.Added));
            }
            //check new added Todo 
            foreach (Todo tdo in ical.Todos) {//new
                bool added = true;
                foreach (Todo tdoBk in icalBackup.Todos) {//old
                    // To-dos are matched by UID alone, so an override instance is never told apart
                    // from its master.
                    if (tdo.UID.Value == tdoBk.UID.Value) {
                        added = false;
                        break;
                    }
                }

                if (added)
                    changedComponents.Add(new ChangedTodo(tdo, ChangedComponent.ChangeType.Added));
            }
            //check deleted or modified Todo
            foreach (Todo tdoBk in icalBackup.Todos) {
                bool deleted = true;
                foreach (Todo tdo in ical.Todos) {
                    if (tdo.UID.Value == tdoBk.UID.Value) {
                        deleted = false;
                        // To-dos are compared by their full serialized text, so any change to any
                        // property counts as an edit.
                        calSerializer = new ComponentBaseSerializer(tdo);
                        string tdoSerialStr = calSerializer.SerializeToString();
                        calSerializer = new ComponentBaseSerializer(tdoBk);
                        string tdoBkSerialStr = calSerializer.SerializeToString();
                        if (tdoSerialStr != tdoBkSerialStr)
                            changedComponents.Add(new ChangedTodo(tdo, ChangedComponent.ChangeType.Modified));
                        break;
                    }
                }
                if (deleted)
                    changedComponents.Add(new ChangedTodo(tdoBk, ChangedComponent.ChangeType.Deleted));
            }
            return changedComponents;
        }
    }
}
