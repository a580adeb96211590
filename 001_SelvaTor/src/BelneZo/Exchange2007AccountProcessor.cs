/*
 * Provisions an Exchange 2007 mailbox for an account by running Exchange cmdlets in a local
 * PowerShell runspace that has the Exchange admin snap-in loaded. addAccount passes the account to
 * createExchangeMailbox. That method reads every per-user setting from the account's data first,
 * so a malformed boolean or number throws before any cmdlet runs. It then runs enable-mailbox,
 * then set-mailbox with only the settings that are present, then Add-MailboxPermission if a
 * full-access user is named, each in its own pipeline in the same runspace. After the runspace is
 * disposed, an optional extra SMTP address is written directly to the user's Active Directory
 * entry.
 */
using System;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
    /// <summary>
    /// All input arrives through the IAccount passed to addAccount; the only field is a static
    /// logger shared by all instances.
    /// </summary>
    class Exchange2007AccountProcessor : AbstractAccountProcessor
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(Exchange2007AccountProcessor));

        /// <summary>
        /// createExchangeMailbox catches nothing, so any exception from parsing, from the cmdlets
        /// or from the directory write reaches the caller.
        /// </summary>
        public override void addAccount(IAccount account)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("Added Exchange 2007 mailbox: {0}", account.ToString());
            }
            createExchangeMailbox(account);
        }

        private void createExchangeMailbox(IAccount account)
        {
            // A blank or missing flag still provisions the mailbox; only text that bool.Parse
            // reads as false skips the account. For example null goes on, "False" returns here,
            // and "no" throws FormatException.
            string HasMailbox = account.getAccountData("UserConfig_AD_Has_Exchange_Mailbox") as string;
            if (string.IsNullOrWhiteSpace(HasMailbox) == false && bool.Parse(HasMailbox) == false)
            {
                return;
            }
            string ExchangeVersion = account.getAccountData("UserConfig_Exchange_Version") as string;
            string HiddenFromGAL = account.getAccountData("UserConfig_Exchange_HiddenFromGAL") as string;
            // Blank counts as false, so the flag is true only for text bool.Parse reads as true,
            // such as "True"; other non-blank text throws. The AutoMapping and deliver-to-both
            // flags below follow the same rule.
            bool lhiddenFromGAL = true == (string.IsNullOrWhiteSpace(HiddenFromGAL) == false && bool.Parse(HiddenFromGAL));
            string AutoMapping = account.getAccountData("UserConfig_Exchange_AutoMapping") as string;
            bool lAutoMapping = true == (string.IsNullOrWhiteSpace(AutoMapping) == false && bool.Parse(AutoMapping));
            string GrantFullAccessPermissionTo = account.getAccountData("UserConfig_Exchange_GrantFullAccessPermissionto") as string;
            string GrantSendasPermissionto = account.getAccountData("UserConfig_Exchange_GrantSendasPermissionto") as string;
            string Forwardto = account.getAccountData("UserConfig_Exchange_Forwardto") as string;
            string Delivermessagetobothforwardingaddressandmailbox = account.getAccountData("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox") as string;
            bool lDelivermessagetobothforwardingaddressandmailbox = true == (string.IsNullOrWhiteSpace(Delivermessagetobothforwardingaddressandmailbox) == false && bool.Parse(Delivermessagetobothforwardingaddressandmailbox));
            string CustomAttribute1 = account.getAccountData("UserConfig_Exchange_CustomAttribute1") as string;
            string IssueWarningQuota = account.getAccountData("UserConfig_Exchange_IssueWarningAt") as string;
            // Quotas are whole megabyte counts. Blank becomes 0, which later means the quota is
            // not sent. For example "500" gives 500 and is sent as "500MB", while "1.5" makes
            // int.Parse throw.
            int lIssueWarningQuota = string.IsNullOrWhiteSpace(IssueWarningQuota) ? 0 : int.Parse(IssueWarningQuota);
            string ProhibitSendQuota = account.getAccountData("UserConfig_Exchange_ProhibitSendAt") as string;
            int lProhibitSendQuota = string.IsNullOrWhiteSpace(ProhibitSendQuota) ? 0 : int.Parse(ProhibitSendQuota);
            string ProhibitSendReceiveQuota = account.getAccountData("UserConfig_Exchange_ProhibitSendandReceiveAt") as string;
            int lProhibitSendReceiveQuota = string.IsNullOrWhiteSpace(ProhibitSendReceiveQuota) ? 0 : int.Parse(ProhibitSendReceiveQuota);
            // Passed to set-mailbox unchanged, so it must already be in a form the cmdlet accepts.
            string RetainDeletedItemsFor = account.getAccountData("UserConfig_Exchange_KeepDeletedItemsfor") as string;
            string AdditionalSMTPAddress = account.getAccountData("UserConfig_Exchange_Additional_SMTP") as string;

            // Loading the admin snap-in into this configuration is what lets enable-mailbox,
            // set-mailbox and Add-MailboxPermission resolve in the local runspace.
            System.Management.Automation.Runspaces.RunspaceConfiguration rc = System.Management.Automation.Runspaces.RunspaceConfiguration.Create();
            System.Management.Automation.Runspaces.PSSnapInException exception = null;
            rc.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out exception);
            // The runspace is disposed once the Exchange cmdlets have run.
            System.Management.Automation.Runspaces.Runspace runspace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(rc);
            // The finally disposes the runspace on the error path too, so a cmdlet that throws
            // does not leave it open.
            try
            {
            runspace.Open();
            // The first pipeline holds enable-mailbox alone, so the mailbox exists before the
            // set-mailbox pipeline below addresses it by the same Identity.
            using (System.Management.Automation.Runspaces.Pipeline pipleLineOfCommands = runspace.CreatePipeline())
            {
                // These environment settings are read only once the runspace is open. The database
                // goes to -Database whatever its value, while the two policies are sent only when
                // non-blank.
                string mailboxDatabase = account.getAccountData("EnvironmentConfig_Exchange2007_mailboxdatabase") as string;
                string ManagedFolderPolicy = account.getAccountData("EnvironmentConfig_Exchange2007_ManagedFolderPolicy") as string;
                string ActiveSyncPolicy = account.getAccountData("EnvironmentConfig_Exchange2007_ActiveSyncPolicy") as string;

                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("Trying to run PS to add Exchange 2007 mailbox: {0}, DB: {1}", account.Name, mailboxDatabase);
                }

                System.Management.Automation.Runspaces.Command addExchangeMailbox = new System.Management.Automation.Runspaces.Command("enable-mailbox");
                addExchangeMailbox.Parameters.Add("Identity", account.Name);
                addExchangeMailbox.Parameters.Add("Database", mailboxDatabase);
                if (string.IsNullOrWhiteSpace(ManagedFolderPolicy) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Folder Policy: {1}", account.Name, ManagedFolderPolicy);
                    }
                    addExchangeMailbox.Parameters.Add("ManagedFolderMailboxPolicyAllowed", 1);
                    addExchangeMailbox.Parameters.Add("ManagedFolderMailboxPolicy", ManagedFolderPolicy);
                }
                if (string.IsNullOrWhiteSpace(ActiveSyncPolicy) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, AS Policy: {1}", account.Name, ActiveSyncPolicy);
                    }
                    addExchangeMailbox.Parameters.Add("ActiveSyncMailboxPolicy", ActiveSyncPolicy);
                }
                pipleLineOfCommands.Commands.Add(addExchangeMailbox);

                SelvaTor.AdUtil.invokePipeLine(pipleLineOfCommands);
            }

            // set-mailbox collects every optional setting into one call. A setting that is blank,
            // false or zero adds no parameter, so the call may carry only Identity and still runs.
            using (System.Management.Automation.Runspaces.Pipeline pipleLineOfCommands = runspace.CreatePipeline())
            {
                System.Management.Automation.Runspaces.Command cmdSetMailbox = new System.Management.Automation.Runspaces.Command("set-mailbox");
                cmdSetMailbox.Parameters.Add("Identity", account.Name);

                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Hide from GAL: {1}", account.Name, lhiddenFromGAL);
                }
                // Only true adds the parameter; false sends nothing, unlike the 2010 processor,
                // which always sends 1 or 0.
                if (lhiddenFromGAL)
                {
                    cmdSetMailbox.Parameters.Add("HiddenFromAddressListsEnabled", 1);
                }
                if (string.IsNullOrWhiteSpace(CustomAttribute1) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Custom Attribute: {1}", account.Name, CustomAttribute1);
                    }
                    cmdSetMailbox.Parameters.Add("CustomAttribute1", CustomAttribute1);
                }
                if (string.IsNullOrWhiteSpace(Forwardto) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Forward: {1}", account.Name, Forwardto);
                    }
                    cmdSetMailbox.Parameters.Add("ForwardingAddress", Forwardto);
                    // The deliver-to-both flag is looked at only when a forwarding address is set;
                    // on its own it has no effect.
                    if (lDelivermessagetobothforwardingaddressandmailbox)
                    {
                        cmdSetMailbox.Parameters.Add("DeliverToMailboxAndForward", 1);
                    }
                }
                if (string.IsNullOrWhiteSpace(GrantSendasPermissionto) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Grant SendAs to: {1}", account.Name, GrantSendasPermissionto);
                    }
                    // The field holds the user name that gets send-on-behalf rights.
                    cmdSetMailbox.Parameters.Add("GrantSendOnBehalfTo", GrantSendasPermissionto);
                }
                // The > 0 test skips blank, zero and negative values. For example a warning
                // setting of "2048" is sent as IssueWarningQuota "2048MB"; the two prohibit quotas
                // below follow the same rule.
                if (lIssueWarningQuota > 0)
                {
                    string lQuota = lIssueWarningQuota.ToString() + "MB";
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Warn at: {1}", account.Name, lQuota);
                    }
                    cmdSetMailbox.Parameters.Add("IssueWarningQuota", lQuota);
                }
                if (lProhibitSendQuota > 0)
                {
                    string lQuota = lProhibitSendQuota.ToString() + "MB";
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Prohibit send at: {1}", account.Name, lQuota);
                    }
                    cmdSetMailbox.Parameters.Add("ProhibitSendQuota", lQuota);
                }
                if (lProhibitSendReceiveQuota > 0)
                {
                    string lQuota = lProhibitSendReceiveQuota.ToString() + "MB";
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Prohibit send and receive at: {1}", account.Name, lQuota);
                    }
                    cmdSetMailbox.Parameters.Add("ProhibitSendReceiveQuota", lQuota);
                }
                if (string.IsNullOrWhiteSpace(RetainDeletedItemsFor) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Keep deleted items for: {1}", account.Name, RetainDeletedItemsFor);
                    }
                    cmdSetMailbox.Parameters.Add("RetainDeletedItemsFor", RetainDeletedItemsFor);
                }
                pipleLineOfCommands.Commands.Add(cmdSetMailbox);

                SelvaTor.AdUtil.invokePipeLine(pipleLineOfCommands);

                // Full access is granted in a third pipeline, after set-mailbox, while the
                // runspace is still open.
                if (string.IsNullOrWhiteSpace(GrantFullAccessPermissionTo) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2007 mailbox: {0}, grant full access to: {1}", account.Name, GrantFullAccessPermissionTo);
                    }
                    using (System.Management.Automation.Runspaces.Pipeline pipe2 = runspace.CreatePipeline())
                    {
                        System.Management.Automation.Runspaces.Command cmdGrantFullAccess = new System.Management.Automation.Runspaces.Command("Add-MailboxPermission");
                        cmdGrantFullAccess.Parameters.Add("Identity", account.Name);
                        cmdGrantFullAccess.Parameters.Add("User", GrantFullAccessPermissionTo);
                        cmdGrantFullAccess.Parameters.Add("AccessRights", "fullaccess");

                        // AutoMapping is sent only when true; a false or blank setting leaves the
                        // parameter out rather than sending false.
                        if (lAutoMapping)
                        {
                            cmdGrantFullAccess.Parameters.Add("AutoMapping", lAutoMapping? true:  false);
                        }
                        pipe2.Commands.Add(cmdGrantFullAccess);

                        SelvaTor.AdUtil.invokePipeLine(pipe2);
                    }
                }
            }
            
            }
            finally
            {
                runspace.Dispose();
            }
            // The extra address is written through System.DirectoryServices, not PowerShell, so
            // this step runs after the runspace has been disposed.
            AdditionalSMTPAddress = account.getAccountData("UserConfig_Exchange_Additional_SMTP") as string;
            if (string.IsNullOrWhiteSpace(AdditionalSMTPAddress) ==false)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("Add Exchange 2007 mailbox: {0}, Additional SMTP: {1}", account.Name, AdditionalSMTPAddress);
                }
                // The DN is looked up by sAMAccountName with a null domain config. If no DN comes
                // back, an error is logged and the method returns normally, leaving the mailbox
                // without the extra address.
                string DN = SelvaTor.AdUtil.getUserDNFromSamAccountName(account.Name, null);
                if (DN != null)
                {
                    using (System.DirectoryServices.DirectoryEntry user = new System.DirectoryServices.DirectoryEntry(DN))
                    {
                        // The lowercase smtp: prefix marks a secondary proxy address. Add appends
                        // to the multi-valued attribute, and nothing is stored until
                        // CommitChanges.
                        user.Properties["proxyAddresses"].Add("smtp:" + AdditionalSMTPAddress);
                        user.CommitChanges();
                    }
                }
                else
                {
                    logger.Error("Unable to find SamAccountname in Active Directory. Additional SMTP address will not be added");
                }
            }
        }
    }
}
