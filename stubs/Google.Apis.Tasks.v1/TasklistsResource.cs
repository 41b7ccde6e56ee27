// Stands in for Google.Apis.Tasks.v1.TasklistsResource of Google's Tasks API v1 client library, and
// for what Google's servers do with its requests: list, get and insert an account's task lists.
using System.Collections.Generic;
using Google.Apis.StandIn;

namespace Google.Apis.Tasks.v1
{
    /// <summary>
    /// The Tasklists resource.
    /// </summary>
    public class TasklistsResource
    {
        private readonly TasksService service;

        /// <summary>
        /// Makes the resource of a service.
        /// </summary>
        public TasklistsResource(TasksService service)
        {
            this.service = service;
        }

        /// <summary>Returns all the authenticated user's task lists.</summary>
        public virtual ListRequest List()
        {
            return new ListRequest(service);
        }

        /// <summary>Returns the authenticated user's specified task list.</summary>
        public virtual GetRequest Get(string tasklist)
        {
            return new GetRequest(service, tasklist);
        }

        /// <summary>Creates a new task list.</summary>
        public virtual InsertRequest Insert(Data.TaskList body)
        {
            return new InsertRequest(service, body);
        }

        /// <summary>Returns all the authenticated user's task lists.</summary>
        public class ListRequest : TasksBaseServiceRequest<Data.TaskLists>
        {
            /// <summary>Makes the request.</summary>
            public ListRequest(TasksService service)
                : base(service)
            {
            }

            /// <summary>Maximum number of task lists returned on one page (default 20, at most 100).</summary>
            public virtual long? MaxResults { get; set; }

            /// <summary>Token specifying the result page to return.</summary>
            public virtual string PageToken { get; set; }

            /// <summary>Answers from the store.</summary>
            protected override Data.TaskLists Answer(string user)
            {
                List<Data.TaskList> lists = new List<Data.TaskList>();
                foreach (StoredTaskList list in TaskStore.Read(user))
                {
                    lists.Add(list.ToTaskList());
                }
                Data.TaskLists page = new Data.TaskLists();
                string next;
                page.Items = StandInServer.Page(TaskStore.ServiceName, lists, PageToken, (int?)MaxResults, 20, 100, out next);
                page.NextPageToken = next;
                return page;
            }
        }

        /// <summary>Returns the authenticated user's specified task list.</summary>
        public class GetRequest : TasksBaseServiceRequest<Data.TaskList>
        {
            /// <summary>Makes the request.</summary>
            public GetRequest(TasksService service, string tasklist)
                : base(service)
            {
                Tasklist = tasklist;
            }

            /// <summary>Task list identifier.</summary>
            public virtual string Tasklist { get; private set; }

            /// <summary>Answers from the store.</summary>
            protected override Data.TaskList Answer(string user)
            {
                return TaskStore.FindList(TaskStore.Read(user), Tasklist).ToTaskList();
            }
        }

        /// <summary>Creates a new task list.</summary>
        public class InsertRequest : TasksBaseServiceRequest<Data.TaskList>
        {
            private readonly Data.TaskList body;

            /// <summary>Makes the request.</summary>
            public InsertRequest(TasksService service, Data.TaskList body)
                : base(service)
            {
                this.body = body;
            }

            /// <summary>Stores an empty task list with a new id.</summary>
            protected override Data.TaskList Answer(string user)
            {
                List<StoredTaskList> lists = TaskStore.Read(user);
                StoredTaskList list = new StoredTaskList();
                list.Id = StandInServer.NewId();
                list.Title = body.Title;
                list.UpdatedRaw = StandInServer.Now();
                lists.Add(list);
                TaskStore.Write(user, lists);
                return list.ToTaskList();
            }
        }
    }
}
