using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;

namespace ZNLogManager
{
    /// <summary>
    /// Hands out the named loggers. They write to the "logs" folder beside the program: a logger
    /// created with a file prefix writes to its own file (prefix + date + ".log"), all others
    /// share the program's main log (program name + "_" + date + ".log"). Asking twice for the
    /// same name returns the same logger. Loggers that write to one file share its level.
    /// </summary>
    public static class LoggerManager
    {
        private const string RepositoryName = "ZNLogManager";
        private static readonly object sync = new object();
        private static readonly Dictionary<string, Logger> loggers = new Dictionary<string, Logger>();
        private static readonly Dictionary<string, LogFile> files = new Dictionary<string, LogFile>();
        private static ILoggerRepository repository;

        public static ILogger getLogger(Type type)
        {
            return getLogger(type.FullName);
        }

        public static ILogger getLogger(string name)
        {
            return getLogger(name, null);
        }

        public static ILogger getLogger(string name, string filePrefix)
        {
            lock (sync)
            {
                Logger logger;
                if (loggers.TryGetValue(name, out logger))
                    return logger;

                if (repository == null)
                    repository = LogManager.CreateRepository(RepositoryName);

                string prefix = filePrefix ?? mainLogPrefix();
                LogFile file;
                if (!files.TryGetValue(prefix, out file))
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
                    Directory.CreateDirectory(folder);
                    PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                    layout.ActivateOptions();
                    FileAppender appender = new FileAppender
                    {
                        Name = prefix,
                        File = Path.Combine(folder, prefix + DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        AppendToFile = true,
                        Layout = layout,
                        // Each write opens and closes the file, so the log can be read (for example
                        // attached to a report mail) while the program runs.
                        LockingModel = new FileAppender.MinimalLock()
                    };
                    appender.ActivateOptions();
                    file = new LogFile { Path = appender.File, Appender = appender };
                    files[prefix] = file;
                }

                log4net.Repository.Hierarchy.Logger target = (log4net.Repository.Hierarchy.Logger)((Hierarchy)repository).GetLogger(name);
                target.Additivity = false;
                target.Level = log4net.Core.Level.All;
                target.AddAppender(file.Appender);
                repository.Configured = true;

                logger = new Logger(LogManager.GetLogger(RepositoryName, name), file);
                loggers[name] = logger;
                return logger;
            }
        }

        private static string mainLogPrefix()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return (entry == null ? "SelvaTor" : entry.GetName().Name) + "_";
        }
    }
}
