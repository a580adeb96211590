/*
 * SMS notification choices: voice mail only, voice mail plus missed calls, or none.
 */
namespace SelvaTor
{
    public enum ExchangeUM_UMSMSNotificationOption
    {
        VoiceMail = 0,
        VoiceMailAndMissedCalls = 1,
        None = 2
    }
}
