// Stands in for Google.Apis.Calendar.v3.CalendarService and CalendarBaseServiceRequest of Google's
// Calendar API v3 client library. Its requests do not travel: Execute answers them from the
// stand-in's store (StandIn/CalendarStore.cs), as Google's servers would.
using System.Collections.Generic;
using Google.Apis.Services;
using Google.Apis.StandIn;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// The Calendar service.
    /// </summary>
    public class CalendarService : BaseClientService
    {
        /// <summary>
        /// Makes the service; the initializer's HttpClientInitializer is the account's credential.
        /// </summary>
        public CalendarService(BaseClientService.Initializer initializer)
            : base(initializer)
        {
            Events = new EventsResource(this);
            CalendarList = new CalendarListResource(this);
            Calendars = new CalendarsResource(this);
            Acl = new AclResource(this);
        }

        /// <summary>The OAuth2 scopes of the service.</summary>
        public class Scope
        {
            /// <summary>See, edit, share, and permanently delete all the calendars you can access using Google Calendar.</summary>
            public static string Calendar = "https://www.googleapis.com/auth/calendar";
        }

        /// <summary>The service name.</summary>
        public override string Name
        {
            get { return "calendar"; }
        }

        /// <summary>The service base URI (not contacted by the stand-in).</summary>
        public override string BaseUri
        {
            get { return "https://www.googleapis.com/calendar/v3/"; }
        }

        /// <summary>The service base path.</summary>
        public override string BasePath
        {
            get { return "calendar/v3/"; }
        }

        /// <summary>The batch request URI (not contacted by the stand-in).</summary>
        public override string BatchUri
        {
            get { return "https://www.googleapis.com/batch/calendar/v3"; }
        }

        /// <summary>The batch request path.</summary>
        public override string BatchPath
        {
            get { return "batch/calendar/v3"; }
        }

        /// <summary>The features the service supports.</summary>
        public override IList<string> Features
        {
            get { return new string[0]; }
        }

        /// <summary>The Events resource.</summary>
        public virtual EventsResource Events { get; private set; }

        /// <summary>The CalendarList resource.</summary>
        public virtual CalendarListResource CalendarList { get; private set; }

        /// <summary>The Calendars resource.</summary>
        public virtual CalendarsResource Calendars { get; private set; }

        /// <summary>The Acl resource.</summary>
        public virtual AclResource Acl { get; private set; }
    }

    /// <summary>
    /// A request to the Calendar service.
    /// </summary>
    public abstract class CalendarBaseServiceRequest<TResponse>
    {
        /// <summary>
        /// The service the request belongs to.
        /// </summary>
        protected readonly CalendarService Service;

        /// <summary>
        /// Makes a request of a service.
        /// </summary>
        protected CalendarBaseServiceRequest(CalendarService service)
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
