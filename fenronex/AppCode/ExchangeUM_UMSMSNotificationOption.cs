/*
 * Enumerates three notification options: voice mail only, voice mail with missed calls, or none.
 */
namespace FenroNex.AppCode {
    public enum ExchangeUM_UMSMSNotificationOption {
        VoiceMail,
        VoiceMailAndMissedCalls,
        None
    }
}
