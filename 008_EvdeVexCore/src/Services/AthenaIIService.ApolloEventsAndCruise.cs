/*
 * Builds and sends the cruise requests for a screen and handles their replies; it also holds small
 * helpers that raise the service's completion and notification events only when someone has
 * subscribed. Each request method takes the next Sequence number under SequenceLocker, builds a
 * BIT with AthenaIIData.TokenID and passes it to Request with a SendParamInfo. That SendParamInfo
 * carries the screen ID, the cruise object or the cruise ID. The matching response handler reads
 * the same SendParamInfo back from args.arg, so what a request stores there is all its handler can
 * report. A reply counts as a success only when requestState is 2000 and the BIT state code is
 * Command_OK; the handler then updates AthenaIIData or the cruise object before raising its event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using EvdeVex.Common;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Raised by OnNotifyCameraInfoCompleteEvent, which always passes a success flag, screen ID
        /// 0 and an empty message.
        /// </summary>
        public static event QueryComplete OnNotifyCameraInfoComplete;

        public static event OperateComplate OnChangeApolloLPMappingComplete;

        /// <summary>
        /// Each raiser below checks the delegate for null first, because invoking an event with no
        /// subscribers would throw NullReferenceException; with no subscribers the call does
        /// nothing.
        /// </summary>
        private static void OnQueryApolloSceneListInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (OnQueryApolloSceneListInfoComplate != null)
            {
                OnQueryApolloSceneListInfoComplate(isSuccess, screenID, errMsg);
            }

        }

        private static void OnQueryApolloOutput2LogicalCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (OnQueryApolloOutput2LogicalComplete != null)
            {
                OnQueryApolloOutput2LogicalComplete(isSuccess, screenID, errMsg);
            }
        }

        private static void OnQueryApolloScreenDisplayInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (OnQueryApolloScreenDisplayInfoComplete != null)
            {
                OnQueryApolloScreenDisplayInfoComplete(isSuccess, screenID, errMsg);
            }
        }

        private static void OnSetApolloOutputInfoCompleteEvent(bool isSuccess, int physicalID, string errMsg)
        {
            if (OnSetApolloOutputInfoComplete != null)
            {
                OnSetApolloOutputInfoComplete(isSuccess, physicalID, errMsg);
            }
        }

        /// <summary>
        /// The mapping dictionary is handed to subscribers as is, so any change a subscriber makes
        /// to it is seen by the caller that passed it in.
        /// </summary>
        private static void OnSetApolloLogicalMappingCompleteEvent(bool isSuccess, string errMsg, Dictionary<int, int> dic)
        {
            if (OnSetApolloLogicalMappingComplete != null)
            {
                OnSetApolloLogicalMappingComplete(isSuccess, errMsg, dic);
            }
        }

        /// <summary>
        /// Forwards to onSaveSceneInfoComplate; the scene travels as a plain object, so subscribers
        /// must cast it to the type they expect.
        /// </summary>
        private static void OnSaveApolloSceneInfoCompleteEvent(bool isSuccess, object scene, string errMsg)
        {
            if (onSaveSceneInfoComplate != null)
            {
                onSaveSceneInfoComplate(isSuccess, scene, errMsg);
            }
        }

        private static void OnAddLogicalSignalCompleteEvent(bool isSuccess, SignalInfo addedSignal, string errMsg)
        {
            if (OnAddLogicalSignalComplete != null)
            {
                OnAddLogicalSignalComplete(isSuccess, addedSignal, errMsg);
            }
        }

        private static void OnEditLogicalSignalCompleteEvent(bool isSuccess, SignalInfo modifiedSignal, string errMsg)
        {
            if (OnEditLogicalSignalComplete != null)
            {
                OnEditLogicalSignalComplete(isSuccess, modifiedSignal, errMsg);
            }
        }

        private static void OnDeleteLogicalSignalCompleteEvent(bool isSuccess, int logicalSignalID, string errMsg)
        {
            if (OnDeleteLogicalSignalComplete != null)
            {
                OnDeleteLogicalSignalComplete(isSuccess, logicalSignalID, errMsg);
            }
        }

        private static void OnNotifyInputcardStateCompleteEvent(List<SignalInfo> modifySignalList)
        {
            if (OnNotifyInputcardStateComplete != null)
            {
                OnNotifyInputcardStateComplete(modifySignalList);
            }
        }

        /// <summary>
        /// A camera notification carries no status of its own, so success is reported
        /// unconditionally with screen ID 0 and no error text.
        /// </summary>
        private static void OnNotifyCameraInfoCompleteEvent()
        {
            if (OnNotifyCameraInfoComplete != null)
            {
                OnNotifyCameraInfoComplete(true, 0, string.Empty);
            }
        }

        /// <summary>
        /// The dictionary is passed through unchanged; the key and value meaning is set by whoever
        /// calls this raiser.
        /// </summary>
        private static void OnNotifyLogicalPhysicalMappingComplateEvent(Dictionary<int, int> physicalLogicalMapping)
        {
            if (OnNotifyLogicalPhysicalMappingComplate != null)
            {
                OnNotifyLogicalPhysicalMappingComplate(physicalLogicalMapping);
            }
        }

        /// <summary>
        /// id, name and method are forwarded exactly as received, with no lookup or validation
        /// here.
        /// </summary>
        private static void OnNotifySceneComplateEvent(int id, string name, string method)
        {
            if (OnNotifySceneComplate != null)
            {
                OnNotifySceneComplate(id, name, method);
            }
        }

        /// <summary>
        /// 请求巡航列表消息
        /// </summary>
        public static void QueryCruiseListInfo(int screenID)
        {
            BIT bit;
            // Incrementing and building inside the lock keeps the number stamped into this request
            // from changing between the increment and its use, among callers that take the same
            // lock. Example: if Sequence is 41, this request is built with 42.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetQueryCruiseListInfoRequest(Sequence, AthenaIIData.TokenID, screenID);
            }
            // The screen ID is kept in the request state because the list response handler reports
            // it back through its completion event.
            SendParamInfo state = new SendParamInfo();
            state.ScreenID = screenID;
            // The call only queues or sends the request; the result arrives later in
            // AthenaIIService_QueryCruiseListInfoResponse via args.arg.
            Request(new RequestArgs(bit, state));
            logger.Info("Query cruise list request.");
        }

        /// <summary>
        /// 保存巡航
        /// </summary>
        public static void SaveCruiseInfo(CruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetSaveCruiseInfoRequest(Sequence, AthenaIIData.TokenID, cruise);
            }
            SendParamInfo state = new SendParamInfo();
            // The caller's own cruise instance is stored, so the response handler and data layer
            // work on that same object rather than a fresh one.
            state.ObjectParam = cruise;
            Request(new RequestArgs(bit, state));
            logger.Info("Save cruise information request.");
        }

        /// <summary>
        /// 应用巡航
        /// </summary>
        public static void ApplyCruiseInfo(CruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetApplyCruiseInfoRequest(Sequence, AthenaIIData.TokenID, cruise);
            }
            SendParamInfo state = new SendParamInfo();
            // The apply handler sets IsRunning on this stored instance, so the caller's object
            // shows the running state once the device confirms.
            state.ObjectParam = cruise;
            Request(new RequestArgs(bit, state));
            logger.Info("Apply cruise information request.");
        }

        /// <summary>
        /// 停止巡航
        /// </summary>
        public static void StopCruiseInfo(CruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetStopCruiseInfoRequest(Sequence, AthenaIIData.TokenID, cruise);
            }
            SendParamInfo state = new SendParamInfo();
            // The stop handler clears IsRunning on this same instance after a successful reply.
            state.ObjectParam = cruise;
            Request(new RequestArgs(bit, state));
            logger.Info("Stop cruise information request.");
        }

        /// <summary>
        /// 删除巡航
        /// </summary>
        public static void DeleteCruiseInfo(CruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetDeleteCruiseInfoRequest(Sequence, AthenaIIData.TokenID, cruise);
            }
            SendParamInfo state = new SendParamInfo();
            // The delete handler uses this cruise's ID to drop its entry from
            // AthenaIIData.CruiseIDCruiseInfoMapping.
            state.ObjectParam = cruise;
            Request(new RequestArgs(bit, state));
            logger.Info("Delete cruise information request.");
        }

        /// <summary>
        /// 修改巡航信息
        /// </summary>
        public static void EditCruiseInfo(CruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetEditCruiseInfoRequest(Sequence, AthenaIIData.TokenID, cruise);
            }
            SendParamInfo state = new SendParamInfo();
            // The edited cruise is handed back to the data layer together with the reply BIT.
            state.ObjectParam = cruise;
            Request(new RequestArgs(bit, state));
            logger.Info("Edit cruise information request.");
        }

        /// <summary>
        /// 请求巡航详细信息
        /// </summary>
        public static void QueryCruiseDetailInfo(int screenID, CruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                // cruise.ID is read inside the lock, so a null cruise throws
                // NullReferenceException here after Sequence has already been incremented. The
                // lock statement still releases SequenceLocker, and nothing is sent.
                bit = BITBuildRequest.GetQueryCruiseDetailInfoRequest(Sequence, AthenaIIData.TokenID, screenID, cruise.ID);
            }
            SendParamInfo state = new SendParamInfo();
            state.ScreenID = screenID;
            // ParamInt holds the cruise ID because the detail handler reports that ID, not the
            // screen ID, in its completion event.
            state.ParamInt = cruise.ID;
            state.ObjectParam = cruise;
            Request(new RequestArgs(bit, state));
            logger.Info("Query cruise detail information request.");
        }

        /// <summary>
        /// If requestState is not 2000 or args.arg is not a SendParamInfo, no event is raised, so
        /// subscribers waiting for the list are never told.
        /// </summary>
        public static void AthenaIIService_QueryCruiseListInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query cruise list response, state:{0}", args.bit.StateCode));
                    // 2000 is the request state these handlers treat as a received reply; only
                    // then is the BIT state code examined.
                    if (args.requestState == 2000u)
                    {
                        SendParamInfo state = args.arg as SendParamInfo;
                        if (state != null)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The data layer is updated before the event so subscribers that
                                // read AthenaIIData in their handler already see the new list.
                                AthenaIIData.DataLayer_QueryCruiseListInfoResponse(args.bit);
                                OnQueryCruiseListInfoCompleteEvent(true, state.ScreenID, string.Empty);
                            }
                            else
                            {
                                OnQueryCruiseListInfoCompleteEvent(false, state.ScreenID, "Error");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; no completion event is raised in that case.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unlike the list handler, this one raises a failure event even when requestState is not
        /// 2000. Every failure path passes an empty message, so subscribers cannot tell the causes
        /// apart.
        /// </summary>
        public static void AthenaIIService_SaveCruiseInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(string.Format("Save cruise information response, state:{0}", args.bit.StateCode));
                    SendParamInfo state = args.arg as SendParamInfo;
                    if (state != null)
                    {
                        if (args.requestState == 2000)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The data layer receives the stored cruise object alongside the
                                // reply, letting it fill that instance from the response.
                                AthenaIIData.DataLayer_SaveCruiseInfoResponse(args.bit, state.ObjectParam);
                                OnSaveCruiseInfoCompleteEvent(true, state.ObjectParam, string.Empty);
                            }
                            else
                            {
                                OnSaveCruiseInfoCompleteEvent(false, state.ObjectParam, string.Empty);
                            }
                        }
                        else
                        {
                            OnSaveCruiseInfoCompleteEvent(false, state.ObjectParam, string.Empty);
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
        /// Success is reported only for Command_OK with a usable CruiseInfo in the state. A
        /// requestState other than 2000 raises nothing at all.
        /// </summary>
        public static void AthenaIIService_ApplyCruiseInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Apply cruise information response, state:{0}", args.bit.StateCode));
                    if (args.requestState == 2000)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            SendParamInfo state = args.arg as SendParamInfo;
                            if (state != null)
                            {
                                CruiseInfo cruise = state.ObjectParam as CruiseInfo;
                                if (cruise != null)
                                {
                                    // The flag is set on the caller's instance before either event
                                    // fires, so subscribers reading the cruise see it running.
                                    cruise.IsRunning = true;
                                    // FindResource throws when the key is missing. That exception
                                    // is caught below, and then neither the apply nor the status
                                    // event fires.
                                    OnApplyCruiseComplateEvent(true, cruise.ScreenID, Application.Current.FindResource("ScreenManager_Scene_ApplySuccess").ToString());
                                    // The status event follows the apply event, so listeners of
                                    // the status event get the screen ID, cruise ID and new
                                    // running state after the apply result.
                                    OnUpdateCruiseStatusComplateEvent(cruise.ScreenID, cruise.ID, true);
                                }
                            }
                        }
                        else
                        {
                            SendParamInfo state = args.arg as SendParamInfo;
                            if (state != null)
                            {
                                CruiseInfo cruise = state.ObjectParam as CruiseInfo;
                                if (cruise != null)
                                {
                                    // The failure text is the localized failure message, a line
                                    // break, then the error code label directly followed by the
                                    // state code. Example: label text ending in a colon, then the
                                    // state code value, on the second line.
                                    OnApplyCruiseComplateEvent(false, cruise.ScreenID, string.Format("{0}\r\n{1}{2}", Application.Current.FindResource("ScreenManager_Scene_ApplyFailed").ToString(), Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                                }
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
        /// Mirrors the apply handler: a requestState other than 2000 raises nothing, and success
        /// needs both Command_OK and a CruiseInfo in the state.
        /// </summary>
        public static void AthenaIIService_StopCruiseInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Stop cruise information response, state:{0}", args.bit.StateCode));
                    if (args.requestState == 2000)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            SendParamInfo state = args.arg as SendParamInfo;
                            if (state != null)
                            {
                                CruiseInfo cruise = state.ObjectParam as CruiseInfo;
                                if (cruise != null)
                                {
                                    // Clearing the flag before the events fire keeps the caller's
                                    // instance consistent with what subscribers are told.
                                    cruise.IsRunning = false;
                                    OnStopCruiseComplateEvent(true, cruise.ScreenID, Application.Current.FindResource("ScreenManager_Scene_StopSuccess").ToString());
                                    // The status update reports false so listeners tracking
                                    // running cruises can drop this cruise for its screen.
                                    OnUpdateCruiseStatusComplateEvent(cruise.ScreenID, cruise.ID, false);
                                }
                            }
                        }
                        else
                        {
                            SendParamInfo state = args.arg as SendParamInfo;
                            if (state != null)
                            {
                                CruiseInfo cruise = state.ObjectParam as CruiseInfo;
                                if (cruise != null)
                                {
                                    // Built the same way as the apply failure text, using the stop
                                    // failure resource instead.
                                    OnStopCruiseComplateEvent(false, cruise.ScreenID, string.Format("{0}\r\n{1}{2}", Application.Current.FindResource("ScreenManager_Scene_StopFailed").ToString(), Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                                }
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
        /// On success the cruise leaves the local ID-to-cruise cache before the event, so
        /// subscribers no longer find it there. On failure the cache is left untouched.
        /// </summary>
        public static void AthenaIIService_DeleteCruiseInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Delete cruise information response, state:{0}", args.bit.StateCode));
                    if (args.requestState == 2000)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            SendParamInfo state = args.arg as SendParamInfo;
                            if (state != null)
                            {
                                CruiseInfo cruise = state.ObjectParam as CruiseInfo;
                                if (cruise != null)
                                {
                                    // The key check means a cruise already missing from the cache
                                    // is not an error; the success event still fires.
                                    if (AthenaIIData.CruiseIDCruiseInfoMapping.ContainsKey(cruise.ID))
                                    {
                                        AthenaIIData.CruiseIDCruiseInfoMapping.Remove(cruise.ID);
                                    }
                                    // The delete event carries the cruise ID as well as the screen
                                    // ID so subscribers know which entry to remove.
                                    OnDeleteCruiseComplateEvent(true, cruise.ScreenID, cruise.ID, Application.Current.FindResource("ScreenManager_Scene_DeleteSuccess").ToString());
                                }
                            }
                        }
                        else
                        {
                            SendParamInfo state = args.arg as SendParamInfo;
                            if (state != null)
                            {
                                CruiseInfo cruise = state.ObjectParam as CruiseInfo;
                                if (cruise != null)
                                {
                                    // On failure the cruise ID is still reported, letting the
                                    // caller match the error to the cruise it tried to delete.
                                    OnDeleteCruiseComplateEvent(false, cruise.ScreenID, cruise.ID, string.Format("{0}\r\n{1}{2}", Application.Current.FindResource("ScreenManager_Scene_DeleteFailed").ToString(), Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                                }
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
        /// A requestState other than 2000 raises nothing here. Only a Command_OK reply reaches the
        /// data layer, and any other state code is reported as failure with the text "Error".
        /// </summary>
        public static void AthenaIIService_EditCruiseInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(string.Format("Edit cruise information response, state:{0}", args.bit.StateCode));
                    SendParamInfo state = args.arg as SendParamInfo;
                    // Both the cast result and the request state are tested together, so a wrong
                    // arg type and a non-2000 reply are handled the same way: silently.
                    if (state != null && args.requestState == 2000)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The data layer receives the edited cruise object so it can apply the
                            // reply to that instance before subscribers are told.
                            AthenaIIData.DataLayer_EditCruiseInfoResponse(args.bit, state.ObjectParam);
                            OnEidtCruiseInfoComplateEvent(true, state.ObjectParam, string.Empty);
                        }
                        else
                        {
                            OnEidtCruiseInfoComplateEvent(false, state.ObjectParam, "Error");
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
        /// The event's integer argument here is the cruise ID taken from ParamInt, not a screen ID,
        /// even though the request also stored the screen.
        /// </summary>
        public static void AthenaIIService_QueryCruiseDetailInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(string.Format("Query cruise detail information response, state:{0}", args.bit.StateCode));
                    SendParamInfo state = args.arg as SendParamInfo;
                    if (state != null && args.requestState == 2000)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // Detail data is written into the stored cruise object through the
                            // data layer before the success event is raised.
                            AthenaIIData.DataLayer_QueryCruiseDetailInfoResponse(args.bit, state.ObjectParam);
                            OnQueryCruiseDetailInfoComplateEvent(true, state.ParamInt, string.Empty);
                        }
                        else
                        {
                            // On failure the cruise ID is still reported so subscribers know which
                            // cruise's details did not load.
                            OnQueryCruiseDetailInfoComplateEvent(false, state.ParamInt, "Error");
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
        /// Cruise result events; their argument shapes come from the delegate types, and the delete
        /// event uses SetComplete because it reports both screen and cruise IDs.
        /// </summary>
        public static event QueryComplete OnQueryCruiseListInfoComplate;

        public static event OperateComplate OnSaveCruiseInfoComplate;

        public static event OperateComplate OnApplyCruiseComplate;

        public static event OperateComplate OnStopCruiseComplate;

        public static event SetComplete OnDeleteCruiseComplate;

        public static event OperateComplate OnEditCruiseInfoComplate;

        public static event QueryComplete OnQueryCruiseDetailInfoComplate;
    }
}
