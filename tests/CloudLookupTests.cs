// Google Workspace lookups and Salesforce lookups against what the processors expect, through the
// first commit's code. Google's stand-in (stubs/Google.Apis.Workspace) keeps what the calls send.
extern alias term;

using System.Collections.Generic;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Xunit;
using TermProcessor = term::SelvaTor.TermProcessor;

namespace SelvaTor.Tests
{
    public class CloudLookupTests
    {
        [Fact]
        public void Google_leaver_is_found_by_the_term_windows_format_and_the_domain_box()
        {
            // The term window's format lookup gives the part before the domain; %CurrentDate% is
            // the one macro that needs no directory entry of the leaver.
            string address = AdUtil.generateCurrentDateString() + "@gformat.example";
            DirectoryService directory = new DirectoryService(new BaseClientService.Initializer());
            directory.Users.Insert(new User { PrimaryEmail = address }).Execute();
            Template template = new Template(TemplateType.TERM) { Name = "Google format" };
            object[] items = { "EnvironmentConfig_Google_Domain", "gformat.example", "EnvironmentConfig_Google_DelegatedAdminEmail", "admin@gformat.example",
                "EnvironmentConfig_Google_ServiceAccountKeyEncrypted", Crypto.encrypt(TermTests.ServiceAccountKey()),
                "EnvironmentConfig_Google_PrimaryEmailFormat", "%CurrentDate%", "TaskConfigGoogleSuspendUser", true };
            for (int i = 0; i < items.Length; i += 2)
            {
                template.addTemplateItem((string)items[i], "Active Directory", items[i + 1]);
            }
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            NewTermData user = new NewTermData();
            user.setTermDataFromTemplate(account);
            user.UserAdData = new AdUser { SAMAccountName = "gformat", PrincipalName = "gformat@corp.example" };
            user.UserConfigGoogle = true;

            new TermProcessor().processTermOprations(new List<NewTermData> { user }, new NewTermDataExchange2007(), new NewTermDataExchange2010());

            Assert.True(directory.Users.Get(address).Execute().Suspended == true, "the leaver's Google account was not suspended");
        }
    }
}
