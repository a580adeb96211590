/*
 * Hands out a single DynamicGroups logger held in a static field and shared by every caller.
 */
using ZNLogManager;

namespace SelvaTor {
    public class LoggerDynamicGroups {
        private static ILogger logger = LoggerManager.getLogger("DynamicGroups", "Dynamic_Groups_");

        public static ILogger getLogger() {
            return logger;
        }
    }
}
