/*
 * Holds values gathered for a command-line hire run: a template, Office 365 values, a
 * custom-script switch, a password, the systems to act on and AD property values.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class ZHireCommandLineParameters
    {
        public Template TemplateToUse
        {
            get;
            set;
        }
        public string office365rounting
        {
            get;
            set;
        }
        public string office365upn
        {
            get;
            set;
        }
        public bool RunCustomScripts
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }

        public IList<ITSystem> ActionSystems = new List<ITSystem>();
        /// <summary>
        /// Keyed by the enum, a SortedList keeps entries in enum order; a second Add of the same
        /// property throws, while the indexer overwrites it.
        /// </summary>
        public IDictionary<AdUserProperty, string> AdProperties = new SortedList<AdUserProperty, string>();

    }
}
