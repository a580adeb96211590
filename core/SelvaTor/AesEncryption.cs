/*
 * Encrypts a string with AES in CBC mode with PKCS7 padding and returns the Base64 ciphertext
 * together with the Base64 IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace SelvaTor
{
    public class AesEncryption
    {
        public static string key = "YOUR_16_BYTE_KEY";
        public static (string, string) Encrypt(string plainText, string key)
        {
            using (var aes = Aes.Create())
            {
                // The key's UTF-8 bytes must be 16, 24 or 32 long, or setting Key throws.
                aes.Key = System.Text.Encoding.UTF8.GetBytes(key);
                aes.GenerateIV(); // Generate a random IV for each encryption
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                var ms = new MemoryStream();
                using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                using (var sw = new StreamWriter(cs))
                {
                    sw.Write(plainText);
                }

                // Read only after the writers are disposed, which flushes the final padded block.
                // The returned IV must be kept with the ciphertext to decrypt it.
                var encryptedBytes = ms.ToArray();
                var encryptedText = Convert.ToBase64String(encryptedBytes);
                var ivString = Convert.ToBase64String(aes.IV);

                return (encryptedText, ivString);
            }
        }

       
    }
}
