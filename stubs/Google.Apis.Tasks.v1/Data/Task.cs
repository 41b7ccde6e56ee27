// Stands in for Google.Apis.Tasks.v1.Data.Task of Google's Tasks API v1 client library: the fields
// the program reads and writes, with the JSON names of the API.
using System;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Tasks.v1.Data
{
    /// <summary>
    /// A task.
    /// </summary>
    public class Task
    {
        /// <summary>Task identifier.</summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        /// <summary>Title of the task.</summary>
        [JsonProperty("title")]
        public virtual string Title { get; set; }

        /// <summary>Notes describing the task.</summary>
        [JsonProperty("notes")]
        public virtual string Notes { get; set; }

        /// <summary>Status of the task: "needsAction" or "completed".</summary>
        [JsonProperty("status")]
        public virtual string Status { get; set; }

        /// <summary>Due date of the task, as the RFC 3339 string sent.</summary>
        [JsonProperty("due")]
        public virtual string DueRaw { get; set; }

        /// <summary>Due date of the task (the server keeps the date only).</summary>
        [JsonIgnore]
        public virtual DateTime? Due
        {
            get { return Utilities.GetDateTimeFromString(DueRaw); }
            set { DueRaw = Utilities.GetStringFromDateTime(value); }
        }

        /// <summary>Completion date of the task, as the RFC 3339 string sent.</summary>
        [JsonProperty("completed")]
        public virtual string CompletedRaw { get; set; }

        /// <summary>Completion date of the task.</summary>
        [JsonIgnore]
        public virtual DateTime? Completed
        {
            get { return Utilities.GetDateTimeFromString(CompletedRaw); }
            set { CompletedRaw = Utilities.GetStringFromDateTime(value); }
        }

        /// <summary>Last modification time of the task, as the RFC 3339 string sent.</summary>
        [JsonProperty("updated")]
        public virtual string UpdatedRaw { get; set; }

        /// <summary>Last modification time of the task.</summary>
        [JsonIgnore]
        public virtual DateTime? Updated
        {
            get { return Utilities.GetDateTimeFromString(UpdatedRaw); }
            set { UpdatedRaw = Utilities.GetStringFromDateTime(value); }
        }

        /// <summary>Parent task identifier; absent for a top-level task.</summary>
        [JsonProperty("parent")]
        public virtual string Parent { get; set; }

        /// <summary>
        /// The task's place among its siblings: a string that sorts in the order of the tasks.
        /// </summary>
        [JsonProperty("position")]
        public virtual string Position { get; set; }

        /// <summary>URL pointing to this task.</summary>
        [JsonProperty("selfLink")]
        public virtual string SelfLink { get; set; }

        /// <summary>Flag indicating whether the task has been deleted.</summary>
        [JsonProperty("deleted")]
        public virtual bool? Deleted { get; set; }

        /// <summary>Flag indicating whether the task is hidden.</summary>
        [JsonProperty("hidden")]
        public virtual bool? Hidden { get; set; }
    }
}
