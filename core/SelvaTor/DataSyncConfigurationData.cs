/*
 * Holds the settings of a data sync job: source, column-to-attribute mapping, translation rules
 * and scheduled-task details. The constructor creates the list properties empty.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class DataSyncConfigurationData
    {
        public string DataSource { get;  set; }
        public string DataMappingCSVColumnCombo { get;  set; }
        public string DataMappingPrimaryKeyCombo { get;  set; }
       
        public List<string> DataMappingCSVColumns { get;  set; }
        public List<string> DataMappingADAttributes { get;  set; }
        public List<RuleDS> DataTranslationRules { get;  set; }

        public bool JobScheduled { get; set; }
        public string RunScheduleTaskName { get; set; }
        public string RunUserName { get; set; }
        public string RunPassword { get; set; }

        /// <summary>
        /// Hour and minute of the scheduled run; RunAMPM is stored as a number rather than as a
        /// true/false flag.
        /// </summary>
        public int RunHour { get; set; }
        public int RunMinute { get; set; }
        public int RunAMPM { get; set; }

        public DataSyncConfigurationData() {

            DataMappingCSVColumns = new List<string>();
            DataMappingADAttributes = new List<string>();
            DataTranslationRules = new List<RuleDS>();
        }
    }
}
