/*
 * Drives networked central controllers: it builds command bodies as byte arrays, wraps them in
 * CardBIT requests and sends them on background tasks. There are three kinds of connection. A
 * single configuration connection (SystemNet_Configuration) carries infrared learning and raw test
 * bytes. Per-device connections, kept in ConnectionMapping under ConnectionLocker, carry serial,
 * relay and infrared commands, serial settings and IP queries. A one-off connection,
 * SetMacNetworkSyetem, is used for MAC/IP writes. Most packets share one sequence counter (0 to
 * 127) guarded by SequenceLocker, and each carries a SendParamInfo whose protocol number routes
 * the reply to the response methods in CentralCardData or to the learn checks here, which raise
 * the learn events. The rest is thin wrappers over SQLiteSystem; device and port data come from
 * CentralCardData, filled by Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EvdeVex.Connection;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Common.Models;
using EvdeVex.Connection.SQLite;
using EvdeVex.Core.Datas;
using EvdeVex.Services.Utilitys;
using EvdeVex.Connection.ConfigFile;
using EvdeVex.Common.LoggerManager;
using System.Xml.Linq;
using System.IO;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// 集控器服务类
    /// <remarks>授权给集控器负责</remarks>
    /// </summary>
    public static class CentralCardService
    {
        #region 配置常量
        /// <summary>
        /// 配置，连接标示
        /// </summary>
        public static bool IsConnect_Configuration = false;

        /// <summary>
        /// 配置系统管理
        /// </summary>
        public static CardBITNetworkSystem SystemNet_Configuration = new CardBITNetworkSystem();

        /// <summary>
        /// 设备id默认为10000;
        /// </summary>
        public static int DeviceID_Config = 10000;

        /// <summary>
        /// the setting IP of host.
        /// </summary>
        public static string Host_Config = string.Empty;

        /// <summary>
        /// The setting port of host.
        /// </summary>
        public static string Port_Config = string.Empty;

        /// <summary>
        /// 最大采集位数
        /// </summary>
        public static int Package_Length = 2;

        /// <summary>
        /// 帧头+ 帧尾 总采集量
        /// </summary>
        public static int H_Count = 6;

        /// <summary>
        /// 帧头+帧尾差值大小（绝对值）
        /// </summary>
        public static int H_Diff_Abs = 1024;

        #endregion


        #region  Property Parameters

        /// <summary>
        /// the logger.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The Sequence
        /// </summary>
        public static uint Sequence = 0;

        /// <summary>
        /// the locker.
        /// </summary>
        public static object SequenceLocker = new object();

        /// <summary>
        /// Setting heart beat time span.
        /// </summary>
        private static int HeartBeatTimeSpan = 30000;

        /// <summary>
        /// the all device id connection mapping.
        /// </summary>
        private static Dictionary<int, CardBITNetworkSystem> ConnectionMapping = new Dictionary<int, CardBITNetworkSystem>();

        /// <summary>
        /// the locker.
        /// </summary>
        private static object ConnectionLocker = new object();

        /// <summary>
        /// The network system about set mac.
        /// </summary>
        private static CardBITNetworkSystem SetMacNetworkSyetem = null;

        /// <summary>
        /// the timer.
        /// </summary>
        private static System.Threading.Timer timer;
         
        #endregion

        #region Event

        /// <summary>
        /// Request events
        /// </summary>
        /// <param name="deviceID">The id of device.</param>
        /// <param name="isSuccess">Is connect success?</param>
        public delegate void CentralServiceConnectEventHandler(int deviceID,bool isSuccess);
        /// <summary>
        /// Raised only by Connect_Configuration, with DeviceID_Config as the ID. It carries true
        /// when connecting threw no exception, and false after the catch path has already called
        /// Disconnect_Configuration.
        /// </summary>
        public static event CentralServiceConnectEventHandler CentralServiceConnectEvent_Config;

        /// <summary>
        /// Connect events
        /// </summary>
        public static event CentralServiceConnectEventHandler CentralServiceConnectEvent;
       
        /// <summary>
        /// Request events
        /// </summary>
        /// <param name="deviceID">The id of device.</param>
        /// <param name="message">The message of response.</param>
        public delegate void CentralServiceEventHandler(int deviceID, string message);
        /// <summary>
        /// Raised with text from CentralCardBitHelper.GetCommandLineMessage. The flag is false just
        /// before outgoing packets in SendPortCommand, SendSetSerialProperty, SendSetIPProperty and
        /// GetDeviceIP, and true for each reply seen by CardBITNetworkSystem_BITReceiveMsgEvent.
        /// SendSetMacIPProperty and the configuration path do not raise it.
        /// </summary>
        public static event CentralServiceEventHandler UpdateCommandLineInfomationEvent;

        #endregion

        #region  Delegate and Event Handler.

        /// <summary>
        /// 集控器配置红外的委托
        /// </summary>
        /// <param name="isSuccess"></param>
        public delegate void CentralServiceStartLearnEventHandler(bool isSuccess);

        /// <summary>
        /// 定义红外学习委托返回数据
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="content"></param>
        public delegate void CentralServiceLearnFinishedEventHandler(bool isSuccess, byte[] content);

        /// <summary>
        /// 开始学习事件
        /// </summary>
        public static event CentralServiceStartLearnEventHandler CentralServiceStartLearnEvent;

        /// <summary>
        /// 学习完成事件
        /// </summary>
        public static event CentralServiceLearnFinishedEventHandler CentralServiceLearnFinishedEvent;
       
        #endregion

        #region Delegate Methods Event.
       
        #region Configuration Part.

        /// <summary>
        /// 中央网络接口回调
        /// </summary>
        /// <param name="args">返回的参数</param>
        private static void CardBITNetworkSystem_BITReceiveMsgEvent_Config(RequestArgs args)
        {
            // Handles every message arriving on the configuration connection. The whole body sits
            // in one try, so an exception from a response parser, such as a learned-data packet
            // too short to index, is logged and dropped, and no learn event fires for it.
            try
            {
                CardBIT bit = args.cardbit;
                // A message whose arg is not a SendParamInfo gives null here and is ignored
                // entirely, since both the learn check and the protocol switch need the param.
                SendParamInfo param = args.arg as SendParamInfo;
                #region 处理集控器返回的集控器数据流
                if (param != null)
                {
                    #region 红外学习命令
                    //判断是否为红外学习
                    int intSendType = param.ParamInt;
                    // ParamInt 10000 marks a packet as learned infrared data. This test runs
                    // before the protocol number is read, so such a packet never reaches the
                    // switch and ends in CentralServiceLearnFinishedEvent instead.
                    if (intSendType == 10000)
                    {
                        DataLayer_InfraredLearnDataResponse(bit, param);
                        return;
                    }
                    #endregion
                    // All other packets are routed by the protocol number they were sent with, and
                    // unknown numbers fall to the empty default. Only this handler routes
                    // MSG_TO_LEARN; the per-device handler has no such case.
                    uint type = param.ProtocolNumber;
                    switch (type)
                    {
                        //获取集控器的IP地址和MAC地址
                        case CentralMessageDefineKeys.MSG_QUERY_DEVICE_IP:
                            CentralCardData.DataLayer_GetDeviceIPResponse(bit, param);
                            break;
                        //设置集控器的IP地址
                        case CentralMessageDefineKeys.MSG_SET_DEVICE_IP:
                            CentralCardData.DataLayer_SetDeviceIPResponse(bit, param);
                            break;
                        //设置集控器串口控制命令
                        case CentralMessageDefineKeys.MSG_SEND_SERIAL_CMD:
                            CentralCardData.DataLayer_SendDeviceCMDResponse(bit, param);
                            break;
                        //设置集控器的MAC和IP地址
                        case CentralMessageDefineKeys.MSG_SET_DEVICE_MAC_IP:

                            // A MAC/IP reply closes the one-off connection opened by
                            // RequestForSetMac. It removes the same two handlers that method
                            // attached and nulls the field before passing the reply on, so the
                            // next RequestForSetMac starts from an empty slot.
                            if (SetMacNetworkSyetem != null)
                            {
                                SetMacNetworkSyetem.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent;
                                SetMacNetworkSyetem.BITNetworkLostEvent -= CardBITNetworkSystem_BITNetworkLostEvent;
                                SetMacNetworkSyetem.DisConnect();
                                SetMacNetworkSyetem = null;
                            }

                            CentralCardData.DataLayer_SetDeviceMACIPResponse(bit, param);
                            break;
                        //设置集控器的端口属性包括串口属性
                        case CentralMessageDefineKeys.MSG_SET_SERIAL_PROPERTY:
                            CentralCardData.DataLayer_SetSerialDevicePropertyResponse(bit, param);
                            break;
                        //获取红外命令学习
                        case CentralMessageDefineKeys.MSG_TO_LEARN:
                            DataLayer_InfraredLearnResponse(bit, param);
                            break;
                        default:
                            break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 集控器配置发送命令
        /// </summary>
        /// <param name="host">lan ip</param>
        /// <param name="port">port</param>
        /// <returns></returns>
        public static bool Connect_Configuration(string host, string port)
        {
            // Host and port are stored before anything can throw, so Request_Config and
            // Request_Config_Bytes can reconnect later with these values even if this first
            // connect fails.
            Host_Config = host;
            Port_Config = port;
            bool isSuccess = false; 
            try
            {
                // The handler is attached before the configuration file is read and the connection
                // is made. On any exception, Disconnect_Configuration in the catch detaches it
                // again, so a failed call leaves no subscription behind.
                SystemNet_Configuration.BITReceiveMsgEvent += CardBITNetworkSystem_BITReceiveMsgEvent_Config;
                //初始化集控器配制
                InitConfig();
                // Connect runs only when the shared configuration connection is down, so a
                // repeated call reuses a live link. This connection always identifies itself with
                // DeviceID_Config.
                if (!SystemNet_Configuration.IsConnected)
                {
                    SystemNet_Configuration.Connect(host, port, DeviceID_Config);
                }
                // Success here only means that neither InitConfig nor Connect threw; IsConnected
                // is not checked again before true is returned and reported.
                isSuccess = true;
                if (CentralServiceConnectEvent_Config != null)
                {
                    CentralServiceConnectEvent_Config(DeviceID_Config, true);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                //出错时，断开连接
                Disconnect_Configuration();

                isSuccess = false;
                if (CentralServiceConnectEvent_Config != null)
                {
                    CentralServiceConnectEvent_Config(DeviceID_Config, false);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 初始化集控器的初始配置应用
        /// </summary>
        private static void InitConfig()
        {
            // The path is built from the process's current working directory with a backslash
            // separator, not from the executable's folder. If the file is missing, H_Count and
            // H_Diff_Abs keep their current values (6 and 1024 at start).
            string configFile = string.Format("{0}\\config_learn.xml", Environment.CurrentDirectory);
            try
            {
                if (!File.Exists(configFile))
                    return;

                // The first line is read on its own so that an XML declaration line can be dropped
                // before parsing the rest from a string.
                var streamReader = new StreamReader(configFile);
                var firstString = streamReader.ReadLine();
                var restString = streamReader.ReadToEnd();
                streamReader.Close();

                // When the first line is not a declaration it is part of the document and is
                // joined back in front of the rest. ReadLine has already stripped its line break,
                // so the two pieces are rejoined without one.
                if (!firstString.Contains("<?xml"))
                {
                    restString = firstString + restString;
                }

                var reader = new StringReader(restString);
                XDocument root = XDocument.Load(reader);
                reader.Close();

                XElement backCenter = root.Root;
                //配置数值
                if (backCenter != null)
                {
                    // The explicit int cast of an XElement throws ArgumentNullException when the
                    // element is missing and FormatException when its text is not an integer. For
                    // example, a root holding min_hcnt 8 and diff_hcnt 500 yields H_Count 8 and
                    // H_Diff_Abs 500 for later learned-data checks.
                    int hcount = (int)backCenter.Element("min_hcnt");
                    int diffhcount = (int)backCenter.Element("diff_hcnt");
                    // Both values are assigned only after both have been read, so a bad second
                    // element leaves both thresholds unchanged.
                    H_Count = hcount;
                    H_Diff_Abs = diffhcount;
                   
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown so that Connect_Configuration treats an
                // unreadable configuration file as a failed connect, disconnecting and reporting
                // false.
                logger.Error(ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        public static void Disconnect_Configuration()
        {
            // The receive handler is detached before the link is closed, so no reply is routed
            // while disconnecting. The SystemNet_Configuration object itself is kept and reused by
            // the next Connect_Configuration.
            SystemNet_Configuration.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent_Config;
            if (SystemNet_Configuration.IsConnected)
            {
                SystemNet_Configuration.DisConnect();
            }
        }

        /// <summary>
        /// 从集控器网络请求数据
        /// </summary>
        /// <param name="args"></param>
        private static void Request_Config(RequestArgs args)
        {
            // The send runs on a thread-pool task, so the caller returns at once and any reply
            // arrives later through the configuration receive handler. The outer catch only sees
            // failures to start the task, and those are stored in args.Exception. Connect or send
            // failures inside the task are only logged, and the caller is not told.
            try
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The configuration link is reconnected lazily with the host and port
                        // stored by Connect_Configuration. If either was never set, no connect is
                        // tried before the send.
                        if (!SystemNet_Configuration.IsConnected)
                        {
                            if (!string.IsNullOrEmpty(Host_Config) && !string.IsNullOrEmpty(Port_Config))
                            {
                                SystemNet_Configuration.Connect(Host_Config, Port_Config, DeviceID_Config);
                            }
                        }
                        SystemNet_Configuration.SendMessage(args);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.Message, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                args.Exception = ex;
            }
        }
        /// <summary>
        /// 通过字节数从集控器请求数据
        /// </summary>
        /// <param name="content">数据</param>
        private static void Request_Config_Bytes(byte[] content)
        {
            try
            {
                // Same lazy-connect pattern as Request_Config, but the bytes go out through
                // SendBytesMessage with no RequestArgs, so no SendParamInfo or exception slot
                // travels with them.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (!SystemNet_Configuration.IsConnected)
                        {
                            if (!string.IsNullOrEmpty(Host_Config) && !string.IsNullOrEmpty(Port_Config))
                            {
                                SystemNet_Configuration.Connect(Host_Config, Port_Config, DeviceID_Config);
                            }
                        }
                        SystemNet_Configuration.SendBytesMessage(content);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.Message, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 串口配置命令
        /// <summary>
        /// 红外发送配置命令
        /// </summary>
        public static void SendToLearn(int port, int repeat)
        {
            // Builds the three-byte learn body [0x23, port, low byte of repeat] and wraps it with
            // GetInfraredSendCommandRequest, the wrapper SendPortCommand uses for infrared, so the
            // shared Sequence counter is not used. For example, port 2 with repeat 1 gives [0x23,
            // 0x02, 0x01]. The MSG_TO_LEARN tag makes the configuration handler pass the reply to
            // DataLayer_InfraredLearnResponse.
            CardBIT bit = null;

            byte[] coutent = GetInfraredLearnCMD(port, repeat);
            bit = CardBITBuildRequest.GetInfraredSendCommandRequest(coutent);
            SendParamInfo param = new SendParamInfo();
            param.ProtocolNumber = CentralMessageDefineKeys.MSG_TO_LEARN;
            Request_Config(new RequestArgs(bit, param));
            logger.Info("Send to learn Command request.");
        }
        /// <summary>
        /// 自定义发送赫尔数据
        /// </summary>
        /// <param name="cmd"></param>
        public static void SendToTest(string cmd)
        {
            // Turns user-typed hex text into raw bytes sent on the configuration connection.
            // Dashes and spaces are removed first, so "AA-01 FF" becomes "AA01FF" and then {0xAA,
            // 0x01, 0xFF}. Input made only of separators leaves content null, and nothing is sent.
            byte[] content = null;

            string cmdBody = cmd.Replace("-", "").Trim();
            if (!string.IsNullOrEmpty(cmdBody))
            {
                cmdBody=cmdBody.Replace(" ", "");

                //补齐数据
                if (cmdBody.Length % 2 != 0)
                {
                    cmdBody = cmdBody + " ";
                }

                // Each pair of hex digits becomes one byte, so the array is half the text length;
                // pair i starts at character i*2.
                content = new byte[cmdBody.Length / 2];
                for (int i = 0; i < content.Length; i++)
                {
                    content[i] = Convert.ToByte(cmdBody.Substring(i * 2, 2), 16);
                }
            }
            //发送数据
            if (content != null && content.Length > 0)
            {
                Request_Config_Bytes(content);
            }
            logger.Info("Send to learn Command request.");
        }
        /// <summary>
        /// 配置回调
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="param"></param>
        public static void DataLayer_InfraredLearnResponse(CardBIT bit, SendParamInfo param)
        {
            // Handles the reply to a learn-start request. Null content is ignored. A content of
            // exactly two bytes means learning started, and the start event fires with true. Any
            // other length raises nothing, so listeners never receive false from this method.
            if (bit.Content == null)
            {
                return;
            }

            //配置开始是否成功
            if (bit.Content.Length == 2 && CentralServiceStartLearnEvent != null)
            {
                CentralServiceStartLearnEvent(true);
            }

        }
        /// <summary>
        /// 学习完成返回数据
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="param"></param>
        public static void DataLayer_InfraredLearnDataResponse(CardBIT bit, SendParamInfo param)
        {
            // Checks a learned infrared packet in stages, each running only while the earlier ones
            // have passed: carrier value, length byte, then every pulse word. When content is
            // non-null the finished event always fires, carrying data only on success. Null
            // content returns with no event at all.
            bool isSuccess = true;

            if (bit.Content == null)
            {
                return;
            }
            #region 学习数据解析

            //解析学习数据
            byte[] center = new byte[2];
            // Bytes 3 and 4 hold a 16-bit value. Byte 5 is read later, so content needs at least
            // six bytes; a shorter packet makes this copy or that index throw, and the exception
            // is caught and logged by the configuration handler without any event.
            Array.Copy(bit.Content, 3, center, 0, 2);

            //大小端切换
            Array.Reverse(center);
            //红外载波频率
            int T = BitConverter.ToInt16(center, 0);
            // ToInt16 is signed, so raw values from 0x8000 up come out negative and fail here.
            // Zero fails too, which also keeps the division below from dividing by zero.
            if (T <= 0)
            {
                isSuccess = false;
            }
            //帧头帧为遥控信号
            if (isSuccess)
            {
                // Integer division checked against the 30000 to 60000 window. T = 600 gives 45000
                // and passes; T = 1000 gives 27000 and fails; T = 400 gives 67500 and fails. The
                // accepted T range works out to 450 through 900 inclusive.
                int freq = 27000000 / T;
                //大于60K 小于30K不合法
                if (freq > 60000 || freq < 30000)
                {
                    isSuccess = false;
                }
            }
            //判断收包长度是否大于包的长度
            if (isSuccess)
            {
                // Byte 5 must be at least Package_Length (2), so a value of 0 or 1 rejects the
                // packet.
                int pLength = bit.Content[5];
                //包的长度表示第二个包开始的数据数量，1<= PackageLength< 255
                if (pLength < Package_Length)
                {
                    isSuccess = false;
                }
            }
            //判断帧头帧尾是否正确
            if (isSuccess)
            {
                center = new byte[4];
                int pLength = -1;
                // From byte 6 on, the content is read as 4-byte big-endian words, each reversed
                // into host order. The bytes after index 6 must come in whole words: a trailing
                // partial word makes Array.Copy throw, which the calling handler catches, and no
                // event fires.
                for (int i = 6; i < bit.Content.Length; i = i + 4)
                {
                    Array.Clear(center, 0, center.Length);
                    Array.Copy(bit.Content, i, center, 0, 4);
                    Array.Reverse(center);
                    int tempData = BitConverter.ToInt32(center, 0);
                    //脉冲宽度
                    int LEN = tempData >> 20;
                    //脉冲下降沿
                    int BWP = tempData & 0x7FF;

                    // Each word needs LEN of at least H_Count (6 unless the configuration file
                    // changed it) and a positive BWP. The first failing word stops the loop and
                    // marks the whole packet bad.
                    if (LEN < H_Count || BWP <= 0)
                    {
                        isSuccess = false;
                        break;
                    }
                    // pLength starts at -1, so the first word skips the neighbour test; after that
                    // each LEN is compared with the previous one. For example, 100 then 1200
                    // differ by 1100, which is above H_Diff_Abs 1024 and fails, while 100 then 900
                    // passes.
                    if (pLength > 0)
                    {
                        if (Math.Abs(pLength - LEN) > H_Diff_Abs)
                        {
                            isSuccess = false;
                            break;
                        }
                    }
                    pLength = LEN;
                }
            }

            #endregion

            byte[] bitContent = null;
            if (isSuccess)
            {
                // The data handed to listeners drops the first two bytes of the content. For
                // example, a 30-byte content yields 28 bytes copied from index 2. A failed packet
                // passes null.
                bitContent = new byte[bit.Content.Length - 2];
                Array.Copy(bit.Content, 2, bitContent, 0, bitContent.Length);
            }

            if (CentralServiceLearnFinishedEvent != null)
            {
                CentralServiceLearnFinishedEvent(isSuccess, bitContent);
            }
        }
        #endregion

        #region Convert Body To Bytes.

        #region 终端控制指令

        /// <summary>
        /// 获取完整包
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="portID"></param>
        /// <param name="time">延时大小</param>
        /// <returns></returns>
        private static byte[] GetCmdBodyBytes(int deviceID, int portID, out int time)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //命令包
            byte[] strCmdContent = null;
            //扩展参数
            bool isExtend = false;
            //扩展字符串
            byte extentCMD = 0;
            // Builds the body for a port from its stored device and port settings, and sets time
            // to the relay delay (0 for other types). When the device ID or the port is not found,
            // typeCmd stays 0x11 with no body, giving just [0x11, portID].
            time = 0;
            //端口扩展用的字符
            extentCMD = 0;

            //命令
            byte typeCmd = 0x11;
            //根据deviceid获取相应的设备类型，1串口2继电器3红外
            if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
            {
                CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];
                // The port is read only when portID is below the port count. Any other ID,
                // including the not-found case, falls through to the bare two-byte frame.
                if (device.PortIDPortItemMapping.Count > portID)
                {
                    CentralDevicePort port = device.PortIDPortItemMapping[portID];
                    switch (device.Type)
                    {
                        //串口
                        case CentralDeviceType.SerialType:
                            // Serial body: dashes and spaces are removed, then the baud code and
                            // control byte are placed ahead of the hex bytes. For example, stored
                            // command "01-02 0A" at 9600 baud, 8 data bits, no parity and 1 stop
                            // bit gives the frame [0x11, port, 0x03, 0x06, 0x01, 0x02, 0x0A]. An
                            // empty stored command leaves no body and no baud or control bytes.
                            string strSerialContent = port.CMD.Replace("-", "").Trim();
                            if (!string.IsNullOrEmpty(strSerialContent))
                            {
                                strSerialContent = strSerialContent.Replace(" ", "");
                                //补齐数据
                                if (strSerialContent.Length % 2 != 0)
                                {
                                    strSerialContent = strSerialContent + " ";
                                }
                                //写入数据
                                strCmdContent = new byte[strSerialContent.Length / 2 + 2];
                                //获取串口波特率byte
                                strCmdContent[0] = GetSerialBaudRateByte(port);
                                //获取串口控制字符
                                strCmdContent[1] = GetSerialControlByte(port);
                                for (int i = 2; i < strCmdContent.Length; i++)
                                {
                                    int tempI = i - 2;
                                    strCmdContent[i] = Convert.ToByte(strSerialContent.Substring(tempI * 2, 2), 16);
                                }
                            }
                            break;
                        //控制继电器
                        case CentralDeviceType.RelayType:
                            // Relay body: the byte is chosen from the current state, and the
                            // stored state is flipped right here, before any send happens. An open
                            // port sends 0xbb and is marked closed; a closed one sends 0xaa and is
                            // marked open. Each call toggles the state, even if the later send
                            // fails.
                            typeCmd = 0x33;
                            strCmdContent = new byte[1];
                            strCmdContent[0] = 0xaa;
                            //切换继电器状态并控制
                            if (port.IsOpen)
                            {
                                strCmdContent[0] = 0xbb;
                            }
                            port.IsOpen = !port.IsOpen;
                            time = port.DelayTime;
                            break;
                        case CentralDeviceType.InfraredType:
                            //红外
                            typeCmd = 0x22;
                            isExtend = true;
                            string strInfaredContent = port.CMD.Replace("-", "").Trim();
                            if (!string.IsNullOrEmpty(strInfaredContent))
                            {
                                //补齐数据
                                if (strInfaredContent.Length % 2 != 0)
                                {
                                    strInfaredContent = strInfaredContent + " ";
                                }
                                //写入数据
                                strCmdContent = new byte[strInfaredContent.Length / 2];
                                for (int i = 0; i < strCmdContent.Length; i++)
                                {
                                    strCmdContent[i] = Convert.ToByte(strInfaredContent.Substring(i * 2, 2), 16);
                                }
                            }
                            break;
                    }
                }
            }

            #region 带扩展口的
            // Extended frames get a three-byte header (type, port, extension); other frames get a
            // two-byte header. In both cases, when there is no body the header alone is returned.
            if (isExtend)
            {
                if (strCmdContent != null)
                {
                    //开始位(1)+	端口(1)+	指令扩展(1)	+指令主体(n)	
                    content = new byte[3 + strCmdContent.Length];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                    content[2] = extentCMD;
                    Array.Copy(strCmdContent, 0, content, 3, strCmdContent.Length);
                }
                else
                {
                    content = new byte[3];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                    content[2] = extentCMD;
                }
            }
            #endregion
            else
            {
                #region 不带扩展口的
                if (strCmdContent != null)
                {
                    //开始位(1)+	端口(1)+	指令主体(n)	
                    content = new byte[2 + strCmdContent.Length];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                    Array.Copy(strCmdContent, 0, content, 2, strCmdContent.Length);

                }
                else
                {
                    content = new byte[2];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                }
                #endregion
            }

            #endregion
            return content;
        }
        /// <summary>
        /// 获取完整包
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="portID"></param>
        /// <returns></returns>
        private static byte[] GetCmdBodyBytes(int deviceID, int portID, string cmd, out int time)
        {
            // Same frame layouts as the other overload, but the body comes from cmd instead of the
            // port's stored command. A serial frame gets no baud or control prefix here. A relay
            // frame ignores cmd and toggles the stored state as the first overload does. An
            // unknown device sends [0x11, portID, cmd bytes].
            time = 0;
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //命令包
            byte[] strCmdContent = null;
            //扩展参数
            bool isExtend = false;
            //扩展字符串
            byte extentCMD = 0;
            //端口扩展用的字符
            extentCMD = 0;
            //命令
            byte typeCmd = 0x11;

            //获取命令包
            if (!string.IsNullOrEmpty(cmd))
            {
                // Example: cmd "0A-0B 0C" becomes "0A0B0C" and then {0x0A, 0x0B, 0x0C}. A null or
                // empty cmd leaves the body null, so only the header goes out.
                string strSerialContent = cmd.Replace("-", "").Trim();
                if (!string.IsNullOrEmpty(strSerialContent))
                {
                    strSerialContent = strSerialContent.Replace(" ", "");
                    //补齐数据
                    if (strSerialContent.Length % 2 != 0)
                    {
                        strSerialContent = strSerialContent + " ";
                    }
                    //写入数据
                    strCmdContent = new byte[strSerialContent.Length / 2];
                    for (int i = 0; i < strCmdContent.Length; i++)
                    {
                        strCmdContent[i] = Convert.ToByte(strSerialContent.Substring(i * 2, 2), 16);
                    }
                }
            }
            //根据deviceid获取相应的设备类型，1串口2继电器3红外
            if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
            {
                CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];
                if (device.PortIDPortItemMapping.Count > portID)
                {
                    CentralDevicePort port = device.PortIDPortItemMapping[portID];
                    switch (device.Type)
                    {
                        //串口
                        case CentralDeviceType.SerialType:
                            typeCmd = 0x11;
                            break;
                        //控制继电器
                        case CentralDeviceType.RelayType:
                            typeCmd = 0x33;
                            time = port.DelayTime;
                            //切换继电器状态并控制
                            strCmdContent = new byte[1];
                            strCmdContent[0] = 0xaa;
                            if (port.IsOpen)
                            {
                                strCmdContent[0] = 0xbb;
                            }
                            port.IsOpen = !port.IsOpen;
                            time = port.DelayTime;
                            break;
                        case CentralDeviceType.InfraredType:
                            //红外
                            typeCmd = 0x22;
                            // Infrared here uses the parsed cmd bytes in the extended layout. For
                            // example, "10 20" on port 1 gives [0x22, 0x01, 0x00, 0x10, 0x20].
                            isExtend = true;
                            break;
                    }
                }
            }

            #region 带扩展口的
            if (isExtend)
            {
                if (strCmdContent != null)
                {
                    //开始位(1)+	端口(1)+	指令扩展(1)	+指令主体(n)	
                    content = new byte[3 + strCmdContent.Length];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                    content[2] = extentCMD;
                    Array.Copy(strCmdContent, 0, content, 3, strCmdContent.Length);
                }
                else
                {
                    content = new byte[3];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                    content[2] = extentCMD;
                }
            }
            #endregion
            else
            {
                #region 不带扩展口的
                if (strCmdContent != null)
                {
                    //开始位(1)+	端口(1)+	指令主体(n)	
                    content = new byte[2 + strCmdContent.Length];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                    Array.Copy(strCmdContent, 0, content, 2, strCmdContent.Length);

                }
                else
                {
                    content = new byte[2];
                    content[0] = typeCmd;
                    content[1] = (byte)portID;
                }
                #endregion
            }

            #endregion
            return content;
        }
        /// <summary>
        /// 获取完整的设置串口属性的包内容
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="portID"></param>
        /// <returns></returns>
        private static byte[] GetSetSerialBodyBytes(int deviceID, int portID)
        {
            #region 获取数据包
            //数据包集合
            byte[] content = null;

            //波特率标示
            byte baudrate = 0x00;
            //命令
            byte typeCMD = 0x26;

            //控制指令
            byte[] strCmdContent = null;

            //根据deviceid获取相应的设备类型，1串口2继电器3红外
            if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
            {
                // Builds the serial-settings frame [0x12, port, baud code, control byte] from the
                // stored port. An unknown device or an out-of-range port leaves baud code 0 and
                // control 0x26.
                CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];
                if (device.PortIDPortItemMapping.Count > portID)
                {
                    CentralDevicePort port = device.PortIDPortItemMapping[portID];
                    // Baud codes run 0x00 to 0x08 for 1200 up to 256000. A rate missing from the
                    // table leaves 0, the same code as 1200.
                    switch (port.BaudRate)
                    {
                        case CentralBaudRateType.BaudRate1200:
                            baudrate = 0;
                            break;
                        case CentralBaudRateType.BaudRate2400:
                            baudrate = 0x01;
                            break;
                        case CentralBaudRateType.BaudRate4800:
                            baudrate = 0x02;
                            break;
                        case CentralBaudRateType.BaudRate9600:
                            baudrate = 0x03;
                            break;
                        case CentralBaudRateType.BaudRate19200:
                            baudrate = 0x04;
                            break;
                        case CentralBaudRateType.BaudRate38400:
                            baudrate = 0x05;
                            break;
                        case CentralBaudRateType.BaudRate57600:
                            baudrate = 0x06;
                            break;
                        case CentralBaudRateType.BaudRate115200:
                            baudrate = 0x07;
                            break;
                        case CentralBaudRateType.BaudRate256000:
                            baudrate = 0x08;
                            break;
                    }
                    string stopBit="0";
                    string dataLength = "11";
                    string checkType = "100";

                    switch (port.StopBit)
                    {
                        case CentralStopBitType.StopBit1:
                            stopBit = "0";
                            break;
                        case CentralStopBitType.StopBit2:
                            stopBit = "1";
                            break;
                    }
                    switch (port.DataLength)
                    {
                        case CentralDataLengthType.DataLength5:
                            dataLength = "00";
                            break;
                        case CentralDataLengthType.DataLength6:
                            dataLength = "01";
                            break;
                        case CentralDataLengthType.DataLength7:
                            dataLength = "10";
                            break;
                        case CentralDataLengthType.DataLength8:
                            dataLength = "11";
                            break;
                    }
                    switch (port.CheckType)
                    {
                        case CentralCheckType.No:
                            checkType = "000";
                            break;
                        case CentralCheckType.Odd:
                            checkType = "001";
                            break;
                        case CentralCheckType.Even:
                            checkType = "010";
                            break;
                        case CentralCheckType.MarkHigh:
                            checkType = "011";
                            break;
                        case CentralCheckType.SpaceLow:
                            checkType = "100";
                            break;
                    }
                    // The control byte is "00" followed by parity (3 bits), data length (2 bits)
                    // and stop bits (1 bit), read as binary. For example, odd parity, 7 data bits
                    // and 2 stop bits give "00001101", which is 0x0D.
                    string contolstr=string.Format("00{0}{1}{2}",checkType,dataLength,stopBit);
                    //获取数值
                    typeCMD = Convert.ToByte(contolstr, 2);
                }
            }
            if (strCmdContent != null)
            {
                //开始位(1)+	端口(1)+	波特率标示(1)+	串口当前参数(1)+	具体串口参数个字符(n)							

                content = new byte[4 + strCmdContent.Length];
                // The result is four bytes: the 0x12 marker, the port number truncated to a byte,
                // the baud code and the control byte.
                content[0] = 0x12;
                content[1] = (byte)portID;
                content[2] = baudrate;
                content[3] = typeCMD;
                Array.Copy(strCmdContent, 0, content, 4, strCmdContent.Length);

            }
            else
            {
                content = new byte[4];
                content[0] = 0x12;
                content[1] = (byte)portID;
                content[2] = baudrate;
                content[3] = typeCMD;
            }
            #endregion
            return content;
        }
        /// <summary>
        /// 获取串口波特率
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        private static byte GetSerialBaudRateByte(CentralDevicePort port)
        {
            // Same code table as the one in GetSetSerialBodyBytes; it supplies the first body byte
            // of a stored serial command. An unlisted rate returns 0.
            byte baudrate = 0x00;
            switch (port.BaudRate)
            {
                case CentralBaudRateType.BaudRate1200:
                    baudrate = 0;
                    break;
                case CentralBaudRateType.BaudRate2400:
                    baudrate = 0x01;
                    break;
                case CentralBaudRateType.BaudRate4800:
                    baudrate = 0x02;
                    break;
                case CentralBaudRateType.BaudRate9600:
                    baudrate = 0x03;
                    break;
                case CentralBaudRateType.BaudRate19200:
                    baudrate = 0x04;
                    break;
                case CentralBaudRateType.BaudRate38400:
                    baudrate = 0x05;
                    break;
                case CentralBaudRateType.BaudRate57600:
                    baudrate = 0x06;
                    break;
                case CentralBaudRateType.BaudRate115200:
                    baudrate = 0x07;
                    break;
                case CentralBaudRateType.BaudRate256000:
                    baudrate = 0x08;
                    break;
            }
            return baudrate;
        }
        /// <summary>
        /// 获取串口控制参数
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        private static byte GetSerialControlByte(CentralDevicePort port)
        {
            // The 0x26 start value is always replaced by the parsed string. The switch defaults
            // (space parity, 8 data bits, 1 stop bit) encode to the same 0x26, so unmatched enum
            // values give that byte. Even parity, 8 bits and 1 stop bit give "00010110", which is
            // 0x16. The top two bits are always 0, so the result is at most 0x3F.
            byte control = 0x26;
            string stopBit = "0";
            string dataLength = "11";
            string checkType = "100";

            switch (port.StopBit)
            {
                case CentralStopBitType.StopBit1:
                    stopBit = "0";
                    break;
                case CentralStopBitType.StopBit2:
                    stopBit = "1";
                    break;
            }
            switch (port.DataLength)
            {
                case CentralDataLengthType.DataLength5:
                    dataLength = "00";
                    break;
                case CentralDataLengthType.DataLength6:
                    dataLength = "01";
                    break;
                case CentralDataLengthType.DataLength7:
                    dataLength = "10";
                    break;
                case CentralDataLengthType.DataLength8:
                    dataLength = "11";
                    break;
            }
            switch (port.CheckType)
            {
                case CentralCheckType.No:
                    checkType = "000";
                    break;
                case CentralCheckType.Odd:
                    checkType = "001";
                    break;
                case CentralCheckType.Even:
                    checkType = "010";
                    break;
                case CentralCheckType.MarkHigh:
                    checkType = "011";
                    break;
                case CentralCheckType.SpaceLow:
                    checkType = "100";
                    break;
            }
            string contolstr = string.Format("00{0}{1}{2}", checkType, dataLength, stopBit);
            //获取数值
            control = Convert.ToByte(contolstr, 2);

            return control;
        }
        #endregion

        #region 设置IP 和MAC 地址包

        /// <summary>
        /// 获取设置IP地址包
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        private static byte[] GetSetIPBodyBytes(int deviceID)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //IP
            byte[] ip = new byte[] { 172, 21, 102, 243 };
            // IP, MAC, mask, gateway and both port fields start with built-in values. These are
            // sent unchanged when the device is unknown, when a field is empty, or when a field
            // splits into too few parts.
            byte[] mac = new byte[] { 0, 0x08, 0xDC, 1, 2, 3 };
            byte[] mask = new byte[] { 255, 255, 255, 0 };
            byte[] getway = new byte[] { 172, 21, 102, 1 };
            //端口1
            byte[] port1 = new byte[2] { 4, 0 };
            //端口2
            byte[] port2 = new byte[2] { 4, 1 };

            // The values come from the CentralCardData entry for this ID. That is why
            // SaveDeviceInfo sends whatever that entry holds rather than the object it was given.
            if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
            {
                CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];

                if (!string.IsNullOrEmpty(device.IP))
                {
                    // Dotted values need at least four parts: three parts keep the default, and
                    // parts after the fourth are ignored. Convert.ToByte in base 10 throws on a
                    // part above 255 or one that is not a number, and nothing in this method
                    // catches it.
                    string[] ips = device.IP.Split('.');
                    if (ips.Length > 3)
                    {
                        ip[0] = Convert.ToByte(ips[0], 10);
                        ip[1] = Convert.ToByte(ips[1], 10);
                        ip[2] = Convert.ToByte(ips[2], 10);
                        ip[3] = Convert.ToByte(ips[3], 10);
                    }
                }
                if (!string.IsNullOrEmpty(device.Submask))
                {
                    string[] masks = device.Submask.Split('.');
                    if (masks.Length > 3)
                    {
                        mask[0] = Convert.ToByte(masks[0], 10);
                        mask[1] = Convert.ToByte(masks[1], 10);
                        mask[2] = Convert.ToByte(masks[2], 10);
                        mask[3] = Convert.ToByte(masks[3], 10);
                    }
                }
                if (!string.IsNullOrEmpty(device.Getway))
                {
                    string[] getways = device.Getway.Split('.');
                    if (getways.Length > 3)
                    {
                        getway[0] = Convert.ToByte(getways[0], 10);
                        getway[1] = Convert.ToByte(getways[1], 10);
                        getway[2] = Convert.ToByte(getways[2], 10);
                        getway[3] = Convert.ToByte(getways[3], 10);
                    }
                }

                if (!string.IsNullOrEmpty(device.MAC))
                {
                    // The MAC must split on dashes into at least six hex parts. Text separated by
                    // colons splits into a single part, so the default MAC is kept.
                    string[] macs = device.MAC.Split('-');
                    if (macs.Length > 5)
                    {
                        mac[0] = Convert.ToByte(macs[0], 16);
                        mac[1] = Convert.ToByte(macs[1], 16);
                        mac[2] = Convert.ToByte(macs[2], 16);
                        mac[3] = Convert.ToByte(macs[3], 16);
                        mac[4] = Convert.ToByte(macs[4], 16);
                        mac[5] = Convert.ToByte(macs[5], 16);
                    }
                }
            }


            // The 24-byte frame is laid out as: marker bytes 0x52, 0xAA; IP at offset 2; MAC at 6;
            // mask at 12; gateway at 16; port1 at 20; port2 at 22.
            content = new byte[24];
            content[0] = 0x52;
            content[1] = 0xAA;
            Array.Copy(ip, 0, content, 2, ip.Length);
            Array.Copy(mac, 0, content, 6, mac.Length);
            Array.Copy(mask, 0, content, 12, mask.Length);
            Array.Copy(getway, 0, content, 16, getway.Length);
            Array.Copy(port1, 0, content, 20, port1.Length);
            Array.Copy(port2, 0, content, 22, port2.Length);
            #endregion
            return content;
        }
        /// <summary>
        /// 获取设置MAC IP包
        /// </summary>
        /// <param name="macInfo"></param>
        /// <returns></returns>
        private static byte[] GetSetMACIPBodyBytes(DeviceMacInfo macInfo)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //IP
            byte[] ip = new byte[] { 172, 21, 102, 243 };
            // Builds the same 24-byte frame as GetSetIPBodyBytes, but from a DeviceMacInfo instead
            // of stored device data, and this version also fills the two port fields from Port1
            // and Port2.
            byte[] mac = new byte[] { 0, 0x08, 0xDC, 1, 2, 3 };
            byte[] mask = new byte[] { 255, 255, 255, 0 };
            byte[] getway = new byte[] { 172, 21, 102, 1 };
            //端口1
            byte[] port1 = new byte[2] { 4, 0 };
            //端口2
            byte[] port2 = new byte[2] { 4, 1 };

            if (!string.IsNullOrEmpty(macInfo.IP))
            {
                string[] ips = macInfo.IP.Split('.');
                if (ips.Length > 3)
                {
                    ip[0] = Convert.ToByte(ips[0], 10);
                    ip[1] = Convert.ToByte(ips[1], 10);
                    ip[2] = Convert.ToByte(ips[2], 10);
                    ip[3] = Convert.ToByte(ips[3], 10);
                }
            }

            if (!string.IsNullOrEmpty(macInfo.MAC))
            {
                string[] macs = macInfo.MAC.Split('-');
                if (macs.Length > 5)
                {
                    mac[0] = Convert.ToByte(macs[0], 16);
                    mac[1] = Convert.ToByte(macs[1], 16);
                    mac[2] = Convert.ToByte(macs[2], 16);
                    mac[3] = Convert.ToByte(macs[3], 16);
                    mac[4] = Convert.ToByte(macs[4], 16);
                    mac[5] = Convert.ToByte(macs[5], 16);
                }
            }

            if (!string.IsNullOrEmpty(macInfo.Submask))
            {
                string[] masks = macInfo.Submask.Split('.');
                if (masks.Length > 3)
                {
                    mask[0] = Convert.ToByte(masks[0], 10);
                    mask[1] = Convert.ToByte(masks[1], 10);
                    mask[2] = Convert.ToByte(masks[2], 10);
                    mask[3] = Convert.ToByte(masks[3], 10);
                }
            }
            if (!string.IsNullOrEmpty(macInfo.Getway))
            {
                string[] getways = macInfo.Getway.Split('.');
                if (getways.Length > 3)
                {
                    getway[0] = Convert.ToByte(getways[0], 10);
                    getway[1] = Convert.ToByte(getways[1], 10);
                    getway[2] = Convert.ToByte(getways[2], 10);
                    getway[3] = Convert.ToByte(getways[3], 10);
                }
            }
            if (!string.IsNullOrEmpty(macInfo.Port1))
            {
                // A decimal port becomes two big-endian bytes: it is converted to hex, padded to
                // an even length, then left-padded to four digits. For example, "1025" gives
                // "401", then "0401", then {0x04, 0x01}, and "80" gives {0x00, 0x50}. int.Parse
                // throws on text that is not a number.
                int myDec = int.Parse(macInfo.Port1);
                string hex = Convert.ToString(myDec, 16);
                if (hex.Length % 2 != 0)
                {
                    hex = string.Format("0{0}", hex);
                }
                hex = hex.PadLeft(port1.Length * 2, '0');

                for (int i = 0; i < port1.Length; i++)
                {
                    port1[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }
            }
            if (!string.IsNullOrEmpty(macInfo.Port2))
            {
                int myDec = int.Parse(macInfo.Port2);
                string hex = Convert.ToString(myDec, 16);
                if (hex.Length % 2 != 0)
                {
                    hex = string.Format("0{0}", hex);
                }
                hex = hex.PadLeft(port2.Length * 2, '0');

                for (int i = 0; i < port1.Length; i++)
                {
                    port2[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }
            }
            // Same 24-byte layout and marker bytes as the frame built from stored device data, so
            // the device reads both requests the same way.
            content = new byte[24];
            content[0] = 0x52;
            content[1] = 0xAA;
            Array.Copy(ip, 0, content, 2, ip.Length);
            Array.Copy(mac, 0, content, 6, mac.Length);
            Array.Copy(mask, 0, content, 12, mask.Length);
            Array.Copy(getway, 0, content, 16, getway.Length);
            Array.Copy(port1, 0, content, 20, port1.Length);
            Array.Copy(port2, 0, content, 22, port2.Length);
            #endregion
            return content;
        }
        /// <summary>
        /// 获取设置IP地址包
        /// </summary>
        /// <returns></returns>
        private static byte[] GetDeviceIPBodyBytes()
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;

            // The IP query body is the single byte 0x53; GetDeviceIP adds the sequence number and
            // header around it.
            content = new byte[1];
            content[0] = 0x53;

            #endregion
            return content;
        }
        #endregion


        #endregion 获取字节包

        #endregion Delegate Methods Event.

        #region 内部公用的方法集合

        /// <summary>
        /// 前置添加命令标志和后置添加命令长度
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string AddCmdHeader(CentralDeviceType type, byte[] content)
        {
            // Builds a CardBIT only to return its text form; nothing is sent. Length gets the low
            // byte of the content length. For serial and infrared types, a non-zero second byte
            // goes into Sequence. For example, a 300-byte content (0x012C) gives Length 0x2C, with
            // Sequence 0x01 for serial or infrared and 0 for relay; a 20-byte content gives Length
            // 0x14 and Sequence 0. Null content throws.
            string msg = string.Empty;

            CardBIT bit = new CardBIT();
            bit.Content = content;
            // A local zero seeds Sequence, so formatting a header never consumes a number from the
            // shared Sequence counter.
            uint sequence = 0;
            byte[] sendNum = BitConverter.GetBytes(sequence);
            bit.Sequence = sendNum[0];
            // BitConverter.GetBytes(int) returns four bytes in host order, low byte first on
            // little-endian machines. Index 0 is the low byte and index 1 the next one; lengths of
            // 65536 or more lose their upper bytes here.
            byte[] strLengths = BitConverter.GetBytes(content.Length);
            if (type == CentralDeviceType.SerialType)
            {
                if (strLengths.Length > 1 && strLengths[1] > 0)
                {
                    bit.Sequence = strLengths[1];
                }
            }
            if (type == CentralDeviceType.InfraredType)
            {
                if (strLengths.Length > 1 && strLengths[1] > 0)
                {
                    bit.Sequence = strLengths[1];
                }
                else
                {
                    bit.Sequence = (byte)0;
                }
            }
            bit.Length = strLengths[0];
            msg = bit.ToString();
            return msg;
        }
        #endregion

        #region 获取发送内容包
        /// <summary>
        /// 串口指令
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="baudrateType"></param>
        /// <param name="stopbitType"></param>
        /// <param name="lenthtype"></param>
        /// <param name="checktype"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static byte[] GetSerialCMD(int portID, CentralBaudRateType baudrateType, CentralStopBitType stopbitType, CentralDataLengthType lenthtype, CentralCheckType checktype, string cmd)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //命令主体
            byte[] strCmdContent = null;
            //波特率标示
            byte baudrate = 0x00;
            //命令
            byte typeCMD = 0x26;

            // Builds a serial command frame [0x11, port, baud code, control byte, body] from
            // explicit settings rather than a stored port. For example, port 1 at 9600 baud, 1
            // stop bit, 8 data bits, no parity and cmd "AA BB" gives [0x11, 0x01, 0x03, 0x06,
            // 0xAA, 0xBB]. A null cmd throws on Replace.
            string strCmd = cmd.Replace("-", "").Trim();
            if (!string.IsNullOrEmpty(strCmd))
            {
                strCmd = strCmd.Replace(" ", "");
                //补齐数据
                if (strCmd.Length % 2 != 0)
                {
                    strCmd = strCmd + " ";
                }

                //写入数据
                strCmdContent = new byte[strCmd.Length / 2];
                for (int i = 0; i < strCmdContent.Length; i++)
                {
                    strCmdContent[i] = Convert.ToByte(strCmd.Substring(i * 2, 2), 16);
                }

            }

            // Same code table as GetSerialBaudRateByte. Any other rate leaves code 0.
            switch (baudrateType)
            {
                case CentralBaudRateType.BaudRate1200:
                    baudrate = 0;
                    break;
                case CentralBaudRateType.BaudRate2400:
                    baudrate = 0x01;
                    break;
                case CentralBaudRateType.BaudRate4800:
                    baudrate = 0x02;
                    break;
                case CentralBaudRateType.BaudRate9600:
                    baudrate = 0x03;
                    break;
                case CentralBaudRateType.BaudRate19200:
                    baudrate = 0x04;
                    break;
                case CentralBaudRateType.BaudRate38400:
                    baudrate = 0x05;
                    break;
                case CentralBaudRateType.BaudRate57600:
                    baudrate = 0x06;
                    break;
                case CentralBaudRateType.BaudRate115200:
                    baudrate = 0x07;
                    break;
                case CentralBaudRateType.BaudRate256000:
                    baudrate = 0x08;
                    break;
            }
            string stopBit = "0";
            string dataLength = "11";
            string checkType = "100";

            switch (stopbitType)
            {
                case CentralStopBitType.StopBit1:
                    stopBit = "0";
                    break;
                case CentralStopBitType.StopBit2:
                    stopBit = "1";
                    break;
            }
            switch (lenthtype)
            {
                case CentralDataLengthType.DataLength5:
                    dataLength = "00";
                    break;
                case CentralDataLengthType.DataLength6:
                    dataLength = "01";
                    break;
                case CentralDataLengthType.DataLength7:
                    dataLength = "10";
                    break;
                case CentralDataLengthType.DataLength8:
                    dataLength = "11";
                    break;
            }
            switch (checktype)
            {
                case CentralCheckType.No:
                    checkType = "000";
                    break;
                case CentralCheckType.Odd:
                    checkType = "001";
                    break;
                case CentralCheckType.Even:
                    checkType = "010";
                    break;
                case CentralCheckType.MarkHigh:
                    checkType = "011";
                    break;
                case CentralCheckType.SpaceLow:
                    checkType = "100";
                    break;
            }
            // Same bit layout as GetSerialControlByte: "00", then three parity bits, two length
            // bits and one stop bit, read as base 2.
            string contolstr = string.Format("00{0}{1}{2}", checkType, dataLength, stopBit);
            typeCMD = Convert.ToByte(contolstr, 2);

            if (strCmdContent != null)
            {
                //开始位(1)+	端口(1)+	波特率标示(1)+	串口当前参数(1)+	具体串口参数个字符(n)							

                content = new byte[4 + strCmdContent.Length];
                content[0] = 0x11;
                content[1] = (byte)portID;
                content[2] = baudrate;
                content[3] = typeCMD;
                Array.Copy(strCmdContent, 0, content, 4, strCmdContent.Length);

            }
            else
            {
                content = new byte[4];
                content[0] = 0x11;
                content[1] = (byte)portID;
                content[2] = baudrate;
                content[3] = typeCMD;
            }
            #endregion
            return content;
        }
        /// <summary>
        /// 控制继电器指令
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static byte[] GetRelayCMD(int portID, int state)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //命令包
            byte[] strCmdContent = null;

            //命令
            byte typeCmd = 0x33;
            // Builds [0x33, port, state byte]: state 1 gives 0xbb, and 0 or any other value gives
            // 0xaa. For example, port 3 with state 1 gives [0x33, 0x03, 0xBB]. Unlike
            // GetCmdBodyBytes, this leaves any stored IsOpen state untouched.
            strCmdContent = new byte[1];
            strCmdContent[0] = 0xaa;
            //State:0为关，1为开
            switch (state)
            {
                case 0:
                    strCmdContent[0] = 0xaa;
                    break;
                case 1:
                    strCmdContent[0] = 0xbb;
                    break;
            }

            if (strCmdContent != null)
            {
                //开始位(1)+	端口(1)+	指令主体(n)	
                content = new byte[2 + strCmdContent.Length];
                content[0] = typeCmd;
                content[1] = (byte)portID;
                Array.Copy(strCmdContent, 0, content, 2, strCmdContent.Length);
            }
            else
            {
                content = new byte[3];
                content[0] = 0x11;
                content[1] = (byte)portID;
                content[2] = 0xAA;
            }

            #endregion
            return content;
        }
        /// <summary>
        /// 红外发送指令
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="repeatCount"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static byte[] GetInfraredCMD(int portID, int repeatCount, string cmd)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;
            //命令包
            byte[] strCmdContent = null;

            // The repeat count is cast to uint and only its low byte is sent: 3 gives 0x03, 300
            // gives 0x2C, and -1 becomes 4294967295, which gives 0xFF.
            uint repeatCountTemp = (uint)repeatCount;
            //端口扩展用的字符
            byte[] extentCMD = System.BitConverter.GetBytes(repeatCountTemp);

            //获取命令包
            string strSerialContent = cmd.Replace("-", "").Trim();
            if (!string.IsNullOrEmpty(strSerialContent))
            {
                strSerialContent = strSerialContent.Replace(" ", "");
                //补齐数据
                if (strSerialContent.Length % 2 != 0)
                {
                    strSerialContent = strSerialContent + " ";
                }
                //写入数据
                strCmdContent = new byte[strSerialContent.Length / 2];
                for (int i = 0; i < strCmdContent.Length; i++)
                {
                    strCmdContent[i] = Convert.ToByte(strSerialContent.Substring(i * 2, 2), 16);
                }
            }
            #region 带扩展口的
            // The frame is [0x22, port, repeat byte, body]. For example, port 2, repeat 1 and cmd
            // "01 02" give [0x22, 0x02, 0x01, 0x01, 0x02]; inner spaces are removed here, unlike
            // the stored infrared command path.
            if (strCmdContent != null)
            {
                //开始位(1)+	端口(1)+	指令扩展(1)	+指令主体(n)	
                content = new byte[3 + strCmdContent.Length];
                content[0] = 0x22;
                content[1] = (byte)portID;
                content[2] = extentCMD[0];
                Array.Copy(strCmdContent, 0, content, 3, strCmdContent.Length);

            }
            else
            {
                content = new byte[3];
                content[0] = 0x22;
                content[1] = (byte)portID;
                content[2] = extentCMD[0];
            }
            #endregion
            #endregion
            return content;
        }
        /// <summary>
        /// 红外学习指令
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="repeatCount"></param>
        /// <returns></returns>
        public static byte[] GetInfraredLearnCMD(int portID, int repeatCount)
        {
            #region 获取数据包

            //数据包集合
            byte[] content = null;

            // The learn request carries no body, only [0x23, port, low byte of repeat]. For
            // example, repeat 260 (0x104) sends 0x04.
            uint repeatCountTemp = (uint)repeatCount;
            //端口扩展用的字符
            byte[] extentCMD = System.BitConverter.GetBytes(repeatCountTemp);


            content = new byte[3];
            content[0] = 0x23;
            content[1] = (byte)portID;
            content[2] = extentCMD[0];
            #endregion
            return content;
        }

        #endregion

        #region CentralCardService business interface
        /// <summary>
        /// 导入红外文件
        /// </summary>
        /// <param name="sourcePath"></param>
        public static bool ImportInfraredSmartFile(string sourcePath)
        {
            //获取内存文件的值
            int intID = CentralCardData.InfraredFileIDItemMapping.Count + 1;
            // The new file ID is one more than the number of groups in the in-memory mapping; for
            // example, three groups give ID 4. If the import returns null, the method returns
            // false with nothing saved.
            CentralInfraredFile file = ConfigFileSystem.ImportInfraredSmartFiles(sourcePath, intID);
            if (file != null)
            {
                //保存到数据库
                bool isSaved = SQLiteSystem.SaveInfraredFiles(ApplicationType.CentralApp, file);
                if (isSaved)
                {
                    // Memory is updated only after the database save succeeds. Each key item is
                    // appended to the list under its FileID, and a new list is created when none
                    // exists yet.
                    foreach (InfraredFileKeyItem keyitem in file.KeyIDKeyItemMapping.Values)
                    {
                        if (CentralCardData.InfraredFileIDItemMapping.ContainsKey(keyitem.FileID))
                        {
                            CentralCardData.InfraredFileIDItemMapping[keyitem.FileID].Add(keyitem);
                        }
                        else
                        {
                            List<InfraredFileKeyItem> keyItems = new List<InfraredFileKeyItem>();
                            keyItems.Add(keyitem);
                            CentralCardData.InfraredFileIDItemMapping.Add(keyitem.FileID, keyItems);
                        }
                    }
                }

                return isSaved;
            }
            return false;
        }
        /// <summary>
        /// 保存中央控制器设备
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static bool SaveDeviceInfo(CentralDevice device)
        {

            //已经建立的连接
            if (ConnectionMapping.ContainsKey(device.ID))
            {
                //获取连接
                CardBITNetworkSystem SystemNet = ConnectionMapping[device.ID];
                //设备已经连接
                if (SystemNet.IsConnected)
                {
                    //发送IP设置指令
                    SendSetIPProperty(device.ID);
                }
            }
            // Before this save, if a connection for the ID exists and is connected,
            // SendSetIPProperty queues a set-IP packet built from CentralCardData's entry for that
            // ID, not from the device passed in. That send runs on a task, so the save does not
            // wait for its reply; with no live connection only the database changes.
            return SQLiteSystem.SaveCentralDeviceInfos(ApplicationType.CentralApp, device);

        }
        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static bool DeleteDeviceInfo(CentralDevice device)
        {
            // Only the database row is removed; the CentralCardData entry and any open connection
            // for the device are left as they are.
            return SQLiteSystem.DeleteCentralDeviceInfos(ApplicationType.CentralApp, device);
        }

        /// <summary>
        /// 获取中央设备列表
        /// </summary>
        /// <returns></returns>
        public static List<CentralDevice> GetDeviceInfosList()
        {
            // Reads the list from the database on each call; CentralCardData is not refreshed from
            // it.
            return SQLiteSystem.GetCentralDeviceInfosList(ApplicationType.CentralApp);
        }
        /// <summary>
        /// 保存设备信息
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool SaveDevicePortInfo(CentralDevicePort port)
        {
            return SQLiteSystem.SaveCentralDevicePortInfos(ApplicationType.CentralApp, port);
        }
        /// <summary>
        /// 获取端口信息
        /// </summary>
        /// <param name="port"></param>
        public static void GetDevicePortInfo(CentralDevicePort port)
        {
            SQLiteSystem.GetCentralDevicePortInfos(ApplicationType.CentralApp, port);
        }
        /// <summary>
        /// 获取可以加载的页面列表数据
        /// </summary>
        /// <returns></returns>
        public static List<CentralUIItem> GetUIPageItemList()
        {
            return SQLiteSystem.GetCentralUIPageItemLists(ApplicationType.CentralApp);
        }
        /// <summary>
        /// 保存页面列表数据
        /// </summary>
        /// <param name="lists"></param>
        /// <returns></returns>
        public static bool SaveUIPageItemList(List<CentralUIItem> lists)
        {
            // The in-memory panel data is updated from the passed list whatever the save returned,
            // so memory and database can differ after a failed save.
            bool isSuccess = SQLiteSystem.SaveCentralUIPageItemLists(ApplicationType.CentralApp, lists);
            //更新到内存
            CentralCardData.UpdateUIPanelData(lists);
            return isSuccess;
        }

        /// <summary>
        /// 获取中央控制器配置数据
        /// </summary>
        /// <returns></returns>
        public static List<CentralUIItem> GetUITempleteItemList()
        {
            return SQLiteSystem.GetCentralUITempleteItemLists(ApplicationType.CentralApp);

        }
        /// <summary>
        /// 保存自定义样式
        /// </summary>
        /// <param name="templeteID"></param>
        /// <param name="lists"></param>
        /// <returns></returns>
        public static bool SaveUITempleteItemList(int templeteID, List<CentralUIItem> lists)
        {
            return SQLiteSystem.SaveCentralUITempleteItemLists(ApplicationType.CentralApp, templeteID, lists);
        }


        /// <summary>
        /// 删除对应的模板数据
        /// </summary>
        /// <param name="templeteID"></param>
        /// <returns></returns>
        public static bool DeleteUITtempleteItem(int templeteID)
        {
            return SQLiteSystem.DeleteCentralUITempleteItems(ApplicationType.CentralApp, templeteID);
        }
        /// <summary>
        /// 获取学习到的红外信号
        /// </summary>
        /// <returns></returns>
        public static List<InfraredFileKeyItem> GetInfraredKeyItemList()
        {
            return SQLiteSystem.GetInfraredFileItems(ApplicationType.CentralApp);
        }
        /// <summary>
        /// 获取设备MAC地址
        /// </summary>
        /// <returns></returns>
        public static DeviceMacInfo GetDeviceMacInfo()
        {
            return SQLiteSystem.GetLastMacValues(ApplicationType.CentralApp);
        }
        /// <summary>
        /// 保存设备MAC地址
        /// </summary>
        /// <param name="macInfo"></param>
        /// <returns></returns>
        public static bool SaveDeviceMacInfo(DeviceMacInfo macInfo)
        {
            return SQLiteSystem.SaveDeviceMacInfos(ApplicationType.CentralApp, macInfo);
        }

        /// <summary>
        /// 发送指令
        /// </summary>
        public static void SendCommand(int deviceID, int portID)
        {
            // The whole job runs on a background task, so the caller is not blocked by a relay
            // delay. The body is built first, which flips a relay's stored state at once, then the
            // task sleeps DelayTime milliseconds before sending. For example, with DelayTime 500
            // the state toggles immediately and the frame goes out about half a second later.
            Task.Factory.StartNew(() =>
                {
                    int time;
                    byte[] content = GetCmdBodyBytes(deviceID, portID, out time);
                    //延时
                    if (time > 0)
                    {
                        Thread.Sleep(time);
                    }
                    //发送
                    SendPortCommand(deviceID, portID, content);
                });
        }
        /// <summary>
        /// 发送指令
        /// </summary>
        public static void SendCommand(int deviceID, int portID, string cmd)
        {
            // Same flow as the other SendCommand, with the body built from cmd; a relay still
            // ignores cmd and toggles its stored state.
            Task.Factory.StartNew(() =>
            {
                int time;
                byte[] content = GetCmdBodyBytes(deviceID, portID, cmd, out time);
                //延时
                if (time > 0)
                {
                    Thread.Sleep(time);
                }
                //发送
                SendPortCommand(deviceID, portID, content);
            });
        }
        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="portID"></param>
        /// <param name="content"></param>
        private static void SendPortCommand(int deviceID, int portID, byte[] content)
        {
            // Only a known infrared device is wrapped without a sequence number. Everything else,
            // including an unknown device ID, takes the next value of the shared counter.
            CardBIT bit = null;
            //根据deviceid获取相应的设备类型，1串口2继电器3红外
            if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
            {
                CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];
                //红外不需要发送序列号
                if (device.Type == CentralDeviceType.InfraredType)
                {
                    bit = CardBITBuildRequest.GetInfraredSendCommandRequest(content);
                }
            }
            //添加包头和包序列号
            if (bit == null)
            {
                // The increment and the packet build share one lock, so two threads never send the
                // same number. The sent value runs 1 up to 127 and then wraps: 127 becomes 128,
                // which is reset to 0. The first packet carries 1.
                lock (SequenceLocker)
                {
                    Sequence++;
                    if (Sequence > 127)
                    {
                        Sequence = 0;
                    }
                    //协议包
                    bit = CardBITBuildRequest.GetSerialSendCommandRequest(Sequence, content);
                }
            }
            // The outgoing text is published before the request is queued, so the log line shows
            // even when the send later fails inside the task.
            if (UpdateCommandLineInfomationEvent != null)
            {
                string message = CentralCardBitHelper.GetCommandLineMessage(bit,false);
                UpdateCommandLineInfomationEvent(deviceID, message);
            }
            //发送网络请求
            SendParamInfo param = new SendParamInfo();
            // ParamInt and ParamInt2 identify the device and port for the reply. The receive
            // handler uses ParamInt as the device ID for its log line, and MSG_SEND_SERIAL_CMD
            // routes the reply to DataLayer_SendDeviceCMDResponse.
            param.ParamInt = deviceID;
            param.ParamInt2 = portID;
            param.ProtocolNumber = CentralMessageDefineKeys.MSG_SEND_SERIAL_CMD;
            Request(deviceID, new RequestArgs(bit, param));
            logger.Info("Send Command request.");
        }
        /// <summary>
        /// 发送设置串口属性包
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="portID"></param>
        public static void SendSetSerialProperty(int deviceID, int portID)
        {
            // Sends the [0x12, ...] serial-settings frame built from the stored port, with a
            // sequence number taken under the same lock as the command sends.
            // MSG_SET_SERIAL_PROPERTY routes the reply to
            // DataLayer_SetSerialDevicePropertyResponse.
            byte[] content = GetSetSerialBodyBytes(deviceID, portID);
            CardBIT bit = null;
            //添加包头和包序列号
            lock (SequenceLocker)
            {
                Sequence++;
                if (Sequence > 127)
                {
                    Sequence = 0;
                }
                bit = CardBITBuildRequest.GetSerialSendCommandRequest(Sequence, content);
            }

            if (UpdateCommandLineInfomationEvent != null)
            {
                string message = CentralCardBitHelper.GetCommandLineMessage(bit, false);
                UpdateCommandLineInfomationEvent(deviceID, message);
            }
            //发送网络请求
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = deviceID;
            param.ParamInt2 = portID;

            param.ProtocolNumber = CentralMessageDefineKeys.MSG_SET_SERIAL_PROPERTY;
            Request(deviceID, new RequestArgs(bit, param));
            logger.Info("Send Set Serial Property Command request.");
        }
        /// <summary>
        /// 发送设置IP地址的命令
        /// </summary>
        /// <param name="deviceID"></param>
        public static void SendSetIPProperty(int deviceID)
        {
            // The frame reflects CentralCardData's current entry for this ID. No port is stored in
            // the param, and MSG_SET_DEVICE_IP routes the reply to DataLayer_SetDeviceIPResponse.
            byte[] content = GetSetIPBodyBytes(deviceID);
            CardBIT bit = null;
            //添加包头和包序列号
            lock (SequenceLocker)
            {
                Sequence++;
                if (Sequence > 127)
                {
                    Sequence = 0;
                }
                bit = CardBITBuildRequest.GetSerialSendCommandRequest(Sequence, content);
            }

            if (UpdateCommandLineInfomationEvent != null)
            {
                string message = CentralCardBitHelper.GetCommandLineMessage(bit, false);
                UpdateCommandLineInfomationEvent(deviceID, message);
            }
            //发送网络请求
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = deviceID;
            param.ProtocolNumber = CentralMessageDefineKeys.MSG_SET_DEVICE_IP;
            Request(deviceID, new RequestArgs(bit, param));
            logger.Info("Send Set Device IP Command request.");
        }

        /// <summary>
        /// 集控器网络处理事件
        /// </summary>
        /// <param name="args"></param>
        private static void CardBITNetworkSystem_BITReceiveMsgEvent(RequestArgs args)
        {
            // Handles replies on the per-device connections and on the one-off MAC/IP connection.
            // Like the configuration handler, every exception is logged and swallowed, so a bad
            // reply never reaches the network layer.
            try
            {
                CardBIT bit = args.cardbit;
                SendParamInfo param = args.arg as SendParamInfo;
                #region 处理集控器返回的集控器数据流

                if (param != null)
                {
                    // ParamInt is read as the device ID only for the inbound log line. A MAC/IP
                    // request does not set ParamInt, so its log line carries whatever default the
                    // param holds.
                    int intExceptionDeviceID = param.ParamInt;
                    if (UpdateCommandLineInfomationEvent != null)
                    {
                        string messageException = CentralCardBitHelper.GetCommandLineMessage(bit, true);
                        UpdateCommandLineInfomationEvent(intExceptionDeviceID, messageException);
                    }

                    // Same routing as the configuration handler except for learning: MSG_TO_LEARN
                    // and learned data are not handled here and fall to the default.
                    uint type = param.ProtocolNumber;
                    switch (type)
                    {
                        //获取集控器的IP地址和MAC地址
                        case CentralMessageDefineKeys.MSG_QUERY_DEVICE_IP:
                            CentralCardData.DataLayer_GetDeviceIPResponse(bit, param);
                            break;
                        //设置集控器的IP地址
                        case CentralMessageDefineKeys.MSG_SET_DEVICE_IP:
                            CentralCardData.DataLayer_SetDeviceIPResponse(bit, param);
                            break;
                        //设置集控器串口控制命令
                        case CentralMessageDefineKeys.MSG_SEND_SERIAL_CMD:
                            CentralCardData.DataLayer_SendDeviceCMDResponse(bit, param);
                            break;
                        //设置集控器的MAC和IP地址
                        case CentralMessageDefineKeys.MSG_SET_DEVICE_MAC_IP:
                            // Same teardown as in the configuration handler: the one-off
                            // connection is closed and cleared before the reply reaches
                            // DataLayer_SetDeviceMACIPResponse.
                            if (SetMacNetworkSyetem != null)
                            {
                                SetMacNetworkSyetem.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent;
                                SetMacNetworkSyetem.BITNetworkLostEvent -= CardBITNetworkSystem_BITNetworkLostEvent;
                                SetMacNetworkSyetem.DisConnect();
                                SetMacNetworkSyetem = null;
                            }
                            CentralCardData.DataLayer_SetDeviceMACIPResponse(bit, param);
                            break;
                        //设置集控器的端口属性包括串口属性
                        case CentralMessageDefineKeys.MSG_SET_SERIAL_PROPERTY:
                            CentralCardData.DataLayer_SetSerialDevicePropertyResponse(bit, param);
                            break;
                        default:
                            break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 集控器网交换机处理网络中断
        /// </summary>
        /// <param name="message"></param>
        private static void CardBITNetworkSystem_BITNetworkLostEvent(string message)
        {
        }

        /// <summary>
        /// connection.
        /// </summary>
        /// <param name="deviceID"></param>
        public static bool Connect(int deviceID)
        {
            // An ID missing from CentralCardData returns false with no event. The lock covers only
            // the lookup or insert in ConnectionMapping; a new connection object gets both
            // handlers before it is stored, and the network Connect itself runs outside the lock.
            bool isSuccess = false;
            try
            {
                if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
                {
                    CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];

                    CardBITNetworkSystem SystemNet = null;
                    lock (ConnectionLocker)
                    {
                        if (ConnectionMapping.ContainsKey(deviceID))
                        {
                            SystemNet = ConnectionMapping[deviceID];
                        }
                        else
                        {
                            SystemNet = new CardBITNetworkSystem();
                            SystemNet.BITReceiveMsgEvent += CardBITNetworkSystem_BITReceiveMsgEvent;
                            SystemNet.BITNetworkLostEvent += CardBITNetworkSystem_BITNetworkLostEvent;
                            ConnectionMapping.Add(deviceID, SystemNet);
                        }
                    }


                    if (!SystemNet.IsConnected)
                    {
                        // Connects to the device's stored IP on the single port shared by all
                        // devices in CentralCardData, only when the mapped link is down.
                        SystemNet.Connect(device.IP, CentralCardData.Port, device.ID);
                    }
                    // True here means Connect did not throw; the event then reports the device's
                    // own ID.
                    isSuccess = true;
                    if (CentralServiceConnectEvent != null)
                    {
                        CentralServiceConnectEvent(device.ID, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the mapping entry is dropped through Disconnect, so the next Connect
                // or Request builds a fresh connection with its handlers; the event reports the ID
                // that was passed in.
                logger.Error(ex.Message, ex);
                //出错时，断开连接
                Disconnect(deviceID);

                isSuccess = false;
                if (CentralServiceConnectEvent != null)
                {
                    CentralServiceConnectEvent(deviceID, false);
                }
            }
            return isSuccess;
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="deviceID"></param>
        public static void Disconnect(int deviceID)
        {
            // Closes and removes the mapped connection under the lock; an unknown ID is a no-op.
            // Later sends for this ID create a new entry through Request.
            lock (ConnectionLocker)
            {
                if (ConnectionMapping.ContainsKey(deviceID))
                {
                    ConnectionMapping[deviceID].DisConnect();
                    ConnectionMapping.Remove(deviceID);
                }
            }
        }
        /// <summary>
        /// 从集控器网络请求数据
        /// </summary>
        /// <param name="args"></param>
        private static void Request(int deviceID, RequestArgs args)
        {
            // The mapping entry is created if missing, with both handlers, even for an ID unknown
            // to CentralCardData; the task then returns without sending. IsDeviceConnected reports
            // true for such an entry.
            try
            {
                CardBITNetworkSystem SystemNet = null;
                lock (ConnectionLocker)
                {
                    if (ConnectionMapping.ContainsKey(deviceID))
                    {
                        SystemNet = ConnectionMapping[deviceID];
                    }
                    else
                    {
                        SystemNet = new CardBITNetworkSystem();
                        SystemNet.BITReceiveMsgEvent += CardBITNetworkSystem_BITReceiveMsgEvent;
                        SystemNet.BITNetworkLostEvent += CardBITNetworkSystem_BITNetworkLostEvent;
                        ConnectionMapping.Add(deviceID, SystemNet);

                    }
                }
                // Connecting and sending happen on a pool thread, so a slow connect does not block
                // the caller. Replies come back later through
                // CardBITNetworkSystem_BITReceiveMsgEvent.
                Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            if (!SystemNet.IsConnected)
                            {
                                if (CentralCardData.DeviceIDDeviceItemMapping.ContainsKey(deviceID))
                                {
                                    CentralDevice device = CentralCardData.DeviceIDDeviceItemMapping[deviceID];
                                    SystemNet.Connect(device.IP, CentralCardData.Port, device.ID);
                                }
                                else
                                {
                                    return;
                                }
                            }
                            SystemNet.SendMessage(args);
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex.Message, ex);
                        }
                    });
            }
            catch (Exception ex)
            {
                // args.Exception is set only for failures before the task starts; errors inside
                // the task are logged and not recorded on args.
                logger.Error(ex.Message, ex);
                args.Exception = ex;
            }
        }
        /// <summary>
        /// Request information from Network.
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="args"></param>
        private static void RequestForSetMac(string ip, RequestArgs args)
        {
            // Only one MAC/IP exchange runs at a time: a still-open earlier connection is torn
            // down before a new one is made. The new one connects to the given IP on the shared
            // port with device ID -1, and uses the per-device handler so that the
            // MSG_SET_DEVICE_MAC_IP reply closes it again.
            try
            {
                if (SetMacNetworkSyetem != null)
                {
                    SetMacNetworkSyetem.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent;
                    SetMacNetworkSyetem.BITNetworkLostEvent -= CardBITNetworkSystem_BITNetworkLostEvent;
                    SetMacNetworkSyetem.DisConnect();
                    SetMacNetworkSyetem = null;
                }
                SetMacNetworkSyetem = new CardBITNetworkSystem();
                SetMacNetworkSyetem.BITReceiveMsgEvent += CardBITNetworkSystem_BITReceiveMsgEvent;
                SetMacNetworkSyetem.BITNetworkLostEvent += CardBITNetworkSystem_BITNetworkLostEvent;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (!SetMacNetworkSyetem.IsConnected)
                        {
                            SetMacNetworkSyetem.Connect(ip, CentralCardData.Port, -1);
                        }
                        SetMacNetworkSyetem.SendMessage(args);
                    }
                    catch (Exception ex)
                    {
                        // If connect or send fails inside the task, the connection is torn down.
                        // The request's own CardBIT is then handed with a null param to
                        // DataLayer_SetDeviceMACIPResponse, the same method a real reply reaches.
                        logger.Error(ex.Message, ex);
                        if (SetMacNetworkSyetem != null)
                        {
                            SetMacNetworkSyetem.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent;
                            SetMacNetworkSyetem.BITNetworkLostEvent -= CardBITNetworkSystem_BITNetworkLostEvent;
                            SetMacNetworkSyetem.DisConnect();
                            SetMacNetworkSyetem = null;
                        }
                        CentralCardData.DataLayer_SetDeviceMACIPResponse(args.cardbit, null);
                    }
                });
            }
            catch (Exception ex)
            {
                // Same teardown and null-param report for a failure raised before the task starts.
                logger.Error(ex.Message, ex);
                if (SetMacNetworkSyetem != null)
                {
                    SetMacNetworkSyetem.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent;
                    SetMacNetworkSyetem.BITNetworkLostEvent -= CardBITNetworkSystem_BITNetworkLostEvent;
                    SetMacNetworkSyetem.DisConnect();
                    SetMacNetworkSyetem = null;
                }
                CentralCardData.DataLayer_SetDeviceMACIPResponse(args.cardbit, null);
            }
        }
        /// <summary>
        /// 获取设备IP地址
        /// </summary>
        /// <param name="deviceID"></param>
        public static void GetDeviceIP(int deviceID)
        {
            // Sends the single-byte 0x53 query with the next shared sequence number.
            // MSG_QUERY_DEVICE_IP routes the reply to DataLayer_GetDeviceIPResponse.
            byte[] content = GetDeviceIPBodyBytes();
            CardBIT bit = null;
            //添加包头和包序列号
            lock (SequenceLocker)
            {
                Sequence++;
                if (Sequence > 127)
                {
                    Sequence = 0;
                }
                bit = CardBITBuildRequest.GetSerialSendCommandRequest(Sequence, content);
            }

            if (UpdateCommandLineInfomationEvent != null)
            {
                string message = CentralCardBitHelper.GetCommandLineMessage(bit, false);
                UpdateCommandLineInfomationEvent(deviceID, message);
            }
            //发送网络请求
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = deviceID;
            param.ProtocolNumber = CentralMessageDefineKeys.MSG_QUERY_DEVICE_IP;
            Request(deviceID, new RequestArgs(bit, param));
            logger.Info("Get Device IP Information request.");
        }
        /// <summary>
        /// 发送设置IP地址的命令
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="macInfo"></param>
        public static void SendSetMacIPProperty(string ip, DeviceMacInfo macInfo)
        {
            // ip is the address used to reach the device now; macInfo holds the values written
            // into the frame and also travels in ObjectParam for the response handler. Unlike the
            // other senders, no outgoing log event is raised.
            byte[] content = GetSetMACIPBodyBytes(macInfo);
            CardBIT bit = null;
            //添加包头和包序列号
            lock (SequenceLocker)
            {
                Sequence++;
                if (Sequence > 127)
                {
                    Sequence = 0;
                }
                bit = CardBITBuildRequest.GetSerialSendCommandRequest(Sequence, content);
            }
            //发送网络请求
            SendParamInfo param = new SendParamInfo();
            param.ObjectParam = macInfo;
            param.ProtocolNumber = CentralMessageDefineKeys.MSG_SET_DEVICE_MAC_IP;
            RequestForSetMac(ip, new RequestArgs(bit, param));
            logger.Info("Send Set Device MAC AND IP Command request.");
        }

        /// <summary>
        /// 获取设备连接状态
        /// </summary>
        /// <returns></returns>
        public static bool GetDeviceIsConnected(int deviceID)
        {
            // Reports the live IsConnected state of the mapped connection; an ID with no entry
            // gives false.
            bool isConnected = false;
            if (ConnectionMapping.ContainsKey(deviceID))
            {
                isConnected = ConnectionMapping[deviceID].IsConnected;
            }
            return isConnected;
        }
        #endregion CentralCardService business interface

        #region Extension Interface.

        /// <summary>
        /// In CentralCardService invoke this Method.
        /// </summary>
        public static void Init()
        {
            // Only loads CentralCardData; no connection is opened here, since Connect and Request
            // open them on demand.
            CentralCardData.Init();
        }
        /// <summary>
        /// Clear datas
        /// </summary>
        public static void Clear()
        {
            lock (ConnectionLocker)
            {
                // Connections are dropped, their handlers removed and the mapping emptied, so the
                // next connect or send builds a new connection with its handlers.
                foreach (CardBITNetworkSystem SystemNet in ConnectionMapping.Values)
                {
                    SystemNet.BITNetworkLostEvent -= CardBITNetworkSystem_BITNetworkLostEvent;
                    SystemNet.BITReceiveMsgEvent -= CardBITNetworkSystem_BITReceiveMsgEvent;
                    SystemNet.DisConnect();
                }
                ConnectionMapping.Clear();
            }
            // The timer is disposed after the connections are dropped, and CentralCardData is
            // cleared last. The configuration connection and the one-off MAC/IP connection are not
            // touched here.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            CentralCardData.Clear();
        }

        /// <summary>
        /// 获取设备是否连接
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public static bool IsDeviceConnected(int deviceID)
        {
            // This reports only whether ConnectionMapping has an entry, not whether the link is
            // up. Request adds an entry before any connect is tried, so GetDeviceIsConnected is
            // the method that checks the live state.
            if (ConnectionMapping.ContainsKey(deviceID))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
