/*
 * Holds the Exchange 2010 offboarding settings for one run and fills them from a template
 * dictionary. The constructor sizes the custom-attribute array first, and setTermDataFromTemplate
 * then reads each value it loads by key through the Util helpers, overwriting earlier values on
 * each call. Keys come partly from literals and partly from IdentConstants. Two groups are read by
 * numbered keys: one with a fixed count of 15, and one read until the first blank value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections;

namespace SelvaTor
{
    /// <summary>
    /// Offboarding options for the Exchange 2010 path. Some template keys are literal strings and
    /// others come from IdentConstants. A template must use the same key for a value to load.
    /// </summary>
    public class NewTermDataExchange2010
    {
        /// <summary>
        /// Null until setTermDataFromTemplate runs, because the constructor does not create it.
        /// After a load it holds the mailbox names as strings, in key order.
        /// </summary>
        public ArrayList  EnvConfigResourceMailboxList                   { get; set; }
        public string   TasksExchangeChangeDLOwner                    { get; set; }
        
        public bool     TasksExchangeRemoveMobiblePhonePartership     { get; set; }
        public bool     TasksExchangePerformaRemoteWipe               { get; set; }
        public bool     TasksExchange2010DisableOutlookWebApp         { get; set; }
        public bool     TasksExchange2010DisableExchangeActiveSync    { get; set; }
        public bool     TasksExchange2010DisableMAPI                  { get; set; }
        public bool     TasksExchange2010DisablePOP3                  { get; set; }
        public bool     TasksExchange2010DisableIMAP4                 { get; set; }
        /// <summary>
        /// The constructor fixes this at 15 entries. setTermDataFromTemplate writes each entry in
        /// place and never swaps in a new array, so the same array object is reused across loads.
        /// </summary>
        public string[] TasksExchange2010ExchangeCustomAttributes     { get; set; }
        public string   TasksExchange2010MeetingCancelationMessage    { get; set; }
        public bool     TasksExchange2010CancelMeetings               { get; set; }
        public string   TasksExchange2010MoveMailboxTo                { get; set; }
        /// <summary>
        /// The out-of-office text and the ClearOOO flag come from separate keys and are read
        /// independently, so a template can supply both at once.
        /// </summary>
        public string   TasksExchange2010SetOOO                       { get; set; }
        public bool     TasksExchange2010ClearOOO                     { get; set; }
        public bool     TasksExchange2010RemoveCalItems               { get; set; }
        public string   TasksExchange2010ExchangeUMPIN                { get; set; }
        public bool     TasksExchange2010ExchangeUMPINExpired         { get; set; }
        public string   EnvConfigExchange2010Server                   { get; set; }
        

        #region Task - exchange
        public bool     TasksExchangeExportToPST                      { get; set; }
        public bool     TasksExchangeClearAllUsersFromSendOnBehalfPermissions { get; set; }
        public bool     TasksExchangeAcceptMessagesOnlyFrom           { get; set; }
        public string   TasksExchangeAcceptMessagesOnlyFromName       { get; set; }
        /// <summary>
        /// Hide and unhide are two separate flags with their own keys, and nothing in this class
        /// stops both from being true.
        /// </summary>
        public bool     TasksExchangeHideFromGAL                      { get; set; }
        public bool     TasksExchangeUnHideFromGAL                    { get; set; }
        /// <summary>
        /// A named account here and the AD-manager flag below are loaded independently, and setting
        /// one does not clear the other.
        /// </summary>
        public string   TasksExchangeGrantFullAccessto                { get; set; }
        public bool     TasksExchangeGrantFullAccesstoADManager       { get; set; }
        public bool     TasksExchangeForwardEmailtoADmanager          { get; set; }
        public bool     TasksExchangeExportArchiveToPST               { get; set; }
        public bool     TasksExchangeForwardEmailRadio                { get; set; }
        public string   TasksExchangeForwardEmailto                   { get; set; }
        public bool     TasksExchangeDisableMailbox                   { get; set; }
        public bool     TasksExchangeAutoMapping                      { get; set; }
        
        #endregion

        /// <summary>
        /// Allocates the 15 custom-attribute slots up front so setTermDataFromTemplate can assign
        /// by index. A shorter array here would make that loop throw.
        /// </summary>
        public NewTermDataExchange2010()
        {
            // Entries start as null and stay null until the template loop assigns them.
            TasksExchange2010ExchangeCustomAttributes                    = new String[15];
        }

        /// <summary>
        /// Each bool read passes false as its fallback.
        /// </summary>
        public void setTermDataFromTemplate(IDictionary<string, object> tp)
        {
            // String reads pass no fallback argument, unlike the bool reads that follow.
            TasksExchangeChangeDLOwner                    = Util.getDataAsString(tp, "TasksExchangeChangeDLOwner");
            TasksExchangeDisableMailbox                   = Util.getDataAsBool(tp, "TasksExchangeDisableMailbox", false);

            // The template key ends in "checkbox" and does not match this property's name. A
            // template using the property name would leave this flag at its fallback of false.
            TasksExchangeForwardEmailRadio                = Util.getDataAsBool(tp, "TasksExchangeForwardEmailcheckbox", false);
            TasksExchangeForwardEmailto                   = Util.getDataAsString(tp, "TasksExchangeForwardEmailto");



            // These keys come from IdentConstants rather than literals, so a template must use the
            // exact names those constants hold.
            TasksExchangeRemoveMobiblePhonePartership     = Util.getDataAsBool(tp, IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
            TasksExchangePerformaRemoteWipe               = Util.getDataAsBool(tp, IdentConstants.TasksExchangePerformaRemoteWipe, false);
            
            
            TasksExchange2010SetOOO                       = Util.getDataAsString(tp, "TasksExchange2010SetOOO");
            TasksExchange2010ClearOOO                       = Util.getDataAsBool(tp, "TasksExchange2010ClearOOO", false);
            TasksExchange2010RemoveCalItems                 = Util.getDataAsBool(tp, "TasksExchange2010RemoveCalItems", false);

            // The template key is "Exchange2010_Server", not the property name.
            EnvConfigExchange2010Server = Util.getDataAsString(tp, "Exchange2010_Server");
            // The cancellation message is loaded whether or not the CancelMeetings flag is true;
            // this method does not link the two.
            TasksExchange2010MeetingCancelationMessage    = Util.getDataAsString(tp, IdentConstants.TasksExchange2010MeetingCancelationMessage);
            
            TasksExchange2010CancelMeetings               = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010CancelMeetings, false);
            TasksExchange2010MoveMailboxTo                = Util.getDataAsString(tp, IdentConstants.TasksExchange2010MoveMailboxTo);
            
          
            TasksExchange2010DisableExchangeActiveSync    = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
            
            TasksExchange2010DisableOutlookWebApp         = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
            
            TasksExchange2010DisableMAPI                  = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableMAPI, false);
            TasksExchange2010DisablePOP3                  = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisablePOP3, false);
            TasksExchange2010DisableIMAP4                 = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableIMAP4, false);
            TasksExchangeClearAllUsersFromSendOnBehalfPermissions = Util.getDataAsBool(tp, "TasksExchangeClearAllUsersFromSendOnBehalfPermissions", false);
            
            // Slots are 0-based but key suffixes are 1-based. Slot 0 reads the key ending "1" and
            // slot 14 reads the key ending "15". The bound 15 must match the array size set in the
            // constructor.
            for (int i = 0; i < 15; i++)
            {
                TasksExchange2010ExchangeCustomAttributes[i] = Util.getDataAsString(tp, IdentConstants.TasksExchange2010ExchangeCustomAttribute + (i+1).ToString());
            }


            TasksExchangeHideFromGAL                      = Util.getDataAsBool(tp, "TasksExchangeHideFromGAL", false);
            TasksExchangeUnHideFromGAL                    = Util.getDataAsBool(tp, "TasksExchangeUnHideFromGAL", false);
            // The PIN text and its expired flag are read from two separate IdentConstants keys and
            // are stored independently.
            TasksExchange2010ExchangeUMPIN                = Util.getDataAsString(tp, IdentConstants.TasksExchange2010ExchangeUMPIN);
            TasksExchange2010ExchangeUMPINExpired         = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);
            
            TasksExchangeExportToPST                      = Util.getDataAsBool(tp, "TasksExchangeExportToPST", false);

            TasksExchangeGrantFullAccessto                = Util.getDataAsString(tp, "TasksExchangeGrantFullAccessto");
            TasksExchangeForwardEmailtoADmanager          = Util.getDataAsBool(tp, "TasksExchangeForwardEmailtoADmanager", false);
            TasksExchangeGrantFullAccesstoADManager       = Util.getDataAsBool(tp, "TasksExchangeGrantFullAccesstoADManager", false);
            TasksExchangeExportArchiveToPST               = Util.getDataAsBool(tp, "TasksExchangeExportArchiveToPST", false);

            // Resource mailbox keys are numbered from 0 and read until the first blank value. If
            // keys 0, 1 and 3 are filled but 2 is blank, only two mailboxes load. With no entries
            // the list is empty, not null.
            ArrayList rescList = new ArrayList();
            for (int i = 0; ; i++)
            {
                // The int i is appended to the constant as text, so the keys read are the constant
                // followed by 0, 1, 2 and so on.
                String rescMailbox = Util.getDataAsString(tp, IdentConstants.ResourceMailboxes + i);
                // A value of only spaces also counts as blank. This break is the loop's only exit.
                // For example, if key 0 holds a name and key 1 holds spaces, one mailbox loads and
                // key 2 is never read.
                if (String.IsNullOrWhiteSpace(rescMailbox)) { break; }
                rescList.Add(rescMailbox);

            }

            // A new list replaces the old one on every call, so reloading drops mailboxes from an
            // earlier template.
            EnvConfigResourceMailboxList = rescList;

        }



        
    }
}
