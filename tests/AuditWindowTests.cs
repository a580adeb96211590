// The older programs' windows (FenroNex, ZTerm) hand what they collect to code that needs no WPF:
// these run that code with the values as the window collects or saves them.
using System;
using System.IO;
using System.Linq;
using System.Management.Automation.Runspaces;
using FenroNex.AppCode;
using Xunit;

namespace SelvaTor.Tests
{
    public class AuditWindowTests
    {
        [Fact]
        public void Office_365_user_gets_the_Office_365_default_password()
        {
            string module = Path.GetTempFileName();
            string saved = IdentConstants.MOSPSFile;
            IdentConstants.MOSPSFile = module;
            RunspaceFactory.ClearInvoked();
            NewHire hire = new NewHire { SamAccountName = "fnxpw", DisplayName = "Pat Word", Office365AccountChecked = true, DefaultPassword = "AdOnly1!",
                UserConfig_Office365_DefaultPassword = "Cloud1!", EnvironmentConfig_Office365_UserID = "admin@corp.example", EnvironmentConfig_Office365_PW = "pw",
                EnvironmentConfig_Office365_UPN = "corp.example", UserConfig_Office365_AccountSkuId = "" };
            try { new HireProcessor(hire).doHire(); }
            catch (Exception) { }
            finally { IdentConstants.MOSPSFile = saved; File.Delete(module); }

            string create = RunspaceFactory.Invoked.Single(c => c.Contains("New-MsolUser"));
            Assert.Contains("-Password Cloud1!", create);
        }
    }
}
