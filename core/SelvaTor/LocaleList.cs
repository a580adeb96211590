/*
 * Holds a static map from locale display names of the form "Language (Region)" to lowercase codes
 * that join a language part and a region part with an underscore. The static constructor fills it
 * once, before the class is first used, and nothing in this class changes it afterwards. Callers
 * read localeMap directly. The map only goes from name to code, so finding the name for a code
 * means scanning the values.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class LocaleList
    {
        /// <summary>
        /// Because this is a SortedList, enumeration returns pairs in key order under the default
        /// string comparer, not in the order the constructor adds them. Keys match only on the
        /// exact text, including case, spaces and parentheses. Reading a missing name through the
        /// indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static IDictionary<string, string> localeMap = new SortedList<string, string>();
        /// <summary>
        /// Entries are set through the indexer, so a display name written twice keeps the later
        /// code instead of throwing as Add would.
        /// </summary>
        static LocaleList()
        {
            // Example: "Arabic (Egypt)" maps to "ar_eg". Regions of one language get separate keys
            // whose values share the language part and differ in the region part.
            localeMap["Arabic (Bahrain)"] = "ar_bh";
            localeMap["Arabic (Egypt)"] = "ar_eg";
            localeMap["Arabic (Lebanon)"] = "ar_lb";
            localeMap["Arabic (Qatar)"] = "ar_qa";
            localeMap["Arabic (Saudi Arabia)"] = "ar_sa";
            localeMap["Arabic (United Arab Emirates)"] = "ar_ae";
            localeMap["Armenian (Armenia)"] = "hy_am";
            localeMap["Azerbaijani (Azerbaijan)"] = "az_az";
            localeMap["Basque (Spain)"] = "eu_es";
            localeMap["Belarusian (Belarus)"] = "be_by";
            localeMap["Bengali (Bangladesh)"] = "bn_bd";
            localeMap["Bosnian (Bosnia and Herzegovina)"] = "bs_ba";
            localeMap["Bulgarian (Bulgaria)"] = "bg_bg";
            localeMap["Catalan (Spain)"] = "ca_es";
            // These values are lowercase, so "zh_tw" here and "zh_TW" in LanguageList differ under
            // an ordinal comparison. The two maps also use different display names for these
            // codes, "Chinese (Taiwan)" here against "Chinese (Traditional)" there.
            localeMap["Chinese (China)"] = "zh_cn";
            localeMap["Chinese (Hong Kong SAR China)"] = "zh_hk";
            localeMap["Chinese (Macau SAR China)"] = "zh_mo";
            localeMap["Chinese (Singapore)"] = "zh_sg";
            localeMap["Chinese (Taiwan)"] = "zh_tw";
            localeMap["Croatian (Croatia)"] = "hr_hr";
            localeMap["Czech (Czech Republic)"] = "cs_cz";
            localeMap["Danish (Denmark)"] = "da_dk";
            localeMap["Dutch (Belgium)"] = "nl_be";
            localeMap["Dutch (Netherlands)"] = "nl_nl";
            localeMap["Dutch (Suriname)"] = "nl_sr";
            // A lookup needs the full name: localeMap["English (Canada)"] returns "en_ca", while
            // "English" alone or "English(Canada)" is not a key.
            localeMap["English (Australia)"] = "en_au";
            localeMap["English (Barbados)"] = "en_bb";
            localeMap["English (Bermuda)"] = "en_bm";
            localeMap["English (Canada)"] = "en_ca";
            localeMap["English (Ghana)"] = "en_gh";
            localeMap["English (India)"] = "en_in";
            localeMap["English (Indonesia)"] = "en_id";
            localeMap["English (Ireland)"] = "en_ie";
            localeMap["English (Malaysia)"] = "en_my";
            localeMap["English (New Zealand)"] = "en_nz";
            localeMap["English (Nigeria)"] = "en_ng";
            localeMap["English (Pakistan)"] = "en_pk";
            localeMap["English (Philippines)"] = "en_ph";
            localeMap["English (Singapore)"] = "en_sg";
            localeMap["English (South Africa)"] = "en_za";
            localeMap["English (United Kingdom)"] = "en_uk";
            localeMap["English (United States)"] = "en_us";
            localeMap["Estonian (Estonia)"] = "et_ee";
            localeMap["Finnish (Finland)"] = "fi_fi";
            localeMap["French (Belgium)"] = "fr_be";
            localeMap["French (Canada)"] = "fr_ca";
            localeMap["French (France)"] = "fr_fr";
            localeMap["French (Luxembourg)"] = "fr_lu";
            localeMap["French (Monaco)"] = "fr_mc";
            localeMap["French (Switzerland)"] = "fr_ch";
            localeMap["Georgian (Georgia)"] = "ka_ge";
            localeMap["German (Austria)"] = "de_at";
            localeMap["German (Germany)"] = "de_de";
            localeMap["German (Luxembourg)"] = "de_lu";
            localeMap["German (Switzerland)"] = "de_ch";
            localeMap["Greek (Greece)"] = "el_gr";
            localeMap["Hebrew (Israel)"] = "he_il";
            localeMap["Hindi (India)"] = "hi_in";
            localeMap["Hungarian (Hungary)"] = "hu_hu";
            localeMap["Icelandic (Iceland)"] = "is_is";
            localeMap["Indonesian (Indonesia)"] = "id_id";
            localeMap["Irish (Ireland)"] = "ga_ie";
            localeMap["Italian (Italy)"] = "it_it";
            localeMap["Italian (Switzerland)"] = "it_ch";
            localeMap["Japanese (Japan)"] = "ja_jp";
            localeMap["Kazakh (Kazakhstan)"] = "kk_kz";
            localeMap["Khmer (Cambodia)"] = "km_kh";
            localeMap["Korean (South Korea)"] = "ko_kr";
            localeMap["Latvian (Latvia)"] = "lv_lv";
            localeMap["Lithuanian (Lithuania)"] = "lt_lt";
            localeMap["Luxembourgish (Luxembourg)"] = "lb_lu";
            localeMap["Macedonian (Macedonia)"] = "mk_mk";
            localeMap["Malay (Brunei)"] = "ms_bn";
            localeMap["Malay (Malaysia)"] = "ms_my";
            localeMap["Maltese (Malta)"] = "mt_mt";
            localeMap["Norwegian (Norway)"] = "no_no";
            localeMap["Polish (Poland)"] = "pl_pl";
            localeMap["Portuguese (Angola)"] = "pt_ao";
            localeMap["Portuguese (Brazil)"] = "pt_br";
            localeMap["Portuguese (Portugal)"] = "pt_pt";
            localeMap["Romanian (Moldova)"] = "ro_md";
            localeMap["Romanian (Romania)"] = "ro_ro";
            localeMap["Romansh (Switzerland)"] = "rm_ch";
            localeMap["Russian (Russia)"] = "ru_ru";
            localeMap["Serbian (Bosnia and Herzegovina)"] = "sr_ba";
            localeMap["Serbian (Serbia and Montenegro)"] = "sr_rs";
            localeMap["Slovak (Slovakia)"] = "sk_sk";
            localeMap["Spanish (Argentina)"] = "es_ar";
            localeMap["Spanish (Bolivia)"] = "es_bo";
            localeMap["Spanish (Chile)"] = "es_cl";
            localeMap["Spanish (Colombia)"] = "es_co";
            localeMap["Spanish (Costa Rica)"] = "es_cr";
            localeMap["Spanish (Dominican Republic)"] = "es_do";
            localeMap["Spanish (Ecuador)"] = "es_ec";
            localeMap["Spanish (El Salvador)"] = "es_sv";
            localeMap["Spanish (Guatemala)"] = "es_gt";
            localeMap["Spanish (Honduras)"] = "es_hn";
            localeMap["Spanish (Mexico)"] = "es_mx";
            localeMap["Spanish (Panama)"] = "es_pa";
            localeMap["Spanish (Paraguay)"] = "es_py";
            localeMap["Spanish (Peru)"] = "es_pe";
            localeMap["Spanish (Puerto Rico)"] = "es_pr";
            localeMap["Spanish (Spain)"] = "es_es";
            localeMap["Spanish (Uruguay)"] = "es_uy";
            localeMap["Spanish (Venezuela)"] = "es_yv";
            localeMap["Swedish (Sweden)"] = "sv_se";
            localeMap["Tagalog (Philippines)"] = "tl_ph";
            localeMap["Tajik (Tajikistan)"] = "tg_tj";
            localeMap["Thai (Thailand)"] = "th_th";
            localeMap["Turkish (Turkey)"] = "tr_tr";
            localeMap["Ukrainian (Ukraine)"] = "uk_ua";
            localeMap["Urdu (Pakistan)"] = "ur_pk";
            localeMap["Vietnamese (Vietnam)"] = "vi_vn";
            // Since the list sorts itself, a new locale can be added at any point in this
            // constructor without changing the order in which callers enumerate the entries.
            localeMap["Welsh (United Kingdom)"] = "cy_uk";
        }
    }
}
