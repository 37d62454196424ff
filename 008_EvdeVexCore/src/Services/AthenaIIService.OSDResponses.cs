/*
 * Turns device responses to OSD, OSD colour, device IP, pre-operation and OSD cruise requests into
 * completion events, and declares five custom events whose subscribers live in private delegate
 * fields. Every handler takes a RequestArgs and does nothing when it or its bit is null. Otherwise
 * it logs the state code; on Command_OK it usually passes the bit to an AthenaIIData parser before
 * raising a completion event with true, and on any other state it raises the event with false and
 * a localized message. The SendParamInfo in args.arg carries the request's screen id, int and
 * object parameters back into the response. Each handler catches and logs its own exceptions, so
 * none reach the code that calls it.
 */
using System;
using System.Windows;
using EvdeVex.Common;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// 雅典娜2代服务
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Backing delegate for OnQueryScreenDetailInfoComplete; it stays null until the first
        /// handler is added, so code that raises it has to check for null first.
        /// </summary>
        private static QueryComplete onQueryScreenDetailInfoComplete;
        /// <summary>
        /// Backing delegate for OnQueryScreenWindowsComplete; it is null while no handler is
        /// subscribed.
        /// </summary>
        private static QueryComplete onQueryScreenWindowsComplete;
        /// <summary>
        /// Backing delegate for OnQueryScreenNamesComplete; it is null while no handler is
        /// subscribed.
        /// </summary>
        private static QueryComplete onQueryScreenNamesComplete;
        /// <summary>
        /// Backing delegate for OnSetScreenNamesComplete, of the SetComplete type rather than
        /// QueryComplete.
        /// </summary>
        private static SetComplete onSetScreenNamesComplete;
        /// <summary>
        /// Backing delegate for OnQueryScreenPreOperateComplete; it is null while no handler is
        /// subscribed.
        /// </summary>
        private static QueryComplete onQueryScreenPreOperateComplete;
        #region 自定义事件
        /// <summary>
        /// 查询屏幕信息附加信息(包括屏幕分辨率、时标等)
        /// </summary>
        public static event QueryComplete OnQueryScreenDetailInfoComplete
        {
            // += on a delegate field creates a new combined delegate; adding the same handler
            // twice means it runs twice per raise.
            add { onQueryScreenDetailInfoComplete += value; }
            // -= removes the last matching occurrence of the handler, and removing a handler that
            // was never added leaves the chain as it was.
            remove { onQueryScreenDetailInfoComplete -= value; }
        }
        /// <summary>
        /// 查询屏幕窗口信息
        /// </summary>
        public static event QueryComplete OnQueryScreenWindowsComplete
        {
            // Combines the handler into the private chain, so subscribers see a normal event while
            // the class keeps direct access to the field.
            add { onQueryScreenWindowsComplete += value; }
            remove { onQueryScreenWindowsComplete -= value; }
        }
        /// <summary>
        /// 查询屏幕名称信息
        /// </summary>
        public static event QueryComplete OnQueryScreenNamesComplete
        {
            // Combines the handler into the private chain for screen-name query results.
            add { onQueryScreenNamesComplete += value; }
            remove { onQueryScreenNamesComplete -= value; }
        }
        /// <summary>
        /// 更新屏幕名称信息
        /// </summary>
        public static event SetComplete OnSetScreenNamesComplete
        {
            // Combines the handler into the private chain for screen-name update results.
            add { onSetScreenNamesComplete += value; }
            remove { onSetScreenNamesComplete -= value; }
        }
        /// <summary>
        /// 查询屏幕预操作完成事件
        /// </summary>
        public static event QueryComplete OnQueryScreenPreOperateComplete
        {
            // Combines the handler into the private chain for pre-operation query results.
            add { onQueryScreenPreOperateComplete += value; }
            remove { onQueryScreenPreOperateComplete -= value; }
        }
        #endregion //自定义事件

        #region OSD相关响应方法
        /// <summary>
        /// 查询屏幕OSD参数信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_QueryOSDParamInfoResponse(RequestArgs args)
        {
            // The outer try covers the whole handler, including the deliberate throws below, so
            // every failure ends up in the log instead of reaching the caller.
            try
            {
                // A null args or bit means there is nothing to report, so the handler returns
                // without logging or raising any event.
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Query screen osd param response, state:{0}", args.bit.StateCode));

                    //请求成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // args.arg is the context stored when the request was sent; the as-cast
                        // gives null when it is missing or of another type.
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            // This inner try lets a parse failure in the data layer still reach
                            // subscribers as a false completion. It also wraps the success event
                            // call, so an exception thrown from inside that call raises a second,
                            // false event for the same screen.
                            try
                            {
                                //数据层处理返回结果
                                AthenaIIData.DataLayer_QueryOSDParamInfoResponse(args.bit, paramInfo.ScreenID);

                                // The screen id and ParamInt from the request are echoed back, so
                                // subscribers can match this result to the request they sent.
                                OnQueryOSDParamCompleteEvent(true, paramInfo.ScreenID, paramInfo.ParamInt, string.Empty);
                            }
                            catch (Exception ep)
                            {
                                // The failure message joins fixed text with the exception message,
                                // and the same screen id and ParamInt are passed so the caller can
                                // still match it.
                                OnQueryOSDParamCompleteEvent(false, paramInfo.ScreenID, paramInfo.ParamInt, string.Format("Get screen OSD param failed, \r\ndata analyze error{0}", ep.Message));
                            }
                        }
                        else
                        {
                            // Without request context there is no screen id to report, so this
                            // throw goes to the outer catch, which logs it and raises no event.
                            // FindResource itself throws if the key is missing from the
                            // application resources.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        // On a non-OK state the context is still needed so the failure can be tied
                        // to the screen that was asked.
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            // The message puts the localized DataLayer_ErrorCode text right before
                            // the state code, giving "Operation failed.", a line break, then the
                            // label and the code value.
                            OnQueryOSDParamCompleteEvent(false, paramInfo.ScreenID, paramInfo.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                // Logging is the only result when an exception reaches this point; no completion
                // event is raised from here.
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion //OSD相关响应方法

        #region OSD文本和图片相关响应方法
        /// <summary>
        /// 编辑OSD文本和文本图片端口返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_EditOSDImageResponse(RequestArgs args)
        {
            // Same guarded flow as the other handlers, but no data layer call is made: an edit
            // response only confirms the operation.
            try
            {
                if (args != null && args.bit != null)
                {
                    //记录日志
                    logger.Info(string.Format("Edit OSD text image response, state:{0}", args.bit.StateCode));

                    //请求成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            // Success carries ParamInt from the request as the OSD item
                            // identifier, with an empty message.
                            OnEditOSDTextCompleteEvent(true, paramInfo.ScreenID, paramInfo.ParamInt, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            // On failure the message is the fixed word "Error", not the device
                            // state code that the other handlers include.
                            OnEditOSDTextCompleteEvent(false, paramInfo.ScreenID, paramInfo.ParamInt, "Error");
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion //OSD文本和图片相关响应方法

        #region OSD相关响应方法
        /// <summary>
        /// 设置屏幕OSD参数信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_SetOSDParamInfoResponse(RequestArgs args)
        {
            try
            {
                // Both success and failure depend on what type ObjectParam holds, so one handler
                // serves updates of a whole OSD and creation of a single OSD text.
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Set screen osd param response, state:{0}", args.bit.StateCode));

                    //请求成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            // An OSDInfo in ObjectParam marks an update of OSD parameters; only
                            // this case raises OnSetOSDParamCompleteEvent on success.
                            OSDInfo osdInfo = paramInfo.ObjectParam as OSDInfo;
                            if (osdInfo != null)
                            {
                                OnSetOSDParamCompleteEvent(true, osdInfo, string.Empty);
                            }
                            else
                            {
                                // An OSDTextInfo in ObjectParam marks a newly created OSD text;
                                // this branch updates the cache but raises no completion event.
                                OSDTextInfo osdtextInfo = paramInfo.ObjectParam as OSDTextInfo;
                                if (osdtextInfo != null)
                                {
                                    #region 新建OSDText成功之后的响应事件
                                    int screenId = paramInfo.ScreenID;
                                    // The text is added only when the screen already has a cached
                                    // OSDInfo; if not, the successful response leaves the cache
                                    // unchanged.
                                    if (AthenaIIData.ScreenIDOSDInfoList.ContainsKey(screenId))
                                    {
                                        OSDInfo bookmarkFromList = AthenaIIData.ScreenIDOSDInfoList[screenId];
                                        // Appends to the shared cached list in place. A second
                                        // success response for the same text object adds it again,
                                        // because no duplicate check is made.
                                        bookmarkFromList.OSDTextList.Add((OSDTextInfo)osdtextInfo);
                                    }
                                    #endregion //新建OSDText成功之后的响应事件
                                }
                            }
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        // On failure only an OSDInfo context gets an event; an OSDTextInfo or any
                        // other ObjectParam ends the handler after the log entry.
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        if (paramInfo != null)
                        {
                            // The failing OSDInfo is passed back to subscribers so they can tell
                            // which OSD update was rejected.
                            OSDInfo osdInfo = paramInfo.ObjectParam as OSDInfo;
                            if (osdInfo != null)
                            {
                                OnSetOSDParamCompleteEvent(false, osdInfo, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                            }
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 添加OSD文本和文本图片端口返回
        /// </summary>
        /// <param name="args">响应数据</param>
        /// <remarks>OSD文本图片随着OSD一起上传</remarks>
        private static void AthenaIIService_AddScreenOSDTextImageResponse(RequestArgs args)
        {
            try
            {
                // Responses are handled only when requestState is 2000; at any other value the
                // handler stops after logging the state code.
                if (args != null && args.bit != null)
                {
                    //记录日志
                    logger.Info(string.Format("Add OSD text image response, state:{0}", args.bit.StateCode));

                    //只处理最终过程的响应,例如上传文件流程有两步,只处理最后执行一步的返回结果
                    if (args.requestState == 2000)
                    {
                        //请求成功
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            SendParamInfo paramInfo = args.arg as SendParamInfo;
                            if (paramInfo != null)
                            {
                                // -1 is the id reported when parsing the response fails, because
                                // the assignment below is then skipped.
                                int osdImageId = -1;
                                string exceptionMessage = string.Empty;

                                // A parse failure is caught here and kept as a message, so
                                // subscribers still get a completion event instead of having the
                                // exception swallowed by the outer catch.
                                try
                                {
                                    osdImageId = AthenaIIData.DataLayer_AddOSDImageResponse(args.bit);
                                }
                                catch (Exception ep)
                                {
                                    logger.Error(ep.Message, new Exception[] { ep });
                                    exceptionMessage = ep.Message;
                                }

                                // An empty exception message is the success test, so a successful
                                // parse reports the id returned by the data layer. For example, if
                                // the parser returns 7, the event gets true, the screen id, 7 and
                                // an empty string.
                                if (string.IsNullOrEmpty(exceptionMessage))
                                {
                                    OnUploadTextImageCompleteEvent(true, paramInfo.ScreenID, osdImageId, string.Empty);
                                }
                                else
                                {
                                    // The first argument is false when parsing failed, the
                                    // message carries the exception text, and the id is -1.
                                    OnUploadTextImageCompleteEvent(false, paramInfo.ScreenID, osdImageId, exceptionMessage);
                                }
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                        else
                        {
                            SendParamInfo paramInfo = args.arg as SendParamInfo;
                            if (paramInfo != null)
                            {
                                // On a device failure the id argument is ParamInt from the
                                // request, not a parsed id, since no response data was read.
                                OnUploadTextImageCompleteEvent(false, paramInfo.ScreenID, paramInfo.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 删除屏幕OSD文本信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_DeleteOSDTextInfoResponse(RequestArgs args)
        {
            try
            {
                // Deletion changes no cached data here; the handler only reports the device's
                // answer.
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Delete screen osd text response, state:{0}", args.bit.StateCode));

                    //删除成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            // ParamInt from the request identifies the deleted OSD text in the
                            // success event.
                            OnDeleteOSDTextCompleteEvent(true, paramInfo.ScreenID, paramInfo.ParamInt, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else //删除失败
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            // Failure passes the same screen id and ParamInt, with the localized
                            // error-code message and state code.
                            OnDeleteOSDTextCompleteEvent(false, paramInfo.ScreenID, paramInfo.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion //OSD相关响应方法

        #region OSD颜色相关响应方法
        /// <summary>
        /// 查询屏幕OSD颜色信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_QueryOSDColorInfoResponse(RequestArgs args)
        {
            try
            {
                // Unlike the parameter query, this handler has no inner try around the data layer
                // parse, so a parse exception goes to the outer catch and no event is raised.
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Query screen osd color response, state:{0}", args.bit.StateCode));

                    //查询成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        // The data layer stores the parsed colour data for this screen before
                        // subscribers are told, so handlers of the event can read the new values.
                        if (paramInfo != null)
                        {
                            //数据层处理返回结果
                            AthenaIIData.DataLayer_QueryOSDColorInfoResponse(args.bit, paramInfo.ScreenID);

                            // The colour event has no item id, only success, screen id and
                            // message.
                            OnQueryOSDColorCompleteEvent(true, paramInfo.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            // Failure reports the screen id with the localized error-code message
                            // and state code.
                            OnQueryOSDColorCompleteEvent(false, paramInfo.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 设置屏幕OSD颜色信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_SetOSDColorInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Set screen osd color response, state:{0}", args.bit.StateCode));

                    // No data layer call is made; the device's acceptance is reported as it is.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            // Success reports only the screen id with an empty message.
                            OnSetOSDColorCompleteEvent(true, paramInfo.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            OnSetOSDColorCompleteEvent(false, paramInfo.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion //OSD颜色相关响应方法

        #region 设备IP相关响应方法
        /// <summary>
        /// 查询屏幕控制主机信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_QueryDeviceControlIPInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Query device control ip response, state:{0}", args.bit.StateCode));

                    //查询成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The four output strings get their values only through the out parameters
                        // of the data layer call below.
                        string value_DUTIP;
                        string value_GATEWAYIP;
                        string value_ADDRESSIP;
                        string value_SUBNETMASKIP;

                        // The parser fills all four values from the response bit; if it throws,
                        // the outer catch logs the error and no event is raised.
                        AthenaIIData.DataLayer_QueryDeviceControlIPResponse(args.bit, out value_DUTIP, out value_GATEWAYIP, out value_ADDRESSIP, out value_SUBNETMASKIP);

                        // In this event the message is the second argument, ahead of the four
                        // address values, which differs from the screen-based events.
                        OnQueryDeviceIPCompleteEvent(true, string.Empty, value_DUTIP, value_GATEWAYIP, value_ADDRESSIP, value_SUBNETMASKIP);
                    }
                    else
                    {
                        // Failure passes empty strings for all four addresses, so subscribers must
                        // check the success flag before using them.
                        OnQueryDeviceIPCompleteEvent(false, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 设置屏幕控制主机信息返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_SetDeviceControlIPInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    //写入日志
                    logger.Info(string.Format("Set device control ip response, state:{0}", args.bit.StateCode));

                    //设置成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // A successful change of the control IP raises the lost-connection event
                        // with an empty message, not the set-IP completion event.
                        OnLostConnectionCompleteEvent(string.Empty);
                    }
                    else
                    {
                        // Only a rejected change reaches the set-IP completion event, and then
                        // always with false.
                        OnSetDeviceIPCompleteEvent(false, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion //设备IP相关响应方法

        #region 预操作相关响应方法
        /// <summary>
        /// 设置屏幕预操作状态返回
        /// </summary>
        /// <param name="args">响应数据</param>
        private static void AthenaIIService_SetPreOperateResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The response is logged before the state check, so each pre-operation
                    // response leaves a log entry even when nothing else happens.
                    logger.Info(string.Format("Set screen pre-operate response, state:{0}", args.bit.StateCode));

                    //设置成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            // ParamInt holds the requested mode: 1 sets IsPreOperate to true, 0
                            // sets it to false, and any other value leaves it as it was. The
                            // cached screen entry is updated only when the screen id is already
                            // mapped.
                            int preOperateValue = paramInfo.ParamInt;

                            //更新预操作信息
                            if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(paramInfo.ScreenID))
                            {
                                //进入预操作状态
                                if (1 == preOperateValue)
                                {
                                    // Writes to the shared cached ScreenInfo, so any code reading
                                    // this screen later sees the new state.
                                    AthenaIIData.ScreenIDScreenInfoMapping[paramInfo.ScreenID].IsPreOperate = true;
                                }
                                //退出预操作状态
                                else if (0 == preOperateValue)
                                {
                                    // A request with ParamInt 0 clears the flag on the cached
                                    // screen.
                                    AthenaIIData.ScreenIDScreenInfoMapping[paramInfo.ScreenID].IsPreOperate = false;
                                }
                            }

                            //处理预操作信息
                            switch (paramInfo.ScreenID)
                            {
                                // Screen ids 0 to 3 each have their own static flag; they are set
                                // from BoolParam, which is separate from the ParamInt used above.
                                case 0:
                                    AthenaIIService.IsPreOperateOne = paramInfo.BoolParam;
                                    break;
                                case 1:
                                    AthenaIIService.IsPreOperateTwo = paramInfo.BoolParam;
                                    break;
                                case 2:
                                    AthenaIIService.IsPreOperateThree = paramInfo.BoolParam;
                                    break;
                                case 3:
                                    AthenaIIService.IsPreOperateFour = paramInfo.BoolParam;
                                    break;
                                // Screen ids outside 0 to 3 update no static flag but still get
                                // the cache update and the completion event.
                                default:
                                    break;
                            }

                            // Success is reported for every screen id, whether or not it was found
                            // in the mapping or matched a switch case.
                            OnSetScreenPreOperateCompleteEvent(true, paramInfo.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else //设置失败
                    {
                        // On failure a missing context is skipped quietly: no exception is thrown
                        // here and no event is raised.
                        SendParamInfo paramInfo = args.arg as SendParamInfo;
                        // Only with a context can the failure be reported for a specific screen.
                        if (paramInfo != null)
                        {
                            OnSetScreenPreOperateCompleteEvent(false, paramInfo.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 查询屏幕预操作状态返回
        /// </summary>
        /// <param name="args">响应数据</param>
        private static void AthenaIIService_GetPreOperateResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    //记录日志
                    logger.Info(string.Format("Get screen pre-operate response, state:{0}", args.bit.StateCode));

                    //请求成功
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        if (paramInfo != null)
                        {
                            //查询预操作状态成功，返回的数据中只包括预操作状态
                            AthenaIIData.DataLayer_QueryScreenPreOperateResponse(args.bit);

                            // The parser takes only the bit and no screen id, so the screen id in
                            // this event comes from the request context, not from the response.
                            OnQueryScreenPreOperateCompleteEvent(true, paramInfo.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else //发送请求失败
                    {
                        // On a failed query a missing context raises no event and writes no error
                        // log, unlike the success branch, which throws.
                        SendParamInfo paramInfo = args.arg as SendParamInfo;

                        // The failure is reported with the localized error-code message and state
                        // code.
                        if (paramInfo != null)
                        {
                            OnQueryScreenPreOperateCompleteEvent(false, paramInfo.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion //预操作相关响应方法

        #region OSD巡航相关响应方法
        /// <summary>
        /// 查询OSD巡航列表返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_QueryOSDCruiseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The context is read before the state is checked and is used without a null
                    // test; if it is missing, reading ScreenID throws and the outer catch logs it
                    // with no event raised.
                    SendParamInfo paramInfo = args.arg as SendParamInfo;

                    //写入日志
                    logger.Info(string.Format("Query OSD cruise response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        //保存到内存中
                        AthenaIIData.DataLayer_QueryOSDCruiseResponse(args.bit);

                        // The query raises its own event with the fixed value 1 and an empty
                        // message once the data layer has stored the cruise list.
                        OnQueryOSDCruiseCompleteEvent(true, paramInfo.ScreenID, 1, string.Empty);
                    }
                    else
                    {
                        logger.Info("Query OSD cruise failed!");

                        // The fixed value 1 is passed on failure as well, with the localized
                        // error-code message and state code.
                        OnQueryOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 1, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 发送新建OSD巡航请求返回
        /// </summary>
        /// <param name="args">响应数据</param>
        /// <remarks>new OSD cruise(if not set event trigger then not use)</remarks>
        public static void AthenaIIService_AddOSDCruiseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The context is used without a null test, so a missing context ends in the
                    // outer catch with no event.
                    SendParamInfo paramInfo = args.arg as SendParamInfo;

                    //写入日志
                    logger.Info(string.Format("Add OSD cruise response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        //获取新建OSD巡航
                        OSDCruiseInfo osdCruise = paramInfo.ObjectParam as OSDCruiseInfo;
                        //新建成功
                        AthenaIIData.DataLayer_AddOSDCruiseResponse(args.bit, osdCruise);

                        // Add, delete, edit and apply all share OnUpdateOSDCruiseCompleteEvent and
                        // pass fixed values 2, 3, 4 and 5, which lets one subscriber tell which
                        // request finished.
                        OnUpdateOSDCruiseCompleteEvent(true, paramInfo.ScreenID, 2, string.Empty);
                    }
                    else
                    {
                        OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 2, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 删除OSD巡航返回
        /// </summary>
        /// <param name="args">响应数据</param>
        public static void AthenaIIService_DeleteOSDCruiseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The screen id and cruise id are read before the state check; a null context
                    // throws at the next line and the outer catch logs it.
                    SendParamInfo paramInfo = args.arg as SendParamInfo;

                    // The ids are taken from the request context because the data layer needs them
                    // to find which cached cruise to remove.
                    int screenId = paramInfo.ScreenID;
                    int cruiseId = paramInfo.ParamInt;

                    //写入日志
                    logger.Info(string.Format("Delete OSD cruise response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The data layer removes the cruise using the response bit together with
                        // the two ids from the request.
                        AthenaIIData.DataLayer_DeleteOSDCruiseResponse(args.bit, screenId, cruiseId);

                        // Success reports the fixed value 3 with an empty message.
                        OnUpdateOSDCruiseCompleteEvent(true, paramInfo.ScreenID, 3, string.Empty);
                    }
                    else
                    {
                        OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 3, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 发送编辑OSD巡航请求
        /// </summary>
        /// <param name="args">响应数据</param>
        /// <remarks>edit OSD cruise(if not set event trigger then not use)</remarks>
        public static void AthenaIIService_EditOSDCruiseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // As in the other cruise handlers, a null context throws at the next line and
                    // the outer catch logs it with no event.
                    SendParamInfo paramInfo = args.arg as SendParamInfo;

                    int screenId = paramInfo.ScreenID;
                    // The as-cast gives null when ObjectParam is not an OSDCruiseInfo, and that
                    // null is passed to the data layer as it is.
                    OSDCruiseInfo osdCruise = paramInfo.ObjectParam as OSDCruiseInfo;

                    //写入日志
                    logger.Info(string.Format("Edit OSD cruise response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // Even with Command_OK, the result depends on the status code returned by
                        // the data layer, so the device can still reject the edit.
                        int httpStateCode = AthenaIIData.DataLayer_EditOSDCruiseResponse(args.bit, screenId, osdCruise);

                        // Only 200 counts as success; each other value below maps to its own
                        // localized message, always with the fixed value 4.
                        if (200 == httpStateCode)
                        {
                            OnUpdateOSDCruiseCompleteEvent(true, paramInfo.ScreenID, 4, string.Empty);
                        }
                        else if (500 == httpStateCode)
                        {
                            // A returned 500 is reported with the DataLayer_InnerFailed resource
                            // text.
                            OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 4, string.Format("Operation failed.\r\n{0}", Application.Current.FindResource("DataLayer_InnerFailed").ToString()));
                        }
                        else if (606 == httpStateCode)
                        {
                            // A returned 606 is reported with the DataLayer_StartCruiseEditFailed
                            // resource text.
                            OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 4, string.Format("Operation failed.\r\n{0}", Application.Current.FindResource("DataLayer_StartCruiseEditFailed").ToString()));
                        }
                        else
                        {
                            // Any other returned code falls back to the generic
                            // DataLayer_UnknownError text.
                            OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 4, string.Format("Operation failed.\r\n{0}", Application.Current.FindResource("DataLayer_UnknownError").ToString()));
                        }
                    }
                    else
                    {
                        OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 4, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }

        /// <summary>
        /// 发送应用OSD巡航请求返回
        /// </summary>
        /// <param name="args">响应数据</param>
        /// <remarks>apply OSD cruise(if not set event trigger then not use)</remarks>
        public static void AthenaIIService_ApplyOSDCruiseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The context gives the screen id, a file path in ObjectParam and the cruise
                    // id in ParamInt; all three are read before the state check.
                    SendParamInfo paramInfo = args.arg as SendParamInfo;

                    int screenId = paramInfo.ScreenID;
                    // ToString on a null ObjectParam throws, which the outer catch logs, and then
                    // no event is raised.
                    string filePath = paramInfo.ObjectParam.ToString();
                    int cruiseId = paramInfo.ParamInt;

                    //写入日志
                    logger.Info(string.Format("Apply OSD cruise response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The screen id, cruise id and file path from the request go to the data
                        // layer together with the response bit.
                        AthenaIIData.DataLayer_ApplyOSDCruiseResponse(args.bit, screenId, cruiseId, filePath);

                        // Success reports the fixed value 5, shared with the apply failure path
                        // below.
                        OnUpdateOSDCruiseCompleteEvent(true, paramInfo.ScreenID, 5, string.Empty);
                    }
                    else
                    {
                        OnUpdateOSDCruiseCompleteEvent(false, paramInfo.ScreenID, 5, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception ep)
            {
                logger.Error(ep.Message, new Exception[] { ep });
            }
        }
        #endregion OSD巡航相关响应方法
    }
}
