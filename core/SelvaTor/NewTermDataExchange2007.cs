/*
 * Holds the Exchange options for a termination task and fills them from a template dictionary.
 * setTermDataFromTemplate reads each field through the Util getters by key. Every bool is read
 * with false as its default. Most fields are read under a key matching their own name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvaTor
{
    public class NewTermDataExchange2007
    {
        /// <summary>
        /// Declared outside the Exchange region but still filled from the template, as the last
        /// step of setTermDataFromTemplate under the key of the same name.
        /// </summary>
        public string   TasksExchangeChangeDLOwner                    ;

        #region Task - exchange
        public bool     TasksExchangeForwardEmailRadio                ;
        public string   TasksExchangeForwardEmailto                   ;
        public bool     TasksExchangeForwardEmailtoADmanager          ;
        public string   TasksExchangeGrantFullAccessto                ;
        public bool     TasksExchangeGrantFullAccesstoADManager       ;
        public bool     TasksExchangeDisableMailbox                   ;
        public bool     TasksExchangeExportArchiveToPST               ;
        public bool     TasksExchangeClearAllUsersFromSendOnBehalfPermissions;
        public bool     TasksExchangeHideFromGAL                      ;
        public bool     TasksExchangeUnHideFromGAL                    ;
        #endregion

        /// <summary>
        /// Overwrites every field in one pass. The order of reads does not matter, because no field
        /// depends on another.
        /// </summary>
        public void setTermDataFromTemplate(IDictionary<string, object> tp)
        {
            
            // The key differs from the field name: this flag comes from
            // "TasksExchangeForwardEmailcheckbox", so a template saved under
            // "TasksExchangeForwardEmailRadio" would not set it.
            TasksExchangeForwardEmailRadio                = Util.getDataAsBool(tp, "TasksExchangeForwardEmailcheckbox", false);
            TasksExchangeForwardEmailto                   = Util.getDataAsString(tp, "TasksExchangeForwardEmailto");
            TasksExchangeForwardEmailtoADmanager          = Util.getDataAsBool(tp, "TasksExchangeForwardEmailtoADmanager", false);
            TasksExchangeGrantFullAccessto                = Util.getDataAsString(tp, "TasksExchangeGrantFullAccessto"); 
            TasksExchangeClearAllUsersFromSendOnBehalfPermissions = Util.getDataAsBool(tp, "TasksExchangeClearAllUsersFromSendOnBehalfPermissions", false);
            TasksExchangeGrantFullAccesstoADManager       = Util.getDataAsBool(tp, "TasksExchangeGrantFullAccesstoADManager", false);
            TasksExchangeDisableMailbox                   = Util.getDataAsBool(tp, "TasksExchangeDisableMailbox", false);
            TasksExchangeExportArchiveToPST               = Util.getDataAsBool(tp, "TasksExchangeExportArchiveToPST", false);
           
            // Hide and unhide are read as two separate flags, and this method does not reconcile
            // them if both are set.
            TasksExchangeHideFromGAL                      = Util.getDataAsBool(tp, "TasksExchangeHideFromGAL", false);
            TasksExchangeUnHideFromGAL                    = Util.getDataAsBool(tp, "TasksExchangeUnHideFromGAL", false);
            TasksExchangeChangeDLOwner                    = Util.getDataAsString(tp, "TasksExchangeChangeDLOwner");
          
        }



        
    }
}
