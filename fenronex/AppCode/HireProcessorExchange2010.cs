/*
 * Provisions an Exchange 2010 mailbox for a new hire over a remote PowerShell session, sending one
 * cmdlet per step to the server named in the hire record. The constructor stores the hire record
 * and the progress callback. createExchange2010Mailbox then opens a single runspace and polls
 * Get-User until Exchange can see the directory account. It passes that runspace to the private
 * steps in a fixed order: enable the mailbox, optionally add an archive, apply Set-Mailbox
 * settings, optionally grant full access, and optionally enable unified messaging. Each step
 * builds a Command, adds parameters only for values that are set, runs it in a fresh pipeline
 * through AdUtil.invokePipeLine, and turns pipeline errors into an exception. Two static methods
 * open their own short-lived runspaces with the same connection settings, one to test connectivity
 * and one to run Enable-RemoteMailbox.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Threading;
using BelneZo;
using SelvaTor;

namespace FenroNex.AppCode {
  /// <summary>
  /// Keeps no fields of its own; every instance method reads the inherited currentHire that the
  /// constructor assigns.
  /// </summary>
  public class HireProcessorExchange2010 : AbstractProcessor {

    /// <summary>
    /// Stores the hire record that every step reads. The handler is kept as ProgressHandler for
    /// progress reporting.
    /// </summary>
    public HireProcessorExchange2010(NewHire hireData, HireProgressHandler updateHandler) {
      currentHire = hireData;
      ProgressHandler = updateHandler;
    }
    
    //*** exchange 2010
    public void createExchange2010Mailbox() {
      // When ADaccountChecked is set, waits five seconds before connecting so the new account can
      // replicate. The log line is written after the pause, not before it.
      if (currentHire.ADaccountChecked) {
        Thread.Sleep(5 * 1000);
        LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Sleeping for 5 seconds to ensure AD object is replicated ");
      }

      LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Connecting to " + currentHire.Exchange2010Server);
      // Every step below shares this runspace, and the using block closes it when they finish or
      // when one of them throws.
      using (Runspace runspace = openExchange2010Runspace()) {
        bool DOEStheUSERexist_Exchange = false;
        int checks = 0;
        // Polls up to 100 times, and each miss sleeps 5 seconds inside
        // waitForAdUserSeenOnExchange. An account Exchange never sees therefore costs about 100 ×
        // 5 = 500 seconds before the loop stops, and the mailbox steps then run whatever the
        // result.
        do {
          LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Verifying Exchange can see the AD object ");
          // The flag goes in and comes back. Once a check succeeds it stays true and the loop
          // ends.
          DOEStheUSERexist_Exchange = waitForAdUserSeenOnExchange(runspace, DOEStheUSERexist_Exchange);
        } while (!DOEStheUSERexist_Exchange && ++checks < 100);

        // This is the only progress report in this class, sent with the value 35 just before
        // mailbox creation.
        reportProgress(35, "Enabling mailbox for Exchange 2010");
        // Runs first because every later cmdlet targets the mailbox it creates. Its failures are
        // logged inside the method and not rethrown, so the later steps still run.
        enableExchange2010MailboxeForUser(runspace);
        // Runs before Set-Mailbox, which adds the archive quotas only under this same condition.
        if (currentHire.Exchange2010ArchiveDatabase != null) {
          setExchange2010MailboxDatabase(runspace);
        }
        setExchange2010MaiboxSetting(runspace);
        if (currentHire.GrantFullAccessPermissionTo != null) {
          grantExchange2010MailboxPermission(runspace);
        }
        // Unified messaging comes last because both its cmdlets identify the mailbox created
        // above.
        if (currentHire.ExchangeUM_Enabled) {
          enableUMForExchange2010Mailbox(runspace);
        }
      }
    }

    //*** Enable UM mailbox
    private void enableUMForExchange2010Mailbox(Runspace runspace) {
      // Runs two cmdlets in sequence on the shared runspace. Enable-UMMailbox sends the policy and
      // optional dial values, then, after a pause, Set-UMMailbox sends the feature switches. A
      // pipeline error from either is logged and thrown, which ends createExchange2010Mailbox.
      LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Running Enable-UMMailbox for " + currentHire.UPNname);
      Command cmd_EnableUMMailbox = new Command("Enable-UMMailbox");
      cmd_EnableUMMailbox.Parameters.Add("Identity", currentHire.UPNname); //email is used to identify target mailbox. UPNname is used because SID is not available yet.
      cmd_EnableUMMailbox.Parameters.Add("DomainController", getSpecifiedDC());
      cmd_EnableUMMailbox.Parameters.Add("UMMailboxPolicy", currentHire.ExchangeUM_MailboxPolicy);

      // Each optional UM value is added only when non-null, so an unset field leaves that
      // parameter off the command.
      if (currentHire.ExchangeUM_Extensions != null) {
        cmd_EnableUMMailbox.Parameters.Add("Extensions", currentHire.ExchangeUM_Extensions);
      }
      if (currentHire.ExchangeUM_NotifyEmail != null) {
        cmd_EnableUMMailbox.Parameters.Add("NotifyEmail", currentHire.ExchangeUM_NotifyEmail);
      }
      if (currentHire.ExchangeUM_PilotNumber != null) {
        cmd_EnableUMMailbox.Parameters.Add("PilotNumber", currentHire.ExchangeUM_PilotNumber);
      }
      if (currentHire.ExchangeUM_PIN != null) {
        cmd_EnableUMMailbox.Parameters.Add("PIN", currentHire.ExchangeUM_PIN);
      }
      // PINExpired is a plain bool, so exactly one of these two branches adds it and the flag is
      // always sent explicitly.
      if (currentHire.ExchangeUM_PINExpired) {
        cmd_EnableUMMailbox.Parameters.Add("PINExpired", true);
      }
      if (currentHire.ExchangeUM_PINExpired == false) {
        cmd_EnableUMMailbox.Parameters.Add("PINExpired", false);
      }
      if (currentHire.ExchangeUM_SIPResourceIdentifier != null) {
        cmd_EnableUMMailbox.Parameters.Add("SIPResourceIdentifier", currentHire.ExchangeUM_SIPResourceIdentifier);
      }

      Pipeline m_Pipeline = runspace.CreatePipeline();
      m_Pipeline.Commands.Add(cmd_EnableUMMailbox);

      // The returned objects are ignored; success is judged only from the pipeline's error stream.
      AdUtil.invokePipeLine(m_Pipeline);
      if (m_Pipeline.Error.Count > 0) {
        // ReadToEnd drains every queued error, and each one is appended with CRLF so the log and
        // the exception list them line by line.
        Object errors = m_Pipeline.Error.ReadToEnd();
        string finalError = "";
        if (errors is Collection<object>) {
          foreach (Object error in (Collection<object>)errors) {
            finalError += error.ToString();
            finalError += "\r\n";
          }
        }
        LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + finalError);
        throw new Exception("Failed with pipeline error: " + finalError);
      }
      m_Pipeline.Dispose();

      // ** pause 5 secs to wait the enable-ummailbox, otherwise, set-ummailbox won't work
      Thread.Sleep(5 * 1000);

      LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Running Set-UMMailbox for " + currentHire.UPNname);

      {
        Command cmd_SetUMMailbox = new Command("Set-UMMailbox");
        cmd_SetUMMailbox.Parameters.Add("Identity", currentHire.UPNname); //email is used to identify target mailbox. UPNname is used because SID is not available yet.

        cmd_SetUMMailbox.Parameters.Add("DomainController", getSpecifiedDC());

        if (currentHire.ExchangeUM_AirSyncNumbers != null) {
          cmd_SetUMMailbox.Parameters.Add("AirSyncNumbers", currentHire.ExchangeUM_AirSyncNumbers);
        }
        // Added as a switch with no value, so it is sent only when true and left off otherwise.
        if (currentHire.ExchangeUM_AllowUMCallsFromNonUsers) {
          cmd_SetUMMailbox.Parameters.Add("AllowUMCallsFromNonUsers");
        }
        if (currentHire.ExchangeUM_OperatorNumber != null) {
          cmd_SetUMMailbox.Parameters.Add("OperatorNumber", currentHire.ExchangeUM_OperatorNumber);
        }
        // Only these three enum values set UMSMSNotificationOption, sent as the enum name string.
        // Any other value leaves the parameter off.
        if (currentHire.ExchangeUMSMSNotificationOption == ExchangeUM_UMSMSNotificationOption.None) {
          cmd_SetUMMailbox.Parameters.Add("UMSMSNotificationOption", ExchangeUM_UMSMSNotificationOption.None.ToString());
        }
        if (currentHire.ExchangeUMSMSNotificationOption == ExchangeUM_UMSMSNotificationOption.VoiceMail) {
          cmd_SetUMMailbox.Parameters.Add("UMSMSNotificationOption", ExchangeUM_UMSMSNotificationOption.VoiceMail.ToString());
        }
        if (currentHire.ExchangeUMSMSNotificationOption == ExchangeUM_UMSMSNotificationOption.VoiceMailAndMissedCalls) {
          cmd_SetUMMailbox.Parameters.Add("UMSMSNotificationOption", ExchangeUM_UMSMSNotificationOption.VoiceMailAndMissedCalls.ToString());
        }

        // Bools
        if (currentHire.ExchangeUM_AnonymousCallersCanLeaveMessages) {
          // Each of the following bools is paired with its negation, so every one is sent
          // explicitly as true or false on every run.
          cmd_SetUMMailbox.Parameters.Add("AnonymousCallersCanLeaveMessages", true);
        }
        if (!currentHire.ExchangeUM_AnonymousCallersCanLeaveMessages) {
          cmd_SetUMMailbox.Parameters.Add("AnonymousCallersCanLeaveMessages", false);
        }
        if (currentHire.ExchangeUM_AutomaticSpeechRecognitionEnabled) {
          cmd_SetUMMailbox.Parameters.Add("AutomaticSpeechRecognitionEnabled", true);
        }
        if (!currentHire.ExchangeUM_AutomaticSpeechRecognitionEnabled) {
          cmd_SetUMMailbox.Parameters.Add("AutomaticSpeechRecognitionEnabled", false);
        }
        if (currentHire.ExchangeUM_CallAnsweringRulesEnabled) {
          cmd_SetUMMailbox.Parameters.Add("CallAnsweringRulesEnabled", true);
        }
        if (!currentHire.ExchangeUM_CallAnsweringRulesEnabled) {
          cmd_SetUMMailbox.Parameters.Add("CallAnsweringRulesEnabled", false);
        }
        if (currentHire.ExchangeUM_FaxEnabled) {
          cmd_SetUMMailbox.Parameters.Add("FaxEnabled", true);
        }
        if (!currentHire.ExchangeUM_FaxEnabled) {
          cmd_SetUMMailbox.Parameters.Add("FaxEnabled", false);
        }
        if (currentHire.ExchangeUM_MissedCallNotificationEnabled) {
          cmd_SetUMMailbox.Parameters.Add("MissedCallNotificationEnabled", true);
        }
        if (!currentHire.ExchangeUM_MissedCallNotificationEnabled) {
          cmd_SetUMMailbox.Parameters.Add("MissedCallNotificationEnabled", false);
        }
        if (currentHire.ExchangeUM_PinlessAccessToVoiceMailEnabled) {
          cmd_SetUMMailbox.Parameters.Add("PinlessAccessToVoiceMailEnabled", true);
        }
        if (!currentHire.ExchangeUM_PinlessAccessToVoiceMailEnabled) {
          cmd_SetUMMailbox.Parameters.Add("PinlessAccessToVoiceMailEnabled", false);
        }
        if (currentHire.ExchangeUM_PlayOnPhoneEnabled) {
          cmd_SetUMMailbox.Parameters.Add("PlayOnPhoneEnabled", true);
        }
        if (!currentHire.ExchangeUM_PlayOnPhoneEnabled) {
          cmd_SetUMMailbox.Parameters.Add("PlayOnPhoneEnabled", false);
        }
        if (currentHire.ExchangeUM_SubscriberAccessEnabled) {
          cmd_SetUMMailbox.Parameters.Add("SubscriberAccessEnabled", true);
        }
        if (!currentHire.ExchangeUM_SubscriberAccessEnabled) {
          cmd_SetUMMailbox.Parameters.Add("SubscriberAccessEnabled", false);
        }
        if (currentHire.ExchangeUM_TUIAccessToCalendarEnabled) {
          cmd_SetUMMailbox.Parameters.Add("TUIAccessToCalendarEnabled", true);
        }
        if (!currentHire.ExchangeUM_TUIAccessToCalendarEnabled) {
          cmd_SetUMMailbox.Parameters.Add("TUIAccessToCalendarEnabled", false);
        }
        Pipeline m_SetUMMailboxPipeLine = runspace.CreatePipeline();
        m_SetUMMailboxPipeLine.Commands.Add(cmd_SetUMMailbox);

        // Set-UMMailbox runs only after the pause above, and a failure here leaves UM enabled but
        // with these settings unapplied.
        AdUtil.invokePipeLine(m_SetUMMailboxPipeLine);

        if (m_SetUMMailboxPipeLine.Error.Count > 0) {
          Object errors = m_SetUMMailboxPipeLine.Error.Read();
          string finalError = "";
          if (errors is Collection<ErrorRecord>) {
            foreach (ErrorRecord error in (Collection<ErrorRecord>)errors) {
              finalError += error.ToString();
              finalError += "\r\n";
            }
          }
          // Logs against the account name and then throws. createExchange2010Mailbox does not
          // catch it, so no later step runs.
          LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + finalError);
          throw new Exception("Failed with pipeline error: " + finalError);
        }
        m_SetUMMailboxPipeLine.Dispose();
      }
    }

    //*** Exchange: set mailbox permission
    private void grantExchange2010MailboxPermission(Runspace runspace) {

      // Grants the account in GrantFullAccessPermissionTo full access to the new mailbox. Unlike
      // the UM step, a pipeline error here throws without writing its own log entry.
      LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: Running Add-MailboxPermission for " + currentHire.GrantFullAccessPermissionTo);
      Command m_addPermissionCommand = new Command("Add-MailboxPermission");
      m_addPermissionCommand.Parameters.Add("Identity", currentHire.UPNname); //email is used to identify target mailbox.
      m_addPermissionCommand.Parameters.Add("DomainController", getSpecifiedDC());
      m_addPermissionCommand.Parameters.Add("User", currentHire.GrantFullAccessPermissionTo);
      m_addPermissionCommand.Parameters.Add("AccessRights", "fullaccess");
      Pipeline m_SetMailboxPipeline = runspace.CreatePipeline();
      m_SetMailboxPipeline.Commands.Add(m_addPermissionCommand);

      AdUtil.invokePipeLine(m_SetMailboxPipeline);
      if (m_SetMailboxPipeline.Error.Count > 0) {
        Object errors = m_SetMailboxPipeline.Error.Read();
        string finalError = "";
        if (errors is Collection<ErrorRecord>) {
          foreach (ErrorRecord error in (Collection<ErrorRecord>)errors) {
            finalError += error.ToString();
            finalError += "\r\n";
          }

        }
        throw new Exception("Failed with pipeline error: " + finalError);
      }
      m_SetMailboxPipeline.Dispose();
    }

    //*** Exchange: set mailbox setting
    private void setExchange2010MaiboxSetting(Runspace runspace) {

      // Gathers all post-creation settings into one Set-Mailbox call, so a single error fails them
      // all together. Each optional field is added only when non-null.
      LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: Running Set-Mailbox ");
      Command m_command = new Command("Set-Mailbox");
      m_command.Parameters.Add("Identity", currentHire.UPNname); //email is used to identify target mailbox. UPNname is used because SID is not available yet.
      m_command.Parameters.Add("DomainController", getSpecifiedDC());

      // HiddenfromGAL is a bool and exactly one branch runs, so the hidden flag is always written,
      // as 1 or 0.
      if (currentHire.HiddenfromGAL) {
        m_command.Parameters.Add("HiddenFromAddressListsEnabled", Int32.Parse("1"));
      }
      if (!currentHire.HiddenfromGAL) {
        m_command.Parameters.Add("HiddenFromAddressListsEnabled", Int32.Parse("0"));
      }

      //managedfolderpolicy
      if (currentHire.Exchange2010ManagedFolderPolicy != null) {
        // The policy value and the ManagedFoldermailboxPolicyallowed switch are added together;
        // the switch is never sent alone.
        m_command.Parameters.Add("ManagedFoldermailboxPolicy", currentHire.Exchange2010ManagedFolderPolicy);
        m_command.Parameters.Add("ManagedFoldermailboxPolicyallowed");
      }

      // CustomAttribute1 to 15 map one-to-one to cmdlet parameters of the same names. A null skips
      // that attribute, while an empty string, being non-null, is still sent.
      if (currentHire.CustomAttribute1 != null) {
        m_command.Parameters.Add("CustomAttribute1", currentHire.CustomAttribute1);
      }
      if (currentHire.CustomAttribute2 != null) {
        m_command.Parameters.Add("CustomAttribute2", currentHire.CustomAttribute2);
      }
      if (currentHire.CustomAttribute3 != null) {
        m_command.Parameters.Add("CustomAttribute3", currentHire.CustomAttribute3);
      }
      if (currentHire.CustomAttribute4 != null) {
        m_command.Parameters.Add("CustomAttribute4", currentHire.CustomAttribute4);
      }
      if (currentHire.CustomAttribute5 != null) {
        m_command.Parameters.Add("CustomAttribute5", currentHire.CustomAttribute5);
      }
      if (currentHire.CustomAttribute6 != null) {
        m_command.Parameters.Add("CustomAttribute6", currentHire.CustomAttribute6);
      }
      if (currentHire.CustomAttribute7 != null) {
        m_command.Parameters.Add("CustomAttribute7", currentHire.CustomAttribute7);
      }
      if (currentHire.CustomAttribute8 != null) {
        m_command.Parameters.Add("CustomAttribute8", currentHire.CustomAttribute8);
      }
      if (currentHire.CustomAttribute9 != null) {
        m_command.Parameters.Add("CustomAttribute9", currentHire.CustomAttribute9);
      }
      if (currentHire.CustomAttribute10 != null) {
        m_command.Parameters.Add("CustomAttribute10", currentHire.CustomAttribute10);
      }
      if (currentHire.CustomAttribute11 != null) {
        m_command.Parameters.Add("CustomAttribute11", currentHire.CustomAttribute11);
      }
      if (currentHire.CustomAttribute12 != null) {
        m_command.Parameters.Add("CustomAttribute12", currentHire.CustomAttribute12);
      }
      if (currentHire.CustomAttribute13 != null) {
        m_command.Parameters.Add("CustomAttribute13", currentHire.CustomAttribute13);
      }
      if (currentHire.CustomAttribute14 != null) {
        m_command.Parameters.Add("CustomAttribute14", currentHire.CustomAttribute14);
      }
      if (currentHire.CustomAttribute15 != null) {
        m_command.Parameters.Add("CustomAttribute15", currentHire.CustomAttribute15);
      }
      if (currentHire.ForwardTo != null) {
        m_command.Parameters.Add("ForwardingAddress", currentHire.ForwardTo);
        // DeliverToMailboxAndForward is sent only alongside a forwarding address, and only as 1.
        // With the flag off the parameter is omitted.
        if (currentHire.DeliverMessagetobothforwarding) {
          m_command.Parameters.Add("DeliverToMailboxAndForward", Int32.Parse("1"));
        }
      }
      if (currentHire.PrimarySMTPAddress != null) {
        m_command.Parameters.Add("PrimarySmtpAddress", currentHire.PrimarySMTPAddress);
        // Setting a primary address also sends EmailAddressPolicyEnabled as 0, so the address
        // policy does not replace the value given here.
        m_command.Parameters.Add("EmailAddressPolicyEnabled", 0);
      }
      if (currentHire.GrantSendAsPermissionTo != null) {
        // The value of GrantSendAsPermissionTo is sent as the GrantSendOnBehalfTo parameter.
        m_command.Parameters.Add("GrantSendOnBehalfTo", currentHire.GrantSendAsPermissionTo);
      }

      // Archive quotas need both a value and an archive database. The value gets an MB suffix by
      // string concatenation, so 2048 becomes "2048MB".
      if (currentHire.ExchangeArchiveQuota != null && currentHire.Exchange2010ArchiveDatabase != null) { //archive quota
        string archiveQuota = currentHire.ExchangeArchiveQuota + "MB";
        m_command.Parameters.Add("ArchiveQuota", archiveQuota);
      }
      if (currentHire.ExchangeArchiveWarningQuota != null && currentHire.Exchange2010ArchiveDatabase != null) { //archive warning quota
        string archiveWarning = currentHire.ExchangeArchiveWarningQuota + "MB";
        m_command.Parameters.Add("ArchiveWarningQuota", archiveWarning);
      }
      // The three mailbox quotas follow the same rule, for example a ProhibitSendAt of 900 is sent
      // as "900MB".
      if (currentHire.IssueWarningAt != null) {
        string prohibitMessage = currentHire.IssueWarningAt + "MB";
        m_command.Parameters.Add("IssueWarningQuota", prohibitMessage);
      }
      if (currentHire.ProhibitSendAt != null) {
        string sendProhibit = currentHire.ProhibitSendAt + "MB";
        m_command.Parameters.Add("ProhibitSendQuota", sendProhibit);
      }
      if (currentHire.ProhibitSendandReceiveAt != null) {
        string sendReceiveProhibit = currentHire.ProhibitSendandReceiveAt + "MB";
        m_command.Parameters.Add("ProhibitSendReceiveQuota", sendReceiveProhibit);
      }
      // If any of the three mailbox quotas is given, database defaults are switched off so the
      // per-mailbox limits above take effect. Archive quotas do not count toward this check.
      if (currentHire.IssueWarningAt != null ||
          currentHire.ProhibitSendAt != null ||
          currentHire.ProhibitSendandReceiveAt != null
          ) {
        m_command.Parameters.Add("UseDatabaseQuotaDefaults", false);
      }

      // Passed as stored, with no unit added, unlike the quotas.
      if (currentHire.Keepdeleteditemsfor != null) {
        m_command.Parameters.Add("RetainDeletedItemsFor", currentHire.Keepdeleteditemsfor);
      }
      Pipeline m_SetMailboxPipeline = runspace.CreatePipeline();
      m_SetMailboxPipeline.Commands.Add(m_command);

      // Runs the whole Set-Mailbox command once. Any queued error throws and stops the steps after
      // it.
      AdUtil.invokePipeLine(m_SetMailboxPipeline);
      if (m_SetMailboxPipeline.Error.Count > 0) {
        Object errors = m_SetMailboxPipeline.Error.Read();
        string finalError = "";
        if (errors is Collection<ErrorRecord>) {
          foreach (ErrorRecord error in (Collection<ErrorRecord>)errors) {
            finalError += error.ToString();
            finalError += "\r\n";
          }

        }
        throw new Exception("Failed with pipeline error: " + finalError);
      }
      m_SetMailboxPipeline.Dispose();

    }

    /// <summary>
    /// Enables an archive with the Archive switch on the database named in
    /// Exchange2010ArchiveDatabase. It identifies the account by SamAccountName, where the other
    /// steps use UPNname.
    /// </summary>
    private void setExchange2010MailboxDatabase(Runspace runspace) {
      Command cmd_EnableMailbox = new Command("Enable-Mailbox");
      cmd_EnableMailbox.Parameters.Add("DomainController", getSpecifiedDC());
      cmd_EnableMailbox.Parameters.Add("Identity", currentHire.SamAccountName);
      cmd_EnableMailbox.Parameters.Add("Archive");
      cmd_EnableMailbox.Parameters.Add("ArchiveDatabase", currentHire.Exchange2010ArchiveDatabase);

      Pipeline m_Pipeline = runspace.CreatePipeline();
      m_Pipeline.Commands.Add(cmd_EnableMailbox);

      LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: Running Enable-Mailbox -Archive ");
      AdUtil.invokePipeLine(m_Pipeline);
      if (m_Pipeline.Error.Count > 0) {
        Object errors = m_Pipeline.Error.Read();
        string finalError = "";
        if (errors is Collection<ErrorRecord>) {
          foreach (ErrorRecord error in (Collection<ErrorRecord>)errors) {
            finalError += error.ToString();
            finalError += "\r\n";
          }
        }
        throw new Exception("Failed with pipeline error: " + finalError);
      }
      m_Pipeline.Dispose();
    }

    //*** enable exchange mailbox
    private void enableExchange2010MailboxeForUser(Runspace runspace) {
      // Creates the mailbox with Alias set to SamAccountName. Database, retention and ActiveSync
      // policies are sent only when set, so a null database leaves placement to Exchange.
      LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: Enabling mailbox ");
      Command cmdEnableMailbox = new Command("Enable-Mailbox");
      cmdEnableMailbox.Parameters.Add("DomainController", getSpecifiedDC());
      cmdEnableMailbox.Parameters.Add("Identity", currentHire.UPNname);
      cmdEnableMailbox.Parameters.Add("Alias", currentHire.SamAccountName);
      if (currentHire.Exchange2010MailboxDatabase != null) {
        cmdEnableMailbox.Parameters.Add("Database", currentHire.Exchange2010MailboxDatabase);
      }
      if (currentHire.Exchange2010RetentionPolicy != null) {
        cmdEnableMailbox.Parameters.Add("RetentionPolicy", currentHire.Exchange2010RetentionPolicy);
      }
      if (currentHire.Exchange2010ActiveSyncPolicy != null) {
        cmdEnableMailbox.Parameters.Add("ActiveSyncmailboxpolicy", currentHire.Exchange2010ActiveSyncPolicy);
      }
      // The catch covers both the pipeline run and the exception thrown for its errors. A failure
      // is logged and swallowed, so createExchange2010Mailbox carries on to the next steps.
      try {
        Pipeline m_Pipeline = runspace.CreatePipeline();
        m_Pipeline.Commands.Add(cmdEnableMailbox);
        AdUtil.invokePipeLine(m_Pipeline);
        if (m_Pipeline.Error.Count > 0) {
          Object errors = m_Pipeline.Error.Read();
          string finalError = "";
          if (errors is Collection<ErrorRecord>) {
            foreach (ErrorRecord error in (Collection<ErrorRecord>)errors) {
              finalError += error.ToString();
              finalError += "\r\n";
            }

          }
          throw new Exception("Failed with pipeline error: " + finalError);
        }
        m_Pipeline.Dispose();
      } catch (Exception ex) {
        LoggerSimple.LogError(currentHire.SamAccountName, "Failed to enable mailbox", ex);
      }
    }

    /// <summary>
    /// Runs one Get-User lookup by UPN against the chosen domain controller. A non-empty result
    /// sets the flag. An empty one logs and sleeps 5 seconds before returning, which paces the
    /// caller's loop. On a miss the incoming flag is returned unchanged and never reset to false.
    /// </summary>
    private bool waitForAdUserSeenOnExchange(Runspace runspace, bool DOEStheUSERexist_Exchange) {
      Command cmd_getExchangeUser = new Command("Get-User");
      cmd_getExchangeUser.Parameters.Add("Identity", currentHire.UPNname);
      cmd_getExchangeUser.Parameters.Add("DomainController", getSpecifiedDC());
      Pipeline m_Pipeline = runspace.CreatePipeline();
      m_Pipeline.Commands.Add(cmd_getExchangeUser);
      Collection<PSObject> Results = AdUtil.invokePipeLine(m_Pipeline);

      if (Results.Count != 0) {
        DOEStheUSERexist_Exchange = true;
        LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: AD object found ");
      }

      if (Results.Count == 0) {
        LoggerSimple.LogError(currentHire.SamAccountName, "Exchange: AD object NOT found. Sleeping for 5 seconds and will check again. ");
        Thread.Sleep(5 * 1000);
      }

      return DOEStheUSERexist_Exchange;

    }

    /// <summary>
    /// Builds the remote endpoint URI from the server name in the hire record and the Exchange
    /// configuration name, using Kerberos and no explicit credential. It opens the runspace before
    /// returning it, and the caller owns it and must dispose it.
    /// </summary>
    private Runspace openExchange2010Runspace() {
      PSCredential credential = null;
      string serverName = currentHire.Exchange2010Server;
      WSManConnectionInfo connInfo = new WSManConnectionInfo(new Uri("http://" + serverName + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
      connInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
      connInfo.SkipCACheck = true;
      connInfo.SkipCNCheck = true;
      connInfo.SkipRevocationCheck = true;
      Runspace runspace = RunspaceFactory.CreateRunspace(connInfo);
      LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: Opening connection");
      runspace.Open();
      LoggerSimple.LogInfo(currentHire.SamAccountName, "Exchange: Connection open. ");
      return (runspace);
    }

    /// <summary>
    /// Connectivity probe that opens and immediately disposes a runspace with the same settings as
    /// openExchange2010Runspace. It never throws: the result is "Succeeded", or "Failed: " followed
    /// by the exception message.
    /// </summary>
    public static string checkOpenExchange2010Runspace(string ex2010server) {
      try {
        PSCredential credential = null;
        WSManConnectionInfo connInfo = new WSManConnectionInfo(new Uri("http://" + ex2010server + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
        connInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
        connInfo.SkipCACheck = true;
        connInfo.SkipCNCheck = true;
        connInfo.SkipRevocationCheck = true;

        using (Runspace runspace = RunspaceFactory.CreateRunspace(connInfo)) {
          runspace.Open();
        }
        return "Succeeded";

      } catch (Exception ex) {
        return "Failed: " + ex.Message;
      }
    }

    /// <summary>
    /// Opens its own runspace to the given server and runs Enable-RemoteMailbox for the UPN, with
    /// no domain controller or other parameters. Pipeline errors are logged against the UPN, then
    /// caught, logged again and rethrown so the caller sees them.
    /// </summary>
    internal static void runEnableRemoteMailbox(string serverName, string upn) {
      try {
        PSCredential credential = null;
        WSManConnectionInfo connInfo = new WSManConnectionInfo(new Uri("http://" + serverName + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
        connInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
        connInfo.SkipCACheck = true;
        connInfo.SkipCNCheck = true;
        connInfo.SkipRevocationCheck = true;
        // This runspace is separate from the instance workflow, and the using block disposes it
        // even when the error below is thrown.
        using (Runspace runspace = RunspaceFactory.CreateRunspace(connInfo)) {
          runspace.Open();

          Command m_command = new Command("Enable-RemoteMailbox");
          m_command.Parameters.Add("Identity", upn);

          Pipeline m_Pipeline = runspace.CreatePipeline();
          m_Pipeline.Commands.Add(m_command);

          AdUtil.invokePipeLine(m_Pipeline);
          if (m_Pipeline.Error.Count > 0) {
            Object errors = m_Pipeline.Error.Read();
            string finalError = "";
            if (errors is Collection<ErrorRecord>) {
              foreach (ErrorRecord error in (Collection<ErrorRecord>)errors) {
                finalError += error.ToString();
                finalError += "\r\n";
              }

            }
            LoggerSimple.LogError(upn, "Failed to run  enable-remotemailbox with pipeline error: " + finalError);
            throw new Exception("Failed to run  enable-remotemailbox with pipeline error: " + finalError);
          }
        }
      } catch (Exception e) {
        LoggerSimple.LogError("Failed to run Enable-RemoteMailbox”: " + e.Message);
        throw;
      }
    }
  }
}
