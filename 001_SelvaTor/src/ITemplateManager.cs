/*
 * Manages the template tree: a root container with separate hire and term root containers, lookup
 * of hire and term templates by name, adding, updating and deleting templates, and listing all of
 * them.
 */
namespace SelvaTor
{
    public interface ITemplateManager
    {
        ITemplate getRootContainer();

        ITemplate getHireRootContainer();

        ITemplate getTermRootContainer();

        ITemplate getHireTemplate(string templateName);

        ITemplate getTermTemplate(string templateName);

        void addOrUpdateTemplate(ITemplate parent, ITemplate template);

        void addOrUpdateTemplate(ITemplate template);

        void deleteTemplate(string templateName, TemplateType typ);

        ITemplate[] getAllTemplates();

        void addNewTemplate(ITemplate parent, ITemplate template);

        void updateTemplate(ITemplate template);
    }
}
