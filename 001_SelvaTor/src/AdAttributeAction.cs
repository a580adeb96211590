/*
 * Four ways to write an attribute value: replace, append, prepend or clear.
 */
namespace SelvaTor
{
    public enum AdAttributeAction
    {
        Replace = 0,
        Append = 1,
        Prepend = 2,
        Clear = 3
    }
}
