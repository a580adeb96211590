/*
 * Static logging front end in which every Log method writes through one shared logger. That logger
 * starts as the "Console" logger and can be swapped for one of the holder loggers. The per-account
 * overloads prefix the account name, and the exception overloads also walk the chain of inner
 * exceptions.
 */
using System;
using ZNLogManager;

namespace SelvaTor
{
    public class LoggerSimple
    {
        /// <summary>
        /// Shared by all callers. The setUse methods replace it, and nothing in this class switches
        /// it back to the Console logger.
        /// </summary>
        static ILogger logger;
        static ILogger getILogger()
        {
            // Created only on first use, so if a setUse method runs first, the Console logger is
            // never created here.
            if (logger == null)
                logger = LoggerManager.getLogger("Console");
            return logger;
        }

        public static void setLogLevel(LogLevel level)
        {
            getILogger().setLevel(level);
            // The Macro logger gets the same level. The auto-provision, deprovision, data-sync and
            // dynamic-group loggers keep their own levels unless one of them is the current
            // logger.
            LoggerMacro.getLogger().setLevel(level);
        }

        public static void LogInfo(string acctName, string msg)
        {
            // Written as the name, a colon and a tab before the text, for example "user1:"
            // followed by a tab and "Created".
            getILogger().Info(acctName + ":\t" + msg);
        }

        public static void LogDebug(string acctName, string msg)
        {
            getILogger().Debug(acctName + ":\t" + msg);
        }

        public static void LogError(string acctName, string msg)
        {
            getILogger().Error(acctName + ":\t" + msg);
        }

        public static void LogWarn(string acctName, string msg)
        {
            getILogger().Warn(acctName + ":\t" + msg);
        }

        public static void LogDebug(string msg)
        {
            getILogger().Debug(msg);
        }

        public static void LogInfo(string msg)
        {
            getILogger().Info(msg);
        }

        public static void LogWarn(string msg)
        {
            getILogger().Warn(msg);
        }

        public static void LogError(string msg)
        {
            getILogger().Error(msg);
        }

        public static void LogError(string userName, string msg, Exception ex)
        {
            string errMsg = string.Format("{0} {1} Error: {2} \r\n {3}", userName, msg, ex.Message, ex.StackTrace);
            getILogger().Error(errMsg);
            // Each inner exception gets its own entry marked "Caused by", from the outermost
            // inward. An exception with two nested causes produces three error entries.
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                errMsg = string.Format("Caused by {0} {1} Error: {2} \r\n {3}",
                                           userName, msg, inner.Message, inner.StackTrace);
                getILogger().Error(errMsg);
            }
        }

        public static void LogWarn(string userName, string msg, Exception ex)
        {
            string errMsg = string.Format("{0} {1} Error: {2} \r\n {3}", userName, msg, ex.Message, ex.StackTrace);
            getILogger().Warn(errMsg);
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                errMsg = string.Format("Caused by {0} {1} Error: {2} \r\n {3}",
                                           userName, msg, inner.Message, inner.StackTrace);
                getILogger().Warn(errMsg);
            }
        }

        public static LogLevel getLevel()
        {
            return getILogger().getLogLevel();
        }

        public static string getCurrentLogFilePath()
        {
            return getILogger().getCurrentLogFilePath();
        }

        /// <summary>
        /// From here on every Log call goes to the auto-provisioning logger, and setLogLevel
        /// changes that logger's level too.
        /// </summary>
        public static void setUseAutoProvLogger()
        {
            logger = LoggerAutoProvision.getLogger();
        }

        public static void setUseAutoDeprovLogger()
        {
            logger = LoggerAutoDeprovision.getLogger();
        }

        public static void setUseDataSyncLogger()
        {
            logger = LoggerDataSync.getLogger();
        }

        public static void setUseDynamicGroupsLogger()
        {
            logger = LoggerDynamicGroups.getLogger();
        }
    }
}
