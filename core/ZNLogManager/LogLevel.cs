namespace ZNLogManager
{
    /// <summary>
    /// Levels from the most to the least detailed. A logger writes a message when the message's
    /// level is at or above its own level. The names are stored in the settings file and shown in
    /// the log settings dialogs, so they must not change.
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR
    }
}
