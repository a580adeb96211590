using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SelvaTor
{
    /// <summary>
    /// Keeps one MD5 hex digest in static state, shared by the whole process.
    /// </summary>
    public static class MD5Hashing
    {
        /// <summary>
        /// Get Or Set the current Md5 hash used in the notification
        /// </summary>
        public static string MD5CurrentHash { get; set; }

        /// <summary>
        /// Calculate MD5 hash with the unique id which will be used to
        /// verify  local server identity
        /// </summary>
        /// <param name="input">input used to calculate md5 hash</param>
        public static void CalculateMD5Hash(string input)
        {
            // Use input string to calculate MD5 hash
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // ASCII encoding turns every non-ASCII character into '?', so inputs that differ only
            // in such characters produce the same hash.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Uppercase hex at 2 characters per byte, so the result is always 32 characters.
                sb.Append(hash[i].ToString("X2"));
            }

            MD5CurrentHash = sb.ToString();
        }
    }
}
