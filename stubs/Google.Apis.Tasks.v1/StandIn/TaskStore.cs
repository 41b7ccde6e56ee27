// Stands in for Google's Tasks servers: an account's task lists and their tasks kept as JSON in
// the stand-in's store (StoreFolder\accounts\<user>\taskLists.json), with the servers' rules for
// order (parent and position), completion, due dates and deletion. An account the store has not
// seen gets what Google gives every new account: one default task list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Google.Apis.Tasks.v1.Data;
using Newtonsoft.Json;

namespace Google.Apis.StandIn
{
    /// <summary>
    /// A stored task list with its tasks (deleted tasks stay, flagged deleted).
    /// </summary>
    internal class StoredTaskList
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("updated")]
        public string UpdatedRaw { get; set; }

        [JsonProperty("items")]
        public List<Task> Items { get; set; } = new List<Task>();

        /// <summary>The list as the API shows it.</summary>
        public TaskList ToTaskList()
        {
            TaskList list = new TaskList();
            list.Id = Id;
            list.Title = Title;
            list.UpdatedRaw = UpdatedRaw;
            return list;
        }
    }

    /// <summary>
    /// The Tasks server's store.
    /// </summary>
    internal static class TaskStore
    {
        internal const string ServiceName = "tasks";

        /// <summary>Room left between the positions of neighbouring tasks.</summary>
        private const long Gap = 1L << 32;

        /// <summary>Title of the task list every new account has.</summary>
        private const string DefaultListTitle = "My Tasks";

        private static string ListsFile(string user)
        {
            return Path.Combine(StandInServer.AccountFolder(user), "taskLists.json");
        }

        /// <summary>
        /// An account's task lists (401 without an account). The first time an account's lists
        /// are read, the account gets its default task list, as every new Google account has one.
        /// </summary>
        internal static List<StoredTaskList> Read(string user)
        {
            if (user == null)
            {
                throw StandInServer.Error(ServiceName, HttpStatusCode.Unauthorized, "Login Required");
            }
            if (!File.Exists(ListsFile(user)))
            {
                StoredTaskList list = new StoredTaskList();
                list.Id = StandInServer.NewId();
                list.Title = DefaultListTitle;
                list.UpdatedRaw = StandInServer.Now();
                List<StoredTaskList> lists = new List<StoredTaskList>();
                lists.Add(list);
                Write(user, lists);
                return lists;
            }
            return StandInServer.Read<List<StoredTaskList>>(ListsFile(user));
        }

        internal static void Write(string user, List<StoredTaskList> lists)
        {
            StandInServer.Write(ListsFile(user), lists);
        }

        /// <summary>
        /// A task list of the account, or 404.
        /// </summary>
        internal static StoredTaskList FindList(List<StoredTaskList> lists, string id)
        {
            foreach (StoredTaskList list in lists)
            {
                if (list.Id == id)
                {
                    return list;
                }
            }
            throw StandInServer.Error(ServiceName, HttpStatusCode.NotFound, "Not Found");
        }

        /// <summary>
        /// A task of the list, deleted or not, or 404.
        /// </summary>
        internal static Task FindTask(StoredTaskList list, string id)
        {
            foreach (Task task in list.Items)
            {
                if (task.Id == id)
                {
                    return task;
                }
            }
            throw StandInServer.Error(ServiceName, HttpStatusCode.NotFound, "Not Found");
        }

        /// <summary>
        /// The tasks in the order the list shows them: each parent followed by its subtasks, and
        /// siblings by position.
        /// </summary>
        internal static List<Task> InOrder(StoredTaskList list)
        {
            List<Task> ordered = new List<Task>();
            AddChildren(list, null, ordered);
            return ordered;
        }

        private static void AddChildren(StoredTaskList list, string parent, List<Task> ordered)
        {
            foreach (Task task in Siblings(list, parent, null))
            {
                ordered.Add(task);
                AddChildren(list, task.Id, ordered);
            }
        }

        /// <summary>
        /// The tasks under a parent (null: top level), by position, leaving one task out.
        /// </summary>
        private static List<Task> Siblings(StoredTaskList list, string parent, Task except)
        {
            List<Task> siblings = new List<Task>();
            foreach (Task task in list.Items)
            {
                if (task.Parent == parent && task != except)
                {
                    siblings.Add(task);
                }
            }
            siblings.Sort((a, b) => string.CompareOrdinal(a.Position, b.Position));
            return siblings;
        }

        /// <summary>
        /// Puts a task under a parent (null: top level), right after the sibling "previous"
        /// (null: first), giving it a position between its new neighbours.
        /// </summary>
        internal static void Place(StoredTaskList list, Task task, string parent, string previous)
        {
            if (parent != null)
            {
                // The parent must be in the list, and must not be the task or one of its subtasks.
                Task ancestor = FindTask(list, parent);
                while (ancestor != null)
                {
                    if (ancestor == task)
                    {
                        throw StandInServer.Error(ServiceName, HttpStatusCode.BadRequest, "Invalid Value");
                    }
                    ancestor = ancestor.Parent == null ? null : FindTask(list, ancestor.Parent);
                }
            }
            List<Task> siblings = Siblings(list, parent, task);
            int index = 0;
            if (previous != null)
            {
                index = siblings.FindIndex(t => t.Id == previous) + 1;
                if (index == 0)
                {
                    throw StandInServer.Error(ServiceName, HttpStatusCode.BadRequest, "Invalid Value");
                }
            }
            long low = index == 0 ? 0 : long.Parse(siblings[index - 1].Position);
            long high = index < siblings.Count ? long.Parse(siblings[index].Position) : low + 2 * Gap;
            if (high - low < 2)
            {
                // No room left between the neighbours: the siblings are spread out again.
                for (int i = 0; i < siblings.Count; i++)
                {
                    siblings[i].Position = ((i + 1) * 2 * Gap).ToString("D20");
                }
                low = index == 0 ? 0 : long.Parse(siblings[index - 1].Position);
                high = index < siblings.Count ? long.Parse(siblings[index].Position) : low + 2 * Gap;
            }
            task.Parent = parent;
            task.Position = (low + (high - low) / 2).ToString("D20");
        }

        /// <summary>
        /// Applies the server's rules to a task that was sent: the status defaults to
        /// "needsAction", a completed task gets a completion time, an open one loses it, and the
        /// due time keeps its date only.
        /// </summary>
        internal static void Normalize(Task task)
        {
            if (task.Status != "completed")
            {
                task.Status = "needsAction";
                task.CompletedRaw = null;
            }
            else if (task.CompletedRaw == null)
            {
                task.CompletedRaw = StandInServer.Now();
            }
            if (task.Due != null)
            {
                DateTime due = task.Due.Value.ToUniversalTime();
                task.Due = new DateTime(due.Year, due.Month, due.Day, 0, 0, 0, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Marks a task and its subtasks deleted.
        /// </summary>
        internal static void Delete(StoredTaskList list, Task task, string now)
        {
            task.Deleted = true;
            task.UpdatedRaw = now;
            foreach (Task child in Siblings(list, task.Id, null))
            {
                Delete(list, child, now);
            }
        }
    }
}
