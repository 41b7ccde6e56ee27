// Stands in for Google.Apis.Tasks.v1.TasksService and TasksBaseServiceRequest of Google's Tasks API
// v1 client library. Its requests do not travel: Execute answers them from the stand-in's store
// (StandIn/TaskStore.cs), as Google's servers would.
using System.Collections.Generic;
using Google.Apis.Services;
using Google.Apis.StandIn;

namespace Google.Apis.Tasks.v1
{
    /// <summary>
    /// The Tasks service.
    /// </summary>
    public class TasksService : BaseClientService
    {
        /// <summary>
        /// Makes the service; the initializer's HttpClientInitializer is the account's credential.
        /// </summary>
        public TasksService(BaseClientService.Initializer initializer)
            : base(initializer)
        {
            Tasklists = new TasklistsResource(this);
            Tasks = new TasksResource(this);
        }

        /// <summary>The OAuth2 scopes of the service.</summary>
        public class Scope
        {
            /// <summary>Create, edit, organize, and delete all your tasks.</summary>
            public static string Tasks = "https://www.googleapis.com/auth/tasks";
        }

        /// <summary>The service name.</summary>
        public override string Name
        {
            get { return "tasks"; }
        }

        /// <summary>The service base URI (not contacted by the stand-in).</summary>
        public override string BaseUri
        {
            get { return "https://tasks.googleapis.com/"; }
        }

        /// <summary>The service base path.</summary>
        public override string BasePath
        {
            get { return ""; }
        }

        /// <summary>The batch request URI (not contacted by the stand-in).</summary>
        public override string BatchUri
        {
            get { return "https://tasks.googleapis.com/batch"; }
        }

        /// <summary>The batch request path.</summary>
        public override string BatchPath
        {
            get { return "batch"; }
        }

        /// <summary>The features the service supports.</summary>
        public override IList<string> Features
        {
            get { return new string[0]; }
        }

        /// <summary>The Tasklists resource.</summary>
        public virtual TasklistsResource Tasklists { get; private set; }

        /// <summary>The Tasks resource.</summary>
        public virtual TasksResource Tasks { get; private set; }
    }

    /// <summary>
    /// A request to the Tasks service.
    /// </summary>
    public abstract class TasksBaseServiceRequest<TResponse>
    {
        /// <summary>
        /// The service the request belongs to.
        /// </summary>
        protected readonly TasksService Service;

        /// <summary>
        /// Makes a request of a service.
        /// </summary>
        protected TasksBaseServiceRequest(TasksService service)
        {
            Service = service;
        }

        /// <summary>
        /// Sends the request and returns the answer; an error answer throws GoogleApiException.
        /// </summary>
        public TResponse Execute()
        {
            lock (StandInServer.Lock)
            {
                return Answer(StandInServer.UserOf(Service));
            }
        }

        /// <summary>
        /// The server's answer to the request of an account (null without a credential).
        /// </summary>
        protected abstract TResponse Answer(string user);
    }
}
