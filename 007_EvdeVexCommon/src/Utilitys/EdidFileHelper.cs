/*
 * Loads EDID data as a list of hex byte strings, and ConvertHexListToBytes turns such a list back
 * into bytes. The reader chooses between text and binary from the file's content, not from its
 * extension.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// EDID 文件读取：文本文件中的十六进制字节（以空白或逗号分隔，可带 0x 前缀），否则按二进制文件逐字节读取
    /// </summary>
    public static class EdidFileHelper
    {
        public static ArrayList EDIDFileReader(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            ArrayList list = new ArrayList();
            string[] tokens = System.Text.Encoding.ASCII.GetString(data).Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // An empty file has no tokens, so it takes the binary path and returns an empty list.
            bool isText = tokens.Length > 0;
            foreach (string token in tokens)
            {
                // A single token that is not one or two hex digits sends the whole file down the
                // binary path.
                isText &= Regex.IsMatch(token, "^(0[xX])?[0-9A-Fa-f]{1,2}$");
            }
            if (isText)
            {
                foreach (string token in tokens)
                {
                    // Prefixes are removed but single digits are kept as they are, so "0xA"
                    // becomes "A", which Convert.ToByte still reads as 10.
                    list.Add(token.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? token.Substring(2) : token);
                }
            }
            else
            {
                foreach (byte b in data)
                {
                    list.Add(b.ToString("X2"));
                }
            }
            return list;
        }

        public static byte[] ConvertHexListToBytes(ArrayList hexList)
        {
            byte[] bytes = new byte[hexList.Count];
            for (int i = 0; i < hexList.Count; i++)
            {
                // Every element must be a string of hex digits that fits in a byte; "3F" gives 63.
                bytes[i] = Convert.ToByte((string)hexList[i], 16);
            }
            return bytes;
        }
    }
}
