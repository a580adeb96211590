/*
 * Tests one column value against ConditionValue using the chosen operator.
 */
using System;
using System.Linq;

namespace SelvaTor
{
    public class RuleCondition
    {
        public String ColumnName { get; set; }
        public Operators op { get; set; }
        public String ConditionValue { get; set; }

        public bool IsTrue(String val)
        {
            switch (op)
            {
                case Operators.EQUAL:
                    // Equality is ordinal and case-sensitive, and a null ConditionValue throws
                    // here.
                    return ConditionValue.Equals(val);
                case Operators.NOT_EQUAL:
                    return !ConditionValue.Equals(val);
                case Operators.CONTAIN:
                    // Contains is ordinal, while StartsWith and EndsWith below use the current
                    // culture. A null val throws in all four cases. Example: "Sales Dept" contains
                    // "Dept" is true.
                    return val.Contains(ConditionValue);
                case Operators.NOT_CONTAIN:
                    return ! val.Contains(ConditionValue);
                case Operators.IS_EMPTY:
                    // The two emptiness tests ignore ConditionValue and treat null and
                    // whitespace-only values as empty.
                    return String.IsNullOrWhiteSpace(val);
                case Operators.IS_NOT_EMPTY:
                    return ! String.IsNullOrWhiteSpace(val);
                case Operators.BEGINS_WITH:
                    return val.StartsWith(ConditionValue);
                case Operators.ENDS_WITH:
                    return val.EndsWith(ConditionValue);
            }
            // Any operator not listed above yields false.
            return false;
        }

        public override string ToString()
        {
            return string.Format("'{0}' [{1}] '{2}'", ColumnName, op, ConditionValue);
        }
    }
}
