/*
 * Five small holder classes each create one named logger from LoggerManager in a static field when
 * the class is first used, and getLogger returns that same instance every time.
 * LoggerSimple.setLogLevel also sets the Macro logger's level, and LoggerSimple's setUse methods
 * switch its output to one of the other four loggers.
 */
using ZNLogManager;

namespace SelvaTor
{
    public class LoggerMacro
    {
        static ILogger logger = LoggerManager.getLogger("Macro", "Macro_");
        public static ILogger getLogger()
        {
            return logger;
        }
    }

    public class LoggerAutoProvision
    {
        static ILogger logger = LoggerManager.getLogger("AutoProvision", "Auto_Provisioning_");
        public static ILogger getLogger()
        {
            return logger;
        }
    }

    public class LoggerAutoDeprovision
    {
        static ILogger logger = LoggerManager.getLogger("AutoDeprovision", "Auto_Deprovisioning_");
        public static ILogger getLogger()
        {
            return logger;
        }
    }

    public class LoggerDataSync
    {
        static ILogger logger = LoggerManager.getLogger("DataSync", "Data_Sync_");
        public static ILogger getLogger()
        {
            return logger;
        }
    }

    public class LoggerDynamicGroups
    {
        static ILogger logger = LoggerManager.getLogger("DynamicGroups", "Dynamic_Groups_");
        public static ILogger getLogger()
        {
            return logger;
        }
    }
}
