using SelvaTor;

namespace BelneZo
{
    /// <summary>
    /// Base of the hire processors that work on one new AD user. CurrentUserName is the new
    /// user's sAMAccountName, the same key HireProcessor uses for the user's notification store.
    /// </summary>
    public class AbstractAdProcessor
    {
        protected HireDataAd currentHire;
        protected string CurrentUserName;
        protected NotificationMessageStore notificationMessageStore;

        public HireProgressHandler ProgressHandler { get; set; }

        public AbstractAdProcessor(HireDataAd hireData)
        {
            currentHire = hireData;
            CurrentUserName = hireData.getAdPropertyAsString(AdUserProperty.sAMAccountName);
        }

        /// <summary>
        /// The message is logged, sent to the progress handler and added to the user's
        /// notification messages; the handler and the store are each skipped when not set.
        /// </summary>
        protected void reportProgress(int progress, string message)
        {
            LoggerSimple.LogInfo("Progress: " + progress + ". " + message);
            if (ProgressHandler != null)
            {
                ProgressHandler(this, progress, message);
            }
            if (notificationMessageStore != null)
            {
                notificationMessageStore.getUserStore(CurrentUserName).addNotificationMessage(message);
            }
        }

        /// <summary>
        /// The domain controller every step talks to, in the order the AD processor binds: the
        /// domain's configured controller, else the template's "SpecifyDC" controller (spaces
        /// removed), else the controller this machine is connected to.
        /// </summary>
        protected string getSpecifiedDC()
        {
            if (currentHire.DomainConfig != null && !string.IsNullOrWhiteSpace(currentHire.DomainConfig.DomainController))
            {
                return currentHire.DomainConfig.DomainController;
            }
            if (currentHire.EnvironmentConfig_AD_DCselection == IdentConstants.SpecifyDC)
            {
                return currentHire.EnvironmentConfig_AD_DC.Replace(" ", "");
            }
            return PreReqCheckTools.GetCurrentConnectedDC();
        }
    }
}
