// FenroNex (the older hire program): the account jobs its window hands to the AppCode
// HireProcessor, run through FenroNex's own code. Exchange and Office 365 are the PowerShell
// stand-in, which keeps the pipelines it is given (RunspaceFactory.Invoked); Salesforce is the
// loopback SOAP listener of CoreJobTests (the SforceServiceUrl of App.config).
using System;
using System.Collections.Generic;
using System.Management.Automation.Runspaces;
using FenroNex.AppCode;
using Xunit;

namespace SelvaTor.Tests
{
    public class FenroNexTests
    {
        [Fact]
        public void Hire_runs_the_start_script_then_creates_the_Exchange_2007_mailbox()
        {
            RunspaceFactory.ClearInvoked();
            NewHire hire = new NewHire { SamAccountName = "fnx2007", UPNname = "fnx2007@corp.example", ExchangeMailboxChecked = true, ExchangeVersion = IdentConstants.Exchange_2007,
                Exchange2007MailboxDatabase = @"EX01\SG1\DB1", HiddenfromGAL = true, GrantFullAccessPermissionTo = @"CORP\manager",
                CustomScriptRunAt = "Start", RunCustomScriptChecked = true, PowerShellScriptPath = @"C:\scripts\newhire.ps1", ScriptArgument = "fnx2007" };

            new HireProcessor(hire).doHire();

            string snapin = "[local snapin=Microsoft.Exchange.Management.PowerShell.Admin] ";
            Assert.Equal(new[] { @"[local] {& 'C:\scripts\newhire.ps1' fnx2007}",
                snapin + @"enable-mailbox -Identity fnx2007@corp.example -Database EX01\SG1\DB1",
                snapin + "set-mailbox -Identity fnx2007@corp.example -HiddenFromAddressListsEnabled 1",
                snapin + @"Add-MailboxPermission -Identity fnx2007 -User CORP\manager -AccessRights fullaccess" }, RunspaceFactory.Invoked);
        }

        [Fact]
        public void Office_365_hire_stops_before_any_command_without_the_MSOnline_module()
        {
            RunspaceFactory.ClearInvoked();
            NewHire hire = new NewHire { SamAccountName = "fnx365", Office365AccountChecked = true };

            Exception failure = Assert.Throws<Exception>(() => new HireProcessor(hire).doHire());

            Assert.StartsWith("Microsoft Online Services Module for PowerShell is NOT installed.", failure.Message);
            Assert.Empty(RunspaceFactory.Invoked);
        }

        [Fact]
        public void Salesforce_hire_logs_in_creates_the_user_and_sets_its_password()
        {
            NewHire hire = new NewHire { SamAccountName = "fnxsf", FirstName = "Nora", LastName = "Field", SalesForceAccountChecked = true,
                EnvironmentConfig_SalesForce_AdminUserName = "admin@corp.example", EnvironmentConfig_SalesForce_AdminPassword = "p w", EnvironmentConfig_SalesForce_AdminSecurityToken = "TOK",
                UserConfig_SalesForce_AliasFormat = IdentConstants.SalesForce_AliasFormat_Use_SamAccountName, UserConfig_SalesForce_Username = "nfield@corp.example",
                UserConfig_SalesForce_Email = "nora.field@corp.example", UserConfig_SalesForce_TimeZone = TimeZoneList.timeZones[0], UserConfig_SalesForce_Locale = "German (Germany)", UserConfig_SalesForce_Language = "German", UserConfig_SalesForce_EmailEncoding = "System.Windows.Controls.ComboBoxItem: Unicode (UTF-8)",
                UserConfig_SalesForce_ActiveUser = true, UserConfig_SalesForce_PasswordSetting = "System.Windows.Controls.ComboBoxItem: Set Default Password", UserConfig_SalesForce_Password = "Welcome1!" };

            List<string> requests = CoreJobTests.RunSalesforce(() => new HireProcessor(hire).doHire());

            Assert.Equal(4, requests.Count);
            Assert.Contains("<username>admin@corp.example</username><password>pwTOK</password>", requests[0]);
            Assert.Contains(">fnxsf</Alias>", requests[1]);
            Assert.Contains(">Pacific/Chatham</TimeZoneSidKey>", requests[1]);
            Assert.Contains(">UTF-8</EmailEncodingKey>", requests[1]);
            Assert.Contains(">de_de</LocaleSidKey>", requests[1]);
            Assert.Contains(">de</LanguageLocaleKey>", requests[1]);
            Assert.Contains("username = 'nfield@corp.example'", requests[2]);
            Assert.Contains("<userId>005000000000001</userId><password>Welcome1!</password>", requests[3]);
        }
    }
}
