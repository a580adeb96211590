/*
 * Holds the settings for a scheduled deprovisioning run. These are the run time as hour, minute
 * and a PM flag, run-as account settings, a source file and several string options, plus rules,
 * target systems and a default template.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class AutoDeprovisioningConfiguration
    {
        public int RunAtHour { set; get; }
        public int RunAtMinute { set; get; }
        public bool RunAtPM { set; get; }
        public string RunAsUserName { set; get; }
        public string RunAsUserPawword { set; get; }
        public ProvioningSourceFile SourceFile { set; get; }
        public string UserNameType { set; get; }
        public string TermDateColName { set; get; }
        public string TermUsername { set; get; }
        public string IsADSAMAccountName { set; get; }
        public string IsADUPN { set; get; }

        public IList<Rule> Rules { set; get; }
        public IList<ITSystem> ActionSystems { set; get; }
        public Template DefaultTemplate;
        /// <summary>
        /// Rules and ActionSystems start as empty lists so callers can add to them without a null
        /// check. SourceFile and DefaultTemplate stay null until assigned.
        /// </summary>
        public AutoDeprovisioningConfiguration()
        {
            ActionSystems = new List<ITSystem>();
            Rules = new List<Rule>();
        }
    }
}
