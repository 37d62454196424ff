/*
 * Pairs responses from the device with outstanding requests through the frame's one-byte Sequence.
 * SendMsg records a RequestArgs with a timestamp under its sequence, then writes the frame.
 * ReceiveMessageEvent completes a matching request with state 2000, or wraps an unmatched frame in
 * a new RequestArgs carrying DeviceID; both cases are raised through BITReceiveMsgEvent. A
 * one-shot timer, re-armed after each sweep, reports requests at least 4 seconds old with state
 * 2001 and drops them. Send failures and a lost read chain call DisConnect and raise
 * BITNetworkLostEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Common;
using EvdeVex.Common.Models;
using EvdeVex.Common.LoggerManager;
namespace EvdeVex.Connection
{
    public class CardBITNetworkSystem
    {
        CardBITNetworkClient conn;

        public delegate void BITNetworkSystemHandler(RequestArgs e);
        public event BITNetworkSystemHandler BITReceiveMsgEvent;

        public delegate void BITNetworkLostHandler(string message);
        public event BITNetworkLostHandler BITNetworkLostEvent;
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stays -1 until Connect succeeds.
        /// </summary>
        public int DeviceID = -1;

        /// <summary>
        /// Milliseconds between sweeps. With the 4-second limit, a request sent just before a sweep
        /// is reported about 54 seconds later, one sent just after it about 50.
        /// </summary>
        private int ClearQueueTimeSpan = 50000;
        public bool IsConnected;

        /// <summary>
        /// Keys are byte sequences widened to uint, so at most 256 requests can be pending.
        /// </summary>
        private Dictionary<uint, RequestArgs> RequestMapping = new Dictionary<uint, RequestArgs>();
        private object RequestMappingLocker = new object();
        public void Connect(string host, string port,int deviceID)
        {
            try
            {
                conn = new CardBITNetworkClient(host, port);
                IsConnected = true;
                DeviceID = deviceID;

                conn.ReceiveMsgEvent += new CardBITNetworkClient.ReceiveMessageHandler(ReceiveMessageEvent);
                conn.LostConnectEvent += new CardBITNetworkClient.LostConnectHandler(conn_LostConnectEvent);
                // A period of 0 makes the timer fire once; DoClearOverTimeMessage re-arms it.
                timer = new System.Threading.Timer(new TimerCallback(DoClearOverTimeMessage), null, ClearQueueTimeSpan, 0);

            }
            catch (System.Net.Sockets.SocketException sex)
            {
                logger.Error(sex.Message, sex);

                throw sex;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Runs on a timer thread, and BITReceiveMsgEvent handlers are called while
        /// RequestMappingLocker is held.
        /// </summary>
        private void DoClearOverTimeMessage(object sender)
        {
            try
            {
                lock (RequestMappingLocker)
                {
                    // Sequences are collected first and removed after the loop, because a
                    // Dictionary cannot change while it is enumerated.
                    List<uint> clearSeq = new List<uint>();
                    foreach (RequestArgs req in RequestMapping.Values)
                    {
                        if (((System.DateTime.Now - req.timeStamp).TotalSeconds) >= 4)
                        {
                            req.requestState = 2001;
                            clearSeq.Add(req.cardbit.Sequence);
                            if (BITReceiveMsgEvent != null)
                            {
                                BITReceiveMsgEvent(req);
                            }
                        }
                    }

                    foreach (uint seq in clearSeq)
                    {
                        if (RequestMapping.ContainsKey(seq))
                        {
                            RequestMapping.Remove(seq);
                        }
                    }

                    // The next sweep starts 50 seconds after this one ends, so sweeps never
                    // overlap.
                    timer.Change(ClearQueueTimeSpan, 0);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        private System.Threading.Timer timer;



        public void DisConnect()
        {
            try
            {
                // If Connect never succeeded, conn is null and the resulting exception is only
                // logged.
                conn.DisConnect();
                IsConnected = false;
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Runs on the client's read callback while the client holds its stream lock.
        /// </summary>
        private void ReceiveMessageEvent(CardBIT bit)
        {
            try
            {
                lock (RequestMappingLocker)
                {
                    // A frame whose sequence has no pending request, such as one the device sends
                    // unprompted, takes the else branch.
                    if (RequestMapping.ContainsKey((uint)bit.Sequence))
                    {
                        RequestArgs args = RequestMapping[(uint)bit.Sequence];
                        // Removed before raising the event, so a later frame with the same
                        // sequence is not matched to this request again.
                        RequestMapping.Remove((uint)bit.Sequence);

                        args.cardbit = bit;
                        args.requestState = 2000;
                        if (BITReceiveMsgEvent != null)
                        {
                            BITReceiveMsgEvent(args);
                        }
                    }
                    else
                    {
                        if (BITReceiveMsgEvent != null)
                        {
                            // DeviceID goes into ParamInt of the wrapped frame, so subscribers get
                            // the device number with the message.
                            SendParamInfo paramInfo=new SendParamInfo();
                            paramInfo.ParamInt = DeviceID;
                            RequestArgs args = new RequestArgs( bit,paramInfo );

                            BITReceiveMsgEvent(args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }

        }
        /// <summary>
        /// Raised from the client's read path; the connection is torn down before listeners are
        /// told.
        /// </summary>
        void conn_LostConnectEvent(string message)
        {
            DisConnect();
            if (BITNetworkLostEvent != null)
            {
                BITNetworkLostEvent(message);
            }
        }

        public void SendMessage(RequestArgs args)
        {
            SendMsg(args);
        }

        /// <summary>
        /// Raw bytes are not registered, so no reply is matched to them and no timeout is reported.
        /// </summary>
        public void SendBytesMessage(byte[] content)
        {
            try
            {
                conn.SendBytesMessage(content);
            }

            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
               
                DisConnect();
                if (BITNetworkLostEvent != null)
                {
                    BITNetworkLostEvent(ex.Message);
                }
            }
        }

        private void SendMsg(RequestArgs args)
        {

            try
            {
                bool registered = false;
                lock (RequestMappingLocker)
                {
                    // If the sequence is already pending, the new request is neither stored nor
                    // sent, and nothing is raised; e.g. a second request with Sequence 5 is
                    // ignored until the first one's reply or timeout.
                    if ((!RequestMapping.ContainsKey((uint)args.cardbit.Sequence)))
                    {
                        args.timeStamp = System.DateTime.Now;
                        RequestMapping.Add((uint)args.cardbit.Sequence, args);
                        registered = true;
                    }
                }
                // The write happens after the lock is released, so RequestMappingLocker is not
                // held during socket I/O.
                if (registered)
                {
                    conn.SendMessage(args.cardbit);
                }
            }
            catch (Exception ex)
            {
                // Any failure, in ToBytes or in the socket write, is handled as a lost connection.
                logger.Error(ex.Message, ex);
                
                DisConnect();
                if (BITNetworkLostEvent != null)
                {
                    BITNetworkLostEvent(ex.Message);
                }
            }
        }
    }
}
