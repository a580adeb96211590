/*
 * Holds the settings of a scheduled provisioning run: time of day, run-as account, source file,
 * CSV-to-AD column mapping, rules and target systems. The constructor creates the list properties
 * empty, so they are not null after construction.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class AutoProvisioningConfiguration
    {
        public int RunAtHour { get; set; }
        public int RunAtMinute { get; set; }
        public bool RunAtPM { get; set; }
        public string DuplicateUsernameMacroFormat { get; set; }

        public string DuplicateCNMacroFormat { get; set; }
        public string RunAsUserName { get; set; }
        public string RunAsUserPawword { get; set; }
        public ProvioningSourceFile SourceFile { get; set; }
        public IList<ColumnMap> ColumnMapList { get; set; }
        public IList<Rule> Rules { get; set; }
        public IList<ITSystem> ActionSystems { get; set; }

        public Template DefaultTemplate;

        public AutoProvisioningConfiguration()
        {
            ActionSystems = new List<ITSystem>();
            ColumnMapList = new List<ColumnMap>();
            Rules = new List<Rule>();
            
        }

        /// <summary>
        /// Scans ColumnMapList in order with an exact, case-sensitive string match and returns the
        /// first hit. AdUserProperty.NOT_VALID is returned when nothing matches or the list is
        /// empty.
        /// </summary>
        internal AdUserProperty getMappedAdAttribute(string columnNmae)
        {
            
            foreach (var map in ColumnMapList)
            {
                if (map.CsvColumn == columnNmae)
                    return map.AdAttributeName;
            }

            return AdUserProperty.NOT_VALID;
        }
    }
}
