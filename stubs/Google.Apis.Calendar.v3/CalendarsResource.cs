// Stands in for Google.Apis.Calendar.v3.CalendarsResource and AclResource of Google's Calendar API
// v3 client library, and for Google's servers answering them: another client (the web page, or a
// test) makes a calendar, makes it public or shares it with an account.
using System.Collections.Generic;
using System.Net;
using Google.Apis.StandIn;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// The Calendars resource.
    /// </summary>
    public class CalendarsResource
    {
        private readonly CalendarService service;

        /// <summary>
        /// Makes the resource of a service.
        /// </summary>
        public CalendarsResource(CalendarService service)
        {
            this.service = service;
        }

        /// <summary>Creates a secondary calendar.</summary>
        public virtual InsertRequest Insert(Data.Calendar body)
        {
            return new InsertRequest(service, body);
        }

        /// <summary>Creates a secondary calendar.</summary>
        public class InsertRequest : CalendarBaseServiceRequest<Data.Calendar>
        {
            private readonly Data.Calendar body;

            /// <summary>Makes the request.</summary>
            public InsertRequest(CalendarService service, Data.Calendar body)
                : base(service)
            {
                this.body = body;
            }

            /// <summary>
            /// Stores a new calendar owned by the account and puts it on the account's list.
            /// </summary>
            protected override Data.Calendar Answer(string user)
            {
                List<Data.CalendarListEntry> list = CalendarStore.ReadList(user);
                StoredCalendar calendar = new StoredCalendar();
                calendar.Id = StandInServer.NewId() + "@group.calendar.google.com";
                calendar.Summary = body.Summary;
                calendar.Owner = user;
                CalendarStore.Save(calendar);

                Data.CalendarListEntry entry = new Data.CalendarListEntry();
                entry.Id = calendar.Id;
                entry.Summary = calendar.Summary;
                entry.AccessRole = "owner";
                list.Add(entry);
                CalendarStore.WriteList(user, list);

                Data.Calendar made = new Data.Calendar();
                made.Id = calendar.Id;
                made.Summary = calendar.Summary;
                return made;
            }
        }
    }

    /// <summary>
    /// The Acl resource.
    /// </summary>
    public class AclResource
    {
        private readonly CalendarService service;

        /// <summary>
        /// Makes the resource of a service.
        /// </summary>
        public AclResource(CalendarService service)
        {
            this.service = service;
        }

        /// <summary>Creates an access control rule.</summary>
        public virtual InsertRequest Insert(Data.AclRule body, string calendarId)
        {
            return new InsertRequest(service, body, calendarId);
        }

        /// <summary>Creates an access control rule.</summary>
        public class InsertRequest : CalendarBaseServiceRequest<Data.AclRule>
        {
            private readonly Data.AclRule body;

            /// <summary>Makes the request.</summary>
            public InsertRequest(CalendarService service, Data.AclRule body, string calendarId)
                : base(service)
            {
                this.body = body;
                CalendarId = calendarId;
            }

            /// <summary>Calendar identifier.</summary>
            public virtual string CalendarId { get; private set; }

            /// <summary>
            /// The owner makes the calendar public (scope "default") or puts it on another
            /// account's list with the rule's role (scope "user").
            /// </summary>
            protected override Data.AclRule Answer(string user)
            {
                StoredCalendar calendar = CalendarStore.Open(user, CalendarId, true);
                if (CalendarStore.RoleOf(user, calendar) != "owner")
                {
                    throw StandInServer.Error(CalendarStore.ServiceName, HttpStatusCode.Forbidden, "Forbidden");
                }
                Data.AclRule rule = StandInServer.Copy(body);
                if (rule.Scope != null && rule.Scope.Type == "default")
                {
                    calendar.Public = true;
                    CalendarStore.Save(calendar);
                    rule.Id = "default";
                }
                else if (rule.Scope != null && rule.Scope.Type == "user" && rule.Scope.Value != null)
                {
                    List<Data.CalendarListEntry> list = CalendarStore.ReadList(rule.Scope.Value);
                    list.RemoveAll(e => e.Id == calendar.Id);
                    Data.CalendarListEntry entry = new Data.CalendarListEntry();
                    entry.Id = calendar.Id;
                    entry.Summary = calendar.Summary;
                    entry.AccessRole = rule.Role;
                    list.Add(entry);
                    CalendarStore.WriteList(rule.Scope.Value, list);
                    rule.Id = "user:" + rule.Scope.Value;
                }
                else
                {
                    throw StandInServer.Error(CalendarStore.ServiceName, HttpStatusCode.BadRequest, "Invalid Value");
                }
                return rule;
            }
        }
    }
}
