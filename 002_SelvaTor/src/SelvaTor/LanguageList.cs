/*
 * Holds a fixed table from English language names to short language codes, shared across the
 * process and filled by the static constructor before the class is first used.
 */
using System.Collections.Generic;

namespace SelvaTor {
	public class LanguageList {

		public static IDictionary<string, string> languageMap = new SortedList<string, string>();

		static LanguageList() {
			languageMap["English"] = "en_us";
			languageMap["German"] = "de";
			languageMap["Spanish"] = "es";
			languageMap["French"] = "fr";
			languageMap["Italian"] = "it";
			languageMap["Japanese"] = "ja";
			languageMap["Swedish"] = "sv";
			languageMap["Korean"] = "ko";
			// Region parts here are upper case, as in zh_TW, while LocaleList uses lower case such
			// as zh_tw, so comparing codes across the two maps needs a case-insensitive match.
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
