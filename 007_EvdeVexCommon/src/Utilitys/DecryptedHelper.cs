using System;
using System.Text;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Decodes the Base64 fields of device replies.
    /// </summary>
    public static class DecryptedHelper
    {
        public static string FromBase64ToString(string text)
        {
            return Encoding.UTF8.GetString(FromBase64ToBytes(text));
        }

        public static byte[] FromBase64ToBytes(string text)
        {
            return Convert.FromBase64String(text);
        }
    }
}
