// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data): Item, Appointment
// and the values an appointment holds, with only the members the suite uses. Exchange is a server these
// machines lack: Save keeps the appointment in the run's calendar of the service's mailbox (see
// ExchangeService.cs), with that mailbox as organizer; Bind returns the appointment the run stored under that
// id, else null; CancelMeeting takes it out of its calendar (no cancellation mail goes anywhere).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public sealed class ItemId
    {
        private readonly string uniqueId;

        public ItemId(string uniqueId)
        {
            this.uniqueId = uniqueId;
        }

        public override string ToString()
        {
            return uniqueId;
        }
    }

    public abstract class Item
    {
        public ItemId Id { get; internal set; }
        public string Subject { get; set; }
    }

    public enum AppointmentType
    {
        Single,
        Occurrence,
        RecurringMaster
    }

    public sealed class EmailAddress
    {
        internal EmailAddress(string address)
        {
            Address = address;
            Name = address;
        }

        public string Address { get; private set; }
        public string Name { get; private set; }
    }

    public sealed class Attendee
    {
    }

    public sealed class AttendeeCollection : IEnumerable<Attendee>
    {
        private readonly List<Attendee> attendees = new List<Attendee>();

        internal int Count
        {
            get { return attendees.Count; }
        }

        public void Add(Attendee attendee)
        {
            attendees.Add(attendee);
        }

        public IEnumerator<Attendee> GetEnumerator()
        {
            return attendees.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class MessageBody
    {
    }

    public abstract class Recurrence
    {
    }

    public class Appointment : Item
    {
        private readonly ExchangeService service;
        private List<Appointment> calendar;

        public Appointment(ExchangeService service)
        {
            this.service = service;
            RequiredAttendees = new AttendeeCollection();
            OptionalAttendees = new AttendeeCollection();
            Resources = new AttendeeCollection();
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public MessageBody Body { get; set; }
        public Recurrence Recurrence { get; set; }
        public string When { get; internal set; }
        public EmailAddress Organizer { get; private set; }
        public string ICalUid { get; private set; }
        public AttendeeCollection RequiredAttendees { get; private set; }
        public AttendeeCollection OptionalAttendees { get; private set; }
        public AttendeeCollection Resources { get; private set; }

        /// <summary>A meeting is an appointment that invites someone.</summary>
        public bool IsMeeting
        {
            get { return RequiredAttendees.Count + OptionalAttendees.Count + Resources.Count > 0; }
        }

        /// <summary>Every stored appointment was saved by its organizer's mailbox.</summary>
        public bool IsFromMe
        {
            get { return Organizer != null; }
        }

        public AppointmentType AppointmentType
        {
            get { return Recurrence != null ? AppointmentType.RecurringMaster : AppointmentType.Single; }
        }

        public static Appointment Bind(ExchangeService service, ItemId id)
        {
            lock (ExchangeService.Lock)
                return ExchangeService.Find(id);
        }

        /// <summary>Appointments are kept as series masters, so the master of a stored id is that appointment.</summary>
        public static Appointment BindToRecurringMaster(ExchangeService service, ItemId occurrenceId)
        {
            lock (ExchangeService.Lock)
            {
                Appointment appointment = ExchangeService.Find(occurrenceId);
                return appointment != null && appointment.AppointmentType == AppointmentType.RecurringMaster ? appointment : null;
            }
        }

        public void Save()
        {
            lock (ExchangeService.Lock)
            {
                if (calendar != null)
                    return;
                calendar = service.Calendar;
                Id = new ItemId(Guid.NewGuid().ToString("N"));
                ICalUid = Guid.NewGuid().ToString("N");
                Organizer = new EmailAddress(service.Mailbox);
                calendar.Add(this);
            }
        }

        public void CancelMeeting()
        {
            CancelMeeting(null);
        }

        public void CancelMeeting(string cancellationMessageText)
        {
            lock (ExchangeService.Lock)
            {
                if (calendar == null)
                    throw new InvalidOperationException("This appointment has not been saved.");
                calendar.Remove(this);
            }
        }
    }
}
