/*
 * Settings for scheduled provisioning: run time, duplicate-name formats, run-as account, source
 * file, rules, target systems, and the map from CSV columns to AD attributes.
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

        public Template DefaultTemplate;
        public string RunAsUserName { get; set; }
        public string RunAsUserPawword { get; set; }

        public ProvioningSourceFile SourceFile { get; set; }
        public IList<ColumnMap> ColumnMapList{ get; set; }
        public IList<Rule> Rules { get; set; }
        public IList<ITSystem> ActionSystems { get; set; }

        /// <summary>
        /// All three collections start empty rather than null.
        /// </summary>
        public AutoProvisioningConfiguration()
        {
            ActionSystems = new List<ITSystem>();
            ColumnMapList = new List<ColumnMap>();
            Rules = new List<Rule>();
        }

        /// <summary>
        /// Returns the AD attribute of the first ColumnMap whose CsvColumn equals the name exactly,
        /// with case counting, or NOT_VALID when none matches.
        /// </summary>
        public AdUserProperty getMappedAdAttribute(string columnNmae)
        {
            foreach(ColumnMap c in ColumnMapList)
            {
                if (c.CsvColumn == columnNmae)
                    return c.AdAttributeName;

            }
            return AdUserProperty.NOT_VALID;
        }
    }
}
