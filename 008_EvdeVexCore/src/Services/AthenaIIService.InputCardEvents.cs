/*
 * Handles replies to commands sent to the device. Each handler gets a RequestArgs that holds the
 * reply (bit) and the original send parameters (arg). It logs the reply's state code, for some
 * replies passes the reply to AthenaIIData to parse, and then calls a completion method with a
 * success flag, an id and an error text. The input-card handlers check requestState 2001, a send
 * failure, before they look at the state code. Error texts join the DataLayer_ErrorCode resource
 * string with the numeric code, and handlers pass SendParamInfo.ParamInt or SlotID as the id.
 */
using System;
using System.Windows;
using System.Timers;
using System.Windows.Threading;

using EvdeVex.Connection.Utilitys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    public static partial class AthenaIIService
    {
        #region Event
        /// <summary>
        /// 加载输入卡解码器配置级联 完成事件
        /// </summary>
        public static event QueryCascadeComplete OnQueryInputCardCascadeInfoComplete;

        /// <summary>
        /// 加载输入卡窗口 完成事件
        /// </summary>
        public static event QueryComplete OnQueryInputCardScreenWindowsComplete;

        /// <summary>
        /// 加载输入卡配置查询 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplateWithIntParam OnQueryInputCardInfoComplete;

        /// <summary>
        /// 加载VGA参数 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnQueryVGAInputCardInfoComplete;

        /// <summary>
        /// 设置VGA参数 完成事件
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnSetVGAInputCardInfoComplete;

        /// <summary>
        /// 设置VGA  horizontal, vertical Resolution 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnSetVGAInputCardResetInfoComplete;

        /// <summary>
        /// 加载亮度信息 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnQueryBrightInputCardInfoComplete;

        /// <summary>
        /// 设置亮度信息 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnSetBrightInputCardInfoComplete;

        /// <summary>
        /// 加载Clip信息 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnQueryClipInputCardInfoComplete;

        /// <summary>
        /// 设置Clip信息 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnSetClipInputCardInfoComplete;

        /// <summary>
        /// 加载鼠标键盘配置 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnQueryInputCardMouseKeyboardInfoComplete;

        /// <summary>
        /// 设置鼠标键盘配置 完成事件。
        /// 方便主界面作相应操作
        /// </summary>
        public static event QueryComplete OnSetInputCardMouseKeyboardInfoComplete;

        /// <summary>
        /// 添加删除输入卡屏幕返回事件
        /// </summary>
        public static event OperateInputCardScreenComplete OnOperateInputCardScreenComplete;

        /// <summary>
        /// 设置级联完成事件
        /// </summary>
        public static event SetInputCardCascadeComplete OnSetInputCardCascadeComplete;
        #endregion



        #region 发送命令回调处理
        /// <summary>
        /// Reports the result of the upload-central-file command through
        /// OnSetUploadCentralFileInfoCompleteEvent, always with id 0. Success passes an empty text.
        /// If args or its bit is null, nothing is logged or reported, so no completion call happens
        /// for that reply.
        /// </summary>
        public static void AthenaIIService_SetUploadCentralFileInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set upload central file informations response, state:{0}", args.bit.StateCode));
                    // Command_OK is the only state treated as success; every other state code goes
                    // to the failure branch.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {       
                        OnSetUploadCentralFileInfoCompleteEvent(true, 0, string.Empty);
                    }
                    else
                    {
                        // The failure text is "Set failed！", a line break, the DataLayer_ErrorCode
                        // resource string and then the numeric state code directly after it, with
                        // no separator.
                        OnSetUploadCentralFileInfoCompleteEvent(false, 0, 
                            String.Format("Set failed！\r\n{0}{1}",
                            Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception e)
            {
                // WPF FindResource throws when the key is missing, so a missing
                // DataLayer_ErrorCode resource also ends up here and is reported as a failure.
                logger.Error(e.Message, e);
                // Passing the exception message on means the caller still gets a completion call
                // when building the error text fails.
                OnSetUploadCentralFileInfoCompleteEvent(false, 0, e.Message);
            }
        }

        /// <summary>
        /// Same shape as the upload handler, except that on success the reply is parsed into the
        /// data layer before completion is reported.
        /// </summary>
        public static void AthenaIIService_SetDownloadCentralFileInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set upload central file informations response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // Parsing must happen before the completion call so that listeners
                        // reacting to success already see the updated central-file data. If the
                        // parse throws, the catch reports failure instead of success.
                        AthenaIIData.DataLayer_CentralFileUpdateResponse(args.bit);
                        OnSetDownloadCentralFileInfoCompleteEvent(true, 0, string.Empty);
                    }
                    else
                    {
                        OnSetDownloadCentralFileInfoCompleteEvent(false, 0,  
                            String.Format("Set failed！\r\n{0}{1}",
                            Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
                OnSetDownloadCentralFileInfoCompleteEvent(false, 0, e.Message);
            }
        }

        /// <summary>
        /// Only logs the outcome of a central command. No completion method is called on success,
        /// failure or exception, so callers get no notification from this handler.
        /// </summary>
        public static void AthenaIIService_SetCentralCommandInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set upload central file informations response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        logger.Info("send central command success");
                    }
                    else
                    {
                        logger.Info("send central command failed");
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Reads mute state and volume from a successful reply and passes them, with the slot id,
        /// to OnOnGetAudioVolumeCompleteEvent.
        /// </summary>
        public static void AthenaIIService_GetAudioVolumeResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set upload central file informations response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The slot id comes from the SendParamInfo that was attached when the
                        // request was sent. If arg is of another type or null, neither branch
                        // reports anything.
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            int cardid = sp.SlotID;
                            bool isMute;
                            int currentVolume;
                            // The data layer fills isMute and currentVolume through out
                            // parameters; they are only valid when the state code is Command_OK.
                            AthenaIIData.DataLayer_QueryAudioVolumeResponse(args.bit,
                                out isMute, out currentVolume);
                            OnOnGetAudioVolumeCompleteEvent(true, cardid, string.Empty,
                                isMute, currentVolume);
                        }
                    }
                    else
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            int cardid = sp.SlotID;
                            // On a non-200 reply, the event passes "not muted" and volume 0
                            // together with an error text. The flag is false, so listeners should
                            // not use the values.
                            OnOnGetAudioVolumeCompleteEvent(false, cardid, "Get audio volume failed!",
                                false, 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The catch only logs here, so an exception during parsing leaves the caller with
                // no completion call.
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Input card
        /// <summary>
        /// Handles the reply to a brightness query. A send failure (requestState 2001) is checked
        /// before the state code. A successful reply is parsed into the data layer, and
        /// OnQueryBrightInputCardInfoCompleteEvent is given sp.ParamInt as its id.
        /// </summary>
        public static void AthenaIIService_GetBrightInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The state code is logged even for a send failure, because the 2001 check
                    // comes after this line.
                    logger.Info(String.Format("Query bright informations response, state:{0}", args.bit.StateCode));
                    // UImsg send failed
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            // For a send failure the error text carries the request state, 2001,
                            // instead of the reply's state code.
                            OnQueryBrightInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        // Returning here keeps a send failure from being judged by its state code,
                        // so no second completion call is made.
                        return;
                    }
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // Parsing happens before the SendParamInfo check, so the data layer is
                        // updated even when no completion call can be made.
                        AthenaIIData.DataLayer_QueryBrightInfoResponse(args.bit);
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnQueryBrightInputCardInfoCompleteEvent(true, sp.ParamInt,
                                string.Empty);
                        }
                        else
                        {
                            // This exception is caught below and only logged, so a success reply
                            // without SendParamInfo produces no completion call.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnQueryBrightInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The query handlers only log exceptions; unlike the set handlers, they do not
                // report failure from here.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handles the reply to a brightness set. Nothing is parsed on success, because the values
        /// were supplied by the caller. Unlike the query handler, the catch also reports failure.
        /// </summary>
        public static void AthenaIIService_SetBrightInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set bright informations response, state:{0}", args.bit.StateCode));
                    // UImsg send failed
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnSetBrightInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }
                    // Success is reported with sp.ParamInt as the id. That value is whatever the
                    // sender stored when it built the request.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnSetBrightInputCardInfoCompleteEvent(true, sp.ParamInt,
                                string.Empty);
                        }
                        else
                        {
                            // The catch below recomputes sp from args.arg, which is still not a
                            // SendParamInfo on this path, so no failure call is made either; the
                            // exception is only logged.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnSetBrightInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
                // The catch repeats the SendParamInfo lookup because sp from the try block is out
                // of scope here. The error text uses the reply's state code even when the
                // exception came from elsewhere, for example a missing resource.
                SendParamInfo sp = args.arg as SendParamInfo;
                if (sp != null)
                {
                    // When the FindResource lookup itself was the cause, it throws again here and
                    // the exception leaves this method.
                    OnSetBrightInputCardInfoCompleteEvent(false, sp.ParamInt,
                        String.Format("Operation failed.\r\n{0}{1}",
                        Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                }
            }
        }
        #endregion

        #region Clip input card
        /// <summary>
        /// Handles the reply to a clip query, with the same flow as the brightness query. Send
        /// failure 2001 is checked first, a success reply is parsed into the data layer, and other
        /// state codes produce an error text.
        /// </summary>
        public static void AthenaIIService_GetSignalClipInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Query clip informations response, state:{0}", args.bit.StateCode));
                    // UImsg send failed
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnQueryClipInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // Parsing comes before the completion call, so listeners of
                        // OnQueryClipInputCardInfoCompleteEvent can read the new clip values at
                        // once.
                        AthenaIIData.DataLayer_QueryClipInfoResponse(args.bit);
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnQueryClipInputCardInfoCompleteEvent(true, sp.ParamInt,
                                string.Empty);
                        }
                        else
                        {
                            // Caught below and only logged, so a success reply without
                            // SendParamInfo produces no completion call.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnQueryClipInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // As with the brightness query, an exception only gets logged and the listener
                // receives no failure call.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handles the reply to a clip set.
        /// </summary>
        public static void AthenaIIService_SetSignalClipInfoResponse(RequestArgs args)
        {
            // Follows the brightness-set handler. A send failure and a rejected state code are
            // each reported once through OnSetClipInputCardInfoCompleteEvent. A success reply is
            // reported without parsing.
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set clip informations response, state:{0}", args.bit.StateCode));
                    // UImsg send failed
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnSetClipInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }
                    // Only Command_OK counts as success. An id is taken from ParamInt, so with
                    // ParamInt 3 and Command_OK the completion call gets (true, 3, empty text).
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnSetClipInputCardInfoCompleteEvent(true, sp.ParamInt,
                                string.Empty);
                        }
                        else
                        {
                            // Reaches the catch below, where sp is again null, so this path only
                            // produces a log entry.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sp = args.arg as SendParamInfo;
                        if (sp != null)
                        {
                            OnSetClipInputCardInfoCompleteEvent(false, sp.ParamInt,
                                String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
                // Failure is reported from the catch only when arg is a SendParamInfo. The reply's
                // state code goes into the text even if the exception had another cause.
                SendParamInfo sp = args.arg as SendParamInfo;
                if (sp != null)
                {
                    OnSetClipInputCardInfoCompleteEvent(false, sp.ParamInt,
                        String.Format("Operation failed.\r\n{0}{1}",
                        Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                }
            }
        }
        #endregion
    }
}
