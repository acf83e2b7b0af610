/*
 * Holds a fixed table of countries, each with a display name, one or more telephone calling codes
 * and two- and three-letter codes, and finds one country by name or by either code. Each of
 * ISOCountry's three static lookups calls BuildCollection, which builds the full table anew. It
 * then scans the table with LINQ FirstOrDefault for an exact match on one property of
 * ISOCountryCode, returning null when nothing matches. ISOCountryCode is the plain record each row
 * becomes: its constructor sets all four properties, whose setters are private. Calls share no
 * state, so lookups need no particular order, and none of them searches NumericCode.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace MelviRix.Helpers.CountryCode
{
    /// <summary>
    /// ISO codes and telephone codes for countries.
    /// </summary>
    public class ISOCountry
    {
        #region Helpers

        /// <summary>
        /// Gets the ISO country from an Alpha-3 code.
        /// </summary>
        /// <param name="alpha3">The alpha3 code.</param>
        /// <returns>
        /// An ISOCountry object or NULL if not found
        /// </returns>
        public static ISOCountryCode FromAlpha3(string alpha3)
        {
            // Lookups use ordinal, case-sensitive string equality and return the first entry in
            // list order, so "afg" finds nothing. A null code returns null because every entry has
            // a code. Each entry has its own code: FromAlpha3("USA") gives United States.
            return BuildCollection().FirstOrDefault(p => p.Alpha3 == alpha3);
        }

        /// <summary>
        /// Gets the ISO country from an Alpha-2 code.
        /// </summary>
        /// <param name="alpha2">The alpha2 code.</param>
        /// <returns>
        /// An ISOCountry object or NULL if not found
        /// </returns>
        public static ISOCountryCode FromAlpha2(string alpha2)
        {
            // The same rule applies to two-letter codes. FromAlpha2("AR") gives Argentina, and
            // Armenia is "AM".
            return BuildCollection().FirstOrDefault(p => p.Alpha2 == alpha2);
        }

        /// <summary>
        /// Gets the ISO country from a country name
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// An ISOCountry object or NULL if not found
        /// </returns>
        public static ISOCountryCode FromCountryName(string name)
        {
            // The name must match the listed spelling and case exactly, such as "Ivory Coast" or
            // "U.S. Virgin Islands". No alternative names are recognised.
            return BuildCollection().FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Every call builds a new collection of new instances, so each lookup allocates the whole
        /// table. A caller changing a returned NumericCode array does not affect later lookups.
        /// </summary>
        private static Collection<ISOCountryCode> BuildCollection()
        {
            // Collection<T> keeps insertion order.
            var list = new Collection<ISOCountryCode>();

            // Entries are in alphabetical order of name. Telephone codes are strings with no
            // leading plus, and NumericCode holds these calling codes rather than an ISO numeric
            // code.
            list.Add(new ISOCountryCode("Afghanistan", new string[] { "93" }, "AF", "AFG"));
            // Each row passes its arguments in constructor order: name, telephone codes,
            // two-letter code, three-letter code. The last two are both strings, so swapping them
            // would still compile. FromAlpha2("AL") would then find nothing, and FromAlpha3("AL")
            // would match instead.
            list.Add(new ISOCountryCode("Albania", new string[] { "355" }, "AL", "ALB"));
            // Two-letter codes need not start with the name's first letter. Algeria is "DZ"/"DZA",
            // so FromAlpha2("AL") returns Albania and FromAlpha2("DZ") returns Algeria.
            list.Add(new ISOCountryCode("Algeria", new string[] { "213" }, "DZ", "DZA"));
            // Codes such as "1-684" are calling code 1, a hyphen and a three-digit area prefix.
            // They are not plain numbers, so parsing one as an integer fails.
            list.Add(new ISOCountryCode("American Samoa", new string[] { "1-684" }, "AS", "ASM"));
            list.Add(new ISOCountryCode("Andorra", new string[] { "376" }, "AD", "AND"));
            list.Add(new ISOCountryCode("Angola", new string[] { "244" }, "AO", "AGO"));
            list.Add(new ISOCountryCode("Anguilla", new string[] { "1-264" }, "AI", "AIA"));
            list.Add(new ISOCountryCode("Antarctica", new string[] { "672" }, "AQ", "ATA"));
            list.Add(new ISOCountryCode("Antigua and Barbuda", new string[] { "1-268" }, "AG", "ATG"));
            list.Add(new ISOCountryCode("Argentina", new string[] { "54" }, "AR", "ARG"));
            list.Add(new ISOCountryCode("Armenia", new string[] { "374" }, "AM", "ARM"));
            // The three-letter code does not always extend the two-letter one. Aruba is "AW" but
            // "ABW", so FromAlpha3("AWA") returns null.
            list.Add(new ISOCountryCode("Aruba", new string[] { "297" }, "AW", "ABW"));
            // Australia is the first of the three "61" rows in list order. A search written like
            // the lookups above but testing NumericCode[0] == "61" would stop here and never reach
            // Christmas Island or Cocos Islands.
            list.Add(new ISOCountryCode("Australia", new string[] { "61" }, "AU", "AUS"));
            list.Add(new ISOCountryCode("Austria", new string[] { "43" }, "AT", "AUT"));
            list.Add(new ISOCountryCode("Azerbaijan", new string[] { "994" }, "AZ", "AZE"));
            // The Bahamas code "1-242" and the Republic of the Congo's "242" are different
            // strings. An exact comparison on "242" finds only the Congo row, while a suffix or
            // substring test would match both.
            list.Add(new ISOCountryCode("Bahamas", new string[] { "1-242" }, "BS", "BHS"));
            list.Add(new ISOCountryCode("Bahrain", new string[] { "973" }, "BH", "BHR"));
            list.Add(new ISOCountryCode("Bangladesh", new string[] { "880" }, "BD", "BGD"));
            list.Add(new ISOCountryCode("Barbados", new string[] { "1-246" }, "BB", "BRB"));
            list.Add(new ISOCountryCode("Belarus", new string[] { "375" }, "BY", "BLR"));
            list.Add(new ISOCountryCode("Belgium", new string[] { "32" }, "BE", "BEL"));
            list.Add(new ISOCountryCode("Belize", new string[] { "501" }, "BZ", "BLZ"));
            list.Add(new ISOCountryCode("Benin", new string[] { "229" }, "BJ", "BEN"));
            list.Add(new ISOCountryCode("Bermuda", new string[] { "1-441" }, "BM", "BMU"));
            list.Add(new ISOCountryCode("Bhutan", new string[] { "975" }, "BT", "BTN"));
            list.Add(new ISOCountryCode("Bolivia", new string[] { "591" }, "BO", "BOL"));
            // Names with "and" are spelled out, so FromCountryName("Bosnia & Herzegovina") returns
            // null and only "Bosnia and Herzegovina" matches.
            list.Add(new ISOCountryCode("Bosnia and Herzegovina", new string[] { "387" }, "BA", "BIH"));
            list.Add(new ISOCountryCode("Botswana", new string[] { "267" }, "BW", "BWA"));
            list.Add(new ISOCountryCode("Brazil", new string[] { "55" }, "BR", "BRA"));
            // "246" here and Barbados's "1-246" are likewise distinct values. Whole-string
            // equality keeps them apart, and looser matching on the digits after the hyphen would
            // not.
            list.Add(new ISOCountryCode("British Indian Ocean Territory", new string[] { "246" }, "IO", "IOT"));
            list.Add(new ISOCountryCode("British Virgin Islands", new string[] { "1-284" }, "VG", "VGB"));
            list.Add(new ISOCountryCode("Brunei", new string[] { "673" }, "BN", "BRN"));
            list.Add(new ISOCountryCode("Bulgaria", new string[] { "359" }, "BG", "BGR"));
            list.Add(new ISOCountryCode("Burkina Faso", new string[] { "226" }, "BF", "BFA"));
            list.Add(new ISOCountryCode("Burundi", new string[] { "257" }, "BI", "BDI"));
            // Cambodia is "KH"/"KHM", so FromAlpha2("CA") returns Canada further down, not
            // Cambodia.
            list.Add(new ISOCountryCode("Cambodia", new string[] { "855" }, "KH", "KHM"));
            list.Add(new ISOCountryCode("Cameroon", new string[] { "237" }, "CM", "CMR"));
            // Calling codes are not unique. "1" is used by Canada and United States, "7" by
            // Kazakhstan and Russia, and "61" by Australia, Christmas Island and Cocos Islands, so
            // a code alone cannot identify one entry.
            list.Add(new ISOCountryCode("Canada", new string[] { "1" }, "CA", "CAN"));
            list.Add(new ISOCountryCode("Cape Verde", new string[] { "238" }, "CV", "CPV"));
            list.Add(new ISOCountryCode("Cayman Islands", new string[] { "1-345" }, "KY", "CYM"));
            list.Add(new ISOCountryCode("Central African Republic", new string[] { "236" }, "CF", "CAF"));
            list.Add(new ISOCountryCode("Chad", new string[] { "235" }, "TD", "TCD"));
            // Chile ("CL"/"CHL") and China ("CN"/"CHN") have three-letter codes one letter apart.
            // FromAlpha3("CHL") returns Chile and FromAlpha3("CHN") returns China.
            list.Add(new ISOCountryCode("Chile", new string[] { "56" }, "CL", "CHL"));
            list.Add(new ISOCountryCode("China", new string[] { "86" }, "CN", "CHN"));
            list.Add(new ISOCountryCode("Christmas Island", new string[] { "61" }, "CX", "CXR"));
            // The name lookup needs this short form: FromCountryName("Cocos (Keeling) Islands")
            // returns null.
            list.Add(new ISOCountryCode("Cocos Islands", new string[] { "61" }, "CC", "CCK"));
            list.Add(new ISOCountryCode("Colombia", new string[] { "57" }, "CO", "COL"));
            list.Add(new ISOCountryCode("Comoros", new string[] { "269" }, "KM", "COM"));
            list.Add(new ISOCountryCode("Cook Islands", new string[] { "682" }, "CK", "COK"));
            list.Add(new ISOCountryCode("Costa Rica", new string[] { "506" }, "CR", "CRI"));
            // Croatia is "HR"/"HRV", so neither lookup finds it under "CR", which is Costa Rica's
            // two-letter code.
            list.Add(new ISOCountryCode("Croatia", new string[] { "385" }, "HR", "HRV"));
            list.Add(new ISOCountryCode("Cuba", new string[] { "53" }, "CU", "CUB"));
            // The name is spelled without a cedilla. Ordinal comparison treats "ç" and "c" as
            // different characters, so an accented spelling returns null.
            list.Add(new ISOCountryCode("Curacao", new string[] { "599" }, "CW", "CUW"));
            list.Add(new ISOCountryCode("Cyprus", new string[] { "357" }, "CY", "CYP"));
            list.Add(new ISOCountryCode("Czech Republic", new string[] { "420" }, "CZ", "CZE"));
            // Two Congo rows exist: this one is "CD"/"COD", and "Republic of the Congo" further
            // down is "CG"/"COG". FromCountryName("Congo") matches neither and returns null.
            list.Add(new ISOCountryCode("Democratic Republic of the Congo", new string[] { "243" }, "CD", "COD"));
            list.Add(new ISOCountryCode("Denmark", new string[] { "45" }, "DK", "DNK"));
            list.Add(new ISOCountryCode("Djibouti", new string[] { "253" }, "DJ", "DJI"));
            list.Add(new ISOCountryCode("Dominica", new string[] { "1-767" }, "DM", "DMA"));
            // An entry may list several telephone codes. Code that reads only NumericCode[0] sees
            // just the first one, here "1-809".
            list.Add(new ISOCountryCode("Dominican Republic", new string[] { "1-809", " 1-829", " 1-849" }, "DO", "DOM"));
            // FromCountryName("Timor-Leste") returns null. This row is found by "East Timor" or by
            // "TL"/"TLS".
            list.Add(new ISOCountryCode("East Timor", new string[] { "670" }, "TL", "TLS"));
            list.Add(new ISOCountryCode("Ecuador", new string[] { "593" }, "EC", "ECU"));
            // Calling codes range from one digit ("1", "7") through two ("20") to three ("880"),
            // plus the hyphenated forms. Callers therefore cannot assume a fixed width or strip a
            // fixed number of leading digits from a phone number to find the country.
            list.Add(new ISOCountryCode("Egypt", new string[] { "20" }, "EG", "EGY"));
            list.Add(new ISOCountryCode("El Salvador", new string[] { "503" }, "SV", "SLV"));
            list.Add(new ISOCountryCode("Equatorial Guinea", new string[] { "240" }, "GQ", "GNQ"));
            list.Add(new ISOCountryCode("Eritrea", new string[] { "291" }, "ER", "ERI"));
            list.Add(new ISOCountryCode("Estonia", new string[] { "372" }, "EE", "EST"));
            list.Add(new ISOCountryCode("Ethiopia", new string[] { "251" }, "ET", "ETH"));
            list.Add(new ISOCountryCode("Falkland Islands", new string[] { "500" }, "FK", "FLK"));
            list.Add(new ISOCountryCode("Faroe Islands", new string[] { "298" }, "FO", "FRO"));
            list.Add(new ISOCountryCode("Fiji", new string[] { "679" }, "FJ", "FJI"));
            list.Add(new ISOCountryCode("Finland", new string[] { "358" }, "FI", "FIN"));
            list.Add(new ISOCountryCode("France", new string[] { "33" }, "FR", "FRA"));
            list.Add(new ISOCountryCode("French Polynesia", new string[] { "689" }, "PF", "PYF"));
            list.Add(new ISOCountryCode("Gabon", new string[] { "241" }, "GA", "GAB"));
            list.Add(new ISOCountryCode("Gambia", new string[] { "220" }, "GM", "GMB"));
            list.Add(new ISOCountryCode("Georgia", new string[] { "995" }, "GE", "GEO"));
            // Germany is "DE"/"DEU", so FromAlpha2("GE") returns Georgia from the row above.
            list.Add(new ISOCountryCode("Germany", new string[] { "49" }, "DE", "DEU"));
            list.Add(new ISOCountryCode("Ghana", new string[] { "233" }, "GH", "GHA"));
            list.Add(new ISOCountryCode("Gibraltar", new string[] { "350" }, "GI", "GIB"));
            list.Add(new ISOCountryCode("Greece", new string[] { "30" }, "GR", "GRC"));
            list.Add(new ISOCountryCode("Greenland", new string[] { "299" }, "GL", "GRL"));
            list.Add(new ISOCountryCode("Grenada", new string[] { "1-473" }, "GD", "GRD"));
            list.Add(new ISOCountryCode("Guam", new string[] { "1-671" }, "GU", "GUM"));
            list.Add(new ISOCountryCode("Guatemala", new string[] { "502" }, "GT", "GTM"));
            // These entries use calling code 44 with a hyphen and a local prefix, the same pattern
            // as the "1-" entries.
            list.Add(new ISOCountryCode("Guernsey", new string[] { "44-1481" }, "GG", "GGY"));
            list.Add(new ISOCountryCode("Guinea", new string[] { "224" }, "GN", "GIN"));
            list.Add(new ISOCountryCode("Guinea-Bissau", new string[] { "245" }, "GW", "GNB"));
            list.Add(new ISOCountryCode("Guyana", new string[] { "592" }, "GY", "GUY"));
            list.Add(new ISOCountryCode("Haiti", new string[] { "509" }, "HT", "HTI"));
            list.Add(new ISOCountryCode("Honduras", new string[] { "504" }, "HN", "HND"));
            // Hong Kong and Macau have rows and codes of their own, separate from China's "86". A
            // lookup by "HK" or "MO" returns those rows, not China.
            list.Add(new ISOCountryCode("Hong Kong", new string[] { "852" }, "HK", "HKG"));
            list.Add(new ISOCountryCode("Hungary", new string[] { "36" }, "HU", "HUN"));
            list.Add(new ISOCountryCode("Iceland", new string[] { "354" }, "IS", "ISL"));
            list.Add(new ISOCountryCode("India", new string[] { "91" }, "IN", "IND"));
            list.Add(new ISOCountryCode("Indonesia", new string[] { "62" }, "ID", "IDN"));
            list.Add(new ISOCountryCode("Iran", new string[] { "98" }, "IR", "IRN"));
            list.Add(new ISOCountryCode("Iraq", new string[] { "964" }, "IQ", "IRQ"));
            list.Add(new ISOCountryCode("Ireland", new string[] { "353" }, "IE", "IRL"));
            // Like Guernsey and Jersey, this code starts with "44-", while United Kingdom holds
            // plain "44". Comparing whole strings keeps the four rows apart, but a prefix test on
            // "44" would match all of them.
            list.Add(new ISOCountryCode("Isle of Man", new string[] { "44-1624" }, "IM", "IMN"));
            list.Add(new ISOCountryCode("Israel", new string[] { "972" }, "IL", "ISR"));
            list.Add(new ISOCountryCode("Italy", new string[] { "39" }, "IT", "ITA"));
            list.Add(new ISOCountryCode("Ivory Coast", new string[] { "225" }, "CI", "CIV"));
            list.Add(new ISOCountryCode("Jamaica", new string[] { "1-876" }, "JM", "JAM"));
            list.Add(new ISOCountryCode("Japan", new string[] { "81" }, "JP", "JPN"));
            list.Add(new ISOCountryCode("Jersey", new string[] { "44-1534" }, "JE", "JEY"));
            list.Add(new ISOCountryCode("Jordan", new string[] { "962" }, "JO", "JOR"));
            // Kazakhstan comes before Russia in list order, so a first-match search on calling
            // code "7" would return Kazakhstan.
            list.Add(new ISOCountryCode("Kazakhstan", new string[] { "7" }, "KZ", "KAZ"));
            list.Add(new ISOCountryCode("Kenya", new string[] { "254" }, "KE", "KEN"));
            list.Add(new ISOCountryCode("Kiribati", new string[] { "686" }, "KI", "KIR"));
            // "XK" and "XKX" lie in the X range that ISO 3166-1 leaves for user assignment. The
            // lookups treat them exactly like any other code.
            list.Add(new ISOCountryCode("Kosovo", new string[] { "383" }, "XK", "XKX"));
            list.Add(new ISOCountryCode("Kuwait", new string[] { "965" }, "KW", "KWT"));
            list.Add(new ISOCountryCode("Kyrgyzstan", new string[] { "996" }, "KG", "KGZ"));
            list.Add(new ISOCountryCode("Laos", new string[] { "856" }, "LA", "LAO"));
            list.Add(new ISOCountryCode("Latvia", new string[] { "371" }, "LV", "LVA"));
            list.Add(new ISOCountryCode("Lebanon", new string[] { "961" }, "LB", "LBN"));
            list.Add(new ISOCountryCode("Lesotho", new string[] { "266" }, "LS", "LSO"));
            list.Add(new ISOCountryCode("Liberia", new string[] { "231" }, "LR", "LBR"));
            list.Add(new ISOCountryCode("Libya", new string[] { "218" }, "LY", "LBY"));
            list.Add(new ISOCountryCode("Liechtenstein", new string[] { "423" }, "LI", "LIE"));
            list.Add(new ISOCountryCode("Lithuania", new string[] { "370" }, "LT", "LTU"));
            list.Add(new ISOCountryCode("Luxembourg", new string[] { "352" }, "LU", "LUX"));
            // Macau is "MO" but "MAC". FromAlpha2("MA") returns Morocco, and FromAlpha3("MAC")
            // returns Macau.
            list.Add(new ISOCountryCode("Macau", new string[] { "853" }, "MO", "MAC"));
            list.Add(new ISOCountryCode("Macedonia", new string[] { "389" }, "MK", "MKD"));
            list.Add(new ISOCountryCode("Madagascar", new string[] { "261" }, "MG", "MDG"));
            list.Add(new ISOCountryCode("Malawi", new string[] { "265" }, "MW", "MWI"));
            // Malaysia ("MY"/"MYS") and Mayotte ("YT"/"MYT") share letters in different positions.
            // FromAlpha2("MY") returns Malaysia, and FromAlpha3("MYT") returns Mayotte.
            list.Add(new ISOCountryCode("Malaysia", new string[] { "60" }, "MY", "MYS"));
            list.Add(new ISOCountryCode("Maldives", new string[] { "960" }, "MV", "MDV"));
            list.Add(new ISOCountryCode("Mali", new string[] { "223" }, "ML", "MLI"));
            list.Add(new ISOCountryCode("Malta", new string[] { "356" }, "MT", "MLT"));
            list.Add(new ISOCountryCode("Marshall Islands", new string[] { "692" }, "MH", "MHL"));
            list.Add(new ISOCountryCode("Mauritania", new string[] { "222" }, "MR", "MRT"));
            list.Add(new ISOCountryCode("Mauritius", new string[] { "230" }, "MU", "MUS"));
            // Mayotte and Reunion both hold "262". Mayotte is earlier in the list, so a
            // first-match search on that code would return Mayotte.
            list.Add(new ISOCountryCode("Mayotte", new string[] { "262" }, "YT", "MYT"));
            list.Add(new ISOCountryCode("Mexico", new string[] { "52" }, "MX", "MEX"));
            list.Add(new ISOCountryCode("Micronesia", new string[] { "691" }, "FM", "FSM"));
            list.Add(new ISOCountryCode("Moldova", new string[] { "373" }, "MD", "MDA"));
            list.Add(new ISOCountryCode("Monaco", new string[] { "377" }, "MC", "MCO"));
            list.Add(new ISOCountryCode("Mongolia", new string[] { "976" }, "MN", "MNG"));
            list.Add(new ISOCountryCode("Montenegro", new string[] { "382" }, "ME", "MNE"));
            list.Add(new ISOCountryCode("Montserrat", new string[] { "1-664" }, "MS", "MSR"));
            // Morocco and Western Sahara share "212". Morocco comes first in list order.
            list.Add(new ISOCountryCode("Morocco", new string[] { "212" }, "MA", "MAR"));
            list.Add(new ISOCountryCode("Mozambique", new string[] { "258" }, "MZ", "MOZ"));
            list.Add(new ISOCountryCode("Myanmar", new string[] { "95" }, "MM", "MMR"));
            list.Add(new ISOCountryCode("Namibia", new string[] { "264" }, "NA", "NAM"));
            list.Add(new ISOCountryCode("Nauru", new string[] { "674" }, "NR", "NRU"));
            list.Add(new ISOCountryCode("Nepal", new string[] { "977" }, "NP", "NPL"));
            list.Add(new ISOCountryCode("Netherlands", new string[] { "31" }, "NL", "NLD"));
            // Netherlands Antilles and Curacao both use "599". FromAlpha2("AN") returns
            // Netherlands Antilles.
            list.Add(new ISOCountryCode("Netherlands Antilles", new string[] { "599" }, "AN", "ANT"));
            list.Add(new ISOCountryCode("New Caledonia", new string[] { "687" }, "NC", "NCL"));
            list.Add(new ISOCountryCode("New Zealand", new string[] { "64" }, "NZ", "NZL"));
            list.Add(new ISOCountryCode("Nicaragua", new string[] { "505" }, "NI", "NIC"));
            list.Add(new ISOCountryCode("Niger", new string[] { "227" }, "NE", "NER"));
            list.Add(new ISOCountryCode("Nigeria", new string[] { "234" }, "NG", "NGA"));
            list.Add(new ISOCountryCode("Niue", new string[] { "683" }, "NU", "NIU"));
            // North Korea is "KP"/"PRK" and South Korea is "KR"/"KOR". FromAlpha3("KOR") therefore
            // returns only South Korea.
            list.Add(new ISOCountryCode("North Korea", new string[] { "850" }, "KP", "PRK"));
            list.Add(new ISOCountryCode("Northern Mariana Islands", new string[] { "1-670" }, "MP", "MNP"));
            // Norway shares "47" with Svalbard and Jan Mayen, and Norway comes first in list
            // order.
            list.Add(new ISOCountryCode("Norway", new string[] { "47" }, "NO", "NOR"));
            list.Add(new ISOCountryCode("Oman", new string[] { "968" }, "OM", "OMN"));
            list.Add(new ISOCountryCode("Pakistan", new string[] { "92" }, "PK", "PAK"));
            list.Add(new ISOCountryCode("Palau", new string[] { "680" }, "PW", "PLW"));
            list.Add(new ISOCountryCode("Palestine", new string[] { "970" }, "PS", "PSE"));
            list.Add(new ISOCountryCode("Panama", new string[] { "507" }, "PA", "PAN"));
            list.Add(new ISOCountryCode("Papua New Guinea", new string[] { "675" }, "PG", "PNG"));
            list.Add(new ISOCountryCode("Paraguay", new string[] { "595" }, "PY", "PRY"));
            list.Add(new ISOCountryCode("Peru", new string[] { "51" }, "PE", "PER"));
            list.Add(new ISOCountryCode("Philippines", new string[] { "63" }, "PH", "PHL"));
            // Pitcairn shares "64" with New Zealand, which appears earlier in the list.
            list.Add(new ISOCountryCode("Pitcairn", new string[] { "64" }, "PN", "PCN"));
            list.Add(new ISOCountryCode("Poland", new string[] { "48" }, "PL", "POL"));
            list.Add(new ISOCountryCode("Portugal", new string[] { "351" }, "PT", "PRT"));
            // This row has two codes, so NumericCode.Length is 2 and NumericCode[1] is "1-787"'s
            // partner "1-939". Only a loop over the whole array, not index 0 alone, sees both.
            list.Add(new ISOCountryCode("Puerto Rico", new string[] { "1-787", "1-939" }, "PR", "PRI"));
            list.Add(new ISOCountryCode("Qatar", new string[] { "974" }, "QA", "QAT"));
            list.Add(new ISOCountryCode("Republic of the Congo", new string[] { "242" }, "CG", "COG"));
            list.Add(new ISOCountryCode("Reunion", new string[] { "262" }, "RE", "REU"));
            // Romania's three-letter code is "ROU", so FromAlpha3("ROM") returns null.
            list.Add(new ISOCountryCode("Romania", new string[] { "40" }, "RO", "ROU"));
            list.Add(new ISOCountryCode("Russia", new string[] { "7" }, "RU", "RUS"));
            list.Add(new ISOCountryCode("Rwanda", new string[] { "250" }, "RW", "RWA"));
            // Saint Barthelemy and Saint Martin share "590".
            list.Add(new ISOCountryCode("Saint Barthelemy", new string[] { "590" }, "BL", "BLM"));
            list.Add(new ISOCountryCode("Saint Helena", new string[] { "290" }, "SH", "SHN"));
            list.Add(new ISOCountryCode("Saint Kitts and Nevis", new string[] { "1-869" }, "KN", "KNA"));
            list.Add(new ISOCountryCode("Saint Lucia", new string[] { "1-758" }, "LC", "LCA"));
            // Saint Martin ("MF", "590") and Sint Maarten ("SX", "1-721") are separate rows with
            // different names and codes. FromCountryName needs the exact spelling of the one
            // wanted.
            list.Add(new ISOCountryCode("Saint Martin", new string[] { "590" }, "MF", "MAF"));
            list.Add(new ISOCountryCode("Saint Pierre and Miquelon", new string[] { "508" }, "PM", "SPM"));
            list.Add(new ISOCountryCode("Saint Vincent and the Grenadines", new string[] { "1-784" }, "VC", "VCT"));
            list.Add(new ISOCountryCode("Samoa", new string[] { "685" }, "WS", "WSM"));
            list.Add(new ISOCountryCode("San Marino", new string[] { "378" }, "SM", "SMR"));
            list.Add(new ISOCountryCode("Sao Tome and Principe", new string[] { "239" }, "ST", "STP"));
            list.Add(new ISOCountryCode("Saudi Arabia", new string[] { "966" }, "SA", "SAU"));
            list.Add(new ISOCountryCode("Senegal", new string[] { "221" }, "SN", "SEN"));
            list.Add(new ISOCountryCode("Serbia", new string[] { "381" }, "RS", "SRB"));
            list.Add(new ISOCountryCode("Seychelles", new string[] { "248" }, "SC", "SYC"));
            list.Add(new ISOCountryCode("Sierra Leone", new string[] { "232" }, "SL", "SLE"));
            list.Add(new ISOCountryCode("Singapore", new string[] { "65" }, "SG", "SGP"));
            list.Add(new ISOCountryCode("Sint Maarten", new string[] { "1-721" }, "SX", "SXM"));
            list.Add(new ISOCountryCode("Slovakia", new string[] { "421" }, "SK", "SVK"));
            list.Add(new ISOCountryCode("Slovenia", new string[] { "386" }, "SI", "SVN"));
            list.Add(new ISOCountryCode("Solomon Islands", new string[] { "677" }, "SB", "SLB"));
            list.Add(new ISOCountryCode("Somalia", new string[] { "252" }, "SO", "SOM"));
            // South Africa is "ZA"/"ZAF", so FromAlpha2("SA") returns Saudi Arabia from above.
            list.Add(new ISOCountryCode("South Africa", new string[] { "27" }, "ZA", "ZAF"));
            list.Add(new ISOCountryCode("South Korea", new string[] { "82" }, "KR", "KOR"));
            // Names are compared as whole strings. FromCountryName("Sudan") returns the Sudan row
            // below, not South Sudan, even though this name contains it.
            list.Add(new ISOCountryCode("South Sudan", new string[] { "211" }, "SS", "SSD"));
            // Spain is "ES"/"ESP", and FromAlpha2("SP") returns null.
            list.Add(new ISOCountryCode("Spain", new string[] { "34" }, "ES", "ESP"));
            list.Add(new ISOCountryCode("Sri Lanka", new string[] { "94" }, "LK", "LKA"));
            list.Add(new ISOCountryCode("Sudan", new string[] { "249" }, "SD", "SDN"));
            list.Add(new ISOCountryCode("Suriname", new string[] { "597" }, "SR", "SUR"));
            list.Add(new ISOCountryCode("Svalbard and Jan Mayen", new string[] { "47" }, "SJ", "SJM"));
            // Only the name "Swaziland" matches this row, so FromCountryName("Eswatini") returns
            // null. The codes "SZ"/"SWZ" still find it.
            list.Add(new ISOCountryCode("Swaziland", new string[] { "268" }, "SZ", "SWZ"));
            list.Add(new ISOCountryCode("Sweden", new string[] { "46" }, "SE", "SWE"));
            // No earlier entry has Alpha2 "CH", so FromAlpha2("CH") returns Switzerland.
            list.Add(new ISOCountryCode("Switzerland", new string[] { "41" }, "CH", "CHE"));
            list.Add(new ISOCountryCode("Syria", new string[] { "963" }, "SY", "SYR"));
            list.Add(new ISOCountryCode("Taiwan", new string[] { "886" }, "TW", "TWN"));
            list.Add(new ISOCountryCode("Tajikistan", new string[] { "992" }, "TJ", "TJK"));
            list.Add(new ISOCountryCode("Tanzania", new string[] { "255" }, "TZ", "TZA"));
            list.Add(new ISOCountryCode("Thailand", new string[] { "66" }, "TH", "THA"));
            list.Add(new ISOCountryCode("Togo", new string[] { "228" }, "TG", "TGO"));
            list.Add(new ISOCountryCode("Tokelau", new string[] { "690" }, "TK", "TKL"));
            list.Add(new ISOCountryCode("Tonga", new string[] { "676" }, "TO", "TON"));
            list.Add(new ISOCountryCode("Trinidad and Tobago", new string[] { "1-868" }, "TT", "TTO"));
            list.Add(new ISOCountryCode("Tunisia", new string[] { "216" }, "TN", "TUN"));
            list.Add(new ISOCountryCode("Turkey", new string[] { "90" }, "TR", "TUR"));
            list.Add(new ISOCountryCode("Turkmenistan", new string[] { "993" }, "TM", "TKM"));
            list.Add(new ISOCountryCode("Turks and Caicos Islands", new string[] { "1-649" }, "TC", "TCA"));
            list.Add(new ISOCountryCode("Tuvalu", new string[] { "688" }, "TV", "TUV"));
            // This row sits before Uganda because "." sorts before "g" in ordinal order. Position
            // does not change a lookup whose key appears in only one row.
            list.Add(new ISOCountryCode("U.S. Virgin Islands", new string[] { "1-340" }, "VI", "VIR"));
            list.Add(new ISOCountryCode("Uganda", new string[] { "256" }, "UG", "UGA"));
            list.Add(new ISOCountryCode("Ukraine", new string[] { "380" }, "UA", "UKR"));
            list.Add(new ISOCountryCode("United Arab Emirates", new string[] { "971" }, "AE", "ARE"));
            // The United Kingdom is "GB"/"GBR", so FromAlpha2("UK") returns null.
            list.Add(new ISOCountryCode("United Kingdom", new string[] { "44" }, "GB", "GBR"));
            // Canada comes before this row among the "1" entries. A first-match search on "1"
            // returns Canada, not United States.
            list.Add(new ISOCountryCode("United States", new string[] { "1" }, "US", "USA"));
            list.Add(new ISOCountryCode("Uruguay", new string[] { "598" }, "UY", "URY"));
            list.Add(new ISOCountryCode("Uzbekistan", new string[] { "998" }, "UZ", "UZB"));
            list.Add(new ISOCountryCode("Vanuatu", new string[] { "678" }, "VU", "VUT"));
            // The name lookup expects the short form "Vatican", with codes "VA"/"VAT".
            list.Add(new ISOCountryCode("Vatican", new string[] { "379" }, "VA", "VAT"));
            list.Add(new ISOCountryCode("Venezuela", new string[] { "58" }, "VE", "VEN"));
            list.Add(new ISOCountryCode("Vietnam", new string[] { "84" }, "VN", "VNM"));
            list.Add(new ISOCountryCode("Wallis and Futuna", new string[] { "681" }, "WF", "WLF"));
            // This row shares "212" with Morocco, which appears earlier in the list.
            list.Add(new ISOCountryCode("Western Sahara", new string[] { "212" }, "EH", "ESH"));
            list.Add(new ISOCountryCode("Yemen", new string[] { "967" }, "YE", "YEM"));
            list.Add(new ISOCountryCode("Zambia", new string[] { "260" }, "ZM", "ZMB"));
            // As the last row, Zimbabwe is reached only after every other entry has been built and
            // compared. A lookup that finds nothing, such as FromAlpha2("ZZ"), also scans the
            // whole table before returning null.
            list.Add(new ISOCountryCode("Zimbabwe", new string[] { "263" }, "ZW", "ZWE"));

            // The list stays private to this lookup and is discarded afterwards. Only the matched
            // entry reaches the caller.
            return list;
        }

        #endregion
    }

    /// <summary>
    /// A country with its name, telephone codes and ISO codes.
    /// </summary>
    public class ISOCountryCode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ISOCountryCode"/> class.
        /// </summary>
        /// <param name="name">The country name.</param>
        /// <param name="numericCode">The telephone codes.</param>
        /// <param name="alpha2">The alpha2 code.</param>
        /// <param name="alpha3">The alpha3 code.</param>
        public ISOCountryCode(string name, string[] numericCode, string alpha2, string alpha3)
        {
            // Nothing is checked or copied. A null argument is stored as null, and NumericCode
            // refers to the same array the caller passed.
            Name = name;
            // The assignment order does not matter, since no property depends on another. Each is
            // set once here, and the private setters keep other classes from reassigning them.
            Alpha2 = alpha2;
            Alpha3 = alpha3;
            // BuildCollection passes a fresh array literal for each row. Two rows never share an
            // array even when their codes are equal, such as Canada's and United States's "1".
            NumericCode = numericCode;
        }

        /// <summary>
        /// FromCountryName compares against this value exactly.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The two-letter code, which FromAlpha2 compares exactly and case-sensitively, for example
        /// "GB" for United Kingdom.
        /// </summary>
        public string Alpha2 { get; private set; }

        /// <summary>
        /// The three-letter code, which FromAlpha3 compares exactly and case-sensitively, for
        /// example "GBR" for United Kingdom.
        /// </summary>
        public string Alpha3 { get; private set; }

        /// <summary>
        /// The setter is private, but the array's elements stay writable, and a change is seen by
        /// every holder of this instance.
        /// </summary>
        public string[] NumericCode { get; private set; }
    }
}
