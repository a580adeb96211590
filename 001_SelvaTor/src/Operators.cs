/*
 * Comparison operators for conditions: equality, containment, emptiness, and prefix or suffix
 * tests.
 */
namespace SelvaTor
{
    public enum Operators
    {
        EQUAL = 0,
        NOT_EQUAL = 1,
        CONTAIN = 2,
        NOT_CONTAIN = 3,
        IS_EMPTY = 4,
        IS_NOT_EMPTY = 5,
        BEGINS_WITH = 6,
        ENDS_WITH = 7
    }
}
