// The term program's command-line path (App.processTermOprations, which a scheduled termination
// starts): a template as the term window saves it, merged and read into the term data, then run
// through the TermProcessor chain. PowerShell's stand-in records what would go to Exchange;
// Salesforce answers from the loopback listener of CoreJobTests.
extern alias term;

using System.Collections.Generic;
using System.Linq;
using System.Management.Automation.Runspaces;
using Xunit;
using TermProcessor = term::SelvaTor.TermProcessor;
using ZSalesForceProcessor;

namespace SelvaTor.Tests
{
    public class TermCommandLineTests
    {
        // The items the window's saveCurrentTemplate writes, under its keys, for the given values.
        private static Template SavedTemplate(params object[] nameValues)
        {
            Template template = new Template(TemplateType.TERM) { Name = "Scheduled leavers" };
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                template.addTemplateItem((string)nameValues[i], "Active Directory", nameValues[i + 1]);
            }
            return template;
        }

        [Fact]
        public void Scheduled_termination_runs_the_Exchange_tasks_the_window_saved()
        {
            Template template = SavedTemplate("Exchange2010_Server", "exch-sched.test", IdentConstants.EnvConfigExchangeServerVersion, "Exchange 2010",
                "TasksExchangeUnHideFromGAL", true, "TasksExchangeForwardEmailcheckbox", true, "TasksExchangeForwardEmailto", "desk@corp.example",
                "TasksExchangeGrantFullAccessto", "helpdesk", "TasksExchangeAutoMapping", true, "TasksFileRemoveProfilePath", true,
                "TasksExchangeExportToPST", true, "EnvConfigFilePSTDestPath", @"\\nas\pstadmin");
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            NewTermData user = new NewTermData();
            user.setTermDataFromTemplate(account);
            user.UserAdData = new AdUser { SAMAccountName = "sleaver", PrincipalName = "sleaver@corp.example" };
            user.UserConfigExchangeMailbox = true;
            NewTermDataExchange2007 exchange2007 = new NewTermDataExchange2007();
            exchange2007.setTermDataFromTemplate(account);
            NewTermDataExchange2010 exchange2010 = new NewTermDataExchange2010();
            exchange2010.setTermDataFromTemplate(account);

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            string[] sent = RunspaceFactory.Invoked.Where(l => l.Contains("exch-sched.test")).ToArray();
            Assert.True(sent.Any(l => l.Contains("Set-Mailbox -identity sleaver -HiddenFromAddressListsEnabled $false"))
                && sent.Any(l => l.Contains("Set-Mailbox -identity sleaver -forwardingaddress desk@corp.example"))
                && sent.Any(l => l.Contains("-User helpdesk -AccessRights fullaccess -AutoMapping $true"))
                && sent.Any(l => l.Contains(@"-FilePath \\nas\pstadmin\sleaver.pst")), string.Join("\n", sent));
            // Boxes left blank are saved as "": no task runs with an empty value (auto-reply, move, DL owner, PIN, attributes).
            Assert.DoesNotContain(sent, l => l.Contains("''"));
            // Office 365's group removal and the profile removal read the same saved boxes.
            Assert.Equal("exch-sched.test", user.EnvConfigExchangeServer);
            Assert.True(user.TaskscheckBoxRemoveProfilePath);
        }

        [Fact]
        public void Scheduled_salesforce_step_logs_in_with_the_saved_password_and_disables_the_user()
        {
            Template template = SavedTemplate(IdentConstants.EnvConfigSalesForceAdminUser, "admin@corp.example",
                IdentConstants.EnvConfigSalesForceAdminPassword, Crypto.encrypt("sf pass"), IdentConstants.EnvConfigSalesForceSecurityToken, "TOK",
                IdentConstants.TaskConfigSalesForceUsername, "o'neil@corp.example", IdentConstants.TaskConfigSalesForceDisableUser, true);
            SaleforceTermData salesforce = new SaleforceTermData();
            salesforce.setTermDataFromTemplate(template);

            List<string> requests = CoreJobTests.RunSalesforce(() => new SalesforceTermProcessor().disableSalesForceUser(salesforce, null));

            Assert.True(requests.Count == 3, string.Join("\n", requests));
            Assert.Contains("<username>admin@corp.example</username><password>sfpassTOK</password>", requests[0]);
            Assert.StartsWith("/services/Soap/u/58.0/00D1 ", requests[1]);
            Assert.Contains("<sessionId>SESSION-1</sessionId>", requests[1]);
            Assert.Contains("WHERE username = 'o\\'neil@corp.example'", requests[1]);
            Assert.Contains("005000000000001", requests[2]);
            Assert.Contains(">false</IsActive>", requests[2]);
        }
    }
}
