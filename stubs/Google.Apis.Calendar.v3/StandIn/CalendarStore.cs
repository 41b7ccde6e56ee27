// Stands in for Google's Calendar servers: calendars and their events kept as JSON files in the
// stand-in's store (StoreFolder\calendars\<id>.json), each account's calendar list in
// StoreFolder\accounts\<user>\calendarList.json, and who may read or write what. An account the
// store has not seen gets what Google gives every new account: its primary calendar.
using System.Collections.Generic;
using System.IO;
using System.Net;
using Google.Apis.Calendar.v3.Data;
using Newtonsoft.Json;

namespace Google.Apis.StandIn
{
    /// <summary>
    /// A stored calendar with its events (deleted events stay, as "cancelled").
    /// </summary>
    internal class StoredCalendar
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("owner")]
        public string Owner { get; set; }

        /// <summary>Readable by every account.</summary>
        [JsonProperty("public")]
        public bool Public { get; set; }

        [JsonProperty("items")]
        public List<Event> Items { get; set; } = new List<Event>();
    }

    /// <summary>
    /// The Calendar server's store.
    /// </summary>
    internal static class CalendarStore
    {
        internal const string ServiceName = "calendar";

        private static string CalendarFile(string calendarId)
        {
            return Path.Combine(Path.Combine(StandInServer.StoreFolder, "calendars"), StandInServer.FileName(calendarId) + ".json");
        }

        private static string ListFile(string user)
        {
            return Path.Combine(StandInServer.AccountFolder(user), "calendarList.json");
        }

        /// <summary>
        /// An account's calendar list. The first time an account's list is read, the account gets
        /// its primary calendar, as every new Google account has one.
        /// </summary>
        internal static List<CalendarListEntry> ReadList(string user)
        {
            if (user == null)
            {
                throw StandInServer.Error(ServiceName, HttpStatusCode.Unauthorized, "Login Required");
            }
            if (!File.Exists(ListFile(user)))
            {
                return MakePrimary(user);
            }
            return StandInServer.Read<List<CalendarListEntry>>(ListFile(user));
        }

        internal static void WriteList(string user, List<CalendarListEntry> list)
        {
            StandInServer.Write(ListFile(user), list);
        }

        /// <summary>
        /// A calendar the account may see: 404 when it does not exist or is not the account's to
        /// see; 403 when writing is asked and the account may only read.
        /// </summary>
        internal static StoredCalendar Open(string user, string calendarId, bool write)
        {
            string file = calendarId == null ? null : CalendarFile(calendarId);
            if (file == null || !File.Exists(file))
            {
                throw StandInServer.Error(ServiceName, HttpStatusCode.NotFound, "Not Found");
            }
            StoredCalendar calendar = StandInServer.Read<StoredCalendar>(file);
            string role = RoleOf(user, calendar);
            if (role == null)
            {
                throw StandInServer.Error(ServiceName, HttpStatusCode.NotFound, "Not Found");
            }
            if (write && role != "owner" && role != "writer")
            {
                throw StandInServer.Error(ServiceName, HttpStatusCode.Forbidden, "Forbidden");
            }
            return calendar;
        }

        /// <summary>
        /// The access an account has to a calendar, or null.
        /// </summary>
        internal static string RoleOf(string user, StoredCalendar calendar)
        {
            if (user != null)
            {
                if (user == calendar.Owner)
                {
                    return "owner";
                }
                foreach (CalendarListEntry entry in ReadList(user))
                {
                    if (entry.Id == calendar.Id)
                    {
                        return entry.AccessRole;
                    }
                }
            }
            return calendar.Public ? "reader" : null;
        }

        internal static void Save(StoredCalendar calendar)
        {
            StandInServer.Write(CalendarFile(calendar.Id), calendar);
        }

        /// <summary>
        /// A new account's primary calendar: its id and title are the account's, the account owns
        /// it, and it is the only calendar on the account's list.
        /// </summary>
        private static List<CalendarListEntry> MakePrimary(string user)
        {
            StoredCalendar primary = new StoredCalendar();
            primary.Id = user;
            primary.Summary = user;
            primary.Owner = user;
            if (!File.Exists(CalendarFile(primary.Id)))
            {
                Save(primary);
            }

            CalendarListEntry entry = new CalendarListEntry();
            entry.Id = primary.Id;
            entry.Summary = primary.Summary;
            entry.AccessRole = "owner";
            List<CalendarListEntry> list = new List<CalendarListEntry>();
            list.Add(entry);
            WriteList(user, list);
            return list;
        }
    }
}
