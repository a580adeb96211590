/*
 * Group kinds, security or distribution, numbered 0 and 1.
 */
namespace SelvaTor
{
    public enum GroupType
    {
        Security = 0,
        Distribution = 1
    }
}
