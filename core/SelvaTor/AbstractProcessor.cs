/*
 * Base for processors that report progress: reportProgress logs each step, then notifies the
 * optional ProgressHandler and the optional notification store.
 */
using System;

namespace SelvaTor
{
    public class AbstractProcessor
    {

        protected string CurrentUserName;

        public HireProgressHandler ProgressHandler { get; set; }
        protected NotificationMessageStore bc;

        protected void reportProgress(int progress, string message)
        {
            LoggerSimple.LogInfo("Progress: "+ progress+". "+message);
            if (this.ProgressHandler != null)
            {
                this.ProgressHandler(this, progress, message);
            }
            if (this.bc != null)
            {
                // The message is filed under CurrentUserName, so that field must be set before
                // reporting.
                this.bc.getUserStore(CurrentUserName).addNotificationMessage(message);              
            }
        }

    }
}
