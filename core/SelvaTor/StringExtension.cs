/*
 * Returns true only for a string that is neither null nor empty. Whitespace-only text counts as
 * filled.
 */
namespace SelvaTor
{
  public  static class StringExtension
    {
            public static bool StrinRequiredField(this string str)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return false;
                }
                return true;
            }
    }
}
