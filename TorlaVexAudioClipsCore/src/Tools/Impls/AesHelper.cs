/*
 * AES helper whose byte and string overloads all end in one CreateTransform call. Shorter
 * overloads fill in the missing IV with the key, and the missing key with the lower-case package
 * name. String overloads encode the text with Encoding and exchange the cipher text as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// Aes帮助类：密钥与向量按 Encoding 取字节，不足补零、超出截断（密钥 32 字节，向量 16 字节）；
    /// 未给密钥时用程序包名，未给向量时用密钥；字符串结果为 Base64
    /// </summary>
    public class AesHelper : IAesHelper
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public PaddingMode Padding { get; set; } = PaddingMode.PKCS7;
        public CipherMode Mode { get; set; } = CipherMode.CBC;

        private static string DefaultKey => AppInfo.Current.PackageNameLower;

        /// <summary>
        /// Fits a string to an exact byte length: a 40-byte key is cut to 32, and a 5-byte IV gets
        /// 11 zero bytes appended.
        /// </summary>
        private byte[] ToBytes(string value, int length)
        {
            var bytes = new byte[length];
            var src = Encoding.GetBytes(value ?? string.Empty);
            Array.Copy(src, bytes, Math.Min(src.Length, length));
            return bytes;
        }

        /// <summary>
        /// Padding, Mode and Encoding are read on every call, so changing them affects later calls
        /// only.
        /// </summary>
        private ICryptoTransform CreateTransform(string key, string iv, bool encrypt)
        {
            using var aes = Aes.Create();
            aes.Padding = Padding;
            aes.Mode = Mode;
            aes.Key = ToBytes(key, 32);
            aes.IV = ToBytes(iv, 16);
            return encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        public byte[] Encrypt(byte[] buffer, string key, string iv)
        {
            using var transform = CreateTransform(key, iv, true);
            return transform.TransformFinalBlock(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The key doubles as the IV, so the IV is the first 16 bytes of the key's bytes.
        /// </summary>
        public byte[] Encrypt(byte[] buffer, string key) => Encrypt(buffer, key, key);

        public byte[] Encrypt(byte[] buffer) => Encrypt(buffer, DefaultKey);

        public byte[] Decrypt(byte[] buffer, string key, string iv)
        {
            using var transform = CreateTransform(key, iv, false);
            return transform.TransformFinalBlock(buffer, 0, buffer.Length);
        }

        public byte[] Decrypt(byte[] buffer, string key) => Decrypt(buffer, key, key);

        public byte[] Decrypt(byte[] buffer) => Decrypt(buffer, DefaultKey);

        /// <summary>
        /// Encrypt turns the text into bytes with Encoding and returns Base64; the matching Decrypt
        /// must use the same Encoding, key and IV.
        /// </summary>
        public string Encrypt(string value, string key, string iv) => Convert.ToBase64String(Encrypt(Encoding.GetBytes(value), key, iv));

        public string Encrypt(string value, string key) => Encrypt(value, key, key);

        public string Encrypt(string value) => Encrypt(value, DefaultKey);

        /// <summary>
        /// Reverses the string Encrypt: Base64 is decoded first, and the decrypted bytes are read
        /// back with Encoding.
        /// </summary>
        public string Decrypt(string value, string key, string iv) => Encoding.GetString(Decrypt(Convert.FromBase64String(value), key, iv));

        public string Decrypt(string value, string key) => Decrypt(value, key, key);

        public string Decrypt(string value) => Decrypt(value, DefaultKey);
    }
}
