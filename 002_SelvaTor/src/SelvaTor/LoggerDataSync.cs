/*
 * Hands out a single DataSync logger held in a static field and shared by every caller.
 */
using ZNLogManager;

namespace SelvaTor {
	public class LoggerDataSync {
		private static ILogger logger = LoggerManager.getLogger("DataSync", "Data_Sync_");

		public static ILogger getLogger() {
			return logger;
		}
	}
}
