/*
 * Wraps a byte body in a CardBIT and fills the one-byte Sequence and Length header fields from the
 * body length or from a given sequence. BitConverter.GetBytes on an int yields the low byte first
 * on a little-endian host, so index 0 is the low byte and index 1 the next byte.
 */
using System;
using System.Text;

namespace EvdeVex.Connection
{
    public static class CardBITBuildRequest
    {
        public static CardBIT GetSerialSendCommandRequest(uint seq,byte[] content)
        {
            CardBIT request = BuildBIT(content,seq);
            return request;
        }

        public static CardBIT GetInfraredSendCommandRequest(byte[] content)
        {
            CardBIT request = BuildBIT(content);
            return request;
        }

        public static CardBIT BuildBIT2(byte[] byteContent, uint seq)
        {
            CardBIT cardBIT = new CardBIT();
            cardBIT.Content = byteContent;

            // Only the low byte of seq is kept, e.g. seq 258 gives Sequence 2.
            byte[] seqBytes = BitConverter.GetBytes(seq);
            cardBIT.Sequence = seqBytes[0];
            byte[] bytes = BitConverter.GetBytes(byteContent.Length);
            cardBIT.Length = bytes[0];
            return cardBIT;
        }

        public static CardBIT BuildBIT(byte[] byteContent, uint seq)
        {
            CardBIT cardBIT = new CardBIT();
            cardBIT.Content = byteContent;

            cardBIT.Sequence = 0;

            // Example: a 300-byte body gives bytes 2C 01 00 00, so Length is 0x2C and Sequence 1;
            // bodies under 256 bytes leave Sequence 0.
            byte[] bytes = BitConverter.GetBytes(byteContent.Length);
            if (bytes.Length > 1 && bytes[1] > 0)
            {
                cardBIT.Sequence = bytes[1];
            }
            cardBIT.Length = bytes[0];

            return cardBIT;
        }

        public static CardBIT BuildBIT(byte[] byteContent)
        {
            CardBIT cardBIT = new CardBIT();
            cardBIT.Content = byteContent;

            // Same length split as the two-argument overload, with Sequence set explicitly in both
            // branches.
            byte[] bytes = BitConverter.GetBytes(byteContent.Length);
            if (bytes.Length > 1 && bytes[1] > 0)
            {
                cardBIT.Sequence = bytes[1];
            }
            else
            {
                cardBIT.Sequence =0;
            }
            
            cardBIT.Length = bytes[0];
            return cardBIT;
        }
    }
}
