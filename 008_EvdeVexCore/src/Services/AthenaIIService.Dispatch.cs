/*
 * Turns each incoming BIT message into a call to the matching response handler, chosen by its
 * protocol number, after first stopping on the two license state codes. It also forwards the
 * completion callbacks as static events with explicit add and remove accessors, and reacts to a
 * lost network link by marking the service logged out. Outgoing requests go through Request, which
 * connects if needed and sends on a new background thread per call. The heartbeat timer calls
 * RunHeartBeat, which builds a request under the shared sequence lock and hands it to that same
 * Request path, so heartbeats stop once IsLogout is set.
 */
using System;
using System.Threading;
using System.Windows;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common;
using EvdeVex.Core.Datas;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// 通信系统的使用接口类，负责业务类为AthenaII时，BS之间的命令交互
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Backing delegate for OnSetScreenPreOperateComplete; it stays null until a handler is
        /// added, which is why OnSetScreenPreOperateCompleteEvent checks it before invoking.
        /// </summary>
        private static QueryComplete onSetScreenPreOperateComplete;
        /// <summary>
        /// Backing delegate for OnUpdateOSDCruiseComplete, invoked with the success flag, screen
        /// ID, an extra int and an error message.
        /// </summary>
        private static QueryComplateWithIntParam onUpdateOSDCruiseComplete;
        /// <summary>
        /// Backing delegate for OnQueryOSDCruiseComplete, with the same four-argument shape as the
        /// update callback.
        /// </summary>
        private static QueryComplateWithIntParam onQueryOSDCruiseComplete;
        #region 单元内部公共事件
        /// <summary>
        /// 设置屏幕预案事件
        /// </summary>
        public static event QueryComplete OnSetScreenPreOperateComplete
        {
            // Delegate combination, so several subscribers each receive the callback in the order
            // they were added; adding the same handler twice makes it run twice.
            add { onSetScreenPreOperateComplete += value; }
            // Removing a handler that was never added leaves the delegate unchanged; removing the
            // last one sets the field back to null.
            remove { onSetScreenPreOperateComplete -= value; }
        }

        /// <summary>
        /// 更新OSD巡航信息完成事件
        /// </summary>
        public static event QueryComplateWithIntParam OnUpdateOSDCruiseComplete
        {
            // Same add and remove pattern as the screen pre-operate event, over the OSD cruise
            // update delegate.
            add { onUpdateOSDCruiseComplete += value; }
            remove { onUpdateOSDCruiseComplete -= value; }
        }

        /// <summary>
        /// 查询OSD巡航信息事件
        /// </summary>
        public static event QueryComplateWithIntParam OnQueryOSDCruiseComplete
        {
            // Same pattern over the OSD cruise query delegate.
            add { onQueryOSDCruiseComplete += value; }
            remove { onQueryOSDCruiseComplete -= value; }
        }
        #endregion

        #region 单元内部私有事件
        /// <summary>
        /// 查询屏幕具体信息事件
        /// </summary>
        private static void OnQueryScreenDetailInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // When no subscriber is attached the field is null and the result is simply dropped;
            // without this check the call would throw a NullReferenceException.
            if (onQueryScreenDetailInfoComplete != null)
            {
                // Passes the arguments through unchanged, so subscribers read the detail data from
                // wherever the response handler stored it, keyed by screenID.
                onQueryScreenDetailInfoComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 查询屏幕所有窗口信息
        /// </summary>
        private static void OnQueryScreenWindowsCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Same null guard as the detail-info callback; with no subscriber the result is
            // dropped.
            if (onQueryScreenWindowsComplete != null)
            {
                onQueryScreenWindowsComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 查询屏幕逻辑名称
        /// </summary>
        private static void OnQueryScreenNamesCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Same null guard; with no subscriber the result is dropped.
            if (onQueryScreenNamesComplete != null)
            {
                onQueryScreenNamesComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 设置屏幕逻辑名称
        /// </summary>
        private static void OnSetScreenNamesCompleteEvent(bool isSuccess, int screenID, int logicalID, string errMsg)
        {
            // Unlike the query callbacks, this one also carries logicalID, so subscribers can tell
            // which logical name entry the set request applied to.
            if (onSetScreenNamesComplete != null)
            {
                onSetScreenNamesComplete(isSuccess, screenID, logicalID, errMsg);
            }
        }

        /// <summary>
        /// 设置屏幕预案事件
        /// </summary>
        private static void OnSetScreenPreOperateCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Null guard on the backing field declared in this file; this is the path behind the
            // public OnSetScreenPreOperateComplete event.
            if (onSetScreenPreOperateComplete != null)
            {
                onSetScreenPreOperateComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 查询屏幕预案
        /// </summary>
        private static void OnQueryScreenPreOperateCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Same null guard; with no subscriber the query result is dropped.
            if (onQueryScreenPreOperateComplete != null)
            {
                onQueryScreenPreOperateComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 查询OSD巡航信息
        /// </summary>
        private static void OnQueryOSDCruiseCompleteEvent(bool isSuccess, int screenID, int num, string errMsg)
        {
            // The extra num argument is forwarded as given; this method adds no meaning of its own
            // to it.
            if (onQueryOSDCruiseComplete != null)
            {
                onQueryOSDCruiseComplete(isSuccess, screenID, num, errMsg);
            }
        }

        /// <summary>
        /// 更新OSD巡航信息完成事件
        /// </summary>
        private static void OnUpdateOSDCruiseCompleteEvent(bool isSuccess, int screenID, int num, string errMsg)
        {
            // Raises the OnUpdateOSDCruiseComplete subscribers, forwarding num unchanged.
            if (onUpdateOSDCruiseComplete != null)
            {
                onUpdateOSDCruiseComplete(isSuccess, screenID, num, errMsg);
            }
        }

        /// <summary>
        /// 消息接收事件
        /// </summary>
        /// <param name="args"></param>
        private static void ReceiveMessageEvent(RequestArgs args)
        {
            // Every handler below runs inside this try, so an exception thrown while parsing or
            // dispatching one message is logged and does not leave this method.
            try
            {
                // Both the state code and the protocol number are read from the same BIT object
                // before any dispatch.
                BIT bit = args.bit;

                // The protocol number alone chooses the handler; the state code is only checked
                // for the two license values first.
                uint ProtocolNumber = bit.ProtocolNumber;
                // 捕获BIT中的License时限错误反馈，便于用户及时处理由于超时引起的问题
                #region 判断Licence销毁
                bool licenseTimeOut = false;
                // The state code is checked before the protocol number. For example, a reply with
                // StateCode 601 and ProtocolNumber 20001 raises the license message and never
                // reaches the login response handler.
                switch (bit.StateCode)
                {
                    // Reports the time-out text through the license callback and marks the message
                    // to be dropped.
                    case 601:
                        AthenaIIService_LicenseEvent("License time out");
                        licenseTimeOut = true;
                        break;
                    // Same handling as 601, with the destroyed-license text.
                    case 602:
                        AthenaIIService_LicenseEvent("License destroyed");
                        licenseTimeOut = true;
                        break;
                    // Any other state code, success or error, falls through so the protocol
                    // handler can read it.
                    default:
                        break;
                }
                // Returning here skips every response handler for this message, so a caller
                // waiting on that response gets only the license notification.
                if (licenseTimeOut)
                    return;
                #endregion

                // Protocol numbers that match no case fall out of the switch with no action and no
                // log entry.
                switch (ProtocolNumber)
                {
                    // Routes to the login response handler, the usual first reply after a session
                    // starts.
                    case 20001:
                        AthenaIIService_LoginResponse(args);
                        break;
                    case 20051:
                        AthenaIIService_UpdateLicenseResponse(args);
                        break;
                    case 20053:
                        AthenaIIService_GetDeviceIDResponse(args);
                        break;
                    case 20057:
                        AthenaIIService_GetDeviceLicenseResponse(args);
                        break;
                    case 20055:
                        AthenaIIService_GetWorkTimeResponse(args);
                        break;
                    // Heartbeat replies sent by RunHeartBeat come back through this case.
                    case 20005:
                        AthenaIIService_HeartBeatResponse(args);
                        break;
                    case 20009:
                        AthenaIIService_ModifyPasswordResponse(args);
                        break;
                    case 20025:
                        AthenaIIService_GetUserListResponse(args);
                        break;
                    case 20027:
                        AthenaIIService_AddUserResponse(args);
                        break;
                    case 20007:
                        AthenaIIService_QueryAthenaIIDeviceInfoResponse(args);
                        break;
                    case 20323:
                        AthenaIIService_QuerySignalListResponse(args);
                        break;
                    // Numbers in the 206xx range go to the Notify handlers, so server-pushed
                    // updates use this same dispatch as replies to requests.
                    case 20604:
                        AthenaIIService_NotifySignalInfoStateResponse(args);
                        break;
                    case 20107:
                        AthenaIIService_QuertyScreenInfoResponse(args);
                        break;
                    case 20119:
                        AthenaIIService_QuertyScreensEnabledResponse(args);
                        break;
                    case 20101:
                        AthenaIIService_QuertyScreenDetailInfoResponse(args);
                        break;
                    case 20201:
                        AthenaIIService_QuertyScreenWindowsResponse(args);
                        break;
                    case 20603:
                        AthenaIIService_NotifyScreenWindowsResponse(args);
                        break;
                    case 20129:
                        AthenaIIService_QuertyScreenLogicalNameResponse(args);
                        break;

                    // Window open, close and modify replies start here; each has its own handler
                    // keyed by its own protocol number.
                    case 20205:
                        AthenaIIService_OpenScreenWindowResponse(args);
                        break;
                    case 20207:
                        AthenaIIService_CloseScreenWindowResponse(args);
                        break;
                    case 20203:
                        AthenaIIService_CloseAllScreenWindowsResponse(args);
                        break;
                    case 20211:
                        AthenaIIService_ModifyWinParamResponse(args);
                        break;
                    case 20209:
                        AthenaIIService_ModifyWinZIndexResponse(args);
                        break;
                    case 20215:
                        AthenaIIService_ModifyWinSignalResponse(args);
                        break;
                    case 20103:
                        AthenaIIService_SetScreenInfoResponse(args);
                        break;
                    case 20123:
                        AthenaIIService_QueryLogicalPhysicalMappingResponse(args);
                        break;
                    case 20121:
                        AthenaIIService_SetLogicalPhysicalMappingResponse(args);
                        break;
                    case 20127:
                        AthenaIIService_SetScreenLogicalNameResponse(args);
                        break;
                    case 20606:
                        AthenaIIService_NotifyLogicalNameResponse(args);
                        break;
                    case 20111:
                        AthenaIIService_QueryScreenDisplayInfoResponse(args);
                        break;
                    case 20241:
                        AthenaIIService_AddScreenOSDTextImageResponse(args);
                        break;
                    case 20243:
                        AthenaIIService_EditOSDImageResponse(args);
                        break;
                    case 20239:
                        AthenaIIService_QueryOSDParamInfoResponse(args);
                        break;
                    case 20237:
                        AthenaIIService_SetOSDParamInfoResponse(args);
                        break;
                    case 20245:
                        AthenaIIService_DeleteOSDTextInfoResponse(args);
                        break;
                    case 20249:
                        AthenaIIService_QueryOSDColorInfoResponse(args);
                        break;
                    case 20247:
                        AthenaIIService_SetOSDColorInfoResponse(args);
                        break;
                    case 20227:
                        AthenaIIService_QueryBasemapListInfoResponse(args);
                        break;
                    case 20235:
                        AthenaIIService_QueryScreenBasemapInfoResponse(args);
                        break;
                    case 20257:
                        AthenaIIService_QueryBasemapSourceInfoResponse(args);
                        break;
                    case 20253:
                        AthenaIIService_UploadBasemapSourceInfoResponse(args);
                        break;
                    case 20225:
                        AthenaIIService_SetBasemapSourceNameOrDeleteInfoResponse(args);
                        break;
                    case 20233:
                        AthenaIIService_SetupScreenBasemapInfoResponse(args);
                        break;
                    case 20407:
                        AthenaIIService_QuerySceneListInfoResponse(args);
                        break;
                    case 20401:
                        AthenaIIService_SaveSceneInfoResponse(args);
                        break;
                    case 20403:
                        AthenaIIService_ApplySceneInfoResponse(args);
                        break;
                    case 20405:
                        AthenaIIService_EditSceneInfoResponse(args);
                        break;
                    case 20409:
                        AthenaIIService_QuerySceneDetailInfoResponse(args);
                        break;
                    case 20423:
                        AthenaIIService_QueryCruiseListInfoResponse(args);
                        break;
                    case 20419:
                        AthenaIIService_SaveCruiseInfoResponse(args);
                        break;
                    case 20427:
                        AthenaIIService_ApplyCruiseInfoResponse(args);
                        break;
                    case 20429:
                        AthenaIIService_StopCruiseInfoResponse(args);
                        break;
                    case 20433:
                        AthenaIIService_DeleteCruiseInfoResponse(args);
                        break;
                    case 20431:
                        AthenaIIService_EditCruiseInfoResponse(args);
                        break;
                    case 20421:
                        AthenaIIService_QueryCruiseDetailInfoResponse(args);
                        break;
                    case 20501:
                        AthenaIIService_QueryEchoResponse(args);
                        break;
                    case 20503:
                        AthenaIIService_SetEchoResponse(args);
                        break;
                    case 20013:
                        AthenaIIService_QueryDeviceControlIPInfoResponse(args);
                        break;
                    case 20015:
                        AthenaIIService_SetDeviceControlIPInfoResponse(args);
                        break;
                    case 20321:
                        AthenaIIService_SetSignalInfoListResponse(args);
                        break;
                    case 20607:
                        AthenaIIService_NotifySignalInfoResponse(args);
                        break;
                    case 20600:
                        AthenaIIService_NotifyUserLoginResponse(args);
                        break;
                    // Replies to the set and get screen pre-operate requests; their handlers lead
                    // to the screen pre-operate callbacks above.
                    case 20259:
                        AthenaIIService_SetPreOperateResponse(args);
                        break;
                    case 20261:
                        AthenaIIService_GetPreOperateResponse(args);
                        break;              
                    // OSD巡航
                    case 20441:
                        AthenaIIService_QueryOSDCruiseResponse(args);
                        break;
                    case 20435:
                        AthenaIIService_AddOSDCruiseResponse(args);
                        break;
                    case 20437:
                        AthenaIIService_DeleteOSDCruiseResponse(args);
                        break;
                    case 20439:
                        AthenaIIService_EditOSDCruiseResponse(args);
                        break;
                    case 20443:
                        AthenaIIService_ApplyOSDCruiseResponse(args);
                        break;
                    case 20609:
                        AthenaIIService_NotifyCameraInfoResponse(args);
                        break;
                    // Input card query and set replies follow, each protocol number mapped to its
                    // own handler.
                    case 20301:
                        AthenaIIService_QueryInputCardInfoResponse(args);
                        break;
                    case 20303:
                        AthenaIIService_QueryVGAInputCardInfoResponse(args);
                        break;
                    case 20305:
                        AthenaIIService_SetVGAInputCardInfoResponse(args);
                        break;
                    case 20375:
                        AthenaIIService_SetVGAInputCardResetInfoResponse(args);
                        break;
                    case 20377:
                        AthenaIIService_SetVGAInputCardAutoInfoResponse(args);
                        break;
                    case 20331:
                        AthenaIIService_QueryInputCardMouseKeyboardInfoResponse(args);
                        break;
                    case 20329:
                        AthenaIIService_SetInputCardMouseKeyboardInfoResponse(args);
                        break;
                    case 20381:
                        AthenaIIService_QueryInputCardCascadeInfoResponse(args);
                        break;
                    case 20379:
                        AthenaIIService_SetInputCardCascadeInfoResponse(args);
                        break;
                    case 20383:
                        AthenaIIService_QueryInputCardSignalListResponse(args);
                        break;
                    case 20393:
                        AthenaIIService_QuertyInputCardWindowsResponse(args);
                        break;
                    case 20385:
                        AthenaIIService_OpenInputCardScreenWindowResponse(args);
                        break;
                    case 20387:
                        AthenaIIService_CloseInputCardScreenWindowResponse(args);
                        break;
                    case 20389:
                        AthenaIIService_ModifyInputCardWinParamResponse(args);
                        break;
                    case 20391:
                        AthenaIIService_ModifyInputCardWinZIndexResponse(args);
                        break;
                    case 20333:
                        AthenaIIService_ModifyInputCardEDIDBytesResponse(args);
                        break;
                    case 20335:
                        AthenaIIService_ModifyInputCardOSDBytesResponse(args);
                        break;
                    case 20337:
                        AthenaIIService_QueryInputCardOSDBytesResponse(args);
                        break;
                    // Network card IP, mode and URL query and set replies.
                    case 20037:
                        AthenaIIService_QueryNetCardIPResponse(args);
                        break;
                    case 20035:
                        AthenaIIService_SetNetCardIPResponse(args);
                        break;
                    case 20345:
                        AthenaIIService_QueryNetCardModeResponse(args);
                        break;
                    case 20351:
                        AthenaIIService_QueryNetCardURLResponse(args);
                        break;
                    case 20349:
                        AthenaIIService_SetNetCardModeResponse(args);
                        break;
                    case 20353:
                        AthenaIIService_SetNetCardURLResponse(args);
                        break;
                    case 20707:
                        AthenaIIService_UpgradeIOBoardResponse(args);
                        break;
                    case 20219:
                        AthenaIIService_SetOutputTestInfoResponse(args);
                        break;
                    case 20505:
                        AthenaIIService_SetUploadCentralFileInfoResponse(args);
                        break;
                    case 20507:
                        AthenaIIService_SetDownloadCentralFileInfoResponse (args);
                        break;
                    case 20509:
                        AthenaIIService_SetCentralCommandInfoResponse(args);
                        break;
                    case 20341:
                        AthenaIIService_GetAudioVolumeResponse(args);
                        break;
                    case 20395:
                        AthenaIIService_GetBrightInfoResponse(args);
                        break;
                    case 20397:
                        AthenaIIService_SetBrightInfoResponse(args);
                        break;
                    case 20327:
                        AthenaIIService_GetSignalClipInfoResponse(args);
                        break;
                    case 20325:
                        AthenaIIService_SetSignalClipInfoResponse(args);
                        break;
                    case 20803:
                        AthenaIIService_QueryCameraListResponse(args);
                        break;
                    case 20801:
                        AthenaIIService_AddCameraNodeResponse(args);
                        break;
                    case 20805:
                        AthenaIIService_EditCameraNodeResponse(args);
                        break;
                    case 20807:
                        AthenaIIService_DeleteCameraNodeResponse(args);
                        break;
                    case 20815:
                        AthenaIIService_ClearCameraNodeResponse(args);
                        break;
                    // Two protocol numbers share one case, so both replies are handled by the same
                    // import handler, which must tell them apart from the message itself if
                    // needed.
                    case 20811:
                    case 20813:
                        AthenaIIService_ImportCameraListResponse(args);
                        break;
                    // Handled by a NOTIFY handler for the logical-physical mapping, separate from
                    // the query and set handlers reached through 20123 and 20121.
                    case 60332:
                        AthenaIIService_NOTIFY_LogicalPhysicalMappingResponse(args);
                        break;
                    // 移动矩阵服务器
                    case 60301:
                        AthenaIIService_QueryApolloSignalListResponse(args);
                        break;
                    case 60311:
                        AthenaIIService_SetLogicalInputMappingResponse(args);
                        break;
                    case 60103:
                        AthenaIIService_SetApolloOutputInfoResponse(args);
                        break;
                    case 60309:
                        AthenaIIService_QueryOutput2LogicalInputMapResponse(args);
                        break;
                    case 60101:
                        AthenaIIService_QueryApolloScreenDisplayInfoResponse(args);
                        break;
                    case 60317:
                        AthenaIIService_QueryApolloSceneListInfoResponse(args);
                        break;
                    case 60313:
                        AthenaIIService_SaveApolloceneInfoResponse(args);
                        break;
                    case 60319:
                        AthenaIIService_EditApolloSceneInfoResponse(args);
                        break;
                    case 60315:
                        AthenaIIService_ApplyApolloSceneInfoResponse(args);
                        break;
                    case 60325:
                        // This case calls a handler whose name carries the ApolloService_ prefix
                        // instead of AthenaIIService_; it is still dispatched from this switch.
                        ApolloService_QueryApolloSceneDetailInfoResponse(args);
                        break;
                    case 60326:
                        AthenaIIService_NOTIFY_MatrixInputCardSTATEResponse(args);
                        break;
                    case 60329:
                        AthenaIIService_ApolloResetSignalListResponse(args);
                        break;
                    case 60334:
                        AthenaIIService_ApolloSceneNotifyResponse(args);
                        break;
                    case 60336:
                        AthenaIIService_ApolloSignalInfoNotifyResponse(args);
                        break;
                    case 60303:
                        AthenaIIService_AddLogicalInputSignalResponse(args);
                        break;
                    case 60305:
                        AthenaIIService_EditLogicalInputSignalResponse(args);
                        break;
                    case 60307:
                        AthenaIIService_DeleteLogicalInputSignalResponse(args);
                        break;
                    // A 200xx number placed among the Apollo cases; position in the switch does
                    // not affect matching.
                    case 20065:
                        AthenaIIService_QuerySignalPreviewInfoResponse(args);
                        break;
                    case 60341:
                        AthenaIIService_ApolloSetChannelNameResponse(args);
                        break;
                    case 60338:
                        AthenaIIService_ApolloNotifyChannelNameResponse(args);
                        break;
                    case 60345:
                        AthenaIIService_GetApolloLPMappingResponse(args);
                        break;
                    case 60347:
                        AthenaIIService_SetApolloLPMappingResponse(args);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the message and exception are logged; no completion event is raised here,
                // so subscribers waiting on the failed reply are not notified by this path.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// BITNetworkSystem 接收返回通信异常事件
        /// </summary>
        /// <param name="message"></param>
        private static void BITNetworkSystem_BITNetworkLostEvent(string message)
        {
            // Set before the login check, so later Request calls return without sending,
            // heartbeats included, even when the session was not logged in.
            IsLogout = true;
            // The lost-connection event is raised only for a session that was logged in, and
            // IsLogined is cleared first, so a second lost event in a row does not raise it again.
            if (AthenaIIData.IsLogined)
            {
                AthenaIIData.IsLogined = false;
                // Subscribers get the text passed in from the network layer as the reason.
                OnLostConnectionCompleteEvent(message);
            }
        }

        /// <summary>
        /// BIT license returned
        /// </summary>
        /// <param name="message"></param>
        private static void AthenaIIService_LicenseEvent(string message)
        {
            // When ei is null the message is dropped with nothing logged.
            if (ei != null)
            {
                ei(message);
            }
        }
        #endregion

        #region 单元内部私有方法
        /// <summary>
        /// 请求操作
        /// </summary>
        /// <param name="args"></param>
        private static void Request(RequestArgs args)
        {
            // Guards the thread creation and start; failures while sending are caught inside the
            // action instead.
            try
            {
                // Every call builds its own action and thread, so two requests issued back to back
                // may be sent in either order.
                Action action = new Action(() =>
                {
                    // Captured when the thread starts, not when Request is called, so a login that
                    // begins between the call and the thread start is treated as current.
                    int currID = CurrentLoginID;
                    try
                    {
                        // After a lost connection the request is dropped here without an error and
                        // without a login callback.
                        if (IsLogout)
                            return;
                        // Connects only when the link is down, using the stored host and port, so
                        // the first request after a drop reopens the connection before sending.
                        if (!BITNetworkSystem.IsConnected)
                        {
                            // TCP连接操作，异步方式
                            BITNetworkSystem.Connect(AthenaIIData.Host, AthenaIIData.Port, BitContentType.XMLType);
                        }
                        // Sends on this background thread, so a slow send does not block the
                        // caller of Request.
                        BITNetworkSystem.SendMessage(args);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.Message, ex);
                        // A send failure is reported as a failed login only while not logged in
                        // and only if the login ID is unchanged since this thread started, so a
                        // failure from an older attempt is not reported against a newer login.
                        if (!AthenaIIData.IsLogined && CurrentLoginID == currID)
                        {
                            // Passes a null sender and a LoginEventArgs built from the two false
                            // flags and the exception text.
                            onLoginComplete(null, new LoginEventArgs(false, false, ex.Message));
                        }
                    }
                });

                // A new thread per request, rather than a pooled one.
                Thread thread = new Thread(action.Invoke);
                // Background threads do not keep the process alive, so a send still pending at
                // shutdown is abandoned.
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // The exception is stored on the request arguments so the caller can inspect it
                // after Request returns; no callback is raised for this failure.
                args.Exception = ex;
            }
        }

        /// <summary>
        /// 启动心跳时钟
        /// </summary>
        private static void StartTimer(int dueTime)
        {
            try
            {
                // The Timer starts unscheduled until Change is called. Keeping it in the static
                // field keeps it reachable, because an unreferenced System.Threading.Timer can be
                // collected and stop firing.
                timer = new Timer(new TimerCallback(RunHeartBeat));
                // timer.Change表示延迟端开始执行RunHeartBeat方法，然后每隔HeartBeatTimeSpan毫秒执行一次
                timer.Change(dueTime, HeartBeatTimeSpan);
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so heartbeats may not run and nothing else is
                // notified.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 心跳方法执行
        /// </summary>
        private static void RunHeartBeat(object sender)
        {
            // The request is built inside the lock and sent outside it, so the lock is not held
            // during thread creation.
            BIT bit;
            lock (SequenceLocker)
            {
                // Increment and build happen under SequenceLocker, so the heartbeat carries the
                // value just produced even when another thread also advances Sequence. For
                // example, Sequence 41 becomes 42 and the heartbeat is built with 42.
                Sequence++;
                bit = BITBuildRequest.GetHeartBeatRequest(Sequence, AthenaIIData.TokenID);
            }
            // Goes through the same Request path as other commands, so a heartbeat is skipped once
            // IsLogout is set and can reopen the connection when it is down.
            Request(new RequestArgs(bit, null));
            // The log reads bit.Sequence rather than Sequence, because Sequence may already have
            // been advanced by another thread after the lock was released.
            logger.Info(string.Format("Heart beat request, seq:{0}", bit.Sequence));
        }
        #endregion
    }
}
