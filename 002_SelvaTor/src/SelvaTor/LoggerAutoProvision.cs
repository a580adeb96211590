/*
 * Hands out a single AutoProvision logger held in a static field and shared by every caller.
 */
using ZNLogManager;

namespace SelvaTor {
	public class LoggerAutoProvision {
		private static ILogger logger = LoggerManager.getLogger("AutoProvision", "Auto_Provisioning_");

		public static ILogger getLogger() {
			return logger;
		}
	}
}
