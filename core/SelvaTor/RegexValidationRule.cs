/*
 * A WPF validation rule built from a case-insensitive pattern. A value fails with ErrorMessage
 * when it is null or the pattern matches anywhere in its text; otherwise it passes.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace SelvaTor
{
    public class RegexValidationRule : ValidationRule
    {
        private string pattern;
        private Regex regex;
        public string Pattern
        {
            get
            {
                return pattern;
            }

            set
            {
                pattern = value;
                // The regex is built only in this setter, so Pattern must be set before Validate
                // runs. Otherwise regex is still null.
                regex = new Regex(pattern, RegexOptions.IgnoreCase);
            }
        }

        public string ErrorMessage { get; set; }

        public RegexValidationRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null || regex.Match(value.ToString()).Success)
                return new ValidationResult(false, ErrorMessage);
            else
                return new ValidationResult(true, null);
        }
    }
}
