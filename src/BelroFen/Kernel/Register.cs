using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelroFen.Kernel
{
    /// <summary>
    /// Encrypts the account passwords kept in the calendar list (AccountInfo.PasswordEncrypted),
    /// so that they are never stored in plain text.
    /// </summary>
    internal static class Register
    {
        /// <summary>
        /// Salt for turning a pass key into an AES key. Fixed, so saved passwords stay readable.
        /// </summary>
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("BelroFen.Register");

        /// <summary>
        /// The key every saved account password is encrypted with.
        /// </summary>
        public static string PassKey
        {
            get { return "BelroFen-Accounts-7Q2kP9"; }
        }

        /// <summary>
        /// Encrypts the text with AES under a key made from the pass key. The result is Base64
        /// (a fresh random IV followed by the cipher text), so it can be stored as XML text. Null
        /// stays null.
        /// </summary>
        public static string Encrypt(string plain, string key)
        {
            if (plain == null)
            {
                return null;
            }
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plain);
                        crypto.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Decrypts what Encrypt returned under the same pass key. Null stays null.
        /// </summary>
        public static string Decrypt(string cipher, string key)
        {
            if (cipher == null)
            {
                return null;
            }
            byte[] data = Convert.FromBase64String(cipher);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        /// <summary>
        /// AES-256 with the key derived from the pass key (PBKDF2).
        /// </summary>
        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(key, salt, 1000))
            {
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }
    }
}
