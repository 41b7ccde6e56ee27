// Stands in for Google.Apis.Calendar.v3.Data.Calendar and AclRule of Google's Calendar API v3
// client library: what another client (e.g. the web page, or a test) uses to make a calendar and
// to share it.
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// A calendar.
    /// </summary>
    public class Calendar
    {
        /// <summary>Identifier of the calendar.</summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        /// <summary>Title of the calendar.</summary>
        [JsonProperty("summary")]
        public virtual string Summary { get; set; }
    }

    /// <summary>
    /// A rule giving access to a calendar.
    /// </summary>
    public class AclRule
    {
        /// <summary>Identifier of the rule.</summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        /// <summary>The access given: "freeBusyReader", "reader", "writer" or "owner".</summary>
        [JsonProperty("role")]
        public virtual string Role { get; set; }

        /// <summary>Who is given the access.</summary>
        [JsonProperty("scope")]
        public virtual ScopeData Scope { get; set; }

        /// <summary>
        /// Who is given the access.
        /// </summary>
        public class ScopeData
        {
            /// <summary>"default" (everyone: a public calendar) or "user".</summary>
            [JsonProperty("type")]
            public virtual string Type { get; set; }

            /// <summary>For "user", the account.</summary>
            [JsonProperty("value")]
            public virtual string Value { get; set; }
        }
    }
}
