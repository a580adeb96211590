/*
 * Runs account termination for a batch of users. For each user it builds a fresh set of per-system
 * processors and drives them through a fixed sequence: start script, file work, Lync, Exchange,
 * AD, Office 365, Google, end script. The processors are kept in fields because helpers such as
 * doFileOPeration and exportSettingsToXml reach them only through those fields. Every step writes
 * report lines into one NotificationMessageStore keyed by principal name, and that report is
 * mailed as a success or failure notice. Errors set the shared IdentConstants.CompletedWithErrors
 * flag, and the loop continues with the next user.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;

namespace SelvaTor
{
    public class TermProcessor
    {
        /// <summary>
        /// Each processor receives the handler value at the moment it is built, so only subscribers
        /// present at that moment reach the processors.
        /// </summary>
        public event ZTermProcessorProgressHandler ProgressUpdateHandler;
        private TermProcessorAd termProcessorAd;
        private TermProcessorExchange2010 termProcessorExchange2010;
        private TermProcessorExchange2007 termProcessorExchange2007;
        private TermProcessorLync termProcessorLync;
        private TermProcessorOffice365 termProcessorOffice365;
        private TermProcessorGoogle termProcessorGoogle;
        private BelneZo.TermProcessorScript termProcessorScript;

        /// <summary>
        /// Shared by all users in the batch; each user's lines go to the store that getUserStore
        /// returns for that user's principal name.
        /// </summary>
        private NotificationMessageStore termMessageStore = new NotificationMessageStore();

        /// <summary>
        /// The two Exchange data objects are shared by every user, while each NewTermData belongs
        /// to one user.
        /// </summary>
        public void processTermOprations(List<NewTermData> termUsers, NewTermDataExchange2007 termDataExchange2007,
            NewTermDataExchange2010 termDataExchange2010)
        {
            LoggerSimple.LogInfo("Start to execute ZTerm tasks");
            foreach (var currentTermUser in termUsers)
            {
                LoggerSimple.LogInfo("Terminatin user: " + currentTermUser.UserAdData.SAMAccountName);
                addNotificationMessage("ZTerm task execution report for account: " + currentTermUser.UserAdData.SAMAccountName, currentTermUser);
                addNotificationMessage("Running user: " + currentTermUser.ExecutingUser, currentTermUser);
                try
                {
                    // Rebuilt for each user. The helper methods below read these fields, so they
                    // must be assigned before doFileOPeration and doExchangeOperation run.
                    termProcessorAd = new TermProcessorAd(currentTermUser, termMessageStore, ProgressUpdateHandler);
                    termProcessorExchange2010 = new TermProcessorExchange2010(currentTermUser, termDataExchange2010, termMessageStore, ProgressUpdateHandler);
                    termProcessorExchange2007 = new TermProcessorExchange2007(currentTermUser, termDataExchange2007, termMessageStore, ProgressUpdateHandler);
                    termProcessorLync = new TermProcessorLync(currentTermUser, termMessageStore, ProgressUpdateHandler);
                    termProcessorOffice365 = new TermProcessorOffice365(currentTermUser, termMessageStore, ProgressUpdateHandler);
                    termProcessorGoogle = new TermProcessorGoogle(currentTermUser, termMessageStore, ProgressUpdateHandler);
                    termProcessorScript = new BelneZo.TermProcessorScript(currentTermUser, termMessageStore, ProgressUpdateHandler);
                    addTaskNotifyMessage(currentTermUser);
                    // Steps run in this order, so the file work and its XML export come before the
                    // Lync, Exchange and AD processors are called. A throw from any step skips the
                    // rest, including the End script.
                    termProcessorScript.runTermScript(currentTermUser, "Start");

                    doFileOPeration(currentTermUser);
                    termProcessorLync.doLyncOperation(currentTermUser);
                    doExchangeOperation(currentTermUser);
                    termProcessorAd.doAdOperation(currentTermUser);
                    termProcessorOffice365.doOffice365Operation(currentTermUser);
                    termProcessorGoogle.doGoogleOperation(currentTermUser);
                    termProcessorScript.runTermScript(currentTermUser, "End");

                    // Falls back to the principal name when SAMAccountName is null, for both the
                    // action log and the report subject.
                    String username = currentTermUser.UserAdData.SAMAccountName ?? currentTermUser.UserAdData.PrincipalName;
                    ActionLogManager.getInstance().addActionLog(username, ZTerm.AppCode.ZTermActions.ZTERM_PROCESSED.ToString(), ZActionResult.SUCCEDED,
                        "Account termination is done");
                    sendZTermRunNotification(username, currentTermUser, null);
                }
                catch (Exception ex)
                {
                    // The failure is logged under SAMAccountName, and the report is mailed with
                    // the lines collected so far.
                    ActionLogManager.getInstance().addActionLog(currentTermUser.UserAdData.SAMAccountName, ZTerm.AppCode.ZTermActions.ZTERM_PROCESSED.ToString() , 
                        ZActionResult.FAILED, "Account termination failed: " + ex.Message);
                    LoggerSimple.LogError("ZTerm", "Account termination failed", ex);
                    // Marks the whole run as having errors; the file and export helpers set this
                    // same shared flag.
                    IdentConstants.CompletedWithErrors = true;
                    sendZTermFailedNotification(currentTermUser, null);
                }
            }
        }

        /// <summary>
        /// Writes the state of each configured area into the report, for example "Exchange
        /// Operation:  True" when the mailbox flag is set.
        /// </summary>
        private void addTaskNotifyMessage(NewTermData currentTermUser)
        {
            addNotificationMessage("AD Operation:  " + currentTermUser.UserConfigADAccount.ToString(), currentTermUser);
            addNotificationMessage("Exchange Operation:  " + currentTermUser.UserConfigExchangeMailbox.ToString(), currentTermUser);
            addNotificationMessage("Lync Operation:  " + currentTermUser.UserConfigLyncAccount.ToString(), currentTermUser);
            addNotificationMessage("File Operation:  " + currentTermUser.UserConfigFileOperations.ToString(), currentTermUser);
            addNotificationMessage("Office365 Operation:  " + currentTermUser.UserConfigOffice365.ToString(), currentTermUser);
            addNotificationMessage("Salesforce Operation:  " + currentTermUser.UserConfigSalesForce.ToString(), currentTermUser);
        }

        private void sendZTermFailedNotification(NewTermData currentTermUser, String[] emails)
        {
            if (termMessageStore != null)
            {
                // The body is the whole report collected under this user's principal name; both
                // callers in this class pass null for emails.
                termMessageStore.sendNotification(emails, "ZTerm task execution: failed",
                    termMessageStore.getUserStore(currentTermUser.UserAdData.PrincipalName).getNotificationMessage());
            }
        }

        private void sendZTermRunNotification(String SAMAccountName, NewTermData currentTermUser, String[] emails)
        {
            if (termMessageStore != null)
            {
                // Same as the failure notice, but the subject carries the account name passed in.
                termMessageStore.sendNotification(emails, "ZTerm task execution report: " + SAMAccountName,
                    termMessageStore.getUserStore(currentTermUser.UserAdData.PrincipalName).getNotificationMessage());

            }
        }

        /// <summary>
        /// Raises progress only when a handler is subscribed; in this class only the XML export
        /// calls it.
        /// </summary>
        private void ReportProgress(int p)
        {
            if (ProgressUpdateHandler != null)
            {
                ProgressUpdateHandler(this, p);
            }
        }

 
        /// <summary>
        /// Any version string other than exactly "Exchange 2007", including null or "Exchange
        /// 2013", goes to the 2010 processor.
        /// </summary>
        private void doExchangeOperation(NewTermData currentTermUser)
        {
            if (!currentTermUser.UserConfigExchangeMailbox)
            {
                LoggerSimple.LogDebug("Skip Exchange operation. Exchange is not enabled");
            }
            else if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2007")
            {
                termProcessorExchange2007.doExchange2007Operation(currentTermUser);
            }
            else
            {
                termProcessorExchange2010.doExhange2010Opeartion(currentTermUser);
            }
        }



        /// <summary>
        /// Searches under the given domain entry for a user object whose SamAccountName matches,
        /// escaping the name so its characters cannot change the filter. Returns null when the root
        /// is null, when nothing matches or when the search throws; the last two cases are logged.
        /// </summary>
        private DirectoryEntry getUserDirectoryEntry(DirectoryEntry domainDirectoryEntry, NewTermData currentTermUser)
        {
            DirectoryEntry de = null;
            if (domainDirectoryEntry != null)
            {
                try
                {
                    DirectorySearcher searcher = new DirectorySearcher(domainDirectoryEntry);
                    searcher.SearchRoot = domainDirectoryEntry;
                    searcher.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(currentTermUser.UserAdData.SAMAccountName) +"))";
                    searcher.PageSize = 9999999;
                    SearchResult results = null;
                    // FindOne returns only the first match; with no match it gives null, which the
                    // else branch logs.
                    results = searcher.FindOne();
                    if (results != null)
                    {
                        de = results.GetDirectoryEntry();
                    } else
                    {
                        LoggerSimple.LogError("Cannot find user: "+ currentTermUser.UserAdData.SAMAccountName + " in AD");
                    }
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed to find AD user", ex);
                }
            }
            return de;
            }

        /// <summary>
        /// Escapes the characters that have meaning in an LDAP filter as a backslash plus two hex
        /// digits; for example "a*(b)" becomes "a\2a\28b\29". Null stays null.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (value == null)
                return null;
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Each ownership step has its own try, so a failure is logged and the next step still
        /// runs. Any other throw ends the remaining file steps and is reported once by the outer
        /// catch.
        /// </summary>
        private void doFileOPeration(NewTermData currentTermUser)
        {
            if (!currentTermUser.UserConfigFileOperations)
            {
                LoggerSimple.LogDebug("File operaion is not enabled");
            }
            else
            {
                try
                {
                    exportSettingsToXml(currentTermUser);
                    if (currentTermUser.TaskscheckboxTakeOwnershipProfileFolder)
                    { 
                        try
                        {
                            termProcessorAd.takeOwnershipProfileFolder(currentTermUser);
                        }
                        catch(Exception e)
                        {
                            LoggerSimple.LogError( e.Message );
                        }
                    }
                    if (currentTermUser.TaskscheckboxTakeOwnershipHomeFolder)
                    {
                        try
                        {
                            termProcessorAd.takeOwnershipHomeFolder(currentTermUser);
                        }
                        catch (Exception e)
                        {
                            LoggerSimple.LogError(e.Message);
                        }
                    }
                    if (currentTermUser.TaskscheckboxTakeOwnershipCustomFolder)
                    {
                        try
                        {
                            termProcessorAd.takeOwnershipCustomFolder(currentTermUser);
                        }
                        catch (Exception e)
                        {
                            LoggerSimple.LogError(e.Message);
                        }
                    }
                    
                    if (currentTermUser.TaskscheckBoxCopyProfilePathto)
                    {
                        termProcessorAd.copyProfilePath(currentTermUser);
                    }
                    // This branch runs only when copyProfilePath returns true, so the profile path
                    // is removed only after a copy reports success.
                    if (currentTermUser.TaskscheckBoxRemoveProfilePath && termProcessorAd.copyProfilePath(currentTermUser))
                    {
                        termProcessorAd.removeProfilePath(currentTermUser); 
                        LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName,"Clearing AD profilePath field.");
                        // After the processor's removal, the profilePath attribute is also cleared
                        // on the AD object found by SamAccountName.
                        var results = getUserDirectoryEntry(AdUtil.getDomainDirectoryEntry(), currentTermUser);
                        results.Properties["profilePath"].Clear();
                        results.CommitChanges();
                    }
                    if (currentTermUser.TasksFileMoveHomeFolder)
                    {
                        termProcessorAd.copyHomeFolder(currentTermUser);
                    }
                    // As with the profile, the home folder is removed only when copyHomeFolder
                    // returns true.
                    if (currentTermUser.TasksFileRemoveHomeFolder && termProcessorAd.copyHomeFolder(currentTermUser))
                    {
                        termProcessorAd.removeHomeFolder(currentTermUser);
                    }
                    // Removal of the custom folder depends only on copyCustomFolder returning
                    // true.
                    if (termProcessorAd.copyCustomFolder(currentTermUser))
                    {
                        termProcessorAd.removeCustomFolder(currentTermUser);
                    }
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in file operations.", ex);
                    IdentConstants.CompletedWithErrors = true;
                    addNotificationMessage("Running file operations is failed. Error: "+ ex.Message, currentTermUser);
                }
            }
        }

        /// <summary>
        /// Writes AD, Exchange and Lync data into one ExportSettings and calls save after each
        /// stage, so a throw in a later stage comes after the earlier saves. Both Exchange
        /// exporters run when the mailbox flag is set, whatever the configured version.
        /// </summary>
        private void exportSettingsToXml(NewTermData currentTermUser)
        {
            if (!currentTermUser.EnvConfigFileExporttoxml)
            {
                LoggerSimple.LogDebug("Skip exporting user data to XML. Task is not selected");
                return;
            }
            try
            {
                ReportProgress(5);
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Exporting settings to XML …");

                var exportXml = new ExportSettings();
                termProcessorAd.exportAdDataToXml(exportXml, currentTermUser);
                exportXml.save();

                if (currentTermUser.UserConfigExchangeMailbox)
                {
                    termProcessorExchange2010.exportExchange2010ToXml(exportXml, currentTermUser);
                    termProcessorExchange2007.exportExchange2007ToXml(exportXml, currentTermUser);
                    exportXml.save();
                }
                termProcessorLync.exportLyncToXml(exportXml, currentTermUser);
                exportXml.save();
                addNotificationMessage("File Operation: Export User Settings to XML", currentTermUser);
                addNotificationMessage("File Operation: Configuration exported", currentTermUser);
            }
            catch (Exception ex)
            {
                // A failed export is reported and flagged, but the caller still goes on with the
                // ownership and copy steps.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Exporting configuration to file opearion failed", ex);
                addNotificationMessage("Configuration export failed. Error: " + ex.Message, currentTermUser);
                IdentConstants.CompletedWithErrors = true;
            }
        }

        /// <summary>
        /// Adds one line to the report kept for the user's principal name. A null principal name is
        /// logged before the lookup, and so is a null SAMAccountName as well.
        /// </summary>
        private void addNotificationMessage(String msg, NewTermData currentTermUser)
        {
            if ( termMessageStore != null )
            {
                if (currentTermUser.UserAdData.PrincipalName == null)
                {
                    LoggerSimple.LogError("Trying to get message store but principal name is null. Use samAccountname");
                    if (currentTermUser.UserAdData.SAMAccountName == null)
                    {
                        LoggerSimple.LogError("Trying to get message store but both principal name and samAccountname are null. Use global store");
                    }
                }
                termMessageStore.getUserStore(currentTermUser.UserAdData.PrincipalName).addNotificationMessage(msg);
            }
        }
    }
}
