/*
 * Pairs a CSV column name with an AdUserProperty and compares two pairs by value.
 */
using System;
using ZNManagerIntegration;

namespace SelvaTor
{
    public class ColumnMap
    {
        public ColumnMap(String p1, AdUserProperty p2)
        {
            CsvColumn = p1;
            AdAttributeName = p2;
            
        }
        public string CsvColumn { get; set; }

        public AdUserProperty AdAttributeName { get; set; }

        public override bool Equals(object obj)
        {
            // Any object that is not a ColumnMap, null included, is unequal; otherwise both fields
            // must match, and the column name is compared as an ordinal string.
            if (obj == null || !(obj is ColumnMap)) {
                return false;
            }
            ColumnMap c = (ColumnMap) obj;
            return CsvColumn == c.CsvColumn && AdAttributeName == c.AdAttributeName;
        }
    }
}
