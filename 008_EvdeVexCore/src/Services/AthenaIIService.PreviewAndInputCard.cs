/*
 * Builds and sends AthenaII requests for preview, input cards, network cards and signal lists, and
 * handles the replies that concern preview. Every request method follows the same steps. It
 * increments the shared Sequence under SequenceLocker and builds a BIT through BITBuildRequest
 * with that number and a token from AthenaIIData. It then wraps the BIT with a SendParamInfo that
 * holds the call's key arguments and hands both to Request or RequestPreview. Each reply handler
 * gets a RequestArgs that carries the reply BIT and that same SendParamInfo, so it can act on what
 * was asked. Handlers update AthenaIIData, set the IsPreview or IsPreviewLogined flags, or raise
 * OnDrawPreviewImageStartEvent, and they log exceptions instead of passing them on.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// Qup AthenaII 服务
    /// </summary>
    public static partial class AthenaIIService
    {
        #region 预览相关

        /// <summary>
        /// 预览相关请求  cmd命令： start开始预览/stop停止预览
        /// </summary>
        public static void SetAthenaIIChannelPreview(List<int> channelIDList, string cmd, bool isBig, int timespan)
        {
            BIT request = null;
            // The increment and the build share one lock so each request carries the number it
            // incremented to. Without the lock, two threads could both increment and then both
            // build with the same later value.
            lock (SequenceLocker)
            {
                Sequence++;
                // Uses PreviewTokenID, not TokenID, and is sent through RequestPreview, so this
                // request goes down the preview path rather than through Request like the input
                // and network card requests below.
                request = BITBuildRequest.GetAthenaIIPreviewSetRequest(Sequence, AthenaIIData.PreviewTokenID, cmd, channelIDList, isBig, timespan);
            }

            SendParamInfo send = new SendParamInfo();
            // The command is stored so the set-preview reply handlers can switch on "start" or
            // "stop" and set IsPreview to match.
            send.ParamString = cmd;
            RequestPreview(new RequestArgs(request, send));
            logger.Info("Set preview image information request.");
        }

        /// <summary>
        /// Overload with only the command. It calls the builder without a channel list, size flag
        /// or timespan, and otherwise follows the same sequence, param and send steps as the
        /// overload above.
        /// </summary>
        public static void SetAthenaIIChannelPreview(string cmd)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                request = BITBuildRequest.GetAthenaIIPreviewSetRequest(Sequence, AthenaIIData.PreviewTokenID, cmd);
            }

            SendParamInfo send = new SendParamInfo();
            send.ParamString = cmd;
            RequestPreview(new RequestArgs(request, send));
            logger.Info("Set preview image information request.");
        }

        //预览登录回调
        private static void AthenaIIService_PreviewLoginResponse(RequestArgs args)
        {
            try
            {

                // A null args or a reply with no BIT is dropped without logging.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Preview login response, state:{0}", args.bit.StateCode));

                    // On success the reply goes to the data layer first, then IsPreviewLogined is
                    // set, and only then does RunPreview start. Preview work therefore begins with
                    // the login state already recorded.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        AthenaIIData.DataLayer_PreviewLoginResponse(args.bit);
                        IsPreviewLogined = true;
                        RunPreview();
                    }
                    else if (args.bit.StateCode == 401)
                    {
                        // The checks below read Username, Realm, Nonce and Uri from AthenaIIData
                        // after this call, so they see whatever this reply stored there.
                        AthenaIIData.DataLayer_LoginResponse(args.bit, args.arg);

                        int retryCount = 0;
                        // Only an int in args.arg counts toward the retry count. A null or any
                        // other type leaves it at 0.
                        if (args.arg != null && args.arg is int)
                        {
                            retryCount = (int)args.arg + 1;
                        }

                        // Worked trace: with arg null the count is 0 and a login is sent, with arg
                        // 0 it becomes 1 and is sent again, and with arg 1 it becomes 2 and the
                        // handler gives up.
                        if (retryCount > 1)
                        {
                            throw new Exception("login failed, user unauthorized");
                        }

                        // Username, Realm, Nonce and Uri must all be non-empty before a hash is
                        // built. Password is not checked, so an empty password still produces a
                        // hash.
                        if (!string.IsNullOrEmpty(AthenaIIData.Username) &&
                            !string.IsNullOrEmpty(AthenaIIData.Realm) &&
                            !string.IsNullOrEmpty(AthenaIIData.Nonce) &&
                            !string.IsNullOrEmpty(AthenaIIData.Uri))
                        {
                            // First hash: MD5 of "username:realm:password".
                            string pswHash = EncryptedHelper.GetMD5(string.Format("{0}:{1}:{2}", AthenaIIData.Username, AthenaIIData.Realm, AthenaIIData.Password));
                            // Second hash: MD5 of the fixed word "Login", a colon, and the Uri.
                            string logHash = EncryptedHelper.GetMD5(string.Format("{0}:{1}", "Login", AthenaIIData.Uri));

                            // Final answer: MD5 of "firstHash:nonce:secondHash", which is sent
                            // with the current count so the next reply can carry it back.
                            string pswHash2 = EncryptedHelper.GetMD5(string.Format("{0}:{1}:{2}", pswHash, AthenaIIData.Nonce, logHash));
                            PreviewLogin(pswHash2, retryCount);
                        }
                        else
                        {
                            throw new Exception("login failed, user unauthorized");
                        }
                    }
                    else
                    {
                        throw new Exception("login failed, unknown error");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every throw above ends here. The failure is only logged and IsPreviewLogined
                // stays as it was, so the caller sees no exception.
                logger.Error(ex.Message, ex);
            }
        }

        //预览心跳包回调
        private static void AthenaIIService_PreviewHeartBeatResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Preview heart beat response, state:{0}", args.bit.StateCode));
                    // A non-OK heartbeat is only logged as a warning, together with the text
                    // AthenaIIErrorDefineKeys gives for the code. Nothing here reconnects or
                    // changes state.
                    if (args.bit.StateCode != BITStateCode.Command_OK)
                    {
                        string log = (string.Format("Preview heartbeat!\r\n{0} {1}", args.bit.StateCode, AthenaIIErrorDefineKeys.GetErrorMessage(args.bit.StateCode)));
                        logger.Warn(log);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers in this file, exceptions here are logged as warnings,
                // not errors.
                logger.Warn(ex.Message, ex);
            }
        }

        //预览响应
        private static void AthenaIIService_QueryAthenaIIChannelPreviewImageInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Preview image information response, state:{0}", args.bit.StateCode));
                    // Both conditions must hold. An OK reply that is 4 bytes long or shorter is
                    // logged but neither parsed nor signalled.
                    if (args.bit.StateCode == BITStateCode.Command_OK && args.bit.Length > 4)
                    {
                        AthenaIIData.DataLayer_QueryAthenaIIChannelPreviewImageInfoResponse(args.bit);
                        // Raised only after the data layer has taken the reply, so listeners read
                        // the updated image info.
                        OnDrawPreviewImageStartEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same flow as the channel image-info handler, but the reply goes to the data layer's
        /// all-preview method.
        /// </summary>
        private static void AthenaIIService_QueryAthenaIIAllPreviewImageInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Preview image information response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK && args.bit.Length > 4)
                    {
                        AthenaIIData.DataLayer_QueryAthenaIIAllPreviewImageInfoResponse(args.bit);
                        OnDrawPreviewImageStartEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region App9卡预览相关回调

        /// <summary>
        /// Handles the reply to SetAthenaIIChannelPreview. A non-OK state, a missing SendParamInfo,
        /// or a command other than "start" or "stop" leaves IsPreview unchanged.
        /// </summary>
        private static void AthenaIIService_SetAthenaIIChannelPreviewResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set preview image information response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The SendParamInfo sent with the request comes back as args.arg, and its
                        // ParamString still holds the command that was sent.
                        SendParamInfo send = args.arg as SendParamInfo;
                        if (send != null)
                        {                             
                            switch (send.ParamString)
                            {
                                case "start":
                                    //开始预览
                                    IsPreview = true;
                                    break;
                                // On "stop" the flag is cleared before PreviewDisConnection runs,
                                // so IsPreview is already false while the disconnect happens.
                                case "stop":
                                    //停止预览
                                    IsPreview = false;
                                    PreviewDisConnection();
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
        /// Handles the all-preview variant with the same rules: only an OK reply carrying a "start"
        /// or "stop" SendParamInfo changes IsPreview, and "stop" also disconnects the preview.
        /// </summary>
        private static void AthenaIIService_SetAthenaIIAllPreviewResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set preview image information response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo send = args.arg as SendParamInfo;
                        if (send != null)
                        {
                            switch (send.ParamString)
                            {
                                case "start":
                                    //开始预览
                                    IsPreview = true;
                                    break;
                                case "stop":
                                    //停止预览
                                    IsPreview = false;
                                    PreviewDisConnection();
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
        #endregion

        //通知预览响应
        private static void AthenaIIService_NotifyAthenaIIChannelPreviewImageResponse(RequestArgs args)
        {
            try
            {
                // Pushed notifications are not checked for a state code, only for a length over 4
                // bytes. They reuse the channel image-info data-layer method, then raise the same
                // draw event as a query reply.
                if (args != null && args.bit != null && args.bit.Length > 4)
                {
                    AthenaIIData.DataLayer_QueryAthenaIIChannelPreviewImageInfoResponse(args.bit);
                    OnDrawPreviewImageStartEvent();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #region 输入卡相关请求

        /// <summary>
        /// 查询输入卡窗口信息
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="screenID">屏号，-1为整屏</param>
        public static void QueryInputCardInfo(int slotID, int screenID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // OSD data is asked for (flag 1) only when the application type is App9 or App12.
                // Every other type sends 0.
                int queryOSD = 0;
                ///如果是App9卡，可以额外查询输入卡OSD信息

                if (CurrentApplicationType == ApplicationType.App9 ||
                    CurrentApplicationType == ApplicationType.App12)
                {
                    queryOSD = 1;
                }
                // The request always asks for "all" inputs with no ID list, whatever slotID and
                // screenID are given. Those two values travel only in the SendParamInfo, for the
                // reply handler to use.
                request = BITBuildRequest.GetInputCardInfoRequest(Sequence, AthenaIIData.TokenID, "all", null, queryOSD);
            }
            SendParamInfo send = new SendParamInfo();
            send.SlotID = slotID;
            // screenID is -1 when the whole screen is meant, as the doc comment states.
            send.ScreenID = screenID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, send));
            logger.Info("Query input card informations request.");
        }

        /// <summary>
        /// 获取输入卡级联信息（高清仅HDMI1.2支持） slotID槽位号
        /// </summary>
        /// <param name="slotID"></param>
        public static void GetInputCardCascadeInfo(int slotID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Unlike the info query, the slot number goes into the request itself as well as
                // into the param.
                request = BITBuildRequest.GetGetInputCardCascadeInfoRequest(Sequence, AthenaIIData.TokenID, slotID);
            }
            SendParamInfo param = new SendParamInfo();
            param.SlotID = slotID;
            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Get input card cascade informations request.");
        }

        /// <summary>
        /// 设置输入卡级联信息（高清仅HDMI1.2支持） isSwitch 是否切换（预览时）
        ///  isCascade  输出级联
        /// </summary>
        public static void SetInputCardCascadeInfo(int slot, int port, bool isSwitch, bool isCascade)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // All four arguments go into the request, and the param keeps them too so the
                // reply can be tied back to the same port and switches.
                request = BITBuildRequest.GetSetInputCardCascadeInfoRequest(Sequence, AthenaIIData.TokenID, slot, port, isSwitch, isCascade);
            }
            SendParamInfo param = new SendParamInfo();
            param.SlotID = slot;
            param.ParamInt = port;
            // isSwitch is stored in BoolParam and isCascade in ParamBool1. A handler that reads
            // the wrong field swaps the two meanings.
            param.BoolParam = isSwitch;
            param.ParamBool1 = isCascade;
            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Set input card cascade informations request.");
        }

        /// <summary>
        /// 查询输入卡信号源列表
        /// </summary>
        /// <param name="slotID"></param>
        public static void QueryInputCardSignalList(int slotID)
        {
            BIT request = null;

            lock (SequenceLocker)
            {
                Sequence++;
                // The slot number goes into both the request and the param, which lets the reply
                // handler place the returned signal list under that slot.
                request = BITBuildRequest.GetInputCardSignallistRequest(Sequence, AthenaIIData.TokenID, slotID);
            }

            SendParamInfo param = new SendParamInfo();
            param.SlotID = slotID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query input card signal list request.");
        }

        /// <summary>
        /// 查询输入卡当前屏窗体
        /// </summary>
        /// <param name="slotID"></param>
        public static void QueryInputCardScreenWindows(int slotID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Asks for every window on the given slot. The param records only the slot, so the
                // handler matches the reply by slot alone.
                request = BITBuildRequest.GetInputCardWindowsRequest(Sequence, AthenaIIData.TokenID, slotID);
            }
            SendParamInfo param = new SendParamInfo();
            param.SlotID = slotID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query input card all windows request.");
        }

        /// <summary>
        /// 打开输入卡指定窗体
        /// </summary>
        /// <param name="winInfo"></param>
        /// <param name="slotID"></param>
        public static void OpenInputCardScreenWindow(InputCardWinInfo winInfo, int slotID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // winInfo must not be null. Its AthenaID is read right after this build, and the
                // whole object is kept so the reply handler can use the window that was asked for.
                request = BITBuildRequest.GetAthenaIIInputCardOpenWindowRequest(Sequence, AthenaIIData.TokenID, winInfo, slotID);
            }

            SendParamInfo param = new SendParamInfo();
            param.DeviceID = winInfo.AthenaID;
            param.SlotID = slotID;
            param.InputWinInfo = winInfo;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Open input card window request.");
        }

        /// <summary>
        /// 关闭输入卡指定窗体
        /// </summary>
        /// <param name="winID"></param>
        public static void CloseInputCardScreenWindow(int winID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                request = BITBuildRequest.GetAthenaIIInputCardCloseWindowRequest(Sequence, AthenaIIData.TokenID, winID);
            }
            SendParamInfo param = new SendParamInfo();
            // A fresh InputCardWinInfo carrying only the window ID, so the reply handler has an
            // object to identify the closed window by. Its other fields keep their defaults.
            param.InputWinInfo = new InputCardWinInfo();
            param.InputWinInfo.ID = winID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Close input card window request.");
        }

        /// <summary>
        /// 修改输入卡窗体设置
        /// </summary>
        /// <param name="winInfo"></param>
        public static void ModifyInputCardWinParam(InputCardWinInfo winInfo)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // winInfo must not be null, because its AthenaID and SlotID are read after the
                // build.
                request = BITBuildRequest.GetAthenaIIInputCardModifyWindowParamRequest(Sequence, AthenaIIData.TokenID, winInfo);
            }
            SendParamInfo param = new SendParamInfo();
            param.DeviceID = winInfo.AthenaID;
            param.InputWinInfo = winInfo;
            // Here the slot comes from the window info itself, since this method takes no separate
            // slot argument.
            param.SlotID = winInfo.SlotID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Modify input card's window parameter request.");
        }

        /// <summary>
        /// 修改输入卡窗体ZIndex
        /// </summary>
        /// <param name="winID"></param>
        /// <param name="indexCmd"></param>
        public static void ModifyInputCardWinZIndex(int winID, string indexCmd)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // indexCmd goes to the builder unchanged. Its accepted values are decided there,
                // not here.
                request = BITBuildRequest.GetAthenaIIInputCardModifyWinZIndexRequest(Sequence, AthenaIIData.TokenID, winID, indexCmd);
            }
            SendParamInfo param = new SendParamInfo();
            param.InputWinInfo = new InputCardWinInfo();
            param.InputWinInfo.ID = winID;
            // The z-order command is kept with the window ID so the reply can be matched to the
            // window and the change that was asked for.
            param.ZIndexCmd = indexCmd;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Modify input card's window zindex request.");
        }
        #endregion



        /// <summary>
        /// 修改输入卡指定端口EDID
        /// </summary>
        /// <param name="portID">端口</param>
        /// <param name="cmd"></param>
        /// <param name="base64Edid">EDID数据</param>
        public static void ModifyInputCardEDIDBytes(int portID, string cmd, string base64Edid)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // The EDID text is passed on unchanged as base64, and cmd goes with it to the
                // builder without any check here.
                request = BITBuildRequest.GetAthenaIIInputCardModifyEDIDRequest(Sequence, AthenaIIData.TokenID, portID, cmd, base64Edid);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;
            param.ParamString = cmd;
            // The same base64 string is kept in ObjectParam, so the reply handler has the data
            // that was sent.
            param.ObjectParam = base64Edid;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Modify input card's edid request.");
        }

        /// <summary>
        ///  App9 修改输入卡OSD数据
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="isBackTrans"></param>
        /// <param name="posx"></param>
        /// <param name="posy"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="foreColor"></param>
        /// <param name="backColor"></param>
        /// <param name="base64OSD"></param>
        public static void ModifyInputCardOSDBytes(int portID, int subChannel,bool isEnabled, bool isBackTrans, int posx, int posy,
            int width, int height, int foreColor, int backColor, string base64OSD, string desc)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Every OSD field goes into the request, including sub-channel, enable and
                // transparency flags, position, size, colours, OSD data and description.
                request = BITBuildRequest.GetAthenaIIInputCardModifyOSDRequest(Sequence, AthenaIIData.TokenID, portID, subChannel,isEnabled,
                    isBackTrans, posx, posy, width, height, foreColor, backColor, base64OSD,desc);
            }

            // Only the port and the base64 OSD data are kept for the reply. The position, size,
            // colours and flags are not recorded in the param.
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;
            param.ObjectParam = base64OSD;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Modify input card's OSD request.");
        }

        /// <summary>
        /// App9 查询输入卡指定端口OSD
        /// </summary>
        /// <param name="portID"></param>
        public static void QueryInputCardOSDBytes(int portID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Queries the OSD of one port. The param keeps only the port number so the reply
                // can be matched to it.
                request = BITBuildRequest.GetAthenaIIQueryInputCardOSDRequest(Sequence, AthenaIIData.TokenID, portID);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query input card's OSD request.");
        }

        #region 网口卡相关
        /// <summary>
        /// 查询网口卡网络连接信息
        /// </summary>
        /// <param name="portID"></param>
        public static void QueryNetCardIP(int portID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Queries the network settings of one port. The param keeps only the port number
                // so the reply can be matched to it.
                request = BITBuildRequest.GetAthenaIIQueryNetCardIPRequest(Sequence, AthenaIIData.TokenID, portID);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query ip card's ip address request.");
        }

        /// <summary>
        /// 设置网口卡IP、mask、gate
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="ip"></param>
        /// <param name="mask"></param>
        /// <param name="gate"></param>
        public static void SetNetCardIP(int portID, string ip, string mask, string gate,string mac)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // ip, mask, gate and mac all go into the request, but the param keeps only the
                // port and the IP.
                request = BITBuildRequest.GetAthenaIISetNetCardIPRequest(Sequence, AthenaIIData.TokenID, portID, ip, mask, gate,mac);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;
            param.ParamString = ip;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Set ip card's ip address request.");
        }

        /// <summary>
        /// 获得网口卡URL
        /// </summary>
        /// <param name="portID"></param>
        public static void QueryNetCardURL(int portID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;

                // ptype follows the same rule as the OSD flag: 1 for App9 or App12 and 0
                // otherwise.
                int ptype = 0;
                if (CurrentApplicationType == ApplicationType.App9 || CurrentApplicationType == ApplicationType.App12)
                {
                    ptype = 1;
                }

                request = BITBuildRequest.GetAthenaIIQueryNetCardURLRequest(Sequence, AthenaIIData.TokenID, portID,ptype);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query ip card's url info request.");
        }

        /// <summary>
        /// 查询网口卡工作模式
        /// </summary>
        /// <param name="portID"></param>
        public static void QueryNetCardMode(int portID)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Queries the working mode of one port, with the port number kept in the param for
                // the reply.
                request = BITBuildRequest.GetAthenaIIQueryNetCardModeRequest(Sequence, AthenaIIData.TokenID, portID);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query ip card's mode info request.");
        }

        /// <summary>
        /// 设置网口卡模式
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="mode"></param>
        public static void SetNetCardMode(int portID, int mode)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                request = BITBuildRequest.GetAthenaIISetNetCardModeRequest(Sequence, AthenaIIData.TokenID, portID, mode);
            }
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;
            // The mode is kept in ParamInt2, next to the port in ParamInt, so the reply handler
            // can tell what was set.
            param.ParamInt2 = mode;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Set ip card's mode request.");
        }

        /// <summary>
        /// 设置网口卡组播URL
        /// </summary>
        public static void SetNetCardURL(int portID, string url1, string url2, string url3, string url4, string url5, string url6, string url7, string url8, string url9, int ptype)
        {
            
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // All nine URLs and ptype come from the caller and go to the builder unchanged.
                // Unlike the URL query, ptype is not derived from the application type here.
                request = BITBuildRequest.GetAthenaIISetNetCardURLRequest(Sequence, AthenaIIData.TokenID, portID, url1, url2, url3, url4, url5, url6, url7, url8, url9, ptype);
            }
            // Only the port is kept for the reply, not the URLs that were sent.
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Set ip card's urls request.");
        }

        /// <summary>
        /// 设置网口卡URL
        /// </summary>
        /// <param name="portID">端口号</param>
        /// <param name="chnID">通道ID</param>
        /// <param name="url">网口卡URL</param>
        public static void SetNetCardURL(int portID, int chnID, string url)
        {

            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Single-channel overload: sets one URL for the channel chnID instead of the
                // nine-URL set, and keeps only the port in the param.
                request = BITBuildRequest.GetAthenaIISetNetCardURLRequest(Sequence, AthenaIIData.TokenID, portID, chnID, url);
            }
            SendParamInfo param = new SendParamInfo();
            param.ParamInt = portID;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Set ip card's url request.");
        }
        #endregion

        #region 信号源列表相关

        /// <summary>
        /// 设置输入卡信号源列表
        /// </summary>
        /// <param name="signalInfoList"></param>
        public static void SetSignalListInfo(List<SignalInfo> signalInfoList)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                request = BITBuildRequest.SetAthenaIISignalListRequest(Sequence, AthenaIIData.TokenID,
                    signalInfoList);
            }

            // No SendParamInfo is attached, so the reply handler gets a null args.arg for this
            // request.
            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, null));
            logger.Info("Set signal list info request.");
        }

        /// <summary>
        /// 查询输入卡信号源列表的详细信息
        /// </summary>
        /// <param name="idList"></param>
        public static void QuerySignalDetailInfo(List<int> idList)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Same App9 or App12 rule for the OSD flag as QueryInputCardInfo.
                int queryOSD = 0;
                ///如果是App9卡，可以额外查询输入卡OSD信息
                if (CurrentApplicationType == ApplicationType.App9 ||
                    CurrentApplicationType == ApplicationType.App12)
                {
                    queryOSD = 1;
                }
                // Asks for "list" with the given IDs, instead of the "all" and null list used by
                // QueryInputCardInfo.
                request = BITBuildRequest.GetInputCardInfoRequest(Sequence, AthenaIIData.TokenID, "list", idList, queryOSD);
            }

            SendParamInfo param = new SendParamInfo();
            param.ObjectParam = idList;
            // ScreenID is set to -1 and the ID list is kept in ObjectParam, so the reply handler
            // knows which IDs were asked for.
            param.ScreenID = -1;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query signal detail informations request.");
        }

        /// <summary>
        /// 查询VGA信号源当前所有窗体
        /// </summary>
        /// <param name="port"></param>
        public static void QueryVGASignalDetailInfo(int port)
        {
            BIT request = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // Same App9 or App12 rule for the OSD flag as the other input queries.
                int queryOSD =0;

                if (CurrentApplicationType == ApplicationType.App9 ||
                    CurrentApplicationType == ApplicationType.App12)
                {
                    queryOSD = 1;
                }

                // VGA sources use their own builder, keyed by port rather than by a slot or an ID
                // list.
                request = BITBuildRequest.GetVGAInputCardInfoRequest(Sequence, AthenaIIData.TokenID, port, queryOSD);
            }

            SendParamInfo param = new SendParamInfo();
            param.ParamInt = port;
            // As in the signal detail query, ScreenID is -1. The port goes in ParamInt so the
            // reply can be matched to it.
            param.ScreenID = -1;

            Request(new EvdeVex.Connection.Utilitys.RequestArgs(request, param));
            logger.Info("Query vga signal detail informations request.");
        }
        #endregion
    }
}
