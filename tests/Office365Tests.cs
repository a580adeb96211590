// Office 365 (MSOnline / Exchange Online) paths: a template as the hire window saves it, read the way the
// command-line hire reads it.
using System.Collections.Generic;
using Xunit;

namespace SelvaTor.Tests
{
    public class Office365Tests
    {
        [Fact]
        public void Command_line_Office_365_hire_keeps_the_service_plans_the_template_disables()
        {
            Template template = new Template(TemplateType.HIRE) { Name = "Cloud plans" };
            template.addTemplateItem("Office365_LicenseMode_License", "Office365", "ENTERPRISEPACK");
            template.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", "YAMMER_ENTERPRISE@@ENTERPRISEPACK");
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);
            HireDataAd hire = new HireDataAd();

            hire.setOffice365DataFromAccountData((IDictionary<string, object>)account);

            Assert.Equal("YAMMER_ENTERPRISE@@ENTERPRISEPACK", hire.UserConfig_Office365_LicenseMode_AccountServiePaln);
        }
    }
}
