/*
 * Holds the settings for one run: the template to apply, the target account name and the systems
 * to act on.
 */
using System.Collections.Generic;
using SelvaTor;

namespace ZTerm.AppCode
{
    public class CommandLineParams
    {
        Template template;
        public Template TemplateToUse
        {
            get { return template; }
            set
            {
                template = value;
            }
        }

        string samaccountname;
        public string SamAccountName
        {
            get { return samaccountname; }
            set { samaccountname = value; }
        }

        /// <summary>
        /// A public field created as an empty list, so callers can add system names without
        /// assigning a list first.
        /// </summary>
        public IList<string> ActionSystems = new List<string>();
    }
}
