/*
 * Settings for scheduled deprovisioning: run time, run-as account, source file with its column
 * names, rules and target systems.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class AutoDeprovisioningConfiguration
    {
        public int RunAtHour { get; set; }
        public int RunAtMinute { get; set; }
        public bool RunAtPM { get; set; }
        public Template DefaultTemplate;
        public string RunAsUserName { get; set; }
        public string RunAsUserPawword { get; set; }

        public ProvioningSourceFile SourceFile { get; set; }
        public string UserNameType { get; set; }
        public string TermDateColName { get; set; }
        public string TermUsername { get; set; }
        public string IsADSAMAccountName { get; set; }
        public string IsADUPN { get; set; }
        public IList<Rule> Rules { get; set; }
        public IList<ITSystem> ActionSystems { get; set; }

        /// <summary>
        /// Starts with empty rule and system lists so callers can add to them without null checks;
        /// DefaultTemplate and SourceFile stay null.
        /// </summary>
        public AutoDeprovisioningConfiguration()
        {
            ActionSystems = new List<ITSystem>();
            Rules = new List<Rule>();
        }
    }
}
