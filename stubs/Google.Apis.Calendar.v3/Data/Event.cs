// Stands in for Google.Apis.Calendar.v3.Data.Event of Google's Calendar API v3 client library:
// the fields the program reads and writes, with the JSON names of the API.
using System;
using System.Collections.Generic;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// A calendar event.
    /// </summary>
    public class Event
    {
        /// <summary>Opaque identifier of the event.</summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        /// <summary>Event unique identifier as defined in RFC 5545.</summary>
        [JsonProperty("iCalUID")]
        public virtual string ICalUID { get; set; }

        /// <summary>Status of the event: "confirmed", "tentative" or "cancelled".</summary>
        [JsonProperty("status")]
        public virtual string Status { get; set; }

        /// <summary>Title of the event.</summary>
        [JsonProperty("summary")]
        public virtual string Summary { get; set; }

        /// <summary>Description of the event.</summary>
        [JsonProperty("description")]
        public virtual string Description { get; set; }

        /// <summary>Geographic location of the event as free-form text.</summary>
        [JsonProperty("location")]
        public virtual string Location { get; set; }

        /// <summary>The (inclusive) start time of the event.</summary>
        [JsonProperty("start")]
        public virtual EventDateTime Start { get; set; }

        /// <summary>The (exclusive) end time of the event.</summary>
        [JsonProperty("end")]
        public virtual EventDateTime End { get; set; }

        /// <summary>RRULE, EXRULE, RDATE and EXDATE lines of a recurring event.</summary>
        [JsonProperty("recurrence")]
        public virtual IList<string> Recurrence { get; set; }

        /// <summary>For an instance of a recurring event, the id of the recurring event.</summary>
        [JsonProperty("recurringEventId")]
        public virtual string RecurringEventId { get; set; }

        /// <summary>For an instance of a recurring event, the time it would start by the rule.</summary>
        [JsonProperty("originalStartTime")]
        public virtual EventDateTime OriginalStartTime { get; set; }

        /// <summary>Extended properties of the event.</summary>
        [JsonProperty("extendedProperties")]
        public virtual ExtendedPropertiesData ExtendedProperties { get; set; }

        /// <summary>Information about the event's reminders.</summary>
        [JsonProperty("reminders")]
        public virtual RemindersData Reminders { get; set; }

        /// <summary>Last modification time of the event, as the RFC 3339 string sent.</summary>
        [JsonProperty("updated")]
        public virtual string UpdatedRaw { get; set; }

        /// <summary>Last modification time of the event, as a DateTime.</summary>
        [JsonIgnore]
        public virtual DateTime? Updated
        {
            get { return Utilities.GetDateTimeFromString(UpdatedRaw); }
            set { UpdatedRaw = Utilities.GetStringFromDateTime(value); }
        }

        /// <summary>Creation time of the event, as the RFC 3339 string sent.</summary>
        [JsonProperty("created")]
        public virtual string CreatedRaw { get; set; }

        /// <summary>
        /// Extended properties of the event.
        /// </summary>
        public class ExtendedPropertiesData
        {
            /// <summary>Properties private to the copy of the event on this calendar.</summary>
            [JsonProperty("private")]
            public virtual IDictionary<string, string> Private { get; set; }
        }

        /// <summary>
        /// Information about the event's reminders.
        /// </summary>
        public class RemindersData
        {
            /// <summary>The event's own reminders, instead of the calendar's default ones.</summary>
            [JsonProperty("overrides")]
            public virtual IList<EventReminder> Overrides { get; set; }

            /// <summary>Whether the calendar's default reminders apply to the event.</summary>
            [JsonProperty("useDefault")]
            public virtual bool? UseDefault { get; set; }
        }
    }
}
