using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// One configured calendar, saved by XmlSerializer inside the calendar list
    /// (CalendarManager.SaveToFile). The class and member names are the file format.
    /// Members marked XmlIgnore are rebuilt at run time.
    /// </summary>
    public class CalendarInfo
    {
        /// <summary>
        /// Registry key under which the old version kept each calendar's sync time, by file name.
        /// </summary>
        private const string RegKey = @"Software\norroro\icalendar";

        /// <summary>
        /// Account defaults to "" and the icon to the default calendar icon.
        /// </summary>
        public CalendarInfo()
        {
            Account = "";
            AccessLevel = "";
            Icon = Setting.Instance().AppCalendarIcons + "DefaultCalendar.png";
        }

        #region persisted

        /// <summary>GUID of the calendar, also kept as WISGUID in its .ics.</summary>
        public string CalendarID { get; set; }
        /// <summary>Display name.</summary>
        public string Name { get; set; }
        /// <summary>Full path of the .ics file.</summary>
        public string LocalPath { get; set; }
        /// <summary>One of the BaseCalendar.CalendarType names.</summary>
        public string CalendarType { get; set; }
        /// <summary>Google calendar or task list ID, or CalDAV URL.</summary>
        public string IdOnServer { get; set; }
        /// <summary>Account key (credential store key or account ID).</summary>
        public string Account { get; set; }
        /// <summary>Access on the server: "", read, owner, editor, writer, freebusy.</summary>
        public string AccessLevel { get; set; }
        /// <summary>Path of the calendar's icon.</summary>
        public string Icon { get; set; }
        /// <summary>Web calendar or CalDAV address.</summary>
        public string Url { get; set; }
        /// <summary>The colour as HTML text; Color is the same value.</summary>
        public string ColorName { get; set; }
        /// <summary>The calendar's events are shown.</summary>
        public bool IsActive { get; set; }
        /// <summary>No events or to-dos can be created or changed.</summary>
        public bool IsReadOnly { get; set; }
        /// <summary>New events go to this calendar.</summary>
        public bool AsDefault { get; set; }
        /// <summary>Selected in the explorer window.</summary>
        public bool IsSelected { get; set; }
        /// <summary>Time of the last update from the server.</summary>
        public DateTime UpdateTimeOnServer { get; set; }

        #endregion

        #region run time

        /// <summary>The calendar object that holds the data, made by CalendarManager.</summary>
        [XmlIgnore]
        public BaseCalendar CalObject { get; set; }

        /// <summary>The calendar's colour.</summary>
        [XmlIgnore]
        public Color Color
        {
            get { return string.IsNullOrEmpty(ColorName) ? Color.Empty : ColorTranslator.FromHtml(ColorName); }
            set { ColorName = ColorTranslator.ToHtml(value); }
        }

        /// <summary>Write time of the .ics when last looked at.</summary>
        [XmlIgnore]
        public DateTime LastModifyTime { get; set; }
        /// <summary>Time of the last sync.</summary>
        [XmlIgnore]
        public DateTime LastSyncTime { get; set; }
        /// <summary>The calendar list must be saved after the sync.</summary>
        [XmlIgnore]
        public bool NeedSave { get; set; }
        /// <summary>The last sync failed.</summary>
        [XmlIgnore]
        public bool ErrorOccurred { get; set; }
        /// <summary>Why the last sync failed.</summary>
        [XmlIgnore]
        public string ErrorMsg { get; set; }

        /// <summary>Events can be created in this calendar.</summary>
        public bool CanCreateEvent
        {
            get { return CalObject != null && CalObject.CanCreateEvent(); }
        }

        /// <summary>To-dos can be created in this calendar.</summary>
        public bool CanCreateTodo
        {
            get { return CalObject != null && CalObject.CanCreateTodo(); }
        }

        #endregion

        #region methods

        /// <summary>
        /// Takes the ID found in the calendar's .ics.
        /// </summary>
        public void ChangeID(string newId)
        {
            CalendarID = newId;
        }

        /// <summary>
        /// Deletes what the registry holds for this calendar: its value (named after the .ics
        /// file) under the program's key, or under the given sub-key of it.
        /// </summary>
        public void RemoveCalendarInfoInReg(string subKey)
        {
            if (string.IsNullOrEmpty(LocalPath))
                return;
            string keyName = subKey == "" ? RegKey : RegKey + "\\" + subKey;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName, true))
            {
                if (key != null)
                    key.DeleteValue(Path.GetFileName(LocalPath), false);
            }
        }

        #endregion
    }
}
