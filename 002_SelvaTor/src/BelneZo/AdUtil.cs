/*
 * Opens a remote PowerShell runspace to an Exchange server over WS-Management, runs pipelines on
 * it with debug logging of their commands, and reports which domain controller a domain context
 * binds to. openExchangeRunspace builds optional credentials from the config and returns null
 * after logging any exception, so callers must check for null before creating pipelines.
 * invokePipeLine runs a pipeline and returns whatever Invoke produced, logging a Failed state
 * instead of throwing.
 */
using System;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
    public class AdUtil
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AdUtil));

        /// <summary>
        /// Openes Powershell runsapce to Exchnage Server and returns Runspace object.
        /// </summary>
        /// <param name="adExchangeConfig">Exchange configuration.</param>
        public static Runspace openExchangeRunspace(AdExchangeConfig adExchangeConfig)
        {
            try
            {
                logger.DebugFormat("Discovery to open PS runspace using server: {0}", 
                    adExchangeConfig.ServerName);

                // Stays null when no admin user name is configured, so the connection info gets no
                // explicit credential.
                PSCredential psCreds = null;
                if (!string.IsNullOrWhiteSpace(adExchangeConfig.ExchangeAdminUserName))
                {
                    SecureString secStringPassword = new SecureString();
                    string password = Crypto.decrypt(adExchangeConfig.ExchangeAdminUserPassword);
                    // A null decryption result leaves the secure password empty while the user
                    // name is still used.
                    if (password != null)
                    {
			            // SecureString only accepts characters appended one at a time, so the
			            // plain text is copied in character by character.
			            foreach (char c in password.ToCharArray())
                        {
			                secStringPassword.AppendChar(c);
			            }
                    }
                    psCreds = new PSCredential(adExchangeConfig.ExchangeAdminUserName, secStringPassword);
                }

	            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(
                    new Uri("http://" + adExchangeConfig.ServerName + "/PowerShell"), 
                        "http://schemas.microsoft.com/powershell/Microsoft.Exchange", psCreds);

                // Kerberos is set explicitly, so the server name must be one Kerberos can resolve
                // for the connection to authenticate.
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
	            // Open connects synchronously, so connection and authentication failures land in
	            // the catch below.
	            runspace.Open();
                return runspace;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the null return is the caller's only
                // failure signal.
                logger.ErrorFormat("Failed open PS runspace. Server: {0}. Error: {1}", adExchangeConfig.ServerName, ex.Message);
                return null;
            }
        }

        public static Collection<PSObject> invokePipeLine(Pipeline pipeLine)
        {
            // The command listing is only built at DEBUG level, so other levels skip enumerating
            // commands and parameters.
            if (logger.getLogLevel() == LogLevel.DEBUG)
            {
                logger.Debug("Trying to invoke PowerShell commands");
                foreach (Command command in pipeLine.Commands)
                {
                    logger.Debug("Command: " + command.CommandText);
                    foreach (CommandParameter parameter in command.Parameters)
                    {
                        // Parameters with no value, such as switches, are logged by name alone.
                        logger.Debug("Parameter: " + parameter.Name + (parameter.Value != null ? "=" + parameter.Value : ""));
                    }
                }
            }

            Collection<PSObject> psObjects = pipeLine.Invoke();
            logger.Debug("PS returned state: " + pipeLine.PipelineStateInfo.State.ToString());

            // A failed pipeline is logged but not thrown, so the caller still receives the
            // collection from Invoke.
            if (pipeLine.PipelineStateInfo.State == PipelineState.Failed)
            {
                string message = "PowerShell command invoke failed.";
                // The error reader is drained with ReadToEnd and appended directly after the
                // message with no separator.
                if (pipeLine.Error != null)
                    message += pipeLine.Error.ReadToEnd().ToString();
                logger.Error(message);
	        }

            return psObjects;
        }

        public static String GetCurrentConnectedDC()
        {
            // Binds to the current domain; ConnectedServer names the domain controller this
            // context reached.
            PrincipalContext pricipalContext = new PrincipalContext(ContextType.Domain);
            String dc = pricipalContext.ConnectedServer;

            return dc;
        }
    }
}
