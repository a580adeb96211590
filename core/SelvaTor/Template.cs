/*
 * Provides two template classes that behave the same. Each keeps TemplateItems in a sorted map
 * keyed by name, an insertion-ordered list of child templates with a parent link, and an
 * access-control list. Items added through addTemplateItem replace any same-named item and trigger
 * a LookupUrlManager check. The dictionary members act on the map directly, so Add throws on
 * duplicates and neither Add nor the indexer looks at lookup URLs. Permission checks walk the
 * access list in insertion order and stop at the first match, so the order of addAccessControl
 * calls sets precedence and an unmatched request is denied. copyTo on either class moves name,
 * description, processor name and items into a Template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Named template holding items keyed by name, child templates, a parent link and an
    /// access-control list. It also exposes the item map through dictionary-style members.
    /// </summary>
    [Serializable]
    public class Template : ITemplate, ISecurable
    {
        /// <summary>
        /// Stored as given and returned by getParentTemplate; nothing in this class uses it to walk
        /// up the tree.
        /// </summary>
        private ITemplate parantTemplate;
        /// <summary>
        /// Items are kept sorted by name with ordinal, case-sensitive keys.
        /// </summary>
        private IDictionary<string, TemplateItem> templateItems = new SortedList<string, TemplateItem>();
        /// <summary>
        /// Kept in insertion order. addChildTemplate keeps at most one entry per Name and
        /// ProcessorName pair, but getChildTemplates hands out this same list, so callers changing
        /// it directly can break that rule.
        /// </summary>
        private IList<ITemplate> childTemplates = new List < ITemplate > ();
        /// <summary>
        /// Order matters because checkAccessControl returns the first matching entry and
        /// addAccessControl appends, so earlier entries take precedence over later ones.
        /// </summary>
        private IList<IAccessControl> acl = new List<IAccessControl>();

        /// <summary>
        /// Only the type is set here; Name stays null until assigned, and
        /// TemplateManager.addOrUpdateTemplate throws while Name is still null.
        /// </summary>
        public Template(TemplateType type)
        {
            this.TemplateType = type;
        }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public String ProcessorName { get; set; }

        public String Name { get; set; }

        public TemplateType TemplateType { get; set; }

        public String Description { get; set; }

        /// <summary>
        /// Returns null when no item has this exact key; a null name throws ArgumentNullException
        /// from the sorted map.
        /// </summary>
        public TemplateItem getTemplateItem(string name)
        {
            if (templateItems.ContainsKey(name))
            {
                return templateItems[name];
            }

            return null;
        }

        /// <summary>
        /// Passes an empty description; the item still replaces any same-named one because every
        /// overload ends in addTemplateItem(TemplateItem).
        /// </summary>
        public void addTemplateItem(string name, string system, object val)
        {
            addTemplateItem(name, system, val, "");
        }

        /// <summary>
        /// The older two-argument form (FenroNex): the item is stored without a system name.
        /// </summary>
        public void addTemplateItem(string name, object val)
        {
            addTemplateItem(name, null, val, "");
        }

        /// <summary>
        /// Stores the element's XML text as a string value rather than the XElement, so
        /// getTemplateItemValueAsString returns that markup; a null element throws.
        /// </summary>
        public void addTemplateItem(string name, string system, XElement rele)
        {
            addTemplateItem(name, system, rele.ToString(), "");
        }

        public void addTemplateItem(string name, string system, object val, string description)
        {
            addTemplateItem(new TemplateItem(name, system, val, description));
        }

        /// <summary>
        /// Returns null both when the item is missing and when its value is null; any other value
        /// comes back through its ToString, e.g. an int 5 gives "5".
        /// </summary>
        public string getTemplateItemValueAsString(string name)
        {
            if (templateItems.ContainsKey(name))
            {
                if (templateItems[name].Value != null)
                {
                    return templateItems[name].Value.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the map's live key collection in sorted order; adding or removing items while
        /// enumerating it throws InvalidOperationException.
        /// </summary>
        public IEnumerable<string> getTemplateItemNames()
        {
            return templateItems.Keys;
        }

        public IEnumerable<TemplateItem> getTemplateItems()
        {
            return templateItems.Values;
        }

        /// <summary>
        /// Returns a new map holding only items whose name has the "CustomAttribute_" prefix; the
        /// prefix match is case-sensitive.
        /// </summary>
        public IDictionary<string, TemplateItem> getCustomItems()
        {
            // A new map is built, so adding or removing through it leaves this template unchanged,
            // but the TemplateItem objects in it are the same ones held here.
            IDictionary<String, TemplateItem> cmap = new SortedList<string, TemplateItem>();
            foreach (var k in templateItems.Keys)
            {
                // Example: "CustomAttribute_Color" is kept, while "customattribute_Color" and
                // "Color" are not.
                if (k.StartsWith("CustomAttribute_"))
                {
                    cmap[k] = templateItems[k];
                }
            }
            return cmap;
        }

        /// <summary>
        /// All named overloads end here, so every path through addTemplateItem replaces by name; a
        /// null item or a null item Name throws before anything is stored.
        /// </summary>
        public void addTemplateItem(TemplateItem item)
        {
            // Replaces any existing item with the same name, unlike Add(key, value), which throws
            // on a duplicate.
            templateItems[item.Name] = item;
            if (LookupUrlManager.getInstance().hasLookupUrl(item.Name))
            {
                // The result of this lookup is discarded.
                LookupUrlManager.getInstance().getLookupUrl(item.Name);
            }
        }

        public IList<IAccessControl> AccessControlList
        {
            get
            {
                return acl;
            }
            set
            {
                // The setter replaces the list reference, so later changes through either
                // reference affect the template.
                acl = value;
            }
        }

        /// <summary>
        /// Returns the first entry, in list order, whose permission matches and whose role the
        /// given role is or has. Order therefore decides between conflicting allow and deny
        /// entries.
        /// </summary>
        public IAccessControl checkAccessControl(BralafenPermission perm, BralafenRole role)
        {
            // The role is dereferenced only after a permission match, so a null role throws only
            // if some entry carries the requested permission; an empty list returns null.
            foreach (var ac in acl)
            {
                if (ac.Permission == perm && role.isOrHas(ac.Role))
                {
                    return ac;
                }
            }
            return null;
        }

        /// <summary>
        /// Denies by default when no entry matches.
        /// </summary>
        public bool checkPermission(BralafenPermission perm, BralafenRole role)
        {
            // Example: entries [deny P for role R, allow P for R] give false for (P, R), because
            // the deny is found first and its Allowed flag is returned.
            var ac = checkAccessControl(perm, role);
            if (ac != null)
            {
                return ac.Allowed;
            }

            return false;
        }

        public IList<ITemplate> getChildTemplates()
        {
            return childTemplates;
        }

        /// <summary>
        /// A child with the same Name and ProcessorName is replaced and the new one moves to the
        /// end. Null is ignored. The parent link of the child is not set.
        /// </summary>
        public void addChildTemplate(ITemplate tmpl)
        {
            if (tmpl == null)
            {
                return;
            }
            ITemplate to = null;
            foreach (var st in childTemplates)
            {
                // Both Name and ProcessorName must match with ordinal string equality; children
                // sharing a name but not a processor coexist, which is why getChildTemplate can
                // face more than one.
                if (st.Name == tmpl.Name && st.ProcessorName == tmpl.ProcessorName)
                {
                    to = st;
                    break;
                }
            }
            if (to != null)
            {
                childTemplates.Remove(to);
            }
            // Example: children [A, B, C] plus a new B with the same processor give [A, C, new B].
            childTemplates.Add(tmpl);
        }

        public void setParentTemplate(ITemplate parent)
        {
            // Only this side of the link is set; the parent's child list is untouched, so linking
            // both ways also needs addChildTemplate on the parent.
            parantTemplate = parent;
        }

        public ITemplate getParentTemplate()
        {
            return parantTemplate;
        }

        /// <summary>
        /// Matches the name exactly and case-sensitively, ignoring ProcessorName, so the first of
        /// several same-named children wins.
        /// </summary>
        public ITemplate getChildTemplate(string name)
        {
            foreach (var t in childTemplates)
            {
                if (t.Name == name)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike addTemplateItem, this throws ArgumentException on a duplicate key, does not check
        /// that key equals value.Name, and skips the LookupUrlManager step.
        /// </summary>
        public void Add(string key, TemplateItem value)
        {
            templateItems.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return templateItems.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return templateItems.Keys; }
        }

        public bool Remove(string key)
        {
            return templateItems.Remove(key);
        }

        public bool TryGetValue(string key, out TemplateItem value)
        {
            return templateItems.TryGetValue(key, out value);
        }

        public ICollection<TemplateItem> Values
        {
            get { return templateItems.Values; }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a missing key, unlike getTemplateItem; the
        /// setter stores under the given key without comparing it to value.Name, so a key and the
        /// item's own Name can differ.
        /// </summary>
        public TemplateItem this[string key]
        {
            get
            {
                return templateItems[key];
            }
            set
            {
                templateItems[key] = value;
            }
        }

        public void Add(KeyValuePair<string, TemplateItem> item)
        {
            templateItems.Add(item);
        }

        /// <summary>
        /// Removes items only; children, access list and other properties stay, which
        /// TemplateManager.copyTemplateValues relies on when refilling a target.
        /// </summary>
        public void Clear()
        {
            templateItems.Clear();
        }

        /// <summary>
        /// Matches only when the stored item for that key equals the given one, not on the key
        /// alone.
        /// </summary>
        public bool Contains(KeyValuePair<string, TemplateItem> item)
        {
            return templateItems.Contains(item);
        }

        /// <summary>
        /// Throws when the array is null or too short for all items starting at arrayIndex. Items
        /// are copied in sorted key order.
        /// </summary>
        public void CopyTo(KeyValuePair<string, TemplateItem>[] array, int arrayIndex)
        {
            // Example: 3 items and arrayIndex 2 need an array of at least 5. A negative arrayIndex
            // can pass this check and then fails on the first write with IndexOutOfRangeException.
            if (array == null || array.Length < templateItems.Count() + arrayIndex)
            {
                throw new Exception("Array size is not enough");
            }
            for (int i = 0; i < templateItems.Count(); i++)
            {
                array[i + arrayIndex] = templateItems.ElementAt(i);
            }
        }

        public int Count
        {
            get { return templateItems.Count; }
        }

        /// <summary>
        /// Always false, so callers using the ICollection interface may add and remove through this
        /// template.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes only when both the key and the item match the stored pair.
        /// </summary>
        public bool Remove(KeyValuePair<string, TemplateItem> item)
        {
            return templateItems.Remove(item);
        }

        /// <summary>
        /// Yields pairs in sorted key order, the same order CopyTo writes; changing the items
        /// during enumeration throws.
        /// </summary>
        public IEnumerator<KeyValuePair<string, TemplateItem>> GetEnumerator()
        {
            return templateItems.GetEnumerator();
        }

        /// <summary>
        /// CretedBy and the three fields below are plain audit data that nothing in this class
        /// updates; TemplateManager.initDefaultTemplates fills them for the default templates.
        /// </summary>
        public String CretedBy { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime LastModified { get; set; }

        public String LastModifiedBy { get; set; }

        public void deleteAccessControl(IAccessControl accessControl)
        {
            // Removes only the first equal entry; returning straight away avoids changing the list
            // while iterating over it.
            foreach (var ac in acl)
            {
                if (ac.Equals(accessControl))
                {
                    acl.Remove(ac);
                    return;
                }
            }
        }

        /// <summary>
        /// Role is compared with Equals here, whereas checkAccessControl uses isOrHas, so an entry
        /// that matches a permission check may not be found for deletion with the same arguments.
        /// </summary>
        public void deleteAccessControl(BralafenPermission permission, BralafenRole role, bool allow)
        {
            foreach (var ac in acl)
            {
                // Needs an exact match of permission, role and allow flag; only the first such
                // entry is removed.
                if (ac.Permission == permission && ac.Role.Equals(role) && ac.Allowed == allow)
                {
                    acl.Remove(ac);
                    return;
                }
            }
        }

        public void addAccessControl(IAccessControl ace)
        {
            // Appends without looking for duplicates or conflicts; for example adding allow P for
            // R after an existing deny P for R leaves checkPermission false, because the deny
            // stays first.
            acl.Add(ace);

        }

        public bool getTemplateItemValueAsBool(string name, bool def)
        {
            if (templateItems.ContainsKey(name))
            {
                // Throws if the stored value is null or is not "True" or "False"
                // (case-insensitive). The default applies only when the item is missing.
                return bool.Parse(templateItems[name].Value.ToString());
            }
            return def;
        }

        public void addAccessControl(BralafenPermission permission, BralafenRole role, bool allow)
        {
            addAccessControl(new AccessControl(permission, role, allow));
        }

        /// <summary>
        /// Copies name, description, processor and items, but not the type, access list, children,
        /// audit fields or item descriptions, which become empty.
        /// </summary>
        public void copyTo(Template ntp)
        {
            // Target properties are overwritten, but the target's item map is not cleared first,
            // so items it holds under other names remain alongside the copies.
            ntp.Name = Name;
            ntp.Description = Description;
            ntp.ProcessorName = ProcessorName;
            foreach (var v in templateItems.Values)
            {
                // Each item is rebuilt through the three-argument overload, so it gets an empty
                // description and replaces any same-named item in the target.
                ntp.addTemplateItem(v.Name, v.System, v.Value);
            }
        }

        /// <summary>
        /// Returns Name, which is null for a template whose name was never set.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Same structure as Template without the custom-item query; copyTo is internal here.
    /// </summary>
    [Serializable]
    public class TemplateCopy : ITemplate, ISecurable
    {
        /// <summary>
        /// Same four fields as Template; the two classes share no code, so a behaviour change in
        /// one is not reflected in the other.
        /// </summary>
        private ITemplate parantTemplate;
        private IDictionary<string, TemplateItem> templateItems = new SortedList<string, TemplateItem>();
        private IList<ITemplate> childTemplates = new List<ITemplate>();
        private IList<IAccessControl> acl = new List<IAccessControl>();

        public TemplateCopy(TemplateType type)
        {
            this.TemplateType = type;
        }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public String ProcessorName { get; set; }

        public String Name { get; set; }

        public TemplateType TemplateType { get; set; }

        public String Description { get; set; }

        public String CretedBy { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime LastModified { get; set; }

        public String LastModifiedBy { get; set; }

        public TemplateItem getTemplateItem(string name)
        {
            if (templateItems.ContainsKey(name))
            {
                return templateItems[name];
            }

            return null;
        }

        /// <summary>
        /// Template's two-argument form without a system name has no counterpart here, so callers
        /// always pass the system name.
        /// </summary>
        public void addTemplateItem(string name, string system, object val)
        {
            addTemplateItem(name, system, val, "");
        }

        public void addTemplateItem(string name, string system, XElement rele)
        {
            addTemplateItem(name, system, rele.ToString(), "");
        }

        public void addTemplateItem(string name, string system, object val, string description)
        {
            addTemplateItem(new TemplateItem(name, system, val, description));
        }

        public string getTemplateItemValueAsString(string name)
        {
            if (templateItems.ContainsKey(name))
            {
                if (templateItems[name].Value != null)
                {
                    return templateItems[name].Value.ToString();
                }
            }
            return null;
        }

        public IEnumerable<string> getTemplateItemNames()
        {
            return templateItems.Keys;
        }

        public IEnumerable<TemplateItem> getTemplateItems()
        {
            return templateItems.Values;
        }


        public void addTemplateItem(TemplateItem item)
        {
            // Same replace-by-name rule and LookupUrlManager check as Template.addTemplateItem;
            // the other named overloads all end here.
            templateItems[item.Name] = item;
            if (LookupUrlManager.getInstance().hasLookupUrl(item.Name))
            {
                LookupUrlManager.getInstance().getLookupUrl(item.Name);
            }
        }

        public IList<IAccessControl> AccessControlList
        {
            get
            {
                return acl;
            }
            set
            {
                acl = value;
            }
        }

        /// <summary>
        /// The first match in list order decides, exactly as in Template, and checkPermission below
        /// denies when nothing matches.
        /// </summary>
        public IAccessControl checkAccessControl(BralafenPermission perm, BralafenRole role)
        {
            foreach (var ac in acl)
            {
                if (ac.Permission == perm && role.isOrHas(ac.Role))
                {
                    return ac;
                }
            }
            return null;
        }

        public bool checkPermission(BralafenPermission perm, BralafenRole role)
        {
            var ac = checkAccessControl(perm, role);
            if (ac != null)
            {
                return ac.Allowed;
            }

            return false;
        }

        public IList<ITemplate> getChildTemplates()
        {
            return childTemplates;
        }

        /// <summary>
        /// Replaces a child with the same Name and ProcessorName and moves the new one to the end;
        /// the child's parent link is not set.
        /// </summary>
        public void addChildTemplate(ITemplate tmpl)
        {
            if (tmpl == null)
            {
                return;
            }
            ITemplate to = null;
            foreach (var st in childTemplates)
            {
                if (st.Name == tmpl.Name && st.ProcessorName == tmpl.ProcessorName)
                {
                    to = st;
                    break;
                }
            }
            if (to != null)
            {
                childTemplates.Remove(to);
            }
            childTemplates.Add(tmpl);
        }

        public void setParentTemplate(ITemplate parent)
        {
            parantTemplate = parent;
        }

        public ITemplate getParentTemplate()
        {
            return parantTemplate;
        }

        public ITemplate getChildTemplate(string name)
        {
            foreach (var t in childTemplates)
            {
                if (t.Name == name)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Throws on a duplicate key and skips the LookupUrlManager step, unlike addTemplateItem.
        /// </summary>
        public void Add(string key, TemplateItem value)
        {
            templateItems.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return templateItems.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return templateItems.Keys; }
        }

        public bool Remove(string key)
        {
            return templateItems.Remove(key);
        }

        public bool TryGetValue(string key, out TemplateItem value)
        {
            return templateItems.TryGetValue(key, out value);
        }

        public ICollection<TemplateItem> Values
        {
            get { return templateItems.Values; }
        }

        public TemplateItem this[string key]
        {
            get
            {
                return templateItems[key];
            }
            set
            {
                templateItems[key] = value;
            }
        }

        public void Add(KeyValuePair<string, TemplateItem> item)
        {
            templateItems.Add(item);
        }

        public void Clear()
        {
            templateItems.Clear();
        }

        public bool Contains(KeyValuePair<string, TemplateItem> item)
        {
            return templateItems.Contains(item);
        }

        /// <summary>
        /// Example: 2 items and arrayIndex 1 need an array of at least 3; items are written in
        /// sorted key order.
        /// </summary>
        public void CopyTo(KeyValuePair<string, TemplateItem>[] array, int arrayIndex)
        {
            if (array == null || array.Length < templateItems.Count() + arrayIndex)
            {
                throw new Exception("Array size is not enough");
            }
            for (int i = 0; i < templateItems.Count(); i++)
            {
                array[i + arrayIndex] = templateItems.ElementAt(i);
            }
        }

        public int Count
        {
            get { return templateItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, TemplateItem> item)
        {
            return templateItems.Remove(item);
        }

        public IEnumerator<KeyValuePair<string, TemplateItem>> GetEnumerator()
        {
            return templateItems.GetEnumerator();
        }

        public void deleteAccessControl(IAccessControl accessControl)
        {
            foreach (var ac in acl)
            {
                if (ac.Equals(accessControl))
                {
                    acl.Remove(ac);
                    return;
                }
            }
        }

        /// <summary>
        /// Compares Role with Equals rather than isOrHas, as in Template, and removes only the
        /// first exact match.
        /// </summary>
        public void deleteAccessControl(BralafenPermission permission, BralafenRole role, bool allow)
        {
            foreach (var ac in acl)
            {
                if (ac.Permission == permission && ac.Role.Equals(role) && ac.Allowed == allow)
                {
                    acl.Remove(ac);
                    return;
                }
            }
        }

        /// <summary>
        /// Appends, so the new entry has the lowest precedence in checkAccessControl.
        /// </summary>
        public void addAccessControl(IAccessControl ace)
        {
            acl.Add(ace);

        }

        /// <summary>
        /// Throws if the stored value is null or is not a boolean string; the default applies only
        /// when the item is missing.
        /// </summary>
        public bool getTemplateItemValueAsBool(string name, bool def)
        {
            if (templateItems.ContainsKey(name))
            {
                return bool.Parse(templateItems[name].Value.ToString());
            }
            return def;
        }

        public void addAccessControl(BralafenPermission permission, BralafenRole role, bool allow)
        {
            addAccessControl(new AccessControl(permission, role, allow));
        }

        /// <summary>
        /// Copies name, description, processor and items, but not the access list, children, audit
        /// fields or item descriptions.
        /// </summary>
        internal void copyTo(Template ntp)
        {
            ntp.Name = Name;
            ntp.Description = Description;
            ntp.ProcessorName = ProcessorName;
            // Items go through Template.addTemplateItem, so each becomes a new TemplateItem in the
            // target with an empty description and replaces any target item of the same name,
            // while the target's other items stay.
            foreach (var v in templateItems.Values)
            {
                ntp.addTemplateItem(v.Name, v.System, v.Value);
            }
        }

        /// <summary>
        /// Returns Name, which may be null.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }
    }
}
