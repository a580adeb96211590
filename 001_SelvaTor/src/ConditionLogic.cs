/*
 * How several conditions combine: all must hold (AND) or any (OR).
 */
namespace SelvaTor
{
    public enum ConditionLogic
    {
        AND = 0,
        OR = 1
    }
}
