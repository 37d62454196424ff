/*
 * Builds Apollo scene, logical input, channel and preview requests for the device, and handles the
 * device's replies for scenes, output display and logical input signals. Each request method takes
 * the next sequence number under SequenceLocker and builds a BIT frame with the current TokenID.
 * Most attach a SendParamInfo holding the values the matching reply handler needs, then pass both
 * to Request. Each response handler checks its RequestArgs, logs the device state code, and tests
 * BITStateCode.Command_OK; most also test the request state. On success it updates AthenaIIData
 * and raises a completion event. Exceptions inside a handler, including the ones it throws itself,
 * end in its catch block and are only logged.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using System.Windows;
using System.Collections.Concurrent;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// Athena II Core Services.
    /// </summary>
    public static partial class AthenaIIService
    {
        #region Set Input2ChannelList

        /// <summary>
        /// Set logical and physical mapping.
        /// </summary>
        /// <param name="physicalLogicalMapping">physicalLogicalMapping.</param>
        public static void SetLogicalInputMapping(Dictionary<int, int> physicalLogicalMapping)
        {
            // The frame is declared outside the lock so that only numbering and frame building are
            // serialized; Request and logging run after the lock is released.
            BIT bit;
            // Incrementing and building under one lock gives each frame its own sequence number.
            // Without it, two callers starting from 40 could both increment and then both build
            // with 42.
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetSetLogicalInputMappingRequest(Sequence, AthenaIIData.TokenID, physicalLogicalMapping);
            }
            var sendParam = new SendParamInfo();
            // The mapping is also kept in ObjectParam, so the values that went into the frame stay
            // available with the request's arguments.
            sendParam.ObjectParam = physicalLogicalMapping;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Set logical and physical mapping request.");
        }

        #endregion

        #region Save Apollo Scene Information

        /// <summary>
        /// Save apollo scene information request.
        /// </summary>
        /// <param name="scene">SceneInfo.</param>
        /// <param name="isOverride">Is override.</param>
        public static void SaveApolloSceneInfo(SceneInfo scene, bool isOverride = false)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                // isOverride is encoded into the frame and also kept in BoolParam. The save
                // handler reads BoolParam back to choose the "override" label and passes it to
                // DataLayer_SaveApolloSceneInfoResponse.
                bit = BITBuildRequest.GetSaveApolloSceneInfoRequest(Sequence, AthenaIIData.TokenID, scene, isOverride);
            }
            var sendParam = new SendParamInfo();
            // The save handler raises its completion event with this same ObjectParam on both
            // success and failure, so listeners get back the scene they asked to save.
            sendParam.ObjectParam = scene;
            sendParam.BoolParam = isOverride;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Save apollo scene information request.");
        }

        #endregion

        #region Apply Apollo Scene Information

        /// <summary>
        /// Apply apollo scene information request.
        /// </summary>
        /// <param name="scene">SceneInfo.</param>
        public static void ApplyApolloSceneInfo(SceneInfo scene)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetApplyApolloSceneInfoRequest(Sequence, AthenaIIData.TokenID, scene);
            }
            var sendParam = new SendParamInfo();
            // The apply handler casts ObjectParam back to SceneInfo and reports scene.ID. If the
            // value is not a SceneInfo, the handler raises no event.
            sendParam.ObjectParam = scene;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Apply apollo scene information request.");
        }

        #endregion

        #region Edit Apollo Scene Information

        /// <summary>
        /// Edit apollo scene information request.
        /// </summary>
        /// <param name="scene">SceneInfo.</param>
        public static void EditApolloSceneInfo(SceneInfo scene, EditDeviceType type, Object parameter)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                // The edit type and parameter go into the frame. The handler later uses EditType
                // to decide between the rename and delete completion events.
                bit = BITBuildRequest.GetEditApolloSceneInfoRequest(Sequence, AthenaIIData.TokenID, scene, type, parameter);
            }
            var sendParam = new SendParamInfo();
            sendParam.ObjectParam = scene;
            sendParam.EditType = type;
            // The scene ID is copied to ParamInt because the delete completion event reports this
            // integer, not the scene object.
            sendParam.ParamInt = scene.ID;
            // parameter must be a string or null. Any other type makes this cast throw
            // InvalidCastException, and the request never reaches Request.
            sendParam.ParamString = (String)parameter;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Edit apollo scene information request.");
        }

        #endregion

        #region Add Logical Input Signal

        /// <summary>
        /// Add logical input signal information request.
        /// </summary>
        /// <param name="physicalInputSignalID">Physical input signal id.</param>
        /// <param name="logicalInputSignal">Logical input signal devices information.</param>
        public static void AddLogicalInputSignal(int physicalInputSignalID, SignalInfo logicalInputSignal)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                // physicalInputSignalID and the signal are encoded into the frame. Only the
                // signal's name and the object are needed again when the reply arrives.
                bit = BITBuildRequest.GetApolloAddLogicalInputRequest(Sequence, AthenaIIData.TokenID ,physicalInputSignalID, logicalInputSignal);
            }
            var sendParam = new SendParamInfo();
            sendParam.ParamInt = physicalInputSignalID;
            sendParam.ObjectParam = logicalInputSignal;
            // logicalInputSignal must be non-null because its Name is read here. The add handler
            // passes this name to DataLayer_AddLogicalInputResponse, which returns the new logical
            // ID.
            sendParam.ParamString = logicalInputSignal.Name;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Add logical input signal information request.");
        }

        #endregion

        #region Edit Logical Input Signal

        /// <summary>
        /// Edit logical input signal information request.
        /// </summary>
        /// <param name="logicalInputSignal">Logical input signal devices information.</param>
        public static void EditLogicalInputSignal(int logicalSignalID, int physicalInputSignalID, SignalInfo logicalInputSignal)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                // The frame carries both IDs. physicalInputSignalID is not kept in the
                // SendParamInfo, so the reply handling cannot see it.
                bit = BITBuildRequest.GetApolloEditLogicalInputRequest(Sequence, AthenaIIData.TokenID, logicalSignalID, physicalInputSignalID, logicalInputSignal);
            }
            var sendParam = new SendParamInfo();
            sendParam.ObjectParam = logicalInputSignal;
            // logicalSignalID is the key the edit handler overwrites in
            // AthenaIIData.LogicalSignalInfoList with ObjectParam once the device accepts the
            // change.
            sendParam.ParamInt = logicalSignalID;
            sendParam.ParamString = logicalInputSignal.Name;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Edit logical input signal information request.");
        }

        #endregion

        #region Query Apollo LP Mapping Information

        /// <summary>
        /// Get logical input signal mapping information request.
        /// </summary>
        public static void QueryApolloLPMappingInfo()
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetApolloLPMappingRequest(Sequence, AthenaIIData.TokenID);
            }
            // An empty SendParamInfo is still attached, so args.arg carries a SendParamInfo even
            // though no field is set.
            var sendParam = new SendParamInfo();
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Get logical input signal mapping information request.");
        }

        #endregion

        #region Set Logical Input Signal Mapping Information

        /// <summary>
        /// Set logical input signal mapping information request.
        /// </summary>
        /// <param name="LogicalPhysicalMappingList">Logical input signal mapping information list.</param>
        public static void SetLogicalInputSignalMapping(List<ApolloSignalMappingInfo> LogicalPhysicalMappingList)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.SetApolloLogicalInputMappingRequest(Sequence, AthenaIIData.TokenID, LogicalPhysicalMappingList);
            }
            var sendParam = new SendParamInfo();
            // The list passed in is kept in ObjectParam alongside the frame that encodes it.
            sendParam.ObjectParam = LogicalPhysicalMappingList;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Set logical input signal mapping information request.");
        }

        #endregion

        #region Delete Logical Input Signal

        /// <summary>
        /// Delete logical input signal information request.
        /// </summary>
        /// <param name="logicalSignalID">Logical id.</param>
        public static void DeleteLogicalInputSignal(int logicalSignalID, int physicalInputSignalID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetApolloDeleteLogicalInputRequest(Sequence, AthenaIIData.TokenID, logicalSignalID, physicalInputSignalID);
            }
            var sendParam = new SendParamInfo();
            // Only the logical ID is kept. The delete handler removes that key from
            // LogicalSignalInfoList and reports it in its events.
            sendParam.ParamInt = logicalSignalID;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Delete logical input signal information request.");
        }

        #endregion

        #region Set Signal List

        /// <summary>
        /// Set signal list info request.
        /// </summary>
        /// <param name="signalInfoList">Signal information list.</param>
        public static void SetApolloSignalListInfo(List<SignalInfo> signalInfoList)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.SetApolloAthenaIISignalListRequest(Sequence, AthenaIIData.TokenID, signalInfoList);
            }
            // No SendParamInfo is attached here; the RequestArgs is built from the frame alone.
            Request(new RequestArgs(bit));
            logger.Info("Set signal list info request.");
        }

        #endregion

        #region Set Signal List Reset

        /// <summary>
        /// Set apollo signal list reset request.
        /// </summary>
        public static void SetApolloSignalListReset()
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                // The reset request carries no data beyond the sequence number and token, so no
                // SendParamInfo is attached.
                bit = BITBuildRequest.SetApolloSignalListResetRequest(Sequence, AthenaIIData.TokenID);
            }
            Request(new RequestArgs(bit));
            logger.Info("Set apollo signal list reset request.");
        }

        #endregion

        #region Set Apollo Channel Name Information

        /// <summary>
        /// Set Apollo channel name information request.
        /// </summary>
        /// <param name="physicalID">Apollo physical id.</param>
        /// <param name="channelName">Channel name.</param>
        public static void SetApolloChannelNameInfo(int physicalID, String channelName)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetAthenaIISetApolloChannelNameRequest(Sequence, AthenaIIData.TokenID, physicalID, channelName);
            }
            var sendParam = new SendParamInfo();
            // The physical ID is stored in the ScreenID field, not in ParamInt.
            sendParam.ScreenID = physicalID;
            sendParam.ParamString = channelName;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Set apollo channel name information request.");
        }

        #endregion

        #region Set Apollo Still Picture

        /// <summary>
        /// Set Apollo still picture request.
        /// </summary>
        /// <param name="physicalID">Apollo physical id.</param>
        public static void SetApolloStillPic(int physicalID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetAthenaIISetApolloStillPicRequest(Sequence, AthenaIIData.TokenID, physicalID);
            }
            var sendParam = new SendParamInfo();
            // As with the channel name request, the physical ID goes into ScreenID.
            sendParam.ScreenID = physicalID;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Set apollo still pic request.");
        }
        #endregion

        #region Query Apollo Signal Preview Information

        /// <summary>
        /// Query signal preview info request.
        /// </summary>
        public static void QueryApolloSignalPreviewListInfo()
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                bit = BITBuildRequest.GetAthenaIISignalPreviewListInfoRequest(Sequence, AthenaIIData.TokenID);
            }
            // An empty SendParamInfo is attached so args.arg is not null for this request either.
            var sendParam = new SendParamInfo();
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Get signal preview info request.");
        }

        #endregion

        #region Query Apollo Scene List Information

        /// <summary>
        /// Query apollo scene list information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_QueryApolloSceneListInfoResponse(RequestArgs args)
        {
            try
            {
                // A null args or null frame ends the handler silently, with no log line and no
                // event.
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Query scene list response, state:{0}", args.bit.StateCode));
                    // A request state other than OK ends here without any event. Only the device
                    // state code branch below can report a failure to listeners.
                    if (args.requestState == (UInt32)RequestState.OK)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;

                        // args.arg must be a SendParamInfo; if it is anything else, the cast gives
                        // null and no event is raised.
                        if (sendParam != null)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The data layer is updated from the reply frame before the event
                                // fires, so listeners that read AthenaIIData afterwards see the
                                // new scene list.
                                AthenaIIData.DataLayer_QueryApolloSceneListInfoResponse(args.bit);
                                OnQueryApolloSceneListInfoCompleteEvent(true, sendParam.ScreenID, String.Empty);
                            }
                            else
                            {
                                // The failure text has two lines: "Operation failed." followed by
                                // the localized DataLayer_ErrorCode resource and the state code.
                                // FindResource throws if the key is missing, and the catch below
                                // logs that.
                                OnQueryApolloSceneListInfoCompleteEvent(false, sendParam.ScreenID, 
                                    String.Format("Operation failed.\r\n{0}{1}", 
                                    Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Nothing is rethrown. An exception in any step means no completion event is
                // raised, and only the log records it.
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Save Apollo Scene Information

        /// <summary>
        /// Save apollo scene information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_SaveApolloceneInfoResponse(RequestArgs args)
        {
            try
            {
                // This handler also requires args.arg to be non-null before it logs anything.
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(String.Format("Save apollo scene information response, state:{0}", args.bit.StateCode));
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    if (sendParam != null)
                    {
                        // A failed request state still raises the completion event with false,
                        // because the listener is waiting on the saved scene.
                        if (args.requestState == (UInt32)RequestState.OK)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The reply frame, the scene sent and the override flag all go to
                                // the data layer before listeners are told.
                                AthenaIIData.DataLayer_SaveApolloSceneInfoResponse(args.bit, sendParam.ObjectParam, sendParam.BoolParam);
                                String oper = String.Empty;
                                // With isOverride true, the event's third argument is "override";
                                // with false, it is an empty string.
                                if (sendParam.BoolParam)
                                {
                                    oper = "override";
                                }
                                OnSaveApolloSceneInfoCompleteEvent(true, sendParam.ObjectParam, oper);
                            }
                            else
                            {
                                // The device-rejection path and the failed-request path below
                                // raise the same event with an empty message, so listeners cannot
                                // tell them apart.
                                OnSaveApolloSceneInfoCompleteEvent(false, sendParam.ObjectParam, String.Empty);
                            }
                        }
                        else
                        {
                            OnSaveApolloSceneInfoCompleteEvent(false, sendParam.ObjectParam, String.Empty);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Apply Apollo Scene Information

        /// <summary>
        /// Apply apollo scene information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static public void AthenaIIService_ApplyApolloSceneInfoResponse(RequestArgs args)
        {
            try
            {
                // A null args or frame is ignored without logging.
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Apply scene information response, state:{0}", args.bit.StateCode));
                    if (args.requestState == (UInt32)RequestState.OK)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The SendParamInfo and scene are read only after both success checks.
                            // If either is missing, the success path raises no event.
                            SendParamInfo sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                SceneInfo scene = sendParam.ObjectParam as SceneInfo;
                                if (scene != null)
                                {
                                    OnApplySceneComplateEvent(true, scene.ID, "Apply scene information successed!");

                                    // This follow-up query is issued only after a successful
                                    // apply, and only after the completion event's listeners have
                                    // run.
                                    QueryOutput2LogicalInput_Map(-1, true);
                                }
                            }
                        }
                        else
                        {
                            // On device rejection the same casts are repeated. A missing
                            // SendParamInfo or scene again means no event.
                            SendParamInfo sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                SceneInfo scene = sendParam.ObjectParam as SceneInfo;
                                if (scene != null)
                                {
                                    // The message is "Operation failed." plus the localized
                                    // error-code label and the device state code, the same format
                                    // the other handlers use.
                                    OnApplySceneComplateEvent(false, scene.ID, String.Format("Operation failed.\r\n{0}{1}",
                                        Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                        args.bit.StateCode));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Edit Apollo Scene Information

        /// <summary>
        /// Edit apollo scene information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static public void AthenaIIService_EditApolloSceneInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(String.Format("Edit scene information response, state:{0}", args.bit.StateCode));
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    // The null check and the request-state check are combined. A request state
                    // other than OK raises no event for any edit type.
                    if (sendParam != null && args.requestState == (UInt32)RequestState.OK)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The data layer applies the edit for every edit type before the
                            // switch. Types other than Rename and Delete update the data but raise
                            // no event.
                            AthenaIIData.DataLayer_EditSceneInfoResponse(sendParam.EditType, sendParam.ObjectParam, sendParam.ParamString);

                            switch (sendParam.EditType)
                            {
                                case EditDeviceType.Rename:
                                    // Rename reports the scene object itself, which the data layer
                                    // has just updated with the new name from ParamString.
                                    OnRenameSceneInfoComplateEvent(true, sendParam.ObjectParam, String.Empty);
                                    break;
                                case EditDeviceType.Delete:
                                    // Delete reports ParamInt, the scene ID captured when the
                                    // request was built.
                                    OnDeleteSceneInfoComplateEvent(true, sendParam.ParamInt, String.Empty);
                                    break;
                            }
                        }
                        else
                        {
                            // When the device rejects the edit, only Rename raises a failure
                            // event, with the message "Error".
                            switch (sendParam.EditType)
                            {
                                case EditDeviceType.Rename:
                                    OnRenameSceneInfoComplateEvent(false, sendParam.ObjectParam, "Error");
                                    break;
                                case EditDeviceType.Delete:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Query Apollo Scene Detail Information

        /// <summary>
        /// Query apollo scene detail information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static public void ApolloService_QueryApolloSceneDetailInfoResponse(RequestArgs args)
        {
            try
            {
                // The handler requires the request arguments, the frame and the attached
                // parameters to be present.
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(String.Format("Query apollo scene detail information response, state:{0}", args.bit.StateCode));
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    // As in the edit handler, a failed request state ends here without an event.
                    if (sendParam != null && args.requestState == (UInt32)RequestState.OK)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The reply frame and the scene object from the request both go to the
                            // data layer, so the detail lands on the scene that was queried.
                            AthenaIIData.DataLayer_QueryApolloSceneDetailInfoResponse(args.bit, sendParam.ObjectParam);
                            // ParamInt holds the scene ID copied in QueryApolloSceneDetailInfo, so
                            // listeners can match the event to their scene.
                            OnQuerySceneDetailInfoComplateEvent(true, sendParam.ParamInt, String.Empty);
                        }
                        else
                        {
                            OnQuerySceneDetailInfoComplateEvent(false, sendParam.ParamInt, "Error");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Query apollo scene detail information request.
        /// </summary>
        /// <param name="scene">SceneInfo.</param>
        static public void QueryApolloSceneDetailInfo(SceneInfo scene)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                ++Sequence;
                // scene must be non-null, since scene.ID is read right after the frame is built.
                bit = BITBuildRequest.GetQueryApolloSceneDetailInfoRequest(Sequence, AthenaIIData.TokenID, scene);
            }
            var sendParam = new SendParamInfo();
            sendParam.ObjectParam = scene;
            // The ID is stored separately so both completion events can report it without touching
            // the scene object.
            sendParam.ParamInt = scene.ID;
            Request(new RequestArgs(bit, sendParam));
            logger.Info("Query apollo scene detail information request.");
        }
        #endregion

        #region Query Apollo Output Display Information

        /// <summary>
        /// Query output information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_QueryApolloScreenDisplayInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Query screen display information response, state:{0}", args.bit.StateCode));
                    // This handler decides on the device state code alone. It never reads
                    // args.requestState.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // ParamInt goes to the data layer and ScreenID to the event. Both come
                            // from the SendParamInfo of the request that produced this reply.
                            AthenaIIData.DataLayer_QueryApolloOutputDisplayInfoResponse(args.bit, sendParam.ParamInt);
                            OnQueryApolloScreenDisplayInfoCompleteEvent(true, sendParam.ScreenID, String.Empty);
                        }
                        else
                        {
                            // A missing SendParamInfo becomes an exception with the localized
                            // unknown-error text. The catch below only logs it, so no completion
                            // event is raised.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // Rejection is reported with the screen ID and the two-line "Operation
                            // failed." message built from the error-code resource and the state
                            // code.
                            OnQueryApolloScreenDisplayInfoCompleteEvent(false, sendParam.ScreenID, String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Set Apollo Output Information

        /// <summary>
        /// Set apollo output pixel information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_SetApolloOutputInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Set apollo output pixel response, state:{0}", args.bit.StateCode));
                    // As in the display handler, the request state is not checked; only the device
                    // state code selects the branch.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // Success updates no data in this file; it only raises the completion
                            // event with the screen ID.
                            OnSetApolloOutputInfoCompleteEvent(true, sendParam.ScreenID, String.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // The failure event carries the localized error-code label followed by
                            // the numeric state code.
                            OnSetApolloOutputInfoCompleteEvent(false, sendParam.ScreenID, String.Format("Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                args.bit.StateCode));
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Add Logical Input Signal

        /// <summary>
        /// Add logical input signal information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_AddLogicalInputSignalResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Add logical input signal information response, state:{0}", args.bit.StateCode));
                    // A request state other than OK ends the handler without a message or event.
                    if (args.requestState == (UInt32)RequestState.OK)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            var sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                // slotIndex starts at 0 and is filled in by the data layer through
                                // the ref parameter.
                                int slotIndex = 0;
                                // The data layer parses the reply using the signal name kept in
                                // ParamString. It returns the new logical ID, or -1 when nothing
                                // was added.
                                int id = AthenaIIData.DataLayer_AddLogicalInputResponse(args.bit, sendParam.ParamString, ref slotIndex);
                                // When the ID is -1, the list stays unchanged and neither the
                                // event nor the message is raised.
                                if (id != -1)
                                {
                                    // ObjectParam is expected to be the SignalInfo passed to
                                    // AddLogicalInputSignal; its fields are filled in here from
                                    // the reply.
                                    var logicalInputSignal = sendParam.ObjectParam as SignalInfo;
                                    logicalInputSignal.ID = id;
                                    logicalInputSignal.SlotID = slotIndex;
                                    // SignalInfoList is read under its own lock, and slotIndex
                                    // must be a valid index into it.
                                    lock (AthenaIIData.SignalInfoListLocker)
                                    {
                                        // The logical signal takes its Type from the physical
                                        // slot. For example, id 7 with slot 3 gets ID 7, SlotID 3
                                        // and the Type of SignalInfoList[3].
                                        logicalInputSignal.Type = AthenaIIData.SignalInfoList[slotIndex].Type;
                                    }
                                    // The signal is stored under its new ID, so the edit and
                                    // delete handlers can later find it by that key.
                                    AthenaIIData.LogicalSignalInfoList.Add(id, logicalInputSignal);

                                    // The completion event fires before the informational message,
                                    // and both fire only after the signal is stored.
                                    OnAddLogicalSignalCompleteEvent(true, logicalInputSignal, String.Empty);
                                    OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Info, Message = "Add logical input signal information successed!" });
                                }
                            }
                            else
                            {
                                // A missing SendParamInfo turns into an exception that the catch
                                // block below only logs.
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                        else
                        {
                            SendParamInfo sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                // A device rejection produces only an error message.
                                // OnAddLogicalSignalCompleteEvent is not raised on this path.
                                OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Error, Message = "Add logical input signal information failed!" });
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Edit Logical Input Signal

        /// <summary>
        /// Edit logical input signal information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_EditLogicalInputSignalResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Edit logical input signal information response, state:{0}", args.bit.StateCode));
                    // A failed request state ends the handler without a message or event.
                    if (args.requestState == (UInt32)RequestState.OK)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            var sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                // The entry keyed by logicalSignalID is replaced with the object
                                // sent in the request, and the same object is passed to the
                                // listeners.
                                AthenaIIData.LogicalSignalInfoList[sendParam.ParamInt] = sendParam.ObjectParam as SignalInfo;

                                OnEditLogicalSignalCompleteEvent(true, (sendParam.ObjectParam as SignalInfo), String.Empty);
                                OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Info, Message = "Edit logical input signal information successed!" });
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                        else
                        {
                            var sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                // On rejection the stored entry is left unchanged; listeners get
                                // the requested object, a failure flag and the error text.
                                OnEditLogicalSignalCompleteEvent(false, (sendParam.ObjectParam as SignalInfo), "Edit logical input signal information failed!");
                                OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Error, Message = "Edit logical input signal information failed!" });
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
        #endregion

        #region Delete Logical Input Signal

        /// <summary>
        /// Delete logical input signal information response event.
        /// </summary>
        /// <param name="args">RequestArgs.</param>
        static void AthenaIIService_DeleteLogicalInputSignalResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Delete logical input signal information response, state:{0}", args.bit.StateCode));
                    // A failed request state raises no event, so the entry stays in the list.
                    if (args.requestState == (UInt32)RequestState.OK)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            var sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                // The entry keyed by the logical ID saved at request time is
                                // removed before listeners are told.
                                AthenaIIData.LogicalSignalInfoList.Remove(sendParam.ParamInt);
                                // ParamInt is cast to Int32 for the event, which reports the
                                // removed logical ID.
                                OnDeleteLogicalSignalCompleteEvent(true, (Int32)sendParam.ParamInt, String.Empty);
                                OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Info, Message = "Delete logical input signal information successed" });
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                        else
                        {
                            var sendParam = args.arg as SendParamInfo;
                            if (sendParam != null)
                            {
                                // On rejection the entry is kept, and both the completion event
                                // and an error message report the failure.
                                OnDeleteLogicalSignalCompleteEvent(false, (Int32)sendParam.ParamInt, "Delete logical input signal information failed!");
                                OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Error, Message = "Delete logical input signal information failed!" });
                            }
                            else
                            {
                                throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including the unknown-error ones thrown above, is logged here and
                // not rethrown.
                logger.Error(e.Message, e);
            }
        }
        #endregion
    }
}
