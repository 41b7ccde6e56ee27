// Stands in for Google.Apis.Tasks.v1.TasksResource of Google's Tasks API v1 client library, and for
// what Google's servers do with its requests: list (maxResults, pageToken, showCompleted,
// showDeleted, showHidden), get, insert, update, delete and move of a task list's tasks.
using System.Collections.Generic;
using Google.Apis.StandIn;

namespace Google.Apis.Tasks.v1
{
    /// <summary>
    /// The Tasks resource.
    /// </summary>
    public class TasksResource
    {
        private readonly TasksService service;

        /// <summary>
        /// Makes the resource of a service.
        /// </summary>
        public TasksResource(TasksService service)
        {
            this.service = service;
        }

        /// <summary>Returns all tasks in the specified task list.</summary>
        public virtual ListRequest List(string tasklist)
        {
            return new ListRequest(service, tasklist);
        }

        /// <summary>Returns the specified task.</summary>
        public virtual GetRequest Get(string tasklist, string task)
        {
            return new GetRequest(service, tasklist, task);
        }

        /// <summary>Creates a new task on the specified task list.</summary>
        public virtual InsertRequest Insert(Data.Task body, string tasklist)
        {
            return new InsertRequest(service, body, tasklist);
        }

        /// <summary>Updates the specified task.</summary>
        public virtual UpdateRequest Update(Data.Task body, string tasklist, string task)
        {
            return new UpdateRequest(service, body, tasklist, task);
        }

        /// <summary>Deletes the specified task from the task list.</summary>
        public virtual DeleteRequest Delete(string tasklist, string task)
        {
            return new DeleteRequest(service, tasklist, task);
        }

        /// <summary>
        /// Moves the specified task to another position in the task list: under another parent
        /// and/or after another sibling.
        /// </summary>
        public virtual MoveRequest Move(string tasklist, string task)
        {
            return new MoveRequest(service, tasklist, task);
        }

        /// <summary>Returns all tasks in the specified task list.</summary>
        public class ListRequest : TasksBaseServiceRequest<Data.Tasks>
        {
            /// <summary>Makes the request.</summary>
            public ListRequest(TasksService service, string tasklist)
                : base(service)
            {
                Tasklist = tasklist;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Maximum number of tasks returned on one page (default 20, at most 100).</summary>
            public virtual long? MaxResults { get; set; }

            /// <summary>Token specifying the result page to return.</summary>
            public virtual string PageToken { get; set; }

            /// <summary>Whether completed tasks are listed (default true).</summary>
            public virtual bool? ShowCompleted { get; set; }

            /// <summary>Whether deleted tasks are listed (default false).</summary>
            public virtual bool? ShowDeleted { get; set; }

            /// <summary>Whether hidden tasks are listed (default false).</summary>
            public virtual bool? ShowHidden { get; set; }

            /// <summary>Answers from the store, each parent followed by its subtasks.</summary>
            protected override Data.Tasks Answer(string user)
            {
                StoredTaskList list = TaskStore.FindList(TaskStore.Read(user), Tasklist);
                List<Data.Task> found = new List<Data.Task>();
                foreach (Data.Task task in TaskStore.InOrder(list))
                {
                    if ((task.Deleted == true && ShowDeleted != true)
                        || (task.Hidden == true && ShowHidden != true)
                        || (task.Status == "completed" && ShowCompleted == false))
                    {
                        continue;
                    }
                    found.Add(task);
                }
                Data.Tasks page = new Data.Tasks();
                string next;
                page.Items = StandInServer.Page(TaskStore.ServiceName, found, PageToken, (int?)MaxResults, 20, 100, out next);
                page.NextPageToken = next;
                return page;
            }
        }

        /// <summary>Returns the specified task.</summary>
        public class GetRequest : TasksBaseServiceRequest<Data.Task>
        {
            /// <summary>Makes the request.</summary>
            public GetRequest(TasksService service, string tasklist, string task)
                : base(service)
            {
                Tasklist = tasklist;
                Task = task;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Task identifier.</summary>
            public virtual string Task { get; private set; }

            /// <summary>Answers from the store; a deleted task is answered, flagged deleted.</summary>
            protected override Data.Task Answer(string user)
            {
                return StandInServer.Copy(TaskStore.FindTask(TaskStore.FindList(TaskStore.Read(user), Tasklist), Task));
            }
        }

        /// <summary>Creates a new task on the specified task list.</summary>
        public class InsertRequest : TasksBaseServiceRequest<Data.Task>
        {
            private readonly Data.Task body;

            /// <summary>Makes the request.</summary>
            public InsertRequest(TasksService service, Data.Task body, string tasklist)
                : base(service)
            {
                this.body = body;
                Tasklist = tasklist;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Parent task identifier; top level when absent.</summary>
            public virtual string Parent { get; set; }

            /// <summary>Previous sibling task identifier; first place when absent.</summary>
            public virtual string Previous { get; set; }

            /// <summary>Stores the task with a new id, placed as asked.</summary>
            protected override Data.Task Answer(string user)
            {
                List<StoredTaskList> lists = TaskStore.Read(user);
                StoredTaskList list = TaskStore.FindList(lists, Tasklist);
                Data.Task added = StandInServer.Copy(body);
                added.Id = StandInServer.NewId();
                added.SelfLink = "lists/" + list.Id + "/tasks/" + added.Id;
                added.Deleted = null;
                TaskStore.Normalize(added);
                TaskStore.Place(list, added, Parent, Previous);
                added.UpdatedRaw = StandInServer.Now();
                list.UpdatedRaw = added.UpdatedRaw;
                list.Items.Add(added);
                TaskStore.Write(user, lists);
                return StandInServer.Copy(added);
            }
        }

        /// <summary>Updates the specified task.</summary>
        public class UpdateRequest : TasksBaseServiceRequest<Data.Task>
        {
            private readonly Data.Task body;

            /// <summary>Makes the request.</summary>
            public UpdateRequest(TasksService service, Data.Task body, string tasklist, string task)
                : base(service)
            {
                this.body = body;
                Tasklist = tasklist;
                Task = task;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Task identifier.</summary>
            public virtual string Task { get; private set; }

            /// <summary>
            /// Replaces the task's fields by the body's; its id, place and link stay.
            /// </summary>
            protected override Data.Task Answer(string user)
            {
                List<StoredTaskList> lists = TaskStore.Read(user);
                StoredTaskList list = TaskStore.FindList(lists, Tasklist);
                Data.Task old = TaskStore.FindTask(list, Task);
                Data.Task updated = StandInServer.Copy(body);
                updated.Id = old.Id;
                updated.Parent = old.Parent;
                updated.Position = old.Position;
                updated.SelfLink = old.SelfLink;
                TaskStore.Normalize(updated);
                updated.UpdatedRaw = StandInServer.Now();
                list.UpdatedRaw = updated.UpdatedRaw;
                list.Items[list.Items.IndexOf(old)] = updated;
                TaskStore.Write(user, lists);
                return StandInServer.Copy(updated);
            }
        }

        /// <summary>Deletes the specified task from the task list.</summary>
        public class DeleteRequest : TasksBaseServiceRequest<string>
        {
            /// <summary>Makes the request.</summary>
            public DeleteRequest(TasksService service, string tasklist, string task)
                : base(service)
            {
                Tasklist = tasklist;
                Task = task;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Task identifier.</summary>
            public virtual string Task { get; private set; }

            /// <summary>
            /// Flags the task and its subtasks deleted; they stay listed to showDeleted.
            /// </summary>
            protected override string Answer(string user)
            {
                List<StoredTaskList> lists = TaskStore.Read(user);
                StoredTaskList list = TaskStore.FindList(lists, Tasklist);
                Data.Task task = TaskStore.FindTask(list, Task);
                if (task.Deleted != true)
                {
                    list.UpdatedRaw = StandInServer.Now();
                    TaskStore.Delete(list, task, list.UpdatedRaw);
                    TaskStore.Write(user, lists);
                }
                return "";
            }
        }

        /// <summary>Moves the specified task to another position in the task list.</summary>
        public class MoveRequest : TasksBaseServiceRequest<Data.Task>
        {
            /// <summary>Makes the request.</summary>
            public MoveRequest(TasksService service, string tasklist, string task)
                : base(service)
            {
                Tasklist = tasklist;
                Task = task;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Task identifier.</summary>
            public virtual string Task { get; private set; }

            /// <summary>New parent task identifier; top level when absent.</summary>
            public virtual string Parent { get; set; }

            /// <summary>New previous sibling task identifier; first place when absent.</summary>
            public virtual string Previous { get; set; }

            /// <summary>Places the task as asked and stamps its update time.</summary>
            protected override Data.Task Answer(string user)
            {
                List<StoredTaskList> lists = TaskStore.Read(user);
                StoredTaskList list = TaskStore.FindList(lists, Tasklist);
                Data.Task task = TaskStore.FindTask(list, Task);
                TaskStore.Place(list, task, Parent, Previous);
                task.UpdatedRaw = StandInServer.Now();
                list.UpdatedRaw = task.UpdatedRaw;
                TaskStore.Write(user, lists);
                return StandInServer.Copy(task);
            }
        }
    }
}
