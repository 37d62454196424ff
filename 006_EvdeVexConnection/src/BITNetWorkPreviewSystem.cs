/*
 * Static front end that owns one BITNetworkPreviewClient and pairs outgoing requests with their
 * replies. SendMessage records each RequestArgs in RequestMapping under its bit.Sequence and then
 * writes it. ReceiveMessageEvent runs on the client's read thread: it looks up odd-numbered
 * replies by Sequence and raises them with requestState 2000, and raises any other BIT as a new
 * RequestArgs. For XMLType connections a one-shot timer, re-armed after each sweep, fails entries
 * older than 4 seconds with requestState 2001, and every use of RequestMapping goes through
 * RequestMappingLocker.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Connection.Utilitys;
using System.Threading;


namespace EvdeVex.Connection
{
    public static class BITNetworkPreviewSystem
    {
        #region 属性、字段、事件
        /// <summary>
        /// 定义日志
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 服务器的IP
        /// </summary>
        private static string CurHost = String.Empty;

        /// <summary>
        /// 是否连接，true已经连接，false做断线重连
        /// </summary>
        public static bool IsConnected = false;

        /// <summary>
        /// 请求队列
        /// </summary>
        private static Dictionary<uint, RequestArgs> RequestMapping = new Dictionary<uint, RequestArgs>();

        /// <summary>
        /// 定时器
        /// </summary>
        private static System.Threading.Timer timer;

        /// <summary>
        /// 连接
        /// </summary>
        private static BITNetworkPreviewClient conn;

        /// <summary>
        /// 数据类型
        /// </summary>
        private static BitContentType contentType = BitContentType.ByteType;

        /// <summary>
        /// 清楚时间 ms
        /// </summary>
        private static int ClearQueueTimeSpan = 50 * 1000;

        /// <summary>
        /// Guards RequestMapping, which the sender threads, the timer thread and the read callback
        /// all use.
        /// </summary>
        private static object RequestMappingLocker = new object();

        /// <summary>
        /// Subscribers get matched replies (requestState 2000), timed-out requests (2001) and
        /// unsolicited messages, always while RequestMappingLocker is held.
        /// </summary>
        public delegate void BITNetworkSystemHandler(RequestArgs e);
        public static event BITNetworkSystemHandler BITPreviewReceiveMsgEvent;
        #endregion

        #region 公共方法
        /// <summary>
        /// Connection errors are logged and swallowed here. On failure IsConnected keeps its
        /// previous value and conn may still point at the old, closed client.
        /// </summary>
        public static void Connect(string host, string port, BitContentType type)
        {
            try
            {
                contentType = type;
                // A client left open by an earlier Connect is closed and unsubscribed first.
                if (conn != null)
                {
                    conn.ReceiveMsgEvent -= new BITNetworkPreviewClient.ReceiveMessageHandler(ReceiveMessageEvent);
                    conn.DisConnect();
                }

                conn = new BITNetworkPreviewClient(host, port, contentType);
                // Reached only if the constructor connected, since a connect failure throws out of
                // it and skips the rest.
                IsConnected = true;
                CurHost = host;
                conn.ReceiveMsgEvent += new BITNetworkPreviewClient.ReceiveMessageHandler(ReceiveMessageEvent);
                // Only XMLType arms the expiry sweep; with other types, including the default
                // ByteType, pending entries stay in RequestMapping until a reply with their
                // Sequence arrives.
                if (contentType == BitContentType.XMLType)
                {
                    if (timer == null)
                    {
                        timer = new System.Threading.Timer(new TimerCallback(DoClearOverTimeMessage));
                        // Period 0 makes the timer fire once after 50 s; DoClearOverTimeMessage
                        // re-arms it at the end of each sweep, so sweeps never overlap.
                        timer.Change(ClearQueueTimeSpan, 0);
                    }
                    else
                    {
                        timer.Change(ClearQueueTimeSpan, 0);
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Timeout sweep example: a request sent at 10 s is seen at the 50 s sweep with age 40 s,
        /// at least 4, and is failed; one sent at 49 s has age 1 s, survives and is failed at the
        /// next sweep, so real waits run from 4 s to about 54 s.
        /// </summary>
        private static void DoClearOverTimeMessage(object sender)
        {
            try
            {
                lock (RequestMappingLocker)
                {
                    // Keys are gathered first and removed after the loop because a Dictionary
                    // cannot change while its Values are being enumerated.
                    List<uint> ListTempKey = new List<uint>();
                    foreach (RequestArgs requestInfo in RequestMapping.Values)
                    {
                        TimeSpan span = DateTime.Now - requestInfo.timeStamp;
                        if (span.TotalSeconds >= 4)
                        {
                            // The caller's own RequestArgs is changed and handed back, so it now
                            // shows state 2001 and a protocol number one higher, e.g. 30002
                            // becomes 30003.
                            requestInfo.requestState = 2001;
                            requestInfo.bit.ProtocolNumber += 1;//避免在过站等过程中协议号冲突
                            ListTempKey.Add(requestInfo.bit.Sequence);
                            if (BITPreviewReceiveMsgEvent != null)
                            {
                                // Subscribers run inside RequestMappingLocker, so other threads
                                // sending or receiving wait until this sweep finishes.
                                BITPreviewReceiveMsgEvent(requestInfo);
                            }
                        }
                    }
                    foreach (uint num in ListTempKey)
                    {
                        if (RequestMapping.ContainsKey(num))
                        {
                            RequestMapping.Remove(num);
                        }
                    }

                    // Skipped if anything above throws; sweeping then resumes only when Connect
                    // calls Change again.
                    timer.Change(ClearQueueTimeSpan, 0);
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 断开网络
        /// </summary>
        public static void DisConnect()
        {
            try
            {
                // Unlike BITNetworkSystem.DisConnect, this leaves RequestMapping untouched, so
                // pending entries remain.
                IsConnected = false;
                if (conn != null)
                {
                    conn.DisConnect();
                }
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 收到消息事件，分发调用
        /// </summary>
        /// <param name="bit"></param>
        private static void ReceiveMessageEvent(BIT bit)
        {
            try
            {
                lock (RequestMappingLocker)
                {
                    // A reply is an odd ProtocolNumber whose Sequence is still pending; an odd
                    // number with an unknown or already expired Sequence, and every even number,
                    // goes to the unsolicited branch.
                    if ((bit.ProtocolNumber % 2 != 0) && (RequestMapping.ContainsKey(bit.Sequence)))
                    {
                        RequestArgs tempRequestInfo = RequestMapping[bit.Sequence];
                        // Removing the entry before raising the event means a second reply with
                        // the same Sequence is treated as unsolicited.
                        RequestMapping.Remove(bit.Sequence);
                        tempRequestInfo.bit = bit;
                        tempRequestInfo.requestState = 2000;
                        if (BITPreviewReceiveMsgEvent != null)
                        {
                            BITPreviewReceiveMsgEvent(tempRequestInfo);
                        }
                    }
                    else if (BITPreviewReceiveMsgEvent != null)
                    {
                        // Unsolicited messages get a new RequestArgs with a null arg, except
                        // protocol 40008, which carries CurHost as its arg.
                        RequestArgs tempRequestInfo = new RequestArgs(bit, null);
                        if (40008 == bit.ProtocolNumber)
                        {
                            tempRequestInfo.arg = CurHost;
                        }

                        BITPreviewReceiveMsgEvent(tempRequestInfo);
                    }
                }

            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="args"></param>
        public static void SendMessage(RequestArgs args)
        {
            SendMsg(args);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="args"></param>
        private static void SendMsg(RequestArgs args)
        {
            try
            {
                // Registration happens under the lock and the socket write outside it, so a slow
                // write does not hold up the read callback, and the entry already exists when a
                // fast reply arrives.
                bool registered = false;
                lock (RequestMappingLocker)
                {
                    // A Sequence that is already pending makes this call do nothing: the message
                    // is neither recorded again nor sent, and no error is reported.
                    if (!RequestMapping.ContainsKey(args.bit.Sequence))
                    {
                        args.timeStamp = System.DateTime.Now;
                        RequestMapping.Add(args.bit.Sequence, args);
                        registered = true;
                    }
                }
                if (registered)
                {
                    conn.SendMessage(args.bit);
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Any send failure, including conn still being null, closes the connection; the
                // RequestArgs just added stays in RequestMapping.
                DisConnect();
            }
        }
        #endregion

    }
}
