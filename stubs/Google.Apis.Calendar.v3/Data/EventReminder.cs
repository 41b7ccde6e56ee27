// Stands in for Google.Apis.Calendar.v3.Data.EventReminder of Google's Calendar API v3 client
// library.
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// One reminder of an event.
    /// </summary>
    public class EventReminder
    {
        /// <summary>The method: "email", "sms" or "popup".</summary>
        [JsonProperty("method")]
        public virtual string Method { get; set; }

        /// <summary>Minutes before the start of the event when the reminder triggers.</summary>
        [JsonProperty("minutes")]
        public virtual int? Minutes { get; set; }
    }
}
