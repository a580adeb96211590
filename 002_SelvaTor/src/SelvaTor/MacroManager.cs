/*
 * Holds process-wide macro state and expands macro expressions such as %lastname(lower)[5]% into
 * text. initMacroDefinitions loads definitions from JSON and indexes them by lower-cased name and
 * by lower-cased UI field name. Callers then store source values, set TemplateToUse and call
 * computeMacro. computeMacro splits the expression into %token% pairs and passes each one to
 * replaceMacro, which strips the (transform) and [count] modifiers and looks up the value: first
 * among the source values, then by AD alias, and finally by expanding the macro's own template
 * item recursively, caching what it finds. Cached values stay until clearMacroSourceValues is
 * called.
 */
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace SelvaTor {
	public class MacroManager {
		public const string MacroUserSamAccountName = "textBoxTemplate1UserAccountFormat";
		public const string MacroUserDisplayName = "textBoxTemplate1DisplayNameFormat";
		public const string MacroUserCN = "textBoxTemplate1UserCNformat";
		public const string MacroUserUPN = "textBoxTemplate1UserUPNformat";
		public const string MacroUserProxy = "textBoxTemplate1UserProxyformat";
		public const string MacroUserHomeFolder = "textBoxTemplate1HomeFolderPath";

		/// <summary>
		/// Ordered replace rules used by the replace transform. Nothing in this class adds to the
		/// list, so callers fill it through the reference returned by getCustomMacroMapping.
		/// </summary>
		private IList<CustomMacroMap> customMacroMap = new List<CustomMacroMap>();
		/// <summary>
		/// Every writer in this class lower-cases the key, and every lookup lower-cases too. Code
		/// outside the class that writes here directly must therefore use lower-case keys, or its
		/// entries won't be found.
		/// </summary>
		internal IDictionary<string, string> macroSourceValues = new SortedList<string, string>();
		private IDictionary<string, MacroDefinition> macroFieldNameMap = new SortedList<string, MacroDefinition>();
		private IDictionary<string, MacroDefinition> macroNameMap = new SortedList<string, MacroDefinition>();
		/// <summary>
		/// Lower-cased names of the macros whose template expression replaceMacro is expanding
		/// right now; it serves as a recursion guard.
		/// </summary>
		private readonly HashSet<string> macrosInExpansion = new HashSet<string>();

		private static MacroManager s_instance;
		/// <summary>
		/// When this is null, replaceMacro has no fallback, and a blank source value stays blank.
		/// </summary>
		public Template TemplateToUse { get; set; }

		public static MacroManager getInstance() {
			if (s_instance == null) {
				s_instance = new MacroManager();
			}
			return s_instance;
		}

		private MacroManager() {
		}

		//Init MacroDefinition
		public void initMacroDefinitions(string macroJSon) {
			//deserialize macro list
			macroFieldNameMap = JsonConvert.DeserializeObject<IDictionary<String, MacroDefinition>>(macroJSon);
			// Rekeys the deserialized definitions by lower-cased Name; on a duplicate name the
			// later entry wins. A null Name or UIFieldName throws NullReferenceException.
			// macroNameMap is never cleared, so a second call keeps the older definitions whose
			// names it does not reuse.
			foreach (var macD in macroFieldNameMap.Values) {
				macroNameMap[macD.Name.ToLower()] = macD;
			}
			// Drops the JSON's own keys and reuses the same dictionary as the field-name index,
			// rebuilt from the full name map.
			macroFieldNameMap.Clear();
			foreach (var macDef in macroNameMap.Values) {
				macroFieldNameMap[macDef.UIFieldName.ToLower()] = macDef;
			}
		}

		public void setMacroSourceValue(string key, string value) {
			macroSourceValues[key.ToLower()] = value;
		}

		public bool hasMacroSource(string key) {
			return macroSourceValues.ContainsKey(key.ToLower());
		}

		public IList<CustomMacroMap> getCustomMacroMapping() {
			return this.customMacroMap;
		}

		///<summary>
		/// expand mapping functions.
		///</summary>
		///<param name="org">Original string before mapping</param>
		///<returns><c>string after mapping</c></returns>
		public string doMacroReplaceFunction(string org) {
			// Rules run in list order, each on the output of the one before. A MapFrom of \s
			// stands for a single space, so MapFrom \s with MapTo '.' turns Ann Lee into Ann.Lee.
			// An empty MapFrom makes string.Replace throw ArgumentException.
			string ret = org;
			foreach (CustomMacroMap cs in customMacroMap) {
				string mapFrom = cs.MapFrom;
				if (mapFrom == "\\s") {
					mapFrom = " ";
				}

				ret = ret.Replace(mapFrom, cs.MapTo);
			}
			return ret;
		}

		///<summary>
		///MacroDefinition
		///</summary>
		public MacroDefinition getMacroByName(string name) {
			// Matches the name case-insensitively, because the keys were stored lower-cased.
			if (name == null || !this.macroNameMap.ContainsKey(name.ToLower())) {
				return null;
			}
			return this.macroNameMap[name.ToLower()];
		}

		public ICollection<MacroDefinition> getAllDefinedMacros() {
			// Returns the map's live value collection, which reflects any later
			// initMacroDefinitions call.
			return (this.macroNameMap.Values);
		}

		public MacroDefinition getMacroDefinitionByFieldName(string fieldName) {
			if (fieldName == null) {
				return null;
			}
			if (macroFieldNameMap.ContainsKey(fieldName.ToLower())) {
				return macroFieldNameMap[fieldName.ToLower()];
			}
			return null;
		}

		public bool isValidMAcroExpression(string nameFormat) {
			int count = 0;
			for (int i = 0; i < nameFormat.Length; i++) {
				if (nameFormat[i] == '%') {
					++count;
				}
			}
			// Only the number of % signs is checked. %a%b% has three signs and fails; an even
			// count passes whatever the text between the signs.
			return count >= 2 && count % 2 == 0;
		}

		public static string generateCurrentDateString() {
			// Uses the local date as year_month_day, with month and day padded to two digits.
			return DateTime.Today.ToString("yyyy_MM_dd");
		}

		/// <summary>
		/// Shared by every caller. GetBytes runs under a lock on this instance.
		/// </summary>
		private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

		/// <summary>
		/// Each character is drawn independently from the 36 upper-case letters and digits. A
		/// length of 0 gives an empty string.
		/// </summary>
		public string generateRamdomString(int length) {
			return new String(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
										.Select(s => s[nextRandomIndex(s.Length)]).ToArray());
		}

		private static int nextRandomIndex(int max) {
			byte[] buffer = new byte[4];
			lock (random) {
				random.GetBytes(buffer);
			}
			// Reads four random bytes as an unsigned value and reduces it to the range 0 to max-1.
			return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
		}

		///<summary>
		///	replace the Macro value.
		///	macroFormat may contain something like this:
		///	    %Macro_UserAttribute(lower)[-4]
		///</summary>
		///<para>macroFormat token</para>
		private string replaceMacro(string macroFormat) {
			LoggerMacro.getLogger().Debug("Expand Macro value: " + macroFormat);
			LoggerSimple.LogInfo("DIAG: Expanding Macro value: " + macroFormat);

			//handle (form-macro)
			int substrCount = -99999;
			IList<string> transformFunctions = new List<string>();

			string macroToken = macroFormat;
			int formMacroPos = macroToken.IndexOf('(');
			// Collects every (...) group in order and removes it from the token. The loop stops on
			// a '(' at position 0 or on a ')' that comes before the '('. Example:
			// lastname(lower)(nospace)[3] leaves the transforms lower and nospace and the token
			// lastname[3].
			while (formMacroPos > 0) {
				int posEnd = macroToken.IndexOf(')');
				if (posEnd <= formMacroPos) {
					break;
				}
				transformFunctions.Add(macroToken.Substring(formMacroPos + 1, posEnd - formMacroPos - 1));
				macroToken = macroToken.Remove(formMacroPos, posEnd - formMacroPos + 1);
				formMacroPos = macroToken.IndexOf('(');
			}

			// Check if this is a date macro
			if("CurrentDate".Equals(macroToken, StringComparison.InvariantCultureIgnoreCase)) {
				// Only a bare CurrentDate token matches, and its transforms are ignored. The
				// [count] suffix is still on the token at this point, so CurrentDate[4] does not
				// match.
				return generateCurrentDateString();
			}

			//handle [form-macro]
			int macroLengthPos = macroToken.IndexOf('[');
			if (macroLengthPos > 0) {
				int posEnd = macroToken.IndexOf(']');
				if (posEnd > macroLengthPos) {
					string countStr = macroToken.Substring(macroLengthPos + 1, posEnd - macroLengthPos - 1);
					try {
						// A count that isn't an integer keeps the sentinel, so the value is not
						// cut, but the [..] text is still removed.
						substrCount = int.Parse(countStr);
					} catch (Exception) {
					}
					macroToken = macroToken.Remove(macroLengthPos, posEnd - macroLengthPos + 1);
				}
			}

			//replace values from user input
			string result = "";

			LoggerSimple.LogInfo("DIAG: Macro token: " + macroToken);

			// Looks up the token itself first. If it is absent, it uses the lower-cased name of
			// the property that AdUserPropertyHelper.getMappedAlias returns. A failure there is
			// logged and leaves result empty.
			if (!macroSourceValues.ContainsKey(macroToken.ToLower())) {
				//replace values from AD attr
				try {
					LoggerSimple.LogInfo("DIAG: Trying to get  Macro alias for: " + macroFormat);
					AdUserProperty adUserP = AdUserPropertyHelper.getMappedAlias(macroToken);
					if (adUserP != AdUserProperty.NOT_VALID && macroSourceValues.ContainsKey(adUserP.ToString().ToLower())) {
						result = macroSourceValues[adUserP.ToString().ToLower()];
					}
				} catch (Exception) {
					LoggerSimple.LogError("Trying to go to next AD attr macro item but it is not a valid AD attribute: " + macroToken);
				};
			} else {
				LoggerSimple.LogInfo("DIAG: Found macro token: " + macroToken);
				try {
					result = macroSourceValues[macroToken.ToLower()];
				} catch (Exception) {
					LoggerSimple.LogInfo("DIAG: Dumping values. Found invalid macro token: " + macroToken);
					foreach (var key in macroSourceValues.Keys) {
						LoggerSimple.LogInfo("DIAG: " + key + " == " + macroSourceValues[key]);
						
					}
				}
			}

			//handle the transform
			if (string.IsNullOrWhiteSpace(result) && TemplateToUse != null) {
				// Runs only when nothing was found. The macro's TemplateItemName selects another
				// expression from TemplateToUse, which is computed recursively and cached as a
				// source value so that later references reuse it.
				MacroDefinition macDef = this.getMacroByName(macroToken);
				if (macDef != null) {
					string macroFormat2 = this.TemplateToUse.getTemplateItemValueAsString(macDef.TemplateItemName);
					// A macro already being expanded is not expanded again, so definitions that
					// refer to each other stay empty.
					if (!string.IsNullOrWhiteSpace(macroFormat2) && macrosInExpansion.Add(macroToken.ToLower())) {
						try {
							result = this.computeMacro(macroFormat2);
						} finally {
							// Runs even when the nested expansion throws, so no name stays blocked
							// afterwards.
							macrosInExpansion.Remove(macroToken.ToLower());
						}
						if (!string.IsNullOrWhiteSpace(result)) {
							addMacroSourceValue(macroToken, result);
						}
					}
				}
			}

			// Transforms apply only to a non-blank result, in the order they were written.
			if (!string.IsNullOrWhiteSpace(result)) {
				foreach (string transformFunction in transformFunctions) {
					string tempTransf = transformFunction.ToLower();

					switch (tempTransf) {
						case "lower":
							result = result.ToLower();
							break;
						case "upper":
							result = result.ToUpper();
							break;
						case "nospace":
							result = Util.removeSpaces(result);
							break;
						case "replace":
							result = doMacroReplaceFunction(result);
							break;
						case "title":
							CultureInfo cultureNfo = Thread.CurrentThread.CurrentCulture;
							TextInfo tinfo = cultureNfo.TextInfo;
							result = tinfo.ToTitleCase(result);
							break;
					}

					// charat[n] keeps the single character at 1-based position n, so
					// lastname(charat[1]) on Smith gives S. A non-number makes Int32.Parse throw
					// FormatException, and a position outside the value throws
					// ArgumentOutOfRangeException.
					if(tempTransf.StartsWith("charat")) {
						int cto = tempTransf.IndexOf("[");
						int cteo = tempTransf.IndexOf("]");
						if(cteo > cto) {
							string charat = tempTransf.Substring(cto + 1, cteo - cto - 1);
							if(!string.IsNullOrEmpty(charat)) {
								int ctpos = Int32.Parse(charat);
								result = result.Substring(ctpos-1, 1);
							}
						}
					}
				}
			}

			// Cuts the same way as the count suffix in MacroExpander: [3] on Smith gives Smi, [-2]
			// gives th, and a count at least as long as the value returns it whole.
			if (substrCount == -99999) {
				return result;
			}
			if (Math.Abs(substrCount) >= result.Length) {
				return result;
			}
			if (substrCount > 0) {
				return result.Substring(0, substrCount);
			} else {
				return result.Substring(result.Length + substrCount, -1 * substrCount);
			}
		}

		/// <summary>
		/// The pair is logged before the blank-key check. The key is lower-cased so that every
		/// lookup form finds it.
		/// </summary>
		public void addMacroSourceValue(string k, string v) {
			LoggerMacro.getLogger().Debug("Macro source:" + k + "=" + v);
			if (string.IsNullOrWhiteSpace(k)) {
				return;
			}
			macroSourceValues[k.ToLower()] = v;
		}

		/// <summary>
		/// Stores the value in the same way as addMacroSourceValue, without the debug log.
		/// </summary>
		public void updateMacroValue(string k, string v) {
			if (string.IsNullOrWhiteSpace(k)) {
				return;
			}
			macroSourceValues[k.ToLower()] = v;
		}

		/// <summary>
		/// Returns null for a missing key. A null p throws NullReferenceException.
		/// </summary>
		public string getMacroSourceValue(string p) {
			if (macroSourceValues.ContainsKey(p.ToLower())) {
				return macroSourceValues[p.ToLower()];
			} else {
				return null;
			}
		}

		public void clearMacroSourceValues() {
			this.macroSourceValues.Clear();
		}

		public string getMappedAdFormat(AdUserProperty kk) {
			// Compares the property's name with each definition's Name, ignoring case. It returns
			// the template item key, not the expression itself.
			foreach (MacroDefinition mc in this.macroNameMap.Values) {
				if (mc.Name.Equals(kk.ToString(), StringComparison.CurrentCultureIgnoreCase)) {
					return mc.TemplateItemName;
				}
			}
			return null;
		}

		/// <summary>
		/// The template passed here resolves only the first expression; nested fallbacks inside
		/// replaceMacro still read TemplateToUse.
		/// </summary>
		public string computeMacro(AdUserProperty kk, Template template) {
			string mcFormat = this.getMappedAdFormat(kk);
			if (string.IsNullOrWhiteSpace(mcFormat)) {
				return null;
			}
			string f = template.getTemplateItemValueAsString(mcFormat);
			return computeMacro(f);
		}

		/// <summary>
		/// Null, blank and %-free input comes back untouched. An odd % count is logged and the
		/// input is returned unchanged. The expanded text is trimmed. With source values firstname
		/// Ann and lastname Lee, %firstname(lower)%.%lastname(lower)% gives ann.lee.
		/// </summary>
		public string computeMacro(string macroExpression) {
			//no need to do macro operation
			if (macroExpression == null || string.IsNullOrWhiteSpace(macroExpression)) {
				return macroExpression;
			}
			//no need to do macro operation
			if (!macroExpression.Contains("%")) {
				return macroExpression;
			}

			if (!this.isValidMAcroExpression(macroExpression)) {
				LoggerSimple.LogError("Trying to expand invalid macro expression: " + macroExpression);
				return macroExpression;
			}
			StringBuilder sbFormat = new StringBuilder();

			for (var i = 0; i < macroExpression.Length; ++i) {
				//start of macro
				if (macroExpression[i] == '%') {
					StringBuilder macbuff = new StringBuilder();
					++i;
					for (; i < macroExpression.Length; ++i) {
						//end of macro
						if (macroExpression[i] == '%') {
							sbFormat.Append(replaceMacro(macbuff.ToString()));
							break;
						}
						macbuff.Append(macroExpression[i]);
					}
				} else {
					sbFormat.Append(macroExpression[i]);
				}
			}
			return sbFormat.ToString().Trim();
		}

		/// <summary>
		/// Unlike hasMacroSource, this treats a key that holds a blank value as missing.
		/// </summary>
		public bool hasSourceValueFor(String p) {
			if (!this.macroSourceValues.ContainsKey(p.ToLower())) {
				return false;
			}
			return !string.IsNullOrWhiteSpace(macroSourceValues[p.ToLower()]);
		}
	}
}
