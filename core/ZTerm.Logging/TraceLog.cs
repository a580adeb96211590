using SelvaTor;

namespace ZTerm.Logging
{
    /// <summary>
    /// Trace lines of the identity updaters, written to the program log at DEBUG level.
    /// </summary>
    public static class TraceLog
    {
        public static void Debug(string message)
        {
            LoggerSimple.LogDebug(message);
        }
    }
}
