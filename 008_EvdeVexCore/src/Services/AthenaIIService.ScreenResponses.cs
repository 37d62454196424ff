/*
 * Handles the device's replies to screen-related requests and sends one screen pre-operate
 * request, all as part of a static partial service. Every handler follows the same path. It skips
 * a null reply, logs the state code and, on Command_OK, has AthenaIIData parse the reply. It then
 * reads the SendParamInfo attached to the original request to recover the screen ID and other
 * context. Last, it raises a completion event with a success flag and a message. The login steps
 * chain forward: device info, then the signal list, then screen info, then the screens-enabled
 * query. The last step starts the heartbeat timer, raises the login-complete event and sets
 * IsLogined, and any failure along the way reports a failed login instead.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Sends a pre-operate query for one screen. The screen ID is placed both in the request
        /// body and in the SendParamInfo that travels with the request, so the reply handler can
        /// tell which screen the answer belongs to. The log line is written after Request returns.
        /// </summary>
        public static void GetScreenPreOperate(int screenID)
        {
            BIT bit;
            // Incrementing Sequence and building the request inside one lock keeps two concurrent
            // callers from taking the same sequence number. It also keeps the number that is read
            // from differing from the one just set.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetGetPreOperateRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            // Reply handlers cast args.arg back to SendParamInfo, so this object is the only way
            // request-side context such as ScreenID reaches them.
            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;

            Request(new RequestArgs(bit, arg));

            logger.Info("Get screen pre-operate request.");
        }

        /// <summary>
        /// First login step after the device info reply. When args or args.bit is null, nothing
        /// happens at all: no next query and no login event, so a waiting caller hears nothing.
        /// </summary>
        private static void AthenaIIService_QueryAthenaIIDeviceInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Get device infomation response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        // Parsing runs before the branch below so that AthenaIIInfo and related
                        // data are filled in before any follow-up query reads them.
                        AthenaIIData.DataLayer_QueryDeviceInfoResponse(args.bit);
                        #endregion

                        #region create default screen info and get signalist
                        // The application type picks the next login step. ApolloApp builds a
                        // single fixed screen and asks for the Apollo signal list. AthenaIIApp
                        // asks for the ordinary signal list and continues the chain through the
                        // handlers below. DeviceConfigApp finishes login right here. For any other
                        // type, no query is sent and no login event is raised.
                        if (CurrentApplicationType == ApplicationType.ApolloApp)
                        {
                            // Clearing first leaves the fixed screen with ID 1000 as the only
                            // entry in the mapping. It also keeps the Add below from meeting an
                            // existing key 1000 when login runs again.
                            AthenaIIData.ScreenIDScreenInfoMapping.Clear();

                            EvdeVex.Common.Models.ScreenInfo config_init = new Common.Models.ScreenInfo();
                            config_init.ID = 1000;
                            config_init.Name = "MatrixOutput";
                            config_init.URI = "20001000";
                            config_init.AthenaID = "10000001";
                            // The layout is four units across and one down, so this default screen
                            // has 4 × 1 = 4 units in total.
                            config_init.HorizontalNumber = 4;
                            config_init.VerticalNumber = 1;
                            config_init.IsEnabled = true;

                            AthenaIIData.ScreenIDScreenInfoMapping.Add(config_init.ID, config_init);

                            // Passes -1 as given; the value is forwarded unchanged.
                            QueryApolloSignalList(-1);
                        }
                        else if (CurrentApplicationType == ApplicationType.AthenaIIApp)
                        {
                            QuerySignalList();
                        }
                        else if(CurrentApplicationType == ApplicationType.DeviceConfigApp)
                        {
                            // The device-config path skips the signal and screen queries and ends
                            // login with the same three steps the screens-enabled handler uses:
                            // heartbeat timer, success event, then the IsLogined flag.
                            StartTimer(HeartBeatTimeSpan);

                            OnLoginCompleteEvent(true, false, string.Empty);

                            AthenaIIData.IsLogined = true;
                        }
                        #endregion
                    }
                    else
                    {
                        // A non-OK state ends login with a fixed message. The actual state code
                        // appears only in the log line above.
                        OnLoginCompleteEvent(false, false, "Login failed, Unknown error!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or from sending the next query ends login as failed,
                // with the exception message passed to the login event.
                logger.Error(ex.Message, ex);

                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// Scans the I/O boards in order and stops at the first one whose ExType is Echo. It
        /// returns false for an empty list. AthenaIIInfo and its IOBoardList must be non-null,
        /// because a null there throws NullReferenceException from the foreach.
        /// </summary>
        public static bool IsEchoCardContained()
        {
            bool isContain = false;

            foreach (AthenaII_IOBoard ioBoard in AthenaIIData.AthenaIIInfo.IOBoardList)
            {
                if (ioBoard.ExType == EvdeVex.Common.DefineKeys.AthenaII.AthenaII_MotherType.Echo)
                {
                    isContain = true;

                    break;
                }
            }

            return isContain;
        }

        /// <summary>
        /// Second login step, reached on the AthenaII application path. After parsing the signal
        /// list, it asks for screen information using the device's maximum screen count.
        /// </summary>
        private static void AthenaIIService_QuerySignalListResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Get device signal list response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        AthenaIIData.DataLayer_QuerySignalListResponse(args.bit);
                        #endregion

                        #region get screen count
                        // When AthenaIIInfo is null, neither the screen query nor any login event
                        // follows, so login stops without a result.
                        if (AthenaIIData.AthenaIIInfo != null)
                            QueryScreensInfo(AthenaIIData.AthenaIIInfo.ScreenCountMaxValue);
                        #endregion
                    }
                    else
                    {
                        // A non-OK state ends login here with the same fixed message as the other
                        // login steps.
                        OnLoginCompleteEvent(false, false, "Login failed, Unknown error!");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);

                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// Third login step. It parses the screen information and then asks which screens are
        /// enabled, again bounded by ScreenCountMaxValue.
        /// </summary>
        private static void AthenaIIService_QuertyScreenInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screens's infomation response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        AthenaIIData.DataLayer_QueryScreenInfoResponse(args.bit);
                        #endregion

                        #region get screen whether or not is enabled
                        // Unlike the signal-list step, AthenaIIInfo is not null-checked here. A
                        // null value throws, and the catch below reports that message as a login
                        // failure.
                        QueryScreensEnabled(AthenaIIData.AthenaIIInfo.ScreenCountMaxValue);
                        #endregion
                    }
                    else
                    {
                        OnLoginCompleteEvent(false, false, "Login failed, Unknown error!");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);

                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// Final login step. Once the enabled flags are parsed, the session counts as logged in.
        /// </summary>
        private static void AthenaIIService_QuertyScreensEnabledResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screen is enabled response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis result data
                        AthenaIIData.DataLayer_QueryScreenEnabledResponse(args.bit);
                        #endregion

                        #region start heartbeat and notice login is complete
                        // The heartbeat starts before the success event is raised, so it is
                        // already running when subscribers react to the completed login.
                        StartTimer(HeartBeatTimeSpan);

                        OnLoginCompleteEvent(true, false, string.Empty);

                        // The flag is set last, after the event has been raised.
                        AthenaIIData.IsLogined = true;
                        #endregion
                    }
                    else
                    {
                        OnLoginCompleteEvent(false, false, "Login failed, Unknown error!");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);

                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// One reply type serves three callers. The data is parsed once, and QueryType in the
        /// request context picks which completion event fires: screen page, basemap or add-screen.
        /// Any other QueryType, or a missing SendParamInfo, stores the data but raises no event.
        /// </summary>
        private static void AthenaIIService_QuertyScreenDetailInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screen detail infomation response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis reaponse data
                        AthenaIIData.DataLayer_QueryScreenDetailInfoResponse(args.bit);

                        // Parsing above runs even when this cast fails, so the data layer is
                        // updated whether or not anyone is told.
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            switch (param.QueryType)
                            {
                                case QueryDeviceType.Screen_ScreenPage:
                                    OnQueryScreenDetailInfoCompleteEvent(true, param.ScreenID, string.Empty);

                                    break;
                                case QueryDeviceType.Screen_Basemap:
                                    OnQueryBasemapScreenInfoCompleteEvent(true, param.ScreenID, string.Empty);

                                    break;
                                case QueryDeviceType.Screen_AddScreen:
                                    OnQueryScreenDisplayInfoCompleteEvent(true, param.ScreenID, string.Empty);

                                    break;
                                default:
                                    break;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region query failed
                        // On failure Screen_ScreenPage, Screen_Basemap and Screen_AddScreen are
                        // reported.
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            switch (param.QueryType)
                            {
                                case QueryDeviceType.Screen_ScreenPage:
                                    // The message is "Operation failed.", a line break, the text
                                    // of the DataLayer_ErrorCode resource, and then the state code
                                    // with no separator. Any spacing must therefore come from the
                                    // resource text. In this handler the switch has no default
                                    // case, so other query types get no failure event.
                                    OnQueryScreenDetailInfoCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));

                                    break;
                                case QueryDeviceType.Screen_Basemap:
                                    OnQueryBasemapScreenInfoCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));

                                    break;
                                case QueryDeviceType.Screen_AddScreen:
                                    OnQueryScreenDisplayInfoCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));

                                    break;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch only logs. An exception here, for example from FindResource when a
                // resource key is missing, leaves the caller without any completion event.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Parses every window of a screen. BoolParam in the request context then picks between two
        /// outcomes: a true value hands the screen ID to AthenaIIData.NotifyScreenWindows, and a
        /// false value raises the query-complete event.
        /// </summary>
        private static void AthenaIIService_QuertyScreenWindowsResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screen all windows response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        AthenaIIData.DataLayer_QueryScreenWindowsResponse(args.bit);
                        #endregion

                        #region notify screen property window is ready
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            if (param.BoolParam)
                            {
                                AthenaIIData.NotifyScreenWindows(param.ScreenID);
                            }
                            else
                            {
                                OnQueryScreenWindowsCompleteEvent(true, param.ScreenID, string.Empty);
                            }
                        }
                        else
                        {
                            // This throw lands in the catch at the end of the method, which only
                            // logs the unknown-error text. No completion event reaches any caller
                            // on this path.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region query param passed ScreenID
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            // On failure, a missing SendParamInfo raises nothing and throws
                            // nothing, unlike the success branch.
                            OnQueryScreenWindowsCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Parses the logical names of a screen and reports completion for the requested screen ID.
        /// Same pattern as the windows query, but without the BoolParam choice.
        /// </summary>
        private static void AthenaIIService_QuertyScreenLogicalNameResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screen logical names response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        AthenaIIData.DataLayer_QueryScreenLogicalNamesResponse(args.bit);
                        #endregion

                        #region notify screen property window is ready
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            OnQueryScreenNamesCompleteEvent(true, param.ScreenID, string.Empty);
                        }
                        else
                        {
                            // A missing request context on success becomes a logged exception
                            // only; no names-complete event fires.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region query param passed ScreenID
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            OnQueryScreenNamesCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// A set reply carries nothing to parse. Both outcomes echo the request's ScreenID and
        /// ParamInt back to subscribers.
        /// </summary>
        private static void AthenaIIService_SetScreenLogicalNameResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set screen logical names response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region get send param and notify user operation complete
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            // On success the fourth argument is the ParamString sent with the
                            // request.
                            OnSetScreenNamesCompleteEvent(true, param.ScreenID, param.ParamInt, param.ParamString);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region get args and notify user operation failed
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            // On failure the same fourth argument carries the error message
                            // instead of ParamString, so subscribers must read it according to the
                            // success flag.
                            OnSetScreenNamesCompleteEvent(false, param.ScreenID, param.ParamInt, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opening a window is the one operation whose success event takes its device ID, screen
        /// URI, screen ID and window data from the parsed reply rather than from the request. The
        /// requested WinInfo goes into the parser together with the reply.
        /// </summary>
        private static void AthenaIIService_OpenScreenWindowResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Open screen window response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region anlysis response data
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            // When the parser returns null, the throw below is only logged and no
                            // open-window event fires.
                            var data = AthenaIIData.DataLayer_OpenScreenWindowResponse(args.bit, infoArg.WinInfo);

                            if (data != null)
                            {
                                OnOperateScreenCompleteEvent(true, data.AthenaID, data.ScreenURI, data.ScreenID, string.Empty, string.Empty, data, ScreenOperationType.OpenWindow);
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region notify user operation failed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {

                            // On failure the request's own DeviceID, ScreenURI, ScreenID and
                            // WinInfo fill the slots that the parsed data fills on success.
                            OnOperateScreenCompleteEvent(false, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), infoArg.WinInfo, ScreenOperationType.OpenWindow);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Closing a window parses the reply first, then reports the request's own identifiers and
        /// WinInfo tagged as CloseWindow.
        /// </summary>
        private static void AthenaIIService_CloseScreenWindowResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Close screen window response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        // Parsing happens before the SendParamInfo check, so the data layer is
                        // updated even when the later throw leaves callers without an event.
                        AthenaIIData.DataLayer_CloseScreenWindowResponse(args.bit);

                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(true, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Empty, infoArg.WinInfo, ScreenOperationType.CloseWindow);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region notify user operation failed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(false, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), infoArg.WinInfo, ScreenOperationType.CloseWindow);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Closing all windows needs no reply parsing. Both outcomes report the request context
        /// tagged as CloseAllWindows.
        /// </summary>
        private static void AthenaIIService_CloseAllScreenWindowsResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Close all screen windows response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region notify user close all passed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            // WinInfo from the request is passed through unchanged, whatever it
                            // holds for a close-all request.
                            OnOperateScreenCompleteEvent(true, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Empty, infoArg.WinInfo, ScreenOperationType.CloseAllWindows);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region notify user close all failed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(false, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), infoArg.WinInfo, ScreenOperationType.CloseAllWindows);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Changing window parameters has no reply parsing. The request context is echoed, tagged
        /// as ModifyWindow, in the same shape as the close handlers.
        /// </summary>
        private static void AthenaIIService_ModifyWinParamResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Modify screen's window parameter response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region notify user modify passed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(true, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Empty, infoArg.WinInfo, ScreenOperationType.ModifyWindow);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region notify user modify failed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(false, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), infoArg.WinInfo, ScreenOperationType.ModifyWindow);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Changing a window's signal follows the same pattern, tagged as ModifyWinSignal.
        /// </summary>
        private static void AthenaIIService_ModifyWinSignalResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Modify screen's window signal response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region notify user operation is passed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(true, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Empty, infoArg.WinInfo, ScreenOperationType.ModifyWinSignal);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region notify user operation is failed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(false, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, string.Empty, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), infoArg.WinInfo, ScreenOperationType.ModifyWinSignal);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Changing window stacking order follows the same pattern, tagged as ModifyZIndex.
        /// </summary>
        private static void AthenaIIService_ModifyWinZIndexResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Modify screen's window zindex response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region notify user operation is passed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            // This is the only operation that fills the fifth argument, with the
                            // request's ZIndexCmd; all the others pass an empty string there.
                            // Subscribers can use it to learn which stacking command completed.
                            OnOperateScreenCompleteEvent(true, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, infoArg.ZIndexCmd, string.Empty, infoArg.WinInfo, ScreenOperationType.ModifyZIndex);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region notify user operation is failed
                        var infoArg = args.arg as SendParamInfo;

                        if (infoArg != null)
                        {
                            OnOperateScreenCompleteEvent(false, infoArg.DeviceID, infoArg.ScreenURI, infoArg.ScreenID, infoArg.ZIndexCmd, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode), infoArg.WinInfo, ScreenOperationType.ModifyZIndex);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Setting screen information has no reply parsing. Both outcomes report the
        /// ScreenInformation object that was sent, with its ID as the screen ID.
        /// </summary>
        private static void AthenaIIService_SetScreenInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set screen information response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region get send param and notify user operation is complete
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            // ScreenInfomation must be set on the request. A null value throws
                            // NullReferenceException, which the catch only logs, so no event
                            // fires.
                            OnSetScreenInfoCompleteEvent(true, param.ScreenInfomation.ID, param.ScreenInfomation, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region get send param and notify user operation failed
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            OnSetScreenInfoCompleteEvent(false, param.ScreenInfomation.ID, param.ScreenInfomation, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Parsing the logical-to-physical mapping needs the screen's existing ScreenInfo. That is
        /// looked up by the requested screen ID before the reply is read.
        /// </summary>
        private static void AthenaIIService_QueryLogicalPhysicalMappingResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screen mapping information response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region get send param and notify user operation is complete
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            ScreenInfo screenInfo = null;

                            if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(param.ScreenID))
                            {
                                screenInfo = AthenaIIData.ScreenIDScreenInfoMapping[param.ScreenID];
                            }

                            // For an unknown screen ID, the reply is never parsed. A failure event
                            // with null info and an empty message is raised even though the device
                            // answered OK.
                            if (screenInfo == null)
                            {
                                OnQueryScreenLogicalMappingCompleteEvent(false, param.ScreenID, null, string.Empty);

                                return;
                            }

                            // The parser builds its result from both the reply and the stored
                            // screen info, and that result is what success subscribers receive.
                            var info = AthenaIIData.DataLayer_QueryScreenLogicalPhysicalResponse(args.bit, screenInfo);

                            OnQueryScreenLogicalMappingCompleteEvent(true, param.ScreenID, info, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region get send param and notify user operation failed
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            // On failure an event fires only when the request carried either
                            // ScreenInfomation or a non-empty DeviceID. The stored info is echoed
                            // back when present, otherwise null. With neither set, no event fires.
                            if (param.ScreenInfomation != null)
                            {
                                OnQueryScreenLogicalMappingCompleteEvent(false, param.ScreenID, param.ScreenInfomation, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                            }
                            else if (!string.IsNullOrEmpty(param.DeviceID))
                            {
                                OnQueryScreenLogicalMappingCompleteEvent(false, param.ScreenID, null, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                            }
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Setting the mapping has no reply parsing. Both outcomes echo the LogicalPhysicalMapping
        /// that was sent, so subscribers learn which mapping the result refers to.
        /// </summary>
        private static void AthenaIIService_SetLogicalPhysicalMappingResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set screen mapping information response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region get send param and notify user operation is complete
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            OnSetScreenLogicalMappingCompleteEvent(true, param.ScreenID, param.LogicalPhysicalMapping, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region get send param and notify user operation failed
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            OnSetScreenLogicalMappingCompleteEvent(false, param.ScreenID, param.LogicalPhysicalMapping, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Display information is parsed with the requested screen ID passed alongside the reply.
        /// The same OnQueryScreenDisplayInfoCompleteEvent is also raised by the detail-info handler
        /// for Screen_AddScreen, so subscribers may hear it from either reply.
        /// </summary>
        private static void AthenaIIService_QueryScreenDisplayInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query screen display information response, state:{0}", args.bit.StateCode));

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        #region analysis response data
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            // The SendParamInfo check comes before parsing here, so without it
                            // nothing is parsed and the unknown-error throw is only logged.
                            AthenaIIData.DataLayer_QueryScreenDisplayInfoResponse(args.bit, param.ScreenID);

                            OnQueryScreenDisplayInfoCompleteEvent(true, param.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region get send param and notify user operation is failed
                        var param = args.arg as SendParamInfo;

                        if (param != null)
                        {
                            OnQueryScreenDisplayInfoCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
    }
}
