/*
 * Sends 320 preview and camera list requests and handles their replies. Each request takes the
 * next Sequence number under SequenceLocker, is built into a BIT and wrapped in RequestArgs.
 * Preview requests go out on a background thread over BITNetworkPreviewSystem, which connects to
 * curIP when it is not already connected. Preview replies come back through the receive handler,
 * which routes them by protocol number. Is320Preview and curIP are shared static state:
 * Start320Preview sets both before it sends a heartbeat and a "start" command, and a successful
 * "stop" reply clears the flag and drops the preview link. Camera requests go through Request with
 * a SendParamInfo, so the reply handlers can raise completion events for the right screen.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using Timer = System.Threading.Timer;

namespace EvdeVex.Core.Services
{
    public static partial class AthenaIIService
    {
        #region 事件
        #region 320预览图相关.

        public static event DrawPreviewImageStart OnDraw320PreviewImageStart;
        #endregion
        #endregion

        /// <summary>
        /// 320预览图定时器.
        /// </summary>
        private static Timer timer;

        private static Timer previewTimer;

        /// <summary>
        /// 停止预监.
        /// </summary>
        private static Action pDelegate;

        /// <summary>
        /// 停止预浏览.
        /// </summary>
        private static Action stopPreview;

        /// <summary>
        /// 清空预览(320预览和下载320预览).
        /// </summary>
        public static void Preview320Clear()
        {
            // Stop commands go to every address in ipList, for channels 0 and 1, only when preview
            // is marked active.
            if (Is320Preview)
            {
                foreach (var ipAddress in ipList)
                {
                    // Stop320Preivew sends "stop" only while Is320Preview is true, and it clears
                    // the flag afterwards. The flag is therefore set again before each call, so
                    // that every address gets a stop for both channels. With two addresses this
                    // sends four stop requests.
                    Is320Preview = true;
                    Stop320Preivew(ipAddress, 0);
                    Is320Preview = true;
                    Stop320Preivew(ipAddress, 1);
                }
            }
            // The flag is cleared and the preview link is dropped even when no preview was active.
            Is320Preview = false;
            BITNetworkPreviewSystem.DisConnect();
        }

        /// <summary>
        /// Handles every message that arrives on the preview link. Single-image and get-state
        /// replies are accepted but not acted on. Any exception is logged and goes no further than
        /// this handler.
        /// </summary>
        private static void BITNetworkPreviewSystem_BIT320PreviewReceiveMsgEvent(RequestArgs args)
        {
            try
            {
                var bit = args.bit;
                var protocolNum = bit.ProtocolNumber;

                switch (protocolNum)
                {
                    case AthenaIIMessageDefineKeys.MSG_320_PREVIEW_HEART_BEAT_RESP:
                        AthenaIIService_320PreviewHeartBeatResponse(args);
                        break;
                    case AthenaIIMessageDefineKeys.MSG_320_PREVIEW_SET_STATE_RESP:
                        AthenaIIService_SetAthenaIIChannel320PreviewResponse(args);
                        break;
                    case AthenaIIMessageDefineKeys.MSG_320_PREVIEW_GET_IMAGE:
                        AthenaIIService_GetAthenaIIChannel320PreviewImageResponse(args);
                        break;
                    case AthenaIIMessageDefineKeys.MSG_320_PREVIEW_GET_ONE_IMAGE_RESP:
                        break;
                    case AthenaIIMessageDefineKeys.MSG_320_PREVIEW_GET_STATE_RESP:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Each preview request gets its own background thread, so callers never wait on the
        /// connect or the send. Because the thread is a background thread, it does not keep the
        /// process alive at exit.
        /// </summary>
        private static void Request320Preview(RequestArgs args)
        {
            Action action = null;
            try
            {
                if (action == null)
                {
                    action = () =>
                    {
                        // Connects on first use to curIP, port 3000, with a text content type.
                        // curIP must therefore be set before any preview request is sent.
                        if (!BITNetworkPreviewSystem.IsConnected)
                        {
                            BITNetworkPreviewSystem.Connect(curIP, AthenaIIData.PreviewPort, BitContentType.Txt);
                        }

                        BITNetworkPreviewSystem.SendMessage(args);
                    };
                }

                var requestThread = new Thread(action.Invoke)
                {
                    IsBackground = true
                };
                requestThread.Start();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                args.Exception = ex;
            }
        }

        /// <summary>
        /// Runs the disconnect and the queue clearing as a task, so the reply handler that calls it
        /// does not block.
        /// </summary>
        private static void Preview320DisConnection()
        {
            try
            {
                Task.Factory.StartNew(() =>
                {
                    if (BITNetworkPreviewSystem.IsConnected)
                    {
                        BITNetworkPreviewSystem.DisConnect();
                    }
                    // The received 320 queue is cleared even when the link was already
                    // disconnected.
                    AthenaIIData.ClearReceive320Queue();
                });
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public static void Start320Preview(string ip, int channelID)
        {
            if (!Is320Preview)
            {
                Is320Preview = true;
            }
            // curIP has to be set before anything is sent, because the request thread connects to
            // curIP if the link is down.
            curIP = ip;

            // The heartbeat and the "start" command each get their own send thread, so this code
            // does not fix the order in which they are sent.
            Run320PreviewHeartBeat();
            // The "start" reply handler sets Is320Preview again once the device accepts the
            // command.
            SetAthenaIIChannel320PreviewState("start", channelID);
        }

        public static void Stop320Preivew(string ip, int channelID)
        {
            // The flag is cleared here straight away. A successful "stop" reply clears it again
            // and also disconnects the preview link.
            curIP = ip;
            if (Is320Preview)
            {
                SetAthenaIIChannel320PreviewState("stop", channelID);
            }
            Is320Preview = false;
        }

        /// <summary>
        /// 320预览图心跳.
        /// </summary>
        private static void Run320PreviewHeartBeat()
        {
            // The Sequence number is incremented and used inside the lock, so two callers running
            // at once build requests with different numbers.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造请求请求.
                bit = BITBuildRequest.Get320PreviewHeartBeatRequest(Sequence);
            }

            // The heartbeat carries no argument, because its reply handler only reads the state
            // code.
            var args = new RequestArgs(bit, null);
            Request320Preview(args);
            logger.Info("Get preview heart beat request.");
        }

        /// <summary>
        /// Asks for the information of one image on a channel. The dispatcher accepts the matching
        /// reply but does nothing with it.
        /// </summary>
        public static void QueryAthenaIIChannel320PreviewOneImageInfo(int channelID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造请求请求.
#pragma warning disable CS0618 // Type or member is obsolete
                bit = BITBuildRequest.GetAthenaII320PreviewOneImageInfoRequest(Sequence, channelID);
#pragma warning restore CS0618 // Type or member is obsolete
            }

            var args = new RequestArgs(bit, null);
            Request320Preview(args);
            logger.Info("Get preview image information request.");
        }

        /// <summary>
        /// 查询320预览状态.
        /// </summary>
        /// <param name="channelID"></param>
        public static void GetAthenaIIChannel320PreviewState(int channelID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造请求请求.
                bit = BITBuildRequest.GetAthenaII320PreviewStateRequest(Sequence, channelID);
            }

            // The state query sends an empty SendParamInfo. Its reply,
            // MSG_320_PREVIEW_GET_STATE_RESP, is ignored by the dispatcher.
            var paramInfo = new SendParamInfo();
            var args = new RequestArgs(bit, paramInfo);

            Request320Preview(args);
            logger.Info("Set preview image information request.");
        }

        /// <summary>
        /// Sends a preview command for a channel. "start" and "stop" are the commands whose replies
        /// change state.
        /// </summary>
        public static void SetAthenaIIChannel320PreviewState(string cmd, int channelID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造请求请求.
                bit = BITBuildRequest.SetAthenaII320PreviewStateRequest(Sequence, cmd, channelID);
            }

            var paramInfo = new SendParamInfo();
            // The command is kept in ParamString so that the reply handler knows which command it
            // is answering. For example, an Ok reply to "stop" clears the flag and disconnects.
            paramInfo.ParamString = cmd;
            var args = new RequestArgs(bit, paramInfo);

            Request320Preview(args);
            logger.Info("Set preview image information request.");
        }

        /// <summary>
        /// 320预览获取心跳回复.
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_320PreviewHeartBeatResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info($"Preview heart beat response, state:{args.bit.StateCode}");
                    // A heartbeat reply that is not Ok is only logged as a warning. Preview state
                    // is not changed and no retry is made.
                    if (args.bit.StateCode != (uint)OperationState.Ok)
                    {
                        var msg = $"Preview heartbeat!\r\n{args.bit.StateCode} {AthenaIIErrorDefineKeys.GetErrorMessage(args.bit.StateCode)}";
                        logger.Warn(msg);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Warn(ex.Message, ex);
            }
        }

        /// <summary>
        /// 设置320预览图定时状态回复.
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_SetAthenaIIChannel320PreviewResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info($"Set preview image information response, state:{args.bit.StateCode}");
                    // Only Ok replies change state. A "set" command, an unknown command, or a
                    // missing SendParamInfo leaves everything as it was.
                    if (args.bit.StateCode == (uint)OperationState.Ok)
                    {
                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            switch (paramInfo.ParamString)
                            {
                                case "set":
                                    break;
                                case "start":
                                    Is320Preview = true;
                                    break;
                                case "stop":
                                    Is320Preview = false;
                                    Preview320DisConnection();
                                    break;
                                default:
                                    break;
                            }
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
        /// 获取定时预览图回复.
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_GetAthenaIIChannel320PreviewImageResponse(RequestArgs args)
        {
            try
            {
                // Replies of four bytes or fewer are dropped before they reach the data layer.
                if (args != null && args.bit != null && args.bit.Length > 4)
                {
                    // The channel ID is read as a string. If arg is not a string, the `as` cast
                    // gives null and null is passed on.
                    var channelID = args.arg as string;
                    // 处理数据.
                    AthenaIIData.DataLayer_QueryAthenaIIChannel320PreviewImageInfoResponse(args.bit, channelID);

                    // The redraw notification is raised only after the data layer has processed
                    // the image.
                    OnDrawPreviewImageStartEvent();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #region 订阅摄像机列表.
        /// <summary>
        /// 查询摄像机列表.
        /// </summary>
        /// <param name="screenID"></param>
        public static void QueryCameraList(int screenID)
        {
            // Camera list requests go through Request rather than the preview link. Each one
            // carries AthenaIIData.TokenID.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetCameraListRequest(Sequence, AthenaIIData.TokenID, 0);
            }

            var paramInfo = new SendParamInfo();
            // The screen ID travels with the request, so the completion event can report which
            // screen asked.
            paramInfo.ScreenID = screenID;
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Query camera list request.");
        }

        /// <summary>
        /// 添加摄像机.
        /// </summary>
        /// <param name="info"></param>
        public static void AddCameraNode(CameraInfo info)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetAddCameraNodeRequest(Sequence, AthenaIIData.TokenID, info);
            }

            var paramInfo = new SendParamInfo();
            // The camera is stored with the request, so the add reply can hand this same object to
            // the data layer.
            paramInfo.ObjectParam = info;
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Add camera node request.");
        }

        /// <summary>
        /// 编辑摄像机.
        /// </summary>
        /// <param name="info"></param>
        public static void EditCameraNode(CameraInfo info)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetEditCameraNodeRequest(Sequence, AthenaIIData.TokenID, info);
            }

            var paramInfo = new SendParamInfo();
            // The edited camera is kept in ObjectParam alongside the request, in the same way as
            // for add and delete.
            paramInfo.ObjectParam = info;
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Edit camera node request.");
        }

        /// <summary>
        /// 删除摄像机.
        /// </summary>
        /// <param name="info"></param>
        public static void DeleteCameraNode(CameraInfo info)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetDeleteCameraNodeRequest(Sequence, AthenaIIData.TokenID, info);
            }

            var paramInfo = new SendParamInfo();
            paramInfo.ObjectParam = info;
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Delete camera node request.");
        }

        /// <summary>
        /// 清除摄像机列表.
        /// </summary>
        public static void ClearCameraNode()
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetClearCameraNodeRequest(Sequence, AthenaIIData.TokenID);
            }

            // Clearing needs no payload, so the SendParamInfo is empty.
            var paramInfo = new SendParamInfo();
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Clear camera node request.");
        }

        /// <summary>
        /// 批量导入摄像机.
        /// </summary>
        /// <param name="cameraList"></param>
        public static void ImportCameraNode(List<CameraInfo> cameraList)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetImportCameraListRequest(Sequence, AthenaIIData.TokenID, cameraList);
            }

            var paramInfo = new SendParamInfo();
            // The whole list is kept with the request as a single object.
            paramInfo.ObjectParam = cameraList;
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Import camera list request.");
        }

        /// <summary>
        /// 批量导入摄像机.
        /// </summary>
        /// <param name="cameraList"></param>
        public static void ImportCameraNode2(List<CameraInfo> cameraList)
        {
            // Uses the same pattern as ImportCameraNode. Only the request builder is different:
            // GetImportCameraListRequest2.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;

                // 构造查询请求.
                bit = BITBuildRequest.GetImportCameraListRequest2(Sequence, AthenaIIData.TokenID, cameraList);
            }

            var paramInfo = new SendParamInfo();
            paramInfo.ObjectParam = cameraList;
            var args = new RequestArgs(bit, paramInfo);

            Request(args);
            logger.Info("Import camera list request.");
        }
        #endregion

        #region AthenaIIService Response.
        /// <summary>
        /// 查詢摄像机列表回复.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryCameraListResponse(RequestArgs args)
        {
            // The timeout state is checked first and returns early, so a timed-out request never
            // reaches the state code handling. Its message shows requestState rather than the
            // device state code.
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info($"Query camera list response, state:{args.bit.StateCode}");
                    // 重发超时.
                    if (args.requestState == 2001)
                    {
                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            OnQueryCameraListCompleteEvent(false, paramInfo.ScreenID,
                                $"Operation failed.\r\n{Application.Current.FindResource("DataLayer_ErrorCode")}{args.requestState}");
                        }

                        return;
                    }

                    if (args.bit.StateCode == (uint)OperationState.Ok)
                    {
                        // The data layer is updated only for ApplicationType.AthenaIIM7W21P3.
                        // Other application types still get the success event.
                        if (CurrentApplicationType == ApplicationType.AthenaIIM7W21P3)
                        {
#pragma warning disable CS0618 // Type or member is obsolete
                            AthenaIIData.DataLayer_QueryCameraListResponse(args.bit);
#pragma warning restore CS0618 // Type or member is obsolete
                        }

                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            OnQueryCameraListCompleteEvent(true, paramInfo.ScreenID, string.Empty);
                        }
                        else
                        {
                            // An Ok reply without a SendParamInfo throws here. The catch below
                            // logs it, and no completion event is raised.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        // On failure the message joins the localized error code label to the
                        // device state code. FindResource throws if the key is missing, and the
                        // catch logs that too.
                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            OnQueryCameraListCompleteEvent(false, paramInfo.ScreenID,
                                $"Operation failed.\r\n{Application.Current.FindResource("DataLayer_ErrorCode")}{args.bit.StateCode}");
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
        /// 添加摄像机回复.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_AddCameraNodeResponse(RequestArgs args)
        {
            // Follows the same order as the query reply: timeout first, then the device state
            // code, then the completion event for the requesting screen.
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info($"Add camera node response, state:{args.bit.StateCode}");
                    // 重发超时.
                    if (args.requestState == 2001)
                    {
                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            OnAddCameraNodeCompleteEvent(false, paramInfo.ScreenID,
                                $"Operation failed.\r\n{Application.Current.FindResource("DataLayer_ErrorCode")}{args.requestState}");
                        }

                        return;
                    }

                    if (args.bit.StateCode == (uint)OperationState.Ok)
                    {
                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            // ObjectParam is cast directly to CameraInfo. AddCameraNode stores a
                            // CameraInfo there, and any other type would throw an exception that
                            // the catch below logs.
                            if (CurrentApplicationType == ApplicationType.AthenaIIM7W21P3)
                            {
                                AthenaIIData.DataLayer_AddCameraNodeResponse(args.bit,
                                    (CameraInfo)paramInfo.ObjectParam);
                            }

                            OnAddCameraNodeCompleteEvent(true, paramInfo.ScreenID, string.Empty);
                        }
                        else
                        {
                            // An Ok reply without its SendParamInfo is logged through the catch,
                            // and no completion event is raised.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        var paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            OnAddCameraNodeCompleteEvent(false, paramInfo.ScreenID,
                                $"Operation failed.\r\n{Application.Current.FindResource("DataLayer_ErrorCode")}{args.bit.StateCode}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        #endregion
    }
}
