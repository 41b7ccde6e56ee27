// Stands in for Google.Apis.Calendar.v3.EventsResource of Google's Calendar API v3 client library,
// and for what Google's servers do with its requests: list (maxResults, pageToken, updatedMin),
// get, insert, update and delete of a calendar's events.
using System;
using System.Collections.Generic;
using System.Net;
using Google.Apis.StandIn;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// The Events resource.
    /// </summary>
    public class EventsResource
    {
        private readonly CalendarService service;

        /// <summary>
        /// Makes the resource of a service.
        /// </summary>
        public EventsResource(CalendarService service)
        {
            this.service = service;
        }

        /// <summary>Returns events on the specified calendar.</summary>
        public virtual ListRequest List(string calendarId)
        {
            return new ListRequest(service, calendarId);
        }

        /// <summary>Returns an event.</summary>
        public virtual GetRequest Get(string calendarId, string eventId)
        {
            return new GetRequest(service, calendarId, eventId);
        }

        /// <summary>Creates an event.</summary>
        public virtual InsertRequest Insert(Data.Event body, string calendarId)
        {
            return new InsertRequest(service, body, calendarId);
        }

        /// <summary>Updates an event.</summary>
        public virtual UpdateRequest Update(Data.Event body, string calendarId, string eventId)
        {
            return new UpdateRequest(service, body, calendarId, eventId);
        }

        /// <summary>Deletes an event.</summary>
        public virtual DeleteRequest Delete(string calendarId, string eventId)
        {
            return new DeleteRequest(service, calendarId, eventId);
        }

        /// <summary>
        /// The stored event with an id that is not deleted, or 404.
        /// </summary>
        private static Data.Event Find(StoredCalendar calendar, string eventId)
        {
            foreach (Data.Event item in calendar.Items)
            {
                if (item.Id == eventId && item.Status != "cancelled")
                {
                    return item;
                }
            }
            throw StandInServer.Error(CalendarStore.ServiceName, HttpStatusCode.NotFound, "Not Found");
        }

        /// <summary>Returns events on the specified calendar.</summary>
        public class ListRequest : CalendarBaseServiceRequest<Data.Events>
        {
            /// <summary>Makes the request.</summary>
            public ListRequest(CalendarService service, string calendarId)
                : base(service)
            {
                CalendarId = calendarId;
            }

            /// <summary>Calendar identifier.</summary>
            public virtual string CalendarId { get; private set; }

            /// <summary>Maximum number of events returned on one page (default 250, at most 2500).</summary>
            public virtual int? MaxResults { get; set; }

            /// <summary>Token specifying which result page to return.</summary>
            public virtual string PageToken { get; set; }

            /// <summary>
            /// Lower bound for an event's last modification time. When set, events deleted since
            /// this time are listed too, as "cancelled".
            /// </summary>
            public virtual DateTime? UpdatedMin { get; set; }

            /// <summary>Answers from the store.</summary>
            protected override Data.Events Answer(string user)
            {
                StoredCalendar calendar = CalendarStore.Open(user, CalendarId, false);
                List<Data.Event> found = new List<Data.Event>();
                foreach (Data.Event item in calendar.Items)
                {
                    if (UpdatedMin == null)
                    {
                        if (item.Status != "cancelled")
                        {
                            found.Add(item);
                        }
                    }
                    else if (item.Updated.Value.ToUniversalTime() >= UpdatedMin.Value.ToUniversalTime())
                    {
                        found.Add(item);
                    }
                }

                Data.Events page = new Data.Events();
                string next;
                page.Items = StandInServer.Page(CalendarStore.ServiceName, found, PageToken, MaxResults, 250, 2500, out next);
                page.NextPageToken = next;
                return page;
            }
        }

        /// <summary>Returns an event.</summary>
        public class GetRequest : CalendarBaseServiceRequest<Data.Event>
        {
            /// <summary>Makes the request.</summary>
            public GetRequest(CalendarService service, string calendarId, string eventId)
                : base(service)
            {
                CalendarId = calendarId;
                EventId = eventId;
            }

            /// <summary>Calendar identifier.</summary>
            public virtual string CalendarId { get; private set; }

            /// <summary>Event identifier.</summary>
            public virtual string EventId { get; private set; }

            /// <summary>Answers from the store.</summary>
            protected override Data.Event Answer(string user)
            {
                return StandInServer.Copy(Find(CalendarStore.Open(user, CalendarId, false), EventId));
            }
        }

        /// <summary>Creates an event.</summary>
        public class InsertRequest : CalendarBaseServiceRequest<Data.Event>
        {
            private readonly Data.Event body;

            /// <summary>Makes the request.</summary>
            public InsertRequest(CalendarService service, Data.Event body, string calendarId)
                : base(service)
            {
                this.body = body;
                CalendarId = calendarId;
            }

            /// <summary>Calendar identifier.</summary>
            public virtual string CalendarId { get; private set; }

            /// <summary>
            /// Stores the event with a new id, a creation and update time and, unless given, an
            /// iCalendar UID and the status "confirmed". An event with the UID of another event on
            /// the calendar, even a deleted one, is refused with 409.
            /// </summary>
            protected override Data.Event Answer(string user)
            {
                StoredCalendar calendar = CalendarStore.Open(user, CalendarId, true);
                Data.Event added = StandInServer.Copy(body);
                foreach (Data.Event item in calendar.Items)
                {
                    if ((added.ICalUID != null && item.ICalUID == added.ICalUID) || (added.Id != null && item.Id == added.Id))
                    {
                        throw StandInServer.Error(CalendarStore.ServiceName, HttpStatusCode.Conflict, "The requested identifier already exists.");
                    }
                }
                if (added.Id == null)
                {
                    added.Id = StandInServer.NewId();
                }
                if (added.ICalUID == null)
                {
                    added.ICalUID = added.Id + "@google.com";
                }
                if (added.Status == null)
                {
                    added.Status = "confirmed";
                }
                added.CreatedRaw = StandInServer.Now();
                added.UpdatedRaw = added.CreatedRaw;
                calendar.Items.Add(added);
                CalendarStore.Save(calendar);
                return StandInServer.Copy(added);
            }
        }

        /// <summary>Updates an event.</summary>
        public class UpdateRequest : CalendarBaseServiceRequest<Data.Event>
        {
            private readonly Data.Event body;

            /// <summary>Makes the request.</summary>
            public UpdateRequest(CalendarService service, Data.Event body, string calendarId, string eventId)
                : base(service)
            {
                this.body = body;
                CalendarId = calendarId;
                EventId = eventId;
            }

            /// <summary>Calendar identifier.</summary>
            public virtual string CalendarId { get; private set; }

            /// <summary>Event identifier.</summary>
            public virtual string EventId { get; private set; }

            /// <summary>
            /// Replaces the stored event by the body, keeping its id, UID and creation time, and
            /// stamps the update time.
            /// </summary>
            protected override Data.Event Answer(string user)
            {
                StoredCalendar calendar = CalendarStore.Open(user, CalendarId, true);
                Data.Event old = Find(calendar, EventId);
                Data.Event updated = StandInServer.Copy(body);
                updated.Id = old.Id;
                updated.ICalUID = old.ICalUID;
                updated.CreatedRaw = old.CreatedRaw;
                if (updated.Status == null)
                {
                    updated.Status = "confirmed";
                }
                updated.UpdatedRaw = StandInServer.Now();
                calendar.Items[calendar.Items.IndexOf(old)] = updated;
                CalendarStore.Save(calendar);
                return StandInServer.Copy(updated);
            }
        }

        /// <summary>Deletes an event.</summary>
        public class DeleteRequest : CalendarBaseServiceRequest<string>
        {
            /// <summary>Makes the request.</summary>
            public DeleteRequest(CalendarService service, string calendarId, string eventId)
                : base(service)
            {
                CalendarId = calendarId;
                EventId = eventId;
            }

            /// <summary>Calendar identifier.</summary>
            public virtual string CalendarId { get; private set; }

            /// <summary>Event identifier.</summary>
            public virtual string EventId { get; private set; }

            /// <summary>
            /// Marks the event "cancelled" and stamps the update time; it is then listed only to a
            /// list request with updatedMin, and is not found otherwise.
            /// </summary>
            protected override string Answer(string user)
            {
                StoredCalendar calendar = CalendarStore.Open(user, CalendarId, true);
                Data.Event old = Find(calendar, EventId);
                old.Status = "cancelled";
                old.UpdatedRaw = StandInServer.Now();
                CalendarStore.Save(calendar);
                return "";
            }
        }
    }
}
