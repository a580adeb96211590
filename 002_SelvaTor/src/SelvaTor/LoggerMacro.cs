/*
 * Hands out a single Macro logger held in a static field and shared by every caller.
 */
using ZNLogManager;

namespace SelvaTor {
	public class LoggerMacro {
		private static ILogger logger = LoggerManager.getLogger("Macro", "Macro_");

		public static ILogger getLogger() {
			return logger;
		}
	}
}
