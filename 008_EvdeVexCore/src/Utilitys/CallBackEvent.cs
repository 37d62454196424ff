/*
 * Declares the callback contracts that report the outcome of device operations and device-side
 * notifications. It holds one event-args class for input-card window operations, the enum that
 * names which operation was done, and delegate types whose parameters carry a success flag, an
 * error message and the identifiers or values each result needs. The delegates come in two shapes:
 * flat parameter lists, and the sender/args pattern used by the screen, login and logout
 * callbacks.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.Models;
using EvdeVex.Connection;

namespace EvdeVex.Core.Utilitys
{
    /// <summary>
    /// Carries the result of one window operation on an input-card slot and is passed through the
    /// OperateInputCardScreenComplete delegate; Type says which operation produced it.
    /// </summary>
    public class OperateInputCardScreenEventArgs : EventArgs
    {
        /// <summary>
        /// Every property except DeviceID is set here, so DeviceID stays null until a caller
        /// assigns it through its public setter; all properties remain writable after construction.
        /// </summary>
        public OperateInputCardScreenEventArgs(bool bSuccess, int slotID, InputCardWinInfo winInfo, string errorMsg, ScreenOperationType type, string zindexCmd)
        {
            IsSuccess = bSuccess;
            SlotID = slotID;
            ErrorMessage = errorMsg;
            WinInfo = winInfo;
            Type = type;
            ZIndexCmd = zindexCmd;
        }

        public bool IsSuccess { get; set; }
        public string DeviceID { get; set; }
        public int SlotID { get; set; }
        public string ErrorMessage { get; set; }
        public InputCardWinInfo WinInfo { get; set; }
        public ScreenOperationType Type { get; set; }
        public string ZIndexCmd { get; set; }
    }

    /// <summary>
    /// The values are fixed explicitly, so casts to or from int keep their meaning; for example,
    /// (ScreenOperationType)3 is ModifyZIndex even if the members are reordered.
    /// </summary>
    public enum ScreenOperationType
    {
        OpenWindow = 0,
        CloseWindow = 1,
        ModifyWindow = 2,
        ModifyZIndex = 3,
        ModifyWinSignal = 4,
        CloseAllWindows = 5,
    }

    public delegate void DeleteOSDTextComplete(bool isSuccess, int screenID, int osdTextID, string errMsg);

    public delegate void EditOSDTextComplete(bool isSuccess, int screenID, int osdTextID, string errMsg);

    public delegate void GetAudioVolumeComplete(bool isSuccess, string errMsg, int port, bool isEnable, int value);

    public delegate void NotifyMessageComplate(string message);

    public delegate void NotifyUIPanelComplete();

    /// <summary>
    /// The result travels as an untyped object, so each handler has to cast param to whatever type
    /// the matching operation supplies.
    /// </summary>
    public delegate void OperateComplate(bool isSuccess, object param, string errorMsg);

    public delegate void QueryComplete(bool isSuccess, int senderID, string errorMsg);

    public delegate void QueryComplateWithIntParam(bool isSuccess, int senderID, int paramInt, string errorMsg);

    public delegate void QueryScreenDisplayInfoComplete(bool isSuccess, int senderID, string errMsg);

    public delegate void SetComplete(bool isSuccess, int snderID, int paramID, string errorMsg);

    public delegate void SetNetCardIPComplete(bool isSuccess, string errMsg, int port);

    public delegate void SetNetCardModeComplete(bool isSuccess, string errMsg, int port);

    public delegate void SetNetCardUrlComplete(bool isSuccess, string errMsg, int port);

    public delegate void QueryOSDColorComplete(bool isSuccess, int screenID, string errMsg);

    public delegate void QueryOSDParamComplete(bool isSuccess, int screenID, int selectedID, string errMsg);

    public delegate void SetOSDColorComplete(bool isSuccess, int screenID, string errMsg);

    public delegate void SetOSDParamComplete(bool isSuccess, OSDInfo info, string errMsg);

    public delegate void DrawPreviewImageStart();

    public delegate void QueryPreviewImageComplete(ChannelImageInfo info);

    public delegate void UploadTextImageComplete(bool isSuccess, int screenID, int textImageID, string errMsg);

    public delegate void QueryDeviceIPComplete(bool isSuccess, string errMsg, string ip, string mask, string gate, string mac);

    public delegate void SetDeviceIPComplete(bool isSuccess, string errMsg);

    public delegate void QueryNetCardIPComplete(bool isSuccess, string errMsg, int port, string ip, string mask, string gate, string mac);

    /// <summary>
    /// The nine URL slots are positional: a handler reads url1 to url9 in order alongside mode, and
    /// adding a slot changes the signature that every subscriber must match.
    /// </summary>
    public delegate void QueryNetCardModeComplete(bool isSuccess, string errMsg, int port, int mode, string url1, string url2, string url3, string url4, string url5, string url6, string url7, string url8, string url9);

    public delegate void QueryNetCardURLComplete(bool isSuccess, string errMsg, int port, string url);

    public delegate void SetApolloLogicalMappingComplete(bool isSuccess, string errMsg, Dictionary<int, int> dic);

    /// <summary>
    /// foreColor and backColor are plain ints, so their encoding is decided by whoever raises this
    /// callback.
    /// </summary>
    public delegate void QueryInputOSDParamComplete(bool isSuccess, int portID, string errMsg, bool isEnable, bool isTran, int row, int col, int foreColor, int backColor, string osdDesc, int w, int h);

    public delegate void SetInputOSDParamComplete(bool isSuccess, int portID, string errMsg);

    public delegate void NotifyDeviceIPComplete(int deviceID);

    public delegate void NotifyScreenWindowsComplate(int screenID);

    public delegate void NotifyScreenCruiseStatusComplate(int screenID, int cruiseID, bool isStart);

    public delegate void QueryCascadeComplete(bool isSuccess, int slotID, string errorMsg, int portID, bool isSwitch, bool isCascade);

    public delegate void SetInputCardCascadeComplete(bool isSuccess, int slot, string errMsg);

    public delegate void UpgradeIOBoardComplete(bool isSuccess, int slotID, string errMsg);

    public delegate void NotifyInputcardStateMessageComplate(List<SignalInfo> modifySignalList);

    public delegate void QueryInputCardSignalListComplete(bool isSuccess, int slot, string errMsg, List<SignalInfo> list);

    public delegate void SetEDIDParamComplete(bool isSuccess, bool isUpdate, string errMsg);

    public delegate void NotifyDeviceMacComplete(bool isSuccess, DeviceMacInfo macInfo);

    public delegate void SetUserPassComplete(bool isSuccess, string errorMsg);

    public delegate void NotifySceneComplate(int id, string name, string method);

    public delegate void ChangeLanguageEventHandler();

    public delegate void NotifyLogicalPhysicalMappingComplate(Dictionary<int, int> physicalLogicalMapping);

    /// <summary>
    /// From here on, the delegates follow the sender/args event shape;
    /// QueryScreenLogicalMappingComplete reuses SetScreenInfoEventArgs, the same args type as
    /// SetScreenInfoComplete, so query results and set results reach handlers in one form.
    /// </summary>
    public delegate void QueryScreenLogicalMappingComplete(object sender, SetScreenInfoEventArgs args);

    public delegate void SetScreenLogicalMappingComplete(object sender, SetScreenLogicalPhysicalEventArgs args);

    public delegate void SetScreenInfoComplete(object sender, SetScreenInfoEventArgs args);

    public delegate void OperateScreenComplete(object sender, OperateScreenEventArgs args);

    public delegate void OperateInputCardScreenComplete(object sender, OperateInputCardScreenEventArgs args);

    public delegate void LoginComplete(object sender, LoginEventArgs args);

    public delegate void LogoutEvent(object sender, LogoutEventArgs args);

    /// <summary>
    /// Passes only a text message, with no success flag or identifiers, unlike the completion
    /// delegates above.
    /// </summary>
    public delegate void LostConnectionEvent(String message);

    /// <summary>
    /// Wraps the whole message in a MessageInfo object instead of separate parameters, so fields
    /// can be added to that type without changing this signature.
    /// </summary>
    public delegate void MessageEvent(MessageInfo info);
}
