/*
 * Models the card-link frame: three start bytes fd ab cd, a sequence byte, a length byte, the
 * content bytes and a closing fe byte. ToBytes writes that layout into one array, and ToString
 * renders the same bytes as space-separated lowercase hex. CardBITParseResponse reads incoming
 * frames in this layout into instances of this class. Length is stored as given and is never
 * derived from Content here.
 */
using System;

namespace EvdeVex.Connection
{
    public class CardBIT
    {
        public byte FlagStartOne
        {
            get
            {
                return 0xfd;
            }
        }

        public byte FlagStartTow
        {
            get
            {
                return 0xab;
            }
        }

        public byte FlagStartThree
        {
            get
            {
                return 0xcd;
            }
        }

        public byte Sequence { get; set; }

        public byte Length { get; set; }

        public byte[] Content { get; set; }

        /// <summary>
        /// Each read builds a new one-byte array, so the end byte is always fe, whatever is written
        /// into a returned array.
        /// </summary>
        public byte[] FlagEnd
        {
            get
            {
                return new byte[] { (byte)0xfe };
            }
        }

        /// <summary>
        /// Three start flags plus the Sequence and Length bytes.
        /// </summary>
        public uint HeaderLength = 5;

        /// <summary>
        /// Size of the trailing end marker that follows the content.
        /// </summary>
        public uint TagLength = 1;

        public byte[] ToBytes()
        {
            // Buffer size is header plus content plus end tag. The Length byte holds only the low
            // byte of a body over 255 bytes, so the buffer is sized from Content.Length.
            byte[] bitBytes = new byte[HeaderLength + Content.Length+TagLength];

            bitBytes[0] = FlagStartOne;

            bitBytes[1] = FlagStartTow;

            bitBytes[2] = FlagStartThree;

            bitBytes[3] = Sequence;
            // Written as stored; the builders in CardBITBuildRequest put the low byte of the
            // content length here.
            bitBytes[4] = Length;

            Array.Copy(Content, 0, bitBytes, 5, Content.Length);

            // End tag sits right after the content, e.g. 3 content bytes put it at index 8 of a
            // 9-byte frame.
            uint index = HeaderLength + (uint)Content.Length;
            bitBytes[index] = FlagEnd[0];

            return bitBytes;
        }
        /// <summary>
        /// Declared without override, so it runs only through a CardBIT-typed reference; through
        /// object the default ToString is used.
        /// </summary>
        public string ToString()
        {
            // The start flags always have two hex digits, so unlike the later bytes they need no
            // zero padding.
            string str = Convert.ToString(FlagStartOne, 16) + " ";
            str = str + Convert.ToString(FlagStartTow, 16) + " ";
            str = str + Convert.ToString(FlagStartThree, 16) + " ";

           string seq = Convert.ToString(Sequence, 16);
           // Pads one-digit values, e.g. Sequence 7 gives "7" and then "07".
           if (seq.Length == 1)
           {
               seq = string.Format("0{0}", seq);
           }

           str = str + seq + " ";

           string length = Convert.ToString(Length, 16);
           if (length.Length == 1)
           {
               length = string.Format("0{0}", length);
           }

           str = str + length + " ";

           for (int i = 0; i < Content.Length; i++)
           {
               string content = Convert.ToString(Content[i], 16);
               if (content.Length == 1)
               {
                   content = string.Format("0{0}", content);
               }
               str = str + content + " ";
           }

           for (int i = 0; i < FlagEnd.Length; i++)
           {
               string flagEnd = Convert.ToString(FlagEnd[i], 16);
               if (flagEnd.Length == 1)
               {
                   flagEnd = string.Format("0{0}", flagEnd);
               }
               str = str + flagEnd + " ";
           }

           // Every byte, the last included, is followed by a space, e.g. "fd ab cd 01 02 0a 0b fe
           // ".
           return str;
        }

    }
}
