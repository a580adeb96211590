/*
 * Expands %token% placeholders in a format string from a fixed dictionary of values. Each token
 * can carry a (lower), (upper) or (title) transform and an [n] length cut. expandFormatMacro scans
 * the text and passes each token found between a pair of % signs to replaceMacro. replaceMacro
 * strips the modifiers, looks up the bare name, applies the transform and then cuts the result to
 * length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace SelvaTor {
	public class MacroExpander {
		/// <summary>
		/// The constructor with an argument replaces this map and keeps the caller's dictionary by
		/// reference, so addMacroValue writes into that dictionary. The parameterless constructor
		/// keeps this empty map.
		/// </summary>
		private IDictionary<string, string> macValues = new SortedList<string, string>();

		public MacroExpander(IDictionary<string, string> macValues) {
			this.macValues = macValues;
		}

		public MacroExpander() {
		}

		/// <summary>
		/// Only the keys firstname and lastname exist, and they match with their exact case. With
		/// John and Smith, %firstname%.%lastname% gives John.Smith, while %FirstName% stays the
		/// literal text FirstName.
		/// </summary>
		public static string expadnNameMacro(string nameFormat, string firstname, string lastname) {
			IDictionary<string, string> valuePack = new SortedList<string, string>();
			valuePack["firstname"] = firstname;
			valuePack["lastname"] = lastname;
			MacroExpander expander = new MacroExpander(valuePack);
			return expander.expandFormatMacro(nameFormat);
		}

		public string expandFormatMacro(string nameFormat) {
			IDictionary<string, string> map = new SortedList<string, string>();
			foreach (string k in map.Keys) {
				map[k.ToLower().Trim()] = map[k];
			}

			StringBuilder sbFormat = new StringBuilder();
			// A % with no closing % drops the rest of the text, so abc%def gives abc. A pair %%
			// gives nothing, because an empty token is not a key.
			for (var i = 0; i < nameFormat.Length; ++i) {
				if (nameFormat[i] == '%') {
					StringBuilder macbuff = new StringBuilder();
					++i;
					for (; i < nameFormat.Length; ++i) {
						if (nameFormat[i] == '%') {
							sbFormat.Append(replaceMacro(macbuff.ToString()));
							break;
						}
						macbuff.Append(nameFormat[i]);
					}
				} else
					sbFormat.Append(nameFormat[i]);
			}
			return sbFormat.ToString();
		}

		/// <summary>
		/// Returns the raw tokens with their modifiers, so %lastname(upper)[3]% yields
		/// lastname(upper)[3]. An unclosed % adds nothing.
		/// </summary>
		public static string[] extractAttributeNames(string nameFormat) {
			IList<string> attrFields = new List<string>();
			for (var i = 0; i < nameFormat.Length; ++i) {
				if (nameFormat[i] == '%') {
					StringBuilder macbuff = new StringBuilder();
					++i;
					for (; i < nameFormat.Length; ++i) {
						if (nameFormat[i] == '%') {
							attrFields.Add(macbuff.ToString());
							break;
						}
						macbuff.Append(nameFormat[i]);
					}
				}
			}
			return attrFields.ToArray();
		}
		///<summary>
		///	replace the Macro value.
		///	expression:
		///	    {%MacroName%[number:count]}
		///</summary>
		///<para>macroToken token</para>
		private string replaceMacro(string macroToken) {
			//handle (form-macro)
			int substrCount = -99999;
			string transformFunction = null;
			int macPropertyPos = macroToken.IndexOf('(');
			// A '(' at position 0 is not read as a transform, and only the first (...) group is
			// removed.
			if (macPropertyPos > 0) {
				int posEnd = macroToken.IndexOf(')');
				if (posEnd > macPropertyPos) {
					transformFunction = macroToken.Substring(macPropertyPos + 1,
															 posEnd - macPropertyPos - 1);
					macroToken = macroToken.Remove(macPropertyPos, posEnd - macPropertyPos + 1);
				}
			}
			//handle [form-macro]
			int macroLengthPos = macroToken.IndexOf('[');
			if (macroLengthPos > 0) {
				int posEnd = macroToken.IndexOf(']');
				if (posEnd > macroLengthPos) {
					string countStr = macroToken.Substring(macroLengthPos + 1,
														   posEnd - macroLengthPos - 1);
					try {
						// A count that isn't an integer leaves the sentinel in place, so the value
						// is not cut, but the [..] text is still removed from the token.
						substrCount = int.Parse(countStr);
					} catch (Exception) {
					}
					macroToken = macroToken.Remove(macroLengthPos, posEnd - macroLengthPos + 1);
				}
			}
			// An unknown name comes back as plain text, without its modifiers.
			if (!this.macValues.Keys.Contains(macroToken)) {
				return macroToken;
			}
			string result = macValues[macroToken];
			//handle the transform
			if (!string.IsNullOrWhiteSpace(transformFunction)) {
				transformFunction = transformFunction.ToLower();
				// An unrecognised transform name leaves the value unchanged. The transform always
				// runs before the length cut.
				switch (transformFunction) {
					case "lower":
						result = result.ToLower();
						break;
					case "upper":
						result = result.ToUpper();
						break;
					case "title":
						CultureInfo cultureNfo = Thread.CurrentThread.CurrentCulture;
						TextInfo tinfo = cultureNfo.TextInfo;
						result = tinfo.ToTitleCase(result);
						break;
				}
			}

			// Worked example with Smith: [3] keeps Smi and [-2] keeps th. [9] or [-9] keep all of
			// Smith. [0] gives an empty string, because it falls into the negative branch with a
			// length of zero.
			if (substrCount == -99999)
				return result;
			if (Math.Abs(substrCount) >= result.Length) {
				return result;
			}
			if (substrCount > 0) {
				return result.Substring(0, substrCount);
			} else {
				return result.Substring(result.Length + substrCount, -1 * substrCount);
			}
		}

		private bool IsDigitsOnly(string str) {
			string source = str;
			foreach (char c in source) {
				if (c < '0' || c > '9')
					if (c != '-' && c != '+') {
						return false;
					}
			}
			return true;
		}

		/// <summary>
		/// Overwrites any value already stored under the same key.
		/// </summary>
		internal void addMacroValue(string k, string v) {
			this.macValues[k] = v;
		}
	}
}
