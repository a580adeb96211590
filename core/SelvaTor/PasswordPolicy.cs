/*
 * Plain settings for a password rule: a length value and four flags for required character kinds.
 */
namespace SelvaTor
{
    public class PasswordPolicy
    {
        public int Length { get; set; }
        public bool LowerCaseRequired { get; set; }
        public bool UpperCaseRequired { get; set; }
        public bool NumbersRequired { get; set; }
        public bool SymbolsRequired { get; set; }
    }
}
