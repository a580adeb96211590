/*
 * Carries a template, a principal name and the list of systems to act on.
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
