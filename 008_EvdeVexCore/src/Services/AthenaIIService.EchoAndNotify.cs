/*
 * Part of the static AthenaIIService: it holds the delegate fields behind its public events, sends
 * echo, Apollo and output-mapping requests, and turns server responses and notifications into
 * event raises. Each outgoing request follows one pattern. Under SequenceLocker it bumps the
 * shared Sequence and builds a BIT with AthenaIIData.TokenID, then pairs a SendParamInfo holding
 * the caller's IDs with it in RequestArgs and passes it to Request. The response and notification
 * handlers check the returned BIT's state code, let AthenaIIData update itself from the BIT, read
 * the SendParamInfo back from args.arg and raise the matching event. Echo port-to-screen pairs
 * live in AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping and are changed only under its locker.
 * Every handler here logs its exceptions instead of letting them propagate, including exceptions
 * thrown by event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using System.Threading;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Common.Models;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.DefineKeys;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// AthenaIIService Class
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// Backing delegates for the custom events below. Each holds the combined invocation list
        /// of its subscribers and is null while nobody is subscribed, which is why every raise
        /// method checks for null first.
        /// </summary>
        private static LostConnectionEvent onLostConnectionComplete;
        /// <summary>
        /// Backing delegate of LicenseErrorEvent; only that event's add and remove accessors touch
        /// it here.
        /// </summary>
        private static LostConnectionEvent ei;
        private static QueryComplete onGetDeviceIDComplate;
        private static QueryComplete onGetWorkTimeComplate;
        /// <summary>
        /// Backing delegate of OnGetLicenseTimeComplate; only that event's accessors touch it here.
        /// </summary>
        private static QueryComplete el;
        /// <summary>
        /// Backing delegate of OnUpdateLicenseComplate, raised through
        /// OnUpdateLicenseComplateEvent.
        /// </summary>
        private static QueryComplete em;
        private static QueryComplete onQueryEchoComplete;
        private static SetComplete onSetEchoComplete;
        private static NotifyMessageComplate onNotifyMessageComplate;
        private static NotifyScreenWindowsComplate onNotifyLogicalNameMappingComplete;
        #region Events

        /// <summary>
        /// When system lost connection from server.
        /// </summary>
        public static event LostConnectionEvent OnLostConnectionComplete
        {
            // Lock-free subscribe: snapshot the current list, build a new combined list, and
            // publish it only if the field still holds the snapshot. If another thread changed it
            // in between, CompareExchange returns a different delegate and the loop retries with
            // the fresh value, so no concurrent subscription is lost.
            add
            {
                LostConnectionEvent preHandler;
                LostConnectionEvent newHandler;
                do
                {
                    preHandler = onLostConnectionComplete;
                    // Delegate.Combine with a null preHandler simply returns value, so the first
                    // subscriber needs no special case.
                    newHandler = (LostConnectionEvent)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onLostConnectionComplete, newHandler, preHandler) != preHandler);
            }
            // Same compare-and-swap retry as add. Delegate.Remove returns null when the last
            // subscriber leaves, which makes the raise methods skip invocation again. Removing a
            // handler that was never added leaves the list unchanged.
            remove
            {
                LostConnectionEvent preHandler;
                LostConnectionEvent newHandler;
                do
                {
                    preHandler = onLostConnectionComplete;
                    newHandler = (LostConnectionEvent)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onLostConnectionComplete, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// When license is error or lost contact license server.
        /// </summary>
        public static event LostConnectionEvent LicenseErrorEvent
        {
            // Same retry-until-unchanged subscription loop as OnLostConnectionComplete, applied to
            // the ei field.
            add
            {
                LostConnectionEvent preHandler;
                LostConnectionEvent newHandler;
                do
                {
                    preHandler = ei;
                    newHandler = (LostConnectionEvent)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref ei, newHandler, preHandler) != preHandler);
            }
            remove
            {
                LostConnectionEvent preHandler;
                LostConnectionEvent newHandler;
                do
                {
                    preHandler = ei;
                    newHandler = (LostConnectionEvent)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref ei, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// When got device ID information from the server.
        /// </summary>
        public static event QueryComplete OnGetDeviceIDComplate
        {
            // Compare-and-swap subscription on onGetDeviceIDComplate; a lost race just repeats the
            // combine against the newer list.
            add
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = onGetDeviceIDComplate;
                    newHandler = (QueryComplete)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onGetDeviceIDComplate, newHandler, preHandler) != preHandler);
            }
            remove
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = onGetDeviceIDComplate;
                    newHandler = (QueryComplete)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onGetDeviceIDComplate, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// When get work time information from the server.
        /// </summary>
        public static event QueryComplete OnGetWorkTimeComplate
        {
            // Compare-and-swap subscription on onGetWorkTimeComplate, following the same pattern
            // as the other events.
            add
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = onGetWorkTimeComplate;
                    newHandler = (QueryComplete)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onGetWorkTimeComplate, newHandler, preHandler) != preHandler);
            }
            remove
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = onGetWorkTimeComplate;
                    newHandler = (QueryComplete)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onGetWorkTimeComplate, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// When get license expiration time from the server.
        /// </summary>
        public static event QueryComplete OnGetLicenseTimeComplate
        {
            // Compare-and-swap subscription on the el field.
            add
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = el;
                    newHandler = (QueryComplete)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref el, newHandler, preHandler) != preHandler);
            }
            remove
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = el;
                    newHandler = (QueryComplete)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref el, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// When the license update is answered by the server.
        /// </summary>
        public static event QueryComplete OnUpdateLicenseComplate
        {
            // Compare-and-swap subscription on the em field, which OnUpdateLicenseComplateEvent
            // invokes.
            add
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = em;
                    newHandler = (QueryComplete)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref em, newHandler, preHandler) != preHandler);
            }
            remove
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = em;
                    newHandler = (QueryComplete)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref em, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// Raise login event.
        /// </summary>
        /// <param name="isSuccess">Success or failed.</param>
        /// <param name="isCancel">If cancel manully.</param>
        /// <param name="errMsg">error message.</param>
        public static void OnLoginCompleteEvent(bool isSuccess, bool isCancel, string errMsg)
        {
            // Routes one login result to one of two events. If AthenaIIData.IsLogined is already
            // true, only errMsg reaches the lost-connection subscribers, and isSuccess and
            // isCancel are dropped. Otherwise login subscribers receive a LoginEventArgs with all
            // three values.
            if (AthenaIIData.IsLogined)
            {
                if (onLostConnectionComplete != null)
                {
                    onLostConnectionComplete(errMsg);
                }
            }
            else
            {
                if (onLoginComplete != null)
                {
                    // The sender is passed as null because the service is static and has no
                    // instance to report.
                    onLoginComplete(null, new LoginEventArgs(isSuccess, isCancel, errMsg));
                }
            }
        }

        /// <summary>
        /// Raise logout event.
        /// </summary>
        /// <param name="manual">If cancel manully.</param>
        /// <param name="info">logout message.</param>
        private static void OnLogoutCompleteEvent(bool manual, string info)
        {
            // Nothing is raised when there are no logout subscribers; the logout state itself is
            // not changed here.
            if (onLogoutComplete != null)
            {
                onLogoutComplete(null, new LogoutEventArgs(manual, info));
            }
        }

        /// <summary>
        /// Raise lost connection event.
        /// </summary>
        /// <param name="message">error message.</param>
        private static void OnLostConnectionCompleteEvent(string message)
        {
            // Same event that OnLoginCompleteEvent uses on its logged-in branch, so subscribers
            // get both kinds of notice through one handler.
            if (onLostConnectionComplete != null)
            {
                onLostConnectionComplete(message);
            }
        }

        /// <summary>
        /// Raise get device ID event.
        /// </summary>
        /// <param name="isSuccess">Success or failed.</param>
        /// <param name="senderID">query sender ID.</param>
        /// <param name="errMsg">error message.</param>
        private static void OnGetDeviceIDComplateEvent(bool isSuccess, int senderID, string errMsg)
        {
            // senderID is passed through unchanged so subscribers can tell which requester the
            // device ID answer belongs to.
            if (onGetDeviceIDComplate != null)
            {
                onGetDeviceIDComplate(isSuccess, senderID, errMsg);
            }
        }

        /// <summary>
        /// Raise get work time event.
        /// </summary>
        /// <param name="isSuccess">Success or failed.</param>
        /// <param name="senderID">query sender ID.</param>
        /// <param name="errMsg">error message.</param>
        private static void OnGetWorkTimeComplateEvent(bool isSuccess, int senderID, string errMsg)
        {
            // Passes the result through untouched; any work-time data has to be read elsewhere by
            // subscribers.
            if (onGetWorkTimeComplate != null)
            {
                onGetWorkTimeComplate(isSuccess, senderID, errMsg);
            }
        }

        /// <summary>
        /// Raise update license event.
        /// </summary>
        /// <param name="isSuccess">Success or failed.</param>
        /// <param name="senderID">query sender ID.</param>
        /// <param name="errMsg">error message.</param>
        private static void OnUpdateLicenseComplateEvent(bool isSuccess, int senderID, string errMsg)
        {
            // Invokes the em delegate, the one backing OnUpdateLicenseComplate.
            if (em != null)
            {
                em(isSuccess, senderID, errMsg);
            }
        }

        #endregion
        #region Network Part

        /// <summary>
        /// Send query echo request to server.
        /// </summary>
        public static void QueryEcho(int screenID)
        {
            BIT bit;

            // The increment and the build share the lock, so each request carries a sequence
            // number no other request gets, and the number built in is the one just incremented.
            // Request is called outside the lock so sending does not block other builders.
            lock (SequenceLocker)
            {
                Sequence += 1;
                bit = BITBuildRequest.GetQueryEchoRequest(Sequence, AthenaIIData.TokenID);
            }

            // The screen ID does not go into the echo query. It travels only in SendParamInfo so
            // the response handler can report which screen asked.
            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;

            // The request goes out before the log line, so "Get query echo request." means the
            // request was already handed to Request.
            Request(new RequestArgs(bit, arg));
            logger.Info("Get query echo request.");
        }

        /// <summary>
        /// Send set echo request to server.
        /// </summary>
        public static void SetEchoMapping(int screenID, int port, int mode)
        {
            BIT bit;

            // Sequence is shared by every request builder in the service, so it is read and
            // advanced only under SequenceLocker.
            lock (SequenceLocker)
            {
                Sequence += 1;
                bit = BITBuildRequest.SetEchoMappingRequest(Sequence, AthenaIIData.TokenID, screenID, port, mode);
            }

            // screenID and port are both kept in SendParamInfo, ScreenID and ParamInt, because the
            // set-echo response handler passes them to OnSetEchoCompleteEvent, which updates the
            // port mapping.
            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;
            arg.ParamInt=port;

            Request(new RequestArgs(bit, arg));
            logger.Info("Set echo mapping request.");
        }

        /// <summary>
        /// Handle get echo response from server.
        /// </summary>
        /// <param name="args">response arguments</param>
        private static void AthenaIIService_QueryEchoResponse(RequestArgs args)
        {
            try
            {
                // A null args or BIT is ignored silently, and no event is raised, so subscribers
                // get no callback for such a response.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Get query echo response, state:{0}", args.bit.StateCode));

                    // Only Command_OK responses update AthenaIIData; this happens before the event
                    // so subscribers already see the new echo data.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        AthenaIIData.DataLayer_QueryEchoResponse(args.bit);

                        SendParamInfo actionParam = args.arg as SendParamInfo;
                        if (actionParam != null)
                        {
                            OnQueryEchoCompleteEvent(true, actionParam.ScreenID, string.Empty);
                        }
                        else
                        {
                            // Throwing inside the try only reaches the catch below, so a missing
                            // SendParamInfo logs the localized message and raises no event.
                            // FindResource needs a running WPF Application with that resource key.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo actionParam = args.arg as SendParamInfo;

                        if (actionParam != null)
                        {
                            // Any non-OK state is reported as failure with an empty error message;
                            // the state code itself only appears in the log line above.
                            OnQueryEchoCompleteEvent(false, actionParam.ScreenID, string.Empty);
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
                // Catches the thrown unknown-error case as well as exceptions from AthenaIIData or
                // subscribers, and logs them.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handle set echo response from server.
        /// </summary>
        /// <param name="args">response arguments</param>
        private static void AthenaIIService_SetEchoResponse(RequestArgs args)
        {
            try
            {
                // Null args or BIT are dropped without logging or raising anything.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Set echo response, state:{0}", args.bit.StateCode));

                    // Unlike the query response, a successful set does not go through AthenaIIData
                    // here. The mapping update happens in OnSetEchoCompleteEvent, using the port
                    // and screen read back from SendParamInfo.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo actionParam = args.arg as SendParamInfo;

                        if (actionParam != null)
                        {
                            // ParamInt holds the port given to SetEchoMapping, so the mapping
                            // records that pair. A negative port takes the clear path.
                            OnSetEchoCompleteEvent(true, actionParam.ScreenID, actionParam.ParamInt, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo actionParam = args.arg as SendParamInfo;

                        if (actionParam != null)
                        {
                            // On failure the same IDs are passed so subscribers know which request
                            // failed. OnSetEchoCompleteEvent leaves the mapping alone when
                            // isSuccess is false.
                            OnSetEchoCompleteEvent(false, actionParam.ScreenID, actionParam.ParamInt, string.Empty);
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
                // Logging is the only handling, so the caller of this handler never sees the
                // failure.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Subscribers get (isSuccess, screenID, errMsg) from AthenaIIService_QueryEchoResponse
        /// through OnQueryEchoCompleteEvent.
        /// </summary>
        public static event QueryComplete OnQueryEchoComplete
        {
            // Same compare-and-swap subscription loop as the other events.
            add
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = onQueryEchoComplete;
                    newHandler = (QueryComplete)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onQueryEchoComplete, newHandler, preHandler) != preHandler);
            }
            remove
            {
                QueryComplete preHandler;
                QueryComplete newHandler;
                do
                {
                    preHandler = onQueryEchoComplete;
                    newHandler = (QueryComplete)Delegate.Remove(preHandler, value);
                } while (Interlocked.CompareExchange(ref onQueryEchoComplete, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// Subscribers get (isSuccess, screenID, portID, errMsg) after the echo mapping has been
        /// updated on success.
        /// </summary>
        public static event SetComplete OnSetEchoComplete
        {
            // Retries Combine until no other thread has changed onSetEchoComplete between the read
            // and the swap.
            add
            {
                SetComplete preHandler;
                SetComplete newHandler;

                do
                {
                    preHandler = onSetEchoComplete;
                    newHandler = (SetComplete)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onSetEchoComplete, newHandler, preHandler) != preHandler);
            }
            // Retries Remove under the same rule; the field becomes null when the last handler
            // leaves.
            remove
            {
                SetComplete preHandler;
                SetComplete newHandler;

                do
                {
                    preHandler = onSetEchoComplete;
                    newHandler = (SetComplete)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onSetEchoComplete, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// Raise query echo event.
        /// </summary>
        /// <param name="isSuccess">Success or failed.</param>
        /// <param name="screenID">query sender ID.</param>
        /// <param name="errMsg">error message.</param>
        private static void OnQueryEchoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Raised only from the query echo response handler, after AthenaIIData has processed a
            // successful BIT.
            if (onQueryEchoComplete != null)
            {
                onQueryEchoComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// Raise set echo event.
        /// </summary>
        /// <param name="isSuccess">Success or failed.</param>
        /// <param name="errMsg">error message.</param>
        public static void OnSetEchoCompleteEvent(bool isSuccess, int screenID, int portID, string errMsg)
        {
            // The mapping changes only on success, and the event below fires either way. Example
            // with mapping {0:5, 1:7}: (true, screen 7, port -1) finds key 1 and gives {0:5,
            // 1:-1}; (true, screen 3, port 2) adds 2:3; (false, ...) leaves it as it is.
            if (isSuccess)
            {
                // A negative port means clearing the screen's echo. The entry is kept and its
                // screen set to -1 rather than removed, so the port key stays in the dictionary.
                if (portID < 0)
                {
                    // Every read and write of EchoIDScreenIDMapping here is done under
                    // EchoIDScreenIDMappingLocker, so concurrent changes do not interleave.
                    lock (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMappingLocker)
                    {
                        int findPortID = -1;

                        // Stops at the first port mapped to screenID. If several ports hold that
                        // screen, only the first one found is cleared.
                        foreach (var map in AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping)
                        {
                            if (map.Value == screenID)
                            {
                                findPortID = map.Key;
                                break;
                            }
                        }

                        // If no port holds the screen, findPortID stays -1 and nothing changes.
                        // Because of this check, a port key of -1 is never written.
                        if (findPortID >= 0)
                        {
                            AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping[findPortID] = -1;
                        }
                    }
                }
                else
                {
                    lock (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMappingLocker)
                    {
                        // Insert or overwrite: the port now points to screenID. Other ports that
                        // still point to the same screen are left as they are.
                        if (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping.ContainsKey(portID))
                        {
                            AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping[portID] = screenID;
                        }
                        else
                        {
                            AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping.Add(portID, screenID);
                        }
                    }
                }
            }

            // Raised after the lock is released, so subscribers that read the mapping do not run
            // while it is held.
            if (onSetEchoComplete != null)
            {
                onSetEchoComplete(isSuccess, screenID, portID, errMsg);
            }
        }

        #endregion
        #region Notification

        /// <summary>
        /// Handle user login notification.
        /// </summary>
        /// <param name="args">notification arguments</param>
        public static void AthenaIIService_NotifyUserLoginResponse(RequestArgs args)
        {
            try
            {
                // Unlike the other notification handlers, this one also requires the request state
                // to be BITState.Notified. Anything else is ignored without logging.
                if (args != null && args.bit != null && args.requestState == BITState.Notified && args.bit.StateCode == BITStateCode.Command_OK)
                {
                    string msg = AthenaIIData.DataLayer_NotifyUserLoginResponse(args.bit);

                    // The data layer returns the text to show. A null or empty result means no
                    // user message is sent.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Info, Message = msg });
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Raise notification if screen windows are changed.
        /// </summary>
        public static void AthenaIIService_NotifyScreenWindowsResponse(RequestArgs args)
        {
            try
            {
                // No empty-message check here: whatever DataLayer_NotifyScreenWindowsResponse
                // returns, null or empty included, is sent as an Info message.
                if (args != null && args.bit != null && args.bit.StateCode == BITStateCode.Command_OK)
                {
                    string msg = AthenaIIData.DataLayer_NotifyScreenWindowsResponse(args.bit);
                    OnSendMessageEvent(new MessageInfo() { Type = MessageInfoType.Info, Message = msg });
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Raise notification if logical name mapping is changed.
        /// </summary>
        public static void AthenaIIService_NotifyLogicalNameResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.bit.StateCode == BITStateCode.Command_OK)
                {
                    // AthenaIIData applies the new logical names first, so subscribers read the
                    // updated names when the event fires.
                    AthenaIIData.DataLayer_NotifyLogicalNameResponse(args.bit);
                    // -1 is passed as the screen ID, so the change is not tied to any one screen.
                    OnNotifyLogicalNameMappingCompleteEvent(-1);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Raise notification if input signal status is changed.
        /// </summary>
        public static void AthenaIIService_NotifySignalInfoStateResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.bit.StateCode == BITStateCode.Command_OK)
                {
                    // The data layer fills changeList through ref with the signals it changed.
                    // Subscribers get that list, which may be empty, and not the whole signal set.
                    List<SignalInfo> changeList = new List<SignalInfo>();
                    AthenaIIData.DataLayer_NotifySignalInfoStateResponse(args.bit, ref changeList);
                    // Signal state and signal info notifications both end in
                    // OnNotifyInputcardStateCompleteEvent, so one subscriber sees both kinds of
                    // change.
                    OnNotifyInputcardStateCompleteEvent(changeList);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Raise notification if input signal information is changed.
        /// </summary>
        public static void AthenaIIService_NotifySignalInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.bit.StateCode == BITStateCode.Command_OK)
                {
                    // A fresh list per notification, so earlier change sets never leak into this
                    // one.
                    List<SignalInfo> changeList = new List<SignalInfo>();
                    AthenaIIData.DataLayer_NotifySignalInfoResponse(args.bit, ref changeList);
                    OnNotifyInputcardStateCompleteEvent(changeList);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Raise notification if camera information is changed.
        /// </summary>
        public static void AthenaIIService_NotifyCameraInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null && args.bit.StateCode == BITStateCode.Command_OK)
                {
                    // Camera data is updated inside AthenaIIData. The event carries no arguments,
                    // so subscribers must read the new camera info from there.
                    AthenaIIData.DataLayer_NotifyCameraInfoResponse(args.bit);
                    OnNotifyCameraInfoCompleteEvent();
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Notification message complate event.
        /// </summary>
        public static event NotifyMessageComplate OnNotifyMessageComplate
        {
            // Compare-and-swap subscription on onNotifyMessageComplate.
            add
            {
                NotifyMessageComplate preHandler;
                NotifyMessageComplate newHandler;

                do
                {
                    preHandler = onNotifyMessageComplate;
                    newHandler = (NotifyMessageComplate)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onNotifyMessageComplate, newHandler, preHandler) != preHandler);
            }
            remove
            {
                NotifyMessageComplate preHandler;
                NotifyMessageComplate newHandler;

                do
                {
                    preHandler = onNotifyMessageComplate;
                    newHandler = (NotifyMessageComplate)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onNotifyMessageComplate, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// Notification logical name changed complate event.
        /// </summary>
        public static event NotifyScreenWindowsComplate OnNotifyLogicalNameMappingComplete
        {
            // Compare-and-swap subscription on onNotifyLogicalNameMappingComplete. Its
            // NotifyScreenWindowsComplate delegate takes one screen ID.
            add
            {
                NotifyScreenWindowsComplate preHandler;
                NotifyScreenWindowsComplate newHandler;

                do
                {
                    preHandler = onNotifyLogicalNameMappingComplete;
                    newHandler = (NotifyScreenWindowsComplate)Delegate.Combine(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onNotifyLogicalNameMappingComplete, newHandler, preHandler) != preHandler);
            }
            remove
            {
                NotifyScreenWindowsComplate preHandler;
                NotifyScreenWindowsComplate newHandler;

                do
                {
                    preHandler = onNotifyLogicalNameMappingComplete;
                    newHandler = (NotifyScreenWindowsComplate)Delegate.Remove(preHandler, value);
                }
                while (Interlocked.CompareExchange(ref onNotifyLogicalNameMappingComplete, newHandler, preHandler) != preHandler);
            }
        }

        /// <summary>
        /// Raise notify event.
        /// </summary>
        /// <param name="message">error message.</param>
        private static void OnNotifyMessageComplateEvent(string message)
        {
            // Subscribers receive only the message string; nothing is raised when no one is
            // subscribed.
            if (onNotifyMessageComplate != null)
            {
                onNotifyMessageComplate(message);
            }
        }

        /// <summary>
        /// Raise notify logical name mapping event.
        /// </summary>
        /// <param name="screenID">related screen.</param>
        private static void OnNotifyLogicalNameMappingCompleteEvent(int screenID)
        {
            // screenID is passed straight through. The logical name handler above always sends -1.
            if (onNotifyLogicalNameMappingComplete != null)
            {
                onNotifyLogicalNameMappingComplete(screenID);
            }
        }
        #endregion
        #region Apollo Modules

        /// <summary>
        /// Get apollo scene list information from application server.
        /// </summary>
        public static void QueryApolloSceneListInfo(int screenID)
        {
            BIT bit;

            // Sequence and the token are taken under the lock. screenID goes into the request
            // itself and is also kept in SendParamInfo.
            lock (SequenceLocker)
            {
                Sequence += 1;
                bit = BITBuildRequest.GetQueryApolloSceneListInfoRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;

            Request(new RequestArgs(bit, arg));
            logger.Info("Query scene list request.");
        }

        /// <summary>
        /// Get all apollo input signals from application server.
        /// </summary>
        public static void QueryApolloSignalList(int screenID)
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence += 1;
                // Asks for "all" input cards with no filter, so screenID is not sent. It is
                // carried only in SendParamInfo for the response side.
                bit = BITBuildRequest.GetApolloInputCardInfoRequest(Sequence, AthenaIIData.TokenID, "all", null);
            }

            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;

            Request(new RequestArgs(bit, arg));
            logger.Info("Query device signal list request.");
        }

        /// <summary>
        /// Get all apollo input card information from application server.
        /// </summary>
        public static void QueryApolloInputCardInfo(int slotID, int screenID)
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence += 1;

                // Camera mode is 1 for ApolloII and ApolloIICabinet applications and 0 otherwise.
                // For example, with CurrentApplicationType ApolloII the request is built with
                // cameraMode 1.
                int cameraMode = 0;
                if (CurrentApplicationType == ApplicationType.ApolloII || CurrentApplicationType == ApplicationType.ApolloIICabinet)
                {
                    cameraMode = 1;
                }

                bit = BITBuildRequest.GetInputCardInfoRequest(Sequence, AthenaIIData.TokenID, "all", null, cameraMode);
            }

            // slotID is not part of the "all" request. Both slotID and screenID travel only in
            // SendParamInfo.
            SendParamInfo arg = new SendParamInfo();
            arg.SlotID = slotID;
            arg.ScreenID = screenID;

            Request(new RequestArgs(bit, arg));
            logger.Info("Query input card informations request.");
        }

        /// <summary>
        /// Get all screen display information from application server.
        /// </summary>
        public static void QueryApolloScreenDisplayInfo(int screenID, int physicalID)
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence += 1;
                // Only physicalID goes into the request. The screenID is kept alongside it in
                // SendParamInfo, ScreenID and ParamInt, so the response can be matched to both.
                bit = BITBuildRequest.GetAthenaIIQueryApolloScreenPixelInfoRequest(Sequence, AthenaIIData.TokenID, physicalID);
            }

            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;
            arg.ParamInt = physicalID;

            Request(new RequestArgs(bit, arg));
            logger.Info("Query screen display information request.");
        }

        /// <summary>
        /// Set apollo pixel information.
        /// </summary>
        public static void SetApolloPixelInfo(List<ApolloOutputInfo> infoList, int infoID)
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence += 1;
                // infoList is serialized into the request while the lock is held, and the same
                // list object is kept in ObjectParam. Changing the list after this call therefore
                // changes what the response side sees, but not what was sent.
                bit = BITBuildRequest.GetAthenaIISetApolloOutputInfoRequest(Sequence, AthenaIIData.TokenID, infoList);
            }

            SendParamInfo arg = new SendParamInfo();
            // infoID is stored in the ScreenID slot of SendParamInfo; it is not part of the
            // request.
            arg.ScreenID = infoID;
            arg.ObjectParam = infoList;

            Request(new RequestArgs(bit, arg));
            logger.Info("Set apollo pixel information request.");
        }

        /// <summary>
        /// Get output to logical input map from application server.
        /// </summary>
        public static void QueryOutput2LogicalInput_Map(int screenID, bool ifUpdate)
        {
            BIT bit;

            lock (SequenceLocker)
            {
                Sequence += 1;
                // The map query takes no parameters besides sequence and token. The caller's
                // screenID and ifUpdate are kept only in SendParamInfo, with ifUpdate in
                // BoolParam, so the response side can act on them.
                bit = BITBuildRequest.QueryOutput2LogicalInput_MapRequest(Sequence, AthenaIIData.TokenID);
            }

            SendParamInfo arg = new SendParamInfo();
            arg.ScreenID = screenID;
            arg.BoolParam = ifUpdate;

            Request(new RequestArgs(bit, arg));
            logger.Info("Query Output2LogicalInput Map request.");
        }
        #endregion
    }
}
