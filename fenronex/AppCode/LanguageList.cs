/*
 * Fixed table from language display names to locale codes, filled once by the static constructor.
 */
using System.Collections.Generic;

namespace FenroNex.AppCode
{
    class LanguageList
    {
        /// <summary>
        /// Because this is a SortedList, enumeration follows the default string order of the
        /// display names rather than insertion order; for example, Chinese (Simplified) comes
        /// before English.
        /// </summary>
        public static IDictionary<string, string> languageMap = new SortedList<string, string>();

        static LanguageList()
        {
            // Indexer assignment replaces an existing entry rather than throwing, so a repeated
            // name would keep its last code.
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
