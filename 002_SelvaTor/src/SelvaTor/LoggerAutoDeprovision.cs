/*
 * Hands out a single AutoDeprovision logger held in a static field and shared by every caller.
 */
using ZNLogManager;

namespace SelvaTor {
	public class LoggerAutoDeprovision {
		private static ILogger logger = LoggerManager.getLogger("AutoDeprovision", "Auto_Deprovisioning_");

		public static ILogger getLogger() {
			return logger;
		}
	}
}
