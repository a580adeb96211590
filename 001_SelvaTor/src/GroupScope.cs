/*
 * Group scope choices, global or universal, numbered 0 and 1.
 */
namespace SelvaTor
{
    public enum GroupScope
    {
        Global = 0,
        Universal = 1
    }
}
