/*
 * Keeps every template in one process-wide instance, in a SortedList keyed by template name.
 * Adding, updating and renaming write the map by exact name, while getTemplate and
 * getFilteredTemplates match names ignoring case. initDefaultTemplates seeds five templates only
 * when the map is empty, and getNewTemplateName picks the first free numbered name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace SelvaTor
{
    public class TemplateManager
    {
        public static TemplateManager getInstance()
        {
            return s_instance;
        }

        private static TemplateManager s_instance = new TemplateManager();

        /// <summary>
        /// Keys are template names in sorted order; each template must sit under its current Name,
        /// which renameTemplate keeps in step.
        /// </summary>
        private IDictionary<String, Template> allTemplateMap = new SortedList<String, Template>();

        private TemplateManager()
        {

        }

        public void addOrUpdateTemplate(Template template)
        {
            // An existing template with the same name is replaced.
            allTemplateMap[template.Name] = template;
        }

        public void deleteTemplate(String templateName)
        {
            allTemplateMap.Remove(templateName);
        }

        /// <summary>
        /// Returns the first key in sorted order that matches ignoring case, or null; e.g.
        /// "template_1" finds "Template_1".
        /// </summary>
        public Template getTemplate(String templateName)
        {
            foreach (var t in allTemplateMap.Keys)
            {
                if (t.Equals(templateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return allTemplateMap[t];
                }
            }
            return null;
        }

        public ICollection<Template> getAllTemplates()
        {
            // The returned collection is a live view of the map, not a copy.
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

        public string getNewTemplateName()
        {
            int i = 1;
            while (true)
            {
                // The check is exact and case-sensitive: with Template1 and Template2 taken this
                // yields Template3, and the seeded Template_1 style names never collide with this
                // pattern.
                if (!allTemplateMap.Keys.Contains("Template" + i.ToString()))
                {
                    break;
                }
                i += 1;

            }
            return "Template" + i.ToString();
            
        }

        public void initDefaultTemplates()
        {
            if (allTemplateMap.Count == 0)
            {
                for (int i = 1; i <= 5; i++)
                {
                    var st = new Template(TemplateType.HIRE);
                    st.CreateTime = DateTime.Now;
                    st.LastModified = DateTime.Now;
                    // Creator and last editor are both the current Windows account name.
                    st.LastModifiedBy = WindowsIdentity.GetCurrent().Name;
                    st.CretedBy = WindowsIdentity.GetCurrent().Name;
                    st.Name = "Template_" + i.ToString();
                    addNewTemplate(st);
                }
            }
        }

        public ICollection<Template> getFilteredTemplates(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return getAllTemplates();
            }
            ICollection<Template> nt = new List<Template>();
            filter = filter.ToLower();
            foreach (var k in allTemplateMap.Keys)
            {
                // Substring match on the lowered name, e.g. filter "PL" matches "Template_1".
                if (k.ToLower().IndexOf(filter) >= 0)
                {
                    nt.Add(allTemplateMap[k]);
                }
            }
            return nt;
        }

        public void renameTemplate(Template template, string nname)
        {
            // The lookup uses the template's current Name, so a template renamed outside this
            // method is not found here.
            if (allTemplateMap.ContainsKey(template.Name))
            {
                allTemplateMap.Remove(template.Name);
                template.Name = nname;
                // A template already stored under nname is overwritten.
                allTemplateMap[nname] = template;
            } else {
                LoggerSimple.LogError("Cannot rename non-existed template: " + template.Name);
            }
        }

        public void copyTemplateValues(Template source, Template target)
        {
            // The target keeps its name and takes copies of the source's items in place of its
            // own. The items are read before the clear, so a template copied onto itself stays.
            List<TemplateItem> items = source.getTemplateItems().ToList();
            target.Clear();
            foreach (var v in items)
            {
                target.addTemplateItem(v.Name, v.System, v.Value, v.Description);
            }
        }
    }
}
