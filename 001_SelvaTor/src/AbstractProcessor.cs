/*
 * Logs each progress message, passes it to the optional ProgressHandler delegate, and adds it to
 * the notification list of the user named by CurrentUserName. Steps with no target are skipped.
 */
using System;

namespace SelvaTor
{
    public delegate void HireProgressHandler(object sender,int progress, string message);
    public class AbstractProcessor
    {
        public HireProgressHandler ProgressHandler { get; set; }
        protected string CurrentUserName;
        protected NotificationMessageStore notificationMessageStore;
        protected void reportProgress(int progress, string message)
        {
            LoggerSimple.LogInfo("Progress: "+progress.ToString()+". "+message);
            if (ProgressHandler != null)
            {
                ProgressHandler(this, progress, message);
            }
            if (notificationMessageStore != null)
            {
                // Neither the store nor CurrentUserName is assigned in this class. If the store is
                // null, this step is skipped.
                notificationMessageStore.getUserStore(this.CurrentUserName).addNotificationMessage(message);
            }
        }
    }
}
