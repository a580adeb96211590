/*
 * Shows a read-only summary of a new-hire account setup and records whether the user accepts it.
 * The caller assigns ADData and HireData and then opens the window. When the window loads, each
 * section whose flag is set in HireData gets its tab made visible and a text block built from the
 * matching settings. Optional string settings are listed only when non-empty, and most Boolean
 * settings are always written as Yes or No. After all sections are filled, the first visible tab
 * is selected, and the two button handlers store the answer in isConfirmed before closing, so the
 * caller reads that property once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using ZNCommon;
using System.DirectoryServices;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Linq;
using System.Text;
using Security;

namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ConfirmUser.xaml
    /// </summary>
    public partial class ConfirmUser : Window
    {
        #region Properties
        /// <summary>
        /// Preformatted text shown unchanged on the AD tab. It is read only when HireData is
        /// non-null and ADaccountChecked is true, and only during Window_Loaded, so it has to be
        /// assigned before the window loads; later changes are not picked up.
        /// </summary>
        public String ADData { get; set; }
        /// <summary>
        /// Source of every section on the dialog, read once in Window_Loaded. If it is null at that
        /// point, no tab is made visible and none is selected. Its AdHireData member is
        /// dereferenced by the Exchange, Lync, custom script, Office 365 and WebEx sections, so it
        /// must be non-null whenever any of those flags is set, or a NullReferenceException is
        /// thrown while loading.
        /// </summary>
        public HireData HireData { get; set; }
        /// <summary>
        /// The user's answer. Button_Click sets it to true and Button_Click_1 sets it to false,
        /// each just before closing. Closing the window any other way leaves whatever value it
        /// already held, which is false for a new instance.
        /// </summary>
        public bool isConfirmed { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// No data is read here; all content is filled in Window_Loaded, so the properties can be
        /// assigned after construction, as long as that happens before the window is shown.
        /// </summary>
        public ConfirmUser()
        {
            // Creates the controls declared in the markup. Every named element this class uses
            // later, such as tabAD, Contents_EM or tabConfirmUser, exists only after this call.
            InitializeComponent();
        }
        #endregion

        #region Window_Loaded
        /// <summary>
        /// Fills the dialog from HireData and ADData. The sections run in a fixed order: AD,
        /// Exchange, Lync, custom scripts, Office 365, SalesForce, then WebEx, each guarded by its
        /// own flag, so any combination can appear. Tabs are only ever set to Visible here and
        /// never hidden, so an unchecked section keeps the visibility the markup gives it. Example:
        /// with only LyncAccountChecked and WebExChecked true, those two tabs are shown and filled,
        /// and the closing loop selects whichever of them comes first in the tab control's item
        /// order.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A null HireData skips everything, including tab selection, so the window stays
            // exactly as the markup defines it.
            if (HireData != null)
            {
                //AD
                if (HireData.ADaccountChecked)
                {
                    // Shown only when the AD account option is set.
                    tabAD.Visibility = Visibility.Visible;
                    // ADData is displayed as-is with no formatting added here; a null value simply
                    // leaves the area empty.
                    Contents_AD.Content = ADData;
                }
                // Exchange
                if (HireData.ExchangeMailboxChecked)
                {
                    // The Exchange summary is built in one StringBuilder. AppendLine ends every
                    // entry with a newline, so each setting appears on its own row in the order
                    // the checks below are written.
                    tabEM.Visibility = Visibility.Visible;
                    // Every line below is appended in sequence, so reordering these blocks
                    // reorders the text the user sees.
                    StringBuilder strbEM = new StringBuilder();
                    //Version
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeVersion))
                    {
                        // Printed only when a version is set; the version-specific branch below
                        // runs whether or not this line was written.
                        strbEM.AppendLine("Exchange Version: " + HireData.AdHireData.ExchangeVersion);
                    }
                    //exchange version specific
                    if (HireData.AdHireData.ExchangeVersion == IdentConstants.Exchange_2007)
                    {
                        // The version string chooses which set of fields is listed. Only a value
                        // equal to the Exchange 2007 constant uses the 2007 fields; any other
                        // value falls through to the 2010 fields.
                        if (!string.IsNullOrEmpty(HireData.AdHireData.Exchange2007ManagedFolderPolicy))
                        {
                            // The 2007 branch lists up to three entries, folder policy, database
                            // and ActiveSync policy, each only when non-empty; it has no server
                            // line.
                            strbEM.AppendLine("Managed Folder Policy: " + HireData.AdHireData.Exchange2007ManagedFolderPolicy);
                        }

                        // Database name from the 2007-specific field, printed as stored.
                        if (!string.IsNullOrEmpty(HireData.AdHireData.Exchange2007MailboxDatabase))
                        {
                            strbEM.AppendLine("Mailbox Database: " + HireData.AdHireData.Exchange2007MailboxDatabase);
                        }

                        // ActiveSync policy is the last 2007-specific entry; the shared entries
                        // follow after the branch.
                        if (!string.IsNullOrEmpty(HireData.AdHireData.Exchange2007ActiveSyncPolicy))
                        {
                            strbEM.AppendLine("ActiveSync Policy: " + HireData.AdHireData.Exchange2007ActiveSyncPolicy);
                        }
                    }
                    else
                    {
                        // The 2010 branch lists up to four entries, adding an Exchange Server line
                        // between the folder policy and the database.
                        if (!String.IsNullOrEmpty(HireData.AdHireData.Exchange2010ManagedFolderPolicy))
                        {
                            strbEM.AppendLine("Managed Folder Policy: " + HireData.AdHireData.Exchange2010ManagedFolderPolicy);
                        }

                        // Server name printed only in the 2010 path, and only when set.
                        if (!string.IsNullOrEmpty(HireData.AdHireData.Exchange2010Server))
                        {
                            strbEM.AppendLine("Exchange Server: " + HireData.AdHireData.Exchange2010Server);
                        }

                        // Uses the 2010 database field; the 2007 field is ignored in this branch
                        // even if it holds a value.
                        if (!string.IsNullOrEmpty(HireData.AdHireData.Exchange2010MailboxDatabase))
                        {
                            strbEM.AppendLine("Mailbox Database: " + HireData.AdHireData.Exchange2010MailboxDatabase);
                        }

                        if (!string.IsNullOrEmpty(HireData.AdHireData.Exchange2010ActiveSyncPolicy))
                        {
                            // Last 2010-specific entry; from here on the entries are the same for
                            // both versions.
                            strbEM.AppendLine("ActiveSync Policy: " + HireData.AdHireData.Exchange2010ActiveSyncPolicy);
                        }
                    }
                    //UPN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.getAdPropertyAsString(AdUserProperty.UPN)))
                    {
                        // The UPN is fetched through getAdPropertyAsString twice, once for the
                        // test and once for the text. The same lookup is repeated on the Lync and
                        // WebEx tabs, so each of those tabs shows the UPN on its own.
                        strbEM.AppendLine("UPN: " + HireData.AdHireData.getAdPropertyAsString(AdUserProperty.UPN));
                    }

                    //Secondary SMTP Adderess
                    if (!string.IsNullOrEmpty(HireData.AdHireData.AdditionalSMTPAddress))
                    {
                        // Extra SMTP address, listed only when one is set.
                        strbEM.AppendLine("Additional SMTP Address: " + HireData.AdHireData.AdditionalSMTPAddress);
                    }

                    //Override SMTP address
                    if (!string.IsNullOrEmpty(HireData.AdHireData.PrimarySMTPAddress))
                    {
                        // Only a non-empty override produces this line; with no override, no
                        // primary address appears on this tab at all.
                        strbEM.AppendLine("Override Primary SMTP Address: " + HireData.AdHireData.PrimarySMTPAddress);
                    }

                    //Hidden from GAL
                    if (HireData.AdHireData.HiddenfromGAL)
                    {
                        // Boolean settings such as this one always produce a line reading Yes or
                        // No, unlike the string settings, which are left out when empty.
                        strbEM.AppendLine("Hidden from GAL: Yes");
                    }
                    else
                    {
                        // The No case is written explicitly, so the user can tell the flag was off
                        // and not just missing.
                        strbEM.AppendLine("Hidden from GAL: No");
                    }

                    //Grant Full Access Permission
                    if (!string.IsNullOrEmpty(HireData.AdHireData.GrantFullAccessPermissionTo))
                    {
                        // Full-access grantee, listed only when one is named.
                        strbEM.AppendLine("Grant Full Access Permission to: " + HireData.AdHireData.GrantFullAccessPermissionTo);
                    }

                    //Send As Permission
                    if (!string.IsNullOrEmpty(HireData.AdHireData.GrantSendAsPermissionTo))
                    {
                        // Printed under a send-on-behalf label whenever a grantee value is
                        // present.
                        strbEM.AppendLine("Grant this Permission to(Send on behalf): " + HireData.AdHireData.GrantSendAsPermissionTo);
                    }

                    //Forward TO
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ForwardTo))
                    {
                        // Forwarding target, listed only when set.
                        strbEM.AppendLine("Forward to(Delivery Option): " + HireData.AdHireData.ForwardTo);
                    }

                    if (HireData.AdHireData.DeliverMessagetobothforwarding)
                    {
                        // This line is always written, so the forwarding behaviour appears even
                        // when no Forward To address is set.
                        strbEM.AppendLine("Deliver Message to both (Forwarding & Mailbox Adderess: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Deliver Message to both (Forwarding & Mailbox Adderess: No");
                    }

                    //issue Warning At
                    if (!string.IsNullOrEmpty(HireData.AdHireData.IssueWarningAt))
                    {
                        // Quota values are strings and are printed unchanged; the MB unit in the
                        // label is not checked or converted here.
                        strbEM.AppendLine("Issue Warning At(MB): " + HireData.AdHireData.IssueWarningAt);
                    }

                    //Prohibit SendAt At(MB)
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ProhibitSendAt))
                    {
                        // Same pattern as the warning quota: shown only when a value is present,
                        // with no range check.
                        strbEM.AppendLine("Prohibit SendAt At(MB): " + HireData.AdHireData.ProhibitSendAt);
                    }

                    //Prohibit Send & Receive At(MB)
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ProhibitSendandReceiveAt))
                    {
                        // The third and highest quota setting, again printed as entered.
                        strbEM.AppendLine("Prohibit Send & Receive At(MB): " + HireData.AdHireData.ProhibitSendandReceiveAt);
                    }

                    //Keep deleted items
                    if (!string.IsNullOrEmpty(HireData.AdHireData.Keepdeleteditemsfor))
                    {
                        // Retention in days, shown as entered.
                        strbEM.AppendLine("Keep deleted items for(Days): " + HireData.AdHireData.Keepdeleteditemsfor);
                    }

                    //Archive Quota
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeArchiveQuota))
                    {
                        // Archive quotas are independent of the mailbox quotas above; each appears
                        // only when set.
                        strbEM.AppendLine("Archive Quota(MB): " + HireData.AdHireData.ExchangeArchiveQuota);
                    }

                    //Archive Warning Quota
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeArchiveWarningQuota))
                    {
                        // Warning quota for the archive, printed as stored.
                        strbEM.AppendLine("Archive Warning Quota(MB): " + HireData.AdHireData.ExchangeArchiveWarningQuota);
                    }

                    //Custom Attribute 1
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute1))
                    {
                        // The fifteen custom attributes are checked in order from 1 to 15, and
                        // each produces a line only when non-empty. A missing number in the output
                        // therefore means that attribute was blank.
                        strbEM.AppendLine("Custom Attribute 1: " + HireData.AdHireData.CustomAttribute1);
                    }

                    //Custom Attribute 2
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute2))
                    {
                        strbEM.AppendLine("Custom Attribute 2: " + HireData.AdHireData.CustomAttribute2);
                    }

                    //Custom Attribute 3
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute3))
                    {
                        // Same rule as attributes 1 and 2: omitted when empty.
                        strbEM.AppendLine("Custom Attribute 3: " + HireData.AdHireData.CustomAttribute3);
                    }

                    //Custom Attribute 4
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute4))
                    {
                        strbEM.AppendLine("Custom Attribute 4: " + HireData.AdHireData.CustomAttribute4);
                    }

                    //Custom Attribute 5
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute5))
                    {
                        strbEM.AppendLine("Custom Attribute 5: " + HireData.AdHireData.CustomAttribute5);
                    }

                    //Custom Attribute 6
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute6))
                    {
                        strbEM.AppendLine("Custom Attribute 6: " + HireData.AdHireData.CustomAttribute6);
                    }

                    //Custom Attribute 7
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute7))
                    {
                        strbEM.AppendLine("Custom Attribute 7: " + HireData.AdHireData.CustomAttribute7);
                    }

                    //Custom Attribute 8
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute8))
                    {
                        // Attribute 8 follows the identical pattern; nothing ties the numbered
                        // attributes together except their order.
                        strbEM.AppendLine("Custom Attribute 8: " + HireData.AdHireData.CustomAttribute8);
                    }

                    //Custom Attribute 9
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute9))
                    {
                        strbEM.AppendLine("Custom Attribute 9: " + HireData.AdHireData.CustomAttribute9);
                    }

                    //Custom Attribute 10
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute10))
                    {
                        strbEM.AppendLine("Custom Attribute 10: " + HireData.AdHireData.CustomAttribute10);
                    }

                    //Custom Attribute 11
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute11))
                    {
                        strbEM.AppendLine("Custom Attribute 11: " + HireData.AdHireData.CustomAttribute11);
                    }

                    //Custom Attribute 12
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute12))
                    {
                        strbEM.AppendLine("Custom Attribute 12: " + HireData.AdHireData.CustomAttribute12);
                    }

                    //Custom Attribute 13
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute13))
                    {
                        strbEM.AppendLine("Custom Attribute 13: " + HireData.AdHireData.CustomAttribute13);
                    }

                    //Custom Attribute 14
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute14))
                    {
                        strbEM.AppendLine("Custom Attribute 14: " + HireData.AdHireData.CustomAttribute14);
                    }

                    //Custom Attribute 15
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomAttribute15))
                    {
                        // Last of the custom attributes; the Unified Messaging block follows.
                        strbEM.AppendLine("Custom Attribute 15: " + HireData.AdHireData.CustomAttribute15);
                    }
                    #region Exchange Unified Messageing
                    //Exchange UM Enabled
                    if (HireData.AdHireData.ExchangeUM_Enabled)
                    {
                        // Unified Messaging status is always written. The UM detail lines after it
                        // are printed whenever their own values are set, whether or not UM is
                        // enabled.
                        strbEM.AppendLine("Exchange UM Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Exchange UM Enabled: No");
                    }

                    //Exchange UM Mailbox Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_MailboxPolicy))
                    {
                        // UM mailbox policy, listed only when chosen.
                        strbEM.AppendLine("Exchange UM Mailbox Policy: " + HireData.AdHireData.ExchangeUM_MailboxPolicy);
                    }

                    //Notify Email
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_NotifyEmail))
                    {
                        // Notification address for UM, shown only when set.
                        strbEM.AppendLine("Notify Email: " + HireData.AdHireData.ExchangeUM_NotifyEmail);
                    }

                    //Pilot Number
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_PilotNumber))
                    {
                        // Pilot number printed as stored, with no formatting.
                        strbEM.AppendLine("Pilot Number: " + HireData.AdHireData.ExchangeUM_PilotNumber);
                    }

                    //PIN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_PIN))
                    {
                        // The PIN value is placed into the summary text exactly as held in
                        // AdHireData.
                        strbEM.AppendLine("PIN: " + HireData.AdHireData.ExchangeUM_PIN);
                    }

                    //PIN Expired
                    if (HireData.AdHireData.ExchangeUM_PINExpired)
                    {
                        // Only a true flag produces a line, and it prints the Boolean's ToString,
                        // so the line reads "PIN Expired: True". A false flag writes nothing,
                        // unlike the Yes/No lines around it.
                        strbEM.AppendLine("PIN Expired: " + HireData.AdHireData.ExchangeUM_PINExpired.ToString());
                    }

                    //Exchange UM Extensions
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_Extensions))
                    {
                        // Extensions are a single string and are printed as one entry.
                        strbEM.AppendLine("Extensions: " + HireData.AdHireData.ExchangeUM_Extensions);
                    }

                    //Exchange UM SIP Resource Identifier
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_SIPResourceIdentifier))
                    {
                        // SIP resource identifier, listed when present.
                        strbEM.AppendLine("SIP Resource Identifier: " + HireData.AdHireData.ExchangeUM_SIPResourceIdentifier);
                    }

                    //Exchange UM Air Sync Numbers
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_AirSyncNumbers))
                    {
                        // Air Sync numbers string, printed unchanged.
                        strbEM.AppendLine("Air Sync Numbers: " + HireData.AdHireData.ExchangeUM_AirSyncNumbers);
                    }

                    //UM Operator Number
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUM_OperatorNumber))
                    {
                        // Operator number, the last optional UM string before the notification
                        // option.
                        strbEM.AppendLine("Operator Number: " + HireData.AdHireData.ExchangeUM_OperatorNumber);
                    }

                    //Exchange UM SMS Notification Option
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExchangeUMSMSNotificationOption.ToString()))
                    {
                        // The test runs on the value's string form, so the line appears whenever
                        // that string is non-empty, and the same ToString result is printed.
                        strbEM.AppendLine("UM SMS NotificationOption: " + HireData.AdHireData.ExchangeUMSMSNotificationOption.ToString());
                    }

                    //Exchange UM Fax Enabled
                    if (HireData.AdHireData.ExchangeUM_FaxEnabled)
                    {
                        // Each UM feature flag from here to the end of the region follows the same
                        // pattern: one line per flag, always present, reading Yes or No.
                        strbEM.AppendLine("Fax Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Fax Enabled: No");
                    }

                    //Exchange UM Pinless Access to Voicemail Enabled
                    if (HireData.AdHireData.ExchangeUM_PinlessAccessToVoiceMailEnabled)
                    {
                        // Pinless voicemail access flag.
                        strbEM.AppendLine("Pinless Access to VoiceMail Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Pinless Access to VoiceMail Enabled: No");
                    }

                    //Exchange UM Subscriber Access Enabled
                    if (HireData.AdHireData.ExchangeUM_SubscriberAccessEnabled)
                    {
                        // Subscriber access flag.
                        strbEM.AppendLine("Subscriber Access Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Subscriber Access Enabled: No");
                    }

                    //Exchange UM TUI Access to Calendar Enabled
                    if (HireData.AdHireData.ExchangeUM_TUIAccessToCalendarEnabled)
                    {
                        // Telephone UI calendar access flag.
                        strbEM.AppendLine("TUIAccess to Calendar Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("TUIAccess to Calendar Enabled: No");
                    }

                    //Exchange UM Play on Phone Enabled
                    if (HireData.AdHireData.ExchangeUM_PlayOnPhoneEnabled)
                    {
                        // Play-on-phone flag.
                        strbEM.AppendLine("Play On Phone Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Play On Phone Enabled: No");
                    }

                    //Exchange UM Allow UM Call from Non Users
                    if (HireData.AdHireData.ExchangeUM_AllowUMCallsFromNonUsers)
                    {
                        // Flag for calls from non-users.
                        strbEM.AppendLine("Allow UM Calls From Non Users: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Allow UM Calls From Non Users: No");
                    }

                    //Exchange UM Call Answering rules enable
                    if (HireData.AdHireData.ExchangeUM_CallAnsweringRulesEnabled)
                    {
                        // Call answering rules flag.
                        strbEM.AppendLine("Call Answering Rules Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Call Answering Rules Enabled: No");
                    }

                    //Exchange UM Anonymous Callers can leave Messages
                    if (HireData.AdHireData.ExchangeUM_AnonymousCallersCanLeaveMessages)
                    {
                        // Anonymous caller messages flag.
                        strbEM.AppendLine("Anonymous Callers can leave messages: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Anonymous Callers can leave messages: No");
                    }

                    //Exchange UM Automatic Speech Recognition Enable
                    if (HireData.AdHireData.ExchangeUM_AutomaticSpeechRecognitionEnabled)
                    {
                        // Speech recognition flag.
                        strbEM.AppendLine("Automatic Speech Recognition Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Automatic Speech Recognition Enabled: No");
                    }

                    //Exchange UM Missed Call Notification
                    if (HireData.AdHireData.ExchangeUM_MissedCallNotificationEnabled)
                    {
                        // Missed call notification flag, the last UM entry.
                        strbEM.AppendLine("Missed Call Notification Enabled: Yes");
                    }
                    else
                    {
                        strbEM.AppendLine("Missed Call Notification Enabled: No");
                    }
                    #endregion
                    // The StringBuilder itself is assigned as the content. WPF shows a non-visual
                    // content object through its ToString, which returns the text built so far.
                    // The Lync, Office 365, SalesForce and WebEx tabs are filled the same way.
                    Contents_EM.Content = strbEM;
                }
                //Lync
                if (HireData.LyncAccountChecked)
                {
                    // The Lync tab is built the same way: optional settings appear only when
                    // non-empty, in the order checked.
                    tabLync.Visibility = Visibility.Visible;
                    // A separate builder per tab keeps each tab's text independent of the others.
                    StringBuilder strbLync = new StringBuilder();
                    //FrontEndServer
                    if (!string.IsNullOrEmpty(HireData.AdHireData.LyncFEserver))
                    {
                        // The front-end server comes first when set.
                        strbLync.AppendLine("Lync FrontEnd Server: " + HireData.AdHireData.LyncFEserver);
                    }

                    //Conferencing Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ConferencingPolicy))
                    {
                        strbLync.AppendLine("Conferencing Policy: " + HireData.AdHireData.ConferencingPolicy);
                    }

                    //Telephony
                    if (!string.IsNullOrEmpty(HireData.AdHireData.LyncTelephony))
                    {
                        // The telephony mode string is printed as stored.
                        strbLync.AppendLine("Telephony: " + HireData.AdHireData.LyncTelephony);
                    }

                    //External Access Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ExternalAccessPolicy))
                    {
                        strbLync.AppendLine("External Access Policy: " + HireData.AdHireData.ExternalAccessPolicy);
                    }

                    //Registrar Pool
                    if (!string.IsNullOrEmpty(HireData.AdHireData.RegistrarPool))
                    {
                        // Registrar pool, listed when chosen.
                        strbLync.AppendLine("Registrar Pool: " + HireData.AdHireData.RegistrarPool);
                    }

                    //SIP Domain
                    if (!string.IsNullOrEmpty(HireData.AdHireData.SipDomain))
                    {
                        // SIP domain, listed when set.
                        strbLync.AppendLine("SIP Domain: " + HireData.AdHireData.SipDomain);
                    }

                    //Custom SIP Address
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomSIPAddress))
                    {
                        // A custom SIP address, when present, is listed under the plain SIP
                        // Address label.
                        strbLync.AppendLine("SIP Address: " + HireData.AdHireData.CustomSIPAddress);
                    }

                    //SIP Address Type
                    if (!string.IsNullOrEmpty(HireData.AdHireData.SipAddressType))
                    {
                        // Address type string, shown when set.
                        strbLync.AppendLine("SIP Address Type: " + HireData.AdHireData.SipAddressType);
                    }

                    //Client version Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ClientVersionPolicy))
                    {
                        // The client version policy label is printed exactly as written in the
                        // string literal.
                        strbLync.AppendLine("Client Versio nPolicy: " + HireData.AdHireData.ClientVersionPolicy);
                    }

                    //Client Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ClientPolicy))
                    {
                        strbLync.AppendLine("Client Policy: " + HireData.AdHireData.ClientPolicy);
                    }

                    //location Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.LocationPolicy))
                    {
                        strbLync.AppendLine("Location Policy: " + HireData.AdHireData.LocationPolicy);
                    }

                    //Voice Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.VoicePolicy))
                    {
                        // Voice policy, listed when chosen.
                        strbLync.AppendLine("Voice Policy: " + HireData.AdHireData.VoicePolicy);
                    }

                    //Line URi
                    if (!string.IsNullOrEmpty(HireData.AdHireData.LineURI))
                    {
                        // Line URI printed unchanged.
                        strbLync.AppendLine("Line URI: " + HireData.AdHireData.LineURI);
                    }

                    //private line
                    if (!string.IsNullOrEmpty(HireData.AdHireData.PrivateLine))
                    {
                        strbLync.AppendLine("Private Line: " + HireData.AdHireData.PrivateLine);
                    }

                    //Line Server URI
                    if (!string.IsNullOrEmpty(HireData.AdHireData.LineServerURI))
                    {
                        // Line server URI, listed when set.
                        strbLync.AppendLine("Line Server URI: " + HireData.AdHireData.LineServerURI);
                    }

                    //PIN Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.PINPolicy))
                    {
                        strbLync.AppendLine("PIN Policy: " + HireData.AdHireData.PINPolicy);
                    }

                    //Dial Plan
                    if (!string.IsNullOrEmpty(HireData.AdHireData.DialPlan))
                    {
                        // Dial plan, listed when chosen.
                        strbLync.AppendLine("Dial Plan: " + HireData.AdHireData.DialPlan);
                    }

                    //Archiving Policy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.ArchivingPolicy))
                    {
                        // Archiving policy, the last optional Lync policy before the PIN flag.
                        strbLync.AppendLine("Archiving Policy: " + HireData.AdHireData.ArchivingPolicy);
                    }

                    //PIN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.CustomPIN))
                    {
                        // Only whether a custom PIN exists is reported. The PIN itself is never
                        // written to the Lync tab, so Yes means CustomPIN is non-empty.
                        strbLync.AppendLine("Mannual PIN: Yes");
                    }
                    else
                    {
                        strbLync.AppendLine("Mannual PIN: No");
                    }

                    //UPN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.getAdPropertyAsString(AdUserProperty.UPN)))
                    {
                        // Same UPN lookup as on the Exchange tab, placed last on this tab.
                        strbLync.AppendLine("UPN: " + HireData.AdHireData.getAdPropertyAsString(AdUserProperty.UPN));
                    }
                    // Lync text handed over as a builder, as on the Exchange tab.
                    Contents_Lync.Content = strbLync;
                }
                //RunCustomScript
                if (HireData.RunCustomScriptChecked)
                {
                    tabCS.Visibility = Visibility.Visible;
                    // The custom scripts are listed one per line, in the order
                    // ListViewCustomScripts yields them, with no filtering of blank entries.
                    StringBuilder strbCS = new StringBuilder();
                    // Each item is enumerated as a string. An empty collection leaves the tab
                    // visible with blank text, while a null collection throws when the loop
                    // starts.
                    foreach (string oSelectedCustomScript in HireData.AdHireData.ListViewCustomScripts)
                    {
                        strbCS.AppendLine(oSelectedCustomScript);
                    }
                    // Unlike the other sections, this one passes the finished string to a Text
                    // property instead of handing over the builder.
                    Contents_CS.Text = strbCS.ToString();
                }
                //Office365
                if (HireData.Office365AccountChecked)
                {
                    tabOffice365.Visibility = Visibility.Visible;
                    // The Office 365 entries mix two EnvironmentConfig values, the user ID and the
                    // UPN suffix, with UserConfig values. All of them are read from AdHireData.
                    StringBuilder strbOffice365 = new StringBuilder();
                    //User ID - UserConfig_Office365_UserID_TextBox
                    if (!string.IsNullOrEmpty(HireData.AdHireData.EnvironmentConfig_Office365_UserID))
                    {
                        // User ID from the environment configuration, shown first when set.
                        strbOffice365.AppendLine("User ID: " + HireData.AdHireData.EnvironmentConfig_Office365_UserID);
                    }

                    //UPN Suffix
                    if (!string.IsNullOrEmpty(HireData.AdHireData.EnvironmentConfig_Office365_UPN_Suffix))
                    {
                        // UPN suffix, also from the environment configuration.
                        strbOffice365.AppendLine("UPN Suffix: " + HireData.AdHireData.EnvironmentConfig_Office365_UPN_Suffix);
                    }

                    //Provisioning Mode
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Provisioning_Mode))
                    {
                        // Provisioning mode string, printed as stored.
                        strbOffice365.AppendLine("Provisioning Mode: " + HireData.AdHireData.UserConfig_Office365_Provisioning_Mode);
                    }

                    //Office 365 UPN Format
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_RemoteRoutingAddress))
                    {
                        // The line labelled Office 365 UPN Format carries the
                        // UserConfig_Office365_RemoteRoutingAddress value.
                        strbOffice365.AppendLine("Office 365 UPN Format: " + HireData.AdHireData.UserConfig_Office365_RemoteRoutingAddress);
                    }

                    //Department
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Department))
                    {
                        // The address and organisation fields that follow are each optional and
                        // printed unchanged.
                        strbOffice365.AppendLine("Department: " + HireData.AdHireData.UserConfig_Office365_Department);
                    }

                    //Office
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Office))
                    {
                        strbOffice365.AppendLine("Office: " + HireData.AdHireData.UserConfig_Office365_Office);
                    }

                    //Fax
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Fax))
                    {
                        strbOffice365.AppendLine("Fax: " + HireData.AdHireData.UserConfig_Office365_Fax);
                    }

                    //Stret
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Street))
                    {
                        strbOffice365.AppendLine("Stret: " + HireData.AdHireData.UserConfig_Office365_Street);
                    }

                    //City
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_City))
                    {
                        strbOffice365.AppendLine("City: " + HireData.AdHireData.UserConfig_Office365_City);
                    }

                    //Zip/Potal Code
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Zip))
                    {
                        // The postal code is printed as entered, with no format check.
                        strbOffice365.AppendLine("Zip/Postal Code: " + HireData.AdHireData.UserConfig_Office365_Zip);
                    }

                    //State/Province - UserConfig_Office365_State_ComboBox
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_State))
                    {
                        // State or province value, listed when set.
                        strbOffice365.AppendLine("State/Province: " + HireData.AdHireData.UserConfig_Office365_State);
                    }

                    //Alternate Email Address
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_AlternateEmailAddress))
                    {
                        // Alternate address, listed when present.
                        strbOffice365.AppendLine("Alternate Email Address: " + HireData.AdHireData.UserConfig_Office365_AlternateEmailAddress);
                    }

                    //Force Change Password
                    if (HireData.AdHireData.UserConfig_Office365_ForceChangePassword)
                    {
                        // Both password flags are always shown, each as Yes or No.
                        strbOffice365.AppendLine("Force Change Password: Yes");
                    }
                    else
                    {
                        strbOffice365.AppendLine("Force Change Password: No");
                    }

                    //Password Never Expires
                    if (HireData.AdHireData.UserConfig_Office365_PasswordNeverExpires)
                    {
                        // Expiry flag written even when false, so the user can see it was off.
                        strbOffice365.AppendLine("Password Never Expires: Yes");
                    }
                    else
                    {
                        strbOffice365.AppendLine("Password Never Expires: No");
                    }

                    //Manager UPN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_ManagerUPN))
                    {
                        // Manager UPN, listed only when one is supplied.
                        strbOffice365.AppendLine("Manager UPN: " + HireData.AdHireData.UserConfig_Office365_ManagerUPN);
                    }

                    //Additional SMTP Address
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_AdditionalSMTPAddress))
                    {
                        // Additional SMTP address for Office 365, which is separate from the
                        // Exchange tab's value of the same kind.
                        strbOffice365.AppendLine("Additional SMTP Address: " + HireData.AdHireData.UserConfig_Office365_AdditionalSMTPAddress);
                    }

                    //Active Sync Policy - UserConfig_Office365_Policies_ActiveSync_ComboBox
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_ActiveSyncPolicy))
                    {
                        // The policy entries below are each listed only when a value was chosen.
                        strbOffice365.AppendLine("Active Sync Policy: " + HireData.AdHireData.UserConfig_Office365_ActiveSyncPolicy);
                    }

                    //Retention Policy - UserConfig_Office365_Policies_Retention_ComboBox
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_RententionPolicy))
                    {
                        // The retention policy is printed under the label written in the literal.
                        strbOffice365.AppendLine("Rentention Policy: " + HireData.AdHireData.UserConfig_Office365_RententionPolicy);
                    }

                    //Address Book Policy - UserConfig_Office365_AddressBookPolicy
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_AddressBookPolicy))
                    {
                        // Address book policy, listed when set.
                        strbOffice365.AppendLine("Address Book Policy: " + HireData.AdHireData.UserConfig_Office365_AddressBookPolicy);
                    }

                    //Foreward to
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_ForwardTo))
                    {
                        // Office 365 forwarding target, independent of the Exchange Forward To
                        // value.
                        strbOffice365.AppendLine("Forward to: " + HireData.AdHireData.UserConfig_Office365_ForwardTo);
                    }

                    //Grant Send On Behalf to
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_GrantSendOnBehalfTo))
                    {
                        strbOffice365.AppendLine("Grant Send On Behalf to: " + HireData.AdHireData.UserConfig_Office365_GrantSendOnBehalfTo);
                    }

                    //Grant Mailbox Permission To
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_GrantMailboxPermissionTo))
                    {
                        // Mailbox permission grantee; the access rights line below gives the
                        // rights granted.
                        strbOffice365.AppendLine("Grant Mailbox Permission to: " + HireData.AdHireData.UserConfig_Office365_GrantMailboxPermissionTo);
                    }

                    //Access Rights - UserConfig_Office365_Access_Rights
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_AccessRights))
                    {
                        // Access rights string, printed unchanged.
                        strbOffice365.AppendLine("Access Rights: " + HireData.AdHireData.UserConfig_Office365_AccessRights);
                    }

                    //Archive Mailbox
                    if (HireData.AdHireData.UserConfig_Office365_ArchiveMailbox)
                    {
                        // The archive mailbox flag is always written as Yes or No.
                        strbOffice365.AppendLine("Archive Mailbox: Yes");
                    }
                    else
                    {
                        strbOffice365.AppendLine("Archive Mailbox: No");
                    }

                    //Account SKU ID - UserConfig_Office365_LiceneMode_AccountSKUID_ComboBox
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_AccountSkuUser))
                    {
                        // Two values can each produce a line labelled Account SKU ID: the SKU user
                        // here and the licence-mode licence below. When both are set, the tab
                        // shows two lines with that label.
                        strbOffice365.AppendLine("Account SKU ID: " + HireData.AdHireData.UserConfig_Office365_AccountSkuUser);
                    }

                    //Account SKU ID
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_LiceneMode_License))
                    {
                        // Second source for the Account SKU ID label, read from the licence-mode
                        // field.
                        strbOffice365.AppendLine("Account SKU ID: " + HireData.AdHireData.UserConfig_Office365_LiceneMode_License);
                    }

                    //Usage Location - UserConfig_Office365_LicenseMode_UsageLocation_ComboBox
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_UsageLocation))
                    {
                        // Usage location, listed when chosen.
                        strbOffice365.AppendLine("Usage Location: " + HireData.AdHireData.UserConfig_Office365_UsageLocation);
                    }

                    //Sync Server
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_Sync_Server))
                    {
                        // Sync server name, listed when set.
                        strbOffice365.AppendLine("Sync Server: " + HireData.AdHireData.UserConfig_Office365_Sync_Server);
                    }

                    //Office 365 UPN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.UserConfig_Office365_AccountUPN))
                    {
                        // The account UPN is the last Office 365 entry when present.
                        strbOffice365.AppendLine("Office 365 UPN: " + HireData.AdHireData.UserConfig_Office365_AccountUPN);
                    }

                    // Office 365 text assigned as a builder.
                    Contents_O365.Content = strbOffice365;
                }
                //SalesForce
                if (HireData.SalesForceAccountChecked)
                {
                    tabSF.Visibility = Visibility.Visible;
                    // SalesForce values come from HireData.salesForceData rather than AdHireData,
                    // so that member must be non-null whenever SalesForceAccountChecked is true.
                    // Otherwise the rules match the other sections.
                    StringBuilder strbSf = new StringBuilder();
                    //Employee Number
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_EmployeeNumber))
                    {
                        // Employee number comes first when set.
                        strbSf.AppendLine("SalesForce Employee Number: " + HireData.salesForceData.UserConfig_SalesForce_EmployeeNumber);
                    }

                    //Alias -
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Alias))
                    {
                        strbSf.AppendLine("Alias: " + HireData.salesForceData.UserConfig_SalesForce_Alias);
                    }

                    //email -
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Email))
                    {
                        strbSf.AppendLine("Email: " + HireData.salesForceData.UserConfig_SalesForce_Email);
                    }

                    //User name -
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Username))
                    {
                        // Username, listed when present.
                        strbSf.AppendLine("User Name: " + HireData.salesForceData.UserConfig_SalesForce_Username);
                    }

                    //Comm nickname
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_CommunityNickname))
                    {
                        strbSf.AppendLine("Community Nickname: " + HireData.salesForceData.UserConfig_SalesForce_CommunityNickname);
                    }

                    //Phone extension
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_PhoneExtension))
                    {
                        strbSf.AppendLine("Phone Extension: " + HireData.salesForceData.UserConfig_SalesForce_PhoneExtension);
                    }

                    //CompanyName
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Company))
                    {
                        // Company name, printed as entered.
                        strbSf.AppendLine("Company: " + HireData.salesForceData.UserConfig_SalesForce_Company);
                    }

                    //Department
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Department))
                    {
                        strbSf.AppendLine("Department: " + HireData.salesForceData.UserConfig_SalesForce_Department);
                    }

                    //Division - 
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Division))
                    {
                        strbSf.AppendLine("Division: " + HireData.salesForceData.UserConfig_SalesForce_Division);
                    }

                    //Role
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Role))
                    {
                        strbSf.AppendLine("Role: " + HireData.salesForceData.UserConfig_SalesForce_Role);
                    }

                    //Profile
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Profile))
                    {
                        // Profile, listed when chosen.
                        strbSf.AppendLine("Profile: " + HireData.salesForceData.UserConfig_SalesForce_Profile);
                    }

                    //Fax
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Fax))
                    {
                        strbSf.AppendLine("Fax: " + HireData.salesForceData.UserConfig_SalesForce_Fax);
                    }
                    
                    //User Active
                    if (HireData.salesForceData.UserConfig_SalesForce_ActiveUser)
                    {
                        // Active status is always printed as Yes or No, placed between Fax and the
                        // address block.
                        strbSf.AppendLine("Active User: Yes");
                    }
                    else
                    {
                        strbSf.AppendLine("Active User: No");
                    }

                    //Stret
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Street))
                    {
                        // The address block that follows, street, city, state, zip and country,
                        // prints each part only when it is non-empty.
                        strbSf.AppendLine("Street: " + HireData.salesForceData.UserConfig_SalesForce_Street);
                    }

                    //City
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_City))
                    {
                        strbSf.AppendLine("City: " + HireData.salesForceData.UserConfig_SalesForce_City);
                    }

                    //State
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_State))
                    {
                        strbSf.AppendLine("State: " + HireData.salesForceData.UserConfig_SalesForce_State);
                    }

                    //Zip
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Zip))
                    {
                        strbSf.AppendLine("Zip: " + HireData.salesForceData.UserConfig_SalesForce_Zip);
                    }

                    //Country
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_Country))
                    {
                        // Country, the last part of the address.
                        strbSf.AppendLine("Country: " + HireData.salesForceData.UserConfig_SalesForce_Country);
                    }

                    //Federation ID
                    if (!string.IsNullOrEmpty(HireData.salesForceData.UserConfig_SalesForce_FederationID))
                    {
                        // Federation ID closes the list when present.
                        strbSf.AppendLine("Federation ID: " + HireData.salesForceData.UserConfig_SalesForce_FederationID);
                    }

                    // SalesForce text assigned as a builder.
                    Contents_SF.Content = strbSf;
                }
                //WebEx
                if (HireData.WebExChecked)
                {
                    tabWebEx.Visibility = Visibility.Visible;
                    // The WebEx tab combines the AD UPN with four values from
                    // HireData.WebExData.WebExConfig. Both WebExData and WebExConfig are
                    // dereferenced, so neither may be null when WebExChecked is set.
                    StringBuilder strbWe = new StringBuilder();

                    //UPN
                    if (!string.IsNullOrEmpty(HireData.AdHireData.getAdPropertyAsString(AdUserProperty.UPN)))
                    {
                        // UPN fetched with the same AD property lookup as on the other tabs.
                        strbWe.AppendLine("UPN: " + HireData.AdHireData.getAdPropertyAsString(AdUserProperty.UPN));
                    }

                    //Domain Name
                    if (!string.IsNullOrEmpty(HireData.WebExData.WebExConfig.DomainName))
                    {
                        // Domain, site, WebEx ID and admin address follow, each only when
                        // non-empty.
                        strbWe.AppendLine("Domain Name: " + HireData.WebExData.WebExConfig.DomainName);
                    }

                    //Site ID
                    if (!string.IsNullOrEmpty(HireData.WebExData.WebExConfig.SiteId))
                    {
                        strbWe.AppendLine("Site ID: " + HireData.WebExData.WebExConfig.SiteId);
                    }

                    //WebEx ID
                    if (!string.IsNullOrEmpty(HireData.WebExData.WebExConfig.WebExId))
                    {
                        strbWe.AppendLine("WebEx ID: " + HireData.WebExData.WebExConfig.WebExId);
                    }

                    //Admin E-Mail
                    if (!string.IsNullOrEmpty(HireData.WebExData.WebExConfig.AdminEMail))
                    {
                        // The admin address appears last when set.
                        strbWe.AppendLine("Admin Email: " + HireData.WebExData.WebExConfig.AdminEMail);
                    }
                    // WebEx text assigned as a builder, which completes the sections.
                    Contents_WE.Content = strbWe;
                }

                //Selecte the selectable Tab
                foreach (TabItem oTabItem in tabConfirmUser.Items)
                {
                    // Walks the tabs in item order and selects the first whose IsVisible is true,
                    // then returns, so at most one tab is selected here. Example: with the
                    // Exchange and Office 365 tabs shown and the AD tab not shown, the earlier of
                    // those two in item order is selected. If no tab reports visible, the loop
                    // ends without selecting one.
                    if (oTabItem.IsVisible)
                    {
                        // Selecting the tab brings its content to the front when the dialog opens.
                        oTabItem.IsSelected = true;
                        // Returning ends Window_Loaded. Nothing follows the loop, so this only
                        // stops the search after the first match.
                        return;
                    }
                }
            }
        }
        #endregion

        #region Button_Event
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The answer is stored before Close, so it already holds true when the caller resumes.
            isConfirmed = true;
            // For a window opened with ShowDialog, the caller's call returns after this close, and
            // it can then read isConfirmed.
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // False is stored explicitly, so an instance that had been confirmed earlier reports
            // the new answer.
            isConfirmed = false;
            // Closes the window the same way as the confirm path; only the stored answer differs.
            Close();
        }

        #endregion
    }
}
