// Stands in for Google.Apis.Calendar.v3.Data.CalendarList and CalendarListEntry of Google's
// Calendar API v3 client library: an account's calendars, for the add-calendar wizard.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// One page of an account's calendar list.
    /// </summary>
    public class CalendarList
    {
        /// <summary>The calendars on this page.</summary>
        [JsonProperty("items")]
        public virtual IList<CalendarListEntry> Items { get; set; }

        /// <summary>The token of the next page, or null on the last page.</summary>
        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }
    }

    /// <summary>
    /// One calendar in an account's calendar list.
    /// </summary>
    public class CalendarListEntry
    {
        /// <summary>Identifier of the calendar.</summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        /// <summary>Title of the calendar.</summary>
        [JsonProperty("summary")]
        public virtual string Summary { get; set; }

        /// <summary>The account's access: "freeBusyReader", "reader", "writer" or "owner".</summary>
        [JsonProperty("accessRole")]
        public virtual string AccessRole { get; set; }
    }
}
