/*
 * Represents a named template whose items are kept in a dictionary sorted by item name, along with
 * a list of child templates, a parent link and an access control list. The IDictionary-style
 * members delegate straight to that dictionary, while the addTemplateItem helpers replace an item
 * of the same name instead of failing. Permission checks scan the access control list in order and
 * use the first entry whose permission matches and whose role the asked role is or has. copyTo
 * clones the name, description, processor name and items into another template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SelvaTor
{
    [Serializable]
    public class Template : ITemplate, ISecurable
    {
        private ITemplate parantTemplate;
        /// <summary>
        /// Sorted by key, so Keys, Values and enumeration all come out in item-name order.
        /// </summary>
        private IDictionary<string, TemplateItem> templateItems = new SortedList<string, TemplateItem>();
        /// <summary>
        /// Children are kept unique by Name plus ProcessorName, but only through addChildTemplate.
        /// </summary>
        private IList<ITemplate> childTemplates = new List<ITemplate>();
        private IList<IAccessControl> acl = new List<IAccessControl>();

        public Template(TemplateType type)
        {
            this.TemplateType = type;
        }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public string ProcessorName { get; set; }

        public string Name { get; set; }

        public TemplateType TemplateType { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Returns null for a missing name, unlike the indexer, which throws KeyNotFoundException.
        /// </summary>
        public TemplateItem getTemplateItem(string name)
        {
            if (this.templateItems.ContainsKey(name))
            {
                TemplateItem titem = this.templateItems[name];
                return titem;
            }
            return null;
        }

        public void addTemplateItem(string name, string system, object val)
        {
            this.addTemplateItem(name, system, val, "");
        }

        /// <summary>
        /// Stores the element's XML text, not the XElement itself, with an empty description.
        /// </summary>
        public void addTemplateItem(string name, string system, XElement rele)
        {
            this.addTemplateItem(name, system, rele.ToString(), "");
        }

        public void addTemplateItem(string name, string system, object val, string description)
        {
            this.addTemplateItem(new TemplateItem(name, system, val, description));
        }

        /// <summary>
        /// Returns null both when the name is missing and when its value is null.
        /// </summary>
        public string getTemplateItemValueAsString(string name)
        {
            if (!this.templateItems.ContainsKey(name))
            {
                return null;
            }
            if (this.templateItems[name].Value != null)
            {
                return this.templateItems[name].Value.ToString();
            }
            return null;
        }

        public IEnumerable<string> getTemplateItemNames()
        {
            return this.templateItems.Keys;
        }

        public IEnumerable<TemplateItem> getTemplateItems()
        {
            return this.templateItems.Values;
        }

        /// <summary>
        /// Returns a new sorted dictionary holding the same TemplateItem objects whose names start
        /// with "CustomAttribute_". For example, "CustomAttribute_Color" is included and "Color" is
        /// not. Adding to or removing from the returned dictionary does not change this template.
        /// </summary>
        public IDictionary<string, TemplateItem> getCustomItems()
        {
            IDictionary<string, TemplateItem> customaItems = new SortedList<string, TemplateItem>();
            foreach (string name in this.templateItems.Keys)
            {
                if (name.StartsWith("CustomAttribute_"))
                {
                    customaItems[name] = this.templateItems[name];
                }
            }
            return customaItems;
        }

        /// <summary>
        /// Uses the indexer, so an item with an existing name replaces the old one, where Add would
        /// throw.
        /// </summary>
        public void addTemplateItem(TemplateItem item)
        {
            this.templateItems[item.Name] = item;
            if (LookupUrlManager.getInstance().hasLookupUrl(item.Name))
            {
                string url = LookupUrlManager.getInstance().getLookupUrl(item.Name);
            }
        }


        public IList<IAccessControl> AccessControlList
        {
            get { return this.acl; }
            set { this.acl = value; }
        }

        /// <summary>
        /// Returns the first matching entry in list order, whether it allows or denies. An earlier
        /// deny entry therefore hides a later allow entry for the same permission. Returns null
        /// when nothing matches.
        /// </summary>
        public IAccessControl checkAccessControl(BralafenPermission perm, BralafenRole role)
        {
            foreach (IAccessControl ace in this.acl)
            {
                if (ace.Permission == perm && role.isOrHas(ace.Role))
                {
                    return ace;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when a first matching entry exists and is allowed. No matching entry means no
        /// permission.
        /// </summary>
        public bool checkPermission(BralafenPermission perm, BralafenRole role)
        {
            IAccessControl ace = this.checkAccessControl(perm, role);
            return ace != null && ace.Allowed;
        }


        public IList<ITemplate> getChildTemplates()
        {
            return this.childTemplates;
        }

        /// <summary>
        /// A child with the same Name and ProcessorName is removed first, so the new one replaces
        /// it and moves to the end of the list. A null argument is ignored.
        /// </summary>
        public void addChildTemplate(ITemplate tmpl)
        {
            if (tmpl == null)
            {
                return;
            }

            ITemplate oldTemplate = null;
            foreach (ITemplate child in this.childTemplates)
            {
                if (child.Name == tmpl.Name && child.ProcessorName == tmpl.ProcessorName)
                {
                    oldTemplate = child;
                    break;
                }
            }
            if (oldTemplate != null)
            {
                this.childTemplates.Remove(oldTemplate);
            }
            this.childTemplates.Add(tmpl);
        }

        public void setParentTemplate(ITemplate parent)
        {
            this.parantTemplate = parent;
        }

        public ITemplate getParentTemplate()
        {
            return this.parantTemplate;
        }

        /// <summary>
        /// Matches on Name only and returns the first in list order. Among children with the same
        /// name under different processors, the earliest in the list wins.
        /// </summary>
        public ITemplate getChildTemplate(string name)
        {
            foreach (ITemplate template in this.childTemplates)
            {
                if (template.Name == name)
                {
                    return template;
                }
            }
            return null;
        }

        /// <summary>
        /// Throws ArgumentException on a duplicate key, unlike addTemplateItem.
        /// </summary>
        public void Add(string key, TemplateItem value)
        {
            this.templateItems.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return this.templateItems.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return this.templateItems.Keys; }
        }

        public bool Remove(string key)
        {
            return this.templateItems.Remove(key);
        }

        public bool TryGetValue(string key, out TemplateItem value)
        {
            return this.templateItems.TryGetValue(key, out value);
        }

        public ICollection<TemplateItem> Values
        {
            get { return this.templateItems.Values; }
        }

        public TemplateItem this[string key]
        {
            get
            {
                return this.templateItems[key];
            }
            set
            {
                this.templateItems[key] = value;
            }
        }

        public void Add(KeyValuePair<string, TemplateItem> item)
        {
            this.templateItems.Add(item);
        }

        public void Clear()
        {
            this.templateItems.Clear();
        }

        public bool Contains(KeyValuePair<string, TemplateItem> item)
        {
            return this.templateItems.Contains(item);
        }

        /// <summary>
        /// Copies in key order. Throws when array is null or has fewer than Count slots from
        /// arrayIndex on. Example: Count 3 with arrayIndex 2 needs a length of at least 5.
        /// </summary>
        public void CopyTo(KeyValuePair<string, TemplateItem>[] array, int arrayIndex)
        {
            if (array == null || array.Length < this.templateItems.Count() + arrayIndex)
            {
                throw new Exception("Array size is not enough");
            }

            for (int i = 0; i < this.templateItems.Count(); i++)
            {
                array[i + arrayIndex] = this.templateItems.ElementAt(i);
            }
        }

        public int Count
        {
            get { return this.templateItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public string CretedBy { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime LastModified { get; set; }

        public string LastModifiedBy { get; set; }

        public bool Remove(KeyValuePair<string, TemplateItem> item)
        {
            return this.templateItems.Remove(item);
        }

        public IEnumerator<KeyValuePair<string, TemplateItem>> GetEnumerator()
        {
            return this.templateItems.GetEnumerator();
        }

        /// <summary>
        /// Removes only the first entry equal to accessControl. Returning right after Remove stops
        /// the foreach from going on over the list it just changed, which for a List would throw.
        /// </summary>
        public void deleteAccessControl(IAccessControl accessControl)
        {
            foreach (IAccessControl acl in this.acl)
            {
                if (acl.Equals(accessControl))
                {
                    this.acl.Remove(acl);
                    return;
                }
            }
        }

        /// <summary>
        /// Matches on permission, exact role equality and the allow flag, not the role inheritance
        /// checkAccessControl uses. Removes only the first match.
        /// </summary>
        public void deleteAccessControl(BralafenPermission permission, BralafenRole role, bool allow)
        {
            foreach (IAccessControl acl in this.acl)
            {
                if (acl.Permission == permission && acl.Role.Equals(role) && acl.Allowed == allow)
                {
                    this.acl.Remove(acl);
                    return;
                }
            }
        }

        public void addAccessControl(IAccessControl ace)
        {
            this.acl.Add(ace);
        }

        /// <summary>
        /// bool.Parse accepts "True" or "False" in any case, with surrounding white space; any
        /// other text throws FormatException. def applies only when the name is missing.
        /// </summary>
        public bool getTemplateItemValueAsBool(string name, bool def)
        {
            if (this.templateItems.ContainsKey(name))
            {
                return bool.Parse(this.templateItems[name].Value.ToString());
            }
            return def;
        }

        public void addAccessControl(BralafenPermission permission, BralafenRole role, bool allow)
        {
            this.addAccessControl(new AccessControl(permission, role, allow));
        }

        /// <summary>
        /// Each item is re-created through addTemplateItem with an empty description. Id,
        /// TemplateType, access control, children and the parent are not copied. Items already in
        /// ntp under other names stay, and items with the same name are replaced.
        /// </summary>
        public void copyTo(Template ntp)
        {
            ntp.Name = this.Name;
            ntp.Description = this.Description;
            ntp.ProcessorName = this.ProcessorName;
            foreach (var titem in this.templateItems.Values)
            {
                ntp.addTemplateItem(titem.Name, titem.System, titem.Value);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

}
