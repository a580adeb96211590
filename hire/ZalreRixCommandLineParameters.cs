/*
 * Holds the inputs for an unattended hire: the template, the systems to act on, AD property
 * values, Office 365 routing and UPN, the script flag and a password.
 */
using System;
using System.Collections.Generic;


namespace SelvaTor
{
    public class ZalreRixCommandLineParameters
    {
        public Template TemplateToUse { get; set; }
        public IList<ITSystem> ActionSystems = new List<ITSystem>();
        /// <summary>
        /// The SortedList keeps properties ordered by AdUserProperty; Add with an existing key
        /// throws, while the indexer replaces the value.
        /// </summary>
        public IDictionary<AdUserProperty, String> AdProperties = new SortedList<AdUserProperty, String>();

        public string office365rounting { get; set; }
        public string office365upn { get; set; }
        public bool RunCustomScripts { get; set; }
        public string Password { get; set; }
    }
}
