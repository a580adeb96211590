/*
 * UI item kinds: hire template, term template, user or configuration.
 */
namespace SelvaTor
{
    public enum UiItemType
    {
        TEMPLATE_HIRE = 0,
        TEMPLATE_TERM = 1,
        USER = 2,
        CONFIG = 3
    }
}
