/*
 * Turns macro references written as %name% inside UI text into values, and stores each macro's
 * current value through the shared MacroManager. computeMacroValues reads one macro's bound
 * control (text box, password box or combo box). When that text holds % markers, it passes the
 * text to computeMacro, which scans it and hands each marked name to replaceMacro. replaceMacro
 * strips optional (function) and [length] suffixes, recomputes a known macro from its own control
 * through computeMacroValues, then reads the stored value and applies the functions and the
 * length. The macrosInProgress set is state shared across that recursion and keeps a macro from
 * being recomputed while it is already being expanded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public class MacroProcessor
    {
        /// <summary>
        /// Created lazily by getInstance; because macrosInProgress lives on this one object, all
        /// callers share a single in-progress set.
        /// </summary>
        private static MacroProcessor s_instance = null;

        /// <summary>
        /// Values are written under the lowercased macro name, which matches the lowercased names
        /// replaceMacro looks up.
        /// </summary>
        MacroManager macroManager = MacroManager.getInstance();

        // Macros whose values are being recomputed by replaceMacro in the current expansion.
        private readonly HashSet<string> macrosInProgress = new HashSet<string>();

        public static MacroProcessor getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new MacroProcessor();
            }

            return s_instance;
        }

        /// <summary>
        /// Refreshes md's stored value from the control registered under md.UIFieldName and writes
        /// the result to macroManager instead of returning it; controls of other types are ignored.
        /// Only the text box branch catches and logs exceptions.
        /// </summary>
        public void computeMacroValues(MacroDefinition md, IDictionary<string, FrameworkElement> allInputFields)
        {
            //ignore any macro not referenced in the UI.
            if (!allInputFields.ContainsKey(md.UIFieldName))
            {
                // A macro with no bound control keeps whatever value it already has.
                return;
            }

            var uiElement = allInputFields[md.UIFieldName];

            if (uiElement is TextBox)
            {
                try
                {
                    var textField = (TextBox)uiElement;

                    LoggerMacro.getLogger().Debug("Processing Macro field: " + textField.Name);

                    //don't compute the value if this is just text field (i.e. no format and filter string)
                    if (string.IsNullOrWhiteSpace(md.DefaultFormatString)
                        && string.IsNullOrWhiteSpace(md.FormatString))
                    {
                        LoggerMacro.getLogger().Debug("Updating Macro source: " + md.Name 
                            + ". New value: " + textField.Text.Trim());

                        // With both format strings blank, the trimmed text is stored as is, even
                        // when empty, so clearing the box clears the macro. Only their blankness
                        // is checked here, never their contents.
                        macroManager.setMacroSourceValue(md.Name.ToLower(), textField.Text.Trim());

                        return;
                    }

                    // With a format string present, a blank box leaves the earlier value in place
                    // instead of overwriting it.
                    if (string.IsNullOrWhiteSpace(textField.Text))
                    {
                        return;
                    }

                    // Text containing % is expanded, which may recurse into other macros; e.g. a
                    // box holding "%first%.%last%" stores the two expanded values joined by a dot.
                    if (textField.Text.Contains("%"))
                    {
                        string mexp = textField.Text.Trim();
                        LoggerMacro.getLogger().Debug("Processing Macro expression: " + mexp);

                        string newValue = computeMacro(mexp, allInputFields);

                        macroManager.setMacroSourceValue(md.Name.ToLower(), newValue);
                    }
                    else
                    {
                        macroManager.setMacroSourceValue(md.Name.ToLower(), textField.Text.Trim());
                    }
                }
                catch (Exception exp)
                {
                    // The store happens only after the value is computed, so a failure leaves the
                    // macro's earlier value untouched.
                    LoggerSimple.LogError("Macro", "Failed to compute Macro value for " + md.Name, exp);
                }
            }
            else if (uiElement is PasswordBox)
            {
                // Passwords are stored untrimmed, unlike text box values.
                macroManager.setMacroSourceValue(md.Name.ToLower(), ((PasswordBox)uiElement).Password);
            }
            else if (uiElement is ComboBox)
            {
                var cbox = (ComboBox)uiElement;

                // With no selection nothing is stored and the previous value stays; otherwise the
                // item's ToString text is used.
                if (cbox.SelectedItem != null)
                {
                    macroManager.setMacroSourceValue(md.Name.ToLower(), cbox.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Copies macroExpression with each %name% span replaced by replaceMacro's value for the
        /// lowercased name; e.g. "id-%abc(upper)[2]%" becomes "id-" followed by at most two
        /// upper-cased characters of abc's value. Any exception is logged and the original
        /// expression is returned unchanged.
        /// </summary>
        public string computeMacro(string macroExpression, IDictionary<string, FrameworkElement> allInputFields)
        {
            try
            {
                if (macroExpression.Contains("%"))
                {
                    LoggerMacro.getLogger().Debug("Processing Macro expression: " + macroExpression);

                    var sb = new System.Text.StringBuilder();

                    for (int i = 0; i < macroExpression.Length; i++)
                    {
                        if (macroExpression[i] == '%')
                        {
                            var mfsb = new StringBuilder();
                            // Steps past the opening % and gathers the name up to the closing one;
                            // after the break, the outer loop's increment moves past the closing
                            // %.
                            i++;

                            while (i < macroExpression.Length)
                            {
                                if (macroExpression[i] == '%')
                                {
                                    // Lowercasing here means the macro name and any (function)
                                    // text are all matched in lower case.
                                    sb.Append(replaceMacro(mfsb.ToString().ToLower(), allInputFields));
                                    break;
                                }
                                else
                                {
                                    mfsb.Append(macroExpression[i]);
                                }

                                i++;
                            }
                        }
                        else
                        {
                            sb.Append(macroExpression[i]);
                        }
                    }

                    return sb.ToString();
                }
                else
                {
                    return macroExpression;
                }

            }
            catch (Exception exp)
            {
                LoggerSimple.LogError("Macro", "Failed to expand Macro expression: " + macroExpression, exp);
            }

            return macroExpression;
        }

        /// <summary>
        /// Resolves one marked name such as abc(lower)(nospace)[-3]. It removes each (function)
        /// group in order of appearance, then one [length] group, gets the macro's value, applies
        /// the functions left to right and truncates last. The names randomchar and currentdate are
        /// answered directly, never from the manager.
        /// </summary>
        private string replaceMacro(string macroFormat, IDictionary<string, FrameworkElement> allInputFields)
        {
            LoggerMacro.getLogger().Debug("Expand Macro value: " + macroFormat);

            // -99999 marks that no usable [length] was found; it stays when the bracket is absent
            // or its text does not parse.
            int substringLength = -99999;
            IList<string> functionsToApply = new List<string>();
            string macroName = macroFormat;

            int filterIndexStart = macroName.IndexOf('(');

            // The loop needs a name before the first ( and stops when the first ) does not come
            // after it. Each pass removes the group between the first ( and the first ),
            // parentheses included; e.g. abc(upper)[2] gives functionsToApply [upper] and
            // macroName abc[2].
            while (filterIndexStart > 0)
            {
                int filterIndexEnd = macroName.IndexOf(')');
                if (filterIndexEnd <= filterIndexStart)
                {
                    break;
                }
                else
                {
                    functionsToApply.Add(macroName.Substring(filterIndexStart + 1, filterIndexEnd - filterIndexStart - 1));
                    macroName = macroName.Remove(filterIndexStart, filterIndexEnd - filterIndexStart + 1);
                    filterIndexStart = macroName.IndexOf('(');
                }
            }

            int substringIndexStart = macroName.IndexOf('[');
            // Only the first [ ] pair is used; a [ at position 0, or a ] before the [, leaves the
            // name unchanged.
            if (substringIndexStart > 0)
            {
                int substringIndexEnd = macroName.IndexOf(']');

                if (substringIndexEnd > substringIndexStart)
                {
                    string substringFormat = macroName.Substring(substringIndexStart + 1, substringIndexEnd - substringIndexStart - 1);
                    try
                    {
                        // Non-numeric or out-of-range text such as [x] keeps the sentinel, so the
                        // value comes back at full length, yet the bracket is still removed from
                        // the name.
                        substringLength = Int32.Parse(substringFormat);
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                    macroName = macroName.Remove(substringIndexStart, substringIndexEnd - substringIndexStart + 1);
                }
            }


            if ("randomchar".Equals(macroName, StringComparison.InvariantCultureIgnoreCase))
            {
                // The bracket number is passed on as given, including the sentinel when no bracket
                // was written.
                return macroManager.generateRamdomString(substringLength);
            }

            if ("CurrentDate".Equals(macroName, StringComparison.InvariantCultureIgnoreCase))
            {
                return MacroManager.generateCurrentDateString();
            }
            
            var macro = macroManager.getMacroByName(macroName);
            // The referenced macro is first recomputed from its own control so its value is
            // current. Suppose a's box holds %b% and b's holds %a%: expanding a marks b,
            // recomputing b marks a, and the inner reference to b finds b in progress and uses b's
            // stored value instead of recursing forever.
            if (macro != null && !macrosInProgress.Contains(macroName))
            {
                macrosInProgress.Add(macroName);
                try
                {
                    computeMacroValues(macro, allInputFields);
                }
                finally
                {
                    // Removed in finally, so a failing recomputation cannot leave the name marked
                    // and block later expansions.
                    macrosInProgress.Remove(macroName);
                }
            }

            // A name with no stored source resolves to an empty string, and blank values return
            // before functions or length apply.
            string initialValue = "";

            if (macroManager.hasMacroSource(macroName))
            {
                initialValue = macroManager.getMacroSourceValue(macroName);
            }

            if (string.IsNullOrWhiteSpace(initialValue))
            {
                return initialValue;
            }

            foreach (var functionString in functionsToApply)
            {
                // Functions run in the order written; names not listed fall through the switch and
                // are ignored.
                switch (functionString.ToLower())
                {
                    case "lower":
                        initialValue = initialValue.ToLower();
                        break;

                    case "upper":
                        initialValue = initialValue.ToUpper();
                        break;

                    case "nospace":
                        initialValue = Util.removeSpaces(initialValue);
                        break;

                    case "replace":
                        initialValue = macroManager.doMacroReplaceFunction(initialValue);
                        break;

                    case "title":
                        // Title casing follows the current thread's culture, so results depend on
                        // the machine's culture setting.
                        initialValue = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(initialValue);
                        break;
                }
            }

            if (substringLength == -99999)
            {
                return initialValue;
            }
            
            // A length whose size reaches the value's length returns the whole value, e.g. [5] or
            // [-5] on abcde.
            if (Math.Abs(substringLength) >= initialValue.Length)
            {
                return initialValue;
            }

            if (substringLength > 0)
            {
                // A positive length keeps the leading characters: [3] on abcdef gives abc.
                return initialValue.Substring(0, substringLength);
            }

            // A negative length keeps the trailing characters: [-2] on abcdef starts at 6 - 2 = 4
            // and gives ef. [0] also lands here and yields an empty string.
            return initialValue.Substring(initialValue.Length + substringLength, -1 * substringLength);
        }
    }
}
