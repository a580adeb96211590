/*
 * A rule is a list of column conditions joined by one AND/OR selector, plus a template to apply
 * when they match.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SelvaTor
{
    public class Rule
    {
        public IList<RuleCondition> ifStatements = new List<RuleCondition>();
        public ConditionLogic selector;

        public Template RuleTemplate { get; set; }

        public override string ToString()
        {
            String conditionStr = "";
            for (int i = 0; i < ifStatements.Count; i++ )
            {
               string cs = ifStatements[i].ToString();
                // The selector goes between conditions, e.g. 'Dept' [EQUAL] 'IT' AND 'City'
                // [CONTAIN] 'York'.
                if (i > 0) cs = " " + selector.ToString() + " " + cs;
                conditionStr += cs;
            }


            return  String.Format("IF {0} then apply template: '{1}'", conditionStr, RuleTemplate == null ? "" : RuleTemplate.Name) ;
        }

        /// <summary>
        /// Conditions whose column is absent from the map are skipped. Under AND, the first failing
        /// condition returns false; under OR, the first passing one returns true. Otherwise the
        /// result of the last evaluated condition is returned, or false when none was evaluated.
        /// Example: AND with A passing and B's column missing returns true.
        /// </summary>
        internal bool matchColumns(IDictionary<String, String> columnValueMap)
        {
            bool pass = false;
            foreach (RuleCondition c in ifStatements)
            {
                if (columnValueMap.ContainsKey(c.ColumnName))
                {
                    pass = c.IsTrue(columnValueMap[c.ColumnName]);
                    if (pass)
                    {
                        if (selector == ConditionLogic.AND) continue;
                        else return true;
                    }
                    else
                    {
                        if (selector == ConditionLogic.OR) continue;
                        else return false;
                    }
                }
            }
            return pass;
        }
    }
}
