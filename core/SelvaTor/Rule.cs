/*
 * Models a rule that applies a Template when CSV column values satisfy a list of conditions joined
 * by a single AND/OR selector. matchColumns evaluates each RuleCondition against a row's
 * column-to-value map, and ToString renders the rule as readable text.
 */
using System.Collections.Generic;

namespace SelvaTor
{  
    public class Rule
    {
        public Template RuleTemplate { get; set; }

        public IList<RuleCondition> ifStatements = new List<RuleCondition>();
        public ConditionLogic selector;

        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < ifStatements.Count; i++)
            {
                var rs = ifStatements[i].ToString();
                // For example, conditions A and B with selector OR render as "IF A OR B then apply
                // template: 'Name'".
                if (i > 0)
                    rs = " " + selector.ToString() + " " + rs;
                s += rs;
            }
            return string.Format("IF {0} then apply template: '{1}'", s,RuleTemplate == null ? "" : RuleTemplate.Name);
        }

        /// <summary>
        /// Conditions whose column is missing from the map are skipped. OR returns true at the
        /// first passing condition, and AND returns false at the first failing one. Otherwise the
        /// last evaluated result is returned, so an empty list or no matching columns gives false.
        /// For example, AND over [true, missing, true] returns true.
        /// </summary>
        public bool matchColumns(IDictionary<string, string> columnValueMap)
        {
            bool ret = false;
            foreach (var ifStatement in ifStatements)
            {
                if (columnValueMap.ContainsKey(ifStatement.ColumnName))
                {
                    ret = ifStatement.IsTrue(columnValueMap[ifStatement.ColumnName]);
                    if (ret)
                    {
                        if (selector == ConditionLogic.OR)
                        {
                            return true;
                        }
                        continue;
                    }
                    else
                    {
                        if (selector == ConditionLogic.AND)
                        {
                            return false;
                        }
                    }
                }
            }
            return ret;
        }
    }

    public class RuleCondition
    {
        public string ColumnName { get; set; }

        public Operators op { get; set; }

        public string ConditionValue { get; set; }

        /// <summary>
        /// EQUAL and CONTAIN compare ordinally and case-sensitively, while StartsWith and EndsWith
        /// use the current culture. IS_EMPTY also treats whitespace-only values as empty. A null
        /// value makes the CONTAIN, NOT_CONTAIN, BEGINS_WITH and ENDS_WITH cases throw.
        /// </summary>
        public bool IsTrue(string val)
        {
            switch (op)
            {
                case Operators.EQUAL:
                    return ConditionValue.Equals(val);                 
                case Operators.NOT_EQUAL:
                    return !(ConditionValue.Equals(val));                   
                case Operators.CONTAIN:
                    return val.Contains(ConditionValue);
                case Operators.NOT_CONTAIN:
                    return !(val.Contains(ConditionValue));
                case Operators.IS_EMPTY:
                    return string.IsNullOrWhiteSpace(val);
                case Operators.IS_NOT_EMPTY:
                    return !string.IsNullOrWhiteSpace(val);
                case Operators.BEGINS_WITH:
                    return val.StartsWith(ConditionValue);
                case Operators.ENDS_WITH:
                    return val.EndsWith(ConditionValue);
                default:
                    return false;
            }
        }

        public override string ToString()
        {
            return string.Format("'{0}' [{1}] '{2}'", ColumnName, op, ConditionValue);
        }
    }
}
