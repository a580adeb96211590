// Active Directory hire data as the command line builds it from a template the hire window saved.
using System.Collections.Generic;
using Xunit;

namespace SelvaTor.Tests
{
    public class AdHireDataTests
    {
        [Fact]
        public void Command_line_hire_hands_the_saved_country_on_as_the_two_letter_code()
        {
            // The window saves the country combo's text, a CountryList name.
            Template template = new Template(TemplateType.HIRE) { Name = "Berlin" };
            template.addTemplateItem("UserConfig_AD_Country", "Active Directory", "GERMANY");
            IAccount account = new Account();
            Util.mergeTemplateData(template, ref account);

            HireDataAd hire = new HireDataAd();
            hire.setAdDataFromAccountData((IDictionary<string, object>)account);

            // HireProcessorAd.setAddressInfo looks c up with CountryList.getCountryByTwoDigitCode.
            Assert.Equal("DE", hire.getAdPropertyAsString(AdUserProperty.c));
        }

        [Fact]
        public void Data_sync_gives_a_country_named_inside_a_language_name_its_own_code()
        {
            ZNUser user = new ZNUser();
            user.attributes.Add(new ActiveDirectoryAttribute { LDAP = "co", value = "Serbia" });
            user.TranslateCountryCode();

            Assert.Equal("RS", user.attributes.Find(a => a.LDAP == "c").value);
        }
    }
}
