// Stands in for Google.Apis.Tasks.v1.Data.Tasks, TaskList and TaskLists of Google's Tasks API v1
// client library.
using System;
using System.Collections.Generic;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Tasks.v1.Data
{
    /// <summary>
    /// One page of tasks.
    /// </summary>
    public class Tasks
    {
        /// <summary>The tasks on this page.</summary>
        [JsonProperty("items")]
        public virtual IList<Task> Items { get; set; }

        /// <summary>The token of the next page, or null on the last page.</summary>
        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }
    }

    /// <summary>
    /// A task list.
    /// </summary>
    public class TaskList
    {
        /// <summary>Task list identifier.</summary>
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        /// <summary>Title of the task list.</summary>
        [JsonProperty("title")]
        public virtual string Title { get; set; }

        /// <summary>Last modification time of the task list, as the RFC 3339 string sent.</summary>
        [JsonProperty("updated")]
        public virtual string UpdatedRaw { get; set; }

        /// <summary>Last modification time of the task list.</summary>
        [JsonIgnore]
        public virtual DateTime? Updated
        {
            get { return Utilities.GetDateTimeFromString(UpdatedRaw); }
            set { UpdatedRaw = Utilities.GetStringFromDateTime(value); }
        }
    }

    /// <summary>
    /// One page of an account's task lists.
    /// </summary>
    public class TaskLists
    {
        /// <summary>The task lists on this page.</summary>
        [JsonProperty("items")]
        public virtual IList<TaskList> Items { get; set; }

        /// <summary>The token of the next page, or null on the last page.</summary>
        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }
    }
}
