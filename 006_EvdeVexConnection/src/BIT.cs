/*
 * Serialises a message as a 24-byte header followed by a body. The header holds, in order, a fixed
 * flag and version of 2 bytes each, then ProtocolNumber, Sequence, StateCode, Length and Reserved
 * of 4 bytes each. Each value is byte-reversed after BitConverter, so on a little-endian host the
 * most significant byte comes first. The body is the UTF-8 text of Content or raw BitContent,
 * chosen by ContentType and Reserved. The caller must set Length to the body size, because ToBytes
 * sizes the output from Length and never from the body.
 */
using System;
using System.Linq;
using System.Text;

namespace EvdeVex.Connection
{
   public class BIT
    {
        public ushort Flag
        {
            get
            {
                return 0xffff;
            }
        }

        public ushort Version
        {
            get
            {
                return 0x0001;
            }
        }

        public uint ProtocolNumber { get; set; }

        public uint Sequence { get; set; }

        public uint StateCode { get; set; }

        public uint Length { get; set; }

        public uint Reserved { get; set; }


        public string Content { get; set; }
        public byte[] BitContent { get; set; }

        public BitContentType ContentType { get; set; }

        /// <summary>
        /// Sum of the header fields: 2 + 2 + 4 × 5 = 24, matching the copy offsets 0, 2, 4, 8, 12,
        /// 16 and 20 below.
        /// </summary>
        public int HeaderLength = 24;


        public byte[] ToBytes()
        {
            // BitConverter uses host byte order, so the reversal gives big-endian bytes only on a
            // little-endian machine; e.g. Flag becomes ff ff and Version 00 01.
            byte[] bytFlag = BitConverter.GetBytes(Flag);
            Array.Reverse(bytFlag);
            byte[] bytVer = BitConverter.GetBytes(Version);
            Array.Reverse(bytVer);
            byte[] bytPN = BitConverter.GetBytes(ProtocolNumber);
            Array.Reverse(bytPN);
            byte[] bytSeq = BitConverter.GetBytes(Sequence);
            Array.Reverse(bytSeq);
            byte[] bytState = BitConverter.GetBytes(StateCode);
            Array.Reverse(bytState);
            byte[] bytLen = BitConverter.GetBytes(Length);
            Array.Reverse(bytLen);
            byte[] bytReserved = BitConverter.GetBytes(Reserved);
            Array.Reverse(bytReserved);
            // Example: with Length 5 the result is 29 bytes. A shorter body leaves trailing zeros,
            // and a longer one makes Array.Copy throw ArgumentException.
            byte[] bytRes = new byte[HeaderLength + Length];

            Array.Copy(bytFlag, 0, bytRes, 0, bytFlag.Length);

            Array.Copy(bytVer, 0, bytRes, 2, bytVer.Length);

            Array.Copy(bytPN, 0, bytRes, 4, bytPN.Length);

            Array.Copy(bytSeq, 0, bytRes, 8, bytSeq.Length);

            Array.Copy(bytState, 0, bytRes, 12, bytState.Length);

            Array.Copy(bytLen, 0, bytRes, 16, bytLen.Length);

            Array.Copy(bytReserved, 0, bytRes, 20, bytReserved.Length);

            // Txt bodies go through GetContentBytes; every other type copies BitContent as is,
            // which must then be non-null.
            if (ContentType == BitContentType.Txt)
            {
                byte[] bytCon = GetContentBytes();

                Array.Copy(bytCon, 0, bytRes, HeaderLength, bytCon.Length);
            }
            else
            {
                Array.Copy(BitContent, 0, bytRes, HeaderLength, BitContent.Length);
            }
                return bytRes;
        }

        /// <summary>
        /// With Reserved 0 the body is Content in UTF-8, e.g. "abc" gives 3 bytes; any other
        /// Reserved value returns BitContent unchanged.
        /// </summary>
        private byte[] GetContentBytes()
        {
            if (Reserved == 0)
            {
                return Encoding.UTF8.GetBytes(Content);
            }
            else
            {
                return BitContent;
            }
        }
    }
}
