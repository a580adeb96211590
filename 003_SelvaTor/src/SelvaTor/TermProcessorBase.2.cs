/*
 * Base for the term processors that holds an optional progress callback and an optional per-user
 * message store, and wraps each so subclasses can report a percentage or add a notice without null
 * checks of their own.
 */
using System;
using System.DirectoryServices;
using System.Web.Services.Protocols;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;

namespace SelvaTor
{
    public class TermProcessorBase
    {
        protected NotificationMessageStore messageStore;
        protected ZTermProcessorProgressHandler progressHandler;
        protected string g;

        public TermProcessorBase(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
        {
            this.messageStore = messageStore;
            this.progressHandler = progressHandler;
        }

        protected void ReportProgress(Int32 p)
        {
            // With no handler, progress is silently dropped; when there is one, the processor
            // itself is passed as the sender.
            if (this.progressHandler != null)
            {
                this.progressHandler(this, p);
            }
        }

        protected void addNotificationMessage(String p, NewTermData currentTermUser)
        {
            if (messageStore != null)
            {
                messageStore.getUserStore(currentTermUser.UserAdData.PrincipalName).addNotificationMessage(p);
            }
        }
    }
}
