/*
 * Holds the shared static state of AthenaIIService and manages its link to the network layer. The
 * state is completion events for OSD, text-image and device-IP operations, a sequence counter with
 * its lock, login and preview flags, and the preview window list. Init attaches the class's
 * handlers to BITNetworkSystem and BITNetworkPreviewSystem, but only while CurrentApplicationType
 * is Unknown. Clear detaches them, disconnects both systems, raises logout completion and resets
 * preview state, so Init can attach again afterwards. ManualChangeLaguage raises
 * changeLanguageEvent on demand.
 */
using System.Collections.Generic;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Connection;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.LoggerManager;
using System.Reflection;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// AthenaII服务类
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Private backing delegates for the public events below; each is null until a handler is
        /// added and grows or shrinks through the event's add and remove accessors.
        /// </summary>
        private static EditOSDTextComplete onEditOSDTextComplete;
        private static QueryOSDColorComplete onQueryOSDColorComplete;
        private static SetOSDColorComplete onSetOSDColorComplete;
        private static SetOSDParamComplete onSetOSDParamComplete;
        private static UploadTextImageComplete onUploadTextImageComplete;
        private static QueryDeviceIPComplete onQueryDeviceIPComplete;
        private static SetDeviceIPComplete onSetDeviceIPComplete;
        /// <summary>
        /// Reflection yields the declaring type, AthenaIIService, so log entries are tagged with
        /// this class.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The explicit accessors only forward to the private field, which lets code in this class
        /// invoke or test it directly while callers can only subscribe or unsubscribe.
        /// </summary>
        public static event EditOSDTextComplete OnEditOSDTextComplete
        {
            add { onEditOSDTextComplete += value; }
            remove { onEditOSDTextComplete -= value; }
        }

        public static event QueryOSDColorComplete OnQueryOSDColorComplete
        {
            add { onQueryOSDColorComplete += value; }
            remove { onQueryOSDColorComplete -= value; }
        }

        public static event SetOSDColorComplete OnSetOSDColorComplete
        {
            add { onSetOSDColorComplete += value; }
            remove { onSetOSDColorComplete -= value; }
        }

        public static event SetOSDParamComplete OnSetOSDParamComplete
        {
            add { onSetOSDParamComplete += value; }
            remove { onSetOSDParamComplete -= value; }
        }

        public static event UploadTextImageComplete OnUploadTextImageComplete
        {
            add { onUploadTextImageComplete += value; }
            remove { onUploadTextImageComplete -= value; }
        }

        public static event QueryDeviceIPComplete OnQueryDeviceIPComplete
        {
            add { onQueryDeviceIPComplete += value; }
            remove { onQueryDeviceIPComplete -= value; }
        }

        public static event SetDeviceIPComplete OnSetDeviceIPComplete
        {
            add { onSetDeviceIPComplete += value; }
            remove { onSetDeviceIPComplete -= value; }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public static uint Sequence = 0;

        /// <summary>
        /// 序列号线程锁
        /// </summary>
        public static object SequenceLocker = new object();

        //IP地址
        public static string curIP = string.Empty;

        public static List<string> ipList = new List<string>(); 

        //心跳包定时器
        private static int HeartBeatTimeSpan = 30000;

        /// <summary>
        /// 是否退出登录
        /// </summary>
        public static bool IsLogout = false;

        /// <summary>
        /// 登录序列号
        /// </summary>
        public static int CurrentLoginID = 0;

        /// <summary>
        /// 当前应用程序类型
        /// </summary>
        public static ApplicationType CurrentApplicationType = ApplicationType.Unknown;

        /// <summary>
        /// 是否预览图像
        /// </summary>
        public static bool IsPreview = false;

        public static bool Is320Preview = false;

        /// <summary>
        /// 是否开始登录预览
        /// </summary>
        public static bool IsPreviewLogined = false;

        /// <summary>
        /// 全屏预览是否开启预定时间
        /// </summary>
        public static int PreviewSpanTime = 1;

        /// <summary>
        /// 多屏预览是否开启预定时间
        /// </summary>
        public static int PreviewSpanTimeBig = 1;

        /// <summary>
        /// 是否所有窗口进行预览
        /// </summary>
        public static bool IsAllPreview = false;

        /// <summary>
        /// 是否第一窗口预览
        /// </summary>
        public static bool IsPreOperateOne = false;

        /// <summary>
        /// 是否第二窗口预览
        /// </summary>
        public static bool IsPreOperateTwo = false;

        /// <summary>
        /// 是否第三窗口预览
        /// </summary>
        public static bool IsPreOperateThree = false;

        /// <summary>
        /// 是否第四窗口预览
        /// </summary>
        public static bool IsPreOperateFour = false;


        /// <summary>
        /// 预览窗口序列号
        /// </summary>
        public static List<int> PreviewScreenID = new List<int>();

        /// <summary>
        /// 初试化
        /// </summary>
        public static void Init(ApplicationType appType)
        {
            // Runs on every call, including calls that skip subscription; starting from 0, two
            // Init calls leave CurrentLoginID at 2.
            CurrentLoginID++;
                // Subscription happens only once per Init/Clear cycle, so a second Init does not
                // attach duplicate handlers, and its appType is ignored until Clear runs.
                if (CurrentApplicationType == ApplicationType.Unknown)
                {
                    CurrentApplicationType = appType;
                    // Routes messages from the main connection into ReceiveMessageEvent.
                    BITNetworkSystem.BITReceiveMsgEvent += new BITNetworkSystem.BITNetworkSystemHandler(ReceiveMessageEvent);

                    //网络异常
                    BITNetworkSystem.BITNetworkLostEvent += new BITNetworkSystem.BITNetworkLostHandler(BITNetworkSystem_BITNetworkLostEvent);
                    // Two handlers share this one preview event, so each preview message reaches
                    // both, in the order they were added.
                    BITNetworkPreviewSystem.BITPreviewReceiveMsgEvent += new BITNetworkPreviewSystem.BITNetworkSystemHandler(BITNetworkPreviewSystem_BITPreviewReceiveMsgEvent);
                    BITNetworkPreviewSystem.BITPreviewReceiveMsgEvent += new BITNetworkPreviewSystem.BITNetworkSystemHandler(BITNetworkPreviewSystem_BIT320PreviewReceiveMsgEvent);
                }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public static void Clear()
        {
            // The null check and reset let Clear run more than once without disposing the timer
            // twice.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            // Resetting to Unknown lets the next Init subscribe the handlers again.
            CurrentApplicationType = ApplicationType.Unknown;
            // Delegate removal matches on target and method, so both this method-group form and
            // the new-delegate forms below detach the handlers Init added; removing one that was
            // never added does nothing.
            BITNetworkSystem.BITReceiveMsgEvent -= ReceiveMessageEvent;
            BITNetworkSystem.BITNetworkLostEvent -= new BITNetworkSystem.BITNetworkLostHandler(BITNetworkSystem_BITNetworkLostEvent);
            BITNetworkPreviewSystem.BITPreviewReceiveMsgEvent -= new BITNetworkPreviewSystem.BITNetworkSystemHandler(BITNetworkPreviewSystem_BITPreviewReceiveMsgEvent);
            BITNetworkPreviewSystem.BITPreviewReceiveMsgEvent -= new BITNetworkPreviewSystem.BITNetworkSystemHandler(BITNetworkPreviewSystem_BIT320PreviewReceiveMsgEvent);
            // Disconnecting comes after the handlers are detached, so these handlers receive
            // nothing from either system during shutdown.
            BITNetworkSystem.DisConnect();
            BITNetworkPreviewSystem.DisConnect();
            // Subscribers see a successful logout with an empty message whenever Clear runs.
            OnLogoutCompleteEvent(true, string.Empty);
            PreviewClear();
            Preview320Clear();
            // Drops every language-change subscriber, so they must attach again after the next
            // Init.
            changeLanguageEvent = null;
        }

        public static void ManualChangeLaguage()
        {
            // With no subscribers the delegate is null, and invoking it would throw a
            // NullReferenceException.
            if (changeLanguageEvent != null)
            {
                // Invokes every handler currently attached to changeLanguageEvent; it is a no-op after Clear.
                changeLanguageEvent();
            }
        }
    }
}
