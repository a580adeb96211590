/*
 * Cancels, lists and reassigns the calendar meetings of one mailbox through Exchange Web Services.
 * Each public operation first builds a service with getExchangeService. That method picks the EWS
 * schema from ExchangeServerVersion, autodiscovers from PrimarySmtp using the process's default
 * credentials, and impersonates the given address. getMeetings produces MeetingItem records;
 * cancelMeetings and ChangeMeetingOrganizer act only on those with Select set, binding them by
 * MeetingId. CancelAllMeetings and getMeetings log and swallow failures, while cancelMeetings and
 * ChangeMeetingOrganizer log and rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaTor;

using Microsoft.Exchange.WebServices.Data;
using System.Net.Security;

namespace ZTerm
{
    public class ExchangeMeetingTask
    {
        /// <summary>
        /// Reassigned on each getExchangeService call with a valid version, so the two services in
        /// ChangeMeetingOrganizer are separate objects even though they pass through this shared
        /// field.
        /// </summary>
        private ExchangeService exchangeWebService;
        
        private string _primarySmtp;
        private string _cancelMessage;
        private string _exchangeVersion;
        private string _exchangeServer;
        private string _samAccountName;
        

        public ExchangeMeetingTask(string primarySmtp, string samAccountName, string cancelMessage, string exchangeVersion, string exchangeServer)
        {
            
            // Lowercased once so the later Contains checks against lowercased organizer addresses
            // match regardless of case; a null address stays null.
            if (primarySmtp != null)
                this.PrimarySmtp = primarySmtp.ToLower();
            this.SamAccountName = samAccountName;
            this.CancelMessage = cancelMessage;
            this.ExchangeServer = exchangeServer;
            this.ExchangeServerVersion = exchangeVersion;
            
        }

        /// <summary>
        /// Cancels every meeting organized by PrimarySmtp that has an appearance from today through
        /// 720 days ahead. Single meetings and exceptions are cancelled directly; recurring series
        /// are cancelled once, through their master. Any error ends the run and is only logged.
        /// </summary>
        public void CancelAllMeetings()
        {
            try
            {
                LoggerSimple.LogInfo(this.PrimarySmtp,"CancelAllMeetings for: " + this.PrimarySmtp + ". Exchange version: " + this.ExchangeServerVersion);
                ExchangeService service = getExchangeService(PrimarySmtp);


                if (service == null)
                {
                    LoggerSimple.LogError(this.PrimarySmtp, "Failed to locate Exchange Web Service");

                    return;
                }
                // CalendarView expands recurring series into individual occurrences, so one series
                // shows up as many items rather than as its master.
                FindItemsResults<Appointment> appointments = service.FindAppointments(WellKnownFolderName.Calendar,
                new CalendarView(DateTime.Today, DateTime.Today.AddDays(720)));

                List<string> aptNames = new List<string>();
                List<string> aptIds = new List<string>();

                if (appointments != null)
                    foreach (Appointment apt in appointments)
                    {
                        // Rebinding loads each item's full property set, which costs one extra
                        // server round trip per calendar entry.
                        Appointment appointment = Appointment.Bind(service, new Microsoft.Exchange.WebServices.Data.ItemId(apt.Id.ToString()));

                        if (appointment == null)
                        {
                            LoggerSimple.LogWarn(this.PrimarySmtp, "no appointment");
                            continue;
                        }

                        Console.WriteLine(appointment.IsFromMe.ToString());
                        if (appointment.Organizer == null)
                        {
                            LoggerSimple.LogWarn(this.PrimarySmtp, "no Organizer");
                            continue;
                        }

                        if (appointment.Organizer.Address == null)
                        {
                            LoggerSimple.LogWarn(this.PrimarySmtp, "no Organizer address");
                            continue;
                        }

                        String orgAddress = appointment.Organizer.Address.ToString();

                        // The organizer address is lowercased and tested for containing
                        // PrimarySmtp, not for equality.
                        if (appointment.IsMeeting && orgAddress.ToLower().Contains(this.PrimarySmtp))
                        {

                            // Occurrences are deduplicated by series UID, keeping the first id, and
                            // the whole series is cancelled later through its master.
                            if (appointment.AppointmentType == AppointmentType.Occurrence)
                            {
                                if (!aptNames.Contains(appointment.ICalUid))
                                {
                                    aptNames.Add(appointment.ICalUid);
                                    aptIds.Add(appointment.Id.ToString());
                                }

                            }
                            
                            // Single meetings and exceptions are not of type Occurrence, so each
                            // one is cancelled right here with CancelMessage.
                            if (appointment.AppointmentType != AppointmentType.Occurrence)
                            {

                                appointment.CancelMeeting(CancelMessage);

                            }
                        }
                    }

                // Each kept id stands for one series, and binding it to its recurring master
                // cancels the whole series once. For example, a weekly series with 100 occurrences
                // in the window yields one id and one cancellation.
                foreach (String id in aptIds)
                {
                    Appointment recMeeting = Appointment.BindToRecurringMaster(service, new Microsoft.Exchange.WebServices.Data.ItemId(id));
                    LoggerSimple.LogDebug("Cancelling meeting: " + recMeeting.Subject);
                    recMeeting.CancelMeeting(CancelMessage);
                    
                }

            }

            catch (Exception ex)
            {
                // A failure partway through either loop stops the run; meetings already cancelled
                // stay cancelled.
                LoggerSimple.LogError(PrimarySmtp, "Failed to cancel meetings",ex);
            }
        }

        /// <summary>
        /// The version string must be exactly "Exchange2010", "Exchange2013" or "Exchange2016"; EWS has
        /// no newer schema than 2013, so Exchange 2016 uses the 2013 one. Autodiscover always
        /// uses PrimarySmtp, even when impersonating another address. Any exception returns null.
        /// </summary>
        private ExchangeService getExchangeService(string userEMail)
        {

            try
            {
                if (ExchangeServerVersion == "Exchange2010")
                {
                    exchangeWebService = new ExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010);
                }
                else if (ExchangeServerVersion == "Exchange2013" || ExchangeServerVersion == "Exchange2016")
                {
                    exchangeWebService = new ExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                }
                else
                {
                    LoggerSimple.LogError(userEMail, "Invalid Exchange server for EWS");
                }

                // Runs as the account executing the process; the impersonation below needs that
                // account to hold impersonation rights on the target mailbox.
                exchangeWebService.UseDefaultCredentials = true;

                // Autodiscover is repeated on every call, so each public method starts with a
                // network lookup.
                exchangeWebService.AutodiscoverUrl(PrimarySmtp);
                exchangeWebService.ImpersonatedUserId = new
                   ImpersonatedUserId(ConnectingIdType.SmtpAddress, userEMail);

                return exchangeWebService;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(PrimarySmtp, "Failed to locate EWS", e);
                return null;
            }

        }

        /// <summary>
        /// Returns meetings for PrimarySmtp in one of two shapes. With masterOrSingleOnly, it
        /// searches for items organized by PrimarySmtp and returns series masters and future single
        /// meetings, with MeetingId and Recurring set for cancelMeetings or ChangeMeetingOrganizer.
        /// Otherwise it returns every appointment in the next 720 days that has an organizer
        /// address, filling only Organizer, Subject and When. On failure it returns whatever was
        /// collected before the error.
        /// </summary>
        public IList<MeetingItem> getMeetings(bool masterOrSingleOnly)
        {
            IList<MeetingItem> items = new List<MeetingItem>();
            try
            {
                LoggerSimple.LogDebug("Retrieving meetings for user: " + this.PrimarySmtp);
                ExchangeService service = getExchangeService(PrimarySmtp);


                // A failed service lookup yields an empty list rather than null.
                if (service == null)
                    return items;

                if (masterOrSingleOnly)
                {
                    LoggerSimple.LogDebug("Retrieving master or sungle meetings only");
                    SearchFilter.SearchFilterCollection searchFilterCollection = new SearchFilter.SearchFilterCollection();
                    searchFilterCollection.Add(
                        new SearchFilter.IsEqualTo(AppointmentSchema.Organizer, PrimarySmtp));

                    // The view returns 20 matching items per page; further pages are requested.
                    ItemView iv1 = new ItemView(20);
                    // Requesting IdOnly plus these properties keeps each page small; the loop
                    // below reads nothing outside this list.
                    iv1.PropertySet =
                        new PropertySet(BasePropertySet.IdOnly,
                          new PropertyDefinitionBase[] {
                                AppointmentSchema.Organizer,
                                AppointmentSchema.IsRecurring,
                                AppointmentSchema.IsMeeting,
                                ItemSchema.Subject,
                                AppointmentSchema.Start,
                                AppointmentSchema.End,
                                AppointmentSchema.When,
                                AppointmentSchema.AppointmentType,
                                ItemSchema.Subject});


                    FindItemsResults<Item> items1;
                    // Each pass fetches one page, advancing the offset from NextPageOffset until
                    // MoreAvailable is false. For example, 45 matches arrive as pages of 20, 20
                    // and 5.
                    do
                    {
                    items1 =
                        service.FindItems(WellKnownFolderName.Calendar, searchFilterCollection, iv1);


                    foreach (Item item in items1.Items)
                    {
                        Appointment mr = item as Appointment;

                        if (!mr.IsMeeting)
                        {
                            continue;
                        }

                        // Recurring masters are kept whatever their start date, and single
                        // meetings only when they start today or later; occurrence and exception
                        // types are left out.
                        if (mr.AppointmentType == AppointmentType.RecurringMaster || (mr.AppointmentType == AppointmentType.Single && mr.Start.CompareTo(DateTime.Today) >= 0))
                        {
                            MeetingItem meeting = new MeetingItem();
                            meeting.MeetingId = mr.Id.ToString();
                            meeting.Organizer = mr.Organizer.Name;
                            meeting.Subject = mr.Subject;
                            LoggerSimple.LogDebug("Found meeting: " + mr.Subject);
                            // Falls back to the start time's string form when When is null.
                            if (mr.When != null)
                            {
                                meeting.When = mr.When;

                            }
                            else
                            {
                                meeting.When = mr.Start.ToString();
                            }
                            // Marks series so the caller can tell a recurring master from a single
                            // meeting.
                            meeting.Recurring = (mr.AppointmentType == AppointmentType.RecurringMaster);

                            items.Add(meeting);

                        }
                    }
                    if (items1.NextPageOffset.HasValue)
                        iv1.Offset = items1.NextPageOffset.Value;
                    } while (items1.MoreAvailable);

                    return items;
                }

                // Without masterOrSingleOnly, this uses the same expanded 720-day view as
                // CancelAllMeetings. Each occurrence of a series is therefore listed separately,
                // and no IsMeeting or organizer-match test is applied.
                FindItemsResults<Appointment> appointments = service.FindAppointments(WellKnownFolderName.Calendar,
                    new CalendarView(DateTime.Today, DateTime.Today.AddDays(720)));

                List<string> aptNames = new List<string>();
                List<string> aptIds = new List<string>();

                if (appointments != null)
                    foreach (Appointment apt in appointments)
                    {
                        Appointment appointment = Appointment.Bind(service, new Microsoft.Exchange.WebServices.Data.ItemId(apt.Id.ToString()));

                        if (appointment == null)
                        {
                            LoggerSimple.LogWarn(this.PrimarySmtp,"no appointment");
                            continue;
                        }

                        if (appointment.Organizer == null)
                        {
                            LoggerSimple.LogWarn(this.PrimarySmtp, "no Organizer");
                            continue;
                        }

                        if (appointment.Organizer.Address == null)
                        {
                            LoggerSimple.LogWarn(this.PrimarySmtp, "no Organizer address");
                            continue;
                        }

                        // No MeetingId or Recurring value is set on items built in this branch.
                        MeetingItem mItem = new MeetingItem();
                        mItem.Organizer = appointment.Organizer.Name;
                        mItem.Subject = appointment.Subject;
                        mItem.When = appointment.When;

                        LoggerSimple.LogDebug("Found meeting: " + appointment.Subject);
                        items.Add(mItem);

                    }




            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(PrimarySmtp, "Failed to get meetings", ex);
            }

            return items;
        }

        /// <summary>
        /// Cancels each selected item and sends msg, provided the item is still a meeting organized
        /// by PrimarySmtp; items with Select unset are skipped. Items need a MeetingId, as produced
        /// by getMeetings(true). A failure is logged and rethrown, so items after the failing one
        /// are not processed.
        /// </summary>
        public void cancelMeetings(IList<MeetingItem> items, string msg)
        {
            try
            {
                LoggerSimple.LogDebug("Cancelling meeting for user: " + PrimarySmtp);
                ExchangeService service = getExchangeService(PrimarySmtp);

                foreach (MeetingItem mi in items)
                {
                    if (!mi.Select)
                        continue;
                    Appointment appointment = Appointment.Bind(service, new Microsoft.Exchange.WebServices.Data.ItemId(mi.MeetingId));

                    // Re-checks the bound item so that only meetings organized by PrimarySmtp are
                    // cancelled, using the same lowercase substring match as CancelAllMeetings.
                    if (appointment.IsMeeting && appointment.Organizer.Address.ToString().ToLower().Contains(PrimarySmtp.ToLower()))
                    {
                        LoggerSimple.LogDebug("Cancelling meeting: " + appointment.Subject + ". Start: " + appointment.Start);

                        appointment.CancelMeeting(msg);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(PrimarySmtp, "Failed to cancel meetings", ex);
                throw;
            }
        }

        /// <summary>
        /// Cancels each selected meeting and recreates it in newOrg's mailbox through a second
        /// impersonated service. The original is cancelled only after the new meeting is saved.
        /// </summary>
        public void ChangeMeetingOrganizer(IList<MeetingItem> items, string newOrg)
        {
            try
            {

                LoggerSimple.LogDebug("Changing meeting organizer from: " + PrimarySmtp + " to: " + newOrg);
                ExchangeService service = getExchangeService(PrimarySmtp);
                // Autodiscover still uses PrimarySmtp; only impersonation switches to newOrg, so
                // appointment1 is created in newOrg's calendar.
                ExchangeService service1 = getExchangeService(newOrg);

                foreach (MeetingItem mi in items)
                {
                    if (!mi.Select)
                        continue;

                    Appointment appointment = Appointment.Bind(service, new Microsoft.Exchange.WebServices.Data.ItemId(mi.MeetingId));

                    if (appointment.IsMeeting && appointment.Organizer.Address.ToString().ToLower().Contains(PrimarySmtp.ToLower()))
                    {
                        // Copies the subject, times, body, location, all three attendee lists and
                        // the recurrence; no other properties are carried over.
                        Appointment appointment1 = new Appointment(service1);
                        appointment1.Subject = appointment.Subject;

                        appointment1.Start = appointment.Start;
                        appointment1.End = appointment.End;
                        appointment1.Body = appointment.Body;
                        appointment1.Location = appointment.Location;

                        LoggerSimple.LogDebug(String.Format("Changing meeting organizer for meeting. Subject: {0} start: {1}", appointment.Subject,appointment.Start));
                        

                        foreach (Attendee attendee in appointment.RequiredAttendees)
                        {
                            appointment1.RequiredAttendees.Add(attendee);
                        }

                        foreach (Attendee attendee in appointment.OptionalAttendees)
                        {
                            appointment1.OptionalAttendees.Add(attendee);
                        }

                        foreach (Attendee attendee in appointment.Resources)
                        {
                            appointment1.Resources.Add(attendee);
                        }
                        appointment1.Recurrence = appointment.Recurrence;

                        appointment1.Save();

                        // Cancelled without a message. If this throws after Save, both the new
                        // meeting and the original remain, and the exception ends the loop.
                        appointment.CancelMeeting();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(PrimarySmtp, "Failed to change organizer for meeting: ", ex);
                throw;
            }
        }

        /// <summary>
        /// Serves as both the autodiscover address and the organizer match; it is lowercased only
        /// when set through the constructor.
        /// </summary>
        public String PrimarySmtp
        {
            get { return this._primarySmtp; }
            set { this._primarySmtp = value; }
        }

        public String CancelMessage
        {
            get { return this._cancelMessage; }
            set { this._cancelMessage = value; }
        }

        public String ExchangeServerVersion
        {
            get { return this._exchangeVersion; }
            set { this._exchangeVersion = value; }
        }

        public String ExchangeServer
        {
            get { return this._exchangeServer; }
            set { this._exchangeServer = value; }
        }
        public String SamAccountName
        {
            get { return this._samAccountName; }
            set { this._samAccountName = value; }
        }
    }
}
