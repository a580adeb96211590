/*
 * Runs Exchange Online commands through one PowerShell session that is shared across calls. The
 * first call to getExchangeOnlinePowerShell checks the stored admin consent, opens a runspace with
 * the ExchangeOnlineManagement module, and connects using a certificate from an embedded resource
 * and the password from GetPassword. That session is kept in a static field and handed to every
 * later caller. Each mailbox method clears the session's commands and error stream, runs one
 * Set-Mailbox call, logs any error records, and logs and rethrows exceptions.
 */
using System;
using System.Management.Automation;
using System.Security;
using System.Collections.Generic;
using System.Management.Automation.Runspaces;
using SelvaTor.AppCode.OAuth;
using System.Security.Cryptography.X509Certificates;

namespace SelvaTor.ExchangeOnline
{
    public class EXOConnector
    {

        /// <summary>
        /// Holds the connected session once it exists; while set, getExchangeOnlinePowerShell
        /// returns it without reconnecting, whatever organization is passed.
        /// </summary>
        private static PowerShell singleConnectedPS = null;

        /// <summary>
        /// Lists available modules with that name in a short-lived PowerShell instance; any result
        /// at all counts as installed.
        /// </summary>
        public static bool checkExchangeOnlineModule()
        {
            bool bMV1Installed = false;
            using (PowerShell powerShellInstance = PowerShell.Create())
            {
                string moduleExchangeOnlineV1 = "ExchangeOnlineManagement";
                powerShellInstance.AddScript("Get-Module -ListAvailable -Name " + moduleExchangeOnlineV1);
                bMV1Installed = powerShellInstance.Invoke().Count > 0;
            }

            return bMV1Installed;
        }

        /// <summary>
        /// Reads the PFX bytes from the embedded resource and imports them into a new certificate,
        /// unlocked with GetPassword, using the default key set.
        /// </summary>
        private static X509Certificate2 loadCertificate()
        {
            var certContent  = EmbededResourceLoader.loadResourceAsBytes("SelvaTor.Resources.mycert.pfx");
            var cert = new X509Certificate2();
            cert.Import(certContent, GetPassword(), X509KeyStorageFlags.DefaultKeySet);

            return cert;
        }
        public static PowerShell getExchangeOnlinePowerShell(string organization)
        {
            if (singleConnectedPS != null)
                return singleConnectedPS;

            // Admin consent must be confirmed before we can login
            if (PersistSetting.getInstance().CommonSettings.OauthIdentity == null || !PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
            {
                throw new Exception("Please click on \"Admin Consent\" to get admin approval for AZure AD");
            }

            InitialSessionState iss1 = InitialSessionState.CreateDefault();
            iss1.ImportPSModule(new[] { "ExchangeOnlineManagement" });
            // Makes Open throw if the module can't be loaded, so the connect step never runs in a
            // session without its cmdlets.
            iss1.ThrowOnRunspaceOpenError = true;

            Runspace runspace1 = RunspaceFactory.CreateRunspace(iss1);
            runspace1.Open();

            PowerShell ps = PowerShell.Create();
            ps.Runspace = runspace1;
            var cert = loadCertificate();
            ps.AddCommand("Connect-ExchangeOnline");
            // Certificate sign-in: the certificate, its password (fetched a second time from
            // GetPassword) and the app ID from OAuthHelper.clientId.
            ps.AddParameters(new Dictionary<string, object>
            {
                { "Organization", organization },
                { "Certificate", cert },
                { "CertificatePassword", GetPassword() },
                // Azure AD App ID
                { "AppID", OAuthHelper.clientId}
            });
            ps.Invoke();
            // Hands the cached session over with an empty pipeline, ready for the first caller's
            // command.
            ps.Commands.Clear();

            singleConnectedPS = ps;
            return singleConnectedPS;
        }

        /// <summary>
        /// Converts a regular mailbox to be a shared one
        /// </summary>
        /// <param name="upn"></param>
        /// <exception cref="Exception"></exception>
        public static void convertToSharedMailbox(string organization, string upn)
        {
            LoggerSimple.LogInfo("Convert user mailbox to be shared: " + upn);
            var ps = EXOConnector.getExchangeOnlinePowerShell(organization);
            try
            {
                LoggerSimple.LogInfo("Running Set-Mailbox -Identity " + upn + " -type shared");
                // The shared session still holds the last call's commands; a new command added to
                // them would run piped after them, so each call starts from an empty pipeline.
                ps.Commands.Clear();
                // Drops error records from earlier calls, so the loop below logs only this call's
                // errors.
                ps.Streams.Error.Clear();
                ps.AddCommand("Set-Mailbox");
                ps.AddParameters(new Dictionary<string, object>
                {
                    { "Identity", upn },
                    { "Type", "Shared" } // Convert mailbox to be shared one
                });
                ps.Invoke();
                // Non-terminating errors don't throw; they are only logged, and the method returns
                // normally.
                if (ps.HadErrors)
                    foreach (var error in ps.Streams.Error)
                        LoggerSimple.LogError(upn, "Failed to convert mailbox: " + error.ToString());
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(upn, "Failed to convert mailbox", e);
                // Exceptions from getting the session or from Set-Mailbox are logged against the
                // UPN and passed on to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Set Custom Attributes of mailbox
        /// </summary>
        /// <param name="upn"></param>
        /// <exception cref="Exception"></exception>
        public static void setMailboxCustomAttributes(string organization, string upn, string[] customAttributes)
        {
            LoggerSimple.LogInfo("Convert user mailbox to be shared: " + upn);
            var ps = EXOConnector.getExchangeOnlinePowerShell(organization);
            try
            {
                LoggerSimple.LogInfo("Running Set-Mailbox -Identity " + upn + " -type shared");
                ps.Commands.Clear();
                ps.Streams.Error.Clear();
                ps.AddCommand("Set-Mailbox");
                ps.AddParameter("Identity", upn);
                // customAttributes is read at indexes 0 to 14, so it needs at least 15 entries;
                // entry i-1 becomes CustomAttributei, so customAttributes[0] sets
                // CustomAttribute1.
                for (int i = 1; i <= 15; i++)
                {
                    // Null, empty or whitespace entries are skipped, so those attributes are not
                    // passed and Set-Mailbox leaves them unchanged.
                    if (!string.IsNullOrWhiteSpace(customAttributes[i - 1]))
                    {
                        ps.AddParameter("CustomAttribute" + i, customAttributes[i - 1]);
                    }
                }
                // If every entry is blank, Set-Mailbox runs with Identity alone.
                ps.Invoke();
                if (ps.HadErrors)
                    foreach (var error in ps.Streams.Error)
                        LoggerSimple.LogError(upn, "Error while adding custom attributes: " + error.ToString());
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(upn, "Failed to add custom attribute", e);
                throw e;
            }
        }

        /// <summary>
        /// Passes the stored protected string through Crypto.decrypt and copies each character into
        /// a new SecureString.
        /// </summary>
        private static SecureString GetPassword()
        {
            var unprotected = "<certificate-password>";
            SecureString password = new SecureString();
            foreach (char c in Crypto.decrypt(unprotected).ToCharArray())
                password.AppendChar(c);
            return password;
        }
    }
}
