using ZTerm;

namespace ZTermFunctions
{
    /// <summary>
    /// Exchange steps of the older term window.
    /// </summary>
    public static class ExchangeTasks
    {
        /// <summary>
        /// Cancels the meetings the mailbox organizes, through Exchange Web Services, sending
        /// cancelMessage to the attendees. exchangeVersion is "Exchange2010" or "Exchange2013".
        /// Errors are logged, not thrown.
        /// </summary>
        public static void CancelAllMeetings(string primarySmtp, string cancelMessage, string exchangeVersion)
        {
            new ExchangeMeetingTask(primarySmtp, null, cancelMessage, exchangeVersion, null).CancelAllMeetings();
        }
    }
}
