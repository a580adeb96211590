/*
 * A plain settings holder: a password length and four flags for which character classes a password
 * must include.
 */
using System.Web;

namespace SelvaTor
{
    public class PasswordPolicy
    {
        public int Length {get; set;}
        public bool LowerCaseRequired { get; set; }
        public bool UpperCaseRequired { get; set; }
        public bool NumbersRequired { get; set; }
        public bool SymbolsRequired { get; set; }
    }
}
