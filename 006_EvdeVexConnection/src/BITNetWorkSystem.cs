/*
 * Static front end that owns one BITNetworkClient, pairs requests with replies by bit.Sequence and
 * reports lost connections. SendMessage records each RequestArgs in RequestMapping and writes it.
 * Replies arriving through the client's ReceiveMsgEvent are matched and raised via
 * BITReceiveMsgEvent with requestState 2000, and unmatched BITs are raised as new RequestArgs. For
 * XMLType connections a one-shot 40 s timer fails entries older than 20 s with state 2001 and
 * re-arms itself. A read failure in the client, or a send failure, runs DisConnect, which empties
 * RequestMapping and stops the timer, and then raises BITNetworkLostEvent.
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
    public static class BITNetworkSystem
    {
        #region 属性、字段、事件
        /// <summary>
        /// 定义日志
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);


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
        private static BITNetworkClient conn;

        /// <summary>
        /// 数据类型
        /// </summary>
        private static BitContentType contentType = BitContentType.XMLType;

        /// <summary>
        /// 清楚时间 ms
        /// </summary>
        private static int ClearQueueTimeSpan = 40 * 1000;

        /// <summary>
        /// Guards RequestMapping, which the sender threads, the timer thread and the read callback
        /// all use.
        /// </summary>
        private static object RequestMappingLocker = new object();

        public delegate void BITNetworkSystemHandler(RequestArgs e);
        /// <summary>
        /// Raised on the client's read thread or the timer thread, both times while
        /// RequestMappingLocker is held.
        /// </summary>
        public static event BITNetworkSystemHandler BITReceiveMsgEvent;

        public delegate void BITNetworkLostHandler(string message);
        /// <summary>
        /// Raised after a read error via conn_LostConnectEvent or after a send error in SendMsg, in
        /// both cases only once DisConnect has run.
        /// </summary>
        public static event BITNetworkLostHandler BITNetworkLostEvent;
        #endregion

        #region 公共方法
        /// <summary>
        /// Unlike BITNetworkPreviewSystem.Connect, failures are logged and rethrown to the caller;
        /// IsConnected then keeps its earlier value and conn still refers to the client closed
        /// above.
        /// </summary>
        public static void Connect(string host, string port, BitContentType type)
        {
            try
            {
                contentType = type;
                // A client left open by an earlier Connect is closed and unsubscribed first.
                if (conn != null)
                {
                    conn.ReceiveMsgEvent -= new BITNetworkClient.ReceiveMessageHandler(ReceiveMessageEvent);
                    // Both handlers are detached before closing, so the old client's failing read
                    // cannot report a lost connection against the new one.
                    conn.LostConnectEvent -= new BITNetworkClient.LostConnectHandler(conn_LostConnectEvent);
                    conn.DisConnect();
                }

                conn = new BITNetworkClient(host, port, contentType);
                // Reached only after the constructor connected without throwing.
                IsConnected = true;
                conn.ReceiveMsgEvent += new BITNetworkClient.ReceiveMessageHandler(ReceiveMessageEvent);
                conn.LostConnectEvent += new BITNetworkClient.LostConnectHandler(conn_LostConnectEvent);
                if (contentType == BitContentType.XMLType)
                {
                    if (timer == null)
                    {
                        timer = new System.Threading.Timer(new TimerCallback(DoClearOverTimeMessage));
                        // Fires once after 40 s; DoClearOverTimeMessage re-arms it, so sweeps are
                        // spaced 40 s from the end of the previous one.
                        timer.Change(ClearQueueTimeSpan, 0);
                    }
                    else
                    {
                        timer.Change(ClearQueueTimeSpan, 0);
                    }
                }
            }
            catch (SocketException bEx)
            {
                logger.Error(bEx.Message, bEx);
                throw bEx;
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Timeout example: the 40 s sweep fails a request sent at 5 s (age 35 s, at least 20) but
        /// keeps one sent at 30 s (age 10 s), which is failed at the next sweep with age about 50
        /// s, so a request waits between 20 s and about 60 s.
        /// </summary>
        private static void DoClearOverTimeMessage(object sender)
        {
            try
            {
                lock (RequestMappingLocker)
                {
                    List<uint> ListTempKey = new List<uint>();
                    foreach (RequestArgs requestInfo in RequestMapping.Values)
                    {
                        TimeSpan span = DateTime.Now - requestInfo.timeStamp;
                        if (span.TotalSeconds >= 20)
                        {
                            requestInfo.requestState = 2001;
                            // The state is written into the bit as well as the RequestArgs, so
                            // subscribers reading only the bit also see the timeout.
                            requestInfo.bit.StateCode = 2001;
                            // Example: 20004 becomes 20005.
                            requestInfo.bit.ProtocolNumber += 1;//避免在过站等过程中协议号冲突
                            ListTempKey.Add(requestInfo.bit.Sequence);
                            if (BITReceiveMsgEvent != null)
                            {
                                BITReceiveMsgEvent(requestInfo);
                            }
                        }
                    }
                    // Removal waits until enumeration of RequestMapping.Values is over, since a
                    // Dictionary cannot change during it.
                    foreach (uint num in ListTempKey)
                    {
                        if (RequestMapping.ContainsKey(num))
                        {
                            RequestMapping.Remove(num);
                        }
                    }

                    // Skipped if anything above throws, for instance a subscriber; sweeping then
                    // resumes only on the next XMLType Connect.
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
                conn.DisConnect();
                IsConnected = false;
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                lock (RequestMappingLocker)
                {
                    // Pending requests are dropped without a 2001 event, so their callers get no
                    // reply or timeout notice.
                    RequestMapping.Clear();
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private static void ReceiveMessageEvent(BIT bit)
        {
            try
            {
                lock (RequestMappingLocker)
                {
                    // A reply is an odd ProtocolNumber whose Sequence is still pending; an odd
                    // number with an unknown or expired Sequence, and every even number, is
                    // treated as unsolicited.
                    if ((bit.ProtocolNumber % 2 != 0) && (RequestMapping.ContainsKey(bit.Sequence)))
                    {
                        RequestArgs tempRequestInfo = RequestMapping[bit.Sequence];
                        // Removing the entry before raising the event makes a duplicate reply with
                        // the same Sequence fall through as unsolicited.
                        RequestMapping.Remove(bit.Sequence);
                        tempRequestInfo.bit = bit;
                        tempRequestInfo.requestState = 2000;
                        if (BITReceiveMsgEvent != null)
                        {
                            BITReceiveMsgEvent(tempRequestInfo);
                        }
                    }
                    else if (BITReceiveMsgEvent != null)
                    {
                        // Unsolicited BITs are wrapped in a new RequestArgs with a null arg.
                        RequestArgs tempRequestInfo = new RequestArgs(bit, null);
                        BITReceiveMsgEvent(tempRequestInfo);
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        private static void conn_LostConnectEvent(string message)
        {
            // Local state is cleared before subscribers are told, so a handler that reconnects at
            // once starts with an empty RequestMapping.
            DisConnect();
            if (BITNetworkLostEvent != null)
            {
                BITNetworkLostEvent(message);
            }
        }

        public static void SendMessage(RequestArgs args)
        {
            SendMsg(args);
        }

        private static void SendMsg(RequestArgs args)
        {
            try
            {
                bool registered = false;
                lock (RequestMappingLocker)
                {
                    // A Sequence that is already pending makes the call do nothing: nothing is
                    // recorded or sent and no error is raised.
                    if (!RequestMapping.ContainsKey(args.bit.Sequence))
                    {
                        args.timeStamp = System.DateTime.Now;
                        RequestMapping.Add(args.bit.Sequence, args);
                        registered = true;
                    }
                }
                if (registered)
                {
                    // Written outside the lock; the entry is registered first, so even a fast
                    // reply finds it.
                    conn.SendMessage(args.bit);
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Any send error, including one rethrown by BITNetworkClient.SendMessage, drops
                // the connection and all pending requests before subscribers are told.
                DisConnect();
                if (BITNetworkLostEvent != null)
                {
                    BITNetworkLostEvent(ex.Message);
                }
            }
        }
        #endregion

    }
}
