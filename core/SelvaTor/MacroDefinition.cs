using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace SelvaTor
{
    public class MacroDefinition : IComparable
    {
        //  
        //  If {0} has an value then, set the value in the {1} UI field; otherwise, set the default value in the {1} UI field.
        //
        public string UIFieldName { get; set; }

        //  
        //  If specified then read the value from the `UIFieldForValueName` UI field; otherwise
        //  read from the `Source` UI Field.
        //  
        public string UIFieldForValueName { get; set; }

        public string TemplateItemName { get; set; }
        public string Name { get; set; }
        public string FormatString { get; set; }
        public string DefaultFormatString { get; set; }
        public string DisplayFormat { get; set; }

        public string Description { get; set; }

        public IDictionary<String, String> FormatCandidateMap { get; set; }

        public MacroDefinition()
        {
            // SortedList keeps the candidates ordered by key and throws on a duplicate key passed
            // to Add.
            FormatCandidateMap = new SortedList<String, String>();
            // By default the value is shown unchanged.
            DisplayFormat = "{0}";
        }

        public override String ToString()
        {
            return "%" + this.Name + "%---Value of UI Field: " + this.Description;
        }


        /// <summary>
        /// This is a culture-sensitive comparison by Name. A null Name, a null obj or a
        /// non-MacroDefinition argument throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.Name.CompareTo(((MacroDefinition)obj).Name);
        }
    }
}
