// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data): ExchangeService
// with impersonation, the calendar finds and the search filter, view and schema types they take, with only the
// members the suite uses. Exchange is a server these machines lack: no request leaves the machine. The
// calendars live in memory for the run (process-wide, thread-safe), one per mailbox (the impersonated address,
// else the address given to AutodiscoverUrl): Appointment.Save stores an appointment in the service's mailbox,
// FindAppointments / FindItems / Bind return what the run stored there (else nothing), and CancelMeeting takes
// the meeting out of its calendar. A recurring appointment is kept as its series master; it is not expanded
// into occurrences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2010,
        Exchange2013
    }

    public enum ConnectingIdType
    {
        SmtpAddress
    }

    public enum WellKnownFolderName
    {
        Calendar
    }

    public class ImpersonatedUserId
    {
        public ImpersonatedUserId(ConnectingIdType idType, string id)
        {
            Id = id;
        }

        internal string Id { get; private set; }
    }

    public class ExchangeService
    {
        // The calendars of the run, by mailbox address (lower case).
        internal static readonly Dictionary<string, List<Appointment>> Calendars = new Dictionary<string, List<Appointment>>();
        internal static readonly object Lock = new object();

        private string autodiscoverAddress;

        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
        }

        public bool UseDefaultCredentials { get; set; }

        public ImpersonatedUserId ImpersonatedUserId { get; set; }

        // There is no Autodiscover service to ask: the address only names the mailbox.
        public void AutodiscoverUrl(string emailAddress)
        {
            autodiscoverAddress = emailAddress;
        }

        internal string Mailbox
        {
            get { return ((ImpersonatedUserId != null ? ImpersonatedUserId.Id : autodiscoverAddress) ?? "").Trim().ToLowerInvariant(); }
        }

        internal List<Appointment> Calendar
        {
            get
            {
                List<Appointment> calendar;
                if (!Calendars.TryGetValue(Mailbox, out calendar))
                    Calendars[Mailbox] = calendar = new List<Appointment>();
                return calendar;
            }
        }

        /// <summary>The appointments of the mailbox's calendar that overlap the view's time span.</summary>
        public FindItemsResults<Appointment> FindAppointments(WellKnownFolderName parentFolderName, CalendarView calendarView)
        {
            lock (Lock)
                return new FindItemsResults<Appointment>(Calendar
                    .Where(a => a.Start < calendarView.EndDate && a.End > calendarView.StartDate)
                    .OrderBy(a => a.Start));
        }

        /// <summary>The items of the mailbox's calendar that match the filter, one page of the view from its offset.</summary>
        public FindItemsResults<Item> FindItems(WellKnownFolderName parentFolderName, SearchFilter searchFilter, ItemView view)
        {
            lock (Lock)
            {
                List<Item> matches = Calendar.Where(a => searchFilter.Matches(a)).OrderBy(a => a.Start).Cast<Item>().ToList();
                FindItemsResults<Item> results = new FindItemsResults<Item>(matches.Skip(view.Offset).Take(view.PageSize));
                if (view.Offset + results.Items.Count < matches.Count)
                    results.NextPageOffset = view.Offset + results.Items.Count;
                return results;
            }
        }

        internal static Appointment Find(ItemId id)
        {
            return Calendars.Values.SelectMany(c => c).FirstOrDefault(a => a.Id.ToString() == id.ToString());
        }
    }

    public sealed class FindItemsResults<TItem> : IEnumerable<TItem> where TItem : Item
    {
        internal FindItemsResults(IEnumerable<TItem> items)
        {
            Items = new Collection<TItem>(items.ToList());
        }

        public Collection<TItem> Items { get; private set; }

        public int? NextPageOffset { get; internal set; }

        public bool MoreAvailable
        {
            get { return NextPageOffset.HasValue; }
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class CalendarView
    {
        public CalendarView(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        internal DateTime StartDate { get; private set; }
        internal DateTime EndDate { get; private set; }
    }

    public sealed class ItemView
    {
        public ItemView(int pageSize)
        {
            PageSize = pageSize;
        }

        internal int PageSize { get; private set; }

        public int Offset { get; set; }

        public PropertySet PropertySet { get; set; }
    }

    public enum BasePropertySet
    {
        IdOnly
    }

    // The stand-in always holds every property of an item, so a property set selects nothing.
    public sealed class PropertySet
    {
        public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties)
        {
        }
    }

    public abstract class PropertyDefinitionBase
    {
        internal abstract object ValueOf(Item item);
    }

    public sealed class PropertyDefinition : PropertyDefinitionBase
    {
        private readonly Func<Appointment, object> value;

        internal PropertyDefinition(Func<Appointment, object> value)
        {
            this.value = value;
        }

        internal override object ValueOf(Item item)
        {
            Appointment appointment = item as Appointment;
            return appointment == null ? null : value(appointment);
        }
    }

    public static class ItemSchema
    {
        public static readonly PropertyDefinition Subject = new PropertyDefinition(a => a.Subject);
    }

    public static class AppointmentSchema
    {
        public static readonly PropertyDefinition Organizer = new PropertyDefinition(a => a.Organizer);
        public static readonly PropertyDefinition IsRecurring = new PropertyDefinition(a => a.Recurrence != null);
        public static readonly PropertyDefinition IsMeeting = new PropertyDefinition(a => a.IsMeeting);
        public static readonly PropertyDefinition Start = new PropertyDefinition(a => a.Start);
        public static readonly PropertyDefinition End = new PropertyDefinition(a => a.End);
        public static readonly PropertyDefinition When = new PropertyDefinition(a => a.When);
        public static readonly PropertyDefinition AppointmentType = new PropertyDefinition(a => a.AppointmentType);
    }

    public abstract class SearchFilter
    {
        internal abstract bool Matches(Item item);

        /// <summary>Matches when every filter it holds matches.</summary>
        public sealed class SearchFilterCollection : SearchFilter
        {
            private readonly List<SearchFilter> filters = new List<SearchFilter>();

            public void Add(SearchFilter searchFilter)
            {
                filters.Add(searchFilter);
            }

            internal override bool Matches(Item item)
            {
                return filters.All(f => f.Matches(item));
            }
        }

        /// <summary>Matches when the property equals the value; text and addresses compare without case.</summary>
        public sealed class IsEqualTo : SearchFilter
        {
            private readonly PropertyDefinitionBase propertyDefinition;
            private readonly object value;

            public IsEqualTo(PropertyDefinitionBase propertyDefinition, object value)
            {
                this.propertyDefinition = propertyDefinition;
                this.value = value;
            }

            internal override bool Matches(Item item)
            {
                object actual = propertyDefinition.ValueOf(item);
                if (actual is EmailAddress)
                    actual = ((EmailAddress)actual).Address;
                if (actual is string || value is string)
                    return string.Equals(Convert.ToString(actual), Convert.ToString(value), StringComparison.OrdinalIgnoreCase);
                return Equals(actual, value);
            }
        }
    }
}
