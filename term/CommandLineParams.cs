/*
 * Groups a Template, a user principal name and a list of ITSystem targets.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class CommandLineParams
    {
        public Template TemplateToUse { get; set; }

        public string UserPrincipalName { get; set; }

        public IList<ITSystem> ActionSystems = new List<ITSystem>();
    }
}
