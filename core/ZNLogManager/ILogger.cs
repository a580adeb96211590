using System;

namespace ZNLogManager
{
    /// <summary>
    /// A named log. Messages below the logger's level are dropped.
    /// </summary>
    public interface ILogger
    {
        void Debug(string message);
        void DebugFormat(string format, params object[] args);
        void Info(string message);
        void InfoFormat(string format, params object[] args);
        void Warn(string message);
        void Warn(string message, Exception ex);
        void WarnFormat(string format, params object[] args);
        void Error(string message);
        void Error(string message, Exception ex);
        void ErrorFormat(string format, params object[] args);

        /// <summary>
        /// Sets the level under which messages are dropped; calls made after it are filtered
        /// against the new level.
        /// </summary>
        void setLevel(LogLevel level);
        LogLevel getLogLevel();
        string getCurrentLogFilePath();
    }
}
