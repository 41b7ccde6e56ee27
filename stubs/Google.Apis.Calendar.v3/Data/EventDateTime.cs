// Stands in for Google.Apis.Calendar.v3.Data.EventDateTime of Google's Calendar API v3 client
// library.
using System;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// The start, end or original start of an event: a date for an all-day event, a time otherwise.
    /// </summary>
    public class EventDateTime
    {
        /// <summary>The date, "yyyy-mm-dd", of an all-day event.</summary>
        [JsonProperty("date")]
        public virtual string Date { get; set; }

        /// <summary>The time, as the RFC 3339 string sent.</summary>
        [JsonProperty("dateTime")]
        public virtual string DateTimeRaw { get; set; }

        /// <summary>The time, as a DateTime.</summary>
        [JsonIgnore]
        public virtual DateTime? DateTime
        {
            get { return Utilities.GetDateTimeFromString(DateTimeRaw); }
            set { DateTimeRaw = Utilities.GetStringFromDateTime(value); }
        }

        /// <summary>The time zone in which the time is specified.</summary>
        [JsonProperty("timeZone")]
        public virtual string TimeZone { get; set; }
    }
}
