/*
 * Reassembles one framed message at a time from chunks of received bytes, keeping all progress in
 * the BITReceiveMessageInfo passed in, so each call continues where the last one stopped. A call
 * first parses the 24-byte header if it has not been read yet: it checks the flag and version and
 * fills the header fields. It then collects Length content bytes across as many calls as needed
 * and decodes them as UTF-8 text or keeps them raw. Bytes past the end of the current message are
 * left in OverReceiveBytes, and IsCanRunNext tells the caller whether another pass is worthwhile.
 */
using System;
using System.Linq;
using System.Text;
using EvdeVex.Common.LoggerManager;

namespace EvdeVex.Connection
{
    internal static class BITParseResponse
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// receiveInfo carries both the input, TempReceiveBytes, and the state between calls:
        /// IsReadBITHeaderFinished, AlreadyReadBytes for partly collected content, and bit for the
        /// header fields read so far. Errors are logged in the inner blocks and rethrown to the
        /// caller.
        /// </summary>
        public static void ParseResponseMessage(BITReceiveMessageInfo receiveInfo)
        {
            try
            {
                // Cleared first, so it is true only when this call ends a message and leaves bytes
                // for another pass.
                receiveInfo.IsCanRunNext = false;
                if (!receiveInfo.IsReadBITHeaderFinished)
                {
                    try
                    {
                        // Too short for a header: nothing is parsed, and the bytes move to
                        // OverReceiveBytes with the state left at "no header read". Null input
                        // ends as a null OverReceiveBytes.
                        if (receiveInfo.TempReceiveBytes == null || receiveInfo.TempReceiveBytes.Length < receiveInfo.bit.HeaderLength)
                        {
                            receiveInfo.IsReadBITFinished = false;
                            receiveInfo.IsReadBITHeaderFinished = false;
                            receiveInfo.OverReceiveBytes = receiveInfo.TempReceiveBytes;
                            receiveInfo.TempReceiveBytes = null;
                            return;
                        }
                        // Bytes beyond the header are parked in OverReceiveBytes and become
                        // TempReceiveBytes once parsing succeeds, so the content step only sees
                        // post-header bytes. Example: HeaderLength 24 and 30 bytes received leave
                        // 6.
                        if (receiveInfo.TempReceiveBytes.Length > receiveInfo.bit.HeaderLength)
                        {
                            receiveInfo.OverReceiveBytes = new byte[receiveInfo.TempReceiveBytes.Length - receiveInfo.bit.HeaderLength];
                            Array.Copy(receiveInfo.TempReceiveBytes, receiveInfo.bit.HeaderLength, receiveInfo.OverReceiveBytes, 0, receiveInfo.TempReceiveBytes.Length - receiveInfo.bit.HeaderLength);
                        }
                        else
                        {
                            receiveInfo.OverReceiveBytes = null;
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error(e.Message, e);
                        throw e;
                    }
                    try
                    {
                        // Flag
                        byte[] BIT_Header_Data_Flag = new byte[2];
                        // Each header field is stored most significant byte first; reversing the
                        // copy before BitConverter gives the value on a little-endian machine.
                        // Offsets run up to byte 24, so bit.HeaderLength must be at least 24.
                        Array.Copy(receiveInfo.TempReceiveBytes, 0, BIT_Header_Data_Flag, 0, 2);
                        Array.Reverse(BIT_Header_Data_Flag);
                        ushort Flag = BitConverter.ToUInt16(BIT_Header_Data_Flag, 0);
                        // A wrong flag means the bytes do not start at a message boundary; all
                        // buffered bytes are dropped and the throw ends the call.
                        if (!Flag.Equals(receiveInfo.bit.Flag))
                        {
                            receiveInfo.IsReadBITFinished = false;
                            receiveInfo.IsReadBITHeaderFinished = false;
                            receiveInfo.OverReceiveBytes = null;
                            receiveInfo.TempReceiveBytes = null;
                            throw new Exception("Receive byte message error, the first two bytes is not flag!");
                        }
                        
                        // Version
                        Array.Copy(receiveInfo.TempReceiveBytes, 2, BIT_Header_Data_Flag, 0, 2);
                        Array.Reverse(BIT_Header_Data_Flag);
                        ushort Version = BitConverter.ToUInt16(BIT_Header_Data_Flag, 0);
                        // A version mismatch gets the same reset and throw as a bad flag.
                        if (!Version.Equals(receiveInfo.bit.Version))
                        {
                            receiveInfo.IsReadBITFinished = false;
                            receiveInfo.IsReadBITHeaderFinished = false;
                            receiveInfo.OverReceiveBytes = null;
                            receiveInfo.TempReceiveBytes = null;
                            throw new Exception("Receive byte message error, the second two bytes is not version!");
                        }
                              
                        //ProtocolNumber
                        byte[] BIT_Header_Data_ProtocolNumber = new byte[4];
                        // This 4-byte buffer is reused for the five fields at offsets 4, 8, 12, 16
                        // and 20.
                        Array.Copy(receiveInfo.TempReceiveBytes, 4, BIT_Header_Data_ProtocolNumber, 0, 4);
                        Array.Reverse(BIT_Header_Data_ProtocolNumber);
                        receiveInfo.bit.ProtocolNumber = BitConverter.ToUInt32(BIT_Header_Data_ProtocolNumber, 0);
                        
                        //Sequence
                        Array.Copy(receiveInfo.TempReceiveBytes, 8, BIT_Header_Data_ProtocolNumber, 0, 4);
                        Array.Reverse(BIT_Header_Data_ProtocolNumber);
                        receiveInfo.bit.Sequence = BitConverter.ToUInt32(BIT_Header_Data_ProtocolNumber, 0);
                        
                        //StateCode
                        Array.Copy(receiveInfo.TempReceiveBytes, 12, BIT_Header_Data_ProtocolNumber, 0, 4);
                        Array.Reverse(BIT_Header_Data_ProtocolNumber);
                        receiveInfo.bit.StateCode = BitConverter.ToUInt32(BIT_Header_Data_ProtocolNumber, 0);

                        //Length
                        Array.Copy(receiveInfo.TempReceiveBytes, 16, BIT_Header_Data_ProtocolNumber, 0, 4);
                        Array.Reverse(BIT_Header_Data_ProtocolNumber);
                        // Length is the number of content bytes following this header and drives
                        // all of the assembly below.
                        receiveInfo.bit.Length = BitConverter.ToUInt32(BIT_Header_Data_ProtocolNumber, 0);

                        //Reserved
                        Array.Copy(receiveInfo.TempReceiveBytes, 20, BIT_Header_Data_ProtocolNumber, 0, 4);
                        Array.Reverse(BIT_Header_Data_ProtocolNumber);
                        receiveInfo.bit.Reserved = BitConverter.ToUInt32(BIT_Header_Data_ProtocolNumber, 0);
                        // Reserved equal to 1, or one of the listed protocol numbers, keeps the
                        // content as raw bytes in BitContent; anything else is decoded as UTF-8
                        // text into Content.
                        if (receiveInfo.bit.Reserved == 1 || receiveInfo.bit.ProtocolNumber == 20011 || receiveInfo.bit.ProtocolNumber == 20229 || receiveInfo.bit.ProtocolNumber == 20030 || receiveInfo.bit.ProtocolNumber == 20257 || receiveInfo.bit.ProtocolNumber == 20507 || receiveInfo.bit.ProtocolNumber == 40008)
                        {
                            receiveInfo.bit.ContentType = BitContentType.ByteType;
                        }
                        else
                        {
                            receiveInfo.bit.ContentType = BitContentType.XMLType;
                        }

                        // From here on the header counts as read, so later calls skip the header
                        // step and go straight to content until the message ends.
                        receiveInfo.IsReadBITHeaderFinished = true;
                        receiveInfo.TempReceiveBytes = receiveInfo.OverReceiveBytes;
                        receiveInfo.OverReceiveBytes = null;
                    }
                    catch (Exception e)
                    {
                        logger.Error(e.Message, e);
                        throw e;
                    }
                }
                try   //读取完成Info后，将继续处理Content
                {
                    if (receiveInfo.bit.Length > 0)
                    {
                        // With no new bytes, the call changes nothing more and waits for the next
                        // chunk.
                        if (receiveInfo.TempReceiveBytes != null)
                        {
                            byte[] tempReceiveBytes = receiveInfo.TempReceiveBytes;
                            uint currentContentLength = receiveInfo.bit.Length;
                            int alreadyReadLength = 0;
                            if (receiveInfo.AlreadyReadBytes != null)
                            {
                                alreadyReadLength = receiveInfo.AlreadyReadBytes.Length;
                            }
                            // Content was already partly collected on an earlier call, so the new
                            // bytes are joined after AlreadyReadBytes.
                            if (receiveInfo.AlreadyReadBytes != null && alreadyReadLength > 0)
                            {
                                // Enough bytes to finish: Length minus what is already read is
                                // taken from the new chunk, and the rest is kept. Example: Length
                                // 100, 60 already read and 50 new bytes give 40 that complete the
                                // content and 10 that go to OverReceiveBytes.
                                if (tempReceiveBytes.Length + alreadyReadLength >= currentContentLength)
                                {
                                    //组合读取数据
                                    byte[] readAllContentBytes      = new byte[currentContentLength];
                                    byte[] readedOverContentBytes   = new byte[tempReceiveBytes.Length - (currentContentLength - alreadyReadLength)];
                                    Array.Copy(receiveInfo.AlreadyReadBytes, readAllContentBytes, alreadyReadLength);
                                    Array.Copy(tempReceiveBytes, 0, readAllContentBytes, alreadyReadLength, currentContentLength - alreadyReadLength);
                                    Array.Copy(tempReceiveBytes, currentContentLength - alreadyReadLength, readedOverContentBytes, 0, tempReceiveBytes.Length - (currentContentLength - alreadyReadLength));
                                    if (receiveInfo.bit.ContentType == BitContentType.XMLType)
                                    {
                                        receiveInfo.bit.Content = Encoding.UTF8.GetString(readAllContentBytes);
                                    }
                                    else if (receiveInfo.bit.ContentType == BitContentType.ByteType)
                                    {
                                        receiveInfo.bit.BitContent = readAllContentBytes;
                                    }
                                    receiveInfo.OverReceiveBytes = readedOverContentBytes;
                                    // Resetting these ends the message: the partial buffer is
                                    // released and the next call expects a new header.
                                    receiveInfo.AlreadyReadBytes = null; 
                                    receiveInfo.IsReadBITFinished = true;
                                    receiveInfo.IsReadBITHeaderFinished = false;
                                    // On this path, another pass is only signalled when the
                                    // leftover holds at least 24 bytes, one header's worth.
                                    if (readedOverContentBytes.Length >= 24)
                                    {
                                        receiveInfo.IsCanRunNext = true;
                                    }
                                }
                                else
                                {
                                    //组合读取数据
                                    byte[] readAllContentBytes = new byte[tempReceiveBytes.Length + alreadyReadLength];
                                    Array.Copy(receiveInfo.AlreadyReadBytes, readAllContentBytes, alreadyReadLength);
                                    Array.Copy(tempReceiveBytes, 0, readAllContentBytes, alreadyReadLength, tempReceiveBytes.Length);
                                    receiveInfo.AlreadyReadBytes = readAllContentBytes;
                                }
                            }
                            else
                            {
                                // These are the first content bytes of this message. Example:
                                // Length 100 with 130 bytes gives 100 bytes of content and 30 left
                                // over; with 70 bytes, all 70 go to AlreadyReadBytes.
                                if (tempReceiveBytes.Length >= currentContentLength)
                                {
                                    byte[] readContentBytes = new byte[currentContentLength];
                                    Array.Copy(tempReceiveBytes, readContentBytes, currentContentLength);
                                    receiveInfo.OverReceiveBytes = null;
                                    if (tempReceiveBytes.Length > currentContentLength)
                                    {
                                        byte[] overContentBytes = new byte[tempReceiveBytes.Length - currentContentLength];
                                        Array.Copy(tempReceiveBytes, currentContentLength, overContentBytes, 0, tempReceiveBytes.Length - currentContentLength);
                                        receiveInfo.OverReceiveBytes = overContentBytes;
                                    }
                                    if (receiveInfo.bit.ContentType == BitContentType.XMLType)
                                    {
                                        receiveInfo.bit.Content = Encoding.UTF8.GetString(readContentBytes);
                                    }
                                    else if (receiveInfo.bit.ContentType == BitContentType.ByteType)
                                    {
                                        receiveInfo.bit.BitContent = readContentBytes;
                                    }
                                    receiveInfo.AlreadyReadBytes = null;                                    
                                    receiveInfo.IsReadBITFinished = true;
                                    receiveInfo.IsReadBITHeaderFinished = false;
                                    // Here any leftover at all signals another pass.
                                    if (receiveInfo.OverReceiveBytes != null && receiveInfo.OverReceiveBytes.Length > 0)
                                    {
                                        receiveInfo.IsCanRunNext = true;
                                    }
                                }
                                else
                                {
                                    byte[] readContentBytes = new byte[tempReceiveBytes.Length];
                                    Array.Copy(tempReceiveBytes, readContentBytes, tempReceiveBytes.Length);
                                    receiveInfo.AlreadyReadBytes = readContentBytes;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A zero-length message finishes right after its header with empty Content
                        // and null BitContent, and every byte after the header passes on
                        // unchanged.
                        receiveInfo.bit.Content = string.Empty;
                        receiveInfo.bit.BitContent = null;
                        receiveInfo.IsReadBITFinished = true;
                        receiveInfo.IsReadBITHeaderFinished = false;
                        receiveInfo.OverReceiveBytes = receiveInfo.TempReceiveBytes;
                        if (receiveInfo.OverReceiveBytes != null && receiveInfo.OverReceiveBytes.Length > 0)
                        {
                            receiveInfo.IsCanRunNext = true;
                        }
                    }
                    // Every byte of this chunk now sits in AlreadyReadBytes, OverReceiveBytes or
                    // the content fields, so the input buffer is released.
                    receiveInfo.TempReceiveBytes = null;
                }
                catch (Exception e)
                {
                    logger.Error(e.Message, e);
                    throw e;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
