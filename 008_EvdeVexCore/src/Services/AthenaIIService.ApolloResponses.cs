/*
 * Handles the replies and unsolicited notifications that arrive from the Apollo side of the
 * connection, each as a callback that receives a RequestArgs. Every handler first requires both
 * args and its bit payload to be non-null, logs the state code, and treats a StateCode of 200 as
 * success; some also require a requestState of 2000. On success most handlers pass the payload to
 * AthenaIIData, which parses it into the shared data layer, and then raise a completion or notify
 * event. When a handler needs the screen, slot or value that was sent, it reads them from the
 * request's SendParamInfo in args.arg. Exceptions are caught and logged rather than rethrown, and
 * the signal-list reply also completes login the first time it succeeds.
 */
namespace EvdeVex.Core.Services
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;

    using EvdeVex.Core.Datas;
    using EvdeVex.Common.Models;
    using EvdeVex.Common.LoggerManager;
    using EvdeVex.Core.Utilitys;
    using EvdeVex.Connection.Utilitys;

    #endregion

    #region Service

    /// <summary>
    /// Athena II Service For Manage Services
    /// </summary>
    public static partial class AthenaIIService
    {
        #region Delegates

        /// <summary>
        /// Reset signal list information callback
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_ApolloResetSignalListResponse(RequestArgs args)
        {
            try
            {
                // If either args or args.bit is null the handler returns quietly, without logging
                // and without raising any event.
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Reset Apollo signal list response, state:{0}", args.bit.StateCode));

                    // Both checks must pass: the request-level requestState of 2000 and the device
                    // StateCode of 200. On success the signal list is queried again with -1, so a
                    // fresh list follows the reset.
                    if (2000 == args.requestState && 200 == args.bit.StateCode)
                    {
                        AthenaIIService.QueryApolloSignalList(-1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged. No completion event exists for the reset, so listeners learn of it
                // only through the follow-up signal-list query.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Set logical and physical mapping callback
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_SetLogicalInputMappingResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Set logical and physical mapping response, state:{0}", args.bit.StateCode));

                    // Only the device StateCode is checked here. Unlike the reset handler,
                    // requestState is not tested.
                    if (200 == args.bit.StateCode)
                    {
                        // The mapping raised on success is not parsed from the reply. It is the
                        // Dictionary<int, int> that was sent as ObjectParam of the request's
                        // SendParamInfo, echoed back to listeners.
                        var param = args.arg as SendParamInfo;
                        if (null != param)
                        {
                            Dictionary<int, int> mapping = param.ObjectParam as Dictionary<int, int>; 
                            // If ObjectParam is not a Dictionary<int, int>, the cast gives null
                            // and the set is reported as failed, even though the device returned
                            // 200.
                            if (mapping != null)
                            {
                                OnSetApolloLogicalMappingCompleteEvent(true, string.Empty, mapping);
                            }
                            else
                            {
                                OnSetApolloLogicalMappingCompleteEvent(false, "Unknown Error", mapping);
                            }
                        }
                        else
                        {
                            OnSetApolloLogicalMappingCompleteEvent(false, "Unknown Error", null);
                        }
                    }
                    else
                    {
                        // The failure text joins the localized "DataLayer_ErrorCode" resource and
                        // the numeric state on a second line. For example, a state of 500 ends
                        // with the resource text followed by "500". FindResource throws when the
                        // key is missing, and that exception is caught and logged below.
                        OnSetApolloLogicalMappingCompleteEvent(false, string.Format("Set logical and physical mapping failed,\r\n" +
                                                            "{0}{1}",
                                                            Application.Current.FindResource("DataLayer_ErrorCode"),
                                                            args.bit.StateCode), null);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Get screen all window information inorder to display
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_QueryOutput2LogicalInputMapResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Query screen all windows response, state:{0}", args.bit.StateCode));

                    if (200 == args.bit.StateCode)
                    {
                        // The payload is parsed into AthenaIIData before any event is raised, so
                        // listeners that read the data layer see the new output-to-logical
                        // mapping.
                        AthenaIIData.DataLayer_QueryOutput2LogicalInputMapResponse(args.bit);

                        // BoolParam on the request selects the follow-up. When true, the windows
                        // of param.ScreenID are refreshed through
                        // AthenaIIData.NotifyScreenWindows. When false,
                        // OnQueryApolloOutput2LogicalCompleteEvent reports success for that
                        // screen.
                        var param = args.arg as SendParamInfo;
                        if (null != param)
                        {
                            // Notify ui refresh display
                            if(param.BoolParam)
                            {
                                AthenaIIData.NotifyScreenWindows(param.ScreenID);
                            }
                            else
                            {
                                OnQueryApolloOutput2LogicalCompleteEvent(true, param.ScreenID, string.Empty);
                            }
                        }
                        else
                        {
                            // A missing SendParamInfo throws a localized error that the catch
                            // below only logs. No event fires in this case, although the data
                            // layer has already been updated.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }  
                    }
                    else
                    {
                        // A non-200 reply is reported through OnQueryScreenWindowsCompleteEvent
                        // with the text "Error". If the request carried no SendParamInfo, nothing
                        // is raised.
                        var param = args.arg as SendParamInfo;
                        if (null != param)
                        {
                            OnQueryScreenWindowsCompleteEvent(false, param.ScreenID, "Error");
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
        /// Query signal list information callback
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_QueryApolloSignalListResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Query signal list informations response, state:{0}", args.bit.StateCode));

                    if (200 == args.bit.StateCode)
                    {
                        // The signal list is parsed into the data layer before either branch below
                        // runs, so every event raised afterwards sees the updated list.
                        AthenaIIData.DataLayer_QueryApolloSignalListResponse(args.bit);

                        // IsLogined separates the first successful list reply from later ones. The
                        // first reply starts the heartbeat timer with HeartBeatTimeSpan, raises
                        // login success, and only then sets the flag. A login listener that reads
                        // IsLogined during the event therefore still sees false.
                        if(!AthenaIIData.IsLogined)
                        {
                            StartTimer(AthenaIIService.HeartBeatTimeSpan);
                            OnLoginCompleteEvent(true, false, string.Empty);
                            AthenaIIData.IsLogined = true;
                        }
                        else
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            // A request whose SendParamInfo has ScreenID 1000 is answered with
                            // OnQueryInputCardInfoCompleteEvent, carrying its SlotID and ScreenID.
                            // Any other request, including one with no SendParamInfo, raises the
                            // input-card state event with null instead of a list.
                            if (null != param && param.ScreenID == 1000)
                            {
                                OnQueryInputCardInfoCompleteEvent(true, param.SlotID, param.ScreenID, string.Empty);
                            }
                            else
                            {
                                OnNotifyInputcardStateCompleteEvent(null);    
                            }
                        }
                    }
                    else
                    {
                        // A non-200 reply is always reported as a login failure with the localized
                        // error-code text, whether or not login already completed.
                        OnLoginCompleteEvent(false, false, string.Format("Query signal list informations failed,\r\n" +
                                                            "{0}{1}",
                                                            Application.Current.FindResource("DataLayer_ErrorCode"),
                                                            args.bit.StateCode));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Any exception, including one from the data-layer parse or an event handler, is
                // also raised as a login failure carrying the exception message.
                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// Notify message when Inputcard state changed
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_NOTIFY_MatrixInputCardSTATEResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Receive inputcard state change message, state:{0}", args.bit.StateCode));

                    if (200 == args.bit.StateCode)
                    {
                        // A new list is filled by the data layer through ref and then handed to
                        // listeners. Notifications with a non-200 state are logged and dropped
                        // without an event.
                        List<SignalInfo> signalList = new List<SignalInfo>();
                        AthenaIIData.DataLayer_NOTIFY_MatrixInputCardSTATEResponse(args.bit, ref signalList);
                        OnNotifyInputcardStateCompleteEvent(signalList);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // A parse or handler exception here is raised to listeners through the
                // login-complete event as a failure with the exception text.
                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// This notify message contains current logical and physical mapping information.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_NOTIFY_LogicalPhysicalMappingResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Receive inputcard state change message, state:{0}", args.bit.StateCode));

                    if (200 == args.bit.StateCode)
                    {
                        // The mapping is built the same way as the input-card list: an empty
                        // dictionary is filled through ref and then raised. A non-200 notification
                        // raises nothing.
                        Dictionary<int, int> mapping = new Dictionary<int,int>();
                        AthenaIIData.DataLayer_NOTIFY_LogicalPhysicalMappingResponse(args.bit, ref mapping);
                        OnNotifyLogicalPhysicalMappingComplateEvent(mapping);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // As in the input-card notification, an exception is reported through the
                // login-complete event rather than a mapping event.
                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// Apollo scene notify response.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_ApolloSceneNotifyResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(String.Format("Apollo scene notify, state:{0}", args.bit.StateCode));

                    if (200 == args.bit.StateCode)
                    {
                        // These defaults (id -1 and empty name and label) are the values raised if
                        // the data layer leaves the ref arguments unchanged.
                        int id = -1;
                        string name = string.Empty;
                        string label = string.Empty;
                        AthenaIIData.DataLayer_ApolloSceneNotifyResponse(args.bit, ref id, ref name, ref label);
                     
                        OnNotifySceneComplateEvent(id, name, label);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged. Unlike the mapping and input-card notifications, a failure here
                // raises no login event.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// This notify message contains current logical and physical mapping information.
        /// </summary>
        /// <param name="args"></param>
        public static void AthenaIIService_ApolloSignalInfoNotifyResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Receive inputcard state change message, state:{0}", args.bit.StateCode));

                    if (200 == args.bit.StateCode)
                    {
                        // This signal-info notification is parsed with the same logical-physical
                        // mapping routine and raises the same mapping event as the NOTIFY handler
                        // above. Listeners therefore receive both through
                        // OnNotifyLogicalPhysicalMappingComplate and cannot tell them apart.
                        Dictionary<int, int> mapping = new Dictionary<int, int>();
                        AthenaIIData.DataLayer_NOTIFY_LogicalPhysicalMappingResponse(args.bit, ref mapping);
                        OnNotifyLogicalPhysicalMappingComplateEvent(mapping);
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
        /// Set Apollo channel name response message
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_ApolloSetChannelNameResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    logger.Info(String.Format("Set Apollo channle name response, state:{0}", args.bit.StateCode));

                    // Both requestState 2000 and StateCode 200 are required. On success the event
                    // carries the ScreenID and ParamString that were sent with the request, not
                    // values read from the reply.
                    if (2000 == args.requestState && 200 == args.bit.StateCode)
                    {
                        var param = args.arg as SendParamInfo;
                        
                        if (null != param)
                        {
                            // Modify channel name complete event
                            if (null != OnModifyChannelNameComplete)
                            {
                                // Raised only when there is a subscriber and the request carried a
                                // SendParamInfo. A failed set raises no event at all.
                                OnModifyChannelNameComplete(true, param.ScreenID, param.ParamString);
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
        /// Notify message when IP CTRLER notify the channel alias
        /// </summary>
        /// <param name="args"></param>
        private static void AthenaIIService_ApolloNotifyChannelNameResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    // No log line is written for this notification, and requestState is not
                    // checked. The id and name come from the reply payload and are raised through
                    // the same OnModifyChannelNameComplete event that a local rename uses, always
                    // with success true.
                    if (200 == args.bit.StateCode)
                    {
                        int id = -1;
                        string name = string.Empty;
                        AthenaIIData.DataLayer_ApolloNotifyChannelNameResponse(args.bit, ref id, ref name);

                        // Notify
                        if (null != OnModifyChannelNameComplete)
                        {
                            OnModifyChannelNameComplete(true, id, name);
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
        /// Records in IsAllPreview whether the last signal-preview query succeeded and, on 200,
        /// loads the preview list into the data layer. The flag is set before parsing, so it stays
        /// true if parsing throws. It is left unchanged when args or bit is null.
        /// </summary>
        private static void AthenaIIService_QuerySignalPreviewInfoResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    if (200 == args.bit.StateCode)
                    {
                        IsAllPreview = true;
                        // Parse failures are only logged, so preview data may be partial while
                        // IsAllPreview reads true.
                        AthenaIIData.DataLayer_GetSignalPreviewListInfoResponse(args.bit);
                    }
                    else
                    {
                        IsAllPreview = false;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// On a 200 reply, loads the Apollo logical-physical mapping into the data layer. No event
        /// is raised, and any other state is ignored without logging.
        /// </summary>
        private static void AthenaIIService_GetApolloLPMappingResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    if (200 == args.bit.StateCode)
                    {
                        AthenaIIData.DataLayer_GetApolloLPMappingResponse(args.bit);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reports the result of a mapping change through OnChangeApolloLPMappingComplete, and only
        /// when that event has subscribers.
        /// </summary>
        private static void AthenaIIService_SetApolloLPMappingResponse(RequestArgs args)
        {
            try
            {
                if (null != args && null != args.bit)
                {
                    if (200 == args.bit.StateCode)
                    {
                        var param = args.arg as SendParamInfo;

                        // If a 200 reply arrives without a SendParamInfo, no event is raised.
                        if (null != param)
                        {
                            // On success, listeners receive the list that was sent as ObjectParam
                            // with the request. It is null if ObjectParam is not a
                            // List<ApolloSignalMappingInfo>.
                            List<ApolloSignalMappingInfo> infos = param.ObjectParam as List<ApolloSignalMappingInfo>;

                            if (null != OnChangeApolloLPMappingComplete)
                            {
                                OnChangeApolloLPMappingComplete(true, infos, null);
                            }
                        }
                    }
                    else
                    {
                        // A non-200 state reports failure with a null list and the message "Change
                        // error!".
                        if (null != OnChangeApolloLPMappingComplete)
                        {
                            OnChangeApolloLPMappingComplete(false, null, "Change error!");
                        }
                    }
                }
                else
                {
                    if (null != OnChangeApolloLPMappingComplete)
                    {
                        OnChangeApolloLPMappingComplete(true, null, "Change error!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including any thrown by an event subscriber, are only logged. The
                // caller receives no further completion event.
                logger.Error(ex.Message, ex);
            }
        }

        #endregion Delegates

        #region Events

        /// <summary>
        /// On query apollo scene list complate event
        /// </summary>
        public static event QueryComplete OnQueryApolloSceneListInfoComplate;

        /// <summary>
        /// On query apollo output to logical input mapping complate event
        /// </summary>
        public static event QueryComplete OnQueryApolloOutput2LogicalComplete;

        /// <summary>
        /// On query apollo screen display infomations complete event
        /// </summary>
        public static event QueryScreenDisplayInfoComplete OnQueryApolloScreenDisplayInfoComplete;

        /// <summary>
        /// On set apollo output display infomations complete event
        /// </summary>
        public static event QueryScreenDisplayInfoComplete OnSetApolloOutputInfoComplete;

        /// <summary>
        /// On Set Apollo Logical Mapping complate event
        /// </summary>
        public static event SetApolloLogicalMappingComplete OnSetApolloLogicalMappingComplete;

        /// <summary>
        /// On add apollo scene informations complate event
        /// </summary>
        public static event OperateComplate OnSaveApolloSceneInfoComplate;

        /// <summary>
        /// On add logical signal informations complate event
        /// </summary>
        public static event OperateComplate OnAddLogicalSignalComplete;

        /// <summary>
        /// On edit logical signal informations complate event
        /// </summary>
        public static event OperateComplate OnEditLogicalSignalComplete;

        /// <summary>
        /// On delete logical signal informations complate event
        /// </summary>
        public static event QueryComplete OnDeleteLogicalSignalComplete;

        /// <summary>
        /// On modify channel name complete event
        /// </summary>
        public static event QueryComplete OnModifyChannelNameComplete;

        /// <summary>
        /// Notify inputcard state changed complete event
        /// </summary>
        public static event NotifyInputcardStateMessageComplate OnNotifyInputcardStateComplete;

        /// <summary>
        /// Notify logical and physical mapping changed complete event
        /// </summary>
        public static event NotifyLogicalPhysicalMappingComplate OnNotifyLogicalPhysicalMappingComplate;

        /// <summary>
        /// Notify scene changed complete event
        /// </summary>
        public static event NotifySceneComplate OnNotifySceneComplate;

        #endregion
    }

    #endregion
}
