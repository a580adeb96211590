/*
 * Value types for template items; numbering starts at 1, not 0.
 */
namespace SelvaTor
{
    public enum TemplateDataType
    {
        STRING = 1,
        INTEGER = 2,
        BOOLEAN = 3,
        MULTIPLE_CHOICES = 4,
        SERIALIZABLE = 5,
        DATETIME = 6,
        MACRO = 7
    }
}
