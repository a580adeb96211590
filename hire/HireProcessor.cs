/*
 * Provisions one new hire across several systems in a fixed order: Active Directory, Exchange,
 * Lync, Office 365, Google, SalesForce and WebEx. Each system has its own try block and runs only
 * when its checkbox in the HireData is set. Each system step can be wrapped by custom start and
 * end scripts, and the whole run by all-systems start and end scripts. These scripts run through
 * the shared CustomScriptManager, and only when the CustomScript system is enabled in
 * PersistSetting. Progress flows through ProgressUpdateHandler, which is copied into
 * ProgressHandler and handed to each per-system processor. After the systems, the run updates the
 * NIS UID cache and optionally writes a user summary; only if AD creation fully succeeded does it
 * then wait for the AD user and set up the home folder and profile.
 */
using System;
using System.Threading;

using BelneZo;
using ZSalesForceProcessor;

namespace SelvaTor
{
    /// <summary>
    /// One instance can serve several doHire calls: the per-system processors are created fresh
    /// inside each call, and only hireData and the notification store are kept between calls.
    /// </summary>
    public class HireProcessor : AbstractProcessor
    {
        /// <summary>
        /// Source of every checkbox, the AD properties and the per-system data that doHire reads;
        /// it is set once in the constructor.
        /// </summary>
        private HireData hireData;
        /// <summary>
        /// Passed to the AD, Exchange 2010, Lync, Office 365, Google, SalesForce and WebEx
        /// processors; the Exchange 2007 processor is built without it.
        /// </summary>
        private NotificationMessageStore notificationMessageStore;

        /// <summary>
        /// Set by the caller before doHire, since every catch below checks it to decide between
        /// rethrowing and moving on to the next system.
        /// </summary>
        public bool RunningInUIMode { get; set; }

        /// <summary>
        /// Handlers must be attached before doHire is called: the delegate is copied into
        /// ProgressHandler at the start of the run and handed to each sub-processor when it is
        /// built, so later subscriptions are not seen there.
        /// </summary>
        public event HireProgressHandler ProgressUpdateHandler;

        public HireProcessor(HireData hire, NotificationMessageStore notificationMessageStore)
        {
            this.hireData = hire;
            this.notificationMessageStore = notificationMessageStore;
            // Read once here, so a later change to the sAMAccountName in AdHireData does not reach
            // CurrentUserName.
            CurrentUserName = hire.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName);
        }

        /// <summary>
        /// When RunningInUIMode is true, the first failing step rethrows and ends the run.
        /// Otherwise each failure is logged and reported, and the next system still runs; only a
        /// stop from the all-systems start script ends the run in every mode. username
        /// and password are passed only to the Exchange 2010/2013 mailbox step.
        /// </summary>
        public void doHire(string username, string password, bool allowSameUser)
        {
            // Each processor variable stays null unless its step got far enough to build it; the
            // summary section later treats non-null as "attempted", even if the create call on
            // that processor threw.
            HireProcessorAd hireProcessorAd = null;
            WebEx.HireProcesorWebEx hireProcessorWebEx = null;
            BelneZo.HireProcessorExchange2010 hireProcessorExchange2010 = null;
            BelneZo.HireProcessorExchange2007 hireProcessorExchange2007 = null;
            BelneZo.HireProcessorLync hireProcessLync = null;
            BelneZo.HireProcessorOffice365 hireProcessorOffice365 = null;
            BelneZo.HireProcessorGoogle hireProcessorGoogle = null;            
            SaleForceProcessor hireProcessorSalesForce = null;
            // Set only after createAdUser and the AD end script both finish without throwing; it
            // gates the wait, home folder and profile steps near the end.
            bool shouldCompleteAdSetup = false;
            // Lets the AD catch tell an all-systems start stop apart from other AD failures, so it
            // can rethrow even outside UI mode.
            bool startScriptStopped = false;
            // Both singletons are fetched once and reused for every script check and setting read
            // in this run.
            CustomScriptManager scriptRunner = CustomScriptManager.getInstance();
            PersistSetting appSetting = PersistSetting.getInstance();

            try
            {
                ProgressHandler = ProgressUpdateHandler;
                LoggerSimple.LogDebug("start to run hire processor");
                reportProgress(5, "Start new user provisioning");

                // run custom scripts at the start of hire process
                if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                {
                    // This all-systems start script sits inside the AD try block. A stop signal
                    // here is logged, reported and e-mailed as an AD failure, and then ends the
                    // run in every mode.
                    if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.AllSystems, CustomScript.RUNAT.Start))
                    {
                        // A false return from checkAndRunCustomScript is the stop signal. Every
                        // script check in this method needs both the CustomScript system enabled
                        // and RunCustomScriptChecked set; with either one off, no script runs and
                        // no stop can happen.
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (ALL). Throwing to trigger catch.");
                        startScriptStopped = true;
                        throw new Exception("Custom script returned stop signal.");
                    }
                }

                if (hireData.ADaccountChecked)
                {
                    // Built before the AD start script. If that script stops or createAdUser
                    // throws, hireProcessorAd is still non-null, so the AD summary later still
                    // runs while shouldCompleteAdSetup stays false.
                    hireProcessorAd = new BelneZo.HireProcessorAd(hireData.AdHireData, ProgressUpdateHandler, notificationMessageStore);

                    // Run custom script for AD start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.ActiveDirectory, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (AD). Throwing to trigger catch.");
                            // A stop at the AD start or end script takes the same path as any AD
                            // failure and ends the run only in UI mode.
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    reportProgress(6, "Start AD account creation");
                    hireProcessorAd.createAdUser(allowSameUser);

                    // Run custom script for AD end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.ActiveDirectory, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (AD). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    shouldCompleteAdSetup = true;
                }
            }
            catch (Exception ex)
            {
                // This is the only catch that sends e-mail; failures in later systems are only
                // logged and reported.
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new AD account", ex);
                SmtpBralafen smtpSecure = SmtpBralafen.getSmtpSetting();
                // With no SMTP setting, the failure is still logged and reported, but no mail is
                // sent.
                if (smtpSecure != null)
                {
                    smtpSecure.sendMail((string[])null, "ZalreRix Failed to create AD A/c: " + hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "ZalreRix Auto Provisioning Failed to create AD Account: " + hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName) + "\n Details are following:+\n" + ex.Message, null, null, null);
                }
                reportProgress(6, "AD account creation failed: " + ex.Message);
                if (RunningInUIMode || startScriptStopped)
                {
                    throw ex;
                }
            }

            // Later systems run even after an AD failure outside UI mode, and they read the same
            // AdHireData either way.
            try
            {
                if (hireData.ExchangeMailboxChecked)
                {
                    // Run custom script for Exchange start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.Exchange, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Exchange). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    // Only these two version constants are handled. Any other ExchangeVersion
                    // creates no mailbox and raises no error, yet the Exchange start and end
                    // scripts still run.
                    if (hireData.AdHireData.ExchangeVersion == IdentConstants.Exchange_2007)
                    {
                        reportProgress(30, "Creating Exchange 2007 mailbox");
                        hireProcessorExchange2007 = new BelneZo.HireProcessorExchange2007(hireData.AdHireData, ProgressUpdateHandler);
                        hireProcessorExchange2007.createExchange2007Mailbox();
                    }
                    else if (hireData.AdHireData.ExchangeVersion == IdentConstants.Exchange_2010_2013)
                    {
                        reportProgress(30, "Creating Exchange 2010 mailbox");                        
                        hireProcessorExchange2010 = new BelneZo.HireProcessorExchange2010(hireData.AdHireData, ProgressUpdateHandler, notificationMessageStore);
                        hireProcessorExchange2010.createExchange2010Mailbox(username, password);
                    }

                    // Run custom script for Exchange end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.Exchange, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (Exchange). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new Exchange account", ex);
                reportProgress(10, "Exchange account creation failed: " + ex.Message);
                
                if (RunningInUIMode)
                {
                    throw ex;
                }
            }

            try
            {
                if (hireData.LyncAccountChecked)
                {
                    // Run custom script for Lync start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.LyncServer2010, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Lync). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    // Unlike AD, this processor is built after its start script, so a stop there
                    // leaves hireProcessLync null and the Lync summary is skipped.
                    hireProcessLync = new HireProcessorLync(hireData.AdHireData, ProgressUpdateHandler, notificationMessageStore);
                    reportProgress(55, "Creating Lync account");
                    hireProcessLync.createLyncAccount();
                    reportProgress(56, "Lync account creation finished");

                    // Run custom script for Lync end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.LyncServer2010, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (Lync). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new Lync account", ex);
                reportProgress(16, "Lync account creation failed: " + ex.Message);
                if (RunningInUIMode)
                {
                    throw ex;
                }
            }

            try
            {
                if (hireData.Office365AccountChecked)
                {
                    // Run custom script for Office365 start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.Office365, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Office365). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    reportProgress(25, "Processing Office 365 account");
                    // The values passed to reportProgress are fixed per step, so the reported
                    // progress can fall as the run moves on, for example from 56 after Lync to 25
                    // here.
                    hireProcessorOffice365 = new HireProcessorOffice365(hireData.AdHireData, ProgressUpdateHandler, notificationMessageStore);
                    hireProcessorOffice365.createOffice365Account();

                    // Run custom script for Office365 end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.Office365, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (Office365). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new Office365 account", ex);
                reportProgress(25, "Office365 account creation failed: " + ex.Message);
                if (RunningInUIMode)
                {
                    throw ex;
                }
            }

            try
            {
                if (hireData.GoogleAccountChecked)
                {
                    // Run custom script for Google start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.GoogleAdminSDK, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Google). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    reportProgress(25, "Processing Google Workspace account");
                    hireProcessorGoogle = new HireProcessorGoogle(hireData.AdHireData, ProgressUpdateHandler, notificationMessageStore);
                    // Google has no summary call later, so this variable is used only within this
                    // block.
                    hireProcessorGoogle.createGoogleAccount();

                    // Run custom script for Google end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.GoogleAdminSDK, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (Google). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new Google Workspace account", ex);
                reportProgress(25, "Google Workspace account creation failed: " + ex.Message);
                if (RunningInUIMode)
                {
                    throw ex;
                }
            }

            try
            {
                if (hireData.SalesForceAccountChecked)
                {
                    // Run custom script for SalesForce start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.SalesForce, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (SalesForce). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    reportProgress(30, "Creating SalesForce user account");
                    // A new SaleForceProcessor takes the notification store but not the AD data;
                    // its input is the separate salesForceData object.
                    hireProcessorSalesForce = new SaleForceProcessor(notificationMessageStore);
                    // The handler is subscribed with += on a new instance each run, so it is
                    // attached exactly once per run.
                    hireProcessorSalesForce.ProgressHandler += ProgressUpdateHandler;
                    hireProcessorSalesForce.createSalesForceAccount(hireData.salesForceData);

                    // Run custom script for SalesForce end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.SalesForce, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (SalesForce). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new SalesForce account", ex);
                reportProgress(30, "SalesForce account creation failed: " + ex.Message);
                if (RunningInUIMode)
                {
                    throw ex;
                }
            }

            try
            {
                if (hireData.WebExChecked)
                {
                    // Run custom script for WebEx start
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.WebEx, CustomScript.RUNAT.Start))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at Start (WebEx). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }

                    reportProgress(70, "Creating WebEx user account");

                    hireProcessorWebEx = new WebEx.HireProcesorWebEx(hireData.WebExData, notificationMessageStore);
                    WebEx.WebExServiceResult webExResult = hireProcessorWebEx.createWebExAccount();

                    // A failed WebEx result is not an exception. Outside UI mode, this step only
                    // reports the failure, writes no log entry here, and still runs the WebEx end
                    // script.
                    if (webExResult.Succeded)
                    {
                        reportProgress(70, "Creating WebEx user account succeeded");
                    }
                    else
                    {
                        reportProgress(70, "Creating WebEx user account failed. Check log file for detail");

                        if (RunningInUIMode)
                        {
                            // In UI mode, the result's Reason becomes the exception message, which
                            // the catch below logs, reports and rethrows.
                            throw new Exception(webExResult.Reason);
                        }
                    }

                    // Run custom script for WebEx end
                    if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
                    {
                        if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.WebEx, CustomScript.RUNAT.End))
                        {
                            LoggerSimple.LogError("Custom script signaled to stop further execution at End (WebEx). Throwing to trigger catch.");
                            throw new Exception("Custom script returned stop signal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new WebEx account", ex);
                reportProgress(70, "WebEx account creation failed: " + ex.Message);
                if (RunningInUIMode)
                {
                    // The rethrown exception carries only the message text; the caught exception
                    // is not attached as an inner exception.
                    throw new Exception(ex.Message);
                }
            }

            // Runs whether or not AD creation succeeded, because it depends only on a non-blank
            // NIS domain in the hire data. It passes that domain and the NIS UID to the cache for
            // the work domain.
            if (!string.IsNullOrWhiteSpace(this.hireData.AdHireData.AD_Nis_Domain))
            {
                AdDomainCacheFile adDomainCacheFile = AdDomainCacheFile.getInstance(this.hireData.AdHireData.WorkDomain);
                adDomainCacheFile.updateNisMaxUid(this.hireData.AdHireData.AD_Nis_Domain, this.hireData.AdHireData.AD_Nis_UID);
            }
            
            try
            {
                // clear runs before the GenerateUserSummaryChecked test, so it is called even when
                // no summary is written in this run.
                UserSummaryLogger.clear();
                 
                String userName = hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName);
                    
                // update summary information if user want so
                if (this.hireData.GenerateUserSummaryChecked)
                {
                    reportProgress(91, "generating user summary");
                    UserSummaryLogger.Log("");
                    UserSummaryLogger.Log("--------------------- User summary for: " + userName + " ---------------------");

                    // Only AD, Exchange 2010 and Lync add to the summary; the Exchange 2007,
                    // Office 365, Google, SalesForce and WebEx processors have no summary call
                    // here.
                    if( null != hireProcessorAd)
                    {
                        hireProcessorAd.generateUseSummaruAd();
                    }
                    if (null != hireProcessorExchange2010)
                    {
                        hireProcessorExchange2010.generateUserSummaryExchange();
                    }
                    if (null != hireProcessLync)
                    {
                        hireProcessLync.generateUserSummaryLync();
                    }

                    UserSummaryLogger.Log("--------------------- User summary for: " + userName + " ---------------------");
                    UserSummaryLogger.Log("");
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create new account", ex);

                // A summary failure is caught on its own, so outside UI mode the AD wait and the
                // home folder steps below still run.
                if (RunningInUIMode)
                {
                    throw ex;
                }
            }

            // Both tests are needed: hireProcessorAd can be non-null after a failed AD step, so
            // shouldCompleteAdSetup confirms that the account was created and the AD end script
            // passed.
            if (null != hireProcessorAd && shouldCompleteAdSetup)
            {
                if (!hireProcessorAd.waitForUserCreated(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName)))
                {
                    String timeoutMessage = "Timed out waiting 3 minutes for the new AD user to become visible; home folder and profile setup skipped.";
                    LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), timeoutMessage);
                    reportProgress(100, "Failed to wait for new AD user: " + timeoutMessage);
                    // This throw and the all-systems end stop below are outside any try block
                    // here. Either one reaches the caller whatever RunningInUIMode is, and skips
                    // everything after it in this method.
                    throw new Exception(timeoutMessage);
                }

                // lets try to set home folder permission if needed                
                String homeFolderForUser = hireData.AdHireData.getAdPropertyAsString(AdUserProperty.homeDirectory);
                String permission = hireData.AdHireData.HomeFolderPermission;                
                // The permission is set only when both the home directory property and
                // HomeFolderPermission are non-blank; otherwise the retry loop is skipped and
                // profile creation runs at once.
                if (!String.IsNullOrWhiteSpace(homeFolderForUser) && !String.IsNullOrWhiteSpace(permission))
                {
                    // we wait at most 125 seconds
                    for ( int i = 0; i < 25; ++i )
                    {
                        // A true result ends the loop. After 25 false results, the loop ends
                        // without any error and profile creation still runs.
                        if( hireProcessorAd.setHomeFolderPermission(homeFolderForUser, permission) )
                        {
                            break;
                        }
                        else
                        {
                            // The sleep below follows every failed attempt, including the 25th, so
                            // a permission that never succeeds uses the full wait before moving
                            // on.
                            reportProgress(100, "Failed to set home folder permission. Wait 5 seconds for new account data get populated and retry");

                            // if fail, wait 5 seconds for new account get populated to AD
                            Thread.Sleep(5000);
                        }
                    }
                }

                // Runs once the user is visible, whether or not the home folder permission
                // succeeded.
                hireProcessorAd.createUserProfileAndSetPermission();
            }

            // run custom script for all system end
            if (appSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
            {
                 // The all-systems end script runs after every system step and the AD completion.
                 // A stop here throws after all provisioning is already done, and only the final
                 // report of 100 is skipped.
                 if (hireData.RunCustomScriptChecked && !scriptRunner.checkAndRunCustomScript(ITSystem.AllSystems, CustomScript.RUNAT.End))
                {
                    LoggerSimple.LogError("Custom script signaled to stop further execution at End (ALL). Throwing to trigger catch.");
                    throw new Exception("Custom script returned stop signal.");
                }
            }

            reportProgress(100, "All tasks are done");
        }

        private void generateUserSummary()
        {
        }

        /// <summary>
        /// Returns the report held by UserSummaryLogger, the same shared store that doHire clears
        /// and writes; asHtml picks the format.
        /// </summary>
        internal string getSummaryReport( bool asHtml )
        {
            return UserSummaryLogger.getSummaryReport(asHtml);
        }
    }
}
