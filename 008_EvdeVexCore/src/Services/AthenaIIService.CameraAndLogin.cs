/*
 * Carries out camera-node operations and the login and license exchange with the AthenaII server,
 * and reports their outcomes as static events. Each request takes the next Sequence number under
 * SequenceLocker, builds a BIT through BITBuildRequest and hands it to Request. Each reply comes
 * back as a RequestArgs holding the reply BIT and the argument sent with the request. The response
 * handlers log the state code and, on success, update AthenaIIData where needed. For camera
 * operations they then raise the matching completion event with the ScreenID taken from
 * SendParamInfo. Login is a challenge exchange: a 401 reply makes AthenaIIService_LoginResponse
 * compute an MD5 digest and resend through the private Login overload with a retry counter, and an
 * accepted login moves on to GetLicenseTime.
 */
using System;
using System.Windows;

using EvdeVex.Common.Models;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// AthenaII数据服务类
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Private backing delegates for the custom event accessors below. They are static, so
        /// every subscriber shares one list per event and stays attached until it is removed. They
        /// are only invoked through the private On...CompleteEvent helpers.
        /// </summary>
        private static QueryComplete onQueryCameraListComplete;
        private static QueryComplete onAddCameraNodeComplete;
        private static QueryComplete onEditCameraNodeComplete;
        private static QueryComplete onDeleteCameraNodeComplete;
        private static QueryComplete onClearCameraNodeComplete;
        private static QueryComplete onImportCameraListComplete;
        private static LoginComplete onLoginComplete;
        private static LogoutEvent onLogoutComplete;
        /// <summary>
        /// 摄像机树查询完成事件
        /// </summary>
        public static event QueryComplete OnQueryCameraListComplete
        {
            // The accessors only combine or remove delegates on the backing field. This lets the
            // class raise the event from its private helpers while outside code can only subscribe
            // or unsubscribe.
            add { onQueryCameraListComplete += value; }
            remove { onQueryCameraListComplete -= value; }
        }

        /// <summary>
        /// 增加摄像机节点完成事件
        /// </summary>
        public static event QueryComplete OnAddCameraNodeComplete
        {
            add { onAddCameraNodeComplete += value; }
            remove { onAddCameraNodeComplete -= value; }
        }

        /// <summary>
        /// 编辑摄像机节点完成事件
        /// </summary>
        public static event QueryComplete OnEditCameraNodeComplete
        {
            add { onEditCameraNodeComplete += value; }
            remove { onEditCameraNodeComplete -= value; }
        }

        /// <summary>
        /// 删除摄像机节点数据完成事件
        /// </summary>
        public static event QueryComplete OnDeleteCameraNodeComplete
        {
            add { onDeleteCameraNodeComplete += value; }
            remove { onDeleteCameraNodeComplete -= value; }
        }

        /// <summary>
        /// 清除摄像机数据完成事件
        /// </summary>
        public static event QueryComplete OnClearCameraNodeComplete
        {
            add { onClearCameraNodeComplete += value; }
            remove { onClearCameraNodeComplete -= value; }
        }

        /// <summary>
        /// 导入摄像机列表完成事件
        /// </summary>
        public static event QueryComplete OnImportCameraListComplete
        {
            add { onImportCameraListComplete += value; }
            remove { onImportCameraListComplete -= value; }
        }

        /// <summary>
        /// 用户登录完成事件
        /// </summary>
        public static event LoginComplete OnLoginComplete
        {
            add { onLoginComplete += value; }
            remove { onLoginComplete -= value; }
        }

        /// <summary>
        /// 离开系统事件
        /// </summary>
        public static event LogoutEvent OnLogoutComplete
        {
            add { onLogoutComplete += value; }
            remove { onLogoutComplete -= value; }
        }

        /// <summary>
        /// 摄像机查询完成事件
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="senderID">发送者ID</param>
        /// <param name="errMsg">错误消息</param>
        private static void OnQueryCameraListCompleteEvent(bool isSuccess, int senderID, string errMsg)
        {
            // Raising is skipped when nobody has subscribed. Otherwise the arguments are passed on
            // unchanged to every handler in the invocation list.
            if (onQueryCameraListComplete != null)
                onQueryCameraListComplete(isSuccess, senderID, errMsg);
        }

        /// <summary>
        /// 增加摄像机节点完成事件
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="senderID">发送者ID</param>
        /// <param name="errMsg">错误消息</param>
        private static void OnAddCameraNodeCompleteEvent(bool isSuccess, int senderID, string errMsg)
        {
            if (onAddCameraNodeComplete != null)
                onAddCameraNodeComplete(isSuccess, senderID, errMsg);
        }

        /// <summary>
        /// 编辑摄像机节点完成事件
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="senderID">发送者ID</param>
        /// <param name="errMsg">错误消息</param>
        private static void OnEditCameraNodeCompleteEvent(bool isSuccess, int senderID, string errMsg)
        {
            if (onEditCameraNodeComplete != null)
                onEditCameraNodeComplete(isSuccess, senderID, errMsg);
        }

        /// <summary>
        /// 删除摄像机节点数据完成事件
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="senderID">发送者ID</param>
        /// <param name="errMsg">错误消息</param>
        private static void OnDeleteCameraNodeCompleteEvent(bool isSuccess, int senderID, string errMsg)
        {
            // Like the other raisers, this one does nothing beyond forwarding the arguments.
            // Success or failure is decided entirely by the response handler that calls it.
            if (onDeleteCameraNodeComplete != null)
               onDeleteCameraNodeComplete(isSuccess, senderID, errMsg);
        }

        /// <summary>
        /// 清除摄像机数据完成事件
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="screenID">画面ID</param>
        /// <param name="errMsg">错误消息</param>
        private static void OnClearCameraNodeCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // The second argument is named screenID here, but every caller passes param.ScreenID,
            // just as the other raisers receive it under the name senderID.
            if (onClearCameraNodeComplete != null)
               onClearCameraNodeComplete(isSuccess, screenID, errMsg);
        }

        /// <summary>
        /// 导入摄像机列表完成事件
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="senderID">发送者ID</param>
        /// <param name="errMsg">错误消息</param>
        private static void OnImportCameraListCompleteEvent(bool isSuccess, int senderID, string errMsg)
        {
            if (onImportCameraListComplete != null)
               onImportCameraListComplete(isSuccess, senderID, errMsg);
        }

        #region 摄像机

        /// <summary>
        /// 编辑摄像机节点回应
        /// </summary>
        public static void AthenaIIService_EditCameraNodeResponse(RequestArgs args)
        {
            try
            {
                // A reply with null args or a null BIT is ignored: nothing is logged and no
                // completion event is raised, so subscribers then wait with no result.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Edit camera node response, state:{0}", args.bit.StateCode));

                    //发生异步错误
                    if (args.requestState == 2001)
                    {
                        // A requestState of 2001 is handled before the BIT state code is looked
                        // at. The failure message carries the requestState value, and the method
                        // returns straight away. If the argument is not a SendParamInfo, no event
                        // is raised at all.
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            // The message has two lines: "Operation failed." and then the
                            // DataLayer_ErrorCode resource text followed by the code. With
                            // requestState 2001, the second line ends in 2001.
                            OnEditCameraNodeCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            // Only the Console application type writes the edited CameraInfo into
                            // local data; other types just raise the event. The cast requires
                            // ObjectParam to be a CameraInfo. Any other type throws here, and the
                            // catch below only logs it, so no event is raised.
                            if (CurrentApplicationType == ApplicationType.Console)
                                AthenaIIData.DataLayer_EditCameraNodeResponse(args.bit, (CameraInfo)param.ObjectParam);
                            OnEditCameraNodeCompleteEvent(true, param.ScreenID, string.Empty);
                        }
                        else
                        {
                            // This exception is caught a few lines below and only logged. A
                            // successful reply with no SendParamInfo therefore produces no
                            // completion event for subscribers.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            // A state code other than Command_OK becomes a failure event whose
                            // message ends with the BIT state code rather than the requestState.
                            OnEditCameraNodeCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception here is logged and swallowed, including a failed resource lookup
                // or a bad cast. No failure event is raised from this path.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 删除摄像机请求回应
        /// </summary>
        public static void AthenaIIService_DeleteCameraNodeResponse(RequestArgs args)
        {
            try
            {
                // The flow is the same as in the edit handler: ignore a null reply, treat
                // requestState 2001 as failure, then branch on the BIT state code.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Delete camera node response, state:{0}", args.bit.StateCode));

                    //发生异步错误
                    if (args.requestState == 2001)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            OnDeleteCameraNodeCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            // On the Console type the deleted CameraInfo is passed to the data
                            // layer together with the reply so that local data can be updated. The
                            // same CameraInfo cast requirement as in the edit handler applies.
                            if (CurrentApplicationType == ApplicationType.Console)
                                AthenaIIData.DataLayer_DeleteCameraNodeResponse(args.bit, (CameraInfo)param.ObjectParam);
                            OnDeleteCameraNodeCompleteEvent(true, param.ScreenID, string.Empty);
                        }
                        else
                        {
                            // As in the edit handler, this exception is only logged by the catch
                            // below, and subscribers get no event.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            OnDeleteCameraNodeCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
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
        /// 清除摄像机请求回应
        /// </summary>
        public static void AthenaIIService_ClearCameraNodeResponse(RequestArgs args)
        {
            try
            {
                // The flow is the same as in the edit and delete handlers, except that a
                // successful clear passes only the reply BIT to the data layer.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Clear camera node response, state:{0}", args.bit.StateCode));

                    //发生异步错误
                    if (args.requestState == 2001)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            OnClearCameraNodeCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            if (CurrentApplicationType == ApplicationType.Console)
                                AthenaIIData.DataLayer_ClearCameraNodeResponse(args.bit);
                            OnClearCameraNodeCompleteEvent(true, param.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            OnClearCameraNodeCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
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
        /// 导入摄像机列表回应
        /// </summary>
        public static void AthenaIIService_ImportCameraListResponse(RequestArgs args)
        {
            try
            {
                // The flow is the same as in the other camera handlers, but a successful import
                // makes no AthenaIIData call for any application type; it only raises the event.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Import camera list response, state:{0}", args.bit.StateCode));

                    //发生异步错误
                    if (args.requestState == 2001)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            OnImportCameraListCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.requestState));
                        }
                        return;
                    }

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            OnImportCameraListCompleteEvent(true, param.ScreenID, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        if (args.arg is SendParamInfo)
                        {
                            SendParamInfo param = args.arg as SendParamInfo;
                            // A failed import reports the BIT state code in the same two-line
                            // message format as the other handlers.
                            OnImportCameraListCompleteEvent(false, param.ScreenID, string.Format("Operation failed.\r\n{0}{1}", Application.Current.FindResource("DataLayer_ErrorCode").ToString(), args.bit.StateCode));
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

        #region 登陆
        /// <summary>
        /// 登录
        /// </summary>
        public static void Login(string username, string password, string host, string port)
        {
            // The logout flag is cleared first. The credentials are then stored in AthenaIIData
            // because the 401 branch of AthenaIIService_LoginResponse reads the username and
            // password back from there to build the digest.
            IsLogout = false;

            AthenaIIData.Username = username;
            AthenaIIData.Password = password;
            AthenaIIData.Host = host;
            AthenaIIData.Port = port;

            BIT bit;
            // The increment and the request build happen under one lock. Concurrent requests
            // therefore each get a distinct sequence number, and the number in each BIT is the one
            // that was just incremented.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetLoginRequest(Sequence, AthenaIIData.Username);
            }
            // A null argument marks the first, unauthenticated attempt.
            // AthenaIIService_LoginResponse treats any non-int argument as a retry count of 0.
            Request(new RequestArgs(bit, null));

            logger.Info(string.Format("Login request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// 通过授权登录
        /// </summary>
        private static void Login(string response, int count)
        {
            // Sends the authenticated login. It carries the realm, nonce and uri held in
            // AthenaIIData after the 401 challenge, together with the computed digest response.
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetLoginRequest(Sequence,
                                     AthenaIIData.Username,
                                     AthenaIIData.Realm,
                                     AthenaIIData.Nonce,
                                     AthenaIIData.Uri,
                                     response);
            }
            // The count is incremented before it is attached as the request argument, so the next
            // 401 reply reads this new value back from args.arg.
            count++;
            Request(new RequestArgs(bit, count));

            logger.Info(string.Format("Login with authorized request, user:{0}", AthenaIIData.Username));
        }

        #endregion

        #region License
        /// <summary>
        /// 获取授权时间
        /// </summary>
        public static void GetLicenseTime()
        {
            // The license and device requests below all send AthenaIIData.TokenID, so they only
            // make sense after a login reply has been processed. The login handler calls
            // GetLicenseTime only after DataLayer_LoginResponse has handled an OK reply.
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence++;
                // The sequence-and-build pattern is the same as in Login. Only the BIT builder
                // differs between these request methods.
                bit = BITBuildRequest.GetLicenseTimeRequest(Sequence, AthenaIIData.TokenID);
            }
            Request(new RequestArgs(bit, null));

            logger.Info(string.Format("Get device license request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// 获取设备ID
        /// </summary>
        public static void GetDeviceID()
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetDeviceIDRequest(Sequence, AthenaIIData.TokenID);
            }
            Request(new RequestArgs(bit, null));

            logger.Info(string.Format("Get device id request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// 获取设备工作时间
        /// </summary>
        public static void GetDeviceWorkTime()
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetDeviceWorkTimeRequest(Sequence, AthenaIIData.TokenID);
            }
            Request(new RequestArgs(bit, null));

            logger.Info(string.Format("Get device worktime request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// 更新设备授权信息
        /// </summary>
        public static void UpdateLicense(string license)
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence++;
                // The license string is passed to the builder unchanged; this method does not
                // check it.
                bit = BITBuildRequest.GetUpdateLicenseRequest(Sequence, AthenaIIData.TokenID, license);
            }
            Request(new RequestArgs(bit, null));

            logger.Info(string.Format("Get update license request, user:{0}", AthenaIIData.Username));
        }

        #endregion

        #region 登录回应

        /// <summary>
        /// 登录回应
        /// </summary>
        private static void AthenaIIService_LoginResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Login response, state:{0}", args.bit.StateCode));
                    // On success the login data is stored and the license-time query starts
                    // immediately. No success login event is raised from this handler; only the
                    // catch below raises OnLoginCompleteEvent, and only with false.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        AthenaIIData.DataLayer_LoginResponse(args.bit);

                        GetLicenseTime();
                    }
                    else if (args.bit.StateCode == 401)
                    {// 未认证
                        // The data layer receives the challenge reply and the current argument,
                        // either null or the int count. The realm, nonce and uri checked below are
                        // read only after this call.
                        AthenaIIData.DataLayer_LoginResponse(args.bit, args.arg);

                        int count = 0;
                        // Worked example: the first request carries null, so count is 0 and the
                        // digest login sends 1. The next 401 gives count 1+1=2, which is not over
                        // 2, so it sends 3. A third 401 gives count 4, which throws. That makes at
                        // most three login requests in total.
                        if (args.arg != null && args.arg is int)
                        {
                            count = (int)args.arg + 1;
                        }

                        //超过3次登录失败，结束。
                        if (count > 2)
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_LoginAuthError").ToString());
                        }

                        // All four challenge fields must be non-empty before a digest is built. If
                        // any is empty, the attempt fails at once with the authentication error
                        // instead of retrying.
                        if (!string.IsNullOrEmpty(AthenaIIData.Username) &&
                            !string.IsNullOrEmpty(AthenaIIData.Realm) &&
                            !string.IsNullOrEmpty(AthenaIIData.Nonce) &&
                            !string.IsNullOrEmpty(AthenaIIData.Uri))
                        {
                            // The digest follows the HTTP Digest pattern without qop, with "Login"
                            // as the method. a1 is MD5 of "user:realm:password", a2 is MD5 of
                            // "Login:uri", and response is MD5 of "a1:nonce:a2". For example, user
                            // u, realm r and password p give a1 = MD5("u:r:p").
                            string a1 = EvdeVex.Common.Utilitys.EncryptedHelper.GetMD5(
                                string.Format("{0}:{1}:{2}",
                                AthenaIIData.Username,
                                AthenaIIData.Realm,
                                AthenaIIData.Password)
                            );
                            string a2 = EvdeVex.Common.Utilitys.EncryptedHelper.GetMD5(
                                string.Format("{0}:{1}",
                                "Login",
                                AthenaIIData.Uri)
                            );
                            string response = EvdeVex.Common.Utilitys.EncryptedHelper.GetMD5(
                                string.Format("{0}:{1}:{2}",
                                a1,
                                AthenaIIData.Nonce,
                                a2)
                            );

                            // The resend goes through the private overload, which increments count
                            // once more before sending. See the trace above.
                            Login(response, count);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_LoginAuthError").ToString());
                        }
                    }
                    else
                    {
                        throw new Exception(Application.Current.FindResource("DataLayer_LoginError").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Every login failure ends here: retries used up, missing challenge fields,
                // another state code, or any other exception. Each one is logged and reported with
                // false for both flags and the exception message.
                logger.Error(ex.Message, ex);
                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// 获取授权时间回应
        /// </summary>
        private static void AthenaIIService_GetDeviceLicenseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Get device license time response, state:{0}", args.bit.StateCode));
                    // This handler compares the state code with the literal 200, while the camera
                    // and login handlers use BITStateCode.Command_OK.
                    if (args.bit.StateCode == 200)
                    {
                        int result = AthenaIIData.DataLayer_GetLicenseResponse(args.bit);

                        // If el is set, the result goes to it and the automatic follow-up is
                        // skipped. Otherwise a result of 0 raises the license event with a
                        // time-out message, and any other value moves on to
                        // QueryAthenaIIDeviceInfo.
                        if (el != null)
                        {
                            el(true, result, string.Empty);
                        }
                        else
                        {
                            if (result == 0)
                            {
                                AthenaIIService_LicenseEvent("License time out!");
                            }
                            else
                            {
                                QueryAthenaIIDeviceInfo();
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(Application.Current.FindResource("DataLayer_LoginError").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);

                // On failure only el, if set, is told. When el is null the error is just logged,
                // and no other event is raised.
                if (el != null)
                {
                    el(false, 0, ex.Message);
                }
            }
        }

        /// <summary>
        /// 获取设备ID回应
        /// </summary>
        private static void AthenaIIService_GetDeviceIDResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Get device id response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        AthenaIIData.DataLayer_GetDeviceIDResponse(args.bit);

                        // The device ID itself is stored by the data layer call above. The event
                        // carries only success and a fixed 0 as its second argument.
                        OnGetDeviceIDComplateEvent(true, 0, string.Empty);
                    }
                    else
                    {
                        throw new Exception(Application.Current.FindResource("DataLayer_LoginError").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a state code other than Command_OK, raises the device-ID
                // event with false, 0 and the exception message.
                logger.Error(ex.Message, ex);
                OnGetDeviceIDComplateEvent(false, 0, ex.Message);
            }
        }

        /// <summary>
        /// 获取设备工作时间回应
        /// </summary>
        private static void AthenaIIService_GetWorkTimeResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Get device license time response, state:{0}", args.bit.StateCode));
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The work time is stored by the data layer. The event that follows
                        // reports only success, with 0 as its second argument.
                        AthenaIIData.DataLayer_GetWorkTimeResponse(args.bit);

                        OnGetWorkTimeComplateEvent(true, 0, string.Empty);
                    }
                    else
                    {
                        throw new Exception(Application.Current.FindResource("DataLayer_LoginError").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Failures raise the work-time event with false and the exception message, as in
                // the device-ID handler.
                OnGetWorkTimeComplateEvent(false, 0, ex.Message);
            }
        }

        /// <summary>
        /// 更新License回应
        /// </summary>
        private static void AthenaIIService_UpdateLicenseResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Update device license response, state:{0}", args.bit.StateCode));
                    // Success means a state code of exactly 200. The reply is not passed to
                    // AthenaIIData, so only the event reports the outcome.
                    if (args.bit.StateCode == 200)
                    {
                        OnUpdateLicenseComplateEvent(true, 0, string.Empty);
                    }
                    else
                    {
                        // Unlike the other handlers, this message is built from the raw state
                        // code, for example "Error Code:500", instead of a resource string.
                        throw new Exception(string.Format("Error Code:{0}", args.bit.StateCode));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Every failure, including the non-200 case thrown just above, reaches subscribers
                // as a false update-license event with the message.
                OnUpdateLicenseComplateEvent(false, 0, ex.Message);
            }
        }
        #endregion
    }
}
