/*
 * Contract for a securable template that forms a tree. Each template has an Id and ParentId, a
 * hire, term or container type, named items holding a system, value and optional description,
 * child templates and a parent link, plus a processor name and creation and modification audit
 * fields.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public interface ITemplate : ISecurable
    {
        /// <summary>
        /// Id and ParentId link templates by number, alongside the object links from
        /// getParentTemplate and getChildTemplates.
        /// </summary>
        int Id { get; set; }
        int ParentId { get; set; }

        string Name { get; set; }
        string Description { get; set; }

        TemplateType TemplateType { get; set; }

        TemplateItem getTemplateItem(string name);

        string getTemplateItemValueAsString(string name);

        IEnumerable<string> getTemplateItemNames();

        IEnumerable<TemplateItem> getTemplateItems();

        void addTemplateItem(TemplateItem item);

        void addTemplateItem(string name, string system, object val, string description);

        void addTemplateItem(string name, string system, object val);

        IList<ITemplate> getChildTemplates();

        void addChildTemplate(ITemplate tmpl);

        ITemplate getChildTemplate(string p);

        void setParentTemplate(ITemplate parent);

        ITemplate getParentTemplate();

        string ProcessorName { get; set; }

        string CretedBy { get; set; }

        DateTime CreateTime { get; set; }

        string LastModifiedBy { get; set; }

        DateTime LastModified { get; set; }
    }
}
