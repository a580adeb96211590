/*
 * Opens remote PowerShell sessions to an Exchange server over WSMan with Kerberos authentication,
 * runs PowerShell pipelines with logging, and reports which domain controller the current domain
 * context binds to. A runspace opened by openExchangeRunspace can supply the Pipeline that
 * invokePipeLine runs. Failures are logged: opening a runspace reports them by returning null, and
 * a failed pipeline state still returns whatever output came back. All members are static and
 * share one logger.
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
        /// <summary>
        /// Shared by all static methods of the class.
        /// </summary>
        private static ILogger logger = LoggerManager.getLogger(typeof(AdUtil));

        /// <summary>
        /// Returns an opened runspace, or null after logging the exception message if any step
        /// fails, so callers must check for null. The caller owns the returned runspace and its
        /// remote session.
        /// </summary>
        public static Runspace openExchangeRunspace(AdExchangeConfig adExchangeConfig)
        {
            try
            {
                logger.DebugFormat("Discovery to open PS runspace using server: {0}", adExchangeConfig.ServerName);

                PSCredential credential = null;

                // A credential is built only when an admin user name is configured; otherwise it
                // stays null and no explicit credential is passed to the connection.
                if (!string.IsNullOrWhiteSpace(adExchangeConfig.ExchangeAdminUserName))
                {
                    SecureString securePassword = new SecureString();
                    // The stored password is encrypted; if decryption yields null, the
                    // SecureString stays empty and the credential carries an empty password.
                    String decryptedPassword = Crypto.decrypt(adExchangeConfig.ExchangeAdminUserPassword);
                    if (decryptedPassword != null)
                    {
                        foreach (char c in decryptedPassword.ToCharArray())
                        {
                            securePassword.AppendChar(c);
                        }
                    }

                    credential = new PSCredential(adExchangeConfig.ExchangeAdminUserName, securePassword);
                }

                WSManConnectionInfo connectionInfo
                    = new WSManConnectionInfo(new Uri("http://" + adExchangeConfig.ServerName + "/PowerShell"),
                                              "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                                              credential);

                connectionInfo.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;

                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                // Open is synchronous, so connection and authentication errors surface here and go
                // to the catch block.
                runspace.Open();

                return runspace;
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Failed open PS runspace. Server: {0}. Error: {1}", adExchangeConfig.ServerName, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Invokes the pipeline synchronously and returns its output. A Failed state after Invoke
        /// is only logged, and the collection is still returned.
        /// </summary>
        public static Collection<PSObject> invokePipeLine(Pipeline pipeLine)
        {
            // The command listing is built only at DEBUG level, so other levels skip the loops.
            if (logger.getLogLevel() == LogLevel.DEBUG)
            {
                logger.Debug("Trying to invoke PowerShell commands");

                foreach (Command command in pipeLine.Commands)
                {
                    logger.Debug("Command: " + command.CommandText);
                    foreach (CommandParameter commandParameter in command.Parameters)
                    {
                        // The value is appended only when non-null, so a parameter given without a
                        // value logs as its bare name, while one with a value logs as
                        // "Name=value".
                        logger.Debug("Parameter: " + commandParameter.Name + (commandParameter.Value != null ? ("=" + commandParameter.Value) : ""));
                    }
                }
            }

            Collection<PSObject> resultObjects = pipeLine.Invoke();
            logger.Debug("PS returned state: " + pipeLine.PipelineStateInfo.State.ToString());

            if (pipeLine.PipelineStateInfo.State == PipelineState.Failed)
            {
                string errMessage = "PowerShell command invoke failed.";
                if (pipeLine.Error != null)
                {
                    // ReadToEnd drains the pipeline's error reader, and its text is appended
                    // directly after the message with no separator.
                    errMessage += pipeLine.Error.ReadToEnd();
                }
                logger.Error(errMessage);
            }

            return resultObjects;
        }

        /// <summary>
        /// Binds a PrincipalContext to the current domain and returns the name of the server that
        /// context connected to.
        /// </summary>
        public static string GetCurrentConnectedDC()
        {
            PrincipalContext ctx = new PrincipalContext(ContextType.Domain);
            string connectedServer = ctx.ConnectedServer;
            return connectedServer;
        }
    }
}
