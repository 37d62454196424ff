/*
 * Sends user-account requests (password change, add, edit, delete, user list) to the server,
 * handles their responses and the heartbeat reply, and reports the outcomes through static events.
 * Each request method increments the shared Sequence under SequenceLocker. It then builds a BIT
 * carrying that number and AthenaIIData.TokenID, and passes it to Request together with a caller
 * value. Response handlers take a RequestArgs and treat state code 200 as success. They turn other
 * codes into text through AthenaIIErrorDefineKeys and catch and log every exception so that none
 * escapes. The events use explicit add/remove accessors over private static delegate fields, and
 * each raiser invokes its delegate only when it has subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Services
{
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Backing delegates for the events declared further down. Each one is combined and removed
        /// by its event's accessors and stays null until a handler subscribes, which is why each
        /// raiser below tests for null before invoking.
        /// </summary>
        private static MessageEvent onMessageEvent;
        private static ChangeLanguageEventHandler changeLanguageEvent;
        private static OperateScreenComplete onOperateScreenComplete;
        private static SetScreenInfoComplete onSetScreenInfoComplete;
        private static QueryScreenLogicalMappingComplete onQueryScreenLogicalMappingComplete;
        private static SetScreenLogicalMappingComplete onSetScreenLogicalMappingComplete;
        private static QueryScreenDisplayInfoComplete onQueryScreenDisplayInfoComplete;
        private static SetUserPassComplete onSetUserPassComplete;
        /// <summary>
        /// Uses the SetUserPassComplete delegate type but is a separate invocation list from
        /// onSetUserPassComplete, so add-user results reach only OnSetAddUserComplete subscribers
        /// and password results reach only OnSetUserPassComplete subscribers.
        /// </summary>
        private static SetUserPassComplete onSetAddUserComplete;
        private static QueryComplete onGetUserListComplate;
        private static QueryOSDParamComplete onQueryOSDParamComplete;
        private static DeleteOSDTextComplete onDeleteOSDTextComplete;
        /// <summary>
        /// Handles a heartbeat reply. A non-200 state is always logged as a warning, and it is
        /// escalated to a lost-connection notification only while a session is logged in.
        /// </summary>
        private static void AthenaIIService_HeartBeatResponse(RequestArgs args)
        {
            try
            {
                // A null args or a missing bit is ignored silently; nothing is logged and no event
                // fires.
                if (null != args && null != args.bit)
                {
                    logger.Info(string.Format("Heart beat response, seq:{0}", args.bit.Sequence));

                    // Any code other than 200 counts as a failed heartbeat. The warning joins the
                    // localized resource text, a line break, then the code and its error text; for
                    // example, code 500 gives "<resource text>\r\n500 <error text>".
                    if (200 != args.bit.StateCode)
                    {
                        string strMsg = string.Format("{0}\r\n{1} {2}", Application.Current.FindResource("DataLayer_RunHeart").ToString(), args.bit.StateCode, AthenaIIErrorDefineKeys.GetErrorMessage(args.bit.StateCode));
                        logger.Warn(strMsg);
                        // Connection loss is reported only while logged in, so a failed heartbeat
                        // before login or after logout produces just the warning.
                        if (AthenaIIData.IsLogined)
                        {
                            logger.Error(args.bit.Sequence.ToString());
                            logger.Warn("To disconnect server!");
                            OnLostConnectionCompleteEvent(Application.Current.FindResource("DataLayer_LostConnection").ToString());
                        }  
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures such as a missing resource key (FindResource throws) or a null
                // Application.Current are logged as warnings instead of reaching the caller.
                logger.Warn(ex.Message, ex);
            }
        }

        #region Modify user password request and response

        public static void ModifyPassword(string newPass)
        {
            // The current password stored in AthenaIIData is hashed with EncryptedHelper.GetMD5
            // before it goes into the request, whereas newPass is passed to the builder as given.
            string pass = EncryptedHelper.GetMD5(AthenaIIData.Password);
            BIT bit;
            // Incrementing Sequence and building the BIT under one lock ties the number in this
            // request to this increment. Without the lock, two concurrent callers could both build
            // requests with the same sequence.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetModifyPassRequest(Sequence, AthenaIIData.TokenID, pass, newPass);
            }
            // newPass travels in RequestArgs as the caller value; the password response handler
            // below reads only args.bit.
            Request(new RequestArgs(bit, newPass));
            // Logs the session user's name from AthenaIIData, not any password value.
            logger.Info(string.Format("Modify password request, user:{0}", AthenaIIData.Username));
        }

        private static void AthenaIIService_ModifyPasswordResponse(RequestArgs args)
        {
            try
            {
                if (null == args || null == args.bit)
                {
                    return;
                }
                logger.Info(string.Format("Modify password response, state:{0}", args.bit.StateCode));

                // On success, completion subscribers get true with an empty message, and a
                // localized info message is posted as well.
                if (200 == args.bit.StateCode)
                {
                    OnSetUserPassCompleteEvent(true, string.Empty);
                    OnSendMessageEvent(new MessageInfo()
                    {
                        Type = MessageInfoType.Info,
                        Message = Application.Current.FindResource("DataLayer_PassSuccess").ToString()
                    });
                }
                else
                {
                    // On failure, the error text is passed to completion subscribers and also
                    // appended directly after the localized prefix, with no separator, in the
                    // posted error message.
                    string errmsg = AthenaIIErrorDefineKeys.GetErrorMessage(args.bit.StateCode);
                    OnSetUserPassCompleteEvent(false, errmsg);
                    OnSendMessageEvent(new MessageInfo()
                    {
                        Type = MessageInfoType.Error,
                        Message = string.Format("{0}{1}", Application.Current.FindResource("DataLayer_PassFailed").ToString(), errmsg)
                    });
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #endregion

        #region Add, edit and delete user request and response

        /// <summary>
        /// Follows the same locked sequence pattern as ModifyPassword. The username becomes the
        /// RequestArgs caller value, and type goes unchanged to the request builder.
        /// </summary>
        public static void AddUser(string username, string password, int type)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAddUserRequest(Sequence, AthenaIIData.TokenID, username, password, type);
            }
            Request(new RequestArgs(bit, username));
            // The logged user is the session user from AthenaIIData, not the account being added.
            logger.Info(string.Format("Add user request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// Same shape as AddUser but built by GetEditUserRequest; the password and type are
        /// forwarded unchanged.
        /// </summary>
        public static void EditUser(string username, string password, int type)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetEditUserRequest(Sequence, AthenaIIData.TokenID, username, password, type);
            }
            Request(new RequestArgs(bit, username));
            logger.Info(string.Format("Edit user request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// Only the username identifies the account to delete; no password or type is sent.
        /// </summary>
        public static void DeleteUser(string username)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetDeleteUserRequest(Sequence, AthenaIIData.TokenID, username);
            }
            Request(new RequestArgs(bit, username));
            logger.Info(string.Format("Delete user request, user:{0}", AthenaIIData.Username));
        }

        /// <summary>
        /// Unlike the password response, success here raises only OnSetAddUserComplete and posts no
        /// info message. A failure both completes with false and posts a localized error message.
        /// </summary>
        private static void AthenaIIService_AddUserResponse(RequestArgs args)
        {
            try
            {
                if (null == args || null == args.bit)
                {
                    return;
                }
                logger.Info(string.Format("Add user response, state:{0}", args.bit.StateCode));

                if (200 == args.bit.StateCode)
                {
                    OnSetAddUserCompleteEvent(true, string.Empty);
                }
                else
                {
                    string errmsg = AthenaIIErrorDefineKeys.GetErrorMessage(args.bit.StateCode);
                    OnSetAddUserCompleteEvent(false, errmsg);
                    OnSendMessageEvent(new MessageInfo()
                    {
                        Type = MessageInfoType.Error,
                        Message = string.Format("{0}{1}", Application.Current.FindResource("DataLayer_AddUserFailed").ToString(), errmsg)
                    });
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #endregion
        /// <summary>
        /// Query user list request
        /// </summary>
        public static void GetUserList(int type)
        {
            // The type value is sent in the request and also kept as the RequestArgs caller value.
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetUserListRequest(Sequence, AthenaIIData.TokenID, type);
            }
            Request(new RequestArgs(bit, type));
            logger.Info(string.Format("Get user list request, user:{0}", AthenaIIData.Username));
        }

        private static void AthenaIIService_GetUserListResponse(RequestArgs args)
        {
            try
            {
                if (null == args || null == args.bit)
                {
                    return;
                }
                logger.Info(string.Format("Get user list response, state:{0}", args.bit.StateCode));

                if (200 == args.bit.StateCode)
                {
                    // The list is stored in AthenaIIData before the event fires, so subscribers
                    // that read AthenaIIData see the new list. If storing throws, the catch logs
                    // the error and no completion event is raised.
                    AthenaIIData.AthenaIIData_GetUserListResponse(args.bit);
                
                    // The sender ID argument is 0 on both the success and the failure path.
                    OnGetUserListComplateEvent(true, 0, string.Empty);
                }
                else
                {
                    string errmsg = AthenaIIErrorDefineKeys.GetErrorMessage(args.bit.StateCode);
                    // A failure raises the event with false but, unlike the password and add-user
                    // handlers, posts no user-facing message.
                    OnGetUserListComplateEvent(false, 0, errmsg);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public static event MessageEvent OnMessageEvent
        {
            add { onMessageEvent += value; }
            remove { onMessageEvent -= value; }
        }
        /// <summary>
        /// Delivers the message to OnMessageEvent subscribers; with none subscribed, the message is
        /// dropped without logging.
        /// </summary>
        static void OnSendMessageEvent(MessageInfo info)
        {
            if (null != onMessageEvent)
            {
                onMessageEvent(info);
            }
        }

        public static event ChangeLanguageEventHandler ChangeLanguageEvent
        {
            add { changeLanguageEvent += value; }
            remove { changeLanguageEvent -= value; }
        }

        public static event OperateScreenComplete OnOperateScreenComplete
        {
            add { onOperateScreenComplete += value; }
            remove { onOperateScreenComplete -= value; }
        }
        /// <summary>
        /// The class is static and has no instance, so the sender is null. The args constructor
        /// takes winInfo before zindexCmd, which is the reverse of this method's parameter order.
        /// </summary>
        private static void OnOperateScreenCompleteEvent(bool isSuccess,  string deviceID, string screenURI, int screenID, string zindexCmd, string errorMsg, ScreenWinInfo winInfo, ScreenOperationType type)
        {
            if (null != onOperateScreenComplete)
            {
                onOperateScreenComplete(null, new OperateScreenEventArgs(isSuccess, deviceID, screenURI, screenID, winInfo, zindexCmd, errorMsg, type));
            }
        }

        public static event SetScreenInfoComplete OnSetScreenInfoComplete
        {
            add { onSetScreenInfoComplete += value; }
            remove { onSetScreenInfoComplete -= value; }
        }
        /// <summary>
        /// Passes 0 as the fourth SetScreenInfoEventArgs argument, so subscribers always receive 0
        /// there from this raiser.
        /// </summary>
        static void OnSetScreenInfoCompleteEvent(bool isSuccess, int screenID, ScreenInfo info, string errMsg)
        {
            if (null != onSetScreenInfoComplete)
            {
                onSetScreenInfoComplete(null, new SetScreenInfoEventArgs(isSuccess, screenID, info, 0, errMsg));
            }
        }

        public static event QueryScreenLogicalMappingComplete OnQueryScreenLogicalMappingComplete
        {
            add { onQueryScreenLogicalMappingComplete += value; }
            remove { onQueryScreenLogicalMappingComplete -= value; }
        }
        /// <summary>
        /// Reuses SetScreenInfoEventArgs, the same argument type as the screen-info event, and also
        /// puts 0 in the fourth position.
        /// </summary>
        static void OnQueryScreenLogicalMappingCompleteEvent(bool isSuccess, int screenID, ScreenInfo info, string errMsg)
        {
            if (null != onQueryScreenLogicalMappingComplete)
            {
                onQueryScreenLogicalMappingComplete(null, new SetScreenInfoEventArgs(isSuccess, screenID, info, 0, errMsg));
            }
        }

        public static event SetScreenLogicalMappingComplete OnSetScreenLogicalMappingComplete
        {
            add { onSetScreenLogicalMappingComplete += value; }
            remove { onSetScreenLogicalMappingComplete -= value; }
        }
        /// <summary>
        /// Wraps the int-to-int map together with the screen ID and outcome in
        /// SetScreenLogicalPhysicalEventArgs, again with a null sender.
        /// </summary>
        static void OnSetScreenLogicalMappingCompleteEvent(bool isSuccess, int screenID, Dictionary<int, int> logicalPhysicalMap, string errMsg)
        {
            if (null != onSetScreenLogicalMappingComplete)
            {
                onSetScreenLogicalMappingComplete(null, new SetScreenLogicalPhysicalEventArgs(isSuccess, screenID, logicalPhysicalMap, errMsg));
            }
        }

        public static event QueryScreenDisplayInfoComplete OnQueryScreenDisplayInfoComplete
        {
            add { onQueryScreenDisplayInfoComplete += value; }
            remove { onQueryScreenDisplayInfoComplete -= value; }
        }

        /// <summary>
        /// Unlike the screen events above, this delegate receives its values directly, with no
        /// sender or args object.
        /// </summary>
        private static void OnQueryScreenDisplayInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (null != onQueryScreenDisplayInfoComplete)
            {
                onQueryScreenDisplayInfoComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// Same null-checked pattern, invoking onUploadTextImageComplete with the screen ID and
        /// text-image ID.
        /// </summary>
        static void OnUploadTextImageCompleteEvent(bool isSuccess, int screenID, int textImageID, string errMsg)
        {
            if (null != onUploadTextImageComplete)
            {
                onUploadTextImageComplete(isSuccess, screenID, textImageID, errMsg);
            }
        }

        /// <summary>
        /// OnDrawPreviewImageStart is tested and invoked directly as a delegate member rather than
        /// through an accessor-backed field, and it carries no arguments.
        /// </summary>
        static void OnDrawPreviewImageStartEvent()
        {
            if (null != OnDrawPreviewImageStart)
            {
                OnDrawPreviewImageStart();
            }
        }

        public static event SetUserPassComplete OnSetUserPassComplete
        {
            add { onSetUserPassComplete += value; }
            remove { onSetUserPassComplete -= value; }
        }

        /// <summary>
        /// Fired by the password response with true and an empty message, or with false and the
        /// mapped error text.
        /// </summary>
        static void OnSetUserPassCompleteEvent(bool isSuccess, string errorMsg)
        {
            if (null != onSetUserPassComplete)
            {
                onSetUserPassComplete(isSuccess, errorMsg);
            }
        }

        public static event SetUserPassComplete OnSetAddUserComplete
        {
            add { onSetAddUserComplete += value; }
            remove { onSetAddUserComplete -= value; }
        }

        /// <summary>
        /// Fired only by the add-user response; the error text is empty on success.
        /// </summary>
        static void OnSetAddUserCompleteEvent(bool isSuccess, string errorMsg)
        {
            if (null != onSetAddUserComplete)
            {
                onSetAddUserComplete(isSuccess, errorMsg);
            }
        }

        public static event QueryComplete OnGetUserListComplate
        {
            add { onGetUserListComplate += value; }
            remove { onGetUserListComplate -= value; }
        }
        /// <summary>
        /// senderID is forwarded unchanged; the user-list response always passes 0.
        /// </summary>
        static void OnGetUserListComplateEvent(bool isSuccess, int senderID, string errMsg)
        {
            if (null != onGetUserListComplate)
            {
                onGetUserListComplate(isSuccess, senderID, errMsg);
            }
        }

        public static event QueryOSDParamComplete OnQueryOSDParamComplete
        {
            add { onQueryOSDParamComplete += value; }
            remove { onQueryOSDParamComplete -= value; }
        }

        /// <summary>
        /// selectedID is forwarded unchanged next to the screen ID, so subscribers must keep the
        /// two integers in this order.
        /// </summary>
        static void OnQueryOSDParamCompleteEvent(bool isSuccess, int screenID, int selectedID, string errMsg)
        {
            if (null != onQueryOSDParamComplete)
            {
                onQueryOSDParamComplete(isSuccess, screenID, selectedID, errMsg);
            }
        }

        /// <summary>
        /// Invokes onEditOSDTextComplete with the screen ID and OSD ID in that order.
        /// </summary>
        static void OnEditOSDTextCompleteEvent(bool isSuccess, int screenID, int osdID, string errMsg)
        {
            if (null != onEditOSDTextComplete)
            {
                onEditOSDTextComplete(isSuccess, screenID, osdID, errMsg);
            }
        }

        public static event DeleteOSDTextComplete OnDeleteOSDTextComplete
        {
            add { onDeleteOSDTextComplete += value; }
            remove { onDeleteOSDTextComplete -= value; }
        }

        /// <summary>
        /// Invokes onDeleteOSDTextComplete with the screen ID and then the deleted OSD text ID.
        /// </summary>
        static void OnDeleteOSDTextCompleteEvent(bool isSuccess, int screenID, int osdTextID, string errMsg)
        {
            if (null != onDeleteOSDTextComplete)
            {
                onDeleteOSDTextComplete(isSuccess, screenID, osdTextID, errMsg);
            }
        }

        /// <summary>
        /// The OSD color raisers pass only the success flag, the screen ID and the error text.
        /// </summary>
        static void OnQueryOSDColorCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (null != onQueryOSDColorComplete)
            {
                onQueryOSDColorComplete(isSuccess, screenID, errMsg);
            }
        }

        static void OnSetOSDColorCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (null != onSetOSDColorComplete)
            {
                onSetOSDColorComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// Gives subscribers the OSDInfo the operation concerned, along with the outcome.
        /// </summary>
        static void OnSetOSDParamCompleteEvent(bool isSuccess, OSDInfo info, string errMsg)
        {
            if (null != onSetOSDParamComplete)
            {
                onSetOSDParamComplete(isSuccess, info, errMsg);
            }
        }

        /// <summary>
        /// Passes the device network settings as four strings in the order ip, mask, gate, mac,
        /// after the success flag and error text, so subscribers must read them by position.
        /// </summary>
        static void OnQueryDeviceIPCompleteEvent(bool isSuccess, string errMsg, string ip, string mask, string gate, string mac)
        {
            if (null != onQueryDeviceIPComplete)
            {
                onQueryDeviceIPComplete(isSuccess, errMsg, ip, mask, gate, mac);
            }
        }

        /// <summary>
        /// Reports only success and error text, with no echo of the settings that were applied.
        /// </summary>
        static void OnSetDeviceIPCompleteEvent(bool isSuccess, string errMsg)
        {
            if (null != onSetDeviceIPComplete)
            {
                onSetDeviceIPComplete(isSuccess, errMsg);
            }
        }
    }
}
