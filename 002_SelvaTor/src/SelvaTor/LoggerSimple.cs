/*
 * Routes every simple logging call through one static logger. By default this is a Console logger,
 * created lazily on first use; a setUse method can swap in one of the task-specific loggers
 * instead. The swap is process-wide and lasts until the next swap, so every later call from any
 * thread writes to the chosen logger. The overloads that take an account name put the name and a
 * tab in front of the message.
 */
using System;
using ZNLogManager;

namespace SelvaTor {
	/// <summary>
	/// Simple implementation, Wrapper to forward logging to other classes
	/// for easy refactoring.
	/// </summary>
	public class LoggerSimple {

		/// <summary>
		/// Stays null until first use, and getILogger creates the Console logger only while it is
		/// still null. After a setUse call, the Console logger is therefore never created.
		/// </summary>
		private static ILogger logger;

		private static ILogger getILogger() {
			if (logger == null) {
				logger = LoggerManager.getLogger("Console");
			}
			return logger;
		}

		/// <summary>
		/// Sets the level on whichever logger is current and on the macro logger. A logger swapped
		/// in later keeps its own level.
		/// </summary>
		public static void setLogLevel(LogLevel level) {
			getILogger().setLevel(level);
			LoggerMacro.getLogger().setLevel(level);
		}


		public static void LogInfo(string acctName, string msg) {
			getILogger().Info(acctName + ":\t" + msg);
		}

		public static void LogDebug(string acctName, string msg) {
			getILogger().Debug(acctName + ":\t" + msg);
		}

		public static void LogError(string acctName, string msg) {
			getILogger().Error(acctName + ":\t" + msg);
		}

		public static void LogWarn(string acctName, string msg) {
			getILogger().Warn(acctName + ":\t" + msg);
		}

		public static void LogDebug(string msg) {
			getILogger().Debug(msg);
		}

		public static void LogInfo(string msg) {
			getILogger().Info(msg);
		}

		public static void LogWarn(string msg) {
			getILogger().Warn(msg);
		}

		public static void LogError(string msg) {
			getILogger().Error(msg);
		}

		public static void LogError(string userName, string msg, Exception ex) {
			// Logs the outer exception first, then writes one "Caused by" entry per inner
			// exception until InnerException is null. A null ex throws NullReferenceException on
			// ex.Message.
			string str = String.Format("{0} {1} Error: {2} \r\n {3}", userName, msg, ex.Message, ex.StackTrace);
			getILogger().Error(str);
			Exception recEx = ex.InnerException;
			while (recEx != null) {
				str = string.Format("Caused by {0} {1} Error: {2} \r\n {3}", userName, msg, recEx.Message, recEx.StackTrace);
				getILogger().Error(str);
				recEx = recEx.InnerException;
			}
		}

		public static LogLevel getLevel() {
			return getILogger().getLogLevel();
		}

		public static string getCurrentLogFilePath() {
			return getILogger().getCurrentLogFilePath();
		}

		/// <summary>
		/// Replaces the shared logger for all later calls, including getLevel and
		/// getCurrentLogFilePath.
		/// </summary>
		internal static void setUseAutoProvLogger() {
			logger = LoggerAutoProvision.getLogger();
		}

		internal static void setUseAutoDeprovLogger() {
			logger = LoggerAutoDeprovision.getLogger();
		}

		internal static void setUseDataSyncLogger() {
			logger = LoggerDataSync.getLogger();
		}

		internal static void setUseDynamicGroupsLogger() {
			logger = LoggerDynamicGroups.getLogger();
		}
	} //LoggerSimple
}
