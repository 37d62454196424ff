/*
 * Formats a CardBIT frame as text: each header field, the content bytes and the end-flag bytes
 * become lowercase hex tokens, each followed by one space. The hex line is placed under a heading
 * that says whether the frame was received or sent, and both lines end with CRLF.
 */
using System;
using System.Reflection;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Connection;

namespace EvdeVex.Services.Utilitys
{
    public static class CentralCardBitHelper
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string GetCommandLineMessage(CardBIT bit, bool isReceive)
        {
            string message = string.Empty;
            // The three start flags are appended exactly as Convert.ToString gives them, with no
            // leading zero added, so a flag of 5 shows as "5" rather than "05".
            string originalData = Convert.ToString(bit.FlagStartOne, 16) + " ";
            originalData += Convert.ToString(bit.FlagStartTow, 16) + " ";
            originalData += Convert.ToString(bit.FlagStartThree, 16) + " ";
            string sequence = Convert.ToString(bit.Sequence, 16);
            // Sequence, length and every content and end byte are padded to two digits when their
            // hex form has only one digit; for example, 10 becomes "a" and then "0a".
            if (sequence.Length == 1)
            {
                sequence = string.Format("0{0}", sequence);
            }
            originalData += sequence + " ";
            string length = Convert.ToString(bit.Length, 16);
            if (length.Length == 1)
            {
                length = string.Format("0{0}", length);
            }
            originalData += length + " ";
            for (int i = 0; i < bit.Content.Length; i++)
            {
                string str = Convert.ToString(bit.Content[i], 16);
                if (str.Length == 1)
                {
                    str = string.Format("0{0}", str);
                }
                originalData += str + " ";
            }
            for (int j = 0; j < bit.FlagEnd.Length; j++)
            {
                string str = Convert.ToString(bit.FlagEnd[j], 16);
                if (str.Length == 1)
                {
                    str = string.Format("0{0}", str);
                }
                originalData += str + " ";
            }
            if (isReceive)
            {
                message = string.Format("Received Command:\r\n{0}\r\n", originalData);
            }
            else
            {
                message = string.Format("Send Command:\r\n{0}\r\n", originalData);
            }

            return message;
        }
    }
}
