using System;
using System.Security.Cryptography;
using System.Text;

namespace SeldeRen.DragDrop.Encryption
{
    /// <summary>
    /// Triple DES with a fixed key and IV: one text always gives the same cipher text, written as hex digits.
    /// </summary>
    public static class TripleDES
    {
        private static readonly byte[] _key = Encoding.ASCII.GetBytes("SeldeRen.DragDrop.Key.24");
        private static readonly byte[] _iv = Encoding.ASCII.GetBytes("coDDU.IV");

        /// <summary>
        /// Encrypts <paramref name="text"/> and returns the cipher text as hex digits.
        /// </summary>
        public static string EncryptAsString(string text)
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher = Transform(plain, true);
            return BitConverter.ToString(cipher).Replace("-", string.Empty);
        }

        /// <summary>
        /// Decrypts the hex cipher text <paramref name="cipherText"/> made by <see cref="EncryptAsString"/>.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            byte[] cipher = new byte[cipherText.Length / 2];
            for (int i = 0; i < cipher.Length; i++)
            {
                cipher[i] = Convert.ToByte(cipherText.Substring(i * 2, 2), 16);
            }
            return Encoding.UTF8.GetString(Transform(cipher, false));
        }

        private static byte[] Transform(byte[] data, bool encrypt)
        {
            using (System.Security.Cryptography.TripleDES des = System.Security.Cryptography.TripleDES.Create())
            using (ICryptoTransform transform = encrypt ? des.CreateEncryptor(_key, _iv) : des.CreateDecryptor(_key, _iv))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
