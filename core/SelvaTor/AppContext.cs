/*
 * Keeps one lazily created AppContext per process and hands out a new AccountProcessorManager on
 * every call, so managers are never shared.
 */
using ZNLogManager;

namespace SelvaTor
{
    public class AppContext
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AppContext));
        private static AppContext s_instance;
        public static AppContext getAppContext()
        {
            if (s_instance == null)
                s_instance = new AppContext();
            return s_instance;
        }

        public  AccountProcessorManager getAccountProcessorManager()
        {
            return new AccountProcessorManager();
        }
    }
}
