/*
 * Whether groups are based on organization structure or on an AD attribute.
 */
namespace SelvaTor
{
    public enum GroupBase
    {
        OrganizationStructure = 0,
        ADAttribute = 1
    }
}
