/*
 * These are the response handlers for requests sent to the device. They cover input card
 * mouse/keyboard, cascade, signal, window, EDID and OSD settings, net card IP, mode and URL
 * settings, IO board upgrade and output test patterns. Each handler takes a RequestArgs and acts
 * only when both args and its bit are present. It logs the state code, then branches on RESULT_OK:
 * replies that carry data are parsed through the matching AthenaIIData.DataLayer_ method, and the
 * matching On…CompleteEvent is raised with a success flag, a message and context read from the
 * SendParamInfo stored in args.arg. A few handlers first test requestState for REQUEST_FAILED, and
 * a few raise a failure event from their catch block; the rest only log exceptions.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using System.Windows;
using EvdeVex.Common.Models;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.LoggerManager;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// 本类中数据上送的原则是：
    /// 第一，需要返回给上层的数据由当前类负责解析出来并赋值；
    /// 第二，需要返回给上层的状态值在最后一并返回给上层
    /// </summary>
    public static partial class AthenaIIService
    {
        #region 获取系统中鼠标键盘配置响应
        /// <summary>
        /// 获取系统中鼠标键盘配置响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryInputCardMouseKeyboardInfoResponse(RequestArgs args)
        {
            // The whole handler runs inside one try, so an exception from parsing, or one thrown
            // on purpose below, is handled locally and never reaches whatever dispatched this
            // response.
            try
            {
                // When args or its bit is null, nothing is logged and no completion event is
                // raised, so a listener waiting on this query gets no answer in that case.
                if (args != null && args.bit != null)
                {
                    // Logging happens before any branch, so every reply that carries a bit is
                    // recorded with its state code, including replies that later fail.
                    logger.Info(string.Format("Query input card mouse keyboard informations response, state:{0}", args.bit.StateCode));
                    // A failed request is tested before the state code. In that case the message
                    // embeds the requestState value, not the device state code, and the early
                    // return keeps the bit from being parsed.
                    if (args.requestState == RequestState.REQUEST_FAILED)
                    {
                        // SendParamInfo holds the context saved when the request was sent. Its
                        // ParamInt goes back with the event so the listener can match this reply
                        // to its request.
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The message is a fixed English prefix, a line break, the localized
                            // error-code text looked up in the WPF application resources, and then
                            // the enum value, e.g. that text followed by REQUEST_FAILED.
                            OnQueryInputCardMouseKeyboardInfoCompleteEvent(false, info.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        // The data layer parses the reply before the event is raised, so listeners
                        // that handle the success event can already read the updated
                        // configuration. Nothing is returned here; the parsed values stay in the
                        // data layer.
                        AthenaIIData.DataLayer_QueryInputCardMouseKeyboardInfoResponse(args.bit);
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnQueryInputCardMouseKeyboardInfoCompleteEvent(true, info.ParamInt, string.Empty);
                        }
                        else
                        {
                            // A success reply without a SendParamInfo becomes an exception so that
                            // the catch logs it. The catch then also finds no SendParamInfo, so no
                            // event is raised.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        // Any state code other than RESULT_OK counts as failure, and the numeric
                        // or named state code is appended to the localized prefix.
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnQueryInputCardMouseKeyboardInfoCompleteEvent(false, info.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged first, so the record exists even if building the failure
                // event below throws.
                logger.Error(ex.Message, ex);
                SendParamInfo info = args.arg as SendParamInfo;
                if (info != null)
                {
                    // Unlike most handlers here, this catch also raises a failure event carrying
                    // the bit's state code, so a caller waiting on the query is notified even when
                    // parsing throws.
                    OnQueryInputCardMouseKeyboardInfoCompleteEvent(false, info.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                }
            }
        }
        #endregion

        #region 设置输入卡鼠标键盘配置响应
        /// <summary>
        /// 设置输入卡鼠标键盘配置响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetInputCardMouseKeyboardInfoResponse(RequestArgs args)
        {
            // Same flow as the query handler above, except that a set reply carries no data to
            // parse; success only confirms that the device accepted the settings.
            try
            {
                // A null args or bit ends the handler silently, with no log line and no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set input card mouse keyboard informations response, state:{0}", args.bit.StateCode));
                    // A failed request returns early with the requestState value in the message,
                    // before the state code is inspected.
                    if (args.requestState == RequestState.REQUEST_FAILED)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // ParamInt from the saved context is echoed back so the listener can
                            // tell which set request failed.
                            OnSetInputCardMouseKeyboardInfoCompleteEvent(false, info.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }
                    // On RESULT_OK the data layer is not touched, so any local copy of the
                    // settings must be updated by the listener or by the code that sent the
                    // request.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnSetInputCardMouseKeyboardInfoCompleteEvent(true, info.ParamInt, string.Empty);
                        }
                        else
                        {
                            // Thrown only to reach the catch, which logs it. Because info is null
                            // there as well, no event follows.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The device state code goes into the message so the user sees why the
                            // device rejected the change.
                            OnSetInputCardMouseKeyboardInfoCompleteEvent(false, info.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged before the failure event is attempted.
                logger.Error(ex.Message, ex);
                SendParamInfo info = args.arg as SendParamInfo;
                if (info != null)
                {
                    // The catch raises a failure event with the bit's state code, so a waiting
                    // caller is released even when an exception occurs.
                    OnSetInputCardMouseKeyboardInfoCompleteEvent(false, info.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                }
            }
        }
        #endregion

        #region 获取输入卡级联信息响应
        /// <summary>
        /// 获取输入卡级联信息响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryInputCardCascadeInfoResponse(RequestArgs args)
        {
            // Cascade queries identify the card by SlotID rather than ParamInt, and the event
            // carries three extra values parsed from the reply.
            try
            {
                // A missing args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query input card cascade informations response, state:{0}", args.bit.StateCode));
                    // A failed request reports the cascade values as -1, false and false, so
                    // listeners can treat -1 as "no cascade slot known".
                    if (args.requestState == RequestState.REQUEST_FAILED)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The three trailing defaults match the ones used in the other failure
                            // paths of this handler.
                            OnQueryInputCardCascadeInfoCompleteEvent(false, info.SlotID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.requestState), -1, false, false);
                        }
                        return;
                    }
                    // Only a RESULT_OK reply is handed to the data layer for parsing.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        int cascadeInputCardSlotID;
                        bool isCanMoveWindow;
                        bool willCascadeOnLogin;
                        // The data layer fills the cascaded slot id and the two flags through out
                        // parameters. They are local values passed straight to the event, not kept
                        // in this class.
                        AthenaIIData.DataLayer_QueryInputCardCascadeInfoResponse(args.bit, out cascadeInputCardSlotID, out isCanMoveWindow, out willCascadeOnLogin);
                        // The context is read after parsing, so a reply that parses but has no
                        // SendParamInfo still reaches the throw below.
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // On success the listener gets the requesting SlotID together with the
                            // parsed cascade slot and flags.
                            OnQueryInputCardCascadeInfoCompleteEvent(true, info.SlotID, string.Empty, cascadeInputCardSlotID, isCanMoveWindow, willCascadeOnLogin);
                        }
                        else
                        {
                            // The catch logs this. Since info is also null there, no failure event
                            // is raised.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // For a non-OK state code the same -1, false, false defaults are sent,
                            // with the state code in the message.
                            OnQueryInputCardCascadeInfoCompleteEvent(false, info.SlotID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode), -1, false, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged before the failure event is attempted.
                logger.Error(ex.Message, ex);
                SendParamInfo info = args.arg as SendParamInfo;
                if (info != null)
                {
                    // Reports failure with the same defaults, so waiting listeners are always
                    // answered once an exception is caught with a SendParamInfo present.
                    OnQueryInputCardCascadeInfoCompleteEvent(false, info.SlotID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode), -1, false, false);
                }
            }
        }
        #endregion

        #region 设置输入卡级联信息响应
        /// <summary>
        /// 设置输入卡级联信息响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetInputCardCascadeInfoResponse(RequestArgs args)
        {
            // Unlike the query handlers, this one has no REQUEST_FAILED test; only the state code
            // of the bit decides success.
            try
            {
                // No event is raised when args or bit is null.
                if (args != null && args.bit != null)
                {
                    // The state code is logged for every reply with a bit.
                    logger.Info(string.Format("Set input card cascade informations response, state:{0}", args.bit.StateCode));
                    // RESULT_OK alone marks success, and nothing is parsed from a successful set
                    // reply.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The requesting SlotID is echoed back with an empty message.
                            OnSetInputCardCascadeCompleteEvent(true, info.SlotID, string.Empty);
                        }
                        else
                        {
                            // Turned into an exception so the catch records it. This catch only
                            // logs, so no event follows.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure carries the plain text "Error" instead of the state code.
                            OnSetInputCardCascadeCompleteEvent(false, info.SlotID, "Error");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch only logs. A caller waiting on this set gets no event if an exception
                // occurs.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 获取输入卡信号列表响应
        /// <summary>
        /// 获取输入卡信号列表响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryInputCardSignalListResponse(RequestArgs args)
        {
            // A signal list reply is parsed into a fresh list only after the saved context is
            // confirmed, and the list is then handed to the listener.
            try
            {
                // Null args or bit means no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query input card signal list response, state:{0}", args.bit.StateCode));
                    // A failed request reports a null list, so listeners must handle null on every
                    // failure path.
                    if (args.requestState == RequestState.REQUEST_FAILED)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnQueryInputCardSignalListCompleteEvent(false, info.SlotID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.requestState), null);
                        }
                        return;
                    }
                    // On RESULT_OK the reply is parsed only when a SendParamInfo exists; otherwise
                    // an exception is raised before any parsing.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // A new list is created for each reply, so the listener receives its
                            // own instance that is not shared with earlier replies.
                            List<SignalInfo> signalInfoList = new List<SignalInfo>();
                            // The data layer appends the parsed signals into the list passed in.
                            // An empty list means the reply listed no signals.
                            AthenaIIData.DataLayer_QueryInputCardSignalListResponse(args.bit, signalInfoList);
                            OnQueryInputCardSignalListCompleteEvent(true, info.SlotID, string.Empty, signalInfoList);
                        }
                        else
                        {
                            // Reaches the catch, which only logs, so no event is raised for this
                            // case.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // A non-OK state code sends "Error" and a null list.
                            OnQueryInputCardSignalListCompleteEvent(false, info.SlotID, "Error", null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, with no failure event.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 获取输入窗口列表响应
        /// <summary>
        /// 获取输入窗口列表响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QuertyInputCardWindowsResponse(RequestArgs args)
        {
            // The window list of the input card is parsed into the data layer, and the event
            // carries only the outcome and the SlotID.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query input card all windows response, state:{0}", args.bit.StateCode));
                    // A failed request reports the requestState value in the message and returns
                    // before parsing.
                    if (args.requestState == RequestState.REQUEST_FAILED)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnOnQueryInputCardScreenWindowsCompleteEvent(false, info.SlotID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }
                    // Parsing happens before the context is checked, so the data layer is updated
                    // even when no event can be raised afterwards.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        // Listeners of the success event read the window list from the data layer,
                        // since the event itself carries none.
                        AthenaIIData.DataLayer_QuertyInputCardWindowsResponse(args.bit);
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnOnQueryInputCardScreenWindowsCompleteEvent(true, info.SlotID, string.Empty);
                        }
                        else
                        {
                            // Thrown after parsing, so the data layer already holds the new window
                            // list when the catch logs this.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // A non-OK state code reports failure with an empty message, so
                            // listeners can only rely on the false flag here.
                            OnOnQueryInputCardScreenWindowsCompleteEvent(false, info.SlotID, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 打开输入窗口响应
        /// <summary>
        /// 打开输入窗口响应,打开成功则返回WindowsInfo,打开失败则通知失败原因.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_OpenInputCardScreenWindowResponse(RequestArgs args)
        {
            // Opening a window is the one screen operation whose success event carries window info
            // built from the reply instead of the info saved with the request.
            try
            {
                // Null args or bit means no event and no log.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Open input card window response, state:{0}", args.bit.StateCode));
                    // There is no REQUEST_FAILED test here; the state code alone decides the
                    // branch.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The data layer combines the reply with the InputWinInfo sent in the
                            // request and returns the resulting window info. A null result counts
                            // as an error.
                            InputCardWinInfo v = AthenaIIData.DataLayer_OpenInputCardScreenWindowResponse(args.bit, info.InputWinInfo);
                            if (v != null)
                            {
                                // ScreenOperationType.OpenWindow lets one shared listener tell
                                // this result apart from close, modify and z-index results; the
                                // last argument is empty because there is no z-index command.
                                OnOperateInputCardScreenCompleteEvent(true, info.SlotID, v, string.Empty, ScreenOperationType.OpenWindow, string.Empty);
                            }
                            else
                            {
                                // A null window from the data layer is raised as an exception and
                                // only logged by the catch.
                                throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                            }
                        }
                        else
                        {
                            // A missing SendParamInfo on success is also only logged, with no
                            // event.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // On failure the requested InputWinInfo goes back unchanged.
                            // string.Format turns the resource object into text itself, so no
                            // ToString call is needed here.
                            OnOperateInputCardScreenCompleteEvent(false, info.SlotID, info.InputWinInfo, string.Format("Server error ,{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode"), args.bit.StateCode), ScreenOperationType.OpenWindow, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only, so callers waiting on the open get no event in that
                // case.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 关闭输入窗口响应
        /// <summary>
        /// 关闭输入窗口响应，关闭成功则返回WindowsInfo，关闭失败则返回失败原因.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_CloseInputCardScreenWindowResponse(RequestArgs args)
        {
            // Close, modify and z-index replies share the screen operation event with open, each
            // tagged with its own ScreenOperationType.
            try
            {
                // No event is raised when args or bit is null.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Close input card window response, state:{0}", args.bit.StateCode));
                    // A successful close parses nothing from the reply.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The window info sent with the request is returned as is, so the
                            // listener knows which window was closed.
                            OnOperateInputCardScreenCompleteEvent(true, info.SlotID, info.InputWinInfo, string.Empty, ScreenOperationType.CloseWindow, string.Empty);
                        }
                        else
                        {
                            // Only logged by the catch, with no event.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure returns the same window info with the plain text "Error".
                            OnOperateInputCardScreenCompleteEvent(false, info.SlotID, info.InputWinInfo, @"Error", ScreenOperationType.CloseWindow, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 修改输入窗口参数响应
        /// <summary>
        /// 修改输入窗口参数响应，成功则返回WindowsInfo，失败则返回失败原因.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_ModifyInputCardWinParamResponse(RequestArgs args)
        {
            // The modify handler follows the close pattern, but tags results with ModifyWindow.
            try
            {
                // Null args or bit ends the handler silently.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Modify input card's window parameter response, state:{0}", args.bit.StateCode));
                    // RESULT_OK alone decides success. The reply body is not parsed.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The requested window parameters are echoed back, not values read
                            // from the device.
                            OnOperateInputCardScreenCompleteEvent(true, info.SlotID, info.InputWinInfo, string.Empty, ScreenOperationType.ModifyWindow, string.Empty);
                        }
                        else
                        {
                            // Logged by the catch, and no event is raised.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure also echoes the requested window info, so the listener can
                            // restore its earlier state for that window.
                            OnOperateInputCardScreenCompleteEvent(false, info.SlotID, info.InputWinInfo, @"Error", ScreenOperationType.ModifyWindow, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 修改输入窗口Z轴值状态通知响应
        /// <summary>
        /// 修改输入窗口Z轴值状态通知响应.成功则返回WindowsInfo与ZIndexCmd,失败则返回失败原因
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_ModifyInputCardWinZIndexResponse(RequestArgs args)
        {
            // Z-index replies pass back the ZIndexCmd saved with the request, so the listener
            // knows which reordering was applied or rejected.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Modify input card's window zindex response, state:{0}", args.bit.StateCode));
                    // No reply data is parsed for a z-index change.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The ZIndexCmd takes the last argument, which the other screen
                            // operations fill with an empty string.
                            OnOperateInputCardScreenCompleteEvent(true, info.SlotID, info.InputWinInfo, string.Empty, ScreenOperationType.ModifyZIndex, info.ZIndexCmd);
                        }
                        else
                        {
                            // Only logged, with no event.
                            throw new Exception(Application.Current.FindResource(@"DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure sends the same window info and ZIndexCmd, so the listener
                            // can match it to the pending command.
                            OnOperateInputCardScreenCompleteEvent(false, info.SlotID, info.InputWinInfo, @"Error", ScreenOperationType.ModifyZIndex, info.ZIndexCmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 输入卡EDID信息设置响应
        /// <summary>
        /// 输入卡EDID信息设置响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_ModifyInputCardEDIDBytesResponse(RequestArgs args)
        {
            // The EDID result goes back as a success flag plus a flag derived from the saved
            // ParamString. No card id is passed on.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set input card EDID informations response, state:{0}", args.bit.StateCode));
                    // A successful reply with no SendParamInfo raises nothing and does not throw,
                    // unlike the screen handlers.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The flag is true only when ParamString equals "update" exactly. Any
                            // other value, including null, leaves it false.
                            bool isUpdateEdid = false;
                            if (info.ParamString == "update")
                            {
                                isUpdateEdid = true;
                            }
                            // The derived flag lets the listener tell an update request from other
                            // EDID set requests.
                            OnSetEDIDParamCompleteEvent(true, isUpdateEdid, string.Empty);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The same ParamString test is repeated so the failure event also
                            // carries the request kind.
                            bool isUpdateEdid = false;
                            if (info.ParamString == "update")
                            {
                                isUpdateEdid = true;
                            }
                            // Failure uses the fixed text "Set failed" and does not include the
                            // state code.
                            OnSetEDIDParamCompleteEvent(false, isUpdateEdid, @"Set failed");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 输入卡OSD信息设置响应
        /// <summary>
        /// 输入卡OSD信息设置响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_ModifyInputCardOSDBytesResponse(RequestArgs args)
        {
            // The OSD set result goes back with the ParamInt saved at request time.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set input card OSD informations response, state:{0}", args.bit.StateCode));
                    // Success parses nothing. A missing SendParamInfo simply raises no event.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // ParamInt is echoed back so the listener can match the result to its
                            // request.
                            OnSetInputOSDParamCompleteEvent(true, info.ParamInt, string.Empty);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure carries the fixed text "Set failed" with no state code.
                            OnSetInputOSDParamCompleteEvent(false, info.ParamInt, @"Set failed");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 输入卡OSD信息查询响应
        /// <summary>
        /// 输入卡OSD信息查询响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryInputCardOSDBytesResponse(RequestArgs args)
        {
            // A successful OSD query is unpacked into nine display settings that travel on the
            // event itself instead of staying in the data layer.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query input card OSD informations response, state:{0}", args.bit.StateCode));
                    // The reply is parsed only when the state code is RESULT_OK.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        // These locals receive the display flag, the light flag, the start and end
                        // X and Y coordinates, the text, the color and the font size from the data
                        // layer.
                        bool isDisplay; bool isLight; int xStart; int xEnd; int yStart; int yEnd; string textInfo; int color; int fontSize;
                        // Parsing runs before the context check, so a parse exception skips the
                        // event entirely and is only logged.
                        AthenaIIData.DataLayer_QueryInputCardOSDResponse(args.bit, out isDisplay, out isLight, out xStart, out xEnd, out yStart, out yEnd, out textInfo, out color, out fontSize);
                        SendParamInfo info = args.arg as SendParamInfo;

                        if (info != null)
                        {
                            // All parsed values are passed in the same order as they were
                            // unpacked.
                            OnQueryInputOSDParamCompleteEvent(true, info.ParamInt, string.Empty, isDisplay, isLight, xStart, xEnd, yStart, yEnd, textInfo, color, fontSize);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure sends false flags, zero coordinates, color and font size,
                            // and empty text, so listeners cannot use those values to tell a
                            // failed query from a real all-zero setting.
                            OnQueryInputOSDParamCompleteEvent(false, info.ParamInt, @"Query failed", false, false, 0, 0, 0, 0, string.Empty, 0, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 网口IP查询响应
        /// <summary>
        /// 网口IP查询响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryNetCardIPResponse(RequestArgs args)
        {
            // The net card IP query takes the card id from the reply on success, but from the
            // saved ParamInt on failure.
            try
            {
                // No event is raised when args or bit is null.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query net card ip response, state:{0}", args.bit.StateCode));
                    // On success SendParamInfo is not read at all, so a success event is raised
                    // even when the request carried no context.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        int netCardId; string ip; string netmask; string gateway; string mac;
                        // The data layer supplies the card id, IP, netmask, gateway and MAC as
                        // strings through out parameters.
                        AthenaIIData.DataLayer_QueryNetCardIPResponse(args.bit, out netCardId, out ip, out netmask, out gateway, out mac);
                        OnQueryNetCardIPCompleteEvent(true, string.Empty, netCardId, ip, netmask, gateway, mac);
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The failure event reports the requested card id with empty address
                            // strings.
                            OnQueryNetCardIPCompleteEvent(false, @"Query Failed", info.ParamInt, string.Empty, string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 网口IP设置响应
        /// <summary>
        /// 网口IP设置响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetNetCardIPResponse(RequestArgs args)
        {
            // The set IP result goes back with the card id from the saved ParamInt.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set net card ip response, state:{0}", args.bit.StateCode));
                    // Success carries no reply data, so the listener must query again to see the
                    // applied address.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            OnSetNetCardIPCompleteEvent(true, string.Empty, info.ParamInt);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // Failure carries the fixed text "Set failed".
                            OnSetNetCardIPCompleteEvent(false, @"Set failed", info.ParamInt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 获取指定网卡Url响应
        /// <summary>
        /// 获取指定网卡Url响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryNetCardURLResponse(RequestArgs args)
        {
            // The URL query pairs the card id saved with the request with the URL parsed from the
            // reply.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query net card url response, state:{0}", args.bit.StateCode));
                    // A missing SendParamInfo skips parsing and raises no event.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The id comes from the request context, not from the reply.
                            int netCardId = info.ParamInt;
                            // The data layer returns the URL string directly instead of through an
                            // out parameter.
                            string url = AthenaIIData.DataLayer_QueryNetCardURLResponse(args.bit);
                            OnQueryNetCardURLCompleteEvent(true, string.Empty, netCardId, url);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int netCardId = info.ParamInt;
                            // Failure returns the card id with an empty URL.
                            OnQueryNetCardURLCompleteEvent(false, @"Query failed", netCardId, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 获取指定网卡模式响应
        /// <summary>
        /// 获取指定网卡模式响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryNetCardModeResponse(RequestArgs args)
        {
            // The mode query returns the card's mode together with its nine URLs, keyed by the
            // card id saved with the request.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query net card mode response, state:{0}", args.bit.StateCode));
                    // Parsing happens only on RESULT_OK and only when a SendParamInfo exists.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            // The card id is taken from the request context.
                            int netCardId = info.ParamInt;
                            int mode; string url1; string url2; string url3; string url4; string url5; string url6; string url7; string url8; string url9;
                            // The mode reply is unpacked into the mode and the nine stream URLs.
                            AthenaIIData.DataLayer_QueryNetCardModeResponse(args.bit, out mode, out url1, out url2, out url3, out url4, out url5, out url6, out url7, out url8, out url9);
                            // The mode and all nine URLs are passed to the listener in slot order.
                            OnQueryNetCardModeCompleteEvent(true, string.Empty, netCardId, mode, url1, url2, url3, url4, url5, url6, url7, url8, url9);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int netCardId = info.ParamInt;
                            // Failure reports mode -1 and nine empty URLs, so listeners can test
                            // for -1 to detect an unknown mode.
                            OnQueryNetCardModeCompleteEvent(false, @"Query failed", netCardId, -1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 设置指定网卡模式响应
        /// <summary>
        /// 设置指定网卡模式响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetNetCardModeResponse(RequestArgs args)
        {
            // The set mode result goes back with the card id saved at request time.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set net card mode response, state:{0}", args.bit.StateCode));
                    // A successful set parses nothing from the reply.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int netCardId = info.ParamInt;
                            // An empty message accompanies success.
                            OnSetNetCardModeCompleteEvent(true, string.Empty, netCardId);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int netCardId = info.ParamInt;
                            // Failure carries the fixed text "Query failed" and the same card id.
                            OnSetNetCardModeCompleteEvent(false, @"Query failed", netCardId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 设置指定网卡Url响应
        /// <summary>
        /// 设置指定网卡Url响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetNetCardURLResponse(RequestArgs args)
        {
            // The set URL result goes back with the card id from the saved ParamInt.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set net card url response, state:{0}", args.bit.StateCode));
                    // A successful set parses nothing from the reply.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int netCardId = info.ParamInt;
                            // An empty message accompanies success.
                            OnSetNetCardUrlCompleteEvent(true, string.Empty, netCardId);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int netCardId = info.ParamInt;
                            // Failure carries the fixed text "Setting Url Failed".
                            OnSetNetCardUrlCompleteEvent(false, @"Setting Url Failed", netCardId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 设置输入卡信号列表响应
        /// <summary>
        /// 设置输入卡信号列表响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetSignalInfoListResponse(RequestArgs args)
        {
            // The state code is logged but not checked; any reply that carries a bit triggers the
            // same notification.
            try
            {
                // Only a null args or bit suppresses the notification.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set signal information list response, state:{0}", args.bit.StateCode));
                    // The notification passes null, so listeners must not expect state data from
                    // it and should fetch current state themselves.
                    OnNotifyInputcardStateCompleteEvent(null);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 升级IO板卡响应
        /// <summary>
        /// 升级IO板卡响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_UpgradeIOBoardResponse(RequestArgs args)
        {
            // The IO board upgrade result goes back with the SlotID of the upgraded board.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Upgrade IOBoard response, state:{0}", args.bit.StateCode));
                    // A successful reply without a SendParamInfo raises nothing.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int slotId = info.SlotID;
                            // An empty message accompanies success.
                            OnUpgradeIOBoardCompleteEvent(true, slotId, string.Empty);
                        }
                    }
                    else
                    {
                        SendParamInfo info = args.arg as SendParamInfo;
                        if (info != null)
                        {
                            int slotId = info.SlotID;
                            // The failure message appends the device state code to the localized
                            // error-code text, the same way the input card handlers do.
                            OnUpgradeIOBoardCompleteEvent(false, slotId, string.Format("Set failed！\r\n{0}{1}", Application.Current.FindResource(@"DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 设置测试码型响应
        /// <summary>
        /// 设置测试码型响应
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_SetOutputTestInfoResponse(RequestArgs args)
        {
            // The output test result is reported with a fixed id of 0 and an empty message,
            // whatever the outcome, so the flag is the only result.
            try
            {
                // Null args or bit raises no event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set output test informations response, state:{0}", args.bit.StateCode));
                    // SendParamInfo is not read, so this handler works without any saved request
                    // context.
                    if (args.bit.StateCode == ResultCode.RESULT_OK)
                    {
                        logger.Info("Set output test success!");
                        // An extra log line marks the outcome, next to the state code logged
                        // above.
                        OnSetOutputTestCompleteEvent(true, 0, string.Empty);
                    }
                    else
                    {
                        logger.Info("Set output test failed!");
                        // Failure also passes an empty message; the state code is available only
                        // in the log.
                        OnSetOutputTestCompleteEvent(false, 0, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion
    }
}
