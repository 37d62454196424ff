using System.Collections.Generic;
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
        #region 需要暴露的非阻塞回调事件
        private static void OnQueryInputCardCascadeInfoCompleteEvent(bool isSuccess, int slotID, string errMsg, int portID, bool isSwitch, bool isCascade)
        {
            // Every raiser in this region checks for subscribers first. When nobody has
            // subscribed, the device result is dropped without notice, and nothing else is done
            // with it.
            if (OnQueryInputCardCascadeInfoComplete != null)
            {
                OnQueryInputCardCascadeInfoComplete.Invoke(isSuccess, slotID, errMsg, portID, isSwitch, isCascade);
            }
        }

        /// <summary>
        /// This raiser feeds OnQueryInputCardScreenWindowsComplete despite its doubled prefix, so
        /// callers must use this exact name.
        /// </summary>
        private static void OnOnQueryInputCardScreenWindowsCompleteEvent(bool isSuccess, int slotID, string errMsg)
        {
            if (OnQueryInputCardScreenWindowsComplete != null)
            {
                OnQueryInputCardScreenWindowsComplete.Invoke(isSuccess, slotID, errMsg);
            }
        }

        private static void OnQueryInputCardInfoCompleteEvent(bool isSuccess, int slotID, int screenID, string errorMsg)
        {
            if (OnQueryInputCardInfoComplete != null)
            {
                OnQueryInputCardInfoComplete.Invoke(isSuccess, slotID, screenID, errorMsg);
            }
        }

        private static void OnQueryVGAInputCardInfoCompleteEvent(bool isSuccess, int port, string errorMsg)
        {
            if (OnQueryVGAInputCardInfoComplete != null)
            {
                OnQueryVGAInputCardInfoComplete.Invoke(isSuccess, port, errorMsg);
            }
        }

        private static void OnSetVGAInputCardInfoCompleteEvent(bool isSuccess, int port, string errorMsg)
        {
            if (OnSetVGAInputCardInfoComplete != null)
            {
                OnSetVGAInputCardInfoComplete.Invoke(isSuccess, port, errorMsg);
            }
        }

        private static void OnSetVGAInputCardResetInfoCompleteEvent(bool isSuccess, int port, string errMsg)
        {
            if (OnSetVGAInputCardResetInfoComplete != null)
            {
                OnSetVGAInputCardResetInfoComplete.Invoke(isSuccess, port, errMsg);
            }
        }

        private static void OnQueryBrightInputCardInfoCompleteEvent(bool isSuccess, int port, string errMsg)
        {
            if (OnQueryBrightInputCardInfoComplete != null)
            {
                OnQueryBrightInputCardInfoComplete.Invoke(isSuccess, port, errMsg);
            }
        }

        private static void OnSetBrightInputCardInfoCompleteEvent(bool isSuccess, int port, string errMsg)
        {
            if (OnSetBrightInputCardInfoComplete != null)
            {
                OnSetBrightInputCardInfoComplete.Invoke(isSuccess, port, errMsg);
            }
        }

        private static void OnQueryClipInputCardInfoCompleteEvent(bool isSuccess, int port, string errMsg)
        {
            if (OnQueryClipInputCardInfoComplete != null)
            {
                OnQueryClipInputCardInfoComplete.Invoke(isSuccess, port, errMsg);
            }
        }

        private static void OnSetClipInputCardInfoCompleteEvent(bool isSuccess, int port, string errMsg)
        {
            if (OnSetClipInputCardInfoComplete != null)
            {
                OnSetClipInputCardInfoComplete.Invoke(isSuccess, port, errMsg);
            }
        }

        private static void OnQueryInputCardMouseKeyboardInfoCompleteEvent(bool isSuccess, int port, string errorMsg)
        {
            if (OnQueryInputCardMouseKeyboardInfoComplete != null)
            {
                OnQueryInputCardMouseKeyboardInfoComplete.Invoke(isSuccess, port, errorMsg);
            }
        }

        private static void OnSetInputCardMouseKeyboardInfoCompleteEvent(bool isSuccess, int port, string errorMsg)
        {
            if (OnSetInputCardMouseKeyboardInfoComplete != null)
            {
                OnSetInputCardMouseKeyboardInfoComplete.Invoke(isSuccess, port, errorMsg);
            }
        }

        /// <summary>
        /// Unlike the other raisers, this one wraps its values in an event-args object rather than
        /// passing them as separate arguments.
        /// </summary>
        private static void OnOperateInputCardScreenCompleteEvent(bool isSuccess, int slotID, InputCardWinInfo winInfo, string errorMsg, ScreenOperationType type, string zindexCmd)
        {
            if (OnOperateInputCardScreenComplete != null)
            {
                // The service is a static class, so there is no instance to pass as sender and
                // null is passed instead. Handlers must read the slot, window, operation type and
                // z-order command from the event args, not from sender.
                OnOperateInputCardScreenComplete.Invoke(null, new OperateInputCardScreenEventArgs(isSuccess, slotID, winInfo, errorMsg, type, zindexCmd));
            }
        }

        private static void OnSetInputCardCascadeCompleteEvent(bool isSuccess, int slot, string errMsg)
        {
            if (OnSetInputCardCascadeComplete != null)
            {
                OnSetInputCardCascadeComplete.Invoke(isSuccess, slot, errMsg);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's query InputCard SignalList Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="slot">slot</param>
        /// <param name="errMsg">error message</param>
        /// <param name="list">SignalInfo list</param>
        /// </summary>
        public static event QueryInputCardSignalListComplete OnQueryInputCardSignalListComplete = null;
        /// <summary>
        /// The list is handed to subscribers as it is, so every handler gets the same List
        /// instance.
        /// </summary>
        private static void OnQueryInputCardSignalListCompleteEvent(bool isSuccess, int slot, string errMsg, List<SignalInfo> list)
        {
            if (OnQueryInputCardSignalListComplete != null)
            {
                OnQueryInputCardSignalListComplete.Invoke(isSuccess, slot, errMsg, list);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's set EDID Param Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="isUpdate">is Update</param>
        /// <param name="errMsg">error message</param>
        /// </summary>
        public static event SetEDIDParamComplete OnSetEDIDParamComplete = null;
        /// <summary>
        /// isUpdate is passed through unchanged beside the success flag, so subscribers can act on
        /// it separately from success.
        /// </summary>
        private static void OnSetEDIDParamCompleteEvent(bool isSuccess, bool isUpdate, string errMsg)
        {
            if (OnSetEDIDParamComplete != null)
            {
                OnSetEDIDParamComplete.Invoke(isSuccess, isUpdate, errMsg);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's set input OSD Param Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="portID">PortID</param>
        /// <param name="errMsg">error message</param>
        /// </summary>
        public static event SetInputOSDParamComplete OnSetInputOSDParamComplete = null;
        private static void OnSetInputOSDParamCompleteEvent(bool isSuccess, int portID, string errMsg)
        {
            if (OnSetInputOSDParamComplete != null)
            {
                OnSetInputOSDParamComplete.Invoke(isSuccess, portID, errMsg);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's query input OSD Param Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="portID">port id</param>
        /// <param name="errMsg">error message</param>
        /// <param name="isEnable">OSD enable state</param>
        /// <param name="isTran">IsTran</param>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="foreColor">foreColre</param>
        /// <param name="backColor">backColor</param>
        /// <param name="desc">descrption</param>
        /// <param name="w">the width</param>
        /// <param name="h">the height</param>
        /// </summary>
        public static event QueryInputOSDParamComplete OnQueryInputOSDParamComplete = null;
        /// <summary>
        /// The OSD settings are passed as separate arguments in the order the delegate declares.
        /// foreColor and backColor are plain ints, so any change to the delegate order must also be
        /// made here.
        /// </summary>
        private static void OnQueryInputOSDParamCompleteEvent(bool isSuccess, int portID, string errMsg, bool isEnable, bool isTran, int row, int col, int foreColor, int backColor, string desc, int w, int h)
        {
            if (OnQueryInputOSDParamComplete != null)
            {
                OnQueryInputOSDParamComplete.Invoke(isSuccess, portID, errMsg, isEnable, isTran, row, col, foreColor, backColor, desc, w, h);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's query NetCard IP And Mask And Gate Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="errMsg">error message</param>
        /// <param name="port">port</param>
        /// <param name="ip">ip</param>
        /// <param name="mask">mask</param>
        /// <param name="gate">gate</param>
        /// <param name="mac">mac</param>
        /// </summary>
        public static event QueryNetCardIPComplete OnQueryNetCardIPComplete = null;
        /// <summary>
        /// The network settings arrive as strings and are passed through with no parsing here.
        /// </summary>
        private static void OnQueryNetCardIPCompleteEvent(bool isSuccess, string errMsg, int port, string ip, string mask, string gate, string mac)
        {
            if (OnQueryNetCardIPComplete != null)
            {
                OnQueryNetCardIPComplete.Invoke(isSuccess, errMsg, port, ip, mask, gate, mac);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's set NetCard IP And Mask And Gate Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="errMsg">error message</param>
        /// <param name="port">port</param>
        /// </summary>
        public static event SetNetCardIPComplete OnSetNetCardIPComplete = null;
        private static void OnSetNetCardIPCompleteEvent(bool isSuccess, string errMsg, int port)
        {
            if (OnSetNetCardIPComplete != null)
            {
                OnSetNetCardIPComplete.Invoke(isSuccess, errMsg, port);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's query NetCard URL Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="errMsg">error message</param>
        /// <param name="port">port</param>
        /// <param name="url">url</param>
        /// </summary>
        public static event QueryNetCardURLComplete OnQueryNetCardURLComplete = null;
        private static void OnQueryNetCardURLCompleteEvent(bool isSuccess, string errMsg, int port, string url)
        {
            if (OnQueryNetCardURLComplete != null)
            {
                OnQueryNetCardURLComplete.Invoke(isSuccess, errMsg, port, url);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's query NetCard Mode Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="errMsg">error message</param>
        /// <param name="port">port</param>
        /// <param name="mode">customMode</param>
        /// <param name="url1">url list:1</param>
        /// <param name="url2">url list:2</param>
        /// <param name="url3">url list:3</param>
        /// <param name="url4">url list:4</param>
        /// <param name="url5">url list:5</param>
        /// <param name="url6">url list:6</param>
        /// <param name="url7">url list:7</param>
        /// <param name="url8">url list:8</param>
        /// <param name="url9">url list:9</param>
        /// </summary>
        public static event QueryNetCardModeComplete OnQueryNetCardModeComplete = null;
        /// <summary>
        /// The nine URLs are fixed positional arguments, not a collection. The delegate signature
        /// would have to change to carry more or fewer.
        /// </summary>
        private static void OnQueryNetCardModeCompleteEvent(bool isSuccess, string errMsg, int port, int mode, string url1, string url2, string url3, string url4, string url5, string url6, string url7, string url8, string url9)
        {
            if (OnQueryNetCardModeComplete != null)
            {
                OnQueryNetCardModeComplete.Invoke(isSuccess, errMsg, port, mode, url1, url2, url3, url4, url5, url6, url7, url8, url9);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's set custom mode of NetCard slave Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="errMsg">error message</param>
        /// <param name="port">port</param>
        /// </summary>
        public static event SetNetCardModeComplete OnSetNetCardModeComplete = null;
        private static void OnSetNetCardModeCompleteEvent(bool isSuccess, string errMsg, int port)
        {
            if (OnSetNetCardModeComplete != null)
            {
                OnSetNetCardModeComplete.Invoke(isSuccess, errMsg, port);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from devicePort's set NetCard URL Result.
        /// <param name="isSuccess">is success</param>
        /// <param name="errMsg">error message</param>
        /// <param name="port">port</param>
        /// </summary>
        public static event SetNetCardUrlComplete OnSetNetCardUrlComplete = null;
        private static void OnSetNetCardUrlCompleteEvent(bool isSuccess, string errMsg, int port)
        {
            if (OnSetNetCardUrlComplete != null)
            {
                OnSetNetCardUrlComplete.Invoke(isSuccess, errMsg, port);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's upgrade IO Board result.
        /// <param name="isSuccess">execute result flag</param>
        /// <param name="slotID">slotID</param>
        /// <param name="errMsg">if failed, the cause</param>
        /// </summary>
        public static event UpgradeIOBoardComplete OnUpgradeIOBoardComplete = null;
        private static void OnUpgradeIOBoardCompleteEvent(bool isSuccess, int slotID, string errMsg)
        {
            if (OnUpgradeIOBoardComplete != null)
            {
                OnUpgradeIOBoardComplete.Invoke(isSuccess, slotID, errMsg);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's set Central Upload File Info result.
        /// <param name="isSucces">execute result flag</param>
        /// <param name="senderID">senderID</param>
        /// <param name="errMsg">if failed, the cause</param>
        /// </summary>
        public static event QueryComplete OnSetUploadCentralFileInfoComplete = null;
        /// <summary>
        /// The upload and download file-info results use the shared QueryComplete delegate, so a
        /// handler cannot tell them apart by signature, only by which event it subscribed to.
        /// </summary>
        private static void OnSetUploadCentralFileInfoCompleteEvent(bool isSucces, int senderID, string errMsg)
        {
            if (OnSetUploadCentralFileInfoComplete != null)
            {
                OnSetUploadCentralFileInfoComplete.Invoke(isSucces, senderID, errMsg);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's set Central Download File Info result.
        /// <param name="isSucces">execute result flag</param>
        /// <param name="senderID">senderID</param>
        /// <param name="errMsg">if failed, the cause</param>
        /// </summary>
        public static event QueryComplete OnSetDownloadCentralFileInfoComplete = null;
        private static void OnSetDownloadCentralFileInfoCompleteEvent(bool isSucces, int senderID, string errMsg)
        {
            if (OnSetDownloadCentralFileInfoComplete != null)
            {
                OnSetDownloadCentralFileInfoComplete.Invoke(isSucces, senderID, errMsg);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's OnGet Audio Volume Information result.
        /// <param name="isSucces">execute result flag</param>
        /// <param name="senderID">senderID</param>
        /// <param name="errMsg">if failed, the cause</param>
        /// <param name="isEnable">enable value</param>
        /// <param name="value">volume value</param>
        /// </summary>
        public static event GetAudioVolumeComplete OnGetAudioVolumeComplete = null;
        private static void OnOnGetAudioVolumeCompleteEvent(bool isSucces, int senderID, string errMsg, bool isEnable, int value)
        {
            if (OnGetAudioVolumeComplete != null)
            {
                // The delegate takes errMsg before senderID, which is the reverse of this method's
                // own parameter order. Keep that order if either signature changes, or the two
                // values will land in the wrong places.
                OnGetAudioVolumeComplete.Invoke(isSucces, errMsg, senderID, isEnable, value);
            }
        }

        /// <summary>
        /// after send the request ,recieve response from device's set Output Test result.
        /// <param name="isSucces">execute result flag</param>
        /// <param name="senderID">senderID</param>
        /// <param name="errMsg">if failed, the cause</param>
        /// </summary>
        public static event QueryComplete OnSetOutputTestComplete = null;
        /// <summary>
        /// The output test result also uses QueryComplete, with senderID in the middle argument
        /// position.
        /// </summary>
        private static void OnSetOutputTestCompleteEvent(bool isSucces, int senderID, string errMsg)
        {
            if (OnSetOutputTestComplete != null)
            {
                OnSetOutputTestComplete.Invoke(isSucces, senderID, errMsg);
            }
        }
        #endregion

       
        /// <summary>
        /// Get Device deviceInformation
        /// </summary>
        public static void QueryAthenaIIDeviceInfo()
        {
            BIT request;

            // Incrementing the counter and building the request under the same lock ties each
            // request to the sequence value it was built with. If another thread incremented
            // between these two steps, two requests could carry the same number.
            lock (SequenceLocker)
            {
                Sequence++;
                // The token is read while the lock is held, so the request uses whatever
                // AthenaIIData.TokenID holds at build time.
                request = BITBuildRequest.GetAthenaIIInfoRequest(Sequence, AthenaIIData.TokenID);
            }
            // The send happens outside the lock, so a slow send does not hold up other threads
            // that are building requests. Because of this, requests may reach the device in a
            // different order from their sequence numbers.
            Request(new RequestArgs(request, null));

            logger.Info("Get device infomation request.");
        }

        /// <summary>
        /// Query Signal List
        /// </summary>
        public static void QuerySignalList()
        {
            BIT request;

            // Every query method follows the same steps: take a new sequence under SequenceLocker,
            // build the request with the current AthenaIIData.TokenID, then send it with no
            // callback.
            lock (SequenceLocker)
            {
                Sequence++;
                request = BITBuildRequest.GetAthenaIISignalListRequest(Sequence, AthenaIIData.TokenID);
            }
            // A null callback here means the result arrives only through the matching completion
            // event, not through this call.
            Request(new RequestArgs(request, null));

            logger.Info("Query device signal list request.");
        }

        /// <summary>
        /// Query Screens Information
        /// </summary>
        public static void QueryScreensInfo(int screenCount)
        {
            BIT request;

            lock (SequenceLocker)
            {
                Sequence++;
                // Each screen query carries screenCount, so the caller must supply the count it
                // expects the device to report.
                request = BITBuildRequest.GetAthenaIIScreenInfoRequest(Sequence, AthenaIIData.TokenID, screenCount);
            }
            Request(new RequestArgs(request, null));

            logger.Info("Query screens's infomation request.");
        }

        /// <summary>
        /// Query Screens Is Enabled
        /// </summary>
        public static void QueryScreensEnabled(int screenCount)
        {
            BIT request;

            lock (SequenceLocker)
            {
                Sequence++;
                // Like QueryScreensInfo, this takes a new sequence number and carries screenCount,
                // so both calls use the same numbering.
                request = BITBuildRequest.GetAthenaIIScreenEnabledRequest(Sequence, AthenaIIData.TokenID, screenCount);
            }
            Request(new RequestArgs(request, null));

            logger.Info("Query screen is enabled request.");
        }
    }
}
