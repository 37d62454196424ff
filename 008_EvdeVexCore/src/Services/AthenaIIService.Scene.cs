/*
 * Builds and sends scene, base-map and screen-base-map requests to the device, and handles the
 * replies to the scene requests by updating AthenaIIData and raising completion events. Each
 * request method increments the shared Sequence under SequenceLocker, builds a BIT frame with that
 * number and AthenaIIData.TokenID, and packs the caller's context into a SendParamInfo. That
 * SendParamInfo travels with the frame through Request and comes back as args.arg in the matching
 * response handler. A handler acts only on a standard-response state. On Command_OK it updates the
 * data layer first and then raises the event, so subscribers read fresh data. The events use
 * explicit add/remove accessors over the private delegate fields, and each private raiser invokes
 * a field only when it has subscribers.
 */
using System;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// 巡查功能服务类
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Backing delegates for the events declared below. The add/remove accessors combine
        /// subscribers into these fields, and the private raiser methods read them, so a field is
        /// null until its first subscriber is added.
        /// </summary>
        private static NotifyScreenCruiseStatusComplate onUpdateCruiseStatusComplate;
        private static QueryComplete onQuerySceneListInfoComplate;
        private static OperateComplate onSaveSceneInfoComplate;
        private static OperateComplate onApplySceneComplate;
        private static OperateComplate onRenameSceneInfoComplate;
        private static OperateComplate onDeleteSceneInfoComplate;
        private static QueryComplete onQuerySceneDetailInfoComplate;
        /// <summary>
        /// 通知巡查状态改变完成事件
        /// </summary>
        public static event NotifyScreenCruiseStatusComplate OnUpdateCruiseStatusComplate
        {
            add { onUpdateCruiseStatusComplate += value; }
            remove { onUpdateCruiseStatusComplate -= value; }
        }

        /// <summary>
        /// 查询巡查列表信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="screenID">屏体ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnQueryCruiseListInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Raises nothing when no handler is attached. The same null-check-then-invoke pattern
            // is used by every raiser in this class.
            if (OnQueryCruiseListInfoComplate != null)
            {
                OnQueryCruiseListInfoComplate(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 保存巡查信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnSaveCruiseInfoCompleteEvent(bool isSuccess, object cruise, string errMsg)
        {
            // The cruise object is passed through untyped, so subscribers must cast it back
            // themselves.
            if (OnSaveCruiseInfoComplate != null)
            {
                OnSaveCruiseInfoComplate(isSuccess, cruise, errMsg);
            }
        }

        /// <summary>
        /// 应用巡查完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnApplyCruiseComplateEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (OnApplyCruiseComplate != null)
            {
                OnApplyCruiseComplate(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 停止巡查完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="screenID">屏体ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnStopCruiseComplateEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (OnStopCruiseComplate != null)
            {
                OnStopCruiseComplate(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 删除巡查完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="screenID">屏体ID</param>
        /// <param name="cruiseID">巡查ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnDeleteCruiseComplateEvent(bool isSuccess, int screenID, int cruiseID, string errMsg)
        {
            if (OnDeleteCruiseComplate != null)
            {
                OnDeleteCruiseComplate(isSuccess, screenID, cruiseID, errMsg);
            }
        }

        /// <summary>
        /// 查询巡查详细信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="cruiseID">巡查ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnQueryCruiseDetailInfoComplateEvent(bool isSuccess, int cruiseID, string errMsg)
        {
            if (OnQueryCruiseDetailInfoComplate != null)
            {
                OnQueryCruiseDetailInfoComplate(isSuccess, cruiseID, errMsg);
            }
        }

        /// <summary>
        /// 编辑巡查信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="cruise">巡查信息</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnEidtCruiseInfoComplateEvent(bool isSuccess, object cruise, string errMsg)
        {
            if (OnEditCruiseInfoComplate != null)
            {
                OnEditCruiseInfoComplate(isSuccess, cruise, errMsg);
            }
        }

        /// <summary>
        /// 巡查状态改变完成事件触发
        /// </summary>
        /// <param name="screenID">屏体ID</param>
        /// <param name="cruiseID">巡查ID</param>
        /// <param name="isStart">是否播放</param>
        private static void OnUpdateCruiseStatusComplateEvent(int screenID, int cruiseID, bool isStart)
        {
            // Starting one cruise clears IsRunning on every other cruise in the mapping, whichever
            // screen it belongs to. At most the started cruise can then stay marked as running.
            // The started cruise's own flag is not set here, and a stop (isStart false) leaves all
            // flags untouched.
            if (isStart)
            {
                foreach (CruiseInfo item in AthenaIIData.CruiseIDCruiseInfoMapping.Values)
                {
                    if (item.ID != cruiseID)
                    {
                        item.IsRunning = false;
                    }
                }
            }

            // Subscribers are notified only after the running flags are updated, so they see the
            // new state. Example: with cruises 1, 2 and 3 running and cruise 2 started, 1 and 3
            // become false before the event fires.
            if (onUpdateCruiseStatusComplate != null)
            {
                onUpdateCruiseStatusComplate(screenID, cruiseID, isStart);
            }
        }

        /// <summary>
        /// 查询场景列表
        /// </summary>
        /// <param name="screenID">场景对应屏体</param>
        public static void QuerySceneListInfo(int screenID)
        {
            // The frame is built inside the lock, so the sequence number sent is exactly the one
            // this call incremented. Without the lock, two threads could read the same value,
            // because Sequence++ is a read-modify-write. Example: Sequence 41 becomes 42, and 42
            // goes into the frame.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetQuerySceneListInfoRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            // Only the screen ID is kept as context. The list response handler reads it back as
            // param.ScreenID to tell subscribers which screen's list arrived.
            SendParamInfo parameter = new SendParamInfo();
            parameter.ScreenID = screenID;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Query scene list request.");
        }

        /// <summary>
        /// 保存场景信息
        /// </summary>
        /// <param name="scene">场景信息</param>
        public static void SaveSceneInfo(SceneInfo scene)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetSaveSceneInfoRequest(Sequence, AthenaIIData.TokenID, scene);
            }

            SendParamInfo parameter = new SendParamInfo();
            // The scene object itself is the context, so the save response can hand the same
            // instance to the data layer and to subscribers.
            parameter.ObjectParam = scene;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Save scene information request.");
        }

        /// <summary>
        /// 应用场景信息
        /// </summary>
        /// <param name="scene">场景信息</param>
        public static void ApplySceneInfo(SceneInfo scene)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetApplySceneInfoRequest(Sequence, AthenaIIData.TokenID, scene);
            }

            SendParamInfo parameter = new SendParamInfo();
            // The apply response reads this back as a SceneInfo to get the ScreenID. Anything
            // other than a SceneInfo here suppresses the success and failure events.
            parameter.ObjectParam = scene;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Apply scene information request.");
        }

        /// <summary>
        /// 编辑场景信息
        /// </summary>
        /// <param name="scene">场景信息</param>
        /// <param name="type">操作类型</param>
        public static void EditSceneInfo(SceneInfo scene, EditDeviceType type, object parameter)
        {
            // The edit frame carries both the edit type and the extra parameter. The same three
            // values are mirrored into the context, because the response needs them to update the
            // data layer.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetEditSceneInfoRequest(Sequence, AthenaIIData.TokenID, scene, type, parameter);
            }

            SendParamInfo param = new SendParamInfo();
            param.ObjectParam = scene;
            param.EditType = type;

            // Stored separately so a Delete response can report the scene ID without casting
            // ObjectParam.
            param.ParamInt = scene.ID;
            // The extra parameter must be a string or null, because any other type throws
            // InvalidCastException here before the request is sent. For a Rename it is the value
            // that later goes to DataLayer_EditSceneInfoResponse.
            param.ParamString = (string)parameter;

            Request(new RequestArgs(bit, param));

            logger.Info("Edit scene information request.");
        }

        /// <summary>
        /// 查询场景详细信息
        /// </summary>
        /// <param name="scene">场景信息</param>
        public static void QuerySceneDetailInfo(SceneInfo scene)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetQuerySceneDetailInfoRequest(Sequence, AthenaIIData.TokenID, scene);
            }

            SendParamInfo param = new SendParamInfo();
            param.ObjectParam = scene;
            // The scene ID is the value the detail-complete event reports, whether the query
            // succeeds or fails.
            param.ParamInt = scene.ID;

            Request(new RequestArgs(bit, param));

            logger.Info("Query scene detail information request.");
        }

        /// <summary>
        /// 查询场景列表响应
        /// </summary>
        /// <param name="args">请求参数</param>
        public static void AthenaIIService_QuerySceneListInfoResponse(RequestArgs args)
        {
            try
            {
                // A null args or a null frame is dropped without logging or raising an event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query scene list response, state:{0}", args.bit.StateCode));

                    // For this request, a non-standard request state raises no event at all. The
                    // save handler reports such a state as a failure instead.
                    if (args.requestState == (uint)BITStateType.标准响应)
                    {
                        SendParamInfo param = args.arg as SendParamInfo;
                        if (param != null)
                        {
                            // The data layer parses the frame into AthenaIIData before subscribers
                            // hear of success. Any other state code is reported as a failure with
                            // the fixed text "Error".
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                AthenaIIData.DataLayer_QuerySceneListInfoResponse(args.bit);
                                OnQuerySceneListInfoCompleteEvent(true, param.ScreenID, string.Empty);
                            }
                            else
                            {
                                OnQuerySceneListInfoCompleteEvent(false, param.ScreenID, "Error");
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 保存场景响应
        /// </summary>
        /// <param name="args">请求参数</param>
        public static void AthenaIIService_SaveSceneInfoResponse(RequestArgs args)
        {
            try
            {
                // Unlike the list query, this handler requires the context object, because the
                // saved scene is carried in it.
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(string.Format("Save scene information response, state:{0}", args.bit.StateCode));

                    SendParamInfo param = args.arg as SendParamInfo;
                    if (param != null)
                    {
                        if (args.requestState == (uint)BITStateType.标准响应)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The returned frame and the originally sent scene both go to the
                                // data layer, which can merge the reply into that object.
                                AthenaIIData.DataLayer_SaveSceneInfoResponse(args.bit, param.ObjectParam);
                                OnSaveSceneInfoCompleteEvent(true, param.ObjectParam, string.Empty);
                            }
                            else
                            {
                                // Failures report an empty error text. Subscribers can tell
                                // success from failure only through isSuccess.
                                OnSaveSceneInfoCompleteEvent(false, param.ObjectParam, string.Empty);
                            }
                        }
                        else
                        {
                            // A non-standard request state is reported as a failed save, with the
                            // same scene object, so the caller is always answered once the context
                            // is valid.
                            OnSaveSceneInfoCompleteEvent(false, param.ObjectParam, string.Empty);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 应用场景响应
        /// </summary>
        /// <param name="args">请求参数</param>
        public static void AthenaIIService_ApplySceneInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Apply scene information response, state:{0}", args.bit.StateCode));

                    if (args.requestState == (uint)BITStateType.标准响应)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            if (param != null)
                            {
                                SceneInfo scene = param.ObjectParam as SceneInfo;
                                if (scene != null)
                                {
                                    // Success is raised first, then the screen's windows are
                                    // queried again with the second argument set to true, because
                                    // applying a scene changes the window layout on that screen.
                                    OnApplySceneComplateEvent(true, scene.ScreenID, "Apply scene success!");

                                    QueryScreenWindows(scene.ScreenID, true);
                                }
                            }
                        }
                        else
                        {
                            // An empty message means the code has no dedicated resource text, and
                            // the generic message with the numeric code is used instead.
                            string message = string.Empty;

                            // State codes 604 and 605 map to localized texts from the WPF
                            // application resources. FindResource throws if a key is missing, and
                            // that exception lands in the catch below without an event being
                            // raised.
                            if (args.bit.StateCode == 604)
                            {
                                message = Application.Current.FindResource("DataLayer_SceneError1").ToString();
                            }
                            else if (args.bit.StateCode == 605)
                            {
                                message = Application.Current.FindResource("DataLayer_SceneError2").ToString();
                            }
                            SendParamInfo param = args.arg as SendParamInfo;
                            if (param != null)
                            {
                                SceneInfo scene = param.ObjectParam as SceneInfo;
                                if (scene != null)
                                {
                                    if (string.IsNullOrEmpty(message))
                                    {
                                        // Example: state code 700 gives "Operation failed." plus a
                                        // line break, then the DataLayer_ErrorCode resource text
                                        // followed directly by 700.
                                        OnApplySceneComplateEvent(false, scene.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                                    }
                                    else
                                    {
                                        // The failure event still needs the scene from the context
                                        // to know which screen to report. Without it, nothing is
                                        // raised.
                                        OnApplySceneComplateEvent(false, scene.ScreenID, message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 编辑场景响应
        /// </summary>
        /// <param name="args">请求参数</param>
        public static void AthenaIIService_EditSceneInfoResponse(RequestArgs args)
        {
            try
            {
                // Both the edit type and the original parameters come from the context, so a
                // missing context ends handling silently.
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(string.Format("Edit scene information response, state:{0}", args.bit.StateCode));

                    SendParamInfo param = args.arg as SendParamInfo;
                    if (param != null)
                    {
                        if (args.requestState == (uint)BITStateType.标准响应)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The data layer is updated for every edit type on success, using
                                // the string parameter that was sent, for example the new name on
                                // a rename.
                                AthenaIIData.DataLayer_EditSceneInfoResponse(param.EditType, param.ObjectParam, param.ParamString);

                                // Only Rename and Delete raise events. Rename passes the scene
                                // object and Delete passes the scene ID saved in ParamInt, while
                                // other edit types finish with no notification.
                                switch (param.EditType)
                                {
                                    case EditDeviceType.Rename:
                                        OnRenameSceneInfoComplateEvent(true, param.ObjectParam, string.Empty);
                                        break;
                                    case EditDeviceType.Delete:
                                        OnDeleteSceneInfoComplateEvent(true, param.ParamInt, string.Empty);
                                        break;
                                }
                            }
                            else
                            {
                                // On a failed state code only Rename raises a failure event. Any
                                // other edit type ends without notifying subscribers.
                                switch (param.EditType)
                                {
                                    case EditDeviceType.Rename:
                                        OnRenameSceneInfoComplateEvent(false, param.ObjectParam, "Error");
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 查询场景详细信息响应
        /// </summary>
        /// <param name="args">请求参数</param>
        public static void AthenaIIService_QuerySceneDetailInfoResponse(RequestArgs args)
        {
            try
            {
                // The context is needed because the detail reply is written into the SceneInfo
                // that was sent with the query.
                if (args != null && args.bit != null && args.arg != null)
                {
                    logger.Info(string.Format("Query scene detail information response, state:{0}", args.bit.StateCode));

                    SendParamInfo param = args.arg as SendParamInfo;
                    if (param != null)
                    {
                        if (args.requestState == (uint)BITStateType.标准响应)
                        {
                            if (args.bit.StateCode == BITStateCode.Command_OK)
                            {
                                // The detail frame is parsed into the original scene object, and
                                // subscribers then receive only the scene ID to look it up.
                                AthenaIIData.DataLayer_QuerySceneDetailInfoResponse(args.bit, param.ObjectParam);
                                OnQuerySceneDetailInfoComplateEvent(true, param.ParamInt, string.Empty);
                            }
                            else
                            {
                                OnQuerySceneDetailInfoComplateEvent(false, param.ParamInt, "Error");
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #region 场景事件

        /// <summary>
        /// 查询场景列表信息完成事件
        /// </summary>
        public static event QueryComplete OnQuerySceneListInfoComplate
        {
            // Adding or removing here changes the private field directly, and the raiser methods
            // below invoke whatever that field holds at the time.
            add { onQuerySceneListInfoComplate += value; }
            remove { onQuerySceneListInfoComplate -= value; }
        }

        /// <summary>
        /// 保存场景信息完成事件
        /// </summary>
        public static event OperateComplate OnSaveSceneInfoComplate
        {
            add { onSaveSceneInfoComplate += value; }
            remove { onSaveSceneInfoComplate -= value; }
        }

        /// <summary>
        /// 应用场景完成事件
        /// </summary>
        public static event OperateComplate OnApplySceneComplate
        {
            add { onApplySceneComplate += value; }
            remove { onApplySceneComplate -= value; }
        }

        /// <summary>
        /// 场景重命名完成事件
        /// </summary>
        public static event OperateComplate OnRenameSceneInfoComplate
        {
            add { onRenameSceneInfoComplate += value; }
            remove { onRenameSceneInfoComplate -= value; }
        }

        /// <summary>
        /// 场景删除完成事件
        /// </summary>
        public static event OperateComplate OnDeleteSceneInfoComplate
        {
            add { onDeleteSceneInfoComplate += value; }
            remove { onDeleteSceneInfoComplate -= value; }
        }

        /// <summary>
        /// 查询场景详细信息完成事件
        /// </summary>
        public static event QueryComplete OnQuerySceneDetailInfoComplate
        {
            add { onQuerySceneDetailInfoComplate += value; }
            remove { onQuerySceneDetailInfoComplate -= value; }
        }

        /// <summary>
        /// 查询场景列表信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="screenID">屏体ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnQuerySceneListInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Raisers are private, so these events can only be fired from the response handlers in
            // this class.
            if (onQuerySceneListInfoComplate != null)
            {
                onQuerySceneListInfoComplate(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 保存场景信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="scene">场景信息</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnSaveSceneInfoCompleteEvent(bool isSuccess, object scene, string errMsg)
        {
            if (onSaveSceneInfoComplate != null)
            {
                onSaveSceneInfoComplate(isSuccess, scene, errMsg);
            }
        }

        /// <summary>
        /// 应用场景完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="screenID">屏体ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnApplySceneComplateEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (onApplySceneComplate != null)
            {
                onApplySceneComplate(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// 查询场景详细信息完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="sceneID">场景ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnQuerySceneDetailInfoComplateEvent(bool isSuccess, int sceneID, string errMsg)
        {
            if (onQuerySceneDetailInfoComplate != null)
            {
                onQuerySceneDetailInfoComplate(isSuccess, sceneID, errMsg);
            }
        }

        /// <summary>
        /// 场景重命名完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="scene">场景信息</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnRenameSceneInfoComplateEvent(bool isSuccess, object scene, string errMsg)
        {
            if (onRenameSceneInfoComplate != null)
            {
                onRenameSceneInfoComplate(isSuccess, scene, errMsg);
            }
        }

        /// <summary>
        /// 场景删除完成事件触发
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="sceneID">场景ID</param>
        /// <param name="errMsg">错误信息</param>
        private static void OnDeleteSceneInfoComplateEvent(bool isSuccess, int sceneID, string errMsg)
        {
            // Receives the scene ID, not the scene, because a deleted scene is reported by
            // identifier.
            if (onDeleteSceneInfoComplate != null)
            {
                onDeleteSceneInfoComplate(isSuccess, sceneID, errMsg);
            }
        }

        #endregion

        #region 底图相关方法

        /// <summary>
        /// 查询底图列表
        /// </summary>
        public static void QueryBasemapListInfo()
        {
            // Frames are built under the same lock and counter as the scene requests, so sequence
            // numbers stay unique across every request type.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryBasemapRequest(Sequence, AthenaIIData.TokenID);
            }

            // The context is empty because the list query has no argument to carry back to its
            // response.
            SendParamInfo parameter = new SendParamInfo();

            Request(new RequestArgs(bit, parameter));

            logger.Info("Query base map list request.");
        }

        /// <summary>
        /// 查询屏体底图信息
        /// </summary>
        /// <param name="screenID">屏体ID</param>
        public static void QueryScreenBasemapInfo(int screenID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryScreenBasemapInfoRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo parameter = new SendParamInfo();
            // The screen ID is kept so the reply can be tied back to the screen it was requested
            // for.
            parameter.ScreenID = screenID;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Query screen's base map information request.");
        }

        /// <summary>
        /// 查询底图详细信息
        /// </summary>
        /// <param name="basemapID">底图ID</param>
        public static void QueryBasemapSourceInfo(int basemapID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryBasemapSourceInfoRequest(Sequence, AthenaIIData.TokenID, basemapID);
            }

            SendParamInfo parameter = new SendParamInfo();
            // The base map ID is the only context the source-info reply gets back.
            parameter.ParamInt = basemapID;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Downloading basemap information request.");
        }

        /// <summary>
        /// 上传底图详细信息
        /// </summary>
        /// <param name="basemapImage">底图图片</param>
        public static void UploadBasemapSourceInfo(BasemapImage basemapImage, string name)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                // Only the image goes into the frame. The name is not sent with this request and
                // exists only in the context below.
                bit = BITBuildRequest.GetAthenaIIUploadBasemapSourceInfoRequest(Sequence, AthenaIIData.TokenID, basemapImage);
            }

            SendParamInfo parameter = new SendParamInfo();
            // ID, name, width and height are kept in the context, because none of them can be
            // recovered from the reply without the request. These are the same values
            // SaveBasemapSourceNameInfo takes.
            parameter.ParamInt = (int)basemapImage.ID;
            parameter.ParamString = name;
            parameter.ParamInt2 = basemapImage.Width;
            parameter.ParamInt3 = basemapImage.Height;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Upload basemap image information request.");
        }

        /// <summary>
        /// 修改底图图片名称
        /// </summary>
        /// <param name="id">底图ID</param>
        /// <param name="name">底图名称</param>
        private static void SaveBasemapSourceNameInfo(int id, string name, int width, int height)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                // The frame carries only the ID and the new name, while width and height ride
                // along in the context.
                bit = BITBuildRequest.GetAthenaIISaveBasemapSourceNameInfoRequest(Sequence, AthenaIIData.TokenID, id, name);
            }

            SendParamInfo parameter = new SendParamInfo();
            parameter.ParamInt = id;
            parameter.ParamString = name;
            parameter.ParamInt2 = width;
            parameter.ParamInt3 = height;
            // QueryType tags the context so the reply can be recognized as a rename rather than
            // another base-map operation.
            parameter.QueryType = QueryDeviceType.Screen_Basemap_Rename;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Save basemap image name information request.");
        }

        /// <summary>
        /// 删除底图图片数据
        /// </summary>
        /// <param name="id">底图ID</param>
        public static void DeleteBasemapSourceInfo(int id)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIDeleteBasemapSourceInfoRequest(Sequence, AthenaIIData.TokenID, id);
            }

            SendParamInfo parameter = new SendParamInfo();
            parameter.ParamInt = id;
            // Tagged as a delete so the reply handling can tell it apart from a rename, since both
            // keep the base map ID in ParamInt.
            parameter.QueryType = QueryDeviceType.Screen_Basemap_Delete;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Delete basemap source information request.");
        }

        /// <summary>
        /// 设置屏体底图
        /// </summary>
        /// <param name="screenID">屏体ID</param>
        /// <param name="isEnabled">是否使用</param>
        /// <param name="x">底图左上角X坐标</param>
        /// <param name="y">底图左上角Y坐标</param>
        /// <param name="w">底图宽度</param>
        /// <param name="h">底图高度</param>
        /// <param name="basemapID">底图ID</param>
        public static void SetupScreenBasemapInfo(int screenID, bool isEnabled, int x, int y, int w, int h, int basemapID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                // The enabled flag, the top-left position and the size are all sent in the frame,
                // but only the screen and base map IDs are kept as context for the reply.
                bit = BITBuildRequest.GetAthenaIISetupScreenBasemapSourceInfoRequest(Sequence, AthenaIIData.TokenID, screenID, isEnabled, x, y, w, h, basemapID);
            }

            SendParamInfo parameter = new SendParamInfo();
            parameter.ScreenID = screenID;
            parameter.ParamInt = basemapID;

            Request(new RequestArgs(bit, parameter));

            logger.Info("Setup screen basemap image information request.");
        }

        #endregion
    }
}
