using System.Collections.Generic;
using System.Security.Cryptography;

namespace SelvaTor
{
    /// <summary>
    /// Makes random passwords from a cryptographic random source.
    /// </summary>
    public class RandomStringGenerator
    {
        private const string Lower = "abcdefghijklmnopqrstuvwxyz";
        private const string Upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Numbers = "0123456789";
        private const string Specials = "!#$%&*+-=?@_";

        private readonly RandomNumberGenerator random = new RNGCryptoServiceProvider();

        /// <summary>
        /// A string of the given length from the chosen character kinds, holding at least one
        /// character of each chosen kind when the length allows. No kind chosen gives "".
        /// </summary>
        public string NextString(int length, bool lowercase, bool uppercase, bool numbers, bool specials)
        {
            List<string> kinds = new List<string>();
            if (lowercase) kinds.Add(Lower);
            if (uppercase) kinds.Add(Upper);
            if (numbers) kinds.Add(Numbers);
            if (specials) kinds.Add(Specials);
            if (kinds.Count == 0 || length <= 0)
                return "";

            string all = string.Concat(kinds);
            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                string pool = i < kinds.Count ? kinds[i] : all;
                chars[i] = pool[next(pool.Length)];
            }
            // Shuffle, so the characters that guarantee each kind are not always in front.
            for (int i = length - 1; i > 0; i--)
            {
                int j = next(i + 1);
                char c = chars[i];
                chars[i] = chars[j];
                chars[j] = c;
            }
            return new string(chars);
        }

        private int next(int max)
        {
            byte[] bytes = new byte[4];
            random.GetBytes(bytes);
            return (int)(System.BitConverter.ToUInt32(bytes, 0) % (uint)max);
        }
    }
}
