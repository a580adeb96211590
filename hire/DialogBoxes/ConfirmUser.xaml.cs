/*
 * Shows a window that summarises, one tab per selected system, the settings about to be applied
 * for a user account, and records whether the user accepted them. The caller sets ADData and
 * HireData and then shows the window. When the window loads, Window_Loaded reveals the tab for
 * each checked flag in HireData and fills it with label/value lines built from AdHireData,
 * salesForceData or WebExData.WebExConfig. It then selects the first visible tab. The two button
 * handlers set isConfirmed and close the window, and the caller reads isConfirmed afterwards,
 * since nothing else carries the answer back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
 
namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ConfirmUser.xaml
    /// </summary>
    public partial class ConfirmUser : Window
    {
        /// <summary>
        /// Preformatted text for the Active Directory tab; it is shown only when ADaccountChecked
        /// is set.
        /// </summary>
        public string ADData { get; set; }
        /// <summary>
        /// Holds which systems were selected and their settings; when null the dialog opens with no
        /// tabs shown.
        /// </summary>
        public HireData HireData { get; set; }
        /// <summary>
        /// Defaults to false. Closing the window from its title bar runs neither button handler, so
        /// that path leaves the value as it was, which means not confirmed unless the caller set it
        /// to true beforehand.
        /// </summary>
        public bool isConfirmed { get; set; }

        /// <summary>
        /// The constructor takes no arguments, so ADData and HireData can only be supplied through
        /// their setters after construction. Both must be in place before the window loads, because
        /// they are read once at that point and never again.
        /// </summary>
        public ConfirmUser()
        {
            // Builds the tabs, all collapsed as declared in the XAML; which ones appear is decided
            // only when the window loads.
            InitializeComponent();
        }

        /// <summary>
        /// Reads HireData and ADData, so the caller must set both before Show or ShowDialog; values
        /// assigned after the window has loaded are not displayed. With HireData null every tab
        /// stays collapsed and none is selected. Only HireData itself is null-checked: the checked
        /// flags below dereference AdHireData, salesForceData or WebExData.WebExConfig, and a null
        /// one there makes this handler throw.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This null check is the only guard in the handler. Past it, every block assumes the
            // objects it reads are filled. Each block assigns its tab's content outright rather
            // than adding to it, so any earlier content of that control is replaced.
            if (this.HireData != null)
            {
                // The flags are tested independently, so any combination of tabs can be shown. For
                // example, with ADaccountChecked and LyncAccountChecked true and the rest false,
                // only the directory and Lync tabs become visible, and the selection loop at the
                // end picks the directory tab because it comes first.
                if (this.HireData.ADaccountChecked)
                {
                    // Each tab is revealed by the same flag that fills it, so a tab is visible
                    // exactly when its system was selected.
                    this.tabAD.Visibility = Visibility.Visible;
                    // The directory tab shows ADData as the caller composed it; nothing from
                    // HireData is formatted for this tab.
                    this.Contents_AD.Content = this.ADData;
                }
                // Everything on the Exchange tab is read from AdHireData, which is not
                // null-checked. The appends below fix the order of the lines: version,
                // version-specific store settings, addressing, permissions and delivery, quotas,
                // the fifteen custom attributes, and then unified messaging.
                if (this.HireData.ExchangeMailboxChecked)
                {
                    // The visibility is set before any text is built. If a later read throws, the
                    // handler stops there, and any tab it has already revealed stays visible.
                    this.tabEM.Visibility = Visibility.Visible;
                    // Each checked system builds its own StringBuilder inside its own block, so no
                    // text carries over between tabs.
                    StringBuilder contents = new StringBuilder();
                    // Text settings in every tab are listed only when non-null and non-empty, so
                    // an unset value has no line at all rather than an empty one.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeVersion))
                    {
                        // The version line is written before the branch that picks a field set.
                        // With ExchangeVersion empty, the tab starts directly with the 2010 fields
                        // and carries no line saying which set was used.
                        contents.AppendLine("Exchange Version: " + this.HireData.AdHireData.ExchangeVersion);
                    }
                    // Any ExchangeVersion other than the Exchange_2007 constant, including null or
                    // empty, takes the 2010 branch below, so only one set of version-specific
                    // fields is listed.
                    if (this.HireData.AdHireData.ExchangeVersion == IdentConstants.Exchange_2007)
                    {
                        // ExchangeVersion is a string, so this == is an ordinal, case-sensitive
                        // comparison. A value that differs from the constant only in letter case
                        // falls through to the 2010 branch.
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2007ManagedFolderPolicy))
                        {
                            // The 2007 branch lists at most three lines, all under labels the 2010
                            // branch also uses. The reader of the tab cannot tell the branches
                            // apart except by the Exchange Server line, which only the 2010 branch
                            // writes.
                            contents.AppendLine("Managed Folder Policy: " + this.HireData.AdHireData.Exchange2007ManagedFolderPolicy);
                        }
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2007MailboxDatabase))
                        {
                            contents.AppendLine("Mailbox Database: " + this.HireData.AdHireData.Exchange2007MailboxDatabase);
                        }
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2007ActiveSyncPolicy))
                        {
                            contents.AppendLine("ActiveSync Policy: " + this.HireData.AdHireData.Exchange2007ActiveSyncPolicy);
                        }
                    }
                    else
                    {
                        // The 2010 branch reads four fields, and the Exchange2007 fields are
                        // ignored there even if they are filled. The reverse holds in the 2007
                        // branch, so only the set matching ExchangeVersion ever reaches the tab.
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2010ManagedFolderPolicy))
                        {
                            contents.AppendLine("Managed Folder Policy: " + this.HireData.AdHireData.Exchange2010ManagedFolderPolicy);
                        }
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2010Server))
                        {
                            // Exchange Server sits between Managed Folder Policy and Mailbox
                            // Database. With all four 2010 fields set, the branch writes Managed
                            // Folder Policy, Exchange Server, Mailbox Database and ActiveSync
                            // Policy, in that order.
                            contents.AppendLine("Exchange Server: " + this.HireData.AdHireData.Exchange2010Server);
                        }
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2010MailboxDatabase))
                        {
                            contents.AppendLine("Mailbox Database: " + this.HireData.AdHireData.Exchange2010MailboxDatabase);
                        }
                        if (!String.IsNullOrEmpty(this.HireData.AdHireData.Exchange2010ActiveSyncPolicy))
                        {
                            contents.AppendLine("ActiveSync Policy: " + this.HireData.AdHireData.Exchange2010ActiveSyncPolicy);
                        }
                    }
                    // The UPN comes from the AdUserProperty.userPrincipalName value, read once for the
                    // test and again for the text. The Lync and WebEx tabs add the same line, so
                    // it appears on each of those tabs that is visible.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.getAdPropertyAsString(AdUserProperty.userPrincipalName)))
                    {
                        contents.AppendLine("UPN: " + this.HireData.AdHireData.getAdPropertyAsString(AdUserProperty.userPrincipalName));
                    }
                    // The additional address is listed before the primary override. Each of the
                    // two is shown only when non-empty, independently of the other.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.AdditionalSMTPAddress))
                    {
                        contents.AppendLine("Additional SMTP Address: " + this.HireData.AdHireData.AdditionalSMTPAddress);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.PrimarySMTPAddress))
                    {
                        // PrimarySMTPAddress is labelled as an override. When it is empty no
                        // primary-address line appears at all, and the tab gives no sign of which
                        // primary address will apply.
                        contents.AppendLine("Override Primary SMTP Address: " + this.HireData.AdHireData.PrimarySMTPAddress);
                    }
                    // Boolean settings always produce a line, Yes or No, so a No is shown
                    // explicitly rather than omitted like an empty text value.
                    if (this.HireData.AdHireData.HiddenfromGAL)
                    {
                        contents.AppendLine("Hidden from GAL: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Hidden from GAL: No");
                    }
                    // Full Access and the next permission are separate text fields, each listed on
                    // its own line when set. Their values are appended exactly as stored, with no
                    // splitting or trimming.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.GrantFullAccessPermissionTo))
                    {
                        contents.AppendLine("Grant Full Access Permission to: " + this.HireData.AdHireData.GrantFullAccessPermissionTo);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.GrantSendAsPermissionTo))
                    {
                        // GrantSendAsPermissionTo is the field shown under the send-on-behalf
                        // label. The label text is the only place the tab names this permission.
                        contents.AppendLine("Grant this Permission to(Send on behalf): " + this.HireData.AdHireData.GrantSendAsPermissionTo);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ForwardTo))
                    {
                        contents.AppendLine("Forward to(Delivery Option): " + this.HireData.AdHireData.ForwardTo);
                    }
                    // This flag is printed whether or not a ForwardTo line was written. The tab
                    // can therefore show Yes or No for delivering to both even when no forwarding
                    // address is listed above it.
                    if (this.HireData.AdHireData.DeliverMessagetobothforwarding)
                    {
                        contents.AppendLine("Deliver Message to both (Forwarding & Mailbox Adderess: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Deliver Message to both (Forwarding & Mailbox Adderess: No");
                    }
                    // Quota values are text and are appended as stored. The (MB) and (Days) units
                    // exist only in the labels, so no conversion or range check happens here; a
                    // stored value of 2048 shows as "Issue Warning At(MB): 2048".
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.IssueWarningAt))
                    {
                        contents.AppendLine("Issue Warning At(MB): " + this.HireData.AdHireData.IssueWarningAt);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ProhibitSendAt))
                    {
                        contents.AppendLine("Prohibit SendAt At(MB): " + this.HireData.AdHireData.ProhibitSendAt);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ProhibitSendandReceiveAt))
                    {
                        contents.AppendLine("Prohibit Send & Receive At(MB): " + this.HireData.AdHireData.ProhibitSendandReceiveAt);
                    }
                    // The retention period follows the same rule as the quotas: it is shown
                    // verbatim when non-empty and omitted otherwise. A stored "14" reads "Keep
                    // deleted items for(Days): 14".
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.Keepdeleteditemsfor))
                    {
                        contents.AppendLine("Keep deleted items for(Days): " + this.HireData.AdHireData.Keepdeleteditemsfor);
                    }
                    // The two archive quotas are listed independently of each other and of the
                    // mailbox quotas above. Setting only the warning quota produces just that one
                    // archive line.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeArchiveQuota))
                    {
                        contents.AppendLine("Archive Quota(MB): " + this.HireData.AdHireData.ExchangeArchiveQuota);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeArchiveWarningQuota))
                    {
                        contents.AppendLine("Archive Warning Quota(MB): " + this.HireData.AdHireData.ExchangeArchiveWarningQuota);
                    }
                    // The fifteen custom attributes are tested one by one. A gap such as 1 and 3
                    // set with 2 empty yields lines for attributes 1 and 3 only, each keeping its
                    // attribute number rather than being renumbered by position.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute1))
                    {
                        contents.AppendLine("Custom Attribute 1: " + this.HireData.AdHireData.CustomAttribute1);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute2))
                    {
                        contents.AppendLine("Custom Attribute 2: " + this.HireData.AdHireData.CustomAttribute2);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute3))
                    {
                        contents.AppendLine("Custom Attribute 3: " + this.HireData.AdHireData.CustomAttribute3);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute4))
                    {
                        contents.AppendLine("Custom Attribute 4: " + this.HireData.AdHireData.CustomAttribute4);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute5))
                    {
                        contents.AppendLine("Custom Attribute 5: " + this.HireData.AdHireData.CustomAttribute5);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute6))
                    {
                        contents.AppendLine("Custom Attribute 6: " + this.HireData.AdHireData.CustomAttribute6);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute7))
                    {
                        contents.AppendLine("Custom Attribute 7: " + this.HireData.AdHireData.CustomAttribute7);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute8))
                    {
                        contents.AppendLine("Custom Attribute 8: " + this.HireData.AdHireData.CustomAttribute8);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute9))
                    {
                        contents.AppendLine("Custom Attribute 9: " + this.HireData.AdHireData.CustomAttribute9);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute10))
                    {
                        contents.AppendLine("Custom Attribute 10: " + this.HireData.AdHireData.CustomAttribute10);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute11))
                    {
                        contents.AppendLine("Custom Attribute 11: " + this.HireData.AdHireData.CustomAttribute11);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute12))
                    {
                        contents.AppendLine("Custom Attribute 12: " + this.HireData.AdHireData.CustomAttribute12);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute13))
                    {
                        contents.AppendLine("Custom Attribute 13: " + this.HireData.AdHireData.CustomAttribute13);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute14))
                    {
                        contents.AppendLine("Custom Attribute 14: " + this.HireData.AdHireData.CustomAttribute14);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomAttribute15))
                    {
                        contents.AppendLine("Custom Attribute 15: " + this.HireData.AdHireData.CustomAttribute15);
                    }
                    // The unified messaging section opens with this flag. The UM text fields below
                    // are listed whatever the flag says, so with UM disabled any non-empty UM
                    // values still appear after "Exchange UM Enabled: No".
                    if (this.HireData.AdHireData.ExchangeUM_Enabled)
                    {
                        contents.AppendLine("Exchange UM Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Exchange UM Enabled: No");
                    }
                    // The mailbox policy, notify address, pilot number and PIN each follow the
                    // usual rule for text settings: one labelled line when non-empty, nothing
                    // otherwise.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_MailboxPolicy))
                    {
                        contents.AppendLine("Exchange UM Mailbox Policy: " + this.HireData.AdHireData.ExchangeUM_MailboxPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_NotifyEmail))
                    {
                        contents.AppendLine("Notify Email: " + this.HireData.AdHireData.ExchangeUM_NotifyEmail);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_PilotNumber))
                    {
                        contents.AppendLine("Pilot Number: " + this.HireData.AdHireData.ExchangeUM_PilotNumber);
                    }
                    // The UM PIN value itself is written to the tab. The Lync tab handles its
                    // custom PIN differently, reducing it to Yes or No.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_PIN))
                    {
                        contents.AppendLine("PIN: " + this.HireData.AdHireData.ExchangeUM_PIN);
                    }
                    // Unlike the other flags, this one is listed only when true, and then reads
                    // "PIN Expired: True" through bool.ToString(); false adds no line.
                    if (this.HireData.AdHireData.ExchangeUM_PINExpired)
                    {
                        contents.AppendLine("PIN Expired: " + this.HireData.AdHireData.ExchangeUM_PINExpired.ToString());
                    }
                    // Extensions, SIP resource identifier, AirSync numbers and operator number are
                    // single strings here. Each is put on one line as stored, and the tab does no
                    // splitting of multi-valued text.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_Extensions))
                    {
                        contents.AppendLine("Extensions: " + this.HireData.AdHireData.ExchangeUM_Extensions);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_SIPResourceIdentifier))
                    {
                        contents.AppendLine("SIP Resource Identifier: " + this.HireData.AdHireData.ExchangeUM_SIPResourceIdentifier);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_AirSyncNumbers))
                    {
                        contents.AppendLine("Air Sync Numbers: " + this.HireData.AdHireData.ExchangeUM_AirSyncNumbers);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUM_OperatorNumber))
                    {
                        contents.AppendLine("Operator Number: " + this.HireData.AdHireData.ExchangeUM_OperatorNumber);
                    }
                    // The value is converted with ToString before the emptiness test, and the same
                    // converted text is printed. Whether this line appears depends only on what
                    // that conversion yields.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExchangeUMSMSNotificationOption.ToString()))
                    {
                        contents.AppendLine("UM SMS NotificationOption: " + this.HireData.AdHireData.ExchangeUMSMSNotificationOption.ToString());
                    }
                    // From here to the end of the Exchange tab every setting is a flag, so all ten
                    // of these lines always appear. A mailbox with every UM feature off still ends
                    // with ten lines reading No.
                    if (this.HireData.AdHireData.ExchangeUM_FaxEnabled)
                    {
                        contents.AppendLine("Fax Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Fax Enabled: No");
                    }
                    // Each flag in this run is tested on its own. Turning one on changes only its
                    // own line from No to Yes and leaves the others and their order unchanged.
                    if (this.HireData.AdHireData.ExchangeUM_PinlessAccessToVoiceMailEnabled)
                    {
                        contents.AppendLine("Pinless Access to VoiceMail Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Pinless Access to VoiceMail Enabled: No");
                    }
                    if (this.HireData.AdHireData.ExchangeUM_SubscriberAccessEnabled)
                    {
                        contents.AppendLine("Subscriber Access Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Subscriber Access Enabled: No");
                    }
                    if (this.HireData.AdHireData.ExchangeUM_TUIAccessToCalendarEnabled)
                    {
                        contents.AppendLine("TUIAccess to Calendar Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("TUIAccess to Calendar Enabled: No");
                    }
                    // Play On Phone and the flags after it are independent of Subscriber Access
                    // above. The tab can show one enabled while the other reads No, because
                    // nothing here enforces any relation between them.
                    if (this.HireData.AdHireData.ExchangeUM_PlayOnPhoneEnabled)
                    {
                        contents.AppendLine("Play On Phone Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Play On Phone Enabled: No");
                    }
                    if (this.HireData.AdHireData.ExchangeUM_AllowUMCallsFromNonUsers)
                    {
                        contents.AppendLine("Allow UM Calls From Non Users: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Allow UM Calls From Non Users: No");
                    }
                    if (this.HireData.AdHireData.ExchangeUM_CallAnsweringRulesEnabled)
                    {
                        contents.AppendLine("Call Answering Rules Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Call Answering Rules Enabled: No");
                    }
                    if (this.HireData.AdHireData.ExchangeUM_AnonymousCallersCanLeaveMessages)
                    {
                        contents.AppendLine("Anonymous Callers can leave messages: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Anonymous Callers can leave messages: No");
                    }
                    if (this.HireData.AdHireData.ExchangeUM_AutomaticSpeechRecognitionEnabled)
                    {
                        contents.AppendLine("Automatic Speech Recognition Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Automatic Speech Recognition Enabled: No");
                    }
                    // Missed Call Notification is the last line the Exchange block writes. The
                    // UPN, addresses and all other text settings always come before this closing
                    // run of flags.
                    if (this.HireData.AdHireData.ExchangeUM_MissedCallNotificationEnabled)
                    {
                        contents.AppendLine("Missed Call Notification Enabled: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Missed Call Notification Enabled: No");
                    }
                    // The Label receives the StringBuilder itself, not a string. WPF shows such
                    // content through its ToString text, so the lines appear as built, and because
                    // the content is not a string the Label's access-key handling does not strip
                    // underscores from the values. The Lync, Office 365, Google, SalesForce and
                    // WebEx tabs do the same.
                    this.Contents_EM.Content = contents;
                }
                // The Lync tab also reads AdHireData and does not depend on the Exchange block
                // having run. Every Lync setting is text except the custom PIN line, so a Lync tab
                // with all text fields empty still shows at least "Mannual PIN: No".
                if (this.HireData.LyncAccountChecked)
                {
                    this.tabLync.Visibility = Visibility.Visible;
                    StringBuilder contents = new StringBuilder();
                    // The front-end server comes first on the Lync tab, followed by the policies
                    // and addressing settings in the order of the appends below.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.LyncFEserver))
                    {
                        contents.AppendLine("Lync FrontEnd Server: " + this.HireData.AdHireData.LyncFEserver);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ConferencingPolicy))
                    {
                        contents.AppendLine("Conferencing Policy: " + this.HireData.AdHireData.ConferencingPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.LyncTelephony))
                    {
                        contents.AppendLine("Telephony: " + this.HireData.AdHireData.LyncTelephony);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ExternalAccessPolicy))
                    {
                        contents.AppendLine("External Access Policy: " + this.HireData.AdHireData.ExternalAccessPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.RegistrarPool))
                    {
                        contents.AppendLine("Registrar Pool: " + this.HireData.AdHireData.RegistrarPool);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.SipDomain))
                    {
                        contents.AppendLine("SIP Domain: " + this.HireData.AdHireData.SipDomain);
                    }
                    // The custom SIP address and the SIP address type are tested separately. A
                    // type can be listed without an address and the reverse, and neither is
                    // combined with the SIP Domain line above.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomSIPAddress))
                    {
                        contents.AppendLine("SIP Address: " + this.HireData.AdHireData.CustomSIPAddress);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.SipAddressType))
                    {
                        contents.AppendLine("SIP Address Type: " + this.HireData.AdHireData.SipAddressType);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ClientVersionPolicy))
                    {
                        contents.AppendLine("Client Versio nPolicy: " + this.HireData.AdHireData.ClientVersionPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ClientPolicy))
                    {
                        contents.AppendLine("Client Policy: " + this.HireData.AdHireData.ClientPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.LocationPolicy))
                    {
                        contents.AppendLine("Location Policy: " + this.HireData.AdHireData.LocationPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.VoicePolicy))
                    {
                        contents.AppendLine("Voice Policy: " + this.HireData.AdHireData.VoicePolicy);
                    }
                    // Line URI, Private Line and Line Server URI are three distinct fields, each
                    // shown verbatim on its own line when non-empty.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.LineURI))
                    {
                        contents.AppendLine("Line URI: " + this.HireData.AdHireData.LineURI);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.PrivateLine))
                    {
                        contents.AppendLine("Private Line: " + this.HireData.AdHireData.PrivateLine);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.LineServerURI))
                    {
                        contents.AppendLine("Line Server URI: " + this.HireData.AdHireData.LineServerURI);
                    }
                    // PIN Policy is a text setting shown by value. The custom PIN tested further
                    // down is only reported as present or absent.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.PINPolicy))
                    {
                        contents.AppendLine("PIN Policy: " + this.HireData.AdHireData.PINPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.DialPlan))
                    {
                        contents.AppendLine("Dial Plan: " + this.HireData.AdHireData.DialPlan);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.ArchivingPolicy))
                    {
                        contents.AppendLine("Archiving Policy: " + this.HireData.AdHireData.ArchivingPolicy);
                    }
                    // Only whether a custom PIN is set is shown here; the PIN value itself is not
                    // put on this tab.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.CustomPIN))
                    {
                        contents.AppendLine("Mannual PIN: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Mannual PIN: No");
                    }
                    // The UPN is the last line on the Lync tab. It sits among the addressing lines
                    // on the Exchange tab and first on the WebEx tab, so the same value appears at
                    // a different position on each tab.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.getAdPropertyAsString(AdUserProperty.userPrincipalName)))
                    {
                        contents.AppendLine("UPN: " + this.HireData.AdHireData.getAdPropertyAsString(AdUserProperty.userPrincipalName));
                    }
                    this.Contents_Lync.Content = contents;
                }
                // ListViewCustomScripts must be non-null whenever RunCustomScriptChecked is set,
                // because a foreach over null throws. A null entry inside the list adds only a
                // line break, since StringBuilder.AppendLine with a null string appends just the
                // terminator.
                if (this.HireData.RunCustomScriptChecked)
                {
                    this.tabCS.Visibility = Visibility.Visible;
                    StringBuilder contents = new StringBuilder();
                    // One line per entry, in list order; an empty list leaves the tab visible but
                    // blank.
                    foreach (string item in this.HireData.AdHireData.ListViewCustomScripts)
                    {
                        contents.AppendLine(item);
                    }
                    // This tab uses a TextBlock, whose Text takes a string, so the builder is
                    // converted here instead of being passed as content.
                    this.Contents_CS.Text = contents.ToString();
                }
                // The Office 365 tab mixes text and flags. Its three flags (force password change,
                // password never expires, archive mailbox) always produce lines, so once shown
                // this tab is never empty.
                if (this.HireData.Office365AccountChecked)
                {
                    this.tabOffice365.Visibility = Visibility.Visible;
                    StringBuilder contents = new StringBuilder();
                    // User ID and UPN suffix come from the EnvironmentConfig fields; every other
                    // line on this tab comes from a UserConfig field. The suffix is shown on its
                    // own and is not joined to any user name here.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.EnvironmentConfig_Office365_UserID))
                    {
                        contents.AppendLine("User ID: " + this.HireData.AdHireData.EnvironmentConfig_Office365_UserID);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.EnvironmentConfig_Office365_UPN_Suffix))
                    {
                        contents.AppendLine("UPN Suffix: " + this.HireData.AdHireData.EnvironmentConfig_Office365_UPN_Suffix);
                    }
                    // Provisioning mode is shown as stored text. The tab does not change which
                    // other lines appear based on the mode's value.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Provisioning_Mode))
                    {
                        contents.AppendLine("Provisioning Mode: " + this.HireData.AdHireData.UserConfig_Office365_Provisioning_Mode);
                    }
                    // RemoteRoutingAddress is the value shown under the "Office 365 UPN Format"
                    // label. Anyone looking for that label's source will find it here rather than
                    // in a UPN field.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_RemoteRoutingAddress))
                    {
                        contents.AppendLine("Office 365 UPN Format: " + this.HireData.AdHireData.UserConfig_Office365_RemoteRoutingAddress);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Department))
                    {
                        contents.AppendLine("Department: " + this.HireData.AdHireData.UserConfig_Office365_Department);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Office))
                    {
                        contents.AppendLine("Office: " + this.HireData.AdHireData.UserConfig_Office365_Office);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Fax))
                    {
                        contents.AppendLine("Fax: " + this.HireData.AdHireData.UserConfig_Office365_Fax);
                    }
                    // The address parts are listed one per line in this order: street, city, zip,
                    // state. An empty part simply leaves out its line.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Street))
                    {
                        contents.AppendLine("Stret: " + this.HireData.AdHireData.UserConfig_Office365_Street);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_City))
                    {
                        contents.AppendLine("City: " + this.HireData.AdHireData.UserConfig_Office365_City);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Zip))
                    {
                        contents.AppendLine("Zip/Postal Code: " + this.HireData.AdHireData.UserConfig_Office365_Zip);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_State))
                    {
                        contents.AppendLine("State/Province: " + this.HireData.AdHireData.UserConfig_Office365_State);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_AlternateEmailAddress))
                    {
                        contents.AppendLine("Alternate Email Address: " + this.HireData.AdHireData.UserConfig_Office365_AlternateEmailAddress);
                    }
                    // The two password flags always print. A new account therefore always shows
                    // both a force-change line and a never-expires line, each Yes or No.
                    if (this.HireData.AdHireData.UserConfig_Office365_ForceChangePassword)
                    {
                        contents.AppendLine("Force Change Password: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Force Change Password: No");
                    }
                    if (this.HireData.AdHireData.UserConfig_Office365_PasswordNeverExpires)
                    {
                        contents.AppendLine("Password Never Expires: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Password Never Expires: No");
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_ManagerUPN))
                    {
                        contents.AppendLine("Manager UPN: " + this.HireData.AdHireData.UserConfig_Office365_ManagerUPN);
                    }
                    // These Office 365 addressing and policy fields are separate from the Exchange
                    // tab's fields of similar name. With both tabs visible, each shows its own
                    // values even where the labels match.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_AdditionalSMTPAddress))
                    {
                        contents.AppendLine("Additional SMTP Address: " + this.HireData.AdHireData.UserConfig_Office365_AdditionalSMTPAddress);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_ActiveSyncPolicy))
                    {
                        contents.AppendLine("Active Sync Policy: " + this.HireData.AdHireData.UserConfig_Office365_ActiveSyncPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_RententionPolicy))
                    {
                        contents.AppendLine("Rentention Policy: " + this.HireData.AdHireData.UserConfig_Office365_RententionPolicy);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_AddressBookPolicy))
                    {
                        contents.AppendLine("Address Book Policy: " + this.HireData.AdHireData.UserConfig_Office365_AddressBookPolicy);
                    }
                    // The Office 365 forwarding line has no companion deliver-to-both flag, unlike
                    // the Exchange tab. Only the forwarding address itself is shown when set.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_ForwardTo))
                    {
                        contents.AppendLine("Forward to: " + this.HireData.AdHireData.UserConfig_Office365_ForwardTo);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_GrantSendOnBehalfTo))
                    {
                        contents.AppendLine("Grant Send On Behalf to: " + this.HireData.AdHireData.UserConfig_Office365_GrantSendOnBehalfTo);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_GrantMailboxPermissionTo))
                    {
                        contents.AppendLine("Grant Mailbox Permission to: " + this.HireData.AdHireData.UserConfig_Office365_GrantMailboxPermissionTo);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_AccessRights))
                    {
                        contents.AppendLine("Access Rights: " + this.HireData.AdHireData.UserConfig_Office365_AccessRights);
                    }
                    // Archive Mailbox is the last flag on this tab and the only one after the
                    // permission lines. The licensing and location lines that follow are text.
                    if (this.HireData.AdHireData.UserConfig_Office365_ArchiveMailbox)
                    {
                        contents.AppendLine("Archive Mailbox: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Archive Mailbox: No");
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_AccountSkuUser))
                    {
                        contents.AppendLine("Account SKU ID: " + this.HireData.AdHireData.UserConfig_Office365_AccountSkuUser);
                    }
                    // This value is listed under the same "Account SKU ID" label as the line
                    // above. When both fields are set, the tab shows two lines with that label,
                    // the AccountSkuUser value first.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_LiceneMode_License))
                    {
                        contents.AppendLine("Account SKU ID: " + this.HireData.AdHireData.UserConfig_Office365_LiceneMode_License);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_UsageLocation))
                    {
                        contents.AppendLine("Usage Location: " + this.HireData.AdHireData.UserConfig_Office365_UsageLocation);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_Sync_Server))
                    {
                        contents.AppendLine("Sync Server: " + this.HireData.AdHireData.UserConfig_Office365_Sync_Server);
                    }
                    // The Office 365 UPN closes the tab. It is listed separately from the UPN
                    // Suffix line at the top, and the two are never combined here.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Office365_AccountUPN))
                    {
                        contents.AppendLine("Office 365 UPN: " + this.HireData.AdHireData.UserConfig_Office365_AccountUPN);
                    }
                    this.Contents_O365.Content = contents;
                }
                // The Google tab reads its UserConfig_Google fields from AdHireData. Its two flags
                // always produce lines, so this tab is never blank once shown.
                if (this.HireData.GoogleAccountChecked)
                {
                    this.tabGoogle.Visibility = Visibility.Visible;
                    StringBuilder contents = new StringBuilder();
                    // The primary email leads the tab; every later text field is independent of
                    // it. A Google tab can therefore list a department or title with no email line
                    // above.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_PrimaryEmail))
                    {
                        contents.AppendLine("Primary Email: " + this.HireData.AdHireData.UserConfig_Google_PrimaryEmail);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_Department))
                    {
                        contents.AppendLine("Department: " + this.HireData.AdHireData.UserConfig_Google_Department);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_Title))
                    {
                        contents.AppendLine("Title: " + this.HireData.AdHireData.UserConfig_Google_Title);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_CostCenter))
                    {
                        contents.AppendLine("Cost Center: " + this.HireData.AdHireData.UserConfig_Google_CostCenter);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_EmployeeType))
                    {
                        contents.AppendLine("Employee Type: " + this.HireData.AdHireData.UserConfig_Google_EmployeeType);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_EmployeeId))
                    {
                        contents.AppendLine("Employee ID: " + this.HireData.AdHireData.UserConfig_Google_EmployeeId);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_OrgUnitPath))
                    {
                        contents.AppendLine("Org Unit Path: " + this.HireData.AdHireData.UserConfig_Google_OrgUnitPath);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_ManagerEmail))
                    {
                        contents.AppendLine("Manager Email: " + this.HireData.AdHireData.UserConfig_Google_ManagerEmail);
                    }
                    // Groups, roles and aliases are each a single string, put on one line as
                    // stored. However many entries the string holds, the tab shows them as one
                    // value.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_Groups))
                    {
                        contents.AppendLine("Groups: " + this.HireData.AdHireData.UserConfig_Google_Groups);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_Roles))
                    {
                        contents.AppendLine("Admin Roles: " + this.HireData.AdHireData.UserConfig_Google_Roles);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_EmailAlias))
                    {
                        contents.AppendLine("Email Aliases: " + this.HireData.AdHireData.UserConfig_Google_EmailAlias);
                    }
                    // Work address, home address and both phones follow the usual rule for text
                    // settings and appear in that fixed order when set.
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_WorkAddress))
                    {
                        contents.AppendLine("Work Address: " + this.HireData.AdHireData.UserConfig_Google_WorkAddress);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_HomeAddress))
                    {
                        contents.AppendLine("Home Address: " + this.HireData.AdHireData.UserConfig_Google_HomeAddress);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_WorkPhone))
                    {
                        contents.AppendLine("Work Phone: " + this.HireData.AdHireData.UserConfig_Google_WorkPhone);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_MobilePhone))
                    {
                        contents.AppendLine("Mobile Phone: " + this.HireData.AdHireData.UserConfig_Google_MobilePhone);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.UserConfig_Google_CustomAttributes))
                    {
                        contents.AppendLine("Custom Attributes: " + this.HireData.AdHireData.UserConfig_Google_CustomAttributes);
                    }
                    // The password-change flag and the contact-sharing flag below are the last two
                    // lines of the Google tab, and they always print whether any text field was
                    // set or not.
                    if (this.HireData.AdHireData.UserConfig_Google_RequireUserChangePassword)
                    {
                        contents.AppendLine("Require Change Password at Next Login: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Require Change Password at Next Login: No");
                    }
                    // The ContactSharing flag is what the "Include in Global Address List" line
                    // reports.
                    if (this.HireData.AdHireData.UserConfig_Google_ContactSharing)
                    {
                        contents.AppendLine("Include in Global Address List: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Include in Global Address List: No");
                    }
                    this.Contents_Google.Content = contents;
                }
                // The SalesForce tab has one flag, Active User, which always prints. It sits
                // between Fax and Street in the tab's order, so the address lines always follow
                // it.
                if (this.HireData.SalesForceAccountChecked)
                {
                    this.tabSF.Visibility = Visibility.Visible;
                    StringBuilder contents = new StringBuilder();
                    // SalesForce settings come from salesForceData rather than AdHireData, so that
                    // object must be filled whenever SalesForceAccountChecked is set.
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_EmployeeNumber))
                    {
                        // The employee number heads the SalesForce tab. Its label names the
                        // system, while the other labels on this tab do not.
                        contents.AppendLine("SalesForce Employee Number: " + this.HireData.salesForceData.UserConfig_SalesForce_EmployeeNumber);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Alias))
                    {
                        contents.AppendLine("Alias: " + this.HireData.salesForceData.UserConfig_SalesForce_Alias);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Email))
                    {
                        contents.AppendLine("Email: " + this.HireData.salesForceData.UserConfig_SalesForce_Email);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Username))
                    {
                        contents.AppendLine("User Name: " + this.HireData.salesForceData.UserConfig_SalesForce_Username);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_CommunityNickname))
                    {
                        contents.AppendLine("Community Nickname: " + this.HireData.salesForceData.UserConfig_SalesForce_CommunityNickname);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_PhoneExtension))
                    {
                        contents.AppendLine("Phone Extension: " + this.HireData.salesForceData.UserConfig_SalesForce_PhoneExtension);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Company))
                    {
                        contents.AppendLine("Company: " + this.HireData.salesForceData.UserConfig_SalesForce_Company);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Department))
                    {
                        contents.AppendLine("Department: " + this.HireData.salesForceData.UserConfig_SalesForce_Department);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Division))
                    {
                        contents.AppendLine("Division: " + this.HireData.salesForceData.UserConfig_SalesForce_Division);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Role))
                    {
                        contents.AppendLine("Role: " + this.HireData.salesForceData.UserConfig_SalesForce_Role);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Profile))
                    {
                        contents.AppendLine("Profile: " + this.HireData.salesForceData.UserConfig_SalesForce_Profile);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Fax))
                    {
                        contents.AppendLine("Fax: " + this.HireData.salesForceData.UserConfig_SalesForce_Fax);
                    }
                    if (this.HireData.salesForceData.UserConfig_SalesForce_ActiveUser)
                    {
                        contents.AppendLine("Active User: Yes");
                    }
                    else
                    {
                        contents.AppendLine("Active User: No");
                    }
                    // Street, city, state, zip and country each give their own line when set, in
                    // that order. Unlike the Office 365 tab, state comes before zip here.
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Street))
                    {
                        contents.AppendLine("Street: " + this.HireData.salesForceData.UserConfig_SalesForce_Street);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_City))
                    {
                        contents.AppendLine("City: " + this.HireData.salesForceData.UserConfig_SalesForce_City);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_State))
                    {
                        contents.AppendLine("State: " + this.HireData.salesForceData.UserConfig_SalesForce_State);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Zip))
                    {
                        contents.AppendLine("Zip: " + this.HireData.salesForceData.UserConfig_SalesForce_Zip);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_Country))
                    {
                        contents.AppendLine("Country: " + this.HireData.salesForceData.UserConfig_SalesForce_Country);
                    }
                    // Federation ID is the last SalesForce line. An empty value leaves the tab
                    // ending on the address lines.
                    if (!String.IsNullOrEmpty(this.HireData.salesForceData.UserConfig_SalesForce_FederationID))
                    {
                        contents.AppendLine("Federation ID: " + this.HireData.salesForceData.UserConfig_SalesForce_FederationID);
                    }
                    this.Contents_SF.Content = contents;
                }
                // The WebEx tab has no flag lines. If the UPN and all four WebExConfig values are
                // empty, the tab is made visible but shows nothing, and it can still be the one
                // the selection loop picks.
                if (this.HireData.WebExChecked)
                {
                    this.tabWebEx.Visibility = Visibility.Visible;
                    StringBuilder contents = new StringBuilder();
                    if (!String.IsNullOrEmpty(this.HireData.AdHireData.getAdPropertyAsString(AdUserProperty.userPrincipalName)))
                    {
                        contents.AppendLine("UPN: " + this.HireData.AdHireData.getAdPropertyAsString(AdUserProperty.userPrincipalName));
                    }
                    // These settings come from WebExData.WebExConfig, which must be non-null when
                    // WebExChecked is set; the UPN line above still needs AdHireData as well.
                    if (!String.IsNullOrEmpty(this.HireData.WebExData.WebExConfig.DomainName))
                    {
                        contents.AppendLine("Domain Name: " + this.HireData.WebExData.WebExConfig.DomainName);
                    }
                    // Site ID, WebEx ID and admin email are each tested on their own. Any subset
                    // can appear, always after the domain name line when that is set.
                    if (!String.IsNullOrEmpty(this.HireData.WebExData.WebExConfig.SiteId))
                    {
                        contents.AppendLine("Site ID: " + this.HireData.WebExData.WebExConfig.SiteId);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.WebExData.WebExConfig.WebExId))
                    {
                        contents.AppendLine("WebEx ID: " + this.HireData.WebExData.WebExConfig.WebExId);
                    }
                    if (!String.IsNullOrEmpty(this.HireData.WebExData.WebExConfig.AdminEMail))
                    {
                        contents.AppendLine("Admin Email: " + this.HireData.WebExData.WebExConfig.AdminEMail);
                    }
                    // The loop that follows casts each entry of the TabControl's Items to TabItem,
                    // so it relies on every item declared in the XAML being a TabItem; any other
                    // item type would make the cast throw.
                    this.Contents_WE.Content = contents;
                }
                // Select first visible tab
                foreach (TabItem item in this.tabConfirmUser.Items)
                {
                    // A TabControl otherwise keeps its first item, the Active Directory tab,
                    // selected even while that tab is collapsed, which would open the dialog on an
                    // empty page. This picks the first tab in XAML order that was made visible
                    // above; the order in which the blocks above run does not matter. IsVisible,
                    // unlike Visibility, is also false for an element not yet shown in a window,
                    // so this check depends on running after the window has loaded. If no system
                    // was checked, no tab is selected.
                    if (item.IsVisible)
                    {
                        // Set selected page
                        item.IsSelected = true;
                        // Stopping at the first match keeps the selection on the earliest visible
                        // tab; carrying on would move it to the last one.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// DialogResult is never set, so the return value of ShowDialog does not tell Confirm from
        /// Cancel; callers must read isConfirmed after the dialog closes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before Close so that it already reads true when the window finishes
            // closing. For a dialog opened with ShowDialog, the caller reads it after that call
            // returns.
            this.isConfirmed = true;
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // This mirrors Button_Click with false. Both handlers end with Close, so whichever
            // button is pressed, the window closes right after the flag is written.
            this.isConfirmed = false;
            // Set explicitly so a Cancel records a refusal even if isConfirmed was true before the
            // dialog was shown.
            Close();
        }
    }
}
