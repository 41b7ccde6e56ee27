// Stands in for Google.Apis.Calendar.v3.CalendarListResource of Google's Calendar API v3 client
// library, and for Google's servers answering it: the calendars in an account's list, with the
// account's access to each, for the add-calendar wizard's account page.
using Google.Apis.StandIn;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// The CalendarList resource.
    /// </summary>
    public class CalendarListResource
    {
        private readonly CalendarService service;

        /// <summary>
        /// Makes the resource of a service.
        /// </summary>
        public CalendarListResource(CalendarService service)
        {
            this.service = service;
        }

        /// <summary>Returns the calendars on the user's calendar list.</summary>
        public virtual ListRequest List()
        {
            return new ListRequest(service);
        }

        /// <summary>Returns the calendars on the user's calendar list.</summary>
        public class ListRequest : CalendarBaseServiceRequest<Data.CalendarList>
        {
            /// <summary>Makes the request.</summary>
            public ListRequest(CalendarService service)
                : base(service)
            {
            }

            /// <summary>Maximum number of entries returned on one page (default 100, at most 250).</summary>
            public virtual int? MaxResults { get; set; }

            /// <summary>Token specifying which result page to return.</summary>
            public virtual string PageToken { get; set; }

            /// <summary>Answers from the store.</summary>
            protected override Data.CalendarList Answer(string user)
            {
                Data.CalendarList page = new Data.CalendarList();
                string next;
                page.Items = StandInServer.Page(CalendarStore.ServiceName, CalendarStore.ReadList(user), PageToken, MaxResults, 100, 250, out next);
                page.NextPageToken = next;
                return page;
            }
        }
    }
}
