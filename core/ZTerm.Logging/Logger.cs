using SelvaTor;

namespace ZTerm.Logging
{
    /// <summary>
    /// The term window's account log: each line goes to the program log as "account:\tmessage",
    /// at INFO level.
    /// </summary>
    public static class Logger
    {
        public static void Log(string account, string message)
        {
            LoggerSimple.LogInfo(account, message);
        }
    }
}
