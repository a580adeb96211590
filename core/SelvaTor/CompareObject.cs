/*
 * Compares two lists of the same type position by position, judging items equal when every public
 * property has the same trimmed string form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SelvaTor
{
public static class CompareObject
{
        /// <summary>
        /// Two null lists are equal; one null or a count difference is unequal. Each item is paired
        /// with the item at the same position in list2 and compared property by property.
        /// </summary>
        public static bool CompareList<T>(this List<T> list1, List<T> list2)
        {
            if ((list1 == null && list2 != null) || (list2 == null && list1 != null))
                return false;
            if (list1 == null && list2 == null)
                return true;
            if (list1.Count != list2.Count)
                return false;
            bool isMatch = true;
            int index = 0;
            foreach (T item1 in list1)
            {
                // Items are paired by index, so the same elements in a different order count as
                // unequal.
                T item2 = list2.ElementAt(index++);

                Type type = typeof(T);

                if ((item1 == null && item2 != null) || (item2 == null && item1 != null))
                {
                    isMatch = false;
                    break;
                }

                // Both items are null here, which counts as a match, and the property walk is
                // skipped.
                if (item1 == null)
                    continue;

                foreach (PropertyInfo pi in type.GetProperties())
                {
                    // A property named ExtensionData is never compared.
                    if (pi.Name != "ExtensionData")
                    {
                        string value1 = string.Empty;
                        string value2 = string.Empty;

                        if (type.GetProperty(pi.Name).GetValue(item1, null) != null)
                            value1 = type.GetProperty(pi.Name).GetValue(item1, null).ToString();

                        if (type.GetProperty(pi.Name).GetValue(item2, null) != null)
                            value2 = type.GetProperty(pi.Name).GetValue(item2, null).ToString();

                        if (value1.Trim() != value2.Trim())
                        {
                            isMatch = false;
                            // This break leaves only the property loop. The outer loop goes on,
                            // but isMatch, once false, never becomes true again.
                            break;
                        }
                    }
                }
            }
            return isMatch;
        }

}
}
