// Stands in for Google.Apis.Calendar.v3.Data.Events of Google's Calendar API v3 client library.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// One page of events.
    /// </summary>
    public class Events
    {
        /// <summary>The events on this page.</summary>
        [JsonProperty("items")]
        public virtual IList<Event> Items { get; set; }

        /// <summary>The token of the next page, or null on the last page.</summary>
        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }
    }
}
