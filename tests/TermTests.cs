// Jobs of the term program (term/, window version B) that run without WPF: the
// TermProcessor chain that the window's background worker and the command line both end in. The
// outside systems are the stand-ins in stubs/ (PowerShell records each pipeline, Google keeps users).
extern alias term;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Security.Cryptography;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Microsoft.Exchange.WebServices.Data;
using Xunit;
using TermProcessor = term::SelvaTor.TermProcessor;
using ExchangeMeetingTask = ZTerm.ExchangeMeetingTask;

namespace SelvaTor.Tests
{
    public class TermTests
    {
        // The steps a chosen template turns on, read the way App.processTermOprations reads them.
        private static NewTermData Leaver(string sam, Template template, out NewTermDataExchange2007 exchange2007, out NewTermDataExchange2010 exchange2010)
        {
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            NewTermData user = new NewTermData();
            user.setTermDataFromTemplate(account);
            user.UserAdData = new AdUser { SAMAccountName = sam, PrincipalName = sam + "@corp.example" };
            exchange2007 = new NewTermDataExchange2007();
            exchange2007.setTermDataFromTemplate(account);
            exchange2010 = new NewTermDataExchange2010();
            exchange2010.setTermDataFromTemplate(account);
            return user;
        }

        private static Template TermTemplate(params object[] nameValues)
        {
            Template template = new Template(TemplateType.TERM) { Name = "Leavers" };
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                template.addTemplateItem((string)nameValues[i], "Term", nameValues[i + 1]);
            }
            return template;
        }

        [Fact]
        public void Template_tasks_reach_script_Lync_and_Exchange_in_order()
        {
            Template template = TermTemplate("Exchange2010_Server", "exch-term.test", IdentConstants.EnvConfigExchangeServerVersion, "Exchange 2010",
                "TasksExchangeHideFromGAL", true, IdentConstants.TasksExchange2010DisableOutlookWebApp, true, "TasksExchange2010SetOOO", "Left the company",
                "EnvConfigLyncLyncServer", "lync-term.test", "TasksLyncDisableLync", true,
                IdentConstants.TasksCustomScriptRunAt, "Start", "TasksFileRunCustomScript", true, "TasksFileCustomScriptPath", "term-start.ps1",
                IdentConstants.TasksScriptArgumentSAMACcount, true, IdentConstants.TasksExchangeDisableMailbox, true, IdentConstants.TasksExchange2010ExchangeUMPIN, "24680");
            NewTermData user = Leaver("leaver1", template, out NewTermDataExchange2007 exchange2007, out NewTermDataExchange2010 exchange2010);
            user.UserConfigExchangeMailbox = user.UserConfigLyncAccount = user.UserConfigFileOperations = true;

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            List<string> sent = RunspaceFactory.Invoked.ToList();
            int script = sent.FindIndex(l => l.Contains("& 'term-start.ps1' leaver1"));
            int lync = sent.FindIndex(l => l.Contains("lync-term.test") && l.Contains("Disable-CSUser -Identity leaver1@corp.example"));
            int gal = sent.FindIndex(l => l.Contains("http://exch-term.test/PowerShell") && l.Contains("Set-Mailbox -identity leaver1 -HiddenFromAddressListsEnabled $true"));
            Assert.True(script >= 0 && lync > script && gal > lync, string.Join("\n", sent));
            Assert.Contains(sent, l => l.Contains("exch-term.test") && l.Contains("Set-CASMailbox -identity leaver1 -OWAEnabled $false"));
            Assert.Contains(sent, l => l.Contains("exch-term.test") && l.Contains("Set-MailboxAutoReplyConfiguration -identity leaver1 -InternalMessage 'Left the company'"));
            // The UM PIN is set while the mailbox is still there, before it is disabled.
            int pin = sent.FindIndex(l => l.Contains("exch-term.test") && l.Contains("Set-UMMailboxPIN -identity leaver1 -Pin 24680"));
            Assert.True(pin >= 0 && sent.FindIndex(l => l.Contains("exch-term.test") && l.Contains("Disable-Mailbox -identity leaver1")) > pin, string.Join("\n", sent));
        }

        [Fact]
        public void Only_Exchange_2007_takes_the_local_snapin_path()
        {
            Template template = TermTemplate("Exchange2010_Server", "exch2007-term.test", IdentConstants.EnvConfigExchangeServerVersion, "Exchange 2007",
                "TasksExchangeHideFromGAL", true);
            NewTermData user = Leaver("leaver2007", template, out NewTermDataExchange2007 exchange2007, out NewTermDataExchange2010 exchange2010);
            user.UserConfigExchangeMailbox = true;

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            string[] sent = RunspaceFactory.Invoked.Where(l => l.Contains("leaver2007")).ToArray();
            Assert.Contains(sent, l => l.StartsWith("[local snapin=Microsoft.Exchange.Management.PowerShell.Admin]") && l.Contains("Set-Mailbox -identity leaver2007 -HiddenFromAddressListsEnabled $true"));
            Assert.DoesNotContain(sent, l => l.Contains("exch2007-term.test"));
        }

        [Fact]
        public void Exchange_2007_export_of_a_leaver_without_a_mailbox_goes_on_to_Lync()
        {
            Template template = TermTemplate(IdentConstants.EnvConfigExchangeServerVersion, "Exchange 2007", IdentConstants.EnvConfigFileExporttoxml, true,
                "EnvConfigLyncLyncServer", "lync-export.test");
            NewTermData user = Leaver("nomailbox2007", template, out NewTermDataExchange2007 exchange2007, out NewTermDataExchange2010 exchange2010);
            user.UserConfigExchangeMailbox = user.UserConfigLyncAccount = user.UserConfigFileOperations = true;

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            // Get-Mailbox returns no mailbox; the export still goes on to the Lync settings.
            Assert.Contains(RunspaceFactory.Invoked, l => l.Contains("lync-export.test") && l.Contains("Get-CsUser -Identity nomailbox2007@corp.example"));
        }

        [Fact]
        public void Google_tasks_reach_Google_Workspace()
        {
            DirectoryService directory = new DirectoryService(new BaseClientService.Initializer());
            directory.Users.Insert(new User { PrimaryEmail = "gleaver@gcorp.example" }).Execute();
            Template template = TermTemplate("EnvironmentConfig_Google_Domain", "gcorp.example", "EnvironmentConfig_Google_DelegatedAdminEmail", "admin@gcorp.example",
                "EnvironmentConfig_Google_ServiceAccountKeyEncrypted", Crypto.encrypt(ServiceAccountKey()),
                "TaskConfigGoogleSuspendUser", true, "TaskConfigGoogleIsMoveUserToOU", true, "TaskConfigGoogleMoveUserToOU", "Former Staff");
            NewTermData user = Leaver("gleaver", template, out NewTermDataExchange2007 exchange2007, out NewTermDataExchange2010 exchange2010);
            user.UserConfigGoogle = true;
            IdentConstants.CompletedWithErrors = false;

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            User stored = directory.Users.Get("gleaver@gcorp.example").Execute();
            Assert.True(stored.Suspended == true && stored.OrgUnitPath == "/Former Staff", "Google user was not suspended and moved");
        }

        [Fact]
        public void Google_leaver_without_an_account_is_reported_and_nothing_is_written()
        {
            Template template = TermTemplate("EnvironmentConfig_Google_Domain", "gcorp.example", "EnvironmentConfig_Google_DelegatedAdminEmail", "admin@gcorp.example",
                "EnvironmentConfig_Google_ServiceAccountKeyEncrypted", Crypto.encrypt(ServiceAccountKey()), "TaskConfigGoogleSuspendUser", true);
            NewTermData user = Leaver("nogoogle", template, out NewTermDataExchange2007 exchange2007, out NewTermDataExchange2010 exchange2010);
            user.UserConfigGoogle = true;
            IdentConstants.CompletedWithErrors = false;

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            Assert.True(IdentConstants.CompletedWithErrors);
            Assert.Null(new DirectoryService(new BaseClientService.Initializer()).Users.Get("nogoogle@gcorp.example").Execute());
        }

        [Fact]
        public void Meetings_review_lists_and_cancels_an_Exchange_2016_leavers_meetings()
        {
            ExchangeService mailbox = new ExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013) { ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, "leaver2016@corp.example") };
            Appointment meeting = new Appointment(mailbox) { Subject = "Handover", Start = DateTime.Today.AddDays(2), End = DateTime.Today.AddDays(2).AddHours(1) };
            meeting.RequiredAttendees.Add(new Attendee());
            meeting.Save();

            // As the term window opens the review for Exchange 2016, once Get-Mailbox gave the address.
            ExchangeMeetingTask task = new ExchangeMeetingTask(null, "leaver2016@corp.example", "Bralafen ZTerm cancelling meeting", "Exchange2016", "exch2016") { PrimarySmtp = "leaver2016@corp.example" };
            IList<MeetingItem> meetings = task.getMeetings(true);
            Assert.Equal("Handover", Assert.Single(meetings).Subject);
            task.cancelMeetings(meetings, task.CancelMessage);

            Assert.Empty(task.getMeetings(true));
        }

        [Fact]
        public void Meetings_review_lists_more_meetings_than_one_page_holds()
        {
            ExchangeService mailbox = new ExchangeService(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010) { ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, "busyleaver@corp.example") };
            for (int i = 1; i <= 25; i++)
            {
                Appointment meeting = new Appointment(mailbox) { Subject = "Sync " + i, Start = DateTime.Today.AddDays(i), End = DateTime.Today.AddDays(i).AddHours(1) };
                meeting.RequiredAttendees.Add(new Attendee());
                meeting.Save();
            }

            ExchangeMeetingTask task = new ExchangeMeetingTask("busyleaver@corp.example", "busyleaver", "Bralafen ZTerm cancelling meeting", "Exchange2010", "exch01");
            Assert.Equal(25, task.getMeetings(true).Count);
        }

        // A service-account key file as the Google console hands it out, with a fresh RSA key (PKCS#8).
        internal static string ServiceAccountKey()
        {
            RSAParameters p = new RSACryptoServiceProvider(1024).ExportParameters(true);
            byte[] pkcs1 = Der(0x30, Int(new byte[] { 0 }), Int(p.Modulus), Int(p.Exponent), Int(p.D), Int(p.P), Int(p.Q), Int(p.DP), Int(p.DQ), Int(p.InverseQ));
            byte[] algorithm = Der(0x30, new byte[] { 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 });
            string pem = "-----BEGIN PRIVATE KEY-----\\n" + Convert.ToBase64String(Der(0x30, Int(new byte[] { 0 }), algorithm, Der(0x04, pkcs1))) + "\\n-----END PRIVATE KEY-----\\n";
            return "{\"type\":\"service_account\",\"project_id\":\"p\",\"private_key_id\":\"1\",\"private_key\":\"" + pem
                + "\",\"client_email\":\"svc@p.iam.gserviceaccount.com\",\"client_id\":\"1\",\"token_uri\":\"https://oauth2.googleapis.com/token\"}";
        }

        private static byte[] Int(byte[] value)
        {
            return Der(0x02, value[0] >= 0x80 ? new byte[] { 0 }.Concat(value).ToArray() : value);
        }

        private static byte[] Der(byte tag, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(b => b).ToArray();
            byte[] length = body.Length < 128 ? new[] { (byte)body.Length } : body.Length < 256 ? new byte[] { 0x81, (byte)body.Length } : new byte[] { 0x82, (byte)(body.Length >> 8), (byte)body.Length };
            return new[] { tag }.Concat(length).Concat(body).ToArray();
        }
    }
}
