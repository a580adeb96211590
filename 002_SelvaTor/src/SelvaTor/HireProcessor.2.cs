/*
 * Provisions one new hire across several systems in a fixed order: Active Directory, Exchange,
 * Lync, Office 365, SalesForce, then WebEx, each only when its flag in HireData is set. Every
 * system sits in its own try block. When custom scripts are enabled and chosen for the hire, each
 * system is wrapped by a Start and End script call, with an overall Start script before everything
 * and an overall End script last. After the systems, the NIS uid cache is updated and a user
 * summary is optionally written. Once the AD account was made, the code waits for it to appear,
 * then sets up its home folder and profile.
 */
using System;
using System.Linq;



namespace SelvaTor
{
    public class HireProcessor : AbstractProcessor
    {
        /// <summary>
        /// Holds the per-system flags and data. AdHireData must not be null, since the constructor
        /// and every catch block read the account name from it.
        /// </summary>
        private HireData hireData;
        private NotificationMessageStore notificationMessageStore;
        /// <summary>
        /// Chooses the failure policy in doHire: true rethrows the first system failure to the
        /// caller, false logs it and moves on to the next system.
        /// </summary>
        public bool RunningInUIMode { get; set; }

        /// <summary>
        /// Copied into ProgressHandler at the start of doHire and handed to the per-system
        /// processors, so subscribers must attach before calling doHire.
        /// </summary>
        public event HireProgressHandler ProgressUpdateHandler;


        public HireProcessor(HireData hire, NotificationMessageStore notificationMessageStore)
        {
            this.hireData = hire;
            this.notificationMessageStore = notificationMessageStore;
            // The hire's sAMAccountName becomes CurrentUserName at construction.
            this.CurrentUserName = hire.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName);
        }



        /// <summary>
        /// Each system runs in its own try block. Outside UI mode a failure is logged and the next
        /// system still runs; in UI mode the first failure is rethrown and ends the hire. A custom
        /// script that returns false throws and is handled the same way as a failure, except the
        /// overall Start script, whose stop ends the hire in every mode.
        /// </summary>
        public void doHire(String username, String password, bool allowSameUser)
        {

            // Each processor stays null unless its system was reached. Non-null means the
            // processor was created, not that its call succeeded; the summary and home folder
            // steps test these for null.
            BelneZo.HireProcessorAd hireProcessorAd = null;
            BelneZo.HireProcessorExchange2007 hireProcessorExchange2007 = null;
            BelneZo.HireProcessorExchange2010 hireProcessorExchange2010 = null;
            BelneZo.HireProcessorLync hireProcessorLync = null;
            BelneZo.HireProcessorOffice365 hireProcessorOffice365 = null;
            ZSalesForceProcessor.SaleForceProcessor saleForceProcessor = null;
            WebEx.HireProcesorWebEx webExProcessor = null;
            // Set only after createAdUser and the AD End script have both returned without
            // throwing. It gates the wait, home folder and profile steps near the end.
            bool adCreationSuccessed = false;
            // Marks that the overall Start script stopped the hire, so the first catch rethrows
            // even when not in UI mode.
            bool startScriptStopped = false;


            var customScriptManager = CustomScriptManager.getInstance();
            PersistSetting settings = PersistSetting.getInstance();


            try
            {
                // The event's delegate is copied here. Delegates are immutable, so handlers added
                // to ProgressUpdateHandler after this line are not in the copy.
                this.ProgressHandler = ProgressUpdateHandler;

                LoggerSimple.LogDebug("start to run hire processor");
                this.reportProgress(5, "Start new user provisioning");

                //if run custom script flag is true, run the start task of All task type
                if ( settings.CommonSettings.isITSystemEnabled( ITSystem.CustomScript) && 
                    hireData.RunCustomScriptChecked  && 
                    !customScriptManager.checkAndRunCustomScript( ITSystem.All, CustomScript.RUNAT.Start) )
                {
                    // The overall Start script shares the AD try block, so its stop signal lands
                    // in the AD catch. There it is logged and mailed as an AD creation failure
                    // and, because startScriptStopped is set, rethrown in every mode.
                    LoggerSimple.LogError("Custom script signaled to stop further execution at Start (ALL). Throwing to trigger catch.");
                    startScriptStopped = true;
                    throw new Exception("Custom script returned stop signal.");
                }
                

                if (hireData.ADaccountChecked)
                {
                    // The processor is created before the AD Start script runs, so it is non-null
                    // even when that script stops the AD step.
                    hireProcessorAd = new BelneZo.HireProcessorAd(hireData.AdHireData, this.ProgressUpdateHandler, this.notificationMessageStore);

                    //if run custom script flag is true, run the start task of ActiveDirectory task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.ActiveDirectory, CustomScript.RUNAT.Start) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (AD). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }

                    this.reportProgress(6, "Start AD account creation");

                    // allowSameUser is passed straight to the AD processor; what it permits is
                    // decided there.
                    hireProcessorAd.createAdUser(allowSameUser);

                    //if run custom script flag is true, run the end task of ActiveDirectory task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.ActiveDirectory, CustomScript.RUNAT.End) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at End (AD). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }

                    adCreationSuccessed = true;

                }
            }
            catch (Exception e)
            {
                // Reached by a failure of the overall Start script, of the AD Start or End script,
                // or of createAdUser itself.
                LoggerSimple.LogError( hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new AD account", e);

                // Send IT email notification
                var its = SmtpBralafen.getSmtpSetting();
                // A notification mail is sent only when SMTP settings exist, and its body carries
                // only e.Message.
                if (its != null)
                {
                    its.sendMail(null,
                        "Z-Hire Failed to create AD A/c: "+ hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),
                        "Z-Hire Auto Provisioning Failed to create AD Account: " + hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName) +
                        "\n Details are following:+\n" +
                        e.Message , null, null, null);
                }
                
                this.reportProgress(6, "AD account creation failed: " + e.Message);
                // Outside UI mode the hire goes on to Exchange and the other systems even though
                // this block failed.
                if (this.RunningInUIMode || startScriptStopped)
                {
                    // Ends doHire here, so no later system, summary or AD follow-up step runs.
                    throw e;
                }

            }


            try
            {
                //if run custom script flag is true, run the start task of Exchange task type
                if (hireData.ExchangeMailboxChecked)
                {

                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked &&
                        !customScriptManager.checkAndRunCustomScript(ITSystem.Exchange, CustomScript.RUNAT.Start) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Exchange). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }

                    // Only the two known Exchange versions create a mailbox. Any other value skips
                    // creation but still runs the Exchange Start and End scripts.
                    if (hireData.AdHireData.ExchangeVersion == IdentConstants.Exchange_2007)
                    {
                        this.reportProgress(30, "Creating Exchange 2007 mailbox");
                        hireProcessorExchange2007 = new BelneZo.HireProcessorExchange2007(hireData.AdHireData, this.ProgressUpdateHandler);
                        hireProcessorExchange2007.createExchange2007Mailbox();
                    }
                    else if (hireData.AdHireData.ExchangeVersion == IdentConstants.Exchange_2010_2013)
                    {
                        this.reportProgress(30, "Creating Exchange 2010 mailbox");
                        hireProcessorExchange2010 = new BelneZo.HireProcessorExchange2010(hireData.AdHireData, this.ProgressUpdateHandler, this.notificationMessageStore);
                        // Only the 2010/2013 path uses the username and password passed to doHire.
                        hireProcessorExchange2010.createExchange2010Mailbox(username, password);

                    }

                    //if run custom script flag is true, run the end task of Exchange task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.Exchange, CustomScript.RUNAT.End) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at End (Exchange). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }

                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new Exchange account", e);
                this.reportProgress(10, "Exchange account creation failed: " + e.Message);

                if (this.RunningInUIMode)
                {
                    throw e;
                }

            }

            try
            {

                if (hireData.LyncAccountChecked)
                {

                    //if run custom script flag is true, run the start task of SkypeForBusiness task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked &&  
                        !customScriptManager.checkAndRunCustomScript(ITSystem.SkypeForBusiness, CustomScript.RUNAT.Start) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Lync). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }

                    // The Lync, Office 365, AD and Exchange 2010 processors all receive the same
                    // notificationMessageStore as this processor.
                    hireProcessorLync = new BelneZo.HireProcessorLync(hireData.AdHireData, this.ProgressUpdateHandler, this.notificationMessageStore);

                    this.reportProgress(55, "Creating Lync account");
                    hireProcessorLync.createLyncAccount();
                    this.reportProgress(56, "Lync account creation finished");

                    //if run custom script flag is true, run the end task of Lync task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked  && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.SkypeForBusiness, CustomScript.RUNAT.End) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at End (Lync). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new Lync account", e);
                this.reportProgress(16, "Lync account creation failed: " + e.Message);

                if (this.RunningInUIMode)
                {
                    throw e;
                }
            }
            try
            {


                //if run custom script flag is true, run the start task of Office365 task type
                if (hireData.Office365AccountChecked)
                {

                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.Office365, CustomScript.RUNAT.Start) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (Office365). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }


                    this.reportProgress(25, "Processing Office 365 account");
                    hireProcessorOffice365 = new BelneZo.HireProcessorOffice365(hireData.AdHireData, this.ProgressUpdateHandler, this.notificationMessageStore);
                    hireProcessorOffice365.createOffice365Account();


                    //if run custom script flag is true, run the end task of Office365 task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked  && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.Office365, CustomScript.RUNAT.End) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at End (Office365). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new Office365 account", e);
                this.reportProgress(25, "Office365 account creation failed: " + e.Message);
                if (this.RunningInUIMode)
                {
                    throw e;
                }


            }

            try
            {
                //if run custom script flag is true, run the start task of SalesForce task type
                if (hireData.SalesForceAccountChecked)
                {

                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) &&
                        hireData.RunCustomScriptChecked &&
                        !customScriptManager.checkAndRunCustomScript(ITSystem.SalesForce, CustomScript.RUNAT.Start) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (SalesForce). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }


                    this.reportProgress(30, "Creating SalesForce user account");
                    // SalesForce gets progress by subscribing to its own ProgressHandler event
                    // rather than through its constructor.
                    saleForceProcessor = new ZSalesForceProcessor.SaleForceProcessor(this.notificationMessageStore);
                    saleForceProcessor.ProgressHandler += this.ProgressUpdateHandler;
                    saleForceProcessor.createSalesForceAccount(hireData.salesForceData);

                    //if run custom script flag is true, run the end task of SalesForce task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked  && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.SalesForce, CustomScript.RUNAT.End) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at End (SalesForce). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new SalesForce account", e);
                this.reportProgress(30, "SalesForce account creation failed: " + e.Message);

                if (this.RunningInUIMode)
                {
                    throw e;
                }
            }

            try
            {
                //if run custom script flag is true, run the start task of WebEx task type
                if (hireData.WebExChecked)
                {

                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.WebEx, CustomScript.RUNAT.Start) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at Start (WebEx). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }


                    this.reportProgress(70, "Creating WebEx user account");
                    webExProcessor = new WebEx.HireProcesorWebEx(hireData.WebExData, this.notificationMessageStore);
                    // WebEx reports failure through the result object, not an exception. Outside
                    // UI mode a failed result is only reported, and the WebEx End script still
                    // runs.
                    WebEx.WebExServiceResult result = webExProcessor.createWebExAccount();

                    if (result.Succeded)
                    {
                        this.reportProgress(70, "Creating WebEx user account succeeded");
                    }
                    else
                    {
                        this.reportProgress(70, "Creating WebEx user account failed. Check log file for detail");

                        if (this.RunningInUIMode)
                        {
                            // In UI mode the failure reason becomes an exception, which is caught
                            // just below and rethrown with the same message.
                            throw new Exception(result.Reason);
                        }
                    }

                    //if run custom script flag is true, run the end task of WebEx task type
                    if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                        hireData.RunCustomScriptChecked  && 
                        !customScriptManager.checkAndRunCustomScript(ITSystem.WebEx, CustomScript.RUNAT.End) )
                    {
                        LoggerSimple.LogError("Custom script signaled to stop further execution at End (WebEx). Throwing to trigger catch.");
                        throw new Exception("Custom script returned stop signal.");
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new WebEx account", e);
                this.reportProgress(70, "WebEx account creation failed: " + e.Message);
                if (this.RunningInUIMode)
                {
                    // The caller receives a new plain Exception carrying the same message, not the
                    // caught object.
                    throw new Exception( e.Message);
                }
            }



            // Runs after all systems whatever their outcome, and outside any try block, so an
            // error here propagates in every mode. It passes the hire's NIS domain and uid to the
            // work domain's cache file, and is skipped when no NIS domain is set.
            if ( ! String.IsNullOrWhiteSpace(hireData.AdHireData.AD_Nis_Domain))
            {
                AdDomainCacheFile.getInstance(hireData.AdHireData.WorkDomain).updateNisMaxUid(hireData.AdHireData.AD_Nis_Domain, hireData.AdHireData.AD_Nis_UID);

            }

            try
            {
                // The summary log is cleared on every run, even when no summary is requested, so
                // getSummaryReport afterwards reflects only this hire.
                UserSummaryLogger.clear();
                string userName = hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName);
                if ( hireData.GenerateUserSummaryChecked )
                {
                    this.reportProgress(91, "generating user summary");

                    UserSummaryLogger.Log("");
                    UserSummaryLogger.Log("--------------------- User summary for: " + userName + " ---------------------");
                    
                    // Summaries come only from the AD, Exchange 2010 and Lync processors that were
                    // created; the other systems add nothing here.
                    if (hireProcessorAd != null)
                    {
                        hireProcessorAd.generateUseSummaruAd();
                    }

                    if (hireProcessorExchange2010 != null)
                    {
                        hireProcessorExchange2010.generateUserSummaryExchange();
                    }

                    if (hireProcessorLync != null)
                    {
                        hireProcessorLync.generateUserSummaryLync();
                    }

                    UserSummaryLogger.Log("--------------------- User summary for: " + userName + " ---------------------");
                    UserSummaryLogger.Log("");
                    
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),"Failed to create new account", e);

                if (this.RunningInUIMode)
                {
                    throw e;
                }
            }



            // The AD processor exists whenever AD was chosen, even after a failure.
            // adCreationSuccessed limits these steps to hires whose account call and AD End script
            // returned.
            if ( hireProcessorAd != null && adCreationSuccessed)
            {

                // The wait itself happens inside waitForUserCreated, and the message states three
                // minutes. Not seeing the user throws in every mode, which skips the home folder,
                // the profile and the overall End script.
                if (!hireProcessorAd.waitForUserCreated(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName)))
                {
                    string message = "Timed out waiting 3 minutes for the new AD user to become visible; home folder and profile setup skipped.";
                    LoggerSimple.LogError(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName), message);
                    this.reportProgress(100, "Failed to wait for new AD user: " + message);
                    throw new Exception(message);
                }

                var homeFolderPath = hireData.AdHireData.getAdPropertyAsString(AdUserProperty.HomeDirectory);
                var homeFolderPermission = hireData.AdHireData.HomeFolderPermission;

                // Both a home directory path and a permission value are needed. If either is
                // blank, the permission step is skipped, but the profile step still runs.
                if ( !String.IsNullOrWhiteSpace(homeFolderPath) && !String.IsNullOrWhiteSpace(homeFolderPermission))
                {

                    // Up to 25 attempts, with a 5 second sleep after each failure including the
                    // last, so 25 failures cost about 125 seconds of waiting. After that the loop
                    // ends without an error and the profile step still runs.
                    int retry = 25;

                    for (int i = 0; i < retry; i++)
                    {
                        bool sucess = hireProcessorAd.setHomeFolderPermission(homeFolderPath, homeFolderPermission);
                        if (sucess)
                        {
                            break;
                        }
                        else
                        {
                            this.reportProgress(100, "Failed to set home folder permission. Wait 5 seconds for new account data get populated and retry");
                            System.Threading.Thread.Sleep(5000);
                        }

                    }

                }

                // Runs once, without retry, after the home folder step.
                hireProcessorAd.createUserProfileAndSetPermission();


            }


            //if run custom script flag is true, run the end task of All task type
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.CustomScript) && 
                hireData.RunCustomScriptChecked && 
                !customScriptManager.checkAndRunCustomScript(ITSystem.All, CustomScript.RUNAT.End) )
            {
                // The overall End script runs last and outside any try block, so its stop signal
                // reaches the caller in every mode, after the accounts have already been made.
                LoggerSimple.LogError("Custom script signaled to stop further execution at End (ALL). Throwing to trigger catch.");
                throw new Exception("Custom script returned stop signal.");
            }

            // Only reached when nothing above threw.
            this.reportProgress(100, "All tasks are done");

        }

        //does nothing for now.
        private void generateUserSummary()
        {


        }

        /// <summary>
        /// Returns the text collected by UserSummaryLogger, so it only holds this hire's summary
        /// after doHire has run; asHtml is passed straight through.
        /// </summary>
        internal String getSummaryReport(Boolean asHtml)
        {
            return UserSummaryLogger.getSummaryReport(asHtml);
        }





    }
}
