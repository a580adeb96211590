/*
 * Expands macro text written as %name%, with optional (format) codes and a [length] suffix, using
 * values read from input fields. computeMacroValues reads a macro's control and stores the value
 * as a source value in the shared MacroManager. Text containing % is first passed through
 * computeMacro, which splits it into literal text and %...% tokens. replaceMacro resolves each
 * token: it refreshes the named macro from its field, reads the stored value, then applies formats
 * and length.
 */
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Threading;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    class MacroProcessor
    {
        private static MacroProcessor s_instance;

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards.
        /// </summary>
        public static MacroProcessor getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new MacroProcessor();
            }

            return s_instance;
        }

        private MacroManager macroManager = MacroManager.getInstance();

        /// <summary>
        /// Lower-cased names of macros whose template is being expanded right now; an entry exists
        /// only between the Add and the Remove below.
        /// </summary>
        private HashSet<string> macrosInProgress = new HashSet<string>();

        /// <summary>
        /// Stores the current value of the control named by md.UIFieldName under the lower-cased
        /// macro name. Macros with no entry in allInputFields are skipped and keep any earlier
        /// stored value. So are controls other than a text box, password box or combo box.
        /// </summary>
        public void computeMacroValues(MacroDefinition md, IDictionary<string, FrameworkElement> allInputFields)
        {
            if (!allInputFields.ContainsKey(md.UIFieldName))
            {
                return;
            }

            FrameworkElement field = allInputFields[md.UIFieldName];

            if (field is TextBox)
            {
                try
                {
                    TextBox tb = (TextBox)field;
                    LoggerMacro.getLogger().Debug("Processing Macro field: " + tb.Name);

                    // With no format strings the trimmed text is stored as is, even when empty,
                    // and no % expansion takes place.
                    if (String.IsNullOrWhiteSpace(md.DefaultFormatString) && String.IsNullOrWhiteSpace(md.FormatString))
                    {
                        LoggerMacro.getLogger().Debug("Updating Macro source: " + md.Name + ". New value: " + tb.Text.Trim());
                        macroManager.setMacroSourceValue(md.Name.ToLower(), tb.Text.Trim());
                        return;
                    }

                    // A templated macro with an empty box keeps its previous source value instead
                    // of being cleared.
                    if (String.IsNullOrWhiteSpace(tb.Text))
                    {
                        return;
                    }

                    if (tb.Text.Contains("%"))
                    {
                        string textValue = tb.Text.Trim();
                        LoggerMacro.getLogger().Debug("Processing Macro expression: " + textValue);
                        // Expansion can call back into computeMacroValues through replaceMacro. A
                        // template that refers to itself, directly or through other fields, is
                        // not expanded again while its expansion is already in progress.
                        string macroKey = md.Name.ToLower();
                        // When this returns early, replaceMacro reads whatever value was stored
                        // before, or an empty string if none was.
                        if (!macrosInProgress.Add(macroKey))
                        {
                            return;
                        }
                        try
                        {
                            string computedText = computeMacro(textValue, allInputFields);
                            macroManager.setMacroSourceValue(macroKey, computedText);
                        }
                        finally
                        {
                            macrosInProgress.Remove(macroKey);
                        }
                    }
                    else
                    {
                        macroManager.setMacroSourceValue(md.Name.ToLower(), tb.Text.Trim());
                    }
                }
                catch (Exception me)
                {
                    // The error is logged and not rethrown, so a failing template leaves the
                    // earlier stored value in place.
                    LoggerSimple.LogError("Macro", "Failed to compute Macro value for " + md.Name, me);
                }
            }
            else if (field is PasswordBox)
            {
                // The password is stored untrimmed, unlike text box values.
                macroManager.setMacroSourceValue(md.Name.ToLower(), ((PasswordBox)field).Password);
            }
            else if (field is ComboBox)
            {
                ComboBox c = (ComboBox)field;

                // With nothing selected the previous source value is kept.
                if (c.SelectedItem != null)
                {
                    macroManager.setMacroSourceValue(md.Name.ToLower(), c.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Text outside %...% pairs is copied unchanged, and each pair becomes replaceMacro's
        /// result for the lower-cased text between the signs. For example, "%First%.%Last%" becomes
        /// the value of first, a dot, then the value of last. On any error the error is logged and
        /// the original expression is returned.
        /// </summary>
        public string computeMacro(string macroExpression, IDictionary<string, FrameworkElement> allInputFields)
        {
            try
            {
                if (macroExpression.Contains("%"))
                {
                    LoggerMacro.getLogger().Debug("Processing Macro expression: " + macroExpression);

                    StringBuilder newValue = new StringBuilder();

                    for (int i = 0; i < macroExpression.Length; i++)
                    {
                        if (macroExpression[i] == '%')
                        {
                            StringBuilder sbTemp = new StringBuilder();
                            i++;

                            // If no closing % follows, this loop runs to the end without
                            // appending, so an unmatched "%abc" at the end is dropped from the
                            // result; "%%" passes an empty name.
                            for (; i < macroExpression.Length; i++)
                            {
                                if (macroExpression[i] == '%')
                                {
                                    newValue.Append(replaceMacro(sbTemp.ToString().ToLower(), allInputFields));
                                    break;
                                }
                                else
                                {
                                    sbTemp.Append(macroExpression[i]);
                                }
                            }
                        }
                        else
                        {
                            newValue.Append(macroExpression[i]);
                        }
                    }

                    return newValue.ToString();
                }
                else
                {
                    return macroExpression;
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Macro", "Failed to expand Macro expression: " + macroExpression, e);
            }

            return macroExpression;
        }

        /// <summary>
        /// Resolves one token such as "first(upper)(nospace)[3]". The format codes are cut out
        /// first, then the bracketed length, and what remains is the macro name.
        /// </summary>
        private string replaceMacro(string macroFormat, IDictionary<string, FrameworkElement> allInputFields)
        {
            LoggerMacro.getLogger().Debug("Expand Macro value: " + macroFormat);

            // -99999 marks that no [length] was given.
            int lengthComponent = -99999;
            IList<string> formatCodes = new List<string>();
            string fieldName = macroFormat;

            int formatBegin = fieldName.IndexOf('(');

            // Each pass takes the first ( and the first ), so "last(lower)(title)" yields lower
            // then title and the name "last". A ( at position 0 is not parsed. If the first )
            // comes before the (, parsing stops and the rest stays in the name.
            while (formatBegin > 0)
            {
                int formatEnd = fieldName.IndexOf(')');
                if (formatEnd <= formatBegin)
                {
                    break;
                }

                formatCodes.Add(fieldName.Substring(formatBegin + 1, formatEnd - formatBegin - 1));

                fieldName = fieldName.Remove(formatBegin, formatEnd - formatBegin + 1);
                formatBegin = fieldName.IndexOf('(');
            }

            int lengthStart = fieldName.IndexOf('[');

            // A [ at position 0 is not parsed. A value Int32.Parse rejects, such as "[abc]", keeps
            // the no-length marker, but the bracket text is still removed.
            if (lengthStart > 0)
            {
                int lengthEnd = fieldName.IndexOf(']');

                if (lengthEnd > lengthStart)
                {
                    string lengthFormat = fieldName.Substring(lengthStart + 1, lengthEnd - lengthStart - 1);
                    try
                    {
                        lengthComponent = Int32.Parse(lengthFormat);
                    }
                    catch (Exception)
                    {
                    }

                    fieldName = fieldName.Remove(lengthStart, lengthEnd - lengthStart + 1);
                }
            }

            // The two built-in names skip lookup, formats and trimming; randomchar gets the parsed
            // length, or the marker when none was given.
            if ("randomchar".Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
            {
                return macroManager.generateRamdomString(lengthComponent);
            }
            else if ("CurrentDate".Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
            {
                return MacroManager.generateCurrentDateString();
            }

            MacroDefinition macroDef = macroManager.getMacroByName(fieldName);

            // Refreshing from the field first makes the token use the value now on screen, which
            // may expand other macros in turn.
            if (macroDef != null)
            {
                computeMacroValues(macroDef, allInputFields);
            }

            string fieldValue = "";

            if (macroManager.hasMacroSource(fieldName))
            {
                fieldValue = macroManager.getMacroSourceValue(fieldName);
            }

            // Empty or whitespace values return before formats and length apply.
            if (String.IsNullOrWhiteSpace(fieldValue))
            {
                return fieldValue;
            }

            // Codes apply in the order written; unknown codes are ignored.
            foreach (string f in formatCodes)
            {
                string ff = f.ToLower();
                switch(ff)
                {
                    case "lower":
                        {
                            fieldValue = fieldValue.ToLower();
                        }
                        break;
                    case "upper":
                        {
                            fieldValue = fieldValue.ToUpper();
                        }
                        break;
                    case "nospace":
                        {
                            fieldValue = Util.removeSpaces(fieldValue);
                        }
                        break;
                    case "replace":
                        {
                            fieldValue = macroManager.doMacroReplaceFunction(fieldValue);
                        }
                        break;
                    case "title":
                        {
                            // ToTitleCase follows the current thread's culture and leaves
                            // all-capital words unchanged, so (upper)(title) stays in capitals.
                            var cultureInfo = Thread.CurrentThread.CurrentCulture;
                            var textInfo = cultureInfo.TextInfo;
                            fieldValue = textInfo.ToTitleCase(fieldValue);
                        }
                        break;

                }
            }
            

            if (lengthComponent == -99999)
            {
                return fieldValue;
            }

            // A length whose size reaches the value's length returns it whole. Positive keeps
            // leading characters and negative trailing: for "johnson", [3] gives "joh" and [-3]
            // gives "son". [0] falls through to a zero-length substring and gives "".
            if (Math.Abs(lengthComponent) >= fieldValue.Length)
                return fieldValue;

            if (lengthComponent > 0)
                return fieldValue.Substring(0, lengthComponent);

            return fieldValue.Substring(fieldValue.Length + lengthComponent, -1 * lengthComponent);
        }
    }
}
