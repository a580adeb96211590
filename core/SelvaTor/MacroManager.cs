/*
 * Expands %token% macro expressions against a shared table of source values. When a value is
 * missing, it falls back to AD property aliases and then to template expressions named by JSON
 * macro definitions. Callers load definitions with initMacroDefinitions, fill values with
 * addMacroSourceValue or setMacroSourceValue, optionally set TemplateToUse, and then call
 * computeMacro. Each token goes through replaceMacro, which strips the (function) and [n] parts,
 * finds a value, applies the functions and then the cut. Map keys are stored lowercased, and the
 * singleton keeps all this state between calls until clearMacroSourceValues empties the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace SelvaTor
{
    public class MacroManager
    {
        /// <summary>
        /// Source values keyed by lowercased name. Every writer in this class lowercases the key,
        /// and every reader lowercases before looking up.
        /// </summary>
        internal IDictionary<string, string> macroSourceValues = new SortedList<string, string>();

        IList<CustomMacroMap> customMacroMap = new List<CustomMacroMap>();

        /// <summary>
        /// Lowercased names of macros whose template expressions are being expanded right now.
        /// replaceMacro adds a name before recursing and removes it in a finally block.
        /// </summary>
        private readonly HashSet<string> macrosInExpansion = new HashSet<string>();

        /// <summary>
        /// After initMacroDefinitions, keyed by lowercased UIFieldName.
        /// </summary>
        IDictionary<string, MacroDefinition> macroFieldNameMap = new SortedList<string, MacroDefinition>();

        IDictionary<string, MacroDefinition> macroNameMap = new SortedList<string, MacroDefinition>();

        public const string MacroUserSamAccountName = "textBoxTemplate1UserAccountFormat";
        public const string MacroUserDisplayName = "textBoxTemplate1DisplayNameFormat";
        public const string MacroUserOffice365DisplayName = "textBoxTemplate1Office365DisplayNameFormat";
        public const string MacroUserCN = "textBoxTemplate1UserCNformat";
        public const string MacroUserUPN = "textBoxTemplate1UserUPNformat";
        public const string MacroUserProxy = "textBoxTemplate1UserProxyformat";
        public const string MacroUserHomeFolder = "textBoxTemplate1HomeFolderPath";


        /// <summary>
        /// One shared instance, created on the first call to getInstance, so source values and
        /// TemplateToUse set by one caller are seen by later ones.
        /// </summary>
        private static MacroManager s_instance;
        public static MacroManager getInstance()
        {
            if (s_instance == null)
                s_instance = new MacroManager();
            return s_instance;
        }

        private MacroManager() { }

        /// <summary>
        /// The JSON is read as an object whose values are definitions, and its own keys are
        /// dropped. Definitions are re-keyed by lowercased Name, with a later one of the same name
        /// replacing an earlier one. Entries from earlier calls stay in macroNameMap unless
        /// replaced. macroFieldNameMap is then rebuilt from all of them by lowercased UIFieldName.
        /// </summary>
        public void initMacroDefinitions(string macroJSon)
        {
                macroFieldNameMap = JsonConvert.DeserializeObject<IDictionary<string, MacroDefinition>>(macroJSon);
                //use the macro name as key
                foreach (MacroDefinition md in macroFieldNameMap.Values)
                {
                    macroNameMap[md.Name.ToLower()] = md;
                }

                //clear and add the new map
                macroFieldNameMap.Clear();
                foreach (MacroDefinition md in macroNameMap.Values)
                {
                    macroFieldNameMap[md.UIFieldName.ToLower()] = md;
                }
        }

        public void setMacroSourceValue(string key, string value)
        {
            macroSourceValues[key.ToLower()] = value;
        }

        public bool hasMacroSource(string key)
        {
            return macroSourceValues.ContainsKey(key.ToLower());
        }

        public IList<CustomMacroMap> getCustomMacroMapping()
        {
            return customMacroMap;
        }

        /// <summary>
        /// Applies every custom mapping in list order as a plain string replacement, so each
        /// mapping sees the output of the ones before it.
        /// </summary>
        public string doMacroReplaceFunction(string org)
        {
            string result = org;
            foreach (var macroMap in customMacroMap)
            {
                string mapFrom = macroMap.MapFrom;
                // The two characters backslash and s stand for one space; a mapping from \s to "."
                // turns "Mary Ann" into "Mary.Ann".
                if (mapFrom == "\\s")
                    mapFrom = " ";
                result = result.Replace(mapFrom, macroMap.MapTo);
            }
            return result;
        }


        public MacroDefinition getMacroByName(string name)
        {
            if (name == null || !macroNameMap.ContainsKey(name.ToLower()))
            {
                return null;
            }

            return macroNameMap[name.ToLower()];
        }

        public ICollection<MacroDefinition> getAllDefinedMacros()
        {
            return macroNameMap.Values;
        }

        public MacroDefinition getMacroDefinitionByFieldName(string fieldName)
        {
            if (fieldName == null)
                return null;
            if (macroFieldNameMap.ContainsKey(fieldName.ToLower()))
                return macroFieldNameMap[fieldName.ToLower()];
            return null;
        }

        /// <summary>
        /// Counts percent signs only. "%a%%" has three and fails, while "%%" and "%a%b%c%" pass
        /// without any check of what lies between them.
        /// </summary>
        public bool isValidMAcroExpression(string nameFormat)
        {
            int precent = 0;
            for (int i = 0; i < nameFormat.Length; i++)
            {
                if (nameFormat[i] == '%')
                {
                    precent++;
                }
            }
            return (precent >= 2 && precent % 2 == 0);
        }

        public static string generateCurrentDateString()
        {
            return (DateTime.Today).ToString("yyyy_MM_dd");
        }

        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// Draws uniformly from 0 to max-1 by rejecting raw values at or above the largest multiple
        /// of max, so no remainder is favored. max must be positive.
        /// </summary>
        private static int nextRandomIndex(int max)
        {
            byte[] buffer = new byte[4];
            // For max 36, limit is 119304647 * 36 = 4294967292, so the four values from 4294967292
            // to 4294967295 are drawn again.
            uint limit = (uint.MaxValue / (uint)max) * (uint)max;
            uint value;
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }

        /// <summary>
        /// Each character is picked from the 36 uppercase letters and digits. Length 0 gives an
        /// empty string, and a negative length makes Enumerable.Repeat throw.
        /// </summary>
        public string generateRamdomString(int length)
        {
            return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
                                        .Select(s => s[nextRandomIndex(s.Length)]).ToArray());
        }

        /// <summary>
        /// Resolves one token, the text between a pair of percent signs. All (function) parts are
        /// removed first, then one [n] cut. The name is looked up in the source values, then
        /// through its AD alias, then through its definition's template expression. Functions run
        /// in the order written and the cut is applied last; for example, with firstname John,
        /// "firstname(upper)[2]" gives "JO".
        /// </summary>
        private string replaceMacro(string macroFormat)
        {

            LoggerMacro.getLogger().Debug("Expand Macro value: " + macroFormat);

            //optional 'resize': %attribute[count]%
            int startMacroResize = -99999;
            IList<string> functions = new List<string>();
            string macroToken = macroFormat;

            int startFormatFunc = macroToken.IndexOf('(');
            while (startFormatFunc > 0)
            {
                int endFormatFunc = macroToken.IndexOf(')');
                if (endFormatFunc <= startFormatFunc)
                    break;

                functions.Add(macroToken.Substring(startFormatFunc + 1, endFormatFunc - startFormatFunc - 1));
                macroToken = macroToken.Remove(startFormatFunc, endFormatFunc - startFormatFunc + 1);
                startFormatFunc = macroToken.IndexOf('(');
            }

            // special case--returns the current date
            if ("CurrentDate".Equals(macroToken, StringComparison.InvariantCultureIgnoreCase))
            {
                // This match happens after functions are removed but before the cut. So
                // "CurrentDate(upper)" returns the plain date, while "CurrentDate[4]" is not
                // matched here and is later looked up as CurrentDate.
                return generateCurrentDateString();
            }

            int startMacroResizeIndx = macroToken.IndexOf('[');
            if (startMacroResizeIndx > 0)
            {
                int endMacroResize = macroToken.IndexOf(']');
                if (endMacroResize > startMacroResizeIndx)
                {
                    string cutOff = macroToken.Substring(startMacroResizeIndx + 1, endMacroResize - startMacroResizeIndx - 1);
                    try
                    {
                        startMacroResize = int.Parse(cutOff);
                    }
                    catch (Exception) { }
                    macroToken = macroToken.Remove(startMacroResizeIndx, endMacroResize - startMacroResizeIndx + 1);
                }
            }

            //now process the macro itself
            string re = "";
            // If the name is not a key, it is mapped to an AdUserProperty alias and that
            // property's lowercased name is tried. An exception from the mapping is logged and
            // leaves the value empty.
            if (!macroSourceValues.ContainsKey(macroToken.ToLower()))
            {
                //go to the next "macro AD attribue items
                try
                {
                    AdUserProperty mattr = AdUserPropertyHelper.getMappedAlias(macroToken);
                    if (mattr != AdUserProperty.NOT_VALID)
                    {
                        if (macroSourceValues.ContainsKey(mattr.ToString().ToLower()))
                            re = macroSourceValues[mattr.ToString().ToLower()];
                    }
                }
                catch (Exception)
                {
                    LoggerSimple.LogError("Trying to go to next AD attr macro item but it is not a valid AD attribute: " + macroToken);
                }
            }
            else
            {
                re = macroSourceValues[macroToken.ToLower()];
            }

            // If there is still no value, the macro's own template expression is expanded; a
            // macro already being expanded is not expanded again, so definitions that refer to
            // each other stay empty. A value found this way is cached for later tokens.
            if (string.IsNullOrWhiteSpace(re) && TemplateToUse != null)
            { /* if no value found, check related template value */
                MacroDefinition md = getMacroByName(macroToken);
                if (md != null)
                {
                    string expr = TemplateToUse.getTemplateItemValueAsString(md.TemplateItemName);
                    if (!string.IsNullOrWhiteSpace(expr) && macrosInExpansion.Add(macroToken.ToLower()))
                    {
                        try
                        {
                            re = computeMacro(expr);
                        }
                        finally
                        {
                            macrosInExpansion.Remove(macroToken.ToLower());
                        }
                        if (!string.IsNullOrWhiteSpace(re))
                        {
                            addMacroSourceValue(macroToken, re);
                        }
                    }
                }
                else
                {
                    // Reached only when no value was found, TemplateToUse is set and no definition
                    // has this name.
                    LoggerSimple.LogError("Failed to get macro by name: " + macroToken);
                }
            }
            //now do format functions
            if (!string.IsNullOrWhiteSpace(re))
            {
                // Functions run only on a non-empty value, in the order they appear in the token,
                // and names not handled below are ignored. For example, "(upper)(replace)"
                // uppercases the value and then applies the custom mappings.
                foreach (string funcname in functions)
                {
                    string func = funcname.ToLower();
                    switch (func)
                    {
                        case "lower":
                            re = re.ToLower();
                            break;
                        case "upper":
                            re = re.ToUpper();
                            break;
                        case "nospace":
                            re = Util.removeSpaces(re);
                            break;
                        case "replace":
                            re = doMacroReplaceFunction(re);
                            break;
                        case "title":
                            re = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(re);
                            break;
                    }

                    // A function written as charAt[n] keeps only the n-th character, counting from
                    // 1, so "firstname(charAt[2])" with John gives "o".
                    if (func.StartsWith("charat"))
                    {
                        int start = func.IndexOf("[");
                        int end = func.IndexOf("]");
                        if (end > start)
                        {
                            string cutOff = func.Substring(start + 1, end - start - 1);
                            if (!string.IsNullOrEmpty(cutOff))
                            {
                                int charAt = int.Parse(cutOff);
                                re = re.Substring(charAt - 1, 1);
                            }
                        }
                    }
                }
            }

            if (startMacroResize == -99999)
                return re;

            // Same cut rules as MacroExpander: a positive n keeps the first n characters, a
            // negative n keeps the last -n, and a cut at least as long as the value returns it
            // whole.
            if (Math.Abs(startMacroResize) >= re.Length)
                return re;

            if (startMacroResize > 0)
            {
                return re.Substring(0, startMacroResize);
            }
            return re.Substring(re.Length + startMacroResize, -1 * startMacroResize);

        }

        /// <summary>
        /// Logs the pair at debug level, then ignores a blank key. The value itself may be null or
        /// empty.
        /// </summary>
        public void addMacroSourceValue(string k, string v)
        {
            LoggerMacro.getLogger().Debug("Macro source:" + k + "=" + v);

            if (string.IsNullOrWhiteSpace(k))
                return;
            macroSourceValues[k.ToLower()] = v;
        }

        public void updateMacroValue(string k, string v)
        {
            if (string.IsNullOrWhiteSpace(k))
                return;
            macroSourceValues[k.ToLower()] = v;
        }

        public string getMacroSourceValue(string p)
        {
            if (macroSourceValues.ContainsKey(p.ToLower()))
                return macroSourceValues[p.ToLower()];
            return null;
        }

        public void clearMacroSourceValues()
        {
            macroSourceValues.Clear();
        }

        /// <summary>
        /// Scans the definitions for one whose Name equals the property's enum name, ignoring case,
        /// and returns its TemplateItemName, or null if none matches.
        /// </summary>
        public string getMappedAdFormat(AdUserProperty kk)
        {
            foreach (MacroDefinition md in macroNameMap.Values)
            {
                if (md.Name.Equals(kk.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    return md.TemplateItemName;
            }
            return null;
        }

        /// <summary>
        /// Reads the expression from the given template, not from TemplateToUse, and expands it. A
        /// property without a definition gives null.
        /// </summary>
        public string computeMacro(AdUserProperty kk, Template template)
        {
            string nameFormat = getMappedAdFormat(kk);
            if (string.IsNullOrWhiteSpace(nameFormat))
                return null;

            string macroExp = template.getTemplateItemValueAsString(nameFormat);
            return computeMacro(macroExp);
        }

        /// <summary>
        /// Returns the input unchanged when it is blank, has no percent sign or has an odd number
        /// of them. Otherwise literal text is copied and each token is replaced, and the result is
        /// trimmed. For example, "%middlename% %lastname%" with an empty middle name and Smith
        /// gives "Smith".
        /// </summary>
        public string computeMacro(string macroExpression)
        {
            if (macroExpression == null || string.IsNullOrWhiteSpace(macroExpression))
                return macroExpression;

            if (!macroExpression.Contains("%"))
                return macroExpression; //null or configuration supplied it

            //validity check - macro expression should have even number of % signs in pairs
            if (!isValidMAcroExpression(macroExpression))
            {
                LoggerSimple.LogError("Trying to expand invalid macro expression: " + macroExpression);
                return macroExpression;
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < macroExpression.Length; i++)
            {
                if (macroExpression[i] == '%')
                {
                    StringBuilder token = new StringBuilder();
                    i++;
                    for (; i < macroExpression.Length; i++)
                    {
                        if (macroExpression[i] == '%')
                        {
                            sb.Append(replaceMacro(token.ToString()));
                            break;
                        }
                        token.Append(macroExpression[i]);
                    }
                }
                else
                    sb.Append(macroExpression[i]);
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Unlike hasMacroSource, this treats a key whose value is blank as missing.
        /// </summary>
        public bool hasSourceValueFor(string p)
        {
            if (!macroSourceValues.ContainsKey(p.ToLower()))
                return false;

            return !string.IsNullOrWhiteSpace(macroSourceValues[p.ToLower()]);
        }

        /// <summary>
        /// When null, replaceMacro skips the template fallback, and tokens with no source value
        /// expand to empty text.
        /// </summary>
        public Template TemplateToUse { get; set; } = null;
    }
}
