/*
 * Encrypts strings to Base64 text and back with DES, using the same fixed byte array as both key
 * and IV, so Decrypt reverses Encrypt for any non-empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelvaTor
{
    public static class Security
    {
        static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");

        public static string Encrypt(string originalString)
        {
            if (String.IsNullOrEmpty(originalString))
            {
                throw new ArgumentNullException("The string which needs to be encrypted can not be null.");
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write);
            // Text is written as UTF-8 without a BOM, and FlushFinalBlock adds PKCS7 padding. For
            // example, 5 bytes become one 8-byte block and 12 Base64 characters, while 8 bytes
            // become 16.
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(originalString);
            writer.Flush();
            cryptoStream.FlushFinalBlock();
            writer.Flush();
            // GetBuffer may include unused capacity, so only the first Length bytes are encoded.
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }

        public static string Decrypt(string cryptedString)
        {
            if (String.IsNullOrEmpty(cryptedString))
            {
                throw new ArgumentNullException
                   ("The string which needs to be decrypted can not be null.");
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
            CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read);
            // The reader decodes UTF-8, matching the writer in Encrypt.
            StreamReader reader = new StreamReader(cryptoStream);
            return reader.ReadToEnd();
        }
    }
}
