using EvdeVex.Common.Models.CentralConfig;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// 中控命令生成帮助类
    /// </summary>
    public static class CentralCommandHelper
    {
        /// <summary>
        /// Slider command: head, then the value, then tail.
        /// </summary>
        public static string SliderValueToCode(string head, string tail, int value, int codeType)
        {
            return head + ValueToCode(value, codeType) + tail;
        }

        /// <summary>
        /// Matrix switch command: head, input, middle, output, tail.
        /// </summary>
        public static string MatrixCommandToCode(string head, string middle, string tail, int input, int output, int codeType)
        {
            return head + ValueToCode(input, codeType) + middle + ValueToCode(output, codeType) + tail;
        }

        /// <summary>
        /// A hexadecimal command gets the value as whole bytes (10 is "0A", 300 is "012C"); a string
        /// command gets it in decimal.
        /// </summary>
        private static string ValueToCode(int value, int codeType)
        {
            if (codeType != (int)CommandType.Hexadecimal)
            {
                return value.ToString();
            }
            string hex = value.ToString("X");
            return hex.Length % 2 == 0 ? hex : "0" + hex;
        }
    }
}
