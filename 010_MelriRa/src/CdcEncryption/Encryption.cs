using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CdcEncryption
{
    /// <summary>
    /// Encrypts and decrypts the console's registry values with a text key: AES, the key being the
    /// SHA-256 of the key text, the IV stored before the cipher text, all in Base64.
    /// </summary>
    public static class Encryption
    {
        public static string Encrypt(string clearText, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = KeyBytes(key);
                aes.GenerateIV();
                using (MemoryStream mem = new MemoryStream())
                {
                    mem.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(mem, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] clear = Encoding.UTF8.GetBytes(clearText);
                        crypto.Write(clear, 0, clear.Length);
                    }
                    return Convert.ToBase64String(mem.ToArray());
                }
            }
        }

        /// <summary>
        /// Throws on text that was not encrypted with this key.
        /// </summary>
        public static string Decrypt(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = KeyBytes(key);
                aes.IV = iv;
                using (MemoryStream mem = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (CryptoStream crypto = new CryptoStream(mem, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static byte[] KeyBytes(string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
        }
    }
}
