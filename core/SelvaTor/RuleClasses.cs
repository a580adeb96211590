/*
 * Holds a rule that tests a ZNUser's CSV-sourced attributes with IFpart conditions and, when they
 * match under the AND/OR selector, applies THENpart assignments to Active Directory attributes.
 * ApplyRuleToUser looks up each condition's column among the user's attributes and counts the
 * matches. It then passes the user through each THEN assignment in order.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
	public class RuleDS
	{		
		public ConditionLogic selector;

		public List<IFpart> ifStatements = new List<IFpart>();
		public List<THENpart> ThenStatements = new List<THENpart>();
		
		public override string ToString()
		{
			string rt = "";
			// Builds text such as IF (CSV)Dept [EQUAL] "IT" THEN SET (AD)Title TO "Lead"; every
			// condition and assignment after the first is prefixed with AND.
			for (int i = 0; i < ifStatements.Count; i++)
			{
				if (i == 0)
				{
					rt = rt + "IF (CSV)" + ifStatements[i].columnName + " [" + ifStatements[i].op.ToString() + "] \"" + ifStatements[i].textboxValue + "\" ";
				}
				else
				{
					rt = rt + "AND IF (CSV)" + ifStatements[i].columnName + " [" + ifStatements[i].op.ToString() + "] \"" + ifStatements[i].textboxValue + "\" ";
				}
			}
			for (int i = 0; i < ThenStatements.Count; i++)
			{
				if (i == 0)
				{
					rt = rt + " THEN SET (AD)" + ThenStatements[i].ADattribute.ADUC + " TO \"" + ThenStatements[i].attributeValue + "\"";
				}
				else
				{
					rt = rt + " AND SET (AD)" + ThenStatements[i].ADattribute.ADUC + " TO \"" + ThenStatements[i].attributeValue + "\"";
				}
			}
			return rt;
		}

		public ZNUser ApplyRuleToUser(ZNUser user)
		{
			int matchedCount = 0;
			foreach (var ifstatement in ifStatements)
			{
				// First throws InvalidOperationException when no user attribute has the
				// condition's column; every condition is evaluated, with no short-circuit.
				if (ifstatement.IsTrue(user.attributes.Where(p => p.columnInCSV == ifstatement.columnName).First().value))
					matchedCount++;
			}
			// With three conditions and two matches, AND applies nothing and OR applies every THEN
			// part. With no conditions, AND applies them (0 equals 0) and OR does not.
			switch (selector)
			{
				case ConditionLogic.AND:
					if (matchedCount == ifStatements.Count)
					{
						foreach (var then in ThenStatements)
							user = then.SET(user);
					}
					break;
				case ConditionLogic.OR:
					if (matchedCount > 0)
					{
						foreach (var then in ThenStatements)
							user = then.SET(user);
					}
					break;
				default:
					break;
			}
			return user;
		}
	}
	public struct IFpart
	{
		public string columnName { get; set; }
		public Operators op { get; set; }
		public string textboxValue { get; set; }

		/// <summary>
		/// Unlike RuleCondition.IsTrue, IS_EMPTY is true only for the empty string, so whitespace
		/// or null counts as not empty.
		/// </summary>
		public bool IsTrue(string val)
		{
			switch (op)
			{
				case Operators.EQUAL:					
					return textboxValue.Equals(val);
				case Operators.NOT_EQUAL:
					return !(textboxValue.Equals(val));
				case Operators.CONTAIN:					
					return val.Contains(textboxValue);					
				case Operators.NOT_CONTAIN:
					return !(val.Contains(textboxValue));
				case Operators.IS_EMPTY:					
					return val == string.Empty;					
				case Operators.IS_NOT_EMPTY:
					return val != string.Empty;
				case Operators.BEGINS_WITH:
					return val.StartsWith(textboxValue);
				case Operators.ENDS_WITH:
					return val.EndsWith(textboxValue);
				default:
					return false;
			}
		}
	}
	public struct THENpart
	{
		public ActiveDirectoryAttribute ADattribute { get; set; }
		public string attributeValue { get; set; }

		/// <summary>
		/// Sets the attribute's value and mirrors OU and memberOf onto the user's own fields. An
		/// equal attribute already in the list is replaced in place (removed, then inserted at its
		/// old index); otherwise the attribute is appended, except OU, which is never appended.
		/// LDAP names match case-sensitively.
		/// </summary>
		public ZNUser SET(ZNUser user)
		{
			ADattribute.value = attributeValue;
			if (ADattribute.LDAP.Equals("OU"))
			{
				user.OU = ADattribute.value;
			}
			if (user.attributes.Contains(ADattribute))
			{
				var index = user.attributes.IndexOf(ADattribute);
				user.attributes.Remove(ADattribute);
				user.attributes.Insert(index, ADattribute);
			}
			else if (!ADattribute.LDAP.Equals("OU"))
			{
				user.attributes.Add(ADattribute);
			}
			if (ADattribute.LDAP.Equals("memberOf"))
			{
				user.memberOf = ADattribute.value;
			}
			return user;
		}
	}
}
