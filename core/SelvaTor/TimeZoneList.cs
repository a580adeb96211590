/*
 * A fixed table of time-zone display strings for other code to read; the file holds data only and
 * has no logic.
 */
namespace SelvaTor
{
    /// <summary>
    /// The class has no instance members and serves only to hold the static array. The entries run
    /// from the highest offset, +13:45, down to -11:00. Negative offsets grow in size as the list
    /// goes on, so -02:00 comes before -02:30. Within each offset group the entries are in
    /// alphabetical order of identifier, as in the +08:00 group, which runs from Asia/Hong_Kong to
    /// Australia/Perth.
    /// </summary>
    public class TimeZoneList
    {
        /// <summary>
        /// Every entry has the form "(GMT±HH:MM) name (identifier)". The first parentheses hold the
        /// offset and the last hold the zone identifier; in "(GMT+05:45) Nepal Time
        /// (Asia/Katmandu)" these are +05:45 and Asia/Katmandu. The offsets are literal text, not
        /// computed. Some are daylight-time values, for example +11:00 for the Australia/Sydney
        /// entry, so they do not change with the date. Names repeat across entries ("India Standard
        /// Time" appears for both Asia/Calcutta and Asia/Colombo), so only the identifier tells
        /// such entries apart. The field is public, static and not readonly, so any caller can
        /// replace an element or the whole array, and every reader sees the change.
        /// </summary>
        public static string[] timeZones = {
        "(GMT+13:45) Chatham Daylight Time (Pacific/Chatham)",
        "(GMT+13:00) New Zealand Daylight Time (Pacific/Auckland)",
        "(GMT+13:00) Phoenix Islands Time (Pacific/Enderbury)",
        "(GMT+13:00) Tonga Time (Pacific/Tongatapu)",
        "(GMT+12:00) Magadan Time (Asia/Kamchatka)",
        "(GMT+12:00) Fiji Time (Pacific/Fiji)",
        "(GMT+11:30) Norfolk Islands Time (Pacific/Norfolk)",
        "(GMT+11:00) Lord Howe Daylight Time (Australia/Lord_Howe)",
        "(GMT+11:00) Australian Eastern Daylight Time (Australia/Sydney)",
        "(GMT+11:00) Solomon Islands Time (Pacific/Guadalcanal)",
        "(GMT+10:30) Australian Central Daylight Time (Australia/Adelaide)",
        "(GMT+10:00) Australian Eastern Standard Time (Australia/Brisbane)",
        "(GMT+09:30) Australian Central Standard Time (Australia/Darwin)",
        "(GMT+09:00) Korean Standard Time (Asia/Seoul)",
        "(GMT+09:00) Japan Standard Time (Asia/Tokyo)",
        "(GMT+08:00) Hong Kong Time (Asia/Hong_Kong)",
        "(GMT+08:00) Malaysia Time (Asia/Kuala_Lumpur)",
        "(GMT+08:00) Philippine Time (Asia/Manila)",
        "(GMT+08:00) China Standard Time (Asia/Shanghai)",
        "(GMT+08:00) Singapore Standard Time (Asia/Singapore)",
        "(GMT+08:00) Taipei Standard Time (Asia/Taipei)",
        "(GMT+08:00) Australian Western Standard Time (Australia/Perth)",
        "(GMT+07:00) Indochina Time (Asia/Bangkok)",
        "(GMT+07:00) Western Indonesia Time (Asia/Jakarta)",
        "(GMT+07:00) Indochina Time (Asia/Saigon)",
        "(GMT+06:30) Myanmar Time (Asia/Rangoon)",
        "(GMT+06:00) Bangladesh Time (Asia/Dacca)",
        "(GMT+06:00) Yekaterinburg Time (Asia/Yekaterinburg)",
        "(GMT+05:45) Nepal Time (Asia/Katmandu)",
        "(GMT+05:30) India Standard Time (Asia/Calcutta)",
        "(GMT+05:30) India Standard Time (Asia/Colombo)",
        "(GMT+05:00) Pakistan Time (Asia/Karachi)",
        "(GMT+05:00) Uzbekistan Time (Asia/Tashkent)",
        "(GMT+04:30) Afghanistan Time (Asia/Kabul)",
        "(GMT+04:00) Gulf Standard Time (Asia/Dubai)",
        "(GMT+04:00) Georgia Time (Asia/Tbilisi)",
        "(GMT+04:00) Moscow Standard Time (Europe/Moscow)",
        "(GMT+03:30) Iran Standard Time (Asia/Tehran)",
        "(GMT+03:00) East Africa Time (Africa/Nairobi)",
        "(GMT+03:00) Arabian Standard Time (Asia/Baghdad)",
        "(GMT+03:00) Arabian Standard Time (Asia/Kuwait)",
        "(GMT+03:00) Arabian Standard Time (Asia/Riyadh)",
        "(GMT+03:00) Eastern European Time (Europe/Minsk)",
        "(GMT+02:00) Eastern European Time (Africa/Cairo)",
        "(GMT+02:00) South Africa Standard Time (Africa/Johannesburg)",
        "(GMT+02:00) Israel Standard Time (Asia/Jerusalem)",
        "(GMT+02:00) Eastern European Time (Europe/Athens)",
        "(GMT+02:00) Eastern European Time (Europe/Bucharest)",
        "(GMT+02:00) Eastern European Time (Europe/Helsinki)",
        "(GMT+02:00) Eastern European Time (Europe/Istanbul)",
        "(GMT+01:00) Central European Time (Africa/Algiers)",
        "(GMT+01:00) Central European Time (Europe/Amsterdam)",
        "(GMT+01:00) Central European Time (Europe/Berlin)",
        "(GMT+01:00) Central European Time (Europe/Brussels)",
        "(GMT+01:00) Central European Time (Europe/Paris)",
        "(GMT+01:00) Central European Time (Europe/Prague)",
        "(GMT+01:00) Central European Time (Europe/Rome)",
        "(GMT+00:00) Greenwich Mean Time (Europe/Dublin)",
        "(GMT+00:00) Western European Time (Europe/Lisbon)",
        "(GMT+00:00) Greenwich Mean Time (Europe/London)",
        "(GMT+00:00) Greenwich Mean Time (GMT)",
        "(GMT-01:00) Cape Verde Time (Atlantic/Cape_Verde)",
        "(GMT-02:00) Brasilia Summer Time (America/Sao_Paulo)",
        "(GMT-02:00) South Georgia Time (Atlantic/South_Georgia)",
        "(GMT-02:30) Newfoundland Daylight Time (America/St_Johns)",
        "(GMT-03:00) Argentina Time (America/Buenos_Aires)",
        "(GMT-03:00) Atlantic Daylight Time (America/Halifax)",
        "(GMT-03:00) Chile Summer Time (America/Santiago)",
        "(GMT-03:00) Atlantic Daylight Time (Atlantic/Bermuda)",
        "(GMT-04:00) Eastern Daylight Time (America/Indianapolis)",
        "(GMT-04:00) Eastern Daylight Time (America/New_York)",
        "(GMT-04:00) Atlantic Standard Time (America/Puerto_Rico)",
        "(GMT-04:30) Venezuela Time (America/Caracas)",
        "(GMT-05:00) Colombia Time (America/Bogota)",
        "(GMT-05:00) Central Daylight Time (America/Chicago)",
        "(GMT-05:00) Peru Time (America/Lima)",
        "(GMT-05:00) Eastern Standard Time (America/Panama)",
        "(GMT-06:00) Mountain Daylight Time (America/Denver)",
        "(GMT-06:00) Central Standard Time (America/El_Salvador)",
        "(GMT-06:00) Central Standard Time (America/Mexico_City)",
        "(GMT-07:00) Pacific Daylight Time (America/Los_Angeles)",
        "(GMT-07:00) Mountain Standard Time (America/Phoenix)",
        "(GMT-07:00) Pacific Daylight Time (America/Tijuana)",
        "(GMT-08:00) Alaska Daylight Time (America/Anchorage)",
        "(GMT-10:00) Hawaii-Aleutian Standard Time (Pacific/Honolulu)",
        "(GMT-11:00) Niue Time (Pacific/Niue)",
        "(GMT-11:00) Samoa Standard Time (Pacific/Pago_Pago)"
    };
    }
}
