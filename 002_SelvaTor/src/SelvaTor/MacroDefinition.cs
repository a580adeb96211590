/*
 * Describes one macro: its name, the UI field and template item it is tied to, its format strings
 * and its help text. Instances sort by Name.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelvaTor {
	public class MacroDefinition : IComparable {

		public string UIFieldName { get; set; }
		public string UIFieldForValueName { get; set; }
		public string TemplateItemName { get; set; }
		public string Name { get; set; }
		public string FormatString { get; set; }
		public string DefaultFormatString { get; set; }
		public string DisplayFormat { get; set; }
		public string Description { get; set; }
		public IDictionary<string, string> FormatCandidateMap { get; set; }

		public MacroDefinition() {
			this.FormatCandidateMap = new SortedList<string, string>();
			this.DisplayFormat = "{0}";
		}

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException when obj is not a MacroDefinition. A null obj,
            // or a null Name on this instance, throws NullReferenceException.
            return this.Name.CompareTo(((MacroDefinition)obj).Name);
        }
        public override string ToString() {
			return "%" + this.Name + "%---Value of UI Field: " + this.Description;
		}

	}
}
