using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelvaTor
{
    /// <summary>
    /// Encrypts the secrets kept in the settings and licence files (passwords, keys): AES-256 in
    /// CBC mode with a random IV written before the cipher text. The key is derived from a fixed
    /// phrase, so any installation can read what another wrote. encrypt returns Base64 text;
    /// encryptToBytes returns the raw bytes. An empty or missing value stays empty.
    /// </summary>
    public static class Crypto
    {
        private static readonly byte[] key;

        static Crypto()
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes("SelvaTor settings protection", Encoding.ASCII.GetBytes("Bralafen.Settings"), 1000))
            {
                key = derive.GetBytes(32);
            }
        }

        public static string encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return "";
            return Convert.ToBase64String(encryptToBytes(plainText));
        }

        public static string decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return "";
            return decrypt(Convert.FromBase64String(cipherText));
        }

        public static byte[] encryptToBytes(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(plainText ?? "");
                        cs.Write(plain, 0, plain.Length);
                    }
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// Throws CryptographicException when the bytes were not written by encryptToBytes.
        /// </summary>
        public static string decrypt(byte[] cipher)
        {
            if (cipher == null || cipher.Length == 0)
                return "";
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] iv = new byte[aes.BlockSize / 8];
                if (cipher.Length < iv.Length)
                    throw new CryptographicException("Encrypted value is too short");
                Array.Copy(cipher, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(cipher, iv.Length, cipher.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
