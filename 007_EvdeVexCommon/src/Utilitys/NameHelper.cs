/*
 * Maps each character of a name to at most one output character, so the code is never longer than
 * the name. A non-ASCII character's letter comes from where its two-byte GB2312 value falls among
 * areaCodes.
 */
using System.Text;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// 名称的拼音首字母（用于按拼音查找）：字母、数字原样（字母转大写），GB2312 一级汉字取拼音首字母，其他字符忽略
    /// </summary>
    public static class NameHelper
    {
        /// <summary>
        /// Ascending range starts: letter i covers areaCodes[i] up to but not including areaCodes[i
        /// + 1], so 24 bounds serve 23 letters, and values outside the whole span add nothing.
        /// </summary>
        private static readonly int[] areaCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        static NameHelper()
        {
            // Encoding.GetEncoding("GB2312") needs the code-pages provider on .NET Core and later.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static string GetStringSpellCode(string name)
        {
            StringBuilder code = new StringBuilder();
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            foreach (char c in name)
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        code.Append(char.ToUpperInvariant(c));
                    }
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length != 2)
                {
                    continue;
                }
                // Bytes 0xB0 and 0xA1 give 176 * 256 + 161 = 45217, the first bound, so the letter
                // is A.
                int value = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < letters.Length; i++)
                {
                    if (value >= areaCodes[i] && value < areaCodes[i + 1])
                    {
                        code.Append(letters[i]);
                        break;
                    }
                }
            }
            return code.ToString();
        }
    }
}
