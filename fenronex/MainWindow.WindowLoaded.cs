/*
 * Prepares the main window's template editor once the window has loaded. Window_Loaded fills the
 * fixed choice lists of the template form one combo box after another, shows the licence key
 * dialog modally when the stored licence fails its check, and then hands over to initTemplates and
 * showOrHideItSystem. showOrHideItSystem rebuilds the environment tabs, the user configuration
 * tabs and the create-system check boxes from the IT systems enabled in the PersistSetting
 * singleton, and ends by calling initExchangeUserConfigTab. That last method adds or removes the
 * Exchange custom attribute and unified messaging sub-tabs based on the selected Exchange version
 * and the unified messaging setting, so comboBoxTemplate1ExchangeVersion must already hold its
 * items.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Windows.Controls;
using FenroNex.DialogBoxes;
using SelvaTor;


namespace FenroNex
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Fills every template combo box, asks for a licence if the stored one is not valid, loads
        /// the templates and then shows only the enabled systems. The order matters. Every list
        /// filled before initTemplates already has its items when initTemplates runs.
        /// showOrHideItSystem runs last, so it sees whatever Exchange
        /// version is selected by then.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //For all systems
            comboBoxTemplate1ExchangeVersion.Items.Add(IdentConstants.Exchange_2007);
            // Both entries are the IdentConstants strings themselves. initExchangeUserConfigTab
            // tests the selection with a reference comparison against
            // IdentConstants.Exchange_2007, so a string built at run time with the same characters
            // would not match it.
            comboBoxTemplate1ExchangeVersion.Items.Add(IdentConstants.Exchange_2010);

            //Lync 2010
            comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_FirstLastName);
            // The SIP address types go in as the IdentConstants values, so the selected item is
            // the constant string itself; the five entries keep the order of these calls, with the
            // custom type last.
            comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_EmailAddress);
            comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_UserPrincipalName);
            comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_SamAccountName);
            comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_Custom);

            // As with the SIP address types, each telephony item is the constant string, so code
            // reading SelectedItem gets that constant back and can compare it with the same
            // IdentConstants field.
            comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_AudioVideo_DIsabled);
            comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_PC_To_PC_only);
            comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_Enterprise_Voice);
            comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_Remote_Call_Control);
            comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_Remote_Call_Control_Only);


            
            //User
            //AD
            for (Char drive = 'D'; drive <= 'Z'; drive++)
            {
                // The loop steps the char from 'D' up to and including 'Z', 23 letters in all, and
                // formats each as a drive name: 'D' gives "D:", 'H' gives "H:", and the last item
                // is "Z:". Letters A to C are not in the list this loop builds.
                comboBoxTemplate1HomeFolderDrive.Items.Add(String.Format("{0}:", drive));
            }

           
            //Exchnage
            ComboBoxUMSMSNotificationOption.Items.Add("None");
            // These three are plain string literals rather than IdentConstants values, so the
            // selected item is just the text shown, with "None" first.
            ComboBoxUMSMSNotificationOption.Items.Add("VoiceMailAndMissedCalls");
            ComboBoxUMSMSNotificationOption.Items.Add("VoiceMail");

            //For all systems
            comboBoxTemplate1HomeFolderPermission.Items.Add(IdentConstants.Permission_Modify_Access);
            // The home folder and profile permission lists hold the same two constants in the same
            // order, modify access first, so an index or value valid for one is valid for the
            // other.
            comboBoxTemplate1HomeFolderPermission.Items.Add(IdentConstants.Permission_Full_Access);

            comboBoxTemplate1ProfilePermission.Items.Add(IdentConstants.Permission_Modify_Access);
            comboBoxTemplate1ProfilePermission.Items.Add(IdentConstants.Permission_Full_Access);


            //Custom script
            comboBoxTemplate1CustomScriptRunAt.Items.Add(IdentConstants.Run_At_Start);
            // Two choices for when the custom script runs, start or end, each added as its
            // IdentConstants string.
            comboBoxTemplate1CustomScriptRunAt.Items.Add(IdentConstants.Run_At_End);

            //Office 365
            comboBoxTemplate1Office365UsageLocation.Items.Add(IdentConstants.Office365_Usage_Location_US);
            // Only two usage locations are offered, US and UK, each as its IdentConstants value.
            comboBoxTemplate1Office365UsageLocation.Items.Add(IdentConstants.Office365_Usage_Location_UK);
            // The access rights list is separate from the usage location list above it and offers
            // full access and read permission.
            comboBoxTemplate1Office365AccessRights.Items.Add(IdentConstants.Office365_Access_Right_Full_Access);
            comboBoxTemplate1Office365AccessRights.Items.Add(IdentConstants.Office365_Access_Right_Read_Permission);

            //Sales Force
            comboBoxSalesForce_AliasFormat.Items.Add(IdentConstants.SalesForce_AliasFormat_Custom);
            // Alias format offers custom or the SamAccountName, added as IdentConstants strings
            // rather than ComboBoxItems, so unlike the Sales Force lists below, its SelectedItem
            // is the string constant itself.
            comboBoxSalesForce_AliasFormat.Items.Add(IdentConstants.SalesForce_AliasFormat_Use_SamAccountName);
            // The format, password and encoding choices are ComboBoxItems: the template loader
            // (comboBoxTemplateSelection_SelectionChanged) and the hire processor compare their ToString,
            // "System.Windows.Controls.ComboBoxItem: <text>". Time zone, locale and language are
            // plain texts, in the order the loader selects them by index.
            foreach (String format in new String[] { "Custom", "Use Exchange Email Address", "Use Office 365 Email Address" })
            {
                // A WPF element can have only one logical parent, so each pass builds one
                // ComboBoxItem for the email list and a separate one for the username list even
                // though both show the same text. Putting one instance into both combo boxes would
                // fail on the second Add.
                comboBoxSalesForce_EmailFormat.Items.Add(new ComboBoxItem { Content = format });
                comboBoxSalesForce_UsernameFormat.Items.Add(new ComboBoxItem { Content = format });
            }
            // Five nickname formats, with "Custom" first at index 0; since matching is done on
            // ToString, the wording here is what any comparison must use.
            foreach (String format in new String[] { "Custom", "Use SamAccountName/unique username_CompanyName", "Use FirstName.LastName_CompanyName", "Use FirstInitialLastName_CompanyName", "Use FirstNameLastName_CompanyName" })
            {
                comboBoxSalesForce_CommunityNicknameFormat.Items.Add(new ComboBoxItem { Content = format });
            }
            // Two password settings, each its own ComboBoxItem, so the ToString of the first is
            // "System.Windows.Controls.ComboBoxItem: Generate new password and notify user".
            comboBoxSalesForce_PasswordSetting.Items.Add(new ComboBoxItem { Content = "Generate new password and notify user" });
            comboBoxSalesForce_PasswordSetting.Items.Add(new ComboBoxItem { Content = "Set Default Password" });
            // Ten encodings, UTF-8 first; the text in brackets is part of the shown content and
            // therefore part of the ToString value any comparison sees.
            foreach (String encoding in new String[] { "Unicode (UTF-8)", "General US & Western Europe (ISO-8859-1, ISO-LATIN-1)", "Japanese (Shift-JIS)", "Japanese (JIS)", "Japanese (EUC)",
                "Korean (ks_c_5601-1987)", "Traditional Chinese (Big5)", "Simplified Chinese (GB2312)", "Traditional Chinese Hong Kong (Big5-HKSCS)", "Japanese (Shift-JIS_2004)" })
            {
                comboBoxSalesForce_EmailEncoding.Items.Add(new ComboBoxItem { Content = encoding });
            }
            // The time zones come from AppCode.TimeZoneList.timeZones and are added in the order
            // that list yields them. The index the template loader selects therefore depends on
            // that list's order as well as on this loop.
            foreach (String timezone in AppCode.TimeZoneList.timeZones)
            {
                comboBoxSalesForce_TimeZone.Items.Add(timezone);
            }
            // The locale texts go in as plain strings. Because the loader selects by index,
            // inserting an entry shifts every later one: a new entry placed before "Arabic
            // (Bahrain)" would make a stored index 0 select the new entry instead.
            foreach (String locale in new String[] {
                "Arabic (Bahrain)", "Arabic (Egypt)", "Arabic (Jordan)", "Arabic (Kuwait)", "Arabic (Lebanon)", "Arabic (Qatar)",
                "Arabic (Saudi Arabia)", "Arabic (United Arab Emirates)", "Armenian (Armenia)", "Azerbaijani (Azerbaijan)",
                "Basque (Spain)", "Belarusian (Belarus)", "Bengali (Bangladesh)", "Bosnian (Bosnia and Herzegovina)",
                "Bulgarian (Bulgaria)", "Catalan (Spain)", "Chinese (China)", "Chinese (Hong Kong SAR China)", "Chinese (Macau SAR China)",
                "Chinese (Singapore)", "Chinese (Taiwan)", "Croatian (Croatia)", "Czech (Czech Republic)", "Danish (Denmark)",
                "Dutch (Belgium)", "Dutch (Netherlands)", "Dutch (Suriname)", "English (Australia)", "English (Barbados)",
                "English (Bermuda)", "English (Canada)", "English (Ghana)", "English (India)", "English (Indonesia)", "English (Ireland)",
                "English (Malaysia)", "English (New Zealand)", "English (Nigeria)", "English (Pakistan)", "English (Philippines)",
                "English (Singapore)", "English (South Africa)", "English (United Kingdom)", "English (United States)",
                "Estonian (Estonia)", "Finnish (Finland)", "French (Belgium)", "French (Canada)", "French (France)", "French (Luxembourg)",
                "French (Monaco)", "French (Switzerland)", "Georgian (Georgia)", "German (Austria)", "German (Germany)",
                "German (Luxembourg)", "German (Switzerland)", "Greek (Greece)", "Hebrew (Israel)", "Hindi (India)", "Hungarian (Hungary)",
                "Icelandic (Iceland)", "Indonesian (Indonesia)", "Irish (Ireland)", "Italian (Italy)", "Italian (Switzerland)",
                "Japanese (Japan)", "Kazakh (Kazakhstan)", "Khmer (Cambodia)", "Kirghiz (Kyrgyzstan)", "Korean (South Korea)",
                "Latvian (Latvia)", "Lithuanian (Lithuania)", "Luxembourgish (Luxembourg)", "Macedonian (Macedonia)", "Malay (Brunei)",
                "Malay (Malaysia)", "Maltese (Malta)", "Montenegrin (Montenegro)", "Norwegian (Norway)", "Polish (Poland)",
                "Portuguese (Angola)", "Portuguese (Brazil)", "Portuguese (Portugal)", "Romanian (Moldova)", "Romanian (Romania)",
                "Romansh (Switzerland)", "Russian (Russia)", "Serbian (Bosnia and Herzegovina)",
                "Serbian (Latin) (Bosnia and Herzegovina)", "Serbian (Latin) (Serbia and Montenegro)", "Serbian (Serbia and Montenegro)",
                "Slovak (Slovakia)", "Slovenian (Slovenia)", "Spanish (Argentina)", "Spanish (Bolivia)", "Spanish (Chile)",
                "Spanish (Colombia)", "Spanish (Costa Rica)", "Spanish (Dominican Republic)", "Spanish (Ecuador)", "Spanish (El Salvador)",
                "Spanish (Guatemala)", "Spanish (Honduras)", "Spanish (Mexico)", "Spanish (Panama)", "Spanish (Paraguay)",
                "Spanish (Peru)", "Spanish (Puerto Rico)", "Spanish (Spain)", "Spanish (Uruguay)", "Spanish (Venezuela)",
                "Swedish (Sweden)", "Tagalog (Philippines)", "Tajik (Tajikistan)", "Thai (Thailand)", "Turkish (Turkey)",
                "Ukrainian (Ukraine)", "Urdu (Pakistan)", "Vietnamese (Vietnam)", "Welsh (United Kingdom)" })
            {
                comboBoxSalesForce_Locale.Items.Add(locale);
            }
            // Fifteen languages, English at index 0 and Russian at index 14; as with the locales,
            // an entry added anywhere but the end changes what existing stored indexes select.
            foreach (String language in new String[] { "English", "German", "Spanish", "French", "Italian", "Japanese", "Swedish", "Korean", "Chinese (Traditional)",
                "Chinese (Simplified)", "Portuguese (Brazilian)", "Danish", "Thai", "Finnish", "Russian" })
            {
                comboBoxSalesForce_Language.Items.Add(language);
            }

            //License
            PersistSetting setting = PersistSetting.getInstance();
            // The licence is read from the PersistSettingCommon singleton, not from the
            // PersistSetting object fetched just above. When isValid returns false the key dialog
            // is shown; the result of ShowDialog is not read, so loading carries on after the
            // dialog closes, whatever the user did there.
            if (!PersistSettingCommon.getInstance().getLicense().isValid())
            {
                DialogBoxes.LicenseKey license = new DialogBoxes.LicenseKey();
                // Setting Owner ties the dialog to the main window, and CenterOwner can only
                // centre it on that window when an owner is set.
                license.Owner = this;
                license.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // ShowDialog is modal and blocks until the dialog closes, so the country list,
                // initTemplates and showOrHideItSystem all wait for it.
                license.ShowDialog();
            } 

            //Country
            //http://www.microsoft.com/en-us/download/confirmation.aspx?id=3214#
            comboBoxTemplate1Country.Items.Add("AALAND ISLANDS");
            // The countries are plain strings, 240 in all counting the first entry above, so the
            // selected item is exactly the text added here.
            comboBoxTemplate1Country.Items.Add("AFGHANISTAN");
            comboBoxTemplate1Country.Items.Add("ALBANIA");
            comboBoxTemplate1Country.Items.Add("ALGERIA");
            comboBoxTemplate1Country.Items.Add("AMERICAN SAMOA");
            comboBoxTemplate1Country.Items.Add("ANDORRA");
            comboBoxTemplate1Country.Items.Add("ANGOLA");
            comboBoxTemplate1Country.Items.Add("ANGUILLA");
            comboBoxTemplate1Country.Items.Add("ANTARCTICA");
            comboBoxTemplate1Country.Items.Add("ANTIGUA AND BARBUDA");
            comboBoxTemplate1Country.Items.Add("ARGENTINA");
            comboBoxTemplate1Country.Items.Add("ARMENIA");
            comboBoxTemplate1Country.Items.Add("ARUBA");
            comboBoxTemplate1Country.Items.Add("AUSTRALIA");
            comboBoxTemplate1Country.Items.Add("AUSTRIA");
            comboBoxTemplate1Country.Items.Add("AZERBAIJAN");
            comboBoxTemplate1Country.Items.Add("BAHAMAS");
            comboBoxTemplate1Country.Items.Add("BAHRAIN");
            comboBoxTemplate1Country.Items.Add("BANGLADESH");
            comboBoxTemplate1Country.Items.Add("BARBADOS");
            comboBoxTemplate1Country.Items.Add("BELARUS");
            comboBoxTemplate1Country.Items.Add("BELGIUM");
            comboBoxTemplate1Country.Items.Add("BELIZE");
            comboBoxTemplate1Country.Items.Add("BENIN");
            comboBoxTemplate1Country.Items.Add("BERMUDA");
            comboBoxTemplate1Country.Items.Add("BHUTAN");
            comboBoxTemplate1Country.Items.Add("BOLIVIA");
            comboBoxTemplate1Country.Items.Add("BOSNIA AND HERZEGOWINA");
            comboBoxTemplate1Country.Items.Add("BOTSWANA");
            comboBoxTemplate1Country.Items.Add("BOUVET ISLAND");
            comboBoxTemplate1Country.Items.Add("BRAZIL");
            comboBoxTemplate1Country.Items.Add("BRITISH INDIAN OCEAN TERRITORY");
            comboBoxTemplate1Country.Items.Add("BRUNEI DARUSSALAM");
            comboBoxTemplate1Country.Items.Add("BULGARIA");
            comboBoxTemplate1Country.Items.Add("BURKINA FASO");
            comboBoxTemplate1Country.Items.Add("BURUNDI");
            comboBoxTemplate1Country.Items.Add("CAMBODIA");
            comboBoxTemplate1Country.Items.Add("CAMEROON");
            comboBoxTemplate1Country.Items.Add("CANADA");
            comboBoxTemplate1Country.Items.Add("CAPE VERDE");
            comboBoxTemplate1Country.Items.Add("CAYMAN ISLANDS");
            comboBoxTemplate1Country.Items.Add("CENTRAL AFRICAN REPUBLIC");
            comboBoxTemplate1Country.Items.Add("CHAD");
            comboBoxTemplate1Country.Items.Add("CHILE");
            comboBoxTemplate1Country.Items.Add("CHINA");
            comboBoxTemplate1Country.Items.Add("CHRISTMAS ISLAND");
            comboBoxTemplate1Country.Items.Add("COCOS (KEELING) ISLANDS");
            comboBoxTemplate1Country.Items.Add("COLOMBIA");
            comboBoxTemplate1Country.Items.Add("COMOROS");
            // These two entries differ only after the comma and keep the mixed case shown, unlike
            // the upper-case entries around them.
            comboBoxTemplate1Country.Items.Add("CONGO, Democratic Republic of");
            comboBoxTemplate1Country.Items.Add("CONGO, Republic of");
            comboBoxTemplate1Country.Items.Add("COOK ISLANDS");
            comboBoxTemplate1Country.Items.Add("COSTA RICA");
            comboBoxTemplate1Country.Items.Add("COTE D'IVOIRE");
            comboBoxTemplate1Country.Items.Add("CROATIA");
            comboBoxTemplate1Country.Items.Add("CUBA");
            comboBoxTemplate1Country.Items.Add("CYPRUS");
            comboBoxTemplate1Country.Items.Add("CZECH REPUBLIC");
            comboBoxTemplate1Country.Items.Add("DENMARK");
            comboBoxTemplate1Country.Items.Add("DJIBOUTI");
            comboBoxTemplate1Country.Items.Add("DOMINICA");
            comboBoxTemplate1Country.Items.Add("DOMINICAN REPUBLIC");
            comboBoxTemplate1Country.Items.Add("ECUADOR");
            comboBoxTemplate1Country.Items.Add("EGYPT");
            comboBoxTemplate1Country.Items.Add("EL SALVADOR");
            comboBoxTemplate1Country.Items.Add("EQUATORIAL GUINEA");
            comboBoxTemplate1Country.Items.Add("ERITREA");
            comboBoxTemplate1Country.Items.Add("ESTONIA");
            comboBoxTemplate1Country.Items.Add("ETHIOPIA");
            comboBoxTemplate1Country.Items.Add("FALKLAND ISLANDS");
            comboBoxTemplate1Country.Items.Add("FAROE ISLANDS");
            comboBoxTemplate1Country.Items.Add("FIJI");
            comboBoxTemplate1Country.Items.Add("FINLAND");
            comboBoxTemplate1Country.Items.Add("FRANCE");
            comboBoxTemplate1Country.Items.Add("FRENCH GUIANA");
            comboBoxTemplate1Country.Items.Add("FRENCH POLYNESIA");
            comboBoxTemplate1Country.Items.Add("FRENCH SOUTHERN TERRITORIES");
            comboBoxTemplate1Country.Items.Add("GABON");
            comboBoxTemplate1Country.Items.Add("GAMBIA");
            comboBoxTemplate1Country.Items.Add("GEORGIA");
            comboBoxTemplate1Country.Items.Add("GERMANY");
            comboBoxTemplate1Country.Items.Add("GHANA");
            comboBoxTemplate1Country.Items.Add("GIBRALTAR");
            comboBoxTemplate1Country.Items.Add("GREECE");
            comboBoxTemplate1Country.Items.Add("GREENLAND");
            comboBoxTemplate1Country.Items.Add("GRENADA");
            comboBoxTemplate1Country.Items.Add("GUADELOUPE");
            comboBoxTemplate1Country.Items.Add("GUAM");
            comboBoxTemplate1Country.Items.Add("GUATEMALA");
            comboBoxTemplate1Country.Items.Add("GUINEA");
            comboBoxTemplate1Country.Items.Add("GUINEA-BISSAU");
            comboBoxTemplate1Country.Items.Add("GUYANA");
            comboBoxTemplate1Country.Items.Add("HAITI");
            comboBoxTemplate1Country.Items.Add("HEARD AND MC DONALD ISLANDS");
            comboBoxTemplate1Country.Items.Add("HONDURAS");
            comboBoxTemplate1Country.Items.Add("HONG KONG");
            comboBoxTemplate1Country.Items.Add("HUNGARY");
            comboBoxTemplate1Country.Items.Add("ICELAND");
            comboBoxTemplate1Country.Items.Add("INDIA");
            comboBoxTemplate1Country.Items.Add("INDONESIA");
            comboBoxTemplate1Country.Items.Add("IRAN");
            comboBoxTemplate1Country.Items.Add("IRAQ");
            comboBoxTemplate1Country.Items.Add("IRELAND");
            comboBoxTemplate1Country.Items.Add("ISRAEL");
            comboBoxTemplate1Country.Items.Add("ITALY");
            comboBoxTemplate1Country.Items.Add("JAMAICA");
            comboBoxTemplate1Country.Items.Add("JAPAN");
            comboBoxTemplate1Country.Items.Add("JORDAN");
            comboBoxTemplate1Country.Items.Add("KAZAKHSTAN");
            comboBoxTemplate1Country.Items.Add("KENYA");
            comboBoxTemplate1Country.Items.Add("KIRIBATI");
            comboBoxTemplate1Country.Items.Add("KOREA, DEMOCRATIC PEOPLE'S REPUBLIC OF");
            comboBoxTemplate1Country.Items.Add("KOREA, REPUBLIC OF");
            comboBoxTemplate1Country.Items.Add("KUWAIT");
            comboBoxTemplate1Country.Items.Add("KYRGYZSTAN");
            comboBoxTemplate1Country.Items.Add("LAO PEOPLE'S DEMOCRATIC REPUBLIC");
            comboBoxTemplate1Country.Items.Add("LATVIA");
            comboBoxTemplate1Country.Items.Add("LEBANON");
            comboBoxTemplate1Country.Items.Add("LESOTHO");
            comboBoxTemplate1Country.Items.Add("LIBERIA");
            comboBoxTemplate1Country.Items.Add("LIBYAN ARAB JAMAHIRIYA");
            comboBoxTemplate1Country.Items.Add("LIECHTENSTEIN");
            comboBoxTemplate1Country.Items.Add("LITHUANIA");
            comboBoxTemplate1Country.Items.Add("LUXEMBOURG");
            comboBoxTemplate1Country.Items.Add("MACAU");
            comboBoxTemplate1Country.Items.Add("MACEDONIA");
            comboBoxTemplate1Country.Items.Add("MADAGASCAR");
            comboBoxTemplate1Country.Items.Add("MALAWI");
            comboBoxTemplate1Country.Items.Add("MALAYSIA");
            comboBoxTemplate1Country.Items.Add("MALDIVES");
            comboBoxTemplate1Country.Items.Add("MALI");
            comboBoxTemplate1Country.Items.Add("MALTA");
            comboBoxTemplate1Country.Items.Add("MARSHALL ISLANDS");
            comboBoxTemplate1Country.Items.Add("MARTINIQUE");
            comboBoxTemplate1Country.Items.Add("MAURITANIA");
            comboBoxTemplate1Country.Items.Add("MAURITIUS");
            comboBoxTemplate1Country.Items.Add("MAYOTTE");
            comboBoxTemplate1Country.Items.Add("MEXICO");
            comboBoxTemplate1Country.Items.Add("MICRONESIA, FEDERATED STATES OF");
            comboBoxTemplate1Country.Items.Add("MOLDOVA, REPUBLIC OF");
            comboBoxTemplate1Country.Items.Add("MONACO");
            comboBoxTemplate1Country.Items.Add("MONGOLIA");
            comboBoxTemplate1Country.Items.Add("MONTSERRAT");
            comboBoxTemplate1Country.Items.Add("MOROCCO");
            comboBoxTemplate1Country.Items.Add("MOZAMBIQUE");
            comboBoxTemplate1Country.Items.Add("MYANMAR");
            comboBoxTemplate1Country.Items.Add("NAMIBIA");
            comboBoxTemplate1Country.Items.Add("NAURU");
            comboBoxTemplate1Country.Items.Add("NEPAL");
            comboBoxTemplate1Country.Items.Add("NETHERLANDS");
            comboBoxTemplate1Country.Items.Add("NETHERLANDS ANTILLES");
            comboBoxTemplate1Country.Items.Add("NEW CALEDONIA");
            comboBoxTemplate1Country.Items.Add("NEW ZEALAND");
            comboBoxTemplate1Country.Items.Add("NICARAGUA");
            comboBoxTemplate1Country.Items.Add("NIGER");
            comboBoxTemplate1Country.Items.Add("NIGERIA");
            comboBoxTemplate1Country.Items.Add("NIUE");
            comboBoxTemplate1Country.Items.Add("NORFOLK ISLAND");
            comboBoxTemplate1Country.Items.Add("NORTHERN MARIANA ISLANDS");
            comboBoxTemplate1Country.Items.Add("NORWAY");
            comboBoxTemplate1Country.Items.Add("OMAN");
            comboBoxTemplate1Country.Items.Add("PAKISTAN");
            comboBoxTemplate1Country.Items.Add("PALAU");
            comboBoxTemplate1Country.Items.Add("PALESTINIAN TERRITORY");
            comboBoxTemplate1Country.Items.Add("PANAMA");
            comboBoxTemplate1Country.Items.Add("PAPUA NEW GUINEA");
            comboBoxTemplate1Country.Items.Add("PARAGUAY");
            comboBoxTemplate1Country.Items.Add("PERU");
            comboBoxTemplate1Country.Items.Add("PHILIPPINES");
            comboBoxTemplate1Country.Items.Add("PITCAIRN");
            comboBoxTemplate1Country.Items.Add("POLAND");
            comboBoxTemplate1Country.Items.Add("PORTUGAL");
            comboBoxTemplate1Country.Items.Add("PUERTO RICO");
            comboBoxTemplate1Country.Items.Add("QATAR");
            comboBoxTemplate1Country.Items.Add("REUNION");
            comboBoxTemplate1Country.Items.Add("ROMANIA");
            comboBoxTemplate1Country.Items.Add("RUSSIAN FEDERATION");
            comboBoxTemplate1Country.Items.Add("RWANDA");
            comboBoxTemplate1Country.Items.Add("SAINT HELENA");
            comboBoxTemplate1Country.Items.Add("SAINT KITTS AND NEVIS");
            comboBoxTemplate1Country.Items.Add("SAINT LUCIA");
            comboBoxTemplate1Country.Items.Add("SAINT PIERRE AND MIQUELON");
            comboBoxTemplate1Country.Items.Add("SAINT VINCENT AND THE GRENADINES");
            comboBoxTemplate1Country.Items.Add("SAMOA");
            comboBoxTemplate1Country.Items.Add("SAN MARINO");
            comboBoxTemplate1Country.Items.Add("SAO TOME AND PRINCIPE");
            comboBoxTemplate1Country.Items.Add("SAUDI ARABIA");
            comboBoxTemplate1Country.Items.Add("SENEGAL");
            comboBoxTemplate1Country.Items.Add("SERBIA AND MONTENEGRO");
            comboBoxTemplate1Country.Items.Add("SEYCHELLES");
            comboBoxTemplate1Country.Items.Add("SIERRA LEONE");
            comboBoxTemplate1Country.Items.Add("SINGAPORE");
            comboBoxTemplate1Country.Items.Add("SLOVAKIA");
            comboBoxTemplate1Country.Items.Add("SLOVENIA");
            comboBoxTemplate1Country.Items.Add("SOLOMON ISLANDS");
            comboBoxTemplate1Country.Items.Add("SOMALIA");
            comboBoxTemplate1Country.Items.Add("SOUTH AFRICA");
            comboBoxTemplate1Country.Items.Add("SOUTH GEORGIA");
            comboBoxTemplate1Country.Items.Add("SPAIN");
            comboBoxTemplate1Country.Items.Add("SRI LANKA");
            comboBoxTemplate1Country.Items.Add("SUDAN");
            comboBoxTemplate1Country.Items.Add("SURINAME");
            comboBoxTemplate1Country.Items.Add("SVALBARD AND JAN MAYEN ISLANDS");
            comboBoxTemplate1Country.Items.Add("SWAZILAND");
            comboBoxTemplate1Country.Items.Add("SWEDEN");
            comboBoxTemplate1Country.Items.Add("SWITZERLAND");
            comboBoxTemplate1Country.Items.Add("SYRIAN ARAB REPUBLIC");
            comboBoxTemplate1Country.Items.Add("TAIWAN");
            comboBoxTemplate1Country.Items.Add("TAJIKISTAN");
            comboBoxTemplate1Country.Items.Add("TANZANIA, UNITED REPUBLIC OF");
            comboBoxTemplate1Country.Items.Add("THAILAND");
            comboBoxTemplate1Country.Items.Add("TIMOR-LESTE");
            comboBoxTemplate1Country.Items.Add("TOGO");
            comboBoxTemplate1Country.Items.Add("TOKELAU");
            comboBoxTemplate1Country.Items.Add("TONGA");
            comboBoxTemplate1Country.Items.Add("TRINIDAD AND TOBAGO");
            comboBoxTemplate1Country.Items.Add("TUNISIA");
            comboBoxTemplate1Country.Items.Add("TURKEY");
            comboBoxTemplate1Country.Items.Add("TURKMENISTAN");
            comboBoxTemplate1Country.Items.Add("TURKS AND CAICOS ISLANDS");
            comboBoxTemplate1Country.Items.Add("TUVALU");
            comboBoxTemplate1Country.Items.Add("UGANDA");
            comboBoxTemplate1Country.Items.Add("UKRAINE");
            comboBoxTemplate1Country.Items.Add("UNITED ARAB EMIRATES");
            comboBoxTemplate1Country.Items.Add("UNITED KINGDOM");
            comboBoxTemplate1Country.Items.Add("UNITED STATES");
            comboBoxTemplate1Country.Items.Add("UNITED STATES MINOR OUTLYING ISLANDS");
            comboBoxTemplate1Country.Items.Add("URUGUAY");
            comboBoxTemplate1Country.Items.Add("UZBEKISTAN");
            comboBoxTemplate1Country.Items.Add("VANUATU");
            comboBoxTemplate1Country.Items.Add("VATICAN CITY STATE");
            comboBoxTemplate1Country.Items.Add("VENEZUELA");
            comboBoxTemplate1Country.Items.Add("VIETNAM");
            comboBoxTemplate1Country.Items.Add("VIRGIN ISLANDS (BRITISH)");
            comboBoxTemplate1Country.Items.Add("VIRGIN ISLANDS (U.S.)");
            comboBoxTemplate1Country.Items.Add("WALLIS AND FUTUNA ISLANDS");
            comboBoxTemplate1Country.Items.Add("WESTERN SAHARA");
            comboBoxTemplate1Country.Items.Add("YEMEN");
            comboBoxTemplate1Country.Items.Add("ZAMBIA");
            comboBoxTemplate1Country.Items.Add("ZIMBABWE");

            // Runs after the licence check and after every list, the country list included, is filled.
            initTemplates();

            // This runs after initTemplates, so the Exchange version that
            // initExchangeUserConfigTab tests is whatever template loading left selected; with no
            // selection it is null and does not count as Exchange 2007.
            showOrHideItSystem();
        }

        /// <summary>
        /// Rebuilds, from the enabled IT systems in the settings, which systems the template editor
        /// shows. The three containers are cleared first and then refilled, so a repeat call starts
        /// from empty rather than listing a tab twice. Systems are added in a fixed order: AD,
        /// Exchange, Lync 2010, custom script, Office 365, then Sales Force. That is also the order
        /// of the tabs and check boxes.
        /// </summary>
        private void showOrHideItSystem()
        {
            // Clearing removes the tab items from the controls only; the objects stay referenced
            // by their fields and are added back below when their system is enabled.
            tabControlTemplateEnv.Items.Clear();
            tabControl3TemplateUserConfig.Items.Clear();
            // Taking the check boxes out of the wrap panel removes them from the layout, so the
            // check box of a disabled system is not shown at all.
            wrapPanelCreateSystems.Children.Clear();

            // The singleton is fetched on each call, so the enabled systems are whatever the
            // settings hold at that moment.
            PersistSetting setting = PersistSetting.getInstance();
            //OnPremises Ad
            if (setting.CommonSettings.isITSystemEnabled(SelvaTor.ITSystem.OnPremisesAD))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvAd);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserAd);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1ADaccount);
                // Within the AD block, the groups button is switched by Visibility instead of
                // being added to or removed from a container.
                buttonTemplate1ADGroups.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the button's layout space while not drawing it, unlike Collapsed,
                // so the surrounding controls do not move.
                buttonTemplate1ADGroups.Visibility = Visibility.Hidden;
            }


            //OnPremises Exchange 
            if (setting.CommonSettings.isITSystemEnabled(SelvaTor.ITSystem.OnPremisesExchange))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvExchange);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserExchange);
                // Exchange adds no button, only its two tabs and its mailbox check box; its inner
                // sub-tabs are set afterwards by initExchangeUserConfigTab.
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1ExchangeMailbox);
            }


            //OnPremises Lync 2010 
            if (setting.CommonSettings.isITSystemEnabled(SelvaTor.ITSystem.OnPremisesLync2010))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvLync);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserLync);
                // Lync 2010 follows the same pattern as Exchange: environment tab, user tab and
                // account check box, with no button to show or hide.
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1LyncAccount);
            }


            //OnPremises Custom Script
            if (setting.CommonSettings.isITSystemEnabled(SelvaTor.ITSystem.OnPremisesCustomScript))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvCustomScript);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserCustomScript);
                wrapPanelCreateSystems.Children.Add(checkBoxRunCustomScript);
            }


            //Cloud Office 365
            if (setting.CommonSettings.isITSystemEnabled(SelvaTor.ITSystem.CloudOffice365))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvOffice365);
                tabControl3TemplateUserConfig.Items.Add(tabITemUserOffice365);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateOffice365Account);
                // As with AD, the Office 365 groups button stays in place and is only shown or
                // hidden.
                buttonTemplate1Office365Groups.Visibility = Visibility.Visible;
            }
            else {
                buttonTemplate1Office365Groups.Visibility = Visibility.Hidden;
            }

            //Cloud Sales Force
            if (setting.CommonSettings.isITSystemEnabled(SelvaTor.ITSystem.CloudSalesForce))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvSaleForce);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserSalesForce);
                // Sales Force is the last system checked, so when it is enabled its tabs and check
                // box come last in each container.
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateSalesForceAccount);
            }

            //Add a extra tab, if there is only one tab presented.
            // The tab control will disappear.
            if (tabControlTemplateEnv.Items.Count == 1)
            {
                // With only AD enabled, the environment control holds tabItemEnvAd alone, Count is
                // 1, and this hidden TabItem raises it to 2. With no system enabled, Count is 0
                // and nothing is added; the user configuration control is never padded this way.
                TabItem dummy = new TabItem();
                dummy.Visibility = Visibility.Hidden;
                // A new dummy is made on each call, and the Clear at the top of the next call
                // removes it, so dummies do not pile up.
                tabControlTemplateEnv.Items.Add(dummy);
            }

            // Called whether or not Exchange is enabled; it changes only the sub-tabs inside
            // tabControlUserConfigExchange.
            initExchangeUserConfigTab();
        }

        /// <summary>
        /// Shows the Exchange custom attribute and unified messaging sub-tabs only where they
        /// apply: neither for Exchange 2007; otherwise custom attributes always, and unified
        /// messaging only when OnPremisesExchangeUM is enabled. Every Add and Remove is guarded by
        /// Contains, so repeated calls keep at most one copy of each tab. Add appends, so a
        /// re-added tab lands after any sub-tabs already there, and custom attributes is added
        /// before unified messaging.
        /// </summary>
        private void initExchangeUserConfigTab()
        {
            // The cast to object makes == a reference comparison, so this is true only when the
            // selected item is the very IdentConstants.Exchange_2007 string added in
            // Window_Loaded. When nothing is selected, SelectedItem is null, the test is false,
            // and the else branch handles it like Exchange 2010.
            if (comboBoxTemplate1ExchangeVersion.SelectedItem == (object)IdentConstants.Exchange_2007)
            {
                if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeCustomAttributes))
                {
                    tabControlUserConfigExchange.Items.Remove(tabItemUserConfigExchangeCustomAttributes);
                }
                // For Exchange 2007, unified messaging is removed whatever the
                // OnPremisesExchangeUM setting says.
                if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                {
                    tabControlUserConfigExchange.Items.Remove(tabItemUserConfigExchangeUnifiedMessaging);
                }
            }
            else
            {
                // Any version other than Exchange 2007, including no selection, gets the custom
                // attributes tab.
                if (!tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeCustomAttributes))
                {
                    tabControlUserConfigExchange.Items.Add(tabItemUserConfigExchangeCustomAttributes);
                }
                // This reads the singleton again rather than taking a settings object from the
                // caller, so it sees the current unified messaging setting.
                if (PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.OnPremisesExchangeUM))
                {
                    if (!tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                    {
                        tabControlUserConfigExchange.Items.Add(tabItemUserConfigExchangeUnifiedMessaging);
                    }
                }
                else
                {
                    // With Exchange 2010 selected and OnPremisesExchangeUM off, custom attributes
                    // stays in, and unified messaging is taken out if an earlier call had added
                    // it.
                    if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                    {
                        tabControlUserConfigExchange.Items.Remove(tabItemUserConfigExchangeUnifiedMessaging);
                    }
                }
            }
        }
    }
}
