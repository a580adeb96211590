/*
 * Base class for account processors. Subclasses implement addAccount and removeAccount and report
 * through two events, one for status changes and one for progress. Every reportStatus and
 * reportProgress overload ends in one of the two virtual methods that raise the events, and the
 * shorter overloads fill in a total of 100 and IN_PROGRESS. The default config view methods return
 * a placeholder section and an empty string.
 */
namespace SelvaTor
{
    public delegate void AccountProcessorStatusChangeHandler(object sender, AccountProcessorStatus status);
    public delegate void AccountProcessorProgressHandler(object sender, AccountProcessorProgress progress);
    public abstract class AbstractAccountProcessor : IAccountProcessor
    {
        public event AccountProcessorStatusChangeHandler StatusChangeHandler;
        public event AccountProcessorProgressHandler ProgressUpdateHandler;

        protected virtual void reportStatus(AccountProcessorStatus e)
        {
            // The event is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            AccountProcessorStatusChangeHandler handler = this.StatusChangeHandler;

            if ((handler != null))
            {
                handler(this, e);
            }
        }

        protected virtual void reportProgress(AccountProcessorProgress e)
        {
            AccountProcessorProgressHandler handler = this.ProgressUpdateHandler;

            if ((handler != null))
            {
                handler(this, e);
            }
        }

        protected virtual void reportStatus(ProceccorStatusEnum status, object value)
        {
            this.reportStatus(new AccountProcessorStatus(status, value));
        }

        protected virtual void reportProgress(int val, int tot, AccountProcessorProgressEnum status)
        {
            this.reportProgress(new AccountProcessorProgress(val, tot, status));
        }

        protected virtual void reportProgress(int val, int tot)
        {
            this.reportProgress(val, tot, AccountProcessorProgressEnum.IN_PROGRESS);
        }

        /// <summary>
        /// Treats val as a percentage: reportProgress(40) sends 40 of 100, in progress.
        /// </summary>
        protected virtual void reportProgress(int val)
        {
            this.reportProgress(val, 100, AccountProcessorProgressEnum.IN_PROGRESS);
        }

        protected virtual void reportCompleted()
        {
            // Completion and failure both send 100 of 100, so listeners must read the status, not
            // the value, to tell them apart.
            this.reportProgress(100, 100, AccountProcessorProgressEnum.COMPLETED);
        }

        protected virtual void reportFailed()
        {
            this.reportProgress(100, 100, AccountProcessorProgressEnum.FAILED);
        }

        public virtual string getProcessorConfigView()
        {
            return "@section {<p>No View</p>}";
        }

        public virtual string getProcessorConfigViewSection()
        {
            return "";
        }

        public abstract void addAccount(IAccount accont);

        public abstract void removeAccount(IAccount account);
    }
}
