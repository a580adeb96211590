// The hire program's own processing (HireProcessor.doHire, as its command line and its window run
// it) through the BelneZo hire processors. PowerShell's stand-in records the commands that would
// go to Exchange and Lync; Salesforce answers from a loopback listener. App and MainWindow derive
// from WPF classes, which Mono lacks, so their code is not run here.
extern alias hire;
using System;
using System.Linq;
using System.Management.Automation.Runspaces;
using Xunit;
using HireProcessor = hire::SelvaTor.HireProcessor;

namespace SelvaTor.Tests
{
    public class HireTests
    {
        /// <summary>
        /// No sAMAccountName is set here. Callers add one, or leave it out on purpose to make the
        /// AD step fail.
        /// </summary>
        private static HireData Exchange2007Hire(string mail)
        {
            HireData hire = new HireData();
            hire.AdHireData = new HireDataAd();
            hire.AdHireData.setAdProperty(AdUserProperty.mail, mail);
            hire.AdHireData.ExchangeVersion = IdentConstants.Exchange_2007;
            hire.AdHireData.Exchange2007MailboxDatabase = "MBX DB01";
            hire.AdHireData.HiddenfromGAL = true;
            hire.AdHireData.ForwardTo = "desk@corp.example";
            hire.ExchangeMailboxChecked = true;
            return hire;
        }

        /// <summary>
        /// Invoked holds pipelines from every test in the run. Each test uses its own mail address,
        /// so filtering on it isolates the test's commands.
        /// </summary>
        private static string[] Sent(string mail)
        {
            return RunspaceFactory.Invoked.Where(l => l.Contains(mail)).ToArray();
        }

        [Fact]
        public void Exchange_2007_mailbox_is_enabled_and_set_through_powershell()
        {
            HireData hire = Exchange2007Hire("hire.exch@corp.example");
            hire.AdHireData.setAdProperty(AdUserProperty.sAMAccountName, "hire.exch");
            hire.AdHireData.GrantFullAccessPermissionTo = "CORP\\boss";

            new HireProcessor(hire, new NotificationMessageStore()).doHire(null, null, false);

            string[] sent = RunspaceFactory.Invoked.Where(l => l.Contains("hire.exch")).ToArray();
            // Exactly three pipelines, in order: enable the mailbox, then set it, then grant the
            // permission.
            Assert.Equal(3, sent.Length);
            Assert.Contains("snapin=Microsoft.Exchange.Management.PowerShell.Admin", sent[0]);
            // A database name with a space is quoted.
            Assert.Contains("enable-mailbox -Identity hire.exch@corp.example -Database 'MBX DB01'", sent[0]);
            Assert.Contains("set-mailbox -Identity hire.exch@corp.example -HiddenFromAddressListsEnabled $true -ForwardingAddress desk@corp.example", sent[1]);
            Assert.Contains("Add-MailboxPermission -Identity hire.exch -User CORP\\boss -AccessRights fullaccess -AutoMapping $false", sent[2]);
        }

        [Fact]
        public void A_failed_AD_step_ends_a_window_hire_but_not_a_command_line_hire()
        {
            // No sAMAccountName: the AD step fails before it reaches the directory.
            HireData window = Exchange2007Hire("hire.ui@corp.example");
            window.ADaccountChecked = true;
            // RunningInUIMode makes the AD failure throw. The hire then stops before Exchange is
            // reached.
            HireProcessor windowHire = new HireProcessor(window, new NotificationMessageStore()) { RunningInUIMode = true };
            Exception e = Assert.ThrowsAny<Exception>(() => windowHire.doHire(null, null, false));
            Assert.Contains("samAccountName is missing", e.Message);
            Assert.Empty(Sent("hire.ui@corp.example"));

            HireData commandLine = Exchange2007Hire("hire.cli@corp.example");
            commandLine.ADaccountChecked = true;
            // The same data without UI mode does not throw, and the mailbox is still enabled after
            // the AD step fails.
            new HireProcessor(commandLine, new NotificationMessageStore()).doHire(null, null, false);
            Assert.Contains(Sent("hire.cli@corp.example"), l => l.Contains("enable-mailbox"));
        }

        [Fact]
        public void Lync_user_is_enabled_on_its_pool_and_given_its_voice_policy()
        {
            HireData hire = new HireData();
            hire.AdHireData = new HireDataAd();
            hire.AdHireData.setAdProperty(AdUserProperty.mail, "hire.lync@corp.example");
            hire.AdHireData.DomainConfig = new AdDomainConfig { DomainController = "dc01.corp.example" };
            hire.AdHireData.LyncFEserver = "fe01.corp.example";
            hire.AdHireData.RegistrarPool = "pool01.corp.example";
            hire.AdHireData.SipAddressType = "FirstLastName";
            hire.AdHireData.SipDomain = "sip.corp.example";
            hire.AdHireData.VoicePolicy = "Sales Voice";
            hire.LyncAccountChecked = true;

            new HireProcessor(hire, new NotificationMessageStore()).doHire(null, null, false);

            string[] sent = Sent("hire.lync@corp.example");
            Assert.Contains(sent, l => l.Contains("Enable-CSUser -Identity hire.lync@corp.example -DomainController dc01.corp.example -registrarpool pool01.corp.example -SipAddressType FirstLastName -SipDomain sip.corp.example"));
            Assert.Contains(sent, l => l.Contains("Grant-CsVoicePolicy -Identity hire.lync@corp.example -DomainController dc01.corp.example -PolicyName 'Sales Voice'"));
        }

        [Fact]
        public void Command_line_hire_takes_salesforce_from_the_template()
        {
            // The template as the window saves it: the Salesforce password and token encrypted.
            Template template = new Template(TemplateType.HIRE) { Name = "Sales" };
            template.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", "admin@corp.example");
            template.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", Crypto.encrypt("pw"));
            template.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", Crypto.encrypt("TOK"));
            template.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", "hsales");
            template.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", "True");
            // Macro source values live in the shared MacroManager. They are reset and set to this
            // hire's values before the Salesforce data is built.
            MacroManager.getInstance().clearMacroSourceValues();
            MacroManager.getInstance().addMacroSourceValue("samaccountname", "hsales");
            MacroManager.getInstance().addMacroSourceValue("lastname", "Sales");

            // What processHireOprations does with it.
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            HireData hire = new HireData { AdHireData = new HireDataAd(), salesForceData = new ZSalesForceProcessor.SalesForceData(), SalesForceAccountChecked = true };
            hire.AdHireData.setAdProperty(AdUserProperty.sAMAccountName, "hsales");
            // The password and token from the template are sent decrypted and joined: "pw" and
            // "TOK" give "pwTOK".
            hire.salesForceData.setSalesForceDataFromAccountData((System.Collections.Generic.IDictionary<string, object>)account);

            var requests = CoreJobTests.RunSalesforce(() => new HireProcessor(hire, new NotificationMessageStore()).doHire(null, null, false));

            // Exactly login and create are expected. The message lists every request if the count
            // differs.
            Assert.True(requests.Count == 2, string.Join("\n", requests));
            Assert.Contains("<password>pwTOK</password>", requests[0]);
            Assert.Contains(">hsales</Alias>", requests[1]);
            // The template's "True" is sent as lowercase true.
            Assert.Contains(">true</IsActive>", requests[1]);
        }

        [Fact]
        public void Command_line_hire_takes_the_profile_folder_permission_the_window_saves()
        {
            Template template = new Template(TemplateType.HIRE) { Name = "Profiles" };
            template.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", IdentConstants.Permission_Full_Access);

            // What processHireOprations does with it.
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            HireDataAd hire = new HireDataAd();
            hire.setAdDataFromAccountData((System.Collections.Generic.IDictionary<string, object>)account);

            // The permission constant must pass unchanged from its template key to the AD data.
            Assert.Equal(IdentConstants.Permission_Full_Access, hire.AD_UserProfilePathPermission);
        }

        [Fact]
        public void Template_scripts_run_before_and_after_their_system()
        {
            ZNCommonSettings common = PersistSetting.getInstance().CommonSettings;
            // The CustomScript switch is shared setting state, so its value is saved here and put
            // back in finally.
            bool enabled = common.isITSystemEnabled(ITSystem.CustomScript);
            common.setITSystemEnabled(ITSystem.CustomScript, true);
            try
            {
                // Both scripts are tied to Exchange. The Start one runs before the mailbox
                // commands and the End one after them.
                CustomScriptManager.getInstance().initScripts(
                    "<CustomScripts><Script><RunAt>Start</RunAt><System>Exchange</System><Path>C:\\scripts\\before.ps1</Path><ParameterValue>hire.script@corp.example</ParameterValue></Script>" +
                    "<Script><RunAt>End</RunAt><System>Exchange</System><Path>C:\\scripts\\after.ps1</Path><ParameterValue>hire.script@corp.example</ParameterValue></Script></CustomScripts>");
                HireData hire = Exchange2007Hire("hire.script@corp.example");
                hire.RunCustomScriptChecked = true;

                new HireProcessor(hire, new NotificationMessageStore()).doHire(null, null, false);

                string[] sent = Sent("hire.script@corp.example");
                // The order must be: before-script first, enable-mailbox next, after-script last.
                Assert.Contains("& 'C:\\scripts\\before.ps1' hire.script@corp.example", sent[0]);
                Assert.Contains("enable-mailbox", sent[1]);
                Assert.Contains("& 'C:\\scripts\\after.ps1' hire.script@corp.example", sent[sent.Length - 1]);
            }
            finally
            {
                common.setITSystemEnabled(ITSystem.CustomScript, enabled);
                // The script manager is shared, so the list set above is reset for later tests.
                CustomScriptManager.getInstance().initScripts(null);
            }
        }
    }
}
