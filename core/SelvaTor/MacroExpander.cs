/*
 * Expands %name% tokens in a format string using its own dictionary of values. Inside a token, an
 * optional (lower), (upper) or (title) function and an optional [n] cut are allowed.
 * expandFormatMacro scans for pairs of percent signs and passes each token to replaceMacro, which
 * strips the function and the cut, looks the name up and shapes the value. extractAttributeNames
 * does the same scan but only collects the raw tokens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace SelvaTor
{
    public class MacroExpander
    {
        IDictionary<string, string> macValues = new SortedList<string, string>();

        /// <summary>
        /// Keeps the caller's dictionary itself, so addMacroValue and any later changes by the
        /// caller act on the same object.
        /// </summary>
        public MacroExpander(IDictionary<string, string> macValues)
        {
            this.macValues = macValues;
        }
        public MacroExpander() { }

        /// <summary>
        /// Example: format "%firstname[1]%.%lastname%" with John and Smith yields "J.Smith". The
        /// keys are lowercase, so the tokens must be lowercase too under the default comparer.
        /// </summary>
        public static string expadnNameMacro(string nameFormat, string firstname, string lastname)
        {
            IDictionary<string, string> values = new SortedList<string, string>();
            values["firstname"] = firstname;
            values["lastname"] = lastname;
            return (new MacroExpander(values)).expandFormatMacro(nameFormat);
        }

        public string expandFormatMacro(string nameFormat)
        {
            //to convert all to lower case
            IDictionary<string, string> newMap = new SortedList<string, string>();
            foreach (string key in newMap.Keys)
            {
                newMap[key.ToLower().Trim()] = newMap[key];
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < nameFormat.Length; i++)
            {
                if (nameFormat[i] == '%')
                {
                    StringBuilder token = new StringBuilder();
                    i++;
                    // A % with no closing partner drops the rest of the string, so "a%b" expands
                    // to "a".
                    for (; i < nameFormat.Length; i++)
                    {
                        if (nameFormat[i] == '%')
                        {
                            sb.Append(replaceMacro(token.ToString()));
                            break;
                        }
                        token.Append(nameFormat[i]);
                    }
                }
                else
                    sb.Append(nameFormat[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Tokens come back unparsed: "%firstname[1]%.%lastname(upper)%" gives "firstname[1]" and
        /// "lastname(upper)".
        /// </summary>
        public static string[] extractAttributeNames(string nameFormat)
        {
            IList<string> attNames = new List<string>();
            for (int i = 0; i < nameFormat.Length; i++)
            {
                if (nameFormat[i] == '%')
                {
                    StringBuilder token = new StringBuilder();
                    i++;
                    for (; i < nameFormat.Length; i++)
                    {
                        if (nameFormat[i] == '%')
                        {
                            attNames.Add(token.ToString());
                            break;
                        }
                        token.Append(nameFormat[i]);
                    }
                }
            }
            return System.Linq.Enumerable.ToArray(attNames);
        }

        /// <summary>
        /// Only a '(' or '[' after the first character counts, and only the first pair of each kind
        /// is removed. A token with no value is returned as its own text, so "%nickname%" becomes
        /// "nickname". Example: "lastname(upper)[-3]" with Smith gives "SMITH" cut to its last
        /// three letters, "ITH".
        /// </summary>
        string replaceMacro(string macroToken)
        {
            int startMacroResize = -99999;
            //get optional: format function
            int startFormatFunc = macroToken.IndexOf('(');
            string funcname = null;
            if (startFormatFunc > 0)
            {
                int endFormatFunc = macroToken.IndexOf(')');
                if (endFormatFunc > startFormatFunc)
                {
                    funcname = macroToken.Substring(startFormatFunc + 1, endFormatFunc - startFormatFunc - 1);
                    macroToken = macroToken.Remove(startFormatFunc, endFormatFunc - startFormatFunc + 1);
                }
            }
            //get optional: resize
            int startMacroResizeIndx = macroToken.IndexOf('[');
            if (startMacroResizeIndx > 0)
            {
                int endMacroResize = macroToken.IndexOf(']');
                if (endMacroResize > startMacroResizeIndx)
                {
                    string cutOff = macroToken.Substring(startMacroResizeIndx + 1, endMacroResize - startMacroResizeIndx - 1);
                    try
                    {
                        // A cut that is not a whole number leaves the -99999 marker, so the value
                        // is returned uncut; the bracket part is still removed from the token.
                        startMacroResize = int.Parse(cutOff);
                    }
                    catch (Exception) { }
                    macroToken = macroToken.Remove(startMacroResizeIndx, endMacroResize - startMacroResizeIndx + 1);
                }
            }
            //now process the macro itself
            if (!macValues.Keys.Contains(macroToken))
                return macroToken;
            string re = macValues[macroToken];
            if (!string.IsNullOrWhiteSpace(funcname))
            {
                funcname = funcname.ToLower();
                switch (funcname)
                {
                    case "lower":
                        re = re.ToLower();
                        break;
                    case "upper":
                        re = re.ToUpper();
                        break;
                    case "title":
                        re = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(re);
                        break;
                }

            }
            if (startMacroResize == -99999)
                return re;

            // A cut as long as the value or longer returns the value whole. [0] on a non-empty
            // value returns an empty string, because it falls through to Substring(length, 0).
            if (Math.Abs(startMacroResize) >= re.Length)
                return re;

            if (startMacroResize > 0)
            {
                return re.Substring(0, startMacroResize);
            }
            return re.Substring(re.Length + startMacroResize, -1 * startMacroResize);
        }

        /// <summary>
        /// Accepts '+' and '-' anywhere, so "1-2" passes, and returns true for an empty string.
        /// </summary>
        bool IsDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                {
                    if (c != '-' && c != '+')
                        return false;
                }
            }
            return true;
        }

        internal void addMacroValue(string k, string v)
        {
            macValues[k] = v;
        }
    }

}
