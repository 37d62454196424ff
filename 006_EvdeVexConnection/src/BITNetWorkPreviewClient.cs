/*
 * Runs the same receive pipeline as BITNetworkClient, without a lost-connection event. It connects
 * and keeps one asynchronous read pending. Each new chunk is joined to any leftover bytes,
 * BITParseResponse.ParseResponseMessage consumes them through receiveMessageInfo, and
 * ReceiveMsgEvent is raised for each finished BIT. The read callback and SendMessage both lock on
 * the networkStream object, so a write never overlaps the processing of a received chunk. A read
 * failure is only logged, after which no further read is issued.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using EvdeVex.Common.LoggerManager;
using System.Net;
using System.Data;
using System.IO;


namespace EvdeVex.Connection
{
    /// <summary>
    /// 描述：简易版
    /// </summary>
    internal class BITNetworkPreviewClient
    {
        #region 私有变量
        /// <summary>
        /// 定义一个个字节数组，用于缓存字节流中的内容
        /// </summary>
        private const int BufferSize = 8192;
        /// <summary>
        /// Single receive buffer reused by every BeginRead; ReadComplete copies out what arrived
        /// and clears it before asking for more.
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
        /// Connects synchronously; host must be an IP literal and port a decimal number, or
        /// IPAddress.Parse or int.Parse throws before any connection attempt.
        /// </summary>
        public BITNetworkPreviewClient(string host, string port, BitContentType type)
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
            // byte is read.
            receiveMessageInfo.bit.ContentType = contentType;

            AsyncCallback callback = new AsyncCallback(ReadComplete);
            // Starts the read loop; ReadComplete issues each following read itself.
            networkStream.BeginRead(buffer, 0, BufferSize, callback, null);
        }

        public BITNetworkPreviewClient(TcpClient client, BitContentType type)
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
            try
            {
                byte[] content = bit.ToBytes();
                if (networkStream != null)
                {
                    // Taking the stream's monitor serialises this write with ReadComplete, which
                    // holds the same lock while parsing and dispatching, so a send may wait for a
                    // whole received chunk to be handled.
                    lock (networkStream)
                    {
                        networkStream.Write(content, 0, content.Length);
                        networkStream.Flush();
                    }
                }
                else if (client != null)
                {
                    lock (networkStream)
                    {
                        networkStream = client.GetStream();
                        networkStream.Write(content, 0, content.Length);
                        networkStream.Flush();
                    }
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
                // The lock covers EndRead, parsing, event dispatch and re-arming; Monitor locks
                // are re-entrant, so a ReceiveMsgEvent handler that calls SendMessage on this same
                // thread does not block itself.
                lock (networkStream)
                {
                    // EndRead returns the number of bytes placed in buffer; socket errors are
                    // thrown here and end up in the catch below.
                    int bytes = networkStream.EndRead(ar);
                    // A zero-byte read means the device closed the connection.
                    if (bytes == 0)
                    {
                        throw new System.IO.IOException("Connection closed by the device.");
                    }

                    // Copies only the received count, e.g. 300 of 8192 bytes, so the buffer can be
                    // cleared for the next read.
                    byte[] tempbyte = new byte[bytes];
                    Array.Copy(buffer, tempbyte, bytes);
                    Array.Clear(buffer, 0, buffer.Length);

                    // Leftover bytes from the previous chunk go first: 5 leftover plus 100 new
                    // gives a 105-byte TempReceiveBytes in stream order.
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
                    // Nothing here clears IsCanRunNext, so the loop below stops only when
                    // ParseResponseMessage sets it false.
                    receiveMessageInfo.IsCanRunNext = true;

                    //解析数据
                    while (receiveMessageInfo.IsCanRunNext)
                    {
                        // A null TempReceiveBytes means the previous pass left its remainder in
                        // OverReceiveBytes; that remainder becomes this pass's input.
                        if (receiveMessageInfo.TempReceiveBytes == null)
                        {
                            receiveMessageInfo.TempReceiveBytes = receiveMessageInfo.OverReceiveBytes;
                            receiveMessageInfo.OverReceiveBytes = null;
                        }

                        BITParseResponse.ParseResponseMessage(receiveMessageInfo);

                        if (receiveMessageInfo.IsReadBITFinished)
                        {
                            // The completed BIT is swapped out for a fresh one with the same
                            // content type before dispatch, so later parsing cannot alter what
                            // handlers received.
                            BIT newbit = receiveMessageInfo.bit;
                            receiveMessageInfo.bit = new BIT();
                            receiveMessageInfo.bit.ContentType = contentType;
                            receiveMessageInfo.IsReadBITFinished = false;
                            receiveMessageInfo.IsReadBITHeaderFinished = false;

                            if (ReceiveMsgEvent != null)
                            {
                                // Raised inside the lock and before the next BeginRead, so the
                                // time a handler takes delays both receiving and other threads'
                                // sends.
                                ReceiveMsgEvent(newbit);
                            }
                        }

                    }

                    AsyncCallback callback = new AsyncCallback(ReadComplete);
                    // If anything above throws, this call is skipped and receiving on this
                    // instance stops.
                    networkStream.BeginRead(buffer, 0, BufferSize, callback, null);
                }
            }
            catch (System.Exception e)
            {
                // Only logging happens here, with no event and no new read, so callers learn of a
                // broken socket only if a later SendMessage throws.
                logger.Error(e.Message, e);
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
        }
        #endregion

        private FileStream fs;

        private void WriteToFile(byte[] datas)
        {
            if (fs == null)
            {
                string path = string.Concat("C://Valtano/data.bin");
                fs = new FileStream(path, System.IO.FileMode.OpenOrCreate);
            }
            else
            {
                fs.Write(datas, 0, datas.Length);
                fs.Flush();
            }
        }
    }
}
