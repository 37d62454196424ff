/*
 * Handles the device's replies to basemap (wallpaper) requests and drives the separate preview
 * connection. Each response handler checks that the reply carries a BIT and logs its state code.
 * On Command_OK it passes the reply to the data layer and raises the matching completion event
 * with true. On any other code it raises that event with false and a localized error text. The
 * request's SendParamInfo, carried in args.arg, supplies the screen or basemap ID reported with
 * each event. Preview calls share the static flags IsPreview and IsPreviewLogined and the
 * PreviewScreenID list, and every outgoing preview request takes a fresh Sequence under
 * SequenceLocker and is sent on a background thread that connects on demand.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using EvdeVex.Connection;
using EvdeVex.Connection.ConfigFile;
using EvdeVex.Connection.SQLite;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Common;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using AthenaII = EvdeVex.Core.Datas.AthenaIIData;

using DataLayer = EvdeVex.Core.Datas.AthenaIIData;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// Athena II service.
    /// </summary>
    public static partial class AthenaIIService
    {
        /// <summary>
        /// On query basemap's screen information complete event.
        /// </summary>
        public static event QueryComplete OnQueryBasemapScreenInfoComplete;

        /// <summary>
        /// On query basemap list complete event.
        /// </summary>
        public static event QueryComplete OnQueryBasemapListComplete;

        /// <summary>
        /// On query screen's basemap complete event.
        /// </summary>
        public static event QueryComplete OnQueryScreenBasemapComplete;

        /// <summary>
        /// On query basemap source complete event.
        /// </summary>
        public static event QueryComplete OnQueryBasemapSourceComplete;

        /// <summary>
        /// On upload image source complate event.
        /// </summary>
        public static event QueryComplete OnUploadImageSourceComplate;

        /// <summary>
        /// On setup screen's basemap complate event.
        /// </summary>
        public static event QueryComplete OnSetupScreenBasemapComplate;

        /// <summary>
        /// On delete basemap source.
        /// </summary>
        public static event QueryComplete OnDeleteBasemapSourceComplate;

        /// <summary>
        /// On draw preview image start.
        /// </summary>
        public static event DrawPreviewImageStart OnDrawPreviewImageStart;

        /// <summary>
        /// The event of the Athena II service query basemap list information response.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        public static void AthenaIIService_QueryBasemapListInfoResponse(RequestArgs args)
        {
            // Any exception from the data layer, an event handler or the resource lookup is caught
            // below and only logged, so listeners get no completion event in that case.
            try
            {
                // A null args or a reply without a BIT ends the method silently: nothing is logged
                // and no event fires.
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Query base map list response, state:{0}", args.bit.StateCode));
                    // Only Command_OK counts as success; every other state code takes the failure
                    // branch.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The data layer takes the reply before the event is raised, so listeners
                        // reading the basemap list already see the new data.
                        DataLayer.DataLayer_QueryBasemapListInfoResponse(args.bit);
                        OnQueryBasemapListCompleteEvent(true, String.Empty);
                    }
                    else
                    {
                        // The failure text is a fixed English line, then the localized prefix
                        // stored under the DataLayer_ErrorCode resource, then the state code
                        // appended directly after it.
                        OnQueryBasemapListCompleteEvent(false, String.Format(
                            "Query base map list failed，\r\n{0}{1}", 
                            Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                            args.bit.StateCode));
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message and exception are logged; no failure event is raised for an
                // exception.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The event of the Athena II service query screen's basemap information response.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        public static void AthenaIIService_QueryScreenBasemapInfoResponse(RequestArgs args)
        {
            try
            {
                // As in the list handler, a missing args or BIT is ignored without logging or an
                // event.
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Query screen's base map information response, state:{0}", args.bit.StateCode));
                    // The parameters of the original request come back in args.arg; their ScreenID
                    // is the ID listeners receive, on success and failure alike.
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    if (sendParam != null)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The data layer stores the screen's basemap before listeners are told
                            // the query finished.
                            DataLayer.DataLayer_QueryScreenBasemapInfoResponse(args.bit);
                            OnQueryScreenBasemapCompleteEvent(true, sendParam.ScreenID, String.Empty);
                        }
                        else
                        {
                            // Failure still reports ScreenID, so a listener can tell which
                            // screen's query failed.
                            OnQueryScreenBasemapCompleteEvent(false, sendParam.ScreenID, String.Format(
                                "Query screen's base map information failed，\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                args.bit.StateCode));
                        }
                    }
                    else
                    {
                        // Thrown inside the try, this is caught below and logged with the
                        // localized unknown-error text; no completion event fires for a reply
                        // whose arg is not a SendParamInfo.
                        throw new Exception(
                            Application.Current.FindResource("DataLayer_UnknownError").ToString());
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The event of the Athena II service query basemap source information response.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        public static void AthenaIIService_QueryBasemapSourceInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Downloading basemap information response, state:{0}", args.bit.StateCode));
                    // ParamInt in this request holds the basemap ID passed to
                    // OnQueryBasemapSourceComplete listeners.
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    if (sendParam != null)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The source data is stored before the event, so listeners can read it
                            // when notified.
                            DataLayer.DataLayer_QueryBasemapSourceInfoResponse(args.bit);
                            OnQueryBasemapSourceCompleteEvent(true, sendParam.ParamInt, string.Empty);
                        }
                        else
                        {
                            // The message is raised with the same basemap ID the request carried
                            // in ParamInt.
                            OnQueryBasemapSourceCompleteEvent(false, sendParam.ParamInt, String.Format(
                                "Downloading wallpaper information failed，\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                args.bit.StateCode));
                        }
                    }
                    else
                    {
                        throw new Exception(
                            Application.Current.FindResource("DataLayer_UnknownError").ToString());
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The event of the Athena II service upload basemap source information response.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        public static void AthenaIIService_UploadBasemapSourceInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Upload basemap image information response, state:{0}", args.bit.StateCode));
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    if (sendParam != null)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // Success raises no event here; the four request parameters are handed
                            // on unchanged to SaveBasemapSourceNameInfo. A successful
                            // Screen_Basemap_Rename reply in the handler below raises
                            // OnUploadImageSourceComplate with true.
                            SaveBasemapSourceNameInfo(sendParam.ParamInt, sendParam.ParamString, sendParam.ParamInt2, sendParam.ParamInt3);
                        }
                        else
                        {
                            // Failure goes out through the same upload event that a successful
                            // rename uses, keyed by ParamInt.
                            OnUploadImageSourceComplateEvent(false, sendParam.ParamInt, String.Format(
                                "Upload basemap image information failed，\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                args.bit.StateCode));
                        }
                    }
                    else
                    {
                        throw new Exception(
                            Application.Current.FindResource("DataLayer_UnknownError").ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here means neither SaveBasemapSourceNameInfo nor a failure event
                // ran for this reply.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The event of the Athena II service set basemap source name or delete information response.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        public static void AthenaIIService_SetBasemapSourceNameOrDeleteInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Delete basemap image name information response, state:{0}", args.bit.StateCode));
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    if (sendParam != null)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // One reply type serves both renaming and deleting; the QueryType
                            // stored with the request decides which data update and event apply.
                            // Any other QueryType is ignored and raises nothing.
                            switch (sendParam.QueryType)
                            {
                                case QueryDeviceType.Screen_Basemap_Rename:
                                    // ParamInt, ParamString, ParamInt2 and ParamInt3 go in the
                                    // same order in which the upload handler passed them to
                                    // SaveBasemapSourceNameInfo.
                                    DataLayer.DataLayer_SaveBasemapSourceNameInfoResponse(sendParam.ParamInt, sendParam.ParamString, sendParam.ParamInt2, sendParam.ParamInt3);
                                    // A rename success is reported through the upload event, so
                                    // one listener sees upload and rename completions alike.
                                    OnUploadImageSourceComplateEvent(true, sendParam.ParamInt, string.Empty);
                                    break;
                                case QueryDeviceType.Screen_Basemap_Delete:
                                    // Only the basemap ID is needed to drop the deleted source
                                    // from the data layer.
                                    DataLayer.DataLayer_SetBasemapSourceDeleteInfoResponse(sendParam.ParamInt);
                                    OnDeleteBasemapSourceComplateEvent(true, sendParam.ParamInt, string.Empty);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Failures follow the same split by QueryType, each with a message
                            // naming the rename or the delete.
                            switch (sendParam.QueryType)
                            {
                                case QueryDeviceType.Screen_Basemap_Rename:
                                    OnUploadImageSourceComplateEvent(false, sendParam.ParamInt, String.Format(
                                        "Rename wallpaper image name information failed，\r\n{0}{1}",
                                        Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                        args.bit.StateCode));
                                    break;
                                case QueryDeviceType.Screen_Basemap_Delete:
                                    OnDeleteBasemapSourceComplateEvent(false, sendParam.ParamInt, String.Format(
                                        "Delete basemap image name information failed，\r\n{0}{1}",
                                        Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                        args.bit.StateCode));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(
                            Application.Current.FindResource("DataLayer_UnknownError").ToString());
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The event of the Athena II service setup screen basemap image information response.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        public static void AthenaIIService_SetupScreenBasemapInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    logger.Info(String.Format("Setup screen basemap image information response, state:{0}", args.bit.StateCode));
                    SendParamInfo sendParam = args.arg as SendParamInfo;
                    if (sendParam != null)
                    {
                        if (args.bit.StateCode == BITStateCode.Command_OK)
                        {
                            // The data layer records ParamInt as the basemap set on ScreenID; the
                            // event then reports the screen, not the basemap.
                            DataLayer.DataLayer_SetupScreenBasemapInfoResponse(sendParam.ScreenID, sendParam.ParamInt);
                            OnSetupScreenBasemapComplateEvent(true, sendParam.ScreenID, string.Empty);
                        }
                        else
                        {
                            // The failure event carries the screen ID, matching the success path.
                            OnSetupScreenBasemapComplateEvent(false, sendParam.ScreenID, String.Format(
                                "Setup screen wallpaper image information failed，\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode").ToString(),
                                args.bit.StateCode));
                        }
                    }
                    else
                    {
                        throw new Exception(
                            Application.Current.FindResource("DataLayer_UnknownError").ToString());
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        #region Complete Event

        /// <summary>
        /// Trigger on query basemap's screen information complete event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="screenID">The screen ID</param>
        /// <param name="errMsg">Error message</param>
        private static void OnQueryBasemapScreenInfoCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // The null check skips raising the event when nobody has subscribed.
            if (OnQueryBasemapScreenInfoComplete != null)
            {
                OnQueryBasemapScreenInfoComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// Trigger on query basemap list complete event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="errMsg">Error message</param>
        private static void OnQueryBasemapListCompleteEvent(bool isSuccess, string errMsg)
        {
            if (OnQueryBasemapListComplete != null)
            {
                // A list query concerns no single screen or basemap, so -1 fills the ID argument
                // of the shared QueryComplete signature.
                OnQueryBasemapListComplete(isSuccess, -1, errMsg);
            }
        }

        /// <summary>
        /// Trigger on query screen's basemap complete event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="screenID">The screen ID</param>
        /// <param name="errMsg">Error message</param>
        private static void OnQueryScreenBasemapCompleteEvent(bool isSuccess, int screenID, string errMsg)
        {
            // Raised with the screen ID from the request's SendParamInfo.
            if (OnQueryScreenBasemapComplete != null)
            {
                OnQueryScreenBasemapComplete(isSuccess, screenID, errMsg);
            }
        }

        /// <summary>
        /// Trigger on query basemap source complete event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="basemapID">The basemap ID</param>
        /// <param name="errMsg">Error message</param>
        private static void OnQueryBasemapSourceCompleteEvent(bool isSuccess, int basemapID, string errMsg)
        {
            if (OnQueryBasemapSourceComplete != null)
            {
                OnQueryBasemapSourceComplete(isSuccess, basemapID, errMsg);
            }
        }

        /// <summary>
        /// Trigger on upload image source complate event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="basemapID">The basemap ID</param>
        /// <param name="errMsg">Error message</param>
        private static void OnUploadImageSourceComplateEvent(bool isSuccess, int basemapID, string errMsg)
        {
            if (OnUploadImageSourceComplate != null)
            {
                // Shared by upload failures and rename results, both keyed by basemap ID.
                OnUploadImageSourceComplate(isSuccess, basemapID, errMsg);
            }
        }

        /// <summary>
        /// Trigger on delete basemap source complate event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="basemapID">The basemap ID</param>
        /// <param name="errMsg">Error message</param>
        private static void OnDeleteBasemapSourceComplateEvent(bool isSuccess, int basemapID, string errMsg)
        {
            if (OnDeleteBasemapSourceComplate != null)
            {
                // Raised for delete results only, keyed by the deleted basemap's ID.
                OnDeleteBasemapSourceComplate(isSuccess, basemapID, errMsg);
            }
        }

        /// <summary>
        /// Trigger on setup screen's basemap complate event.
        /// </summary>
        /// <param name="isSuccess">Whether execute action is successful.</param>
        /// <param name="screenID">The screen ID.</param>
        /// <param name="errMsg">Error message</param>
        private static void OnSetupScreenBasemapComplateEvent(bool isSuccess, int screenID, string errMsg)
        {
            if (OnSetupScreenBasemapComplate != null)
            {
                // Listeners receive the screen ID, not the basemap that was set.
                OnSetupScreenBasemapComplate(isSuccess, screenID, errMsg);
            }
        }

        #endregion

        #region Get And Save Info

        /// <summary>
        /// Get screen pixel information from file.
        /// </summary>
        /// <param name="screenID">The screen ID</param>
        /// <returns>Pixel information model.</returns>
        public static LocalResolutionInfo GetScreenPixelInfoFromFile(int screenID)
        {
            // Every pass-through here adds CurrentApplicationType, so settings for each
            // application type are kept apart by the config file and SQLite layers.
            return ConfigFileSystem.GetScreenPixelInfos(CurrentApplicationType, screenID);
        }

        /// <summary>
        /// Exchanged document config files
        /// </summary>
        /// <param name="sourcePath">source path</param>
        /// <param name="destinationFolder">destination folder</param>
        /// <returns>whether exchanged successful</returns>
        public static bool ExchangedDocumentConfigFiles(string sourcePath, string destinationFolder)
        {
            // Returns whatever ConfigFileSystem reports; no checks on the paths are made here.
            return ConfigFileSystem.ExchangedDocumentConfigFiles(sourcePath, destinationFolder);
        }

        /// <summary>
        /// Get user infomations from database.
        /// </summary>
        /// <returns>User informations from database.</returns>
        public static List<UserInfo> GetUserInfosFromDB()
        {
            return SQLiteSystem.GetUserInfos(CurrentApplicationType);
        }

        /// <summary>
        /// Get last login information from database.
        /// </summary>
        /// <returns>The LastLoginInfo model.</returns>
        public static LastLoginInfo GetLastLoginInfoFromDB()
        {
            // Returns the SQLiteSystem result as-is.
            return SQLiteSystem.GetLastLoginInfo(CurrentApplicationType);
        }

        /// <summary>
        /// Save user informations to database.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="isRemeberPass">Whether remember password.</param>
        /// <param name="isAutologin">Whether auto login.</param>
        public static void SaveUserInfosToDB(string username, string password, bool isRemeberPass, bool isAutologin)
        {
            // All four values are forwarded unchanged with CurrentApplicationType; how they are
            // stored is left to SQLiteSystem.
            SQLiteSystem.SaveUserInfos(CurrentApplicationType, username, password, isRemeberPass, isAutologin);
        }

        /// <summary>
        /// Save last login information.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="language">The language.</param>
        public static void SaveLastLoginInfo(string username, string host, string port, int language)
        {
            SQLiteSystem.SaveLastLoginInfo(CurrentApplicationType, username, host, port, language);
        }

        /// <summary>
        /// Save last language information.
        /// </summary>
        /// <param name="language">The language.</param>
        public static void SaveLastLanguageInfo(int language)
        {
            // Saves only the language, separately from the full last-login record.
            SQLiteSystem.SaveLastLanguageInfo(CurrentApplicationType, language);
        }

        #endregion

        #region Preview

        /// <summary>
        /// Preview clear.
        /// </summary>
        public static void PreviewClear()
        {
            // A stop is sent only when a preview is both running and logged in. In all-preview
            // mode it goes through SetPreview, otherwise through StopPreivew. Passing -1 meets the
            // screenID < 0 test in both, so the stop is sent even if screens are still registered.
            if (IsPreview && IsPreviewLogined)
            {
                if (IsAllPreview)
                {
                    SetPreview(-1, "stop");
                }
                else
                {
                    StopPreivew(-1);
                }
            }

            // The flags are reset whether or not a stop was sent, so the next StartPreview or
            // SetPreview start logs in again.
            IsPreviewLogined = false;
            IsPreview = false;
            // Both preview intervals are restored to 10, whatever value they held.
            PreviewSpanTime = 10;
            PreviewSpanTimeBig = 10;
            // Disconnects on the calling thread, unlike PreviewDisConnection, which does it on a
            // task.
            BITNetworkPreviewSystem.DisConnect();
        }

        /// <summary>
        /// BITNetworkPreviewSystem BITPreviewReceiveMsgEvent event
        /// </summary>
        /// <param name="args">RequestArgs</param>
        private static void BITNetworkPreviewSystem_BITPreviewReceiveMsgEvent(RequestArgs args)
        {
            try
            {
                // Replies on the preview connection are routed by protocol number. Each listed
                // number goes to one response handler, and any other number is dropped.
                BIT bit = args.bit;
                uint protocolNumber = bit.ProtocolNumber;
                switch (protocolNumber)
                {
                    case 20001:
                        AthenaIIService_PreviewLoginResponse(args);
                        break;
                    case 20005:
                        AthenaIIService_PreviewHeartBeatResponse(args);
                        break;
                    case 20011:
                        AthenaIIService_QueryAthenaIIChannelPreviewImageInfoResponse(args);
                        break;
                    case 20029:
                        AthenaIIService_SetAthenaIIChannelPreviewResponse(args);
                        break;
                    case 20062:
                        AthenaIIService_QueryAthenaIIAllPreviewImageInfoResponse(args);
                        break;
                    case 20061:
                        AthenaIIService_SetAthenaIIAllPreviewResponse(args);
                        break;
                    case 20030:
                        AthenaIIService_NotifyAthenaIIChannelPreviewImageResponse(args);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // An exception from a handler, or a null args or BIT, is logged here and ends
                // processing of this one message.
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Request preview.
        /// </summary>
        /// <param name="args">RequestArgs</param>
        private static void RequestPreview(RequestArgs args)
        {
            try
            {
                // Each request gets its own background thread, so the caller never waits on
                // connecting or sending.
                new Thread(() =>
                {
                    // The connection opens on first use, or again after a disconnect, to
                    // AthenaIIData's Host and PreviewPort with XML content.
                    if (!BITNetworkPreviewSystem.IsConnected)
                    {
                        BITNetworkPreviewSystem.Connect(AthenaII.Host, AthenaII.PreviewPort, BitContentType.XMLType);
                    }
                    BITNetworkPreviewSystem.SendMessage(args);
                })
                {
                    // Background threads do not keep the process alive at exit.
                    IsBackground = true
                }.Start();
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
                // Only errors from creating or starting the thread reach this catch. Storing the
                // exception on args lets code holding this RequestArgs inspect it.
                args.Exception = e;
            }
        }

        /// <summary>
        /// Preview disconnection.
        /// </summary>
        private static void PreviewDisConnection()
        {
            // The logged-in flag is cleared at once, before the disconnect runs, so preview calls
            // made meanwhile see the logged-out state and start with a login.
            IsPreviewLogined = false;
            try
            {
                // Disconnecting and clearing the receive queue run on the thread pool; the caller
                // does not wait for them.
                Task.Factory.StartNew(() =>
                {
                    if (BITNetworkPreviewSystem.IsConnected)
                    {
                        BITNetworkPreviewSystem.DisConnect();
                    }
                    // The receive queue is cleared even when no connection was open.
                    AthenaIIData.ClearReceiveQueue();
                });
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Start preview by screen and image id list.
        /// </summary>
        /// <param name="screenID">The screen ID.</param>
        /// <param name="idList">The image ID list.</param>
        public static void StartPreview(int screenID, List<int> idList)
        {
            // The screen is registered even while a preview already runs. The preview then stays
            // alive until the last registered screen is stopped.
            if (!PreviewScreenID.Contains(screenID))
            {
                PreviewScreenID.Add(screenID);
            }

            if (!IsPreview)
            {
                // Only the first start stores its idList; while a preview runs, later calls keep
                // the earlier list. The list is stored by reference, so later changes by the
                // caller show in the next start or stop.
                AthenaIIData.PreviewChannelIDList = idList;
                if (IsPreviewLogined)
                {
                    IsPreview = true;
                    // Start is sent with the small-view interval PreviewSpanTime and isBig false.
                    SetAthenaIIChannelPreview(AthenaIIData.PreviewChannelIDList, "start", false, PreviewSpanTime);
                }
                else
                {
                    // Without a login the start is not sent and IsPreview stays false; RunPreview
                    // later sets IsPreview and sends the start with the stored list.
                    PreviewLogin();
                }
            }
        }

        /// <summary>
        /// Stop preview by screen ID.
        /// </summary>
        /// <param name="screenID">The screen ID.</param>
        public static void StopPreivew(int screenID)
        {
            if (PreviewScreenID.Contains(screenID))
            {
                PreviewScreenID.Remove(screenID);
            }

            // Example: with screens {1, 2}, StopPreivew(1) leaves {2} and sends nothing, and
            // StopPreivew(2) empties the list and sends the stop. A negative screenID stops at
            // once, whatever screens remain.
            if (PreviewScreenID.Count <= 0 || screenID < 0)
            {
                if (IsPreview && IsPreviewLogined)
                {
                    SetAthenaIIChannelPreview(AthenaIIData.PreviewChannelIDList, "stop", false, PreviewSpanTime);
                }
                // IsPreview is cleared even when not logged in, where no stop could be sent.
                IsPreview = false;
            }
        }

        /// <summary>
        /// Set big preview.
        /// </summary>
        /// <param name="id">The image ID.</param>
        public static void SetBigPreview(int id)
        {
            if (IsPreview && IsPreviewLogined)
            {
                // Big and small views differ only in the isBig flag and the interval:
                // PreviewSpanTimeBig here, PreviewSpanTime in SetSmallPreivew. Outside a running,
                // logged-in preview the call is ignored.
                List<int> idList = new List<int>() { id };
                SetAthenaIIChannelPreview(idList, "set", true, PreviewSpanTimeBig);
            }
        }

        /// <summary>
        /// Set small preview.
        /// </summary>
        /// <param name="id">The image ID.</param>
        public static void SetSmallPreivew(int id)
        {
            if (IsPreview && IsPreviewLogined)
            {
                List<int> idList = new List<int>() { id };
                SetAthenaIIChannelPreview(idList, "set", false, PreviewSpanTime);
            }
        }

        /// <summary>
        /// Set preview
        /// </summary>
        /// <param name="screenID">The screen ID.</param>
        /// <param name="setCmd">Set command,like start or stop.</param>
        public static void SetPreview(int screenID, string setCmd)
        {
            // The command is compared exactly, so anything but "start" or "stop" does nothing.
            // This variant uses the overload without a channel list, the path PreviewClear takes
            // in all-preview mode.
            if (setCmd == "start")
            {
                if (!PreviewScreenID.Contains(screenID))
                {
                    PreviewScreenID.Add(screenID);
                }

                if (!IsPreview)
                {
                    if (IsPreviewLogined)
                    {
                        IsPreview = true;
                        // The command string itself is forwarded, so the request says "start".
                        SetAthenaIIChannelPreview(setCmd);
                    }
                    else
                    {
                        PreviewLogin();
                    }
                }
            }
            else if (setCmd == "stop")
            {
                if (PreviewScreenID.Contains(screenID))
                {
                    PreviewScreenID.Remove(screenID);
                }

                // Same rule as StopPreivew: stop only when no screen is left or screenID is
                // negative.
                if (PreviewScreenID.Count <= 0 || screenID < 0)
                {
                    if (IsPreview && IsPreviewLogined)
                    {
                        SetAthenaIIChannelPreview(setCmd);
                    }
                    IsPreview = false;
                }
            }
        }

        /// <summary>
        /// Run preview.
        /// </summary>
        public static void RunPreview()
        {
            // IsPreview is set without checking IsPreviewLogined. IsAllPreview chooses between the
            // listless start and the start with the channel list saved by StartPreview.
            IsPreview = true;
            if (IsAllPreview)
            {
                SetAthenaIIChannelPreview("start");
            }
            else
            {
                SetAthenaIIChannelPreview(AthenaIIData.PreviewChannelIDList, "start", false, PreviewSpanTime);
            }
        }

        /// <summary>
        /// Preview login.
        /// </summary>
        private static void PreviewLogin()
        {
            BIT bit = null;
            // Sequence is incremented and read under SequenceLocker, so concurrent requests each
            // build their BIT with a distinct number.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetLoginRequest(Sequence, AthenaII.Username);
            }
            // The first login carries only the username, and its request arg is null.
            RequestPreview(new RequestArgs(bit, null));

            logger.Info(String.Format("Preview login request, user:{0}", AthenaII.Username));
        }

        /// <summary>
        /// Preview login with authorize parameters.
        /// </summary>
        private static void PreviewLogin(string response, int count)
        {
            BIT bit = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // The realm, nonce and URI are taken from AthenaIIData, together with the response
                // string passed in.
                bit = BITBuildRequest.GetLoginRequest(Sequence, AthenaII.Username, AthenaII.Realm, 
                    AthenaII.Nonce, AthenaII.Uri, response);
            }

            // The incremented count is attached as the request's arg, so a count of 0 goes out as
            // 1 and travels with this login request.
            count++;
            RequestPreview(new RequestArgs(bit, count));

            logger.Info(String.Format("Preview login with authorized request, user:{0}", AthenaII.Username));
        }

        /// <summary>
        /// Run preview heart beat.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        private static void RunPreviewHeartBeat(object sender)
        {
            // The object parameter matches the System.Threading.TimerCallback signature and is not
            // read.
            BIT bit = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // The heartbeat carries PreviewTokenID from AthenaIIData rather than the username.
                bit = BITBuildRequest.GetHeartBeatRequest(Sequence, AthenaII.PreviewTokenID);
            }
            RequestPreview(new RequestArgs(bit, null));

            logger.Info("Get preview heart beat request.");
        }

        /// <summary>
        /// Query AthenaII channel preview image information.
        /// </summary>
        /// <param name="channelID">The channel ID</param>
        /// <param name="isBig">Whether is big preview.</param>
        public static void QueryAthenaIIChannelPreviewImageInfo(int channelID, bool isBig)
        {
            BIT bit = null;
            lock (SequenceLocker)
            {
                Sequence++;
                // channelID, isBig and the preview token are passed straight to the request
                // builder.
                bit = BITBuildRequest.GetAthenaIIPreviewInfoRequest(Sequence, AthenaII.PreviewTokenID, channelID, isBig);
            }
            RequestPreview(new RequestArgs(bit, null));

            logger.Info("Get preview image information request.");
        }

        #endregion
    }
}
