// Stand-in for the Calendar API client (Google.Apis.Calendar.v3), with only the calls and data fields the
// suite uses. Google Workspace is a server these machines lack: the suite never stores calendars or events,
// so CalendarList.List and Events.List return empty lists and Events.Delete fails as not found; access
// rules that calls insert are kept in memory for the run, by calendar (see StandIn.cs).
using System;
using System.Collections.Generic;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Google.Apis.Workspace;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        internal static readonly Dictionary<string, List<AclRule>> StoredAclRules = new Dictionary<string, List<AclRule>>();

        public CalendarService(Initializer initializer)
            : base(initializer)
        {
            CalendarList = new CalendarListResource();
            Events = new EventsResource();
            Acl = new AclResource();
        }

        public static class Scope
        {
            public static string Calendar = "https://www.googleapis.com/auth/calendar";
        }

        public CalendarListResource CalendarList { get; private set; }
        public EventsResource Events { get; private set; }
        public AclResource Acl { get; private set; }

        public override string Name { get { return "calendar"; } }
        public override string BaseUri { get { return "https://www.googleapis.com/calendar/v3/"; } }
        public override string BasePath { get { return "calendar/v3/"; } }
        public override IList<string> Features { get { return new string[0]; } }
    }

    public class CalendarListResource
    {
        internal CalendarListResource() { }

        public ListRequest List()
        {
            return new ListRequest();
        }

        public class ListRequest : StandInRequest<Data.CalendarList>
        {
            internal ListRequest() { }

            public MinAccessRoleEnum? MinAccessRole { get; set; }
            public string PageToken { get; set; }

            public enum MinAccessRoleEnum
            {
                Owner
            }

            protected override Data.CalendarList Run()
            {
                return new Data.CalendarList { Items = new List<CalendarListEntry>() };
            }
        }
    }

    public class EventsResource
    {
        internal EventsResource() { }

        public ListRequest List(string calendarId)
        {
            return new ListRequest();
        }

        public DeleteRequest Delete(string calendarId, string eventId)
        {
            return new DeleteRequest();
        }

        public class ListRequest : StandInRequest<Events>
        {
            internal ListRequest() { }

            public DateTime? TimeMin { get; set; }
            public bool? SingleEvents { get; set; }
            public string PageToken { get; set; }

            protected override Events Run()
            {
                return new Events { Items = new List<Event>() };
            }
        }

        public class DeleteRequest : StandInRequest<string>
        {
            internal DeleteRequest() { }

            public bool? SendNotifications { get; set; }

            protected override string Run()
            {
                throw Store.NotFound("calendar", "Event");
            }
        }
    }

    public class AclResource
    {
        internal AclResource() { }

        public StandInCall<AclRule> Insert(AclRule body, string calendarId)
        {
            return new StandInCall<AclRule>(() =>
            {
                // The rule comes back as sent. The real service answers with the rule it stored,
                // which carries an id.
                Store.Items(CalendarService.StoredAclRules, calendarId).Add(Store.Copy(body));
                return Store.Copy(body);
            });
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    public class CalendarListEntry
    {
        public string Id { get; set; }
    }

    public class CalendarList
    {
        public IList<CalendarListEntry> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class EventAttendee
    {
    }

    public class Event
    {
        public string Id { get; set; }
        public IList<EventAttendee> Attendees { get; set; }
    }

    public class Events
    {
        public IList<Event> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class AclRule
    {
        public ScopeData Scope { get; set; }
        public string Role { get; set; }

        public class ScopeData
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }
    }
}
