/*
 * Builds and sends screen, window, OSD, cruise, logical/physical mapping and control-IP requests
 * for the AthenaII device, all in one shared pattern. Each public method takes SequenceLocker,
 * increments the shared Sequence counter and asks BITBuildRequest for a BIT stamped with that new
 * number and the current AthenaIIData.TokenID. The lock is released before anything else happens.
 * The method then records its own arguments in a SendParamInfo, or passes null, wraps the BIT and
 * that object in RequestArgs, hands it to Request and writes an Info log line. Every method
 * returns void, so no reply reaches the caller through the call itself.
 */
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;

namespace EvdeVex.Core.Services
{
    public static partial class AthenaIIService
    {
        /// <summary>
        /// The BIT carries only screenID. The type argument is not part of the built request and
        /// travels only in info.QueryType, next to the BIT in RequestArgs.
        /// </summary>
        static public void QueryScreenDetailInfo(int screenID, QueryDeviceType type)
        {
            BIT bit;
            // The increment and the read of Sequence sit inside the same lock, so two concurrent
            // callers never build with the same number. With Sequence at 41, one caller builds
            // with 42 and the other with 43, whichever takes the lock first. If the builder
            // throws, the lock statement still releases the monitor, but Sequence stays advanced
            // and that number is skipped.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenDetailInfoRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.QueryType = type;
            // Request runs after the lock is released. With concurrent callers, the request
            // numbered 43 can therefore reach Request before the one numbered 42.
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen detail infomation request.");
        }

        /// <summary>
        /// Leaves info.BoolParam unset. The BIT is identical to the one the overload taking
        /// asNotified builds, so only that field tells the two calls apart.
        /// </summary>
        static public void QueryScreenWindows(int screenID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetScreenWindowsRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen all windows request.");
        }

        /// <summary>
        /// asNotified never reaches the builder. It is stored only in info.BoolParam, so any code
        /// that must treat a notification-driven window query differently has to read that field.
        /// </summary>
        static public void QueryScreenWindows(int screenID, bool asNotified)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetScreenWindowsRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.BoolParam = asNotified;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen all windows request.");
        }

        /// <summary>
        /// winInfo goes to the builder whole, and its AthenaID, ScreenURI and ScreenID are also
        /// copied into the matching SendParamInfo fields. A null winInfo fails at the AthenaID read
        /// at the latest, after Sequence has already been advanced.
        /// </summary>
        static public void OpenScreenWindow(ScreenWinInfo winInfo)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenOpenWindowRequest(Sequence, AthenaIIData.TokenID, winInfo);
            }

            SendParamInfo info = new SendParamInfo();
            info.DeviceID = winInfo.AthenaID;
            info.ScreenURI = winInfo.ScreenURI;
            info.ScreenID = winInfo.ScreenID;
            info.WinInfo = winInfo;
            Request(new RequestArgs(bit, info));

            logger.Info("Open screen window request.");
        }

        /// <summary>
        /// Only the two IDs are known here, so a fresh ScreenWinInfo is filled with ScreenID and ID
        /// and every other member is left at its default. Unlike OpenScreenWindow, info.DeviceID
        /// and info.ScreenURI are not set.
        /// </summary>
        static public void CloseScreenWindow(int screenID, int winID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenCloseWindowRequest(Sequence, AthenaIIData.TokenID, screenID, winID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.WinInfo = new ScreenWinInfo();
            info.WinInfo.ScreenID = screenID;
            info.WinInfo.ID = winID;
            Request(new RequestArgs(bit, info));

            logger.Info("Close screen window request.");
        }

        /// <summary>
        /// Only ScreenID is recorded and WinInfo stays unset, because the request addresses every
        /// window on the screen rather than one window.
        /// </summary>
        static public void CloseAllScreenWindows(int screenID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenCloseAllWindowsRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            Request(new RequestArgs(bit, info));

            logger.Info("Close all screen windows request.");
        }

        /// <summary>
        /// Fills SendParamInfo exactly as OpenScreenWindow does. Only the builder call differs, so
        /// a change to one of these fills probably belongs in ModifyWinSignal as well.
        /// </summary>
        static public void ModifyWinParam(ScreenWinInfo winInfo)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenModifyWindowParamRequest(Sequence, AthenaIIData.TokenID, winInfo);
            }

            SendParamInfo info = new SendParamInfo();
            info.DeviceID = winInfo.AthenaID;
            info.ScreenURI = winInfo.ScreenURI;
            info.ScreenID = winInfo.ScreenID;
            info.WinInfo = winInfo;
            Request(new RequestArgs(bit, info));

            logger.Info("Modify screen's window parameter request.");
        }

        /// <summary>
        /// Same SendParamInfo fill as ModifyWinParam and OpenScreenWindow. The signal-specific
        /// content comes only from the builder.
        /// </summary>
        static public void ModifyWinSignal(ScreenWinInfo winInfo)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenModifyWindowSignalRequest(Sequence, AthenaIIData.TokenID, winInfo);
            }

            SendParamInfo info = new SendParamInfo();
            info.DeviceID = winInfo.AthenaID;
            info.ScreenURI = winInfo.ScreenURI;
            info.ScreenID = winInfo.ScreenID;
            info.WinInfo = winInfo;
            Request(new RequestArgs(bit, info));

            logger.Info("Modify screen's window signal request.");
        }

        /// <summary>
        /// indexCmd is passed to the builder unchanged and copied into ZIndexCmd with no check
        /// here. Its accepted values are whatever the builder and device accept.
        /// </summary>
        static public void ModifyWinZIndex(int screenID, int winID, string indexCmd)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIScreenModifyWinZIndexRequest(Sequence, AthenaIIData.TokenID, screenID, winID, indexCmd);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.WinInfo = new ScreenWinInfo();
            info.WinInfo.ScreenID = screenID;
            info.WinInfo.ID = winID;
            info.ZIndexCmd = indexCmd;
            Request(new RequestArgs(bit, info));

            logger.Info("Modify screen's window zindex request.");
        }

        /// <summary>
        /// The local is named paramInfo because the parameter already uses the name info. The
        /// screen ID recorded here is taken from info.ID, so that field must be filled before the
        /// call.
        /// </summary>
        static public void SetScreenInfo(ScreenInfo info)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIISetScreenInfoRequest(Sequence, AthenaIIData.TokenID, info);
            }

            SendParamInfo paramInfo = new SendParamInfo();
            paramInfo.ScreenID = info.ID;
            paramInfo.ScreenInfomation = info;
            Request(new RequestArgs(bit, paramInfo));

            logger.Info("Set screen information request.");
        }

        /// <summary>
        /// The builder used is the pixel-info request, so the display information queried here is
        /// the screen's pixel data.
        /// </summary>
        static public void QueryScreenDisplayInfo(int screenID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryScreenPixelInfoRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen display information request.");
        }

        /// <summary>
        /// screenID is not sent; the BIT depends only on maxScreens. QueryPhysicalLogicalMapping(3,
        /// 16) and QueryPhysicalLogicalMapping("x", 16) therefore build the same request apart from
        /// the sequence number, and differ only in which SendParamInfo field identifies the
        /// caller's target.
        /// </summary>
        static public void QueryPhysicalLogicalMapping(int screenID, int maxScreens)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryLogicalPhysicalMappingRequest(Sequence, AthenaIIData.TokenID, maxScreens);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen mapping information request.");
        }

        /// <summary>
        /// Records deviceID instead of a screen ID, so the mapping query can be tied to a whole
        /// device rather than a single screen.
        /// </summary>
        static public void QueryPhysicalLogicalMapping(string deviceID, int maxScreens)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryLogicalPhysicalMappingRequest(Sequence, AthenaIIData.TokenID, maxScreens);
            }

            SendParamInfo info = new SendParamInfo();
            info.DeviceID = deviceID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query device mapping information request.");
        }

        /// <summary>
        /// The same dictionary instance goes to the builder and into info.LogicalPhysicalMapping.
        /// Key and value meaning is set by the builder, not by this method.
        /// </summary>
        static public void SetPhysicalLogicalMapping(int screenID, System.Collections.Generic.Dictionary<int, int> logicalPhysicalMapping)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIISetLogicalPhysicalMappingRequest(Sequence, AthenaIIData.TokenID, screenID, logicalPhysicalMapping);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.LogicalPhysicalMapping = logicalPhysicalMapping;
            Request(new RequestArgs(bit, info));

            logger.Info("Set screen mapping information request.");
        }

        /// <summary>
        /// selectedOSDID is not sent to the device. It is kept only in info.ParamInt next to the
        /// screen ID.
        /// </summary>
        static public void QueryOSDParamInfo(int screenID, int selectedOSDID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryOSDParamRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ParamInt = selectedOSDID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen osd param request.");
        }

        /// <summary>
        /// No ScreenID is recorded; the whole osdInfo goes into ObjectParam and is the only context
        /// stored with this request.
        /// </summary>
        static public void SetOSDParamInfo(OSDInfo osdInfo)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIISetOSDParamRequest(Sequence, AthenaIIData.TokenID, osdInfo);
            }

            SendParamInfo info = new SendParamInfo();
            info.ObjectParam = osdInfo;
            Request(new RequestArgs(bit, info));

            logger.Info("Set screen osd param request.");
        }

        /// <summary>
        /// The three colours are stored in order: back in ParamInt, fore in ParamInt2 and mouse in
        /// ParamInt3. Any reader of these fields must keep that order.
        /// </summary>
        static public void SetOSDColorInfo(int screenID, int backColor, int foreColor, int mouseColor)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIISetOSDColorRequest(Sequence, AthenaIIData.TokenID, screenID, backColor, foreColor, mouseColor);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ParamInt = backColor;
            info.ParamInt2 = foreColor;
            info.ParamInt3 = mouseColor;
            Request(new RequestArgs(bit, info));

            logger.Info("Set screen osd color request.");
        }

        /// <summary>
        /// Only textInfo.ID and textInfo.Name reach the builder, but the whole textInfo is kept in
        /// ObjectParam. A null textInfo throws inside the lock after Sequence was advanced; the
        /// lock is still released.
        /// </summary>
        static public void SetOSDParamInfo(int screenID, OSDTextInfo textInfo)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIISetOSDParamRequest(Sequence, AthenaIIData.TokenID, screenID, textInfo.ID, textInfo.Name);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ObjectParam = textInfo;
            Request(new RequestArgs(bit, info));

            logger.Info("Set screen osd param text image name request.");
        }

        /// <summary>
        /// No ID is copied into ParamInt here, unlike EditOSDTextImage, since the text image does
        /// not exist on the device yet.
        /// </summary>
        static public void AddOSDTextImage(int screenID, OSDTextInfo info)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIAddOSDTextRequest(Sequence, AthenaIIData.TokenID, screenID, info);
            }

            SendParamInfo paramInfo = new SendParamInfo();
            paramInfo.ScreenID = screenID;
            paramInfo.ObjectParam = info;
            Request(new RequestArgs(bit, paramInfo));

            logger.Info("Add OSD text image request.");
        }

        /// <summary>
        /// Besides the whole info in ObjectParam, info.ID is also copied into ParamInt, so the
        /// edited entry can be identified without casting ObjectParam.
        /// </summary>
        static public void EditOSDTextImage(int screenID, OSDTextInfo info)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIEditOSDTextRequest(Sequence, AthenaIIData.TokenID, screenID, info);
            }

            SendParamInfo paramInfo = new SendParamInfo();
            paramInfo.ScreenID = screenID;
            paramInfo.ObjectParam = info;
            paramInfo.ParamInt = info.ID;
            Request(new RequestArgs(bit, paramInfo));

            logger.Info("Edit OSD text image request.");
        }

        /// <summary>
        /// Only the ID is known here, so it is stored in ParamInt and ObjectParam is left unset.
        /// </summary>
        static public void DeleteOSDText(int screenID, int osdTextID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIDeleteOSDTextRequest(Sequence, AthenaIIData.TokenID, screenID, osdTextID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ParamInt = osdTextID;
            Request(new RequestArgs(bit, info));

            logger.Info("Delete screen osd text image request.");
        }

        /// <summary>
        /// Carries only the screen ID. The colours come back by whatever handles the reply, not
        /// through this call.
        /// </summary>
        static public void QueryOSDColorInfo(int screenID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryOSDColorRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen osd color request.");
        }

        /// <summary>
        /// The type string reaches the builder but is not recorded. cruiseID goes into ObjectParam
        /// here, whereas DeleteOSDCruise and ApplyOSDCruise put the cruise ID in ParamInt.
        /// </summary>
        static public void QueryOSDCruise(int screenID, string type, int cruiseID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryOSDCruiseRequest(Sequence, AthenaIIData.TokenID, screenID, type, cruiseID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ObjectParam = cruiseID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query OSD cruise request.");
        }

        /// <summary>
        /// Stores the full cruise object in ObjectParam with the screen ID, the same fill
        /// EditOSDCruise uses.
        /// </summary>
        static public void AddOSDCruise(int screenID, OSDCruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIAddOSDCruiseRequest(Sequence, AthenaIIData.TokenID, screenID, cruise);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ObjectParam = cruise;
            Request(new RequestArgs(bit, info));

            logger.Info("Add OSD cruise request.");
        }

        /// <summary>
        /// Only the cruise ID is stored, in ParamInt, matching where ApplyOSDCruise keeps it.
        /// </summary>
        static public void DeleteOSDCruise(int screenID, int cruiseID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIDeleteOSDCruiseRequest(Sequence, AthenaIIData.TokenID, screenID, cruiseID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ParamInt = cruiseID;
            Request(new RequestArgs(bit, info));

            logger.Info("Delete OSD cruise request.");
        }

        /// <summary>
        /// Identical SendParamInfo fill to AddOSDCruise; the two differ only in the builder call.
        /// </summary>
        static public void EditOSDCruise(int screenID, OSDCruiseInfo cruise)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIEditOSDCruiseRequest(Sequence, AthenaIIData.TokenID, screenID, cruise);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ObjectParam = cruise;
            Request(new RequestArgs(bit, info));

            logger.Info("Edit OSD cruise request.");
        }

        /// <summary>
        /// cmd is stored in ObjectParam and cruiseID in ParamInt, the reverse of QueryOSDCruise,
        /// which keeps the cruise ID in ObjectParam.
        /// </summary>
        static public void ApplyOSDCruise(int screenID, int cruiseID, string cmd)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIApplyOSDCruiseRequest(Sequence, AthenaIIData.TokenID, screenID, cruiseID, cmd);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ObjectParam = cmd;
            info.ParamInt = cruiseID;
            Request(new RequestArgs(bit, info));

            logger.Info("Apply OSD cruise request.");
        }

        /// <summary>
        /// The request is device-wide, so RequestArgs gets null instead of a SendParamInfo and no
        /// context is recorded with it.
        /// </summary>
        static public void QueryDeviceControlIPInfo()
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIIQueryControlIpRequest(Sequence, AthenaIIData.TokenID);
            }

            Request(new RequestArgs(bit, null));

            logger.Info("Query device control ip request.");
        }

        /// <summary>
        /// ip, mask, gate and mac go only to the builder. RequestArgs again gets null, so none of
        /// these values are kept next to the request.
        /// </summary>
        static public void SetDeviceControlIPInfo(string ip, string mask, string gate, string mac)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetAthenaIISetControlIpRequest(Sequence, AthenaIIData.TokenID, ip, mask, gate, mac);
            }

            Request(new RequestArgs(bit, null));

            logger.Info("Set device control ip request.");
        }

        /// <summary>
        /// Queries the names given to the screen's logical inputs, which the log line calls port
        /// names.
        /// </summary>
        static public void QueryLogicalNameInfos(int screenID)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetQueryLogicalNameInfosRequest(Sequence, AthenaIIData.TokenID, screenID);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            Request(new RequestArgs(bit, info));

            logger.Info("Query screen port names request.");
        }

        /// <summary>
        /// logicalID and name are recorded in ParamInt and ParamString, so the entry that was set
        /// is kept next to the request.
        /// </summary>
        static public void SetLogicalNameInfos(int screenID, int logicalID, string name)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetSetLogicalNameInfosRequest(Sequence, AthenaIIData.TokenID, screenID, logicalID, name);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ParamInt = logicalID;
            info.ParamString = name;
            Request(new RequestArgs(bit, info));

            logger.Info("Set screen port names request.");
        }

        /// <summary>
        /// operate is passed unchanged to the builder and mirrored in ParamInt; its allowed values
        /// are defined outside this method.
        /// </summary>
        static public void SetScreenPreOperate(int screenID, int operate)
        {
            BIT bit;
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetSetPreOperateRequest(Sequence, AthenaIIData.TokenID, screenID, operate);
            }

            SendParamInfo info = new SendParamInfo();
            info.ScreenID = screenID;
            info.ParamInt = operate;
            Request(new RequestArgs(bit, info));

            logger.Info("Set screen pre-operate request.");
        }
    }
}
