// Office 365 / Google Workspace paths, through the first commit's code: a template as the hire
// window saves it, read the way the command-line hire reads it; a template as the term window saves
// it, read into the term data and run through the TermProcessor chain. Google's stand-in (stubs/Google.Apis.Workspace) keeps users and group members. And
// FenroNex's Office 365 hire as its window hands it on; PowerShell's stand-in keeps the commands.
extern alias term;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation.Runspaces;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Xunit;
using TermProcessor = term::SelvaTor.TermProcessor;
using FenroNexHire = FenroNex.AppCode.NewHire;
using FenroNexHireProcessor = FenroNex.AppCode.HireProcessor;

namespace SelvaTor.Tests
{
    public class CloudTests
    {
        [Fact]
        public void Command_line_Office_365_hire_takes_groups_company_and_GAL_hiding_from_the_template()
        {
            // Two of the three items are filed under "Office365" and one under "Active Directory";
            // the hire reads all three back from the same merged account.
            Template template = new Template(TemplateType.HIRE) { Name = "Cloud" };
            // The groups go in as one comma-separated value, and the hire has to split it into
            // "Sales" and "VPN".
            template.addTemplateItem("UserConfig_Office365Group", "Active Directory", "Sales,VPN");
            template.addTemplateItem("UserConfig_Office365_Company", "Office365", "Corp Ltd");
            // The flag is stored as a bool, not as a string, and must come out as a true
            // HideFromGal.
            template.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Office365", true);
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            HireDataAd hire = new HireDataAd();

            // The account is read through its dictionary view, the same way the command-line hire
            // reads it.
            hire.setOffice365DataFromAccountData((IDictionary<string, object>)account);

            Assert.Equal(new[] { "Sales", "VPN" }, hire.Office365Groups.Cast<string>());
            Assert.Equal("Corp Ltd", hire.UserConfig_Office365_Company);
            Assert.True(hire.UserConfig_Office365_HideFromGal);
        }

        [Fact]
        public void Google_leaver_hands_group_ownership_on_before_leaving_all_groups()
        {
            // This client is built with no credentials and is only read after the run, so the test
            // relies on it seeing what the term chain changed.
            DirectoryService directory = new DirectoryService(new BaseClientService.Initializer());
            directory.Users.Insert(new User { PrimaryEmail = "gowner@gcorp.example" }).Execute();
            // The leaver owns a group, so ownership has to pass on before the leaver is removed,
            // or the group is left with no owner.
            directory.Members.Insert(new Member { Email = "gowner@gcorp.example", Role = "OWNER" }, "team-owned@gcorp.example").Execute();
            Template template = new Template(TemplateType.TERM) { Name = "Google leavers" };
            // Flat name/value pairs; the loop below steps by two, so the array length must stay
            // even.
            object[] items = { "EnvironmentConfig_Google_Domain", "gcorp.example", "EnvironmentConfig_Google_DelegatedAdminEmail", "admin@gcorp.example",
                "EnvironmentConfig_Google_ServiceAccountKeyEncrypted", Crypto.encrypt(TermTests.ServiceAccountKey()),
                "TaskConfigGoogleRemoveFromAllGroups", true, "TaskConfigGoogleGroupOwnershipTo", "boss@gcorp.example" };
            for (int i = 0; i < items.Length; i += 2)
            {
                template.addTemplateItem((string)items[i], "Active Directory", items[i + 1]);
            }
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            NewTermData user = new NewTermData();
            // The AD user and the Google flag are set after the template is read because the
            // template does not carry them.
            user.setTermDataFromTemplate(account);
            user.UserAdData = new AdUser { SAMAccountName = "gowner", PrincipalName = "gowner@corp.example" };
            user.UserConfigGoogle = true;
            NewTermDataExchange2007 exchange2007 = new NewTermDataExchange2007();
            NewTermDataExchange2010 exchange2010 = new NewTermDataExchange2010();

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, exchange2007, exchange2010);

            Member boss = directory.Members.Get("team-owned@gcorp.example", "boss@gcorp.example").Execute();
            Assert.True(boss != null && boss.Role == "OWNER", "the group was left without the new owner");
            Assert.Null(directory.Members.Get("team-owned@gcorp.example", "gowner@gcorp.example").Execute());
        }

        [Fact]
        public void FenroNex_Office_365_user_gets_the_usage_location_and_the_Office_365_default_password_picked_in_the_window()
        {
            // MOSPSFile is static, so it points at an existing temp file only for this hire and is
            // restored in finally.
            string module = IdentConstants.MOSPSFile;
            IdentConstants.MOSPSFile = Path.GetTempFileName();
            // Cleared so that Single below sees only this hire's commands.
            RunspaceFactory.ClearInvoked();
            try
            {
                FenroNexHire hire = new FenroNexHire { SamAccountName = "fnxuk", Office365AccountChecked = true, EnvironmentConfig_Office365_UPN = "corp.example",
                    EnvironmentConfig_Office365_UserID = "admin@corp.example", EnvironmentConfig_Office365_PW = "pw", UserConfig_Office365_AccountSkuId = "",
                    UserConfig_Office365_UsageLocation = IdentConstants.Office365_Usage_Location_UK, Groups = new ArrayList(),
                    DefaultPassword = "AdOnly1!", UserConfig_Office365_DefaultPassword = "Cloud1!" };

                new FenroNexHireProcessor(hire).doHire();
            }
            finally
            {
                File.Delete(IdentConstants.MOSPSFile);
                IdentConstants.MOSPSFile = module;
            }

            string create = RunspaceFactory.Invoked.Single(l => l.Contains("New-MsolUser"));
            Assert.Contains("New-MsolUser -UserPrincipalName fnxuk@corp.example", create);
            // The UK usage location constant goes out as the country code GB.
            Assert.Contains("-UsageLocation GB", create);
            // The window's Office 365 default password, not the AD one.
            Assert.Contains("-Password Cloud1!", create);
        }
    }
}
