using System;
using log4net;

namespace ZNLogManager
{
    /// <summary>
    /// One named logger, written through log4net to its log file. The level belongs to the file:
    /// the loggers that share the program's main log share its level. A file whose level was never
    /// set follows DefaultLogLevel.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// Set by the programs when they run from the command line: warnings and errors written
        /// to any log are then also printed to the console, beside the program's own output.
        /// </summary>
        public static bool RunningCommandLineMode { get; set; }

        public static LogLevel DefaultLogLevel { get; set; } = LogLevel.INFO;

        private readonly ILog log;
        private readonly LogFile file;

        internal Logger(ILog log, LogFile file)
        {
            this.log = log;
            this.file = file;
        }

        public void setLevel(LogLevel level)
        {
            file.Level = level;
        }

        public LogLevel getLogLevel()
        {
            return file.Level ?? DefaultLogLevel;
        }

        public string getCurrentLogFilePath()
        {
            return file.Path;
        }

        public void Debug(string message)
        {
            write(LogLevel.DEBUG, message, null);
        }

        public void DebugFormat(string format, params object[] args)
        {
            if (isEnabled(LogLevel.DEBUG))
                write(LogLevel.DEBUG, string.Format(format, args), null);
        }

        public void Info(string message)
        {
            write(LogLevel.INFO, message, null);
        }

        public void InfoFormat(string format, params object[] args)
        {
            if (isEnabled(LogLevel.INFO))
                write(LogLevel.INFO, string.Format(format, args), null);
        }

        public void Warn(string message)
        {
            write(LogLevel.WARN, message, null);
        }

        public void Warn(string message, Exception ex)
        {
            write(LogLevel.WARN, message, ex);
        }

        public void WarnFormat(string format, params object[] args)
        {
            if (isEnabled(LogLevel.WARN))
                write(LogLevel.WARN, string.Format(format, args), null);
        }

        public void Error(string message)
        {
            write(LogLevel.ERROR, message, null);
        }

        public void Error(string message, Exception ex)
        {
            write(LogLevel.ERROR, message, ex);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            if (isEnabled(LogLevel.ERROR))
                write(LogLevel.ERROR, string.Format(format, args), null);
        }

        private bool isEnabled(LogLevel messageLevel)
        {
            return messageLevel >= getLogLevel();
        }

        private void write(LogLevel messageLevel, string message, Exception ex)
        {
            if (!isEnabled(messageLevel))
                return;
            switch (messageLevel)
            {
                case LogLevel.DEBUG: log.Debug(message, ex); break;
                case LogLevel.INFO: log.Info(message, ex); break;
                case LogLevel.WARN: log.Warn(message, ex); break;
                default: log.Error(message, ex); break;
            }
            if (RunningCommandLineMode && messageLevel >= LogLevel.WARN)
            {
                Console.WriteLine(messageLevel + " " + message + (ex == null ? "" : " " + ex.Message));
            }
        }
    }
}
