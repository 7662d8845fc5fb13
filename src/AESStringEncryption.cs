/*
 * Encrypts and decrypts strings with AES under one key and IV fixed in the class. Text goes to
 * UTF-8 bytes, through Transform, then to Base64, and DecryptString reverses each step.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FolderLockerFree
{
    /// <summary>
    /// AES with the class's own key and IV; the encrypted text is Base64, fit for a registry string.
    /// </summary>
    public class AESStringEncryption
    {
        /// <summary>
        /// 32 ASCII bytes, so Aes runs with a 256-bit key; the 16-byte IV matches the AES block
        /// size.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("FolderLocker.StoredPassword.Key!");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("FolderLocker.IV!");

        public string EncryptString(string plainText)
        {
            return Convert.ToBase64String(Transform(true, Encoding.UTF8.GetBytes(plainText)));
        }

        public string DecryptString(string cipherText)
        {
            return Encoding.UTF8.GetString(Transform(false, Convert.FromBase64String(cipherText)));
        }

        private static byte[] Transform(bool encrypt, byte[] data)
        {
            // Aes.Create defaults to CBC with PKCS7 padding, so the three UTF-8 bytes of "abc" pad
            // to one 16-byte block, which is 24 Base64 characters.
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor(Key, IV) : aes.CreateDecryptor(Key, IV))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
