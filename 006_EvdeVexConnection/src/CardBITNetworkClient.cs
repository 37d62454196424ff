/*
 * Keeps one TCP connection to a device, writes CardBIT frames or raw bytes to it, and reads it in
 * a chain of BeginRead calls. Each read is joined to bytes left from the last parse and fed
 * repeatedly to CardBITParseResponse; each frame it completes is raised through ReceiveMsgEvent.
 * Writes and read processing lock the same stream object, so sends wait while a received chunk is
 * being parsed and dispatched. Any exception in the read path is logged, reported through
 * LostConnectEvent and ends the read chain.
 */
using System;
using System.Net.Sockets;
using System.Net;
using EvdeVex.Common.LoggerManager;
namespace EvdeVex.Connection
{
    internal class CardBITNetworkClient
    {
        public delegate void ReceiveMessageHandler(CardBIT bit);
        public event ReceiveMessageHandler ReceiveMsgEvent;
        public delegate void LostConnectHandler(string message);
        public event LostConnectHandler LostConnectEvent;

        /// <summary>
        /// Parse state that lives across read callbacks, so a frame split over several reads can be
        /// completed later.
        /// </summary>
        CardBITReceiveMessageInfo receiveMessageInfo = new CardBITReceiveMessageInfo();

        /// <summary>
        /// One read takes at most 1024 bytes, so longer input arrives over several callbacks.
        /// </summary>
        private const int BufferSize = 1024;

        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private string Host = string.Empty;
        private string Port = string.Empty;

        private byte[] buffer;

        private NetworkStream networkStream;

        private TcpClient client;

        public CardBITNetworkClient(string host, string port)
        {
            Host = host;
            Port = port;
            client = new TcpClient();
            // IPAddress.Parse accepts only a literal address and int.Parse a numeric port; either
            // failure, or a failed Connect, throws out of the constructor.
            IPAddress serverIP = IPAddress.Parse(host);
            IPEndPoint serverEP = new IPEndPoint(serverIP, int.Parse(port));

            client.Connect(serverEP);
            networkStream = client.GetStream();
            buffer = new byte[BufferSize];

            AsyncCallback readCallback = new AsyncCallback(ReadComplete);
            // Starts the read chain; each ReadComplete issues the next BeginRead.
            networkStream.BeginRead(buffer, 0, BufferSize, readCallback, null);
        }

        /// <summary>
        /// Rebuilds the client and stream and restarts reading into the existing buffer, which the
        /// constructor must already have allocated.
        /// </summary>
        private void Connect(string host, string port)
        {
            client = new TcpClient();
            IPAddress serverIP = IPAddress.Parse(host);
            IPEndPoint serverEP = new IPEndPoint(serverIP, int.Parse(port));

            client.Connect(serverEP);
            networkStream = client.GetStream();

            AsyncCallback readCallback = new AsyncCallback(ReadComplete);
            networkStream.BeginRead(buffer, 0, BufferSize, readCallback, null);
        }
        public void SendMessage(CardBIT bit)
        {
            try
            {
                byte[] bytesMessage = bit.ToBytes();
                if (networkStream != null)
                {
                    // ReceiveMsgEvent handlers run inside ReadComplete while this lock is held;
                    // Monitor is reentrant, so such a handler can send on the same thread without
                    // blocking.
                    lock (networkStream)
                    {
                        networkStream.Write(bytesMessage, 0, bytesMessage.Length);
                        networkStream.Flush();
                    }
                }
                else if (client != null)
                {
                    lock (networkStream)
                    {
                        networkStream = client.GetStream();
                        networkStream.Write(bytesMessage, 0, bytesMessage.Length);
                        networkStream.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);

                // Rethrown after logging, so the caller decides how to handle the failure;
                // CardBITNetworkSystem disconnects.
                throw ex;
            }
        }

        public void SendBytesMessage(byte[] msg)
        {
            try
            {
                if (networkStream != null)
                {
                    lock (networkStream)
                    {
                        networkStream.Write(msg, 0, msg.Length);
                        networkStream.Flush();
                    }
                }
                else if (client != null)
                {
                    lock (networkStream)
                    {
                        networkStream = client.GetStream();
                        networkStream.Write(msg, 0, msg.Length);
                        networkStream.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);

                throw ex;
            }
        }

        private void ReadComplete(IAsyncResult ar)
        {
            try
           
            {
                lock (networkStream)
                {
                    // A zero count ends the chain through the exception below, with no further
                    // BeginRead.
                    int receiveByteCount = networkStream.EndRead(ar);
                    // A zero-byte read means the device closed the connection.
                    if (receiveByteCount == 0)
                    {
                        throw new System.IO.IOException("Connection closed by the device.");
                    }
                    byte[] receiveMessageBytes = new byte[receiveByteCount];
                    Array.Copy(buffer, receiveMessageBytes, receiveByteCount);
                    // The shared buffer is zeroed before the next BeginRead reuses it.
                    Array.Clear(buffer, 0, buffer.Length);

                    // Leftover bytes from the previous parse go in front of the new ones, e.g. 3
                    // leftover and 10 new bytes give 13 bytes of input.
                    if (receiveMessageInfo.OverReceiveBytes != null && receiveMessageInfo.OverReceiveBytes.Length > 0)
                    {
                        receiveMessageInfo.TempReceiveBytes = new byte[receiveMessageInfo.OverReceiveBytes.Length + receiveByteCount];
                        Array.Copy(receiveMessageInfo.OverReceiveBytes, 0, receiveMessageInfo.TempReceiveBytes, 0, receiveMessageInfo.OverReceiveBytes.Length);
                        Array.Copy(receiveMessageBytes, 0, receiveMessageInfo.TempReceiveBytes, receiveMessageInfo.OverReceiveBytes.Length, receiveByteCount);
                    }
                    else
                    {
                        receiveMessageInfo.TempReceiveBytes = new byte[receiveByteCount];
                        Array.Copy(receiveMessageBytes, receiveMessageInfo.TempReceiveBytes, receiveByteCount);
                    }

                    // Each parse pass handles at most one frame and sets IsCanRunNext only when
                    // enough leftover remains for another, so a chunk with several frames loops
                    // once per frame.
                    receiveMessageInfo.IsCanRunNext = true;

                    while (receiveMessageInfo.IsCanRunNext)
                    {
                        if (receiveMessageInfo.TempReceiveBytes == null)
                        {
                            // Set when the previous pass finished a frame: the leftover it kept
                            // becomes this pass's input.
                            receiveMessageInfo.TempReceiveBytes = receiveMessageInfo.OverReceiveBytes;
                            receiveMessageInfo.OverReceiveBytes = null;
                        }

                        CardBITParseResponse.ParseResponseMessage(receiveMessageInfo);

                        if (receiveMessageInfo.IsReadBITFinished)
                        {
                            CardBIT bit = receiveMessageInfo.bit;
                            // A fresh CardBIT is installed and the phase flags reset before the
                            // event, so the handler owns the finished instance and the next frame
                            // starts at the header.
                            receiveMessageInfo.bit = new CardBIT();
                            receiveMessageInfo.IsReadBITFinished = false;
                            receiveMessageInfo.IsReadBITHeaderFinished = false;

                            if (ReceiveMsgEvent != null)
                            {
                                ReceiveMsgEvent(bit);
                            }

                        }
                    }
                    // Reading resumes only after the whole chunk is processed, so callbacks never
                    // overlap.
                    AsyncCallback readCallback = new AsyncCallback(ReadComplete);
                    networkStream.BeginRead(buffer, 0, BufferSize, readCallback, null);
                }
            }
            catch (Exception ex)
            {
                // Parse errors such as wrong start bytes end up here too and are reported as a
                // lost connection.
                logger.Error(ex.Message, ex);
                if (LostConnectEvent != null)
                {
                    LostConnectEvent("Disconnected with device!");
                }
            }


        }

        /// <summary>
        /// Errors while closing are only logged.
        /// </summary>
        public void DisConnect()
        {
            try
            {
                if (networkStream != null)
                {
                    networkStream.Dispose();
                }

                client.Close();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
    }
}
