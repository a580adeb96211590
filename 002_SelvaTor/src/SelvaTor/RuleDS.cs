/*
 * Holds user-defined mapping rules that read a user's CSV-sourced attribute values and, when the
 * conditions hold, write chosen Active Directory attribute values onto that user. A RuleDS owns a
 * list of IFpart conditions, a list of THENpart assignments and a selector that decides whether
 * all conditions or any one must pass. ApplyRuleToUser tests each IFpart against the user's
 * attribute whose CSV column matches, then runs every THENpart in order, each returning the
 * updated user for the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    public class RuleDS
    {
        public List<IFpart> ifStatements = new List<IFpart>();
        public List<THENpart> ThenStatements = new List<THENpart>();

        /// <summary>
        /// Picks how condition results combine in ApplyRuleToUser; a value other than AND or OR
        /// makes the rule change nothing.
        /// </summary>
        public ConditionLogic selector;

        /// <summary>
        /// Builds a readable sentence from the rule, e.g. one condition and one assignment gives IF
        /// (CSV)Dept [EQUAL] "Sales"  THEN SET (AD)Department TO "Sales", with the operator printed
        /// by its enum name and the selector not shown.
        /// </summary>
        public override string ToString()
        {
            string rule = "";
            string operation = "";
            string attrValues = "";

            for (int i = 0; i < ifStatements.Count; i++)
            {
                if (i == 0)
                {
                    rule = rule + "IF (CSV)" + ifStatements[i].columnName + " [" + ifStatements[i].op +
                        "] \"" + ifStatements[i].textboxValue + "\" ";
                }

                else
                {
                    rule = rule + "AND IF (CSV)" + ifStatements[i].columnName + " [" + ifStatements[i].op +
                        "] \"" + ifStatements[i].textboxValue + "\" ";
                }
            }

            for (int i = 0; i < ThenStatements.Count; i++)
            {
                if (i == 0)
                {
                    rule = rule + " THEN SET (AD)" +
                       ThenStatements[i].ADattribute.ADUC + " TO \"" +
                       ThenStatements[i].attributeValue + "\"";
                }

                else
                {
                    rule = rule + " AND SET (AD)" +
                       ThenStatements[i].ADattribute.ADUC + " TO \"" +
                       ThenStatements[i].attributeValue + "\"";
                }
            }

            return rule;
        }

        /// <summary>
        /// Returns the user after applying the THEN parts, or unchanged when the conditions fail.
        /// </summary>
        public User ApplyRuleToUser(User user)
        {
            int match = 0;
            foreach (IFpart ifstatement in ifStatements)
            {
                // First throws if the user has no attribute whose CSV column equals this
                // condition's column, so every condition column must exist on the user.
                if (ifstatement.IsTrue(
                     user.attributes.Where<ActiveDirectoryAttribute>(
                         p => p.columnInCSV == ifstatement.columnName).First().value))
                {
                    match++;
                }
            }

            switch (selector)
            {
                case ConditionLogic.AND:
                    // With no conditions, 0 equals 0 and AND applies every assignment, while OR
                    // applies none.
                    if (match == ifStatements.Count)
                    {
                        foreach (THENpart thenstatement in ThenStatements)
                        {
                            user = thenstatement.SET(user);
                        }
                    }
                    break;
                case ConditionLogic.OR:
                    if (match > 0)
                    {
                        foreach (THENpart thenstatement in ThenStatements)
                        {
                            user = thenstatement.SET(user);
                        }
                    }
                    break;
            }

            //Now User has AD attributes based on their CSV attributes

            return user;
        }
    }

    public struct IFpart
    {
        public String columnName { get; set; }
        public Operators op { get; set; }
        public String textboxValue { get; set; }
        /// <summary>
        /// Comparisons use String's default ordinal, case-sensitive matching, and an operator not
        /// listed yields false.
        /// </summary>
        public bool IsTrue(String val)
        {
            switch (op)
            {
                case Operators.EQUAL:
                    return textboxValue.Equals(val);
                case Operators.NOT_EQUAL:
                    return !textboxValue.Equals(val);
                case Operators.CONTAIN:
                    return val.Contains(textboxValue);
                case Operators.NOT_CONTAIN:
                    return !val.Contains(textboxValue);
                case Operators.IS_EMPTY:
                    return val == String.Empty;
                case Operators.IS_NOT_EMPTY:
                    return val != String.Empty;
                case Operators.BEGINS_WITH:
                    return val.StartsWith(textboxValue);
                case Operators.ENDS_WITH:
                    return val.EndsWith(textboxValue);
            }
            return false;
        }
    }

    public struct THENpart
    {
        public ActiveDirectoryAttribute ADattribute { get; set; }
        public string attributeValue { get; set; }

        /// <summary>
        /// Copies the rule's value into the shared attribute object, then keeps the user's list in
        /// step with it.
        /// </summary>
        public User SET(User user)
        {
            ADattribute.value = attributeValue;
            // An OU attribute sets the user's OU field and is only added to the list when it is
            // already present there.
            if (ADattribute.LDAP.Equals("OU")) user.OU = ADattribute.value;
            if (user.attributes.Contains(ADattribute))
            {
                // Removing and reinserting at the found index, which the type's equality decides,
                // replaces the entry while keeping its position.
                int index = user.attributes.IndexOf(ADattribute);
                user.attributes.Remove(ADattribute);
                user.attributes.Insert(index, ADattribute);
            }
            else
                if (!ADattribute.LDAP.Equals("OU")) user.attributes.Add(ADattribute);
            // memberOf is mirrored into its own field as well as the attribute list.
            if(ADattribute.LDAP.Equals("memberOf")) user.memberOf = ADattribute.value;
            return user;
        }
    }

}
