namespace SelvaTor
{
    /// <summary>
    /// The Country class is mainly used in profile field editing,
    /// it represents a country code of two digital letters and full name
    /// </summary>
    public class Country
    {
        public string TwoDigitCode { get; set; }
        public string Name { get; set; }
        public int CodeNumber { get; set; }

        /// <summary>
        /// No checks are made here; code, name and number are stored exactly as passed, null
        /// included.
        /// </summary>
        public Country(string code, string name, int number)
        {
            TwoDigitCode = code;
            Name = name;
            CodeNumber = number;
        }
    }
}
