/*
 * Provisions Exchange 2010 mailboxes through a runspace that AdUtil.openExchangeRunspace builds
 * from the Exchange config stored on the account, and exposes the processor through a factory with
 * a fixed name and uid 8. createExchangeMailbox checks that config first and reads all settings.
 * It then runs Enable-Mailbox, an optional archive Set-Mailbox, the main Set-Mailbox and an
 * optional Add-MailboxPermission, in that order, each in its own pipeline in one runspace. Once
 * the runspace is disposed, an optional extra SMTP address is added to the user's Active Directory
 * entry, located with the account's domain config. Removal goes through deleteExchangeMailbox.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation.Runspaces;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
    /// <summary>
    /// Every newAccountProcessor call returns a new processor; the other methods return constants
    /// that describe it.
    /// </summary>
    public class Exchange2010AccountProcessorFacotry : AccountProcessorFactory
    {
        public AbstractAccountProcessor newAccountProcessor()
        {
            return new Exchange2010AccountProcessor();
        }

        public string getProcessorName()
        {
            return "Exchange 2010";
        }

        public string getProcessorDescription()
        {
            return "Exchange 2010 account processor";
        }
        /// <summary>
        /// Fixed uid 8; the Lync factory in this document uses 2.
        /// </summary>
        public int getProcessorUid()
        {
            return 8;
        }
        public string getProcessorShortName()
        {
            return "Exchange2010";
        }
    }

    partial class Exchange2010AccountProcessor : AbstractAccountProcessor
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(Exchange2010AccountProcessor));

        /// <summary>
        /// Nothing here catches, so exceptions from createExchangeMailbox, including the
        /// missing-config one, reach the caller.
        /// </summary>
        public override void addAccount(IAccount account)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Forward: {1}", account.Name, account.ToString());
            }
            createExchangeMailbox(account);
        }

        /// <summary>
        /// Removal does no logging or checks of its own here and hands the account straight to
        /// deleteExchangeMailbox.
        /// </summary>
        public override void removeAccount(IAccount account)
        {
            deleteExchangeMailbox(account);
        }

        /// <summary>
        /// Unlike the 2007 processor, no has-mailbox flag is consulted: every account passed to
        /// addAccount gets Enable-Mailbox.
        /// </summary>
        private void createExchangeMailbox(IAccount account)
        {
            // A missing config or a blank server name is reported as ERROR and then thrown, so no
            // runspace is opened without a server. A stored value of another type makes the cast
            // throw InvalidCastException instead.
            SelvaTor.AdExchangeConfig exchangeConfig = (SelvaTor.AdExchangeConfig)account.getAccountData(SelvaTor.IdentConstants.ExchangeEnv);
            if (exchangeConfig == null || string.IsNullOrWhiteSpace(exchangeConfig.ServerName))
            {
                reportStatus(ProceccorStatusEnum.ERROR, "Missing Exchange server config data while creating Exchange mailbox: " + account.Name);
                throw new Exception("Missing Exchange server config data while creating Exchange mailbox: " + account.Name);
            }

            // The domain config may be null here; it is used only to find the user's DN for the
            // extra SMTP address.
            SelvaTor.AdDomainConfig adConfig = (SelvaTor.AdDomainConfig)account.getAccountData(SelvaTor.IdentConstants.AdDomainEnv);
            string HiddenFromGAL = account.getAccountData("UserConfig_Exchange_HiddenFromGAL") as string;
            // Blank counts as false, and text that bool.Parse cannot read throws before the
            // runspace opens. The forward and AutoMapping flags follow the same rule.
            bool lhiddenFromGAL = true == (string.IsNullOrWhiteSpace(HiddenFromGAL) == false && bool.Parse(HiddenFromGAL));
            string GrantFullAccessPermissionTo = account.getAccountData("UserConfig_Exchange_GrantFullAccessPermissionto") as string;
            string GrantSendasPermissionto = account.getAccountData("UserConfig_Exchange_GrantSendasPermissionto") as string;
            string Forwardto = account.getAccountData("UserConfig_Exchange_Forwardto") as string;
            string Delivermessagetobothforwardingaddressandmailbox = account.getAccountData("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox") as string;
            bool lDelivermessagetobothforwardingaddressandmailbox = true == (string.IsNullOrWhiteSpace(Delivermessagetobothforwardingaddressandmailbox) == false && bool.Parse(Delivermessagetobothforwardingaddressandmailbox));
            string AutoMapping = account.getAccountData("UserConfig_Exchange_AutoMapping") as string;
            bool lAutoMapping = true == (string.IsNullOrWhiteSpace(AutoMapping) == false && bool.Parse(AutoMapping));
            string CustomAttribute1 = account.getAccountData("UserConfig_Exchange_CustomAttribute1") as string;
            string IssueWarningQuota = account.getAccountData("UserConfig_Exchange_IssueWarningAt") as string;
            // Quotas are whole megabytes; blank becomes 0 and is not sent. For example "1024" is
            // sent as "1024MB", while "1 GB" makes int.Parse throw.
            int lIssueWarningQuota = string.IsNullOrWhiteSpace(IssueWarningQuota) ? 0 : int.Parse(IssueWarningQuota);
            string ProhibitSendQuota = account.getAccountData("UserConfig_Exchange_ProhibitSendAt") as string;
            int lProhibitSendQuota = string.IsNullOrWhiteSpace(ProhibitSendQuota) ? 0 : int.Parse(ProhibitSendQuota);
            string ProhibitSendReceiveQuota = account.getAccountData("UserConfig_Exchange_ProhibitSendandReceiveAt") as string;
            int lProhibitSendReceiveQuota = string.IsNullOrWhiteSpace(ProhibitSendReceiveQuota) ? 0 : int.Parse(ProhibitSendReceiveQuota);
            string RetainDeletedItemsFor = account.getAccountData("UserConfig_Exchange_KeepDeletedItemsfor") as string;

            string AdditionalSMTPAddress = account.getAccountData("UserConfig_Exchange_Additional_SMTP") as string;

            // These environment settings are all optional. Unlike the 2007 processor, even the
            // database is sent only when non-blank.
            string mailboxDatabase = account.getAccountData("EnvironmentConfig_Exchange2010_mailboxdatabase") as string;
            string ArchiveDatabase = account.getAccountData("EnvironmentConfig_Exchange2010_archivedatabase") as string;
            string RetentionPolicy = account.getAccountData("EnvironmentConfig_Exchange2010_RetentionPolicy") as string;
            string ActiveSyncPolicy = account.getAccountData("EnvironmentConfig_Exchange2010_ActiveSyncPolicy") as string;
            string ManagedFolderPolicy = account.getAccountData("EnvironmentConfig_Exchange2010_ManagedFolderPolicy") as string;

            // The using disposes the runspace when all cmdlets have run or as soon as one throws.
            using (Runspace runspace = SelvaTor.AdUtil.openExchangeRunspace(exchangeConfig))
            {
                reportStatus(ProceccorStatusEnum.TRACE, "Trying to run  Enable-Mailbox");
                Command enableExchangeMailbox = new Command("Enable-Mailbox");
                enableExchangeMailbox.Parameters.Add("Identity", account.Name);
                if (string.IsNullOrWhiteSpace(mailboxDatabase) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Mailbox DB to: {1}", account.Name, mailboxDatabase);
                    }
                    enableExchangeMailbox.Parameters.Add("Database", mailboxDatabase);
                }
                if (string.IsNullOrWhiteSpace(RetentionPolicy) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Retention Policy: {1}", account.Name, RetentionPolicy);
                    }
                    enableExchangeMailbox.Parameters.Add("RetentionPolicy", RetentionPolicy);
                }
                if (string.IsNullOrWhiteSpace(ActiveSyncPolicy) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, AS Policy: {1}", account.Name, ActiveSyncPolicy);
                    }
                    enableExchangeMailbox.Parameters.Add("ActiveSyncMailboxPolicy", ActiveSyncPolicy);
                }


                // The TRACE status after the invoke is reported only if Enable-Mailbox did not
                // throw. The mailbox must exist before the Set-Mailbox calls below.
                using (Pipeline pipe1 = runspace.CreatePipeline())
                {
                    pipe1.Commands.Add(enableExchangeMailbox);
                    AdUtil.invokePipeLine(pipe1);
                    reportStatus(ProceccorStatusEnum.TRACE, "Run Enable-Mailbox");
                }

                // The archive step runs only when an archive database is configured, and only
                // after Enable-Mailbox. A Parameters.Add with a name and no value sends Archive as
                // a switch.
                if (string.IsNullOrWhiteSpace(ArchiveDatabase) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Archive DB: {1}", account.Name, ArchiveDatabase);
                    }

                    Command enableExchangeMailboxArchive = new Command("set-Mailbox");
                    enableExchangeMailboxArchive.Parameters.Add("Identity", account.Name);
                    enableExchangeMailboxArchive.Parameters.Add("Archive");
                    enableExchangeMailboxArchive.Parameters.Add("ArchiveDatabase", ArchiveDatabase);

                    using (Pipeline pipe2 = runspace.CreatePipeline())
                    {
                        pipe2.Commands.Add(enableExchangeMailboxArchive);
                        AdUtil.invokePipeLine(pipe2);
                    }
                }

                // The main Set-Mailbox always runs, because HiddenFromAddressListsEnabled is
                // always added; the other settings add parameters only when present.
                Command setExchangeMailbox = new Command("Set-Mailbox");
                setExchangeMailbox.Parameters.Add("Identity", account.Name);

                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Hide from GAL: {1}", account.Name, lhiddenFromGAL);
                }
                // Both branches send the parameter, so address-list visibility is set explicitly
                // to 1 or 0 each time. The 2007 processor sends it only when true.
                if (lhiddenFromGAL)
                {
                    setExchangeMailbox.Parameters.Add("HiddenFromAddressListsEnabled", 1);
                }
                else
                {
                    setExchangeMailbox.Parameters.Add("HiddenFromAddressListsEnabled", 0);
                }
                if (string.IsNullOrWhiteSpace(ManagedFolderPolicy) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Managed Folder Policy: {1}", account.Name, ManagedFolderPolicy);
                    }
                    // The managed folder policy goes on Set-Mailbox here rather than on
                    // Enable-Mailbox as in the 2007 processor, paired with a valueless switch.
                    setExchangeMailbox.Parameters.Add("ManagedFoldermailboxPolicy", ManagedFolderPolicy);
                    setExchangeMailbox.Parameters.Add("ManagedFoldermailboxPolicyallowed");
                }
                if (string.IsNullOrWhiteSpace(CustomAttribute1) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Custom Attribute: {1}", account.Name, CustomAttribute1);
                    }
                    setExchangeMailbox.Parameters.Add("CustomAttribute1", CustomAttribute1);
                }

                if (string.IsNullOrWhiteSpace(Forwardto) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Forward: {1}", account.Name, Forwardto);
                    }
                    setExchangeMailbox.Parameters.Add("ForwardingAddress", Forwardto);
                    // Delivering to both is considered only when a forwarding address is set; the
                    // flag alone adds nothing.
                    if (lDelivermessagetobothforwardingaddressandmailbox)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Forward and Delivery: {1}", account.Name, lDelivermessagetobothforwardingaddressandmailbox);
                        }
                        setExchangeMailbox.Parameters.Add("DeliverToMailboxAndForward", 1);
                    }
                }
                if (string.IsNullOrWhiteSpace(GrantSendasPermissionto) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Retention: {1}", account.Name, GrantSendasPermissionto);
                    }
                    // The field holds the user name, as in the 2007 processor.
                    setExchangeMailbox.Parameters.Add("GrantSendOnBehalfTo", GrantSendasPermissionto);
                }
                // The > 0 tests skip blank, zero and negative quotas. For example a prohibit-send
                // value of "900" is sent as ProhibitSendQuota "900MB".
                if (lIssueWarningQuota > 0)
                {
                    string lQuota = lIssueWarningQuota.ToString() + "MB";
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Warn At: {1}", account.Name, lQuota);
                    }
                    setExchangeMailbox.Parameters.Add("IssueWarningQuota", lQuota);
                }
                if (lProhibitSendQuota > 0)
                {
                    string lQuota = lProhibitSendQuota.ToString() + "MB";
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Prohibit Send At: {1}", account.Name, lQuota);
                    }
                    setExchangeMailbox.Parameters.Add("ProhibitSendQuota", lQuota);
                }
                if (lProhibitSendReceiveQuota > 0)
                {
                    string lQuota = lProhibitSendReceiveQuota.ToString() + "MB";
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Prohibit Send and Receive: {1}", account.Name, lQuota);
                    }
                    setExchangeMailbox.Parameters.Add("ProhibitSendReceiveQuota", lQuota);
                }
                if (string.IsNullOrWhiteSpace(RetainDeletedItemsFor) == false)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Keep Deleted Items For: {1}", account.Name, RetainDeletedItemsFor);
                    }
                    setExchangeMailbox.Parameters.Add("RetainDeletedItemsFor", RetainDeletedItemsFor);
                }

                // Set-Mailbox runs in its own pipeline after the archive step, so both act on the
                // mailbox Enable-Mailbox created.
                using (Pipeline pipe3 = runspace.CreatePipeline())
                {
                    pipe3.Commands.Add(setExchangeMailbox);
                    AdUtil.invokePipeLine(pipe3);
                }

                // Full access is granted last and still inside the using block, because
                // addMailboxPermission needs the runspace open.
                if (string.IsNullOrWhiteSpace(GrantFullAccessPermissionTo) == false)
                {
                    addMailboxPermission(account, GrantFullAccessPermissionTo, lAutoMapping, runspace);
                }
            }

            // The extra address goes through System.DirectoryServices, so this step runs after the
            // runspace has been disposed.
            AdditionalSMTPAddress = account.getAccountData("UserConfig_Exchange_Additional_SMTP") as string;
            if (string.IsNullOrWhiteSpace(AdditionalSMTPAddress) == false)
            {
                addAdditionalSmtpAddress(account, adConfig, AdditionalSMTPAddress);
            }
        }

        /// <summary>
        /// Builds Add-MailboxPermission on the caller's runspace, which must be open. AutoMapping
        /// is always sent, as true or false, so a blank setting explicitly sends false, where the
        /// 2007 processor leaves the parameter out.
        /// </summary>
        private static void addMailboxPermission(IAccount account, string GrantFullAccessPermissionTo, bool autoMapping, Runspace runspace)
        {
            Command cmdGrantFullAccess = new Command("Add-MailboxPermission");
            cmdGrantFullAccess.Parameters.Add("Identity", account.Name);
            cmdGrantFullAccess.Parameters.Add("User", GrantFullAccessPermissionTo);
            cmdGrantFullAccess.Parameters.Add("AccessRights", "fullaccess");
            cmdGrantFullAccess.Parameters.Add("AutoMapping", autoMapping ? true : false);

            using (Pipeline pipe2 = runspace.CreatePipeline())
            {
                pipe2.Commands.Add(cmdGrantFullAccess);

                AdUtil.invokePipeLine(pipe2);
                pipe2.Dispose();
            }
        }

        /// <summary>
        /// Finds the user's DN by sAMAccountName within the given domain config. If none is found,
        /// an error is logged and the method returns normally, so the mailbox stays without the
        /// extra address.
        /// </summary>
        private static void addAdditionalSmtpAddress(IAccount account, SelvaTor.AdDomainConfig domainCOnfig, string AdditionalSMTPAddress)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("Add Exchange 2010 mailbox: {0}, Additional SMTP: {1}", account.Name, AdditionalSMTPAddress);
            }
            string DN = SelvaTor.AdUtil.getUserDNFromSamAccountName(account.Name, domainCOnfig);
            if (DN != null)
            {
                using (System.DirectoryServices.DirectoryEntry user = new System.DirectoryServices.DirectoryEntry(DN))
                {
                    // The lowercase smtp: prefix marks a secondary proxy address. Add appends to
                    // the multi-valued attribute, and nothing is saved until CommitChanges.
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
