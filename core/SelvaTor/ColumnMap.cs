/*
 * Pairs a CSV column name with the AdUserProperty it fills; two maps are equal only when the
 * column names match exactly (ordinal, case-sensitive) and the properties are equal.
 */
namespace SelvaTor
{
    public class ColumnMap
    {
        public ColumnMap(string csvColumn, AdUserProperty adAttributeName)
        {
            CsvColumn = csvColumn;
            AdAttributeName = adAttributeName;
        }

        public string CsvColumn { get; set; }

        public AdUserProperty AdAttributeName { get; set; }

        /// <summary>
        /// Null or any object that is not a ColumnMap compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ColumnMap))
            {
                return false;
            }
            ColumnMap other = (ColumnMap)obj;
            return CsvColumn == other.CsvColumn && AdAttributeName == other.AdAttributeName;
        }
    }
}
