/*
 * Runs a configured custom PowerShell script for a user at one named point in the processing flow.
 * The script runs only if file operations are enabled for the user, the configured run point
 * equals the caller's atPoint, running is enabled and a path is set. Success and failure each add
 * a notification; a failure is also logged and sets CompletedWithErrors without throwing.
 */
using System;
using System.IO;
using System.Windows;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using SelvaTor;

namespace BelneZo
{
    public class TermProcessorScript: TermProcessorBase
    {
        public TermProcessorScript(
            NewTermData currentTermUser, 
            NotificationMessageStore messageStore, 
            ZTermProcessorProgressHandler progressHandler) : base (currentTermUser, messageStore, progressHandler)
        {
        }

        public void runTermScript(NewTermData currentTermUser, string atPoint)
        {
            // Skip when file operations are not enabled
            if (!(currentTermUser.UserConfigFileOperations == true))
            {
                LoggerSimple.LogDebug("File operation is not enabled");
                return;
            }

            // The run point is compared as an exact, case-sensitive string, so the script runs
            // only at the point configured for it.
            if (currentTermUser.TasksCustomScriptRunAt == atPoint)
            {
                try
                {
                    // Both the run flag and a non-null path are required; otherwise nothing runs
                    // and no notification is added.
                    if (currentTermUser.TasksFileRunCustomScript
                        & currentTermUser.TasksFileCustomScriptPath != null)
                    {
                        ReportProgress(10);
                        LoggerSimple.LogDebug(currentTermUser.UserAdData.SAMAccountName, "Running custom script: " + currentTermUser.TasksFileCustomScriptPath);

                        // The arguments are the account name if enabled, then the custom
                        // arguments, joined by single spaces. The path goes apart, quoted, so one
                        // with spaces stays whole: "C:\My Scripts\t.ps1" with "user1" and
                        // "-Force" runs "& 'C:\My Scripts\t.ps1' user1 -Force".
                        string arguments = "";
                        if (currentTermUser.TasksFileScriptUseSamAccountNameArgument)
                            arguments += " " + currentTermUser.UserAdData.SAMAccountName;
                        if (currentTermUser.TasksFileScriptArgumentCustom != null)
                            arguments += " " + currentTermUser.TasksFileScriptArgumentCustom;

                        LoggerSimple.LogDebug("Running custom script: " + currentTermUser.TasksFileCustomScriptPath + arguments);

                        // Each piece was added with a leading space, so TrimStart drops the first
                        // one: " user1 -Force" becomes "user1 -Force", and with neither piece set
                        // an empty string is passed.
                        ZTermFunctions.CustomScriptSystem.RunCustomPSscriptInteractive(currentTermUser.TasksFileCustomScriptPath, arguments.TrimStart());

                        addNotificationMessage("Running custom script is done", currentTermUser);

                        LoggerSimple.LogDebug("Running script suceeded.");
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the script call stops here; it is logged, flags the run
                    // and is reported as a notification, so the caller's later steps still run.
                    LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed to run custom script", e);
                    IdentConstants.CompletedWithErrors = true;
                    addNotificationMessage("Running custom script is failed. Error: " + e.Message, currentTermUser);
                }
            }
        }
    }
}
