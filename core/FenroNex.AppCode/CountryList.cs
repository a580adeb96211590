/*
 * Holds a fixed table of countries in one shared sorted dictionary and answers lookups either by
 * display name or by two-letter code. The static constructor fills the table once, before any
 * static member is used, so the lookup methods start from a full table unless a caller clears or
 * replaces the public field. getCountryByName trims and upper-cases its argument, then does a
 * keyed search. getCountryByTwoDigitCode walks every value in key order, comparing codes.
 * getCountryList returns the values in that same key order, and every caller works against the one
 * shared instance.
 */
using System.Collections.Generic;
using SelvaTor;

namespace FenroNex.AppCode
{
    /// <summary>
    /// Country lookup keyed by an upper-case display name. Each Country holds a two-letter code, a
    /// name and a numeric code, following ISO 3166-1.
    /// </summary>
    public class CountryList //https://countrycode.org/
    {
        /// <summary>
        /// SortedList keeps entries ordered by key, so enumerating yields names alphabetically
        /// whatever order they are inserted in. New lines need not be placed in sequence. The field
        /// is public, static and writable, so all callers share and can change one instance.
        /// </summary>
        public static IDictionary<string, Country> countryList = new SortedList<string, Country>();

        /// <summary>
        /// A static constructor runs once, before first use of any static member and after the
        /// field initializer has made the empty list. The runtime guards it, so concurrent first
        /// access still sees the list filled exactly once.
        /// </summary>
        static CountryList()
        {
            // The indexer setter replaces an existing entry instead of throwing. A repeated key
            // therefore silently keeps only the last Country.
            countryList["AALAND ISLANDS"] = new Country("AX", "AALAND ISLANDS", 248);
            // Most entries pass the key text again as the Country name. The only exceptions are
            // the two Congo entries, the two Korea entries and South Georgia, which carry their
            // own comments. Keeping key and name equal is what lets a name typed by a user, once
            // upper-cased by getCountryByName, land on a key.
            countryList["AFGHANISTAN"] = new Country("AF", "AFGHANISTAN", 4);
            countryList["ALBANIA"] = new Country("AL", "ALBANIA", 8);
            countryList["ALGERIA"] = new Country("DZ", "ALGERIA", 12);
            countryList["AMERICAN SAMOA"] = new Country("AS", "AMERICAN SAMOA", 16);
            countryList["ANDORRA"] = new Country("AD", "ANDORRA", 20);
            countryList["ANGOLA"] = new Country("AO", "ANGOLA", 24);
            // Numeric codes play no part in ordering. ANGUILLA with 660 sorts between ANGOLA with
            // 24 and ANTARCTICA with 10 because only the key string is compared.
            countryList["ANGUILLA"] = new Country("AI", "ANGUILLA", 660);
            countryList["ANTARCTICA"] = new Country("AQ", "ANTARCTICA", 10);
            countryList["ANTIGUA AND BARBUDA"] = new Country("AG", "ANTIGUA AND BARBUDA", 28);
            countryList["ARGENTINA"] = new Country("AR", "ARGENTINA", 32);
            countryList["ARMENIA"] = new Country("AM", "ARMENIA", 51);
            countryList["ARUBA"] = new Country("AW", "ARUBA", 533);
            countryList["AUSTRALIA"] = new Country("AU", "AUSTRALIA", 36);
            countryList["AUSTRIA"] = new Country("AT", "AUSTRIA", 40);
            countryList["AZERBAIJAN"] = new Country("AZ", "AZERBAIJAN", 31);
            countryList["BAHAMAS"] = new Country("BS", "BAHAMAS", 44);
            countryList["BAHRAIN"] = new Country("BH", "BAHRAIN", 48);
            countryList["BANGLADESH"] = new Country("BD", "BANGLADESH", 50);
            countryList["BARBADOS"] = new Country("BB", "BARBADOS", 52);
            countryList["BELARUS"] = new Country("BY", "BELARUS", 112);
            countryList["BELGIUM"] = new Country("BE", "BELGIUM", 56);
            countryList["BELIZE"] = new Country("BZ", "BELIZE", 84);
            countryList["BENIN"] = new Country("BJ", "BENIN", 204);
            countryList["BERMUDA"] = new Country("BM", "BERMUDA", 60);
            countryList["BHUTAN"] = new Country("BT", "BHUTAN", 64);
            countryList["BOLIVIA"] = new Country("BO", "BOLIVIA", 68);
            countryList["BOSNIA AND HERZEGOWINA"] = new Country("BA", "BOSNIA AND HERZEGOWINA", 70);
            countryList["BOTSWANA"] = new Country("BW", "BOTSWANA", 72);
            countryList["BOUVET ISLAND"] = new Country("BV", "BOUVET ISLAND", 74);
            countryList["BRAZIL"] = new Country("BR", "BRAZIL", 76);
            // The two-letter code need not share a first letter with the key.
            // getCountryByTwoDigitCode("io") cannot jump to a position and has to scan from the
            // start of the sorted values until it reaches this entry.
            countryList["BRITISH INDIAN OCEAN TERRITORY"] = new Country("IO", "BRITISH INDIAN OCEAN TERRITORY", 86);
            countryList["BRUNEI DARUSSALAM"] = new Country("BN", "BRUNEI DARUSSALAM", 96);
            countryList["BULGARIA"] = new Country("BG", "BULGARIA", 100);
            countryList["BURKINA FASO"] = new Country("BF", "BURKINA FASO", 854);
            countryList["BURUNDI"] = new Country("BI", "BURUNDI", 108);
            countryList["CAMBODIA"] = new Country("KH", "CAMBODIA", 116);
            countryList["CAMEROON"] = new Country("CM", "CAMEROON", 120);
            countryList["CANADA"] = new Country("CA", "CANADA", 124);
            countryList["CAPE VERDE"] = new Country("CV", "CAPE VERDE", 132);
            countryList["CAYMAN ISLANDS"] = new Country("KY", "CAYMAN ISLANDS", 136);
            countryList["CENTRAL AFRICAN REPUBLIC"] = new Country("CF", "CENTRAL AFRICAN REPUBLIC", 140);
            countryList["CHAD"] = new Country("TD", "CHAD", 148);
            countryList["CHILE"] = new Country("CL", "CHILE", 152);
            countryList["CHINA"] = new Country("CN", "CHINA", 156);
            countryList["CHRISTMAS ISLAND"] = new Country("CX", "CHRISTMAS ISLAND", 162);
            countryList["COCOS (KEELING) ISLANDS"] = new Country("CC", "COCOS (KEELING) ISLANDS", 166);
            countryList["COLOMBIA"] = new Country("CO", "COLOMBIA", 170);
            countryList["COMOROS"] = new Country("KM", "COMOROS", 174);
            // Key and Country name differ here. Lookups must use the key text exactly, with its
            // mixed case. The default string comparer is case-sensitive, so "CONGO, DEMOCRATIC
            // REPUBLIC OF" would not find this entry.
            countryList["CONGO, Democratic Republic of"] = new Country("CD", "Democratic Republic of Congo", 180);
            // This is the same split between key and name. The two Congo keys sort together even
            // though their names start differently.
            countryList["CONGO, Republic of"] = new Country("CG", "Republic of Congo", 178);
            countryList["COOK ISLANDS"] = new Country("CK", "COOK ISLANDS", 184);
            countryList["COSTA RICA"] = new Country("CR", "COSTA RICA", 188);
            countryList["COTE D'IVOIRE"] = new Country("CI", "COTE D'IVOIRE", 384);
            countryList["CROATIA"] = new Country("HR", "CROATIA", 191);
            countryList["CUBA"] = new Country("CU", "CUBA", 192);
            countryList["CYPRUS"] = new Country("CY", "CYPRUS", 196);
            countryList["CZECH REPUBLIC"] = new Country("CZ", "CZECH REPUBLIC", 203);
            countryList["DENMARK"] = new Country("DK", "DENMARK", 208);
            countryList["DJIBOUTI"] = new Country("DJ", "DJIBOUTI", 262);
            countryList["DOMINICA"] = new Country("DM", "DOMINICA", 212);
            countryList["DOMINICAN REPUBLIC"] = new Country("DO", "DOMINICAN REPUBLIC", 214);
            countryList["ECUADOR"] = new Country("EC", "ECUADOR", 218);
            countryList["EGYPT"] = new Country("EG", "EGYPT", 818);
            countryList["EL SALVADOR"] = new Country("SV", "EL SALVADOR", 222);
            countryList["EQUATORIAL GUINEA"] = new Country("GQ", "EQUATORIAL GUINEA", 226);
            countryList["ERITREA"] = new Country("ER", "ERITREA", 232);
            countryList["ESTONIA"] = new Country("EE", "ESTONIA", 233);
            countryList["ETHIOPIA"] = new Country("ET", "ETHIOPIA", 231);
            countryList["FALKLAND ISLANDS"] = new Country("FK", "FALKLAND ISLANDS", 238);
            countryList["FAROE ISLANDS"] = new Country("FO", "FAROE ISLANDS", 234);
            countryList["FIJI"] = new Country("FJ", "FIJI", 242);
            countryList["FINLAND"] = new Country("FI", "FINLAND", 246);
            countryList["FRANCE"] = new Country("FR", "FRANCE", 250);
            countryList["FRENCH GUIANA"] = new Country("GF", "FRENCH GUIANA", 254);
            countryList["FRENCH POLYNESIA"] = new Country("PF", "FRENCH POLYNESIA", 258);
            countryList["FRENCH SOUTHERN TERRITORIES"] = new Country("TF", "FRENCH SOUTHERN TERRITORIES", 260);
            countryList["GABON"] = new Country("GA", "GABON", 266);
            countryList["GAMBIA"] = new Country("GM", "GAMBIA", 270);
            countryList["GEORGIA"] = new Country("GE", "GEORGIA", 268);
            // This is another case where the code and the key start differently: "DE" is stored
            // under G. A lookup by code therefore depends on the linear scan in
            // getCountryByTwoDigitCode, not on the key order.
            countryList["GERMANY"] = new Country("DE", "GERMANY", 276);
            countryList["GHANA"] = new Country("GH", "GHANA", 288);
            countryList["GIBRALTAR"] = new Country("GI", "GIBRALTAR", 292);
            countryList["GREECE"] = new Country("GR", "GREECE", 300);
            countryList["GREENLAND"] = new Country("GL", "GREENLAND", 304);
            countryList["GRENADA"] = new Country("GD", "GRENADA", 308);
            countryList["GUADELOUPE"] = new Country("GP", "GUADELOUPE", 312);
            countryList["GUAM"] = new Country("GU", "GUAM", 316);
            countryList["GUATEMALA"] = new Country("GT", "GUATEMALA", 320);
            countryList["GUINEA"] = new Country("GN", "GUINEA", 324);
            // A key that is a prefix of another sorts first, so GUINEA comes before GUINEA-BISSAU.
            // Keyed lookup matches the whole key only, so getCountryByName("guinea") returns
            // GUINEA and never this entry.
            countryList["GUINEA-BISSAU"] = new Country("GW", "GUINEA-BISSAU", 624);
            countryList["GUYANA"] = new Country("GY", "GUYANA", 328);
            countryList["HAITI"] = new Country("HT", "HAITI", 332);
            countryList["HEARD AND MC DONALD ISLANDS"] = new Country("HM", "HEARD AND MC DONALD ISLANDS", 334);
            countryList["HONDURAS"] = new Country("HN", "HONDURAS", 340);
            countryList["HONG KONG"] = new Country("HK", "HONG KONG", 344);
            countryList["HUNGARY"] = new Country("HU", "HUNGARY", 348);
            countryList["ICELAND"] = new Country("IS", "ICELAND", 352);
            countryList["INDIA"] = new Country("IN", "INDIA", 356);
            countryList["INDONESIA"] = new Country("ID", "INDONESIA", 360);
            countryList["IRAN"] = new Country("IR", "IRAN", 364);
            countryList["IRAQ"] = new Country("IQ", "IRAQ", 368);
            countryList["IRELAND"] = new Country("IE", "IRELAND", 372);
            countryList["ISRAEL"] = new Country("IL", "ISRAEL", 376);
            countryList["ITALY"] = new Country("IT", "ITALY", 380);
            countryList["JAMAICA"] = new Country("JM", "JAMAICA", 388);
            countryList["JAPAN"] = new Country("JP", "JAPAN", 392);
            countryList["JORDAN"] = new Country("JO", "JORDAN", 400);
            countryList["KAZAKHSTAN"] = new Country("KZ", "KAZAKHSTAN", 398);
            countryList["KENYA"] = new Country("KE", "KENYA", 404);
            countryList["KIRIBATI"] = new Country("KI", "KIRIBATI", 296);
            // The keys put KOREA first so both entries sort under K, while the stored names put it
            // last. Searching by Country name will not match these keys.
            countryList["KOREA, DEMOCRATIC PEOPLE'S REPUBLIC OF"] = new Country("KP", "DEMOCRATIC PEOPLE'S REPUBLIC OF KOREA", 408);
            // For a worked miss, getCountryByName("Republic of Korea") upper-cases the argument to
            // "REPUBLIC OF KOREA". No key has that text, so the method returns null. The caller
            // has to pass "Korea, Republic of" to reach this entry.
            countryList["KOREA, REPUBLIC OF"] = new Country("KR", "REPUBLIC OF KOREA", 410);
            countryList["KUWAIT"] = new Country("KW", "KUWAIT", 414);
            countryList["KYRGYZSTAN"] = new Country("KG", "KYRGYZSTAN", 417);
            countryList["LAO PEOPLE'S DEMOCRATIC REPUBLIC"] = new Country("LA", "LAO PEOPLE'S DEMOCRATIC REPUBLIC", 418);
            countryList["LATVIA"] = new Country("LV", "LATVIA", 428);
            countryList["LEBANON"] = new Country("LB", "LEBANON", 422);
            countryList["LESOTHO"] = new Country("LS", "LESOTHO", 426);
            countryList["LIBERIA"] = new Country("LR", "LIBERIA", 430);
            countryList["LIBYAN ARAB JAMAHIRIYA"] = new Country("LY", "LIBYAN ARAB JAMAHIRIYA", 434);
            countryList["LIECHTENSTEIN"] = new Country("LI", "LIECHTENSTEIN", 438);
            countryList["LITHUANIA"] = new Country("LT", "LITHUANIA", 440);
            countryList["LUXEMBOURG"] = new Country("LU", "LUXEMBOURG", 442);
            countryList["MACAU"] = new Country("MO", "MACAU", 446);
            countryList["MACEDONIA"] = new Country("MK", "MACEDONIA", 807);
            countryList["MADAGASCAR"] = new Country("MG", "MADAGASCAR", 450);
            countryList["MALAWI"] = new Country("MW", "MALAWI", 454);
            countryList["MALAYSIA"] = new Country("MY", "MALAYSIA", 458);
            countryList["MALDIVES"] = new Country("MV", "MALDIVES", 462);
            countryList["MALI"] = new Country("ML", "MALI", 466);
            countryList["MALTA"] = new Country("MT", "MALTA", 470);
            countryList["MARSHALL ISLANDS"] = new Country("MH", "MARSHALL ISLANDS", 584);
            countryList["MARTINIQUE"] = new Country("MQ", "MARTINIQUE", 474);
            countryList["MAURITANIA"] = new Country("MR", "MAURITANIA", 478);
            countryList["MAURITIUS"] = new Country("MU", "MAURITIUS", 480);
            countryList["MAYOTTE"] = new Country("YT", "MAYOTTE", 175);
            countryList["MEXICO"] = new Country("MX", "MEXICO", 484);
            // Unlike the Korea entries, this key and its name are both in the comma form.
            // getCountryByName("micronesia, federated states of") therefore finds it, but the
            // shorter "Micronesia" does not.
            countryList["MICRONESIA, FEDERATED STATES OF"] = new Country("FM", "MICRONESIA, FEDERATED STATES OF", 583);
            countryList["MOLDOVA, REPUBLIC OF"] = new Country("MD", "MOLDOVA, REPUBLIC OF", 498);
            countryList["MONACO"] = new Country("MC", "MONACO", 492);
            countryList["MONGOLIA"] = new Country("MN", "MONGOLIA", 496);
            countryList["MONTSERRAT"] = new Country("MS", "MONTSERRAT", 500);
            countryList["MOROCCO"] = new Country("MA", "MOROCCO", 504);
            countryList["MOZAMBIQUE"] = new Country("MZ", "MOZAMBIQUE", 508);
            countryList["MYANMAR"] = new Country("MM", "MYANMAR", 104);
            countryList["NAMIBIA"] = new Country("NA", "NAMIBIA", 516);
            countryList["NAURU"] = new Country("NR", "NAURU", 520);
            countryList["NEPAL"] = new Country("NP", "NEPAL", 524);
            countryList["NETHERLANDS"] = new Country("NL", "NETHERLANDS", 528);
            // This is another prefix pair: NETHERLANDS sorts before NETHERLANDS ANTILLES, and each
            // can only be reached by its own full key.
            countryList["NETHERLANDS ANTILLES"] = new Country("AN", "NETHERLANDS ANTILLES", 530);
            countryList["NEW CALEDONIA"] = new Country("NC", "NEW CALEDONIA", 540);
            countryList["NEW ZEALAND"] = new Country("NZ", "NEW ZEALAND", 554);
            countryList["NICARAGUA"] = new Country("NI", "NICARAGUA", 558);
            countryList["NIGER"] = new Country("NE", "NIGER", 562);
            // NIGER and NIGERIA differ only by a suffix. Because the lookup is exact, "Niger"
            // returns the entry above and "Nigeria" returns this one, with no partial matching
            // between them.
            countryList["NIGERIA"] = new Country("NG", "NIGERIA", 566);
            countryList["NIUE"] = new Country("NU", "NIUE", 570);
            countryList["NORFOLK ISLAND"] = new Country("NF", "NORFOLK ISLAND", 574);
            countryList["NORTHERN MARIANA ISLANDS"] = new Country("MP", "NORTHERN MARIANA ISLANDS", 580);
            countryList["NORWAY"] = new Country("NO", "NORWAY", 578);
            countryList["OMAN"] = new Country("OM", "OMAN", 512);
            countryList["PAKISTAN"] = new Country("PK", "PAKISTAN", 586);
            countryList["PALAU"] = new Country("PW", "PALAU", 585);
            countryList["PALESTINIAN TERRITORY"] = new Country("PS", "PALESTINIAN TERRITORY", 275);
            countryList["PANAMA"] = new Country("PA", "PANAMA", 591);
            countryList["PAPUA NEW GUINEA"] = new Country("PG", "PAPUA NEW GUINEA", 598);
            countryList["PARAGUAY"] = new Country("PY", "PARAGUAY", 600);
            countryList["PERU"] = new Country("PE", "PERU", 604);
            countryList["PHILIPPINES"] = new Country("PH", "PHILIPPINES", 608);
            countryList["PITCAIRN"] = new Country("PN", "PITCAIRN", 612);
            countryList["POLAND"] = new Country("PL", "POLAND", 616);
            countryList["PORTUGAL"] = new Country("PT", "PORTUGAL", 620);
            countryList["PUERTO RICO"] = new Country("PR", "PUERTO RICO", 630);
            countryList["QATAR"] = new Country("QA", "QATAR", 634);
            countryList["REUNION"] = new Country("RE", "REUNION", 638);
            countryList["ROMANIA"] = new Country("RO", "ROMANIA", 642);
            countryList["RUSSIAN FEDERATION"] = new Country("RU", "RUSSIAN FEDERATION", 643);
            countryList["RWANDA"] = new Country("RW", "RWANDA", 646);
            countryList["SAINT HELENA"] = new Country("SH", "SAINT HELENA", 654);
            countryList["SAINT KITTS AND NEVIS"] = new Country("KN", "SAINT KITTS AND NEVIS", 659);
            countryList["SAINT LUCIA"] = new Country("LC", "SAINT LUCIA", 662);
            countryList["SAINT PIERRE AND MIQUELON"] = new Country("PM", "SAINT PIERRE AND MIQUELON", 666);
            countryList["SAINT VINCENT AND THE GRENADINES"] = new Country("VC", "SAINT VINCENT AND THE GRENADINES", 670);
            countryList["SAMOA"] = new Country("WS", "SAMOA", 882);
            countryList["SAN MARINO"] = new Country("SM", "SAN MARINO", 674);
            countryList["SAO TOME AND PRINCIPE"] = new Country("ST", "SAO TOME AND PRINCIPE", 678);
            countryList["SAUDI ARABIA"] = new Country("SA", "SAUDI ARABIA", 682);
            countryList["SENEGAL"] = new Country("SN", "SENEGAL", 686);
            // The code "CS" matches the first letter of neither word in the key. A search by code
            // for this entry only succeeds through the full scan in getCountryByTwoDigitCode.
            countryList["SERBIA AND MONTENEGRO"] = new Country("CS", "SERBIA AND MONTENEGRO", 891);
            countryList["SEYCHELLES"] = new Country("SC", "SEYCHELLES", 690);
            countryList["SIERRA LEONE"] = new Country("SL", "SIERRA LEONE", 694);
            countryList["SINGAPORE"] = new Country("SG", "SINGAPORE", 702);
            countryList["SLOVAKIA"] = new Country("SK", "SLOVAKIA", 703);
            countryList["SLOVENIA"] = new Country("SI", "SLOVENIA", 705);
            countryList["SOLOMON ISLANDS"] = new Country("SB", "SOLOMON ISLANDS", 90);
            countryList["SOMALIA"] = new Country("SO", "SOMALIA", 706);
            countryList["SOUTH AFRICA"] = new Country("ZA", "SOUTH AFRICA", 710);
            // The key is shortened, and the full name exists only inside the Country. Code that
            // rebuilds keys from names would produce a different key here.
            countryList["SOUTH GEORGIA"] = new Country("GS", "SOUTH GEORGIA AND THE SOUTH SANDWICH ISLANDS", 239);
            // The keys continue in alphabetical order after the shortened SOUTH GEORGIA key. That
            // key sorts between SOUTH AFRICA and SPAIN by its short text; its longer stored name
            // has no effect on the sort.
            countryList["SPAIN"] = new Country("ES", "SPAIN", 724);
            countryList["SRI LANKA"] = new Country("LK", "SRI LANKA", 144);
            countryList["SUDAN"] = new Country("SD", "SUDAN", 736);
            countryList["SURINAME"] = new Country("SR", "SURINAME", 740);
            countryList["SVALBARD AND JAN MAYEN ISLANDS"] = new Country("SJ", "SVALBARD AND JAN MAYEN ISLANDS", 744);
            countryList["SWAZILAND"] = new Country("SZ", "SWAZILAND", 748);
            countryList["SWEDEN"] = new Country("SE", "SWEDEN", 752);
            countryList["SWITZERLAND"] = new Country("CH", "SWITZERLAND", 756);
            countryList["SYRIAN ARAB REPUBLIC"] = new Country("SY", "SYRIAN ARAB REPUBLIC", 760);
            countryList["TAIWAN"] = new Country("TW", "TAIWAN", 158);
            countryList["TAJIKISTAN"] = new Country("TJ", "TAJIKISTAN", 762);
            countryList["TANZANIA, UNITED REPUBLIC OF"] = new Country("TZ", "TANZANIA, UNITED REPUBLIC OF", 834);
            countryList["THAILAND"] = new Country("TH", "THAILAND", 764);
            countryList["TIMOR-LESTE"] = new Country("TL", "TIMOR-LESTE", 626);
            countryList["TOGO"] = new Country("TG", "TOGO", 768);
            countryList["TOKELAU"] = new Country("TK", "TOKELAU", 772);
            countryList["TONGA"] = new Country("TO", "TONGA", 776);
            countryList["TRINIDAD AND TOBAGO"] = new Country("TT", "TRINIDAD AND TOBAGO", 780);
            countryList["TUNISIA"] = new Country("TN", "TUNISIA", 788);
            countryList["TURKEY"] = new Country("TR", "TURKEY", 792);
            countryList["TURKMENISTAN"] = new Country("TM", "TURKMENISTAN", 795);
            countryList["TURKS AND CAICOS ISLANDS"] = new Country("TC", "TURKS AND CAICOS ISLANDS", 796);
            countryList["TUVALU"] = new Country("TV", "TUVALU", 798);
            countryList["UGANDA"] = new Country("UG", "UGANDA", 800);
            countryList["UKRAINE"] = new Country("UA", "UKRAINE", 804);
            countryList["UNITED ARAB EMIRATES"] = new Country("AE", "UNITED ARAB EMIRATES", 784);
            countryList["UNITED KINGDOM"] = new Country("GB", "UNITED KINGDOM", 826);
            countryList["UNITED STATES"] = new Country("US", "UNITED STATES", 840);
            // UNITED STATES is a prefix of this key, so it sorts first. A name lookup for "United
            // States" returns only the entry above.
            countryList["UNITED STATES MINOR OUTLYING ISLANDS"] = new Country("UM", "UNITED STATES MINOR OUTLYING ISLANDS", 581);
            countryList["URUGUAY"] = new Country("UY", "URUGUAY", 858);
            countryList["UZBEKISTAN"] = new Country("UZ", "UZBEKISTAN", 860);
            countryList["VANUATU"] = new Country("VU", "VANUATU", 548);
            countryList["VATICAN CITY STATE"] = new Country("VA", "VATICAN CITY STATE", 336);
            countryList["VENEZUELA"] = new Country("VE", "VENEZUELA", 862);
            countryList["VIETNAM"] = new Country("VN", "VIETNAM", 704);
            // Parentheses and dots are part of the key. getCountryByName("virgin islands
            // (british)") upper-cases the argument to this exact key and finds it, while "Virgin
            // Islands British" without the brackets returns null.
            countryList["VIRGIN ISLANDS (BRITISH)"] = new Country("VG", "VIRGIN ISLANDS (BRITISH)", 92);
            // For example, "virgin islands (u.s.)" becomes "VIRGIN ISLANDS (U.S.)" and matches.
            // Leaving out the dots gives a different string and a null result.
            countryList["VIRGIN ISLANDS (U.S.)"] = new Country("VI", "VIRGIN ISLANDS (U.S.)", 850);
            countryList["WALLIS AND FUTUNA ISLANDS"] = new Country("WF", "WALLIS AND FUTUNA ISLANDS", 876);
            countryList["WESTERN SAHARA"] = new Country("EH", "WESTERN SAHARA", 732);
            countryList["YEMEN"] = new Country("YE", "YEMEN", 887);
            countryList["ZAMBIA"] = new Country("ZM", "ZAMBIA", 894);
            // After this last assignment the constructor ends, and only then can the lookup
            // methods below run against the table.
            countryList["ZIMBABWE"] = new Country("ZW", "ZIMBABWE", 716);            
        }

        /// <summary>
        /// Returns the value collection of the shared dictionary itself rather than a list built
        /// here. Its order follows the sorted keys, so ALBANIA comes before ALGERIA. The two Korea
        /// entries appear together under K even though their stored names begin with D and R.
        /// </summary>
        public static ICollection<Country> getCountryList()
        {
            return countryList.Values;
        }

        /// <summary>
        /// Names are matched without regard to case, so "United States" finds "UNITED STATES". An
        /// unknown or blank name gives null.
        /// </summary>
        public static Country getCountryByName(string name)
        {
            // This starts at its default value and is filled only when TryGetValue finds the key.
            // On a miss the method returns null explicitly instead of relying on it.
            Country country;
            // The blank check runs first, and || short-circuits, so Trim is never called on null.
            // A name such as "  france " is trimmed and upper-cased invariantly to "FRANCE", then
            // looked up by binary search over the sorted keys. ToUpperInvariant keeps the result
            // the same whatever the current culture is. The lookup still compares against the
            // stored key text, so a name that differs from its key in words rather than case does
            // not match.
            if (string.IsNullOrWhiteSpace(name) || !countryList.TryGetValue(name.Trim().ToUpperInvariant(), out country))
            {
                // Null covers three cases: a null name, a name made only of whitespace, and a
                // normalised name with no key. Callers have to check for null before using the
                // result.
                return null;
            }
            // The found Country is the object held in the shared dictionary. The method returns it
            // as stored.
            return country;
        }

        public static Country getCountryByTwoDigitCode(string code)
        {
            // Walks the values in key order and stops at the first match. If two entries ever
            // shared a code, the one whose key sorts earlier would win. A miss visits every entry
            // before giving up.
            foreach (Country country in countryList.Values)
            {
                // The argument is trimmed on each pass and compared with OrdinalIgnoreCase. For
                // example, " gb " becomes "gb", which equals "GB" and returns UNITED KINGDOM. A
                // null code stays null, and string.Equals returns false when one side is null and
                // the other is a real code.
                if (string.Equals(country.TwoDigitCode, code == null ? null : code.Trim(), System.StringComparison.OrdinalIgnoreCase))
                {
                    // Returning from inside the loop means entries with later keys are never
                    // checked once a match is found.
                    return country;
                }
            }
            // Reached only when no entry's TwoDigitCode matched the trimmed code. This mirrors
            // getCountryByName, which also gives null rather than throwing when nothing matches.
            return null;
        }

    }   
}
