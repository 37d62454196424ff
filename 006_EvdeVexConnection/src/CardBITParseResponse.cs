/*
 * Parses incoming bytes in steps over the state in CardBITReceiveMessageInfo, consuming
 * TempReceiveBytes on each call. In the header phase it needs 5 bytes, checks the three start
 * flags and stores Sequence and Length in the frame. The body phase then collects Length content
 * bytes plus the 1-byte end tag, possibly over several calls through AlreadyReadBytes. When a
 * frame completes, it sets IsReadBITFinished and moves any extra bytes to OverReceiveBytes,
 * setting IsCanRunNext when the caller should parse again. Wrong start flags discard all buffered
 * input and throw.
 */
using System;
using EvdeVex.Common.LoggerManager;

namespace EvdeVex.Connection
{
    internal static class CardBITParseResponse
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static void ParseResponseMessage(CardBITReceiveMessageInfo receiveInfo)
        {
            try
            {
                // Cleared at the start; only the completion branches set it again, so by default
                // the caller's loop ends after this call.
                receiveInfo.IsCanRunNext = false;
                if (!receiveInfo.IsReadBITHeaderFinished)
                {
                    // Under 5 bytes, e.g. 3, all input is kept as leftover and the caller's next
                    // read appends to it.
                    if (receiveInfo.TempReceiveBytes.Length < receiveInfo.bit.HeaderLength)
                    {
                        receiveInfo.IsReadBITFinished = false;
                        receiveInfo.IsReadBITHeaderFinished = false;
                        receiveInfo.OverReceiveBytes = receiveInfo.TempReceiveBytes;
                        receiveInfo.TempReceiveBytes = null;
                        return;
                    }
                    else if (receiveInfo.TempReceiveBytes.Length > receiveInfo.bit.HeaderLength)
                    {
                        receiveInfo.OverReceiveBytes = new byte[receiveInfo.TempReceiveBytes.Length - receiveInfo.bit.HeaderLength];
                        Array.Copy(receiveInfo.TempReceiveBytes, receiveInfo.bit.HeaderLength, receiveInfo.OverReceiveBytes, 0, receiveInfo.TempReceiveBytes.Length - receiveInfo.bit.HeaderLength);
                    }
                    else
                    {
                        receiveInfo.OverReceiveBytes = null;
                    }

                    // One-byte scratch array reused to pull out each header byte.
                    byte[] firstReadBytes = new byte[1];
                    Array.Copy(receiveInfo.TempReceiveBytes, 0, firstReadBytes, 0, 1);
                    byte flagOne = firstReadBytes[0];

                    Array.Copy(receiveInfo.TempReceiveBytes, 1, firstReadBytes, 0, 1);
                    byte flagTow = firstReadBytes[0];

                    Array.Copy(receiveInfo.TempReceiveBytes, 2, firstReadBytes, 0, 1);
                    byte flagThree = firstReadBytes[0];

                    // A mismatch drops all buffered bytes before throwing; ReadComplete treats the
                    // throw as a lost connection.
                    if (!flagOne.Equals(receiveInfo.bit.FlagStartOne) ||!flagTow.Equals(receiveInfo.bit.FlagStartTow) || !flagThree.Equals(receiveInfo.bit.FlagStartThree))
                    {
                        receiveInfo.IsReadBITFinished = false;
                        receiveInfo.IsReadBITHeaderFinished = false;

                        receiveInfo.OverReceiveBytes = null;
                        receiveInfo.TempReceiveBytes = null;

                        throw new Exception("Receive byte message error, the first three bytes is not flag!");
                    }

                    Array.Copy(receiveInfo.TempReceiveBytes, 3, firstReadBytes, 0, 1);
                    receiveInfo.bit.Sequence = firstReadBytes[0];

                    Array.Copy(receiveInfo.TempReceiveBytes, 4, firstReadBytes, 0, 1);
                    receiveInfo.bit.Length = firstReadBytes[0];

                    receiveInfo.IsReadBITHeaderFinished = true;
                    // The rest of the chunk becomes body input for the same call.
                    receiveInfo.TempReceiveBytes = receiveInfo.OverReceiveBytes;
                    receiveInfo.OverReceiveBytes = null;
                }

                if (receiveInfo.bit.Length > 0)
                {
                    // Null here means the header used up the whole chunk, so the body starts
                    // empty.
                    byte[] byteTempReceives = receiveInfo.TempReceiveBytes ?? new byte[0];
                    // Example: Length 3 needs 3 content bytes plus 1 end tag, 4 in all.
                    uint byteTotalLen = receiveInfo.bit.Length + receiveInfo.bit.TagLength;
                    int alreadyReadBytesLen = 0;

                    if (receiveInfo.AlreadyReadBytes != null)
                    {
                        alreadyReadBytesLen = receiveInfo.AlreadyReadBytes.Length;
                    }

                    // Part of this body arrived in earlier reads.
                    if (receiveInfo.AlreadyReadBytes != null && alreadyReadBytesLen > 0)
                    {
                        if ((byteTempReceives.Length + alreadyReadBytesLen) >= byteTotalLen)
                        {
                            byte[] byteExistsTotal = new byte[byteTotalLen];
                            // Leftover is incoming minus what is still needed, e.g. 2 already
                            // read, 4 total and 5 incoming need 2 more and leave 3.
                            byte[] overReceiveBytes = new byte[byteTempReceives.Length-(byteTotalLen-alreadyReadBytesLen)];

                            Array.Copy(receiveInfo.AlreadyReadBytes, byteExistsTotal, alreadyReadBytesLen);
                            Array.Copy(byteTempReceives, 0, byteExistsTotal, alreadyReadBytesLen, byteTotalLen - alreadyReadBytesLen);
                            Array.Copy(byteTempReceives, byteTotalLen - alreadyReadBytesLen, overReceiveBytes, 0, byteTempReceives.Length - (byteTotalLen - alreadyReadBytesLen));

                            receiveInfo.bit.Content = new byte[byteExistsTotal.Length - receiveInfo.bit.TagLength];
                            Array.Copy(byteExistsTotal, receiveInfo.bit.Content, byteExistsTotal.Length-receiveInfo.bit.TagLength);
                            Array.Copy(byteExistsTotal, byteExistsTotal.Length-receiveInfo.bit.TagLength, receiveInfo.bit.FlagEnd, 0, receiveInfo.bit.TagLength);
                            
                            receiveInfo.OverReceiveBytes =  overReceiveBytes;
                            receiveInfo.AlreadyReadBytes = null;
                            receiveInfo.IsReadBITFinished = true;
                            receiveInfo.IsReadBITHeaderFinished = false;

                            // Parsing goes on now only if the leftover could hold at least a
                            // header and tag, 6 bytes; a shorter leftover waits in
                            // OverReceiveBytes and goes in front of the next read.
                            if (overReceiveBytes.Length >= (receiveInfo.bit.HeaderLength + receiveInfo.bit.TagLength))
                            {
                                receiveInfo.IsCanRunNext = true;
                            }
                        }
                        else
                        {
                            // Still short: the new bytes are appended to the partial body and the
                            // frame stays open.
                            byte[] byteExistsTotal = new byte[byteTempReceives.Length + alreadyReadBytesLen];

                            Array.Copy(receiveInfo.AlreadyReadBytes, byteExistsTotal, alreadyReadBytesLen);
                            Array.Copy(byteTempReceives, 0, byteExistsTotal, alreadyReadBytesLen, byteTempReceives.Length);
                            receiveInfo.AlreadyReadBytes = byteExistsTotal;
                        }
                    }
                    else if (byteTempReceives.Length >= byteTotalLen)
                    {
                        byte[] total = new byte[byteTotalLen];
                        Array.Copy(byteTempReceives, total, byteTotalLen);

                        receiveInfo.OverReceiveBytes = null;
                        // Example: Length 3 and 6 bytes give 4 used and 2 leftover.
                        if (byteTempReceives.Length > byteTotalLen)
                        {
                            byte[] Over = new byte[byteTempReceives.Length - byteTotalLen];
                            Array.Copy(byteTempReceives, byteTotalLen, Over, 0, byteTempReceives.Length - byteTotalLen);
                            receiveInfo.OverReceiveBytes = Over;
                        }
                        uint contentLen = (uint)total.Length - receiveInfo.bit.TagLength;
                        byte[] content = new byte[contentLen];
                        Array.Copy(total, content, contentLen);
                        receiveInfo.bit.Content = content;
                        Array.Copy(total, total.Length - receiveInfo.bit.TagLength, receiveInfo.bit.FlagEnd, 0, receiveInfo.bit.TagLength);

                        receiveInfo.AlreadyReadBytes = null;
                        receiveInfo.IsReadBITFinished = true;
                        receiveInfo.IsReadBITHeaderFinished = false;

                        // Unlike the branch above, any leftover at all asks the caller for another
                        // pass.
                        if (receiveInfo.OverReceiveBytes != null && receiveInfo.OverReceiveBytes.Length > 0)
                        {
                            receiveInfo.IsCanRunNext = true;
                        }
                    }
                    else
                    {
                        // Partial body stored as a copy for the next call to extend.
                        byte[] sss = new byte[byteTempReceives.Length];
                        Array.Copy(byteTempReceives, sss, byteTempReceives.Length);
                        receiveInfo.AlreadyReadBytes = sss;
                    }
                }
                else
                {
                    // Zero-length body: only the end tag is expected after the header.
                    byte[] byteTempReceives = receiveInfo.TempReceiveBytes;
                    // Tag not yet here: input is kept as leftover and the frame stays open.
                    if (byteTempReceives == null || byteTempReceives.Length < receiveInfo.bit.TagLength)
                    {
                        receiveInfo.OverReceiveBytes = byteTempReceives;
                        receiveInfo.TempReceiveBytes = null;
                        return;
                    }

                    // An empty body leaves Content null, not an empty array.
                    receiveInfo.bit.Content = null;

                    Array.Copy(byteTempReceives, 0, receiveInfo.bit.FlagEnd, 0, receiveInfo.bit.TagLength);
                    receiveInfo.OverReceiveBytes = new byte[byteTempReceives.Length - receiveInfo.bit.TagLength];
                    Array.Copy(byteTempReceives, receiveInfo.bit.TagLength, receiveInfo.OverReceiveBytes, 0, byteTempReceives.Length - receiveInfo.bit.TagLength);
                    receiveInfo.IsReadBITFinished = true;
                    receiveInfo.IsReadBITHeaderFinished = false;

                    if (receiveInfo.OverReceiveBytes.Length > 0)
                    {
                        receiveInfo.IsCanRunNext = true;
                    }
                }
                // Input is fully consumed; the caller's loop reloads it from OverReceiveBytes when
                // it runs again.
                receiveInfo.TempReceiveBytes = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
