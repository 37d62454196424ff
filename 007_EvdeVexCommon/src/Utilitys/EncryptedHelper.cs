using System;
using System.Security.Cryptography;
using System.Text;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Base64 encoding of request payloads and the MD5 hashes of digest login.
    /// </summary>
    public static class EncryptedHelper
    {
        public static string GetBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        public static string GetBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex, as digest authentication uses it.
        /// </summary>
        public static string GetMD5(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
