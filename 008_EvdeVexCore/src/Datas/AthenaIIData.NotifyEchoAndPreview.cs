/*
 * Turns XML and binary notifications from an AthenaII device into updates of the shared static
 * state kept by AthenaIIData. Each response handler takes a BIT packet, rejects empty content,
 * parses it and changes the matching dictionaries: screen window layouts, signal sources, the
 * camera tree with its ID and URL maps, logical port names, echo assignments and preview images.
 * Dictionaries that other code also reads are changed under their locker objects. The
 * window-layout handler raises OnNotifyScreenWindowsComplate once a screen's windows have been
 * rebuilt, and it also returns a localized log line that names the user and the operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Core.Utilitys;


namespace EvdeVex.Core.Datas
{
    /// <summary>
    /// 显控V2.0数据存储
    /// </summary>
    public static partial class AthenaIIData
    {
        /// <summary>
        /// 画面分割窗口轮询发生变化时发生
        /// </summary>
        public static event NotifyScreenWindowsComplate OnNotifyScreenWindowsComplate;
        /// <summary>
        /// 画面分割窗口轮询发生变化时发生
        /// </summary>
        /// <param name="screenID"></param>
        public static void NotifyScreenWindows(int screenID)
        {
            // Lets outside code raise the same window-change event for a screen without parsing a
            // notification first.
            OnNotifyScreenWindowsComplateEvent(screenID);
        }
        /// <summary>
        /// 画面分割窗口轮询发生变化时发生
        /// </summary>
        /// <param name="screenID"></param>
        private static void OnNotifyScreenWindowsComplateEvent(int screenID)
        {
            // With no subscribers the event field is null, so raising it then does nothing.
            if (OnNotifyScreenWindowsComplate != null)
                OnNotifyScreenWindowsComplate(screenID);
        }

        /// <summary>
        /// 查询大屏分屏信息
        /// </summary>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static string DataLayer_NotifyScreenWindowsResponse(BIT bit)
        {
            // These defaults are used when parts of the XML are missing: an empty user name, the
            // plain user role text, and screenID -1 for no screen.
            string notifyLog = string.Empty;
            string userName = string.Empty;
            int userType = (int)UserType.USER;
            int opType = 0;
            string presetName = string.Empty;
            string roleName = Application.Current.FindResource("DataLayer_User").ToString();
            int screenID = -1;
            // Empty content is treated as a malformed reply and throws with a localized message.
            // XElement.Parse below throws on XML that is not well formed.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                //用户请求信息
                XElement userEle = root.Element("User");
                if (userEle != null)
                {
                    userName = (string)userEle.Attribute("name");
                    // The type attribute is required once a User element is present, because the
                    // explicit int conversion throws when the attribute is missing.
                    userType = (int)userEle.Attribute("type");
                    // A type value outside the three cases keeps the default user role text set
                    // above.
                    switch ((UserType)userType)
                    {
                        case UserType.SU:
                            roleName = Application.Current.FindResource("DataLayer_SuperAdmin").ToString();
                            break;
                        case UserType.ADMIN:
                            roleName = Application.Current.FindResource("DataLayer_Admin").ToString();
                            break;
                        case UserType.USER:
                            roleName = Application.Current.FindResource("DataLayer_User").ToString();
                            break;
                    }
                }
                //请求操作信息
                XElement opEle = root.Element("Op");
                if (opEle != null)
                {
                    // If there is no Op element, opType stays 0. The final switch then writes a
                    // log line only if 0 matches one of its cases.
                    opType = (int)opEle.Attribute("type");
                    switch ((OpType)opType)
                    {
                        // Scene calls and scene loops resolve the preset name in the same way. An
                        // unknown or missing presetid leaves presetName empty, so the log line
                        // shows ''.
                        case OpType.SCENE_CALL:
                            XAttribute presetIDAttr = opEle.Attribute("presetid");
                            if (presetIDAttr != null)
                            {
                                int id = (int)presetIDAttr;
                                if (SceneIDSceneInfoMapping.ContainsKey(id))
                                {
                                    presetName = SceneIDSceneInfoMapping[id].Name;
                                }
                            }
                            break;
                        case OpType.SCENE_LOOP:
                            XAttribute presetIDAttr1 = opEle.Attribute("presetid");
                            if (presetIDAttr1 != null)
                            {
                                int id = (int)presetIDAttr1;
                                if (SceneIDSceneInfoMapping.ContainsKey(id))
                                {
                                    presetName = SceneIDSceneInfoMapping[id].Name;
                                }
                            }
                            break;
                    }
                }
                //大屏操作
                XElement screenWinEle = root.Element("ScreenWin");
                if (screenWinEle != null)
                {
                    // screenId is required inside ScreenWin. A missing attribute throws before any
                    // window data is touched.
                    screenID = (int)screenWinEle.Attribute("screenId");
                    // A screen that has no entry in ScreenIDWindowItemsList is ignored completely,
                    // and no change event is raised for it.
                    if (ScreenIDWindowItemsList.ContainsKey(screenID))
                    {
                        // The rebuild runs under the screen-window locker, so code that takes the
                        // same lock never sees a half-built window set.
                        lock (ScreenIDWindowItemsListLocker)
                        {
                            Dictionary<int, ScreenWinInfo> winDic = ScreenIDWindowItemsList[screenID];
                            // The notification replaces the full window set. Windows that are not
                            // listed are dropped, and an empty ScreenWin leaves the screen with no
                            // windows.
                            winDic.Clear();
                            IEnumerable<XElement> winEles = from wins in screenWinEle.Elements("Win") select wins;
                            foreach (XElement winEle in winEles)
                            {
                                ScreenWinInfo winInfo = new ScreenWinInfo();
                                // Every window attribute here is required. A missing one throws
                                // mid-loop, and the dictionary is left holding only the windows
                                // parsed before it.
                                winInfo.ID = (int)winEle.Attribute("id");
                                winInfo.X0 = (double)winEle.Attribute("x0");
                                winInfo.X1 = (double)winEle.Attribute("x1");
                                winInfo.Y0 = (double)winEle.Attribute("y0");
                                winInfo.Y1 = (double)winEle.Attribute("y1");
                                winInfo.BColor = (int)winEle.Attribute("bcolor");
                                winInfo.BWidth = (int)winEle.Attribute("bwidth");

                                XElement srcEle = winEle.Element("Src");
                                if (srcEle != null)
                                {
                                    // chn and the four crop values are required once a Src element
                                    // exists.
                                    winInfo.SourceInfo.ID = (int)srcEle.Attribute("chn");
                                    XAttribute subChnAttr = srcEle.Attribute("subChn");
                                    // subChn is optional. When it is absent, SubID keeps the value
                                    // the new ScreenWinInfo already has.
                                    if (subChnAttr != null)
                                        winInfo.SourceInfo.SubID = (int)srcEle.Attribute("subChn");
                                    winInfo.SourceInfo.HStart = (double)srcEle.Attribute("hstart");
                                    winInfo.SourceInfo.HSize = (double)srcEle.Attribute("hsize");
                                    winInfo.SourceInfo.VStart = (double)srcEle.Attribute("vstart");
                                    winInfo.SourceInfo.VSize = (double)srcEle.Attribute("vsize");
                                }
                                // Dictionary.Add throws on a repeated window id, so each Win in
                                // one notification must have a distinct id.
                                winDic.Add(winInfo.ID, winInfo);
                            }
                        }
                        // The event is raised after the lock is released, so handlers run against
                        // the finished window set.
                        OnNotifyScreenWindowsComplateEvent(screenID);
                    }
                }
            }
            string screenName = string.Empty;
            // screenName stays empty when there was no ScreenWin element or the screen id is not
            // known.
            if (ScreenIDScreenInfoMapping.ContainsKey(screenID))
            {
                screenName = ScreenIDScreenInfoMapping[screenID].Name;
            }
            // Builds the log line from localized fragments. For example, role Admin, user op1 and
            // screen Wall1 give: Admin 'op1' <ModifyWin1> 'Wall1' <ModifyWin2>.
            switch ((OpType)opType)
            {
                case OpType.MODIFY:
                    notifyLog
                        = string.Format("{0} '{1}' {2} '{3}' {4}",
                            roleName, userName, Application.Current.FindResource("DataLayer_Notify_ModifyWin1").ToString(), screenName,
                            Application.Current.FindResource("DataLayer_Notify_ModifyWin2").ToString());
                    break;
                case OpType.SCENE_CALL:
                    notifyLog
                        = string.Format("{0} '{1}' {2} '{3}' {4} '{5}' {6}",
                            roleName, userName, Application.Current.FindResource("DataLayer_Notify_CallPreset1").ToString(), presetName,
                            Application.Current.FindResource("DataLayer_Notify_CallPreset2").ToString(), screenName,
                            Application.Current.FindResource("DataLayer_Notify_CallPreset3").ToString());
                    break;
                // The scene-loop text leaves out role and user, and names only the preset and the
                // screen.
                case OpType.SCENE_LOOP:
                    notifyLog
                        = string.Format("{0} '{1}' {2} '{3}' {4}",
                            Application.Current.FindResource("DataLayer_Notify_LoopPreset1").ToString(), presetName,
                            Application.Current.FindResource("DataLayer_Notify_LoopPreset2").ToString(), screenName,
                            Application.Current.FindResource("DataLayer_Notify_LoopPreset3").ToString());
                    break;
            }
            // Operation types other than the three handled above return an empty string.
            return notifyLog;
        }

        /// <summary>
        /// 通道状态通知
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="modifySignalList"></param>
        public static void DataLayer_NotifySignalInfoStateResponse(BIT bit, ref List<SignalInfo> modifySignalList)
        {
            // Content must be present. Each Port in PortList updates the state of a signal that is
            // already known and is appended to the caller's list.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                XElement portListEle = root.Element("PortList");
                if (portListEle != null)
                {
                    IEnumerable<XElement> portEles = from ports in portListEle.Elements("Port") select ports;
                    foreach (XElement portEle in portEles)
                    {
                        int portID = (int)portEle.Attribute("id");
                        // The lock is taken once per port, so other threads can reach
                        // SignalInfoList between ports.
                        lock (SignalInfoListLocker)
                        {
                            // Ports whose id is not in SignalInfoList are skipped, and they are
                            // not added to the caller's list.
                            if (SignalInfoList.ContainsKey(portID))
                            {
                                SignalInfo signal = SignalInfoList[portID];
                                int isValid = (int)portEle.Attribute("valid");
                                // Only the value 1 means valid. 0 and any other number mark the
                                // signal invalid.
                                if (isValid == 1)
                                    signal.IsValid = true;
                                else
                                    signal.IsValid = false;
                                // w, h and rate are required. A missing one throws after IsValid
                                // has already been changed.
                                signal.HSize = (double)portEle.Attribute("w");
                                signal.VSize = (double)portEle.Attribute("h");
                                signal.Rate = (int)portEle.Attribute("rate");
                                // The shared SignalInfo object itself is appended, not a copy, and
                                // a port listed twice is appended twice.
                                modifySignalList.Add(signal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询全部信号源
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="modifySignalList"></param>
        public static void DataLayer_NotifySignalInfoResponse(BIT bit, ref List<SignalInfo> modifySignalList)
        {
            // Refreshes the full description of each known input port and rebuilds its sub-channel
            // list. Each updated signal is appended to the caller's list.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                XElement inPortsEle = root.Element("InPorts");
                if (inPortsEle != null)
                {
                    IEnumerable<XElement> portEles = from ports in inPortsEle.Elements("Port") select ports;
                    foreach (XElement portEle in portEles)
                    {
                        int portID = (int)portEle.Attribute("id");
                        lock (SignalInfoListLocker)
                        {
                            if (SignalInfoList.ContainsKey(portID))
                            {
                                SignalInfo signal = SignalInfoList[portID];
                                // The numeric type attribute is cast straight to AthenaII_SubType.
                                // It is required, since the int conversion throws when it is
                                // missing.
                                signal.Type = (AthenaII_SubType)(int)portEle.Attribute("type");
                                string portName = (string)portEle.Attribute("name");
                                // An empty or missing name keeps the signal's current name rather
                                // than blanking it.
                                if (!string.IsNullOrEmpty(portName))
                                {
                                    signal.Name = portName;
                                }
                                // The group is always overwritten, and it becomes null when the
                                // attribute is absent.
                                signal.GroupName = (string)portEle.Attribute("group");
                                XAttribute urlAttr = portEle.Attribute("url");
                                // The URL is replaced only when the attribute exists, so an
                                // earlier URL survives a reply without one.
                                if (urlAttr != null)
                                    signal.URL = (string)urlAttr;
                                // Sub-channels are cleared before they are rebuilt. A port with no
                                // Chns element ends up with no sub-channels.
                                signal.Subs.Clear();
                                XElement channelsEle = portEle.Element("Chns");
                                if (channelsEle != null)
                                {
                                    IEnumerable<XElement> channelEles = from channels in channelsEle.Elements("Chn") select channels;
                                    foreach (XElement channelEle in channelEles)
                                    { 
                                        SubSignalInfo  subSignal = new SubSignalInfo();
                                        subSignal.ID = (int)channelEle.Attribute("id");
                                        subSignal.Name = (string)channelEle.Attribute("name");
                                        // Sub-channel geometry must parse as integers. A missing
                                        // x, w, y or h throws.
                                        subSignal.HStart = (int)channelEle.Attribute("x");
                                        subSignal.HSize = (int)channelEle.Attribute("w");
                                        subSignal.VStart = (int)channelEle.Attribute("y");
                                        subSignal.VSize = (int)channelEle.Attribute("h");
                                        XAttribute subURLAttr = channelEle.Attribute("url");
                                        if(subURLAttr!=null)
                                            subSignal.URL = (string)subURLAttr;
                                        // For these three source types the device-supplied name is
                                        // replaced by a localized prefix plus the id. For example,
                                        // prefix "Sub" and id 3 give "Sub3".
                                        if (signal.Type == AthenaII_SubType.POLY ||
                                            signal.Type == AthenaII_SubType.PIATTO ||
                                            signal.Type == AthenaII_SubType.USB_CAMERA)
                                        {
                                            string subName = Application.Current.FindResource("ScreenManager_ScreenPage_SubChannel").ToString();
                                            subName += subSignal.ID;
                                            subSignal.Name = subName;
                                        }
                                        signal.Subs.Add(subSignal);
                                    }
                                }
                                // The signal is reported even when it ended up with no
                                // sub-channels.
                                modifySignalList.Add(signal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 通知摄像机更新
        /// </summary>
        /// <param name="bit">数据信息</param>
        public static void DataLayer_NotifyCameraInfoResponse(BIT bit)
        {
            // Applies incremental camera-tree changes. Only a Changes element whose type is 0 is
            // processed.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                XElement changesEle = root.Element("Changes");
                if (changesEle != null)
                {
                    // Change types other than 0 fall through the switch and are ignored.
                    int type = (int)changesEle.Attribute("type");
                    switch (type)
                    {
                        case 0:
                            IEnumerable<XElement> nodeEles = from nodes in changesEle.Elements("Node") select nodes;
                            foreach (XElement nodeEle in nodeEles)
                            {
                                int cameraID = (int)nodeEle.Attribute("id");
                                int cameraPID = (int)nodeEle.Attribute("pid");
                                // Each Node carries an op of add, del or update. Any other op is
                                // ignored.
                                string op = (string)nodeEle.Attribute("op");
                                switch (op)
                                {
                                    case "add":
                                        // An added camera is kept only if its parent is already in
                                        // the ID map, otherwise the node is dropped. For example,
                                        // pid 7 with no camera 7 known means no add.
                                        if (CameraIDAndCameraInfoMapping.ContainsKey(cameraPID))
                                        {
                                            CameraInfo parentCamera = CameraIDAndCameraInfoMapping[cameraPID];
                                            CameraInfo camera = new CameraInfo();
                                            camera.ID = cameraID;
                                            camera.Name = (string)nodeEle.Attribute("name");
                                            camera.Py = (string)nodeEle.Attribute("py");
                                            camera.IP = (string)nodeEle.Attribute("ip");
                                            camera.Port = (string)nodeEle.Attribute("port");
                                            camera.Url = (string)nodeEle.Attribute("url");
                                            camera.IsPtz = ((int)nodeEle.Attribute("ptz") == 1);
                                            camera.IsRecord = ((int)nodeEle.Attribute("record") == 1);
                                            camera.IsAlarm = ((int)nodeEle.Attribute("alarm") == 1);
                                            camera.IsValid = ((int)nodeEle.Attribute("status") == 1);
                                            // The camera is attached to its parent before the maps
                                            // are checked, so it joins Children even when its ID
                                            // is already mapped to another object.
                                            parentCamera.Children.Add(camera);
                                            // When the ID already exists, the earlier mapping is
                                            // kept and the new object is reachable only through
                                            // the parent.
                                            if (!CameraIDAndCameraInfoMapping.ContainsKey(camera.ID))
                                                CameraIDAndCameraInfoMapping.Add(camera.ID, camera);
                                            // continue moves straight to the next Node. A camera
                                            // without a URL is never put in the URL map.
                                            if (string.IsNullOrEmpty(camera.Url))
                                                continue;
                                            // The first camera registered for a URL keeps it, and
                                            // later cameras with the same URL are not mapped.
                                            if (!CameraURLAndCameraInfoMapping.ContainsKey(camera.Url))
                                                CameraURLAndCameraInfoMapping.Add(camera.Url, camera);
                                        }
                                        break;
                                    case "del":
                                        if (CameraIDAndCameraInfoMapping.ContainsKey(cameraID))
                                        {
                                            CameraInfo camera = CameraIDAndCameraInfoMapping[cameraID];
                                            // All descendants are unregistered from the ID and URL
                                            // maps.
                                            RemoveDescendantCameraMappings(camera);
                                            // The camera is removed from the top-level list only
                                            // if it is there. It is also detached from its parent's
                                            // Children.
                                            CameraInfo parentCamera = FindParentNode(null, cameraPID);
                                            // The parent is looked up from the pid attribute of
                                            // the message, so a camera is detached only from the
                                            // node that pid resolves to.
                                            if (parentCamera != null)
                                                parentCamera.Children.Remove(camera);
                                            if (CameraInfoList.Contains(camera))
                                                CameraInfoList.Remove(camera);
                                            if (CameraIDAndCameraInfoMapping.ContainsKey(camera.ID))
                                                CameraIDAndCameraInfoMapping.Remove(camera.ID);
                                            // The URL map can only hold a non-empty URL, so
                                            // nothing remains to remove when the URL is empty.
                                            if (string.IsNullOrEmpty(camera.Url))
                                                continue;
                                            if (CameraURLAndCameraInfoMapping.ContainsKey(camera.Url))
                                                CameraURLAndCameraInfoMapping.Remove(camera.Url);
                                        }
                                        break;
                                    case "update":
                                        // Updates for camera ids that are not in the map are
                                        // ignored.
                                        if (CameraIDAndCameraInfoMapping.ContainsKey(cameraID))
                                        {
                                            CameraInfo camera = CameraIDAndCameraInfoMapping[cameraID];
                                            camera.Name = (string)nodeEle.Attribute("name");
                                            camera.Py = (string)nodeEle.Attribute("py");
                                            camera.IP = (string)nodeEle.Attribute("ip");
                                            camera.Port = (string)nodeEle.Attribute("port");
                                            // The URL is overwritten and the URL map is rekeyed
                                            // when the address changes.
                                            string oldUrl = camera.Url;
                                            camera.Url = (string)nodeEle.Attribute("url");
                                            if (oldUrl != camera.Url)
                                            {
                                                // The old URL is unmapped only if it points at this
                                                // camera, so another camera with that URL keeps its
                                                // entry.
                                                if (!string.IsNullOrEmpty(oldUrl) &&
                                                    CameraURLAndCameraInfoMapping.ContainsKey(oldUrl) &&
                                                    CameraURLAndCameraInfoMapping[oldUrl] == camera)
                                                    CameraURLAndCameraInfoMapping.Remove(oldUrl);
                                                // The new URL is mapped only if it is non-empty and
                                                // free. For example, a change from A to B, where B
                                                // already belongs to another camera, leaves this
                                                // camera out of the URL map.
                                                if (!string.IsNullOrEmpty(camera.Url) &&
                                                    !CameraURLAndCameraInfoMapping.ContainsKey(camera.Url))
                                                    CameraURLAndCameraInfoMapping.Add(camera.Url, camera);
                                            }
                                            // The flag attributes are required, and a value of 1
                                            // means true. A missing flag throws after the URL has
                                            // already been changed.
                                            camera.IsPtz = ((int)nodeEle.Attribute("ptz") == 1);
                                            camera.IsRecord = ((int)nodeEle.Attribute("record") == 1);
                                            camera.IsAlarm = ((int)nodeEle.Attribute("alarm") == 1);
                                            camera.IsValid = ((int)nodeEle.Attribute("status") == 1);
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Recursively unregisters every descendant of a camera from the ID and URL maps, depth
        /// first. For A→B→C it removes C, then B. The Children lists are not changed, and the
        /// camera passed in is left for the caller to remove.
        /// </summary>
        private static void RemoveDescendantCameraMappings(CameraInfo camera)
        {
            foreach (CameraInfo child in camera.Children)
            {
                RemoveDescendantCameraMappings(child);
                if (CameraIDAndCameraInfoMapping.ContainsKey(child.ID))
                    CameraIDAndCameraInfoMapping.Remove(child.ID);
                if (!string.IsNullOrEmpty(child.Url) &&
                    CameraURLAndCameraInfoMapping.ContainsKey(child.Url))
                {
                    CameraURLAndCameraInfoMapping.Remove(child.Url);
                }
            }
        }

        /// <summary>
        /// 查询逻辑名称
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_NotifyLogicalNameResponse(BIT bit)
        {
            // Unlike the other handlers, empty content returns silently instead of throwing.
            if (string.IsNullOrEmpty(bit.Content))
                return;
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                IEnumerable<XElement> screenEles = from screens in root.Elements("Screen") select screens;
                foreach (XElement screenEle in screenEles)
                {
                    ScreenInfo screen = null;
                    int screenID = (int)screenEle.Attribute("id");
                    // Screen ids that are not known are skipped along with all their logical
                    // ports.
                    if (ScreenIDScreenInfoMapping.ContainsKey(screenID))
                    {
                        screen = ScreenIDScreenInfoMapping[screenID];
                    }
                    if (screen != null)
                    {
                        IEnumerable<XElement> logicalEles = from logicals in screenEle.Elements("LogicalPort") select logicals;
                        foreach (XElement logicalEle in logicalEles)
                        {
                            int id = (int)logicalEle.Attribute("id");
                            string name = (string)logicalEle.Attribute("name");
                            // Insert or overwrite by port id. A missing name attribute stores
                            // null.
                            if (screen.ScreenItemIDNameMapping.ContainsKey(id))
                            {
                                screen.ScreenItemIDNameMapping[id] = name;
                            }
                            else
                            {
                                screen.ScreenItemIDNameMapping.Add(id, name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清除回显数据
        /// </summary>
        public static void EchoClear()
        {
            // Only four echo URL slots exist, for screens 0 to 3, and all are reset to empty.
            ScreenZeroRtsp = string.Empty;
            ScreenOneRtsp = string.Empty;
            ScreenTwoRtsp = string.Empty;
            ScreenThreeRtsp = string.Empty;
        }
        /// <summary>
        /// 查询回显
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryEchoResponse(BIT bit)
        {
            // Rebuilds which echo port feeds which screen from an Echo element, and stores the
            // echo URLs for screens 0 to 3.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                XElement echoEle = root.Element("Echo");
                if (echoEle != null)
                {
                    // All changes to the echo-to-screen map happen under its locker, so readers
                    // never see the reset without the new assignments.
                    lock (AthenaIIInfo.EchoIDScreenIDMappingLocker)
                    {
                        // Every echo port listed in EchoSignalInfoList that already has a map
                        // entry is first set to -1. Ports that the reply does not mention
                        // therefore end up unassigned.
                        foreach (KeyValuePair<int, SignalInfo> signalDic in EchoSignalInfoList)
                        {
                            if (AthenaIIInfo.EchoIDScreenIDMapping.ContainsKey(signalDic.Key))
                            {
                                AthenaIIInfo.EchoIDScreenIDMapping[signalDic.Key] = -1;
                            }
                        }
                        IEnumerable<XElement> screenEles = from screens in echoEle.Elements("Screen") select screens;
                        foreach (XElement screenEle in screenEles)
                        {
                            // These defaults stand for a missing id, a missing port, mode 0 and
                            // disabled. A Screen without an id uses -1, which only matters if -1
                            // is a key in the maps.
                            int screenEleID = -1;
                            int echoPortID = -1;
                            int modelID = 0;
                            bool isEnabled = false;
                            XAttribute screenEleIDAttr = screenEle.Attribute("id");
                            if (screenEleIDAttr != null)
                            {
                                screenEleID = (int)screenEleIDAttr;
                            }
                            XElement echoPortIDEle = null;
                            // Both EchoPort and echoPort are accepted, and the capitalized form is
                            // checked first. Element content must parse as an integer.
                            echoPortIDEle = screenEle.Element("EchoPort");
                            if (echoPortIDEle != null)
                            {
                                echoPortID = (int)echoPortIDEle;
                            }
                            else
                            {
                                echoPortIDEle = screenEle.Element("echoPort");
                                if (echoPortIDEle != null)
                                {
                                    echoPortID = (int)echoPortIDEle;
                                }
                            }
                            XElement modelIDEle = screenEle.Element("Mode");
                            if (modelIDEle != null)
                            {
                                modelID = (int)modelIDEle;
                            }
                            XElement echoIsReadyEle = screenEle.Element("En");
                            if (echoIsReadyEle != null)
                            {
                                // En is parsed with XML boolean rules, so true/false and 1/0 are
                                // both accepted. A missing En counts as disabled.
                                isEnabled = (bool)echoIsReadyEle;
                            }
                            if (isEnabled)
                            {
                                // Only ports that already have map entries are updated, and new
                                // keys are never added here.
                                if (AthenaIIInfo.EchoIDScreenIDMapping.ContainsKey(echoPortID))
                                {
                                    AthenaIIInfo.EchoIDScreenIDMapping[echoPortID] = screenEleID;
                                }
                                if (ScreenIDScreenInfoMapping.ContainsKey(screenEleID))
                                {
                                    ScreenInfo screen = ScreenIDScreenInfoMapping[screenEleID];
                                    screen.EchoPortID = echoPortID;
                                    screen.EchoMode = modelID;
                                }
                            }
                            else
                            {
                                if (AthenaIIInfo.EchoIDScreenIDMapping.ContainsKey(echoPortID))
                                {
                                    AthenaIIInfo.EchoIDScreenIDMapping[echoPortID] = -1;
                                }
                                if (ScreenIDScreenInfoMapping.ContainsKey(screenEleID))
                                {
                                    ScreenInfo screen = ScreenIDScreenInfoMapping[screenEleID];
                                    screen.EchoPortID = -1;
                                    screen.EchoMode = modelID;
                                }
                            }

                            // Url and url are both accepted. When neither is present, the screen's
                            // stored URL keeps its earlier value.
                            XElement urlEle = screenEle.Element("Url");
                            if (urlEle == null)
                            {
                                urlEle = screenEle.Element("url");
                            }
                            if (urlEle != null)
                            {
                                // Only screen ids 0 to 3 have URL slots, and URLs for other
                                // screens are dropped.
                                switch (screenEleID)
                                {
                                    case 0:
                                        ScreenZeroRtsp = (string)urlEle;
                                        break;
                                    case 1:
                                        ScreenOneRtsp = (string)urlEle;
                                        break;
                                    case 2:
                                        ScreenTwoRtsp = (string)urlEle;
                                        break;
                                    case 3:
                                        ScreenThreeRtsp = (string)urlEle;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清除预览数据
        /// </summary>
        public static void PreviewClear()
        {
            // Clears both the received-image queue and the list of channels being previewed.
            ReceiveQueue.Clear();
            PreviewChannelIDList.Clear();
        }
        /// <summary>
        /// 预览
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_PreviewLoginResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement root = XElement.Parse(bit.Content);
            if (root != null)
            {
                // The preview token comes from the UserID element. If it is missing, the string
                // conversion yields null and PreviewTokenID is set to null.
                XElement UserIDEle = root.Element("UserID");
                PreviewTokenID = (string)UserIDEle;
            }
        }

        /// <summary>
        /// 预览图片
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryAthenaIIChannelPreviewImageInfoResponse(BIT bit)
        {
            // A reply shorter than 8 bytes is ignored before any header field is read.
            if (bit.BitContent == null || bit.BitContent.Length < 8)
                return;
            ChannelImageInfo imageInfo = new ChannelImageInfo();
            // One two-byte buffer is reused for both header fields.
            byte[] tempHandlerNumber = new byte[2];
            Array.Copy(bit.BitContent, 0, tempHandlerNumber, 0, 2);
            // Each field is big-endian and is reversed before BitConverter reads it, which assumes
            // a little-endian machine. For example, bytes 00 05 read as channel 5.
            Array.Reverse(tempHandlerNumber);
            imageInfo.ChannelID = BitConverter.ToUInt16(tempHandlerNumber, 0);
            Array.Copy(bit.BitContent, 2, tempHandlerNumber, 0, 2);
            Array.Reverse(tempHandlerNumber);
            imageInfo.ImageType = BitConverter.ToUInt16(tempHandlerNumber, 0);
            // bit.Length is treated as header plus image size. It must be at least 4 and no larger
            // than the buffer, otherwise nothing is queued.
            if (bit.Length < 4 || bit.Length > bit.BitContent.Length)
                return;
            // The 4 header bytes are subtracted. For example, a Length of 1004 copies 1000 image
            // bytes that start at offset 4, which always fits because Length is no larger than the
            // buffer.
            uint picSize = bit.Length - 4;
            imageInfo.ImageDatas = new byte[picSize];
            Array.Copy(bit.BitContent, 4, imageInfo.ImageDatas, 0, picSize);
            // The parsed image, with channel id, image type and bytes, is handed to
            // AddReceiveQueue.
            AddReceiveQueue(imageInfo);
        }
    }
}
