/*
 * Enables an account for Lync through remote PowerShell on the configured front-end server, then
 * grants it each configured per-user policy. The factory returns a new LyncAccountProcessor on
 * each call, under the fixed name "Lync" and uid 2. createLyncuser returns at once unless the
 * has-Lync flag parses as true. Otherwise it builds Enable-CsUser from the registrar pool and SIP
 * settings, opens the runspace and runs that command, then runs one Grant-Cs cmdlet per non-blank
 * policy, each in its own pipeline. Every cmdlet addresses the user by account.Name.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using ZNLogManager;

namespace BelneZo
{
    public class LyncAccountProcessorFactory : SelvaTor.AccountProcessorFactory
    {
        public SelvaTor.AbstractAccountProcessor newAccountProcessor()
        {
            return new LyncAccountProcessor();
        }

        public string getProcessorName()
        {
            return "Lync";
        }

        public string getProcessorDescription()
        {
            return "Lync";
        }
        public int getProcessorUid()
        {
            return 2;
        }
        public string getProcessorShortName()
        {
            return "Lync";
        }
    }

    class LyncAccountProcessor : SelvaTor.AbstractAccountProcessor
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(LyncAccountProcessor));

        /// <summary>
        /// Nothing here catches, so any exception from createLyncuser reaches the caller.
        /// </summary>
        public override void addAccount(SelvaTor.IAccount account)
        {
            createLyncuser(account);
        }

        private void createLyncuser(SelvaTor.IAccount account)
        {
            // The flag must read as a boolean, "True" or "False" in any case. Null or other text
            // makes bool.Parse throw, so an account without this entry fails here instead of being
            // skipped.
            string hasLync = account.getAccountData("UserConfig_Has_Lync") as string;
            if (bool.Parse(hasLync) == false)
            {
                return;
            }
            string LyncServer = account.getAccountData("EnvironmentConfig_Lync2010_FEserver") as string;
            string ConferencingPolicy = account.getAccountData("EnvironmentConfig_Lync2010_ConferencingPolicy") as string;
            string ExternalAccessPolicy = account.getAccountData("EnvironmentConfig_Lync2010_ExternalAccessPolicy") as string;
            string PeertoPeerAV = account.getAccountData("EnvironmentConfig_Lync2010_PeertoPeerAV") as string;
            string RegistrarPool = account.getAccountData("EnvironmentConfig_Lync2010_RegistrarPool") as string;
            string SipDomain = account.getAccountData("EnvironmentConfig_Lync2010_SipDomain") as string;
            string ArchivingPolicy = account.getAccountData("EnvironmentConfig_Lync2010_ArchivingPolicy") as string;
            string SipAddressType = account.getAccountData("EnvironmentConfig_Lync2010_SipAddressType") as string;
            string ClientversionPolicy = account.getAccountData("UserConfig_Lync2010_Clientversionpolicy") as string;
            string PINPolicy = account.getAccountData("UserConfig_Lync2010_PINPolicy") as string;
            string LocationPolicy = account.getAccountData("UserConfig_Lync2010_LocationPolicy") as string;
            string ClientPolicy = account.getAccountData("UserConfig_Lync2010_ClientPolicy") as string;

            // With no explicit credential and NegotiateWithImplicitCredential, the connection
            // authenticates as the Windows identity the process runs under.
            PSCredential runasuser = null;

            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri(@"https://" + LyncServer + @"/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell",
            runasuser);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;
            using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
            {

            Command cmdEnableCSUser = new Command("Enable-CSUser");
            cmdEnableCSUser.Parameters.Add("Identity", account.Name);
            cmdEnableCSUser.Parameters.Add("registrarpool", RegistrarPool);
            // The comparisons are exact and case-sensitive. FirstLastName and SamAccountName also
            // send SipDomain, while EmailAddress and UserPrincipalName send no domain. Any other
            // value, null included, sends no SipAddressType.
            if (SipAddressType == "FirstLastName")
            {
                cmdEnableCSUser.Parameters.Add("SipAddressType", "FirstLastName");
                cmdEnableCSUser.Parameters.Add("SipDomain", SipDomain);
            }
            if (SipAddressType == "EmailAddress")
            {
                cmdEnableCSUser.Parameters.Add("SipAddressType", "emailaddress");
            }
            if (SipAddressType == "UserPrincipalName")
            {
                cmdEnableCSUser.Parameters.Add("SipAddressType", "UserPrincipalName");
            }
            if (SipAddressType == "SamAccountName")
            {
                cmdEnableCSUser.Parameters.Add("SipAddressType", "SamAccountName");
                cmdEnableCSUser.Parameters.Add("SipDomain", SipDomain);
            }
            // Only the exact text "False" disables audio and video; "false", blank or null sends
            // nothing.
            if(PeertoPeerAV == "False")
            {
                cmdEnableCSUser.Parameters.Add("AudioVideoDisabled", 1);
            }
            // The runspace opens only after the command is built and is disposed when this
            // method ends.
            runspace.Open();
            // Enable-CsUser runs before any grant, so every grant targets the user it has just
            // enabled.
            using (Pipeline pipe2 = runspace.CreatePipeline())
            {
                pipe2.Commands.Add(cmdEnableCSUser);

                SelvaTor.AdUtil.invokePipeLine(pipe2);
            }

            // Each grant command is built with both parameters up front but runs only when its
            // policy name is set. This check uses IsNullOrEmpty, so a whitespace-only conferencing
            // policy is still sent; the later checks use IsNullOrWhiteSpace.
            Command cmdGrantConferencingpolicy = new Command("Grant-csConferencingpolicy");
            
            cmdGrantConferencingpolicy.Parameters.Add("Identity", account.Name);
            cmdGrantConferencingpolicy.Parameters.Add("policyname", ConferencingPolicy);
            if (!String.IsNullOrEmpty(ConferencingPolicy))
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantConferencingpolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }

            // Grants run one after another on the same runspace. If one throws, the rest are
            // skipped and the using block disposes the runspace.
            Command cmdGrantExternalAccessPolicy = new Command("Grant-CSExternalAccessPolicy");
            cmdGrantExternalAccessPolicy.Parameters.Add("Identity", account.Name);
            cmdGrantExternalAccessPolicy.Parameters.Add("PolicyName", ExternalAccessPolicy);
            if (string.IsNullOrWhiteSpace(ExternalAccessPolicy) == false)
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantExternalAccessPolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }

            Command cmdGrantArchivingPolicy = new Command("Grant-CsArchivingPolicy");
            cmdGrantArchivingPolicy.Parameters.Add("Identity", account.Name);
            cmdGrantArchivingPolicy.Parameters.Add("PolicyName", ArchivingPolicy);
            if (string.IsNullOrWhiteSpace(ArchivingPolicy) == false)
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantArchivingPolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }

            // From here on the policy names come from user config entries; the conferencing,
            // external access and archiving policies come from environment config.
            Command cmdGrantClientversionpolicy = new Command("Grant-CsClientVersionPolicy");
            cmdGrantClientversionpolicy.Parameters.Add("Identity", account.Name);
            cmdGrantClientversionpolicy.Parameters.Add("PolicyName", ClientversionPolicy);
            if (string.IsNullOrWhiteSpace(ClientversionPolicy) == false)
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantClientversionpolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }

            Command cmdGrantPINpolicy = new Command("Grant-CsPinPolicy");
            cmdGrantPINpolicy.Parameters.Add("Identity", account.Name);
            cmdGrantPINpolicy.Parameters.Add("PolicyName", PINPolicy);
            if (string.IsNullOrWhiteSpace(PINPolicy) == false)
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantPINpolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }

            Command cmdGrantLocationpolicy = new Command("Grant-CsLocationPolicy");
            cmdGrantLocationpolicy.Parameters.Add("Identity", account.Name);
            cmdGrantLocationpolicy.Parameters.Add("PolicyName", LocationPolicy);
            if (string.IsNullOrWhiteSpace(LocationPolicy) == false)
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantLocationpolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }

            // The client policy is the last grant; the runspace is disposed when execution leaves
            // the enclosing using block.
            Command cmdGrantClientpolicy = new Command("Grant-CsClientPolicy");
            cmdGrantClientpolicy.Parameters.Add("Identity", account.Name);
            cmdGrantClientpolicy.Parameters.Add("PolicyName", ClientPolicy);
            if (string.IsNullOrWhiteSpace(ClientPolicy) == false)
            {
                using (Pipeline pipe2 = runspace.CreatePipeline())
                {
                    pipe2.Commands.Add(cmdGrantClientpolicy);

                    SelvaTor.AdUtil.invokePipeLine(pipe2);
                }
            }
            }
        }
    }
}
