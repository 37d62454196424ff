/*
 * Holds one TCP connection to a device and turns its byte stream into BIT messages. The host/port
 * constructor connects and starts an asynchronous read. Each ReadComplete callback joins any
 * leftover bytes to the new chunk and lets BITParseResponse.ParseResponseMessage consume them
 * through the shared receiveMessageInfo. It raises ReceiveMsgEvent for each finished BIT and then
 * issues the next BeginRead, so one read at a time is pending. A failed or zero-byte read ends
 * that chain and raises LostConnectEvent, while SendMessage writes synchronously on the caller's
 * thread.
 */
using System;
using System.Net.Sockets;
using EvdeVex.Common.LoggerManager;
using System.Net;
using System.Data;


namespace EvdeVex.Connection
{
    internal class BITNetworkClient
    {
        #region 私有变量
        /// <summary>
        /// 定义一个个字节数组，用于缓存字节流中的内容
        /// </summary>
        private const int BufferSize = 8192;
        /// <summary>
        /// Single receive buffer reused by every BeginRead; ReadComplete copies out the received
        /// bytes and clears it before the next read is issued.
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// 网络通信流
        /// </summary>
        private NetworkStream networkStream;

        /// <summary>
        /// 连接的客户端
        /// </summary>
        private TcpClient client;

        /// <summary>
        /// 定义日志
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 数据类型
        /// </summary>
        private BitContentType contentType;
        #endregion

        #region 属性、字段、事件
        /// <summary>
        /// 接收消息的事件Handler
        /// </summary>
        /// <param name="bit"></param>
        public delegate void ReceiveMessageHandler(BIT bit);
        /// <summary>
        /// 接收消息委托
        /// </summary>
        public event ReceiveMessageHandler ReceiveMsgEvent;

        /// <summary>
        /// 丢失连接消息
        /// </summary>
        /// <param name="message"></param>
        public delegate void LostConnectHandler(string message);
        /// <summary>
        /// 丢失连接委托
        /// </summary>
        public event LostConnectHandler LostConnectEvent;

        /// <summary>
        /// 数据接收解析消息
        /// </summary>
        private BITReceiveMessageInfo receiveMessageInfo = new BITReceiveMessageInfo();

        /// <summary>
        /// 要连接的主机
        /// </summary>
        private string Host = string.Empty;

        /// <summary>
        /// 要连接的端口号
        /// </summary>
        private string Port = string.Empty;
        #endregion

        #region 构造函数
        /// <summary>
        /// Connects synchronously, so an unreachable device or refused port throws from the
        /// constructor; host must be a numeric IP literal because IPAddress.Parse does no name
        /// lookup, and a non-numeric port makes int.Parse throw.
        /// </summary>
        public BITNetworkClient(string host, string port, BitContentType type)
        {
            Host = host;
            Port = port;

            client = new TcpClient();
            IPAddress address = IPAddress.Parse(host);
            IPEndPoint endpoint = new IPEndPoint(address, int.Parse(port));
            client.Connect(endpoint);
            networkStream = client.GetStream();
            buffer = new byte[BufferSize];

            contentType = type;
            // The parser fills receiveMessageInfo.bit, so its content type is set before the first
            // byte arrives; ReadComplete sets it again on each fresh BIT.
            receiveMessageInfo.bit.ContentType = contentType;

            AsyncCallback callback = new AsyncCallback(ReadComplete);
            // Starts the read loop; ReadComplete runs on a thread-pool I/O thread and issues the
            // following read itself.
            networkStream.BeginRead(buffer, 0, BufferSize, callback, null);
        }

        public BITNetworkClient(TcpClient client, BitContentType type)
        {
            this.client = client;
            networkStream = client.GetStream();
            buffer = new byte[BufferSize];

            contentType = type;
            receiveMessageInfo.bit.ContentType = contentType;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        private void Connect(string host, string port)
        {
            client = new TcpClient();
            IPAddress address = IPAddress.Parse(host);
            IPEndPoint endpoint = new IPEndPoint(address, int.Parse(port));
            client.Connect(endpoint);

            networkStream = client.GetStream();

            AsyncCallback callback = new AsyncCallback(ReadComplete);
            networkStream.BeginRead(buffer, 0, BufferSize, callback, null);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="bit"></param>
        public void SendMessage(BIT bit)
        {
            // The write blocks the calling thread; any failure is logged and rethrown, leaving the
            // caller to decide whether to disconnect.
            try
            {
                byte[] content = bit.ToBytes();
                if (networkStream != null)
                {
                    networkStream.Write(content, 0, content.Length);
                    networkStream.Flush();
                }
                else if (client != null)
                {
                    networkStream = client.GetStream();
                    networkStream.Write(content, 0, content.Length);
                    networkStream.Flush();
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// 读取数据完成后的处理
        /// </summary>
        /// <param name="ar"></param>
        private void ReadComplete(IAsyncResult ar)
        {
            try
            {
                // EndRead returns how many bytes landed in buffer; a socket error surfaces here as
                // an exception and goes to the catch below.
                int bytes = networkStream.EndRead(ar);
                // A zero-byte read means the device closed the connection.
                if (bytes == 0)
                {
                    throw new System.IO.IOException("Connection closed by the device.");
                }

                // Copies only the bytes actually received, e.g. 120 of the 8192-byte buffer,
                // before the buffer is cleared for the next read.
                byte[] tempbyte = new byte[bytes];
                Array.Copy(buffer, tempbyte, bytes);
                Array.Clear(buffer, 0, buffer.Length);

                // Bytes the parser could not finish last time sit in OverReceiveBytes; with 3 left
                // over and 10 new, TempReceiveBytes becomes 13 bytes with the old 3 first, so
                // stream order is kept.
                if ((receiveMessageInfo.OverReceiveBytes != null)
                    && (receiveMessageInfo.OverReceiveBytes.Length > 0))
                {
                    //未处理完的数据与新读取的数据进行拼接
                    receiveMessageInfo.TempReceiveBytes = new byte[receiveMessageInfo.OverReceiveBytes.Length + bytes];
                    Array.Copy(receiveMessageInfo.OverReceiveBytes, 0, receiveMessageInfo.TempReceiveBytes, 0, receiveMessageInfo.OverReceiveBytes.Length);
                    Array.Copy(tempbyte, 0, receiveMessageInfo.TempReceiveBytes, receiveMessageInfo.OverReceiveBytes.Length, bytes);
                }
                else
                {
                    receiveMessageInfo.TempReceiveBytes = new byte[bytes];
                    Array.Copy(tempbyte, receiveMessageInfo.TempReceiveBytes, bytes);
                }
                // Nothing in this method clears IsCanRunNext, so the loop below ends only when
                // ParseResponseMessage sets it false.
                receiveMessageInfo.IsCanRunNext = true;

                //解析数据
                while (receiveMessageInfo.IsCanRunNext)
                {
                    // If the previous pass left TempReceiveBytes null, whatever is in
                    // OverReceiveBytes becomes this pass's input and the overflow slot is emptied.
                    if (receiveMessageInfo.TempReceiveBytes == null)
                    {
                        receiveMessageInfo.TempReceiveBytes = receiveMessageInfo.OverReceiveBytes;
                        receiveMessageInfo.OverReceiveBytes = null;
                    }

                    BITParseResponse.ParseResponseMessage(receiveMessageInfo);

                    if (receiveMessageInfo.IsReadBITFinished)
                    {
                        // The finished BIT is detached and a fresh one with the same content type
                        // takes its place before the event fires, so parsing the next frame cannot
                        // write into the object handed to handlers.
                        BIT newbit = receiveMessageInfo.bit;
                        receiveMessageInfo.bit = new BIT();
                        receiveMessageInfo.bit.ContentType = contentType;
                        receiveMessageInfo.IsReadBITFinished = false;
                        receiveMessageInfo.IsReadBITHeaderFinished = false;

                        if (ReceiveMsgEvent != null)
                        {
                            // Handlers run on this read callback thread, and the next BeginRead
                            // waits until they return, so a slow handler delays receiving.
                            ReceiveMsgEvent(newbit);
                        }
                    }
                }
                // If anything above throws, this is skipped and this instance receives nothing
                // more.
                AsyncCallback callback = new AsyncCallback(ReadComplete);
                networkStream.BeginRead(buffer, 0, BufferSize, callback, null);
            }
            catch (System.Exception e)
            {
                logger.Error(e.Message, e);
                // Reached on a closed connection, a socket error or a parser exception, so every
                // one of these is reported to subscribers as a lost connection.
                if (LostConnectEvent != null)
                {
                    LostConnectEvent("Disconnected with device!");
                }
            }
        }

        /// <summary>
        /// 断开工作人员与计算中心的连接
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
            catch (System.Exception e)
            {
                logger.Error(e.Message, e);
            }
            finally
            {
                // Runs even if closing failed, so no leftover bytes or half-parsed frame survive
                // the disconnect.
                receiveMessageInfo = new BITReceiveMessageInfo();
            }
        }
        #endregion
    }
}
