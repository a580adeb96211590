/*
 * Template kinds: hire, term or container, numbered 0 to 2.
 */
namespace SelvaTor
{
    public enum TemplateType
    {
        HIRE = 0,
        TERM = 1,
        CONTAINER = 2
    }
}
