
/*
 * Provides what every term processor needs: an optional progress callback, an optional
 * notification store and a manager-name cache field for subclasses, with null callback or store
 * meaning that output is skipped.
 */
namespace SelvaTor
{
    public class TermProcessorBase
    {
        protected NotificationMessageStore messageStore;
        protected ZTermProcessorProgressHandler progressHandler;
        protected string cachedManager;

        public TermProcessorBase(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
        {
            this.messageStore = messageStore;
            this.progressHandler = progressHandler;
        }

        protected void ReportProgress(int p)
        {
            if (progressHandler != null)
            {
                progressHandler(this, p);
            }
        }

        /// <summary>
        /// Messages are filed under the user's principal name, and with no store the message is
        /// dropped.
        /// </summary>
        protected void addNotificationMessage(string p, NewTermData currentTermUser)
        {
            if (messageStore != null)
            {
                messageStore.getUserStore(currentTermUser.UserAdData.PrincipalName).addNotificationMessage(p);
            }
        }
    }
}
