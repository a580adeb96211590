/*
 * Holds a static map from language display names to language codes, filled once by the static
 * constructor before the class is first used.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class LanguageList
    {
        /// <summary>
        /// A SortedList keeps the names in sorted key order when enumerated; the field is public
        /// and writable by any caller.
        /// </summary>
        public static IDictionary<string, string> languageMap = new SortedList<string, string>();
        static LanguageList()
        {
            languageMap["English"] = "en_us";
            languageMap["German"] = "de";
            languageMap["Spanish"] = "es";
            languageMap["French"] = "fr";
            languageMap["Italian"] = "it";
            languageMap["Japanese"] = "ja";
            languageMap["Swedish"] = "sv";
            languageMap["Korean"] = "ko";
            languageMap["Chinese (Traditional)"] = "zh_TW";
            languageMap["Chinese (Simplified)"] = "zh_CN";
            languageMap["Portuguese (Brazilian)"] = "pt_BR";
            languageMap["Dutch"] = "nl_NL";
            languageMap["Danish"] = "da";
            languageMap["Thai"] = "th";
            languageMap["Finnish"] = "fi";
            languageMap["Russian"] = "ru";
        }
    }
}
