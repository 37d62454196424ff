/*
 * Event argument types that carry the outcome of login, logout and screen operations to handlers.
 * Each class is a set of public settable properties filled by its constructor, with no checks or
 * logic of its own.
 */
using System;
using EvdeVex.Common.Models;

namespace EvdeVex.Core.Utilitys
{
    public class LoginEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments are copied straight into the properties; IsSuccess and IsCancel are
        /// independent flags, and nothing stops both from being true.
        /// </summary>
        public LoginEventArgs(bool bSuccess, bool bCancel, string sInfo)
        {
            this.IsSuccess = bSuccess;
            this.IsCancel = bCancel;
            this.Info = sInfo;
        }
        public bool IsSuccess { get; set; }
        public bool IsCancel { get; set; }
        public string Info { get; set; }
    }

    public class LogoutEventArgs : EventArgs
    {
        /// <summary>
        /// IsManual and Info are stored as given, and either can be changed later through its
        /// setter.
        /// </summary>
        public LogoutEventArgs(bool manual, string info)
        {
            this.IsManual = manual;
            this.Info = info;
        }
        public bool IsManual
        {
            get;
            set;
        }
        public string Info { get; set; }
    }

    public class LoadScreenEventArgs : EventArgs
    {
        /// <summary>
        /// The argument order differs from the property order: screenURI comes before screenID, and
        /// both come after deviceID.
        /// </summary>
        public LoadScreenEventArgs(bool bSuccess, string deviceID, string screenURI, int screenID, string errorMsg)
        {
            this.IsSuccess = bSuccess;
            this.DeviceID = deviceID;
            this.ScreenID = screenID;
            this.ScreenURI = screenURI;
            this.ErrorMessage = errorMsg;
        }
        public bool IsSuccess
        {
            get;
            set;
        }
        public string DeviceID
        {
            get;
            set;
        }
        public string ScreenURI
        {
            get;
            set;
        }
        public int ScreenID
        {
            get;
            set;
        }
        public string ErrorMessage
        {
            get;
            set;
        }
    }

    public class OperateScreenEventArgs : EventArgs
    {
        /// <summary>
        /// This shorter constructor leaves DeviceID, ScreenURI and ZIndexCmd at null, so handlers
        /// that read them need objects built with the longer overload.
        /// </summary>
        public OperateScreenEventArgs(bool bSuccess, int screenID,  ScreenWinInfo winInfo, string errorMsg, ScreenOperationType type)
        {
            this.IsSuccess = bSuccess;
            this.ScreenID = screenID;
            this.ErrorMessage = errorMsg;
            this.WinInfo = winInfo;
            this.Type = type;
        }
        /// <summary>
        /// Sets every property; in the argument list screenURI comes before screenID, and zindexCmd
        /// comes before errorMsg.
        /// </summary>
        public OperateScreenEventArgs(bool bSuccess, string deviceID,string screenURI, int screenID, ScreenWinInfo winInfo, string zindexCmd, string errorMsg, ScreenOperationType type)
        {
            this.IsSuccess = bSuccess;
            this.DeviceID = deviceID;
            this.ScreenID = screenID;
            this.ScreenURI = screenURI;
            this.ZIndexCmd = zindexCmd;
            this.ErrorMessage = errorMsg;
            this.WinInfo = winInfo;
            this.Type = type;
        }
        public bool IsSuccess
        {
            get;
            set;
        }
        public string DeviceID
        {
            get;
            set;
        }
        public string ScreenURI
        {
            get;
            set;
        }
        public int ScreenID
        {
            get;
            set;
        }
        public string ErrorMessage
        {
            get;
            set;
        }
        public ScreenWinInfo WinInfo
        {
            get;
            set;
        }
        public ScreenOperationType Type
        {
            get;
            set;
        }
        public string ZIndexCmd
        {
            get;
            set;
        }
    }

    public class SetScreenInfoEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor does not set DeviceID or ScreenURI, so they stay null unless assigned
        /// afterwards through their setters.
        /// </summary>
        public SetScreenInfoEventArgs(bool bSuccess, int screenID, ScreenInfo info, int paramIndex, string errorMsg)
        {
            this.IsSuccess = bSuccess;
            this.ScreenID = screenID;
            this.ErrorMessage = errorMsg;
            this.ScreenInfomation = info;
            this.ParamIndex = paramIndex;
        }
        public bool IsSuccess
        {
            get;
            set;
        }
        public string DeviceID
        {
            get;
            set;
        }
        public string ScreenURI
        {
            get;
            set;
        }
        public int ScreenID
        {
            get;
            set;
        }
        public string ErrorMessage
        {
            get;
            set;
        }
        public ScreenInfo ScreenInfomation
        {
            get;
            set;
        }
        public int ParamIndex
        {
            get;
            set;
        }
    }

    public class SetScreenLogicalPhysicalEventArgs : EventArgs
    {
        /// <summary>
        /// The map is stored by reference, so later changes to the caller's dictionary show through
        /// LogicalPhysicalMap. As in SetScreenInfoEventArgs, DeviceID and ScreenURI are left null.
        /// </summary>
        public SetScreenLogicalPhysicalEventArgs(bool bSuccess, int screenID, System.Collections.Generic.Dictionary<int, int> map, string errorMsg)
        {
            this.IsSuccess = bSuccess;
            this.ScreenID = screenID;
            this.ErrorMessage = errorMsg;
            this.LogicalPhysicalMap = map;
        }
        public bool IsSuccess
        {
            get;
            set;
        }
        public string DeviceID
        {
            get;
            set;
        }
        public string ScreenURI
        {
            get;
            set;
        }
        public int ScreenID
        {
            get;
            set;
        }
        public string ErrorMessage
        {
            get;
            set;
        }
        public System.Collections.Generic.Dictionary<int, int> LogicalPhysicalMap
        {
            get;
            set;
        }
    }

    public class QueryDevicePhysicalScreenMappingEventArgs : EventArgs
    {
        /// <summary>
        /// Only the success flag, device id and error message are carried; this type has no screen
        /// id or screen URI.
        /// </summary>
        public QueryDevicePhysicalScreenMappingEventArgs(bool bSuccess, string deviceID, string errorMsg)
        {
            this.IsSuccess = bSuccess;
            this.DeviceID = deviceID;
            this.ErrorMessage = errorMsg;
        }
        public bool IsSuccess
        {
            get;
            set;
        }
        public string DeviceID
        {
            get;
            set;
        }
        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
