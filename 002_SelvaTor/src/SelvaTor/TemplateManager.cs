/*
 * Keeps every Template in one process-wide instance, keyed by name in a SortedList, so listings
 * come back in name order. Adding, deleting and renaming compare keys case-sensitively, while
 * getTemplate and getFilteredTemplates match names ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace SelvaTor
{
    public class TemplateManager
    {
        /// <summary>
        /// Each template's Name must equal its key; renameTemplate keeps the two in step.
        /// </summary>
        IDictionary<String, Template> allTemplateMap = new SortedList<String, Template>() ;

        private TemplateManager() { }

        private static TemplateManager s_instance = new TemplateManager();
        public static TemplateManager getInstance()
        {
            return s_instance;
        }

        public void addOrUpdateTemplate(Template template)
        {
            // Replaces any template stored under exactly the same name; a null name throws.
            allTemplateMap[template.Name] = template;
             
        }

        public void deleteTemplate(String templateName)
        {
            // Removing a name that is not present does nothing.
            allTemplateMap.Remove(templateName);
        }

        public Template getTemplate(String templateName)
        {
            // Scans linearly in key order, so when names differ only by case, the first in sorted
            // order wins.
            foreach (String key in allTemplateMap.Keys)
            {
                if (key.Equals(templateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return allTemplateMap[key];
                }
            }
            return null;
        }

        public ICollection<Template> getAllTemplates()
        {
            // Returns the map's live value collection, which reflects later changes.
            return allTemplateMap.Values;
        }


        public void addNewTemplate(Template template)
        {
            addOrUpdateTemplate(template);
        }

        public void updateTemplate(Template template)
        {
            addOrUpdateTemplate(template);
        }

        internal string getNewTemplateName()
        {
            int newindex = 1;
            // Picks the smallest unused number, e.g. with Template1 and Template2 present it
            // returns Template3. The default names Template_1 to Template_5 never collide with
            // these.
            while (allTemplateMap.Keys.Contains("Template" + newindex))
            {
                newindex++;
            }
            return "Template" + newindex;
        }

        

        internal void initDefaultTemplates()
        {
            // Only when no templates exist, seeds five HIRE templates named Template_1 to
            // Template_5, stamped with the current Windows user.
            if (allTemplateMap.Count == 0)
            {
                for (int i = 1; i <= 5; i++)
                {
                    Template template = new Template(TemplateType.HIRE);
                    template.CreateTime = DateTime.Now;
                    template.LastModified = DateTime.Now;
                    template.LastModifiedBy = WindowsIdentity.GetCurrent().Name;
                    template.CretedBy = WindowsIdentity.GetCurrent().Name;
                    template.Name = "Template_" + i;
                    addNewTemplate(template);
                }
            }
        }

        internal ICollection<Template> getFilteredTemplates(string filter)
        {
            if (String.IsNullOrWhiteSpace(filter))
            {
                return getAllTemplates();
            }
            else
            {
                ICollection<Template> ans = new List<Template>();

                // ToLower uses the current culture. Results are a new list in key order, not the
                // live collection returned for a blank filter.
                filter = filter.ToLower();

                foreach (String templateName in allTemplateMap.Keys)
                {
                    if (templateName.ToLower().IndexOf(filter) >= 0)
                    {
                        ans.Add(allTemplateMap[templateName]);
                    }
                }
                return ans;
            }
        }

        internal void renameTemplate(Template template, string nname)
        {
            // The entry is looked up by its exact old name, and a template already stored under
            // nname is replaced.
            if (allTemplateMap.ContainsKey(template.Name))
            {
                allTemplateMap.Remove(template.Name);
                template.Name = nname;
                allTemplateMap[nname] = template;
            }
            else
            {
                LoggerSimple.LogError("Cannot rename non-existed template: " + template.Name);
            }
        }
    }
}
