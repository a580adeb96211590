namespace PasswordEncoder
{
    /// <summary>
    /// Encrypts the passwords that the older programs keep in their templates. The encrypted text
    /// is the same as SelvaTor.Crypto.encrypt gives, so either side can read the other's values.
    /// </summary>
    public class PasswordEncoder
    {
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// Encrypts the password, keeps the result in EncryptedPassword and returns it.
        /// </summary>
        public string EncryptWithByteArray(string password)
        {
            EncryptedPassword = SelvaTor.Crypto.encrypt(password);
            return EncryptedPassword;
        }

        /// <summary>
        /// Decrypts EncryptedPassword.
        /// </summary>
        public string DecryptWithByteArray()
        {
            return SelvaTor.Crypto.decrypt(EncryptedPassword);
        }

        public static string encrypt(string password)
        {
            return new PasswordEncoder().EncryptWithByteArray(password);
        }
    }
}
