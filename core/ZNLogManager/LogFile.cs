namespace ZNLogManager
{
    /// <summary>
    /// A log file and the level of the loggers that write to it.
    /// </summary>
    internal class LogFile
    {
        internal string Path;
        internal log4net.Appender.FileAppender Appender;
        internal LogLevel? Level;
    }
}
