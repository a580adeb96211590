// Jobs no other test follows: the active systems the settings dialog saves, the meetings
// review of a leaver's mailbox (on the EWS stand-in) and the operating instructions.
using System.Collections.Generic;
using Microsoft.Exchange.WebServices.Data;
using Newtonsoft.Json;
using Xunit;
using ZTerm;

namespace SelvaTor.Tests
{
    public class OtherJobTests
    {
        [Fact]
        public void Active_systems_chosen_in_the_settings_dialog_come_back_after_a_restart()
        {
            ZNCommonSettings saved = new ZNCommonSettings();
            // As the hire settings dialog sets them; the term window reads other names of the same systems.
            saved.setITSystemEnabled(ITSystem.GoogleAdminSDK, true);
            saved.setITSystemEnabled(ITSystem.LyncServer2010, false);
            saved.setITSystemEnabled(ITSystem.SalesForce, true);

            // PersistSetting writes and reads data\ZNCommonSettings.json this way.
            ZNCommonSettings loaded = JsonConvert.DeserializeObject<ZNCommonSettings>(JsonConvert.SerializeObject(saved));

            Assert.True(loaded.isITSystemEnabled(ITSystem.Google));
            Assert.False(loaded.isITSystemEnabled(ITSystem.Lync2010));
            Assert.True(loaded.isITSystemEnabled(ITSystem.Salesforce));
            Assert.True(loaded.isITSystemEnabled(ITSystem.AD));
        }

        [Fact]
        public void Meetings_review_hands_the_leavers_meetings_to_a_new_organizer()
        {
            ExchangeService leaverMailbox = new ExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010) { ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, "review.leaver@corp.example") };
            Appointment meeting = new Appointment(leaverMailbox) { Subject = "Weekly sync", Start = System.DateTime.Today.AddDays(3), End = System.DateTime.Today.AddDays(3).AddHours(1) };
            meeting.RequiredAttendees.Add(new Attendee());
            meeting.Save();

            // As the term window opens the review (version mapped from the combo) once Get-Mailbox gave the address.
            ExchangeMeetingTask task = new ExchangeMeetingTask(null, "review.leaver@corp.example", "Bralafen ZTerm cancelling meeting", "Exchange2010", "exch01") { PrimarySmtp = "review.leaver@corp.example" };
            IList<MeetingItem> meetings = task.getMeetings(true);
            Assert.Equal("Weekly sync", Assert.Single(meetings).Subject);

            meetings[0].Select = true;
            task.ChangeMeetingOrganizer(meetings, "review.boss@corp.example");

            Assert.Empty(task.getMeetings(true));
            ExchangeMeetingTask boss = new ExchangeMeetingTask("review.boss@corp.example", "boss", null, "Exchange2010", "exch01");
            Assert.Equal("Weekly sync", Assert.Single(boss.getMeetings(true)).Subject);
        }

        [Fact]
        public void Operating_instructions_are_embedded_under_the_name_the_help_dialog_loads()
        {
            // HtmlHelpDialog.initHelpContent shows this resource.
            Assert.Contains("</html>", EmbededResourceLoader.loadResource("SelvaTor.docs.HelpContent.html"));
        }
    }
}
