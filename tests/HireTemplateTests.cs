// Values the hire window saves into a template, followed to the processors that read them back
// (the command-line hire merges the template into the account data and fills HireDataAd from it).
extern alias hire;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation.Runspaces;
using Xunit;
using HireProcessor = hire::SelvaTor.HireProcessor;

namespace SelvaTor.Tests
{
    public class HireTemplateTests
    {
        [Fact]
        public void Command_line_hire_takes_the_lync_telephony_and_custom_sip_address_the_window_saved()
        {
            // The keys and values as saveLyncTempalteData and saveExchangeUmAttributes write them.
            Template template = new Template(TemplateType.HIRE) { Name = "Voice" };
            template.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", "fe01.corp.example");
            template.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", "pool01.corp.example");
            template.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", IdentConstants.Lync_SIP_Address_type_Custom);
            template.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", IdentConstants.Lync_Telephony_PC_To_PC_only);
            template.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", "sip:hire.tel@voice.example");
            template.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", "UM Policy");
            template.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", "+15550100");
            IAccount account = new Account();
            // The template items are copied into the account under their template keys. This is
            // the data the command-line hire works from.
            Util.mergeTemplateData(template, ref account);

            HireData hire = new HireData { AdHireData = new HireDataAd(), LyncAccountChecked = true };
            // These setters read the same keys the window wrote. A template key spelled
            // differently would not reach HireDataAd.
            hire.AdHireData.setLyncDataFromAccountData((IDictionary<string, object>)account);
            hire.AdHireData.setExchangeDataFromAccountData((IDictionary<string, object>)account);
            hire.AdHireData.setAdProperty(AdUserProperty.mail, "hire.tel@corp.example");
            hire.AdHireData.DomainConfig = new AdDomainConfig { DomainController = "dc01.corp.example" };
            new HireProcessor(hire, new NotificationMessageStore()).doHire(null, null, false);

            // Both the mail address and the custom SIP address contain "hire.tel@". Filtering on
            // it drops pipelines left by other tests.
            string[] sent = RunspaceFactory.Invoked.Where(l => l.Contains("hire.tel@")).ToArray();
            // With the custom SIP type, the SIP address saved in the template is passed as is.
            Assert.Contains(sent, l => l.Contains("Enable-CSUser") && l.Contains("-SipAddress sip:hire.tel@voice.example"));
            // The PC-to-PC-only telephony choice is applied by a separate Set-CSUser on the mail
            // identity.
            Assert.Contains(sent, l => l.Contains("Set-CSUser -Identity hire.tel@corp.example") && l.Contains("-AudioVideoDisabled"));
            // The UM pilot number is checked on the hire data only, not in any command.
            Assert.Equal("+15550100", hire.AdHireData.ExchangeUM_PilotNumber);
        }
    }
}
