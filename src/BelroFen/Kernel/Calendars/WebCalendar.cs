using System;
using System.IO;
using DDay.iCal;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// A read-only subscription to a web calendar (CalendarType "WebCal"): each sync downloads
    /// the calendar again and replaces the local copy.
    /// </summary>
    internal class WebCalendar : BaseCalendar
    {
        private const string GoogleIcalPath = "/calendar/ical/";

        public WebCalendar(CalendarInfo info, iCalendar calObj = null)
            : base(info, calObj)
        {
        }

        /// <summary>
        /// The Google calendar ID in an address of the form .../calendar/ical/{id}/public/basic.ics,
        /// or "" when the address holds none.
        /// </summary>
        public static string ExtractGoogleID(string url)
        {
            int start = url.IndexOf(GoogleIcalPath, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
                return "";
            start += GoogleIcalPath.Length;
            int end = url.IndexOf('/', start);
            if (end <= start)
                return "";
            return Uri.UnescapeDataString(url.Substring(start, end - start));
        }

        /// <summary>
        /// Downloads the calendar from its address, replaces the .ics and its _bak and the
        /// calendar in memory, and keeps the calendar's ID and colour in it. Returns true when the
        /// calendar was replaced; on failure the error is kept in the calendar's info.
        /// </summary>
        public override bool SyncWithRemote()
        {
            IsSyncing = true;
            string newFile = calendarInfo.LocalPath + "_new";
            try
            {
                string msg = new WebCal().Download(calendarInfo.Url, newFile);
                if (msg != "")
                    throw new Exception(msg);
                iCalendar ical = LoadCalendar(newFile);
                File.Copy(newFile, calendarInfo.LocalPath, true);
                File.Copy(newFile, calendarInfo.LocalPath + "_bak", true);
                lock (ObjcalendarLock)
                {
                    icalObject = ical;
                }
                AttachPropertiestoCalendar();

                calendarInfo.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
                calendarInfo.ErrorOccurred = false;
                calendarInfo.ErrorMsg = "";
                return true;
            }
            catch (Exception ex)
            {
                calendarInfo.ErrorOccurred = true;
                calendarInfo.ErrorMsg = Languages.FmtResString("ErrorCalendarSync", calendarInfo.Name, ex.Message);
                SysLog.AddLog("Sync web calendar " + calendarInfo.Name + ": " + ex.Message);
            }
            finally
            {
                if (File.Exists(newFile))
                    File.Delete(newFile);
                IsSyncing = false;
            }
            return false;
        }
    }
}
