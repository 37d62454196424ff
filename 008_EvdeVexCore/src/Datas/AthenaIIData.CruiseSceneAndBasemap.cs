/*
 * Keeps the shared static caches of this data layer in step with device replies for scene cruises,
 * preset scenes, background images and the device topology tree. Most handlers take a BIT reply
 * whose Content is XML, parse it with LINQ to XML, and either fill in the request object passed
 * back as an object or add or update entries in the ID-keyed dictionaries; one handler reads the
 * binary BitContent instead. Empty or too-short replies throw an Exception carrying the localized
 * "DataLayer_ResponseDataError" resource text, so Application.Current must exist. The basemap list
 * is only touched under BasemapInfoListLocker, while the scene, cruise and screen dictionaries are
 * used here without a lock. ScreenClear resets this state, and the topology builders read
 * ScreenIDScreenInfoMapping, so screens must be loaded before InitDeviceTopoData for screen nodes
 * to appear.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Connection;
using EvdeVex.Core.Services;

namespace EvdeVex.Core.Datas
{
    public static partial class AthenaIIData
    {
        #region 场景巡航
        /// <summary>
        /// Completes a cruise save by copying the device-assigned id onto the caller's CruiseInfo
        /// and registering that same instance in CruiseIDCruiseInfoMapping.
        /// </summary>
        public static void DataLayer_SaveCruiseInfoResponse(BIT bit, object cruise)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            // A null or non-CruiseInfo argument is ignored without error, but the content check
            // above still runs first.
            if (cruise != null)
            {
                CruiseInfo cruiseinfo = cruise as CruiseInfo;
                if(cruiseinfo != null)
                {
                    XElement xxml = XElement.Parse(bit.Content);
                    XElement xcruise = xxml.Element("SceneCruise");
                    if (xcruise != null)
                    {
                        // The explicit int cast throws if the id attribute is missing, so a
                        // SceneCruise element without id aborts the handler.
                        cruiseinfo.ID = (int)xcruise.Attribute("id");

                        // If the id is already mapped, the existing entry is kept and the passed
                        // object is not stored, although its ID has still been overwritten.
                        if (!CruiseIDCruiseInfoMapping.ContainsKey(cruiseinfo.ID))
                        {
                            CruiseIDCruiseInfoMapping.Add(cruiseinfo.ID, cruiseinfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a confirmed edit by copying IsCycle, IsRunning, Name and the scene list onto the
        /// cached cruise with the same ID; the reply itself is not read.
        /// </summary>
        public static void DataLayer_EditCruiseInfoResponse(BIT bit, object cruise)
        {
            if (cruise != null)
            {
                CruiseInfo cruiseinfo = cruise as CruiseInfo;
                if(cruiseinfo != null)
                {
                    // A cruise that was never registered is not added here, so edits to unknown
                    // IDs are dropped.
                    if(CruiseIDCruiseInfoMapping.ContainsKey(cruiseinfo.ID))
                    {
                        CruiseInfo cruiseitem = CruiseIDCruiseInfoMapping[cruiseinfo.ID];
                        cruiseitem.IsCycle = cruiseinfo.IsCycle;
                        cruiseitem.IsRunning = cruiseinfo.IsRunning;
                        cruiseitem.Name = cruiseinfo.Name;
                        // The list reference is assigned, not copied, so the cached cruise and the
                        // caller's object share one CruiseSceneList afterwards.
                        cruiseitem.CruiseSceneList = cruiseinfo.CruiseSceneList;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes a cruise's name, loop flag and full scene list from a detail reply, but only
        /// when the reply's id equals the ID already on the passed CruiseInfo.
        /// </summary>
        public static void DataLayer_QueryCruiseDetailInfoResponse(BIT bit, object cruise)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            CruiseInfo cruiseinfo = cruise as CruiseInfo;
            if (cruiseinfo != null)
            {
                XElement xxml = XElement.Parse(bit.Content);
                // The element looked up here is named "SceneCurise"; if the reply has no element
                // by this exact name nothing is updated.
                XElement xcruise = xxml.Element("SceneCurise");
                if (xcruise != null)
                {
                    // All four attributes are cast before the ID check, so a missing id, circle or
                    // status throws even for a reply meant for another cruise; name may be absent
                    // and becomes null.
                    int id = (int)xcruise.Attribute("id");
                    string name = (string)xcruise.Attribute("name");
                    int circle = (int)xcruise.Attribute("circle");
                    int status = (int)xcruise.Attribute("status");
                    if(cruiseinfo.ID == id)
                    {
                        cruiseinfo.Name = name;
                        // Only the value 1 means looping; 0 or any other number gives false.
                        cruiseinfo.IsCycle = (circle == 1 ? true : false);
                        // The list is cleared and rebuilt from the reply, so scenes missing from
                        // the reply are dropped and their order follows the XML.
                        cruiseinfo.CruiseSceneList.Clear();
                        var xscenelist = from sceneitems in xcruise.Elements("Scene") select sceneitems;
                        foreach (XElement xscene in xscenelist)
                        {
                            CruiseSceneInfo scene = new CruiseSceneInfo();
                            scene.ID = (int)xscene.Attribute("id");
                            scene.Name = (string)xscene.Attribute("name");
                            scene.StayTime = (int)xscene.Attribute("staytime");
                            // A scene status of 1 maps to true; anything else, including 2, maps
                            // to false.
                            scene.Status = ((int)xscene.Attribute("status") == 1 ? true : false);
                            cruiseinfo.CruiseSceneList.Add(scene);
                        }
                    }
                }
            }
        }
        #endregion

        #region 预设场景
        /// <summary>
        /// Empties the scene cache for every screen at once; used by ScreenClear.
        /// </summary>
        public static void ScreenSceneClear()
        {
            SceneIDSceneInfoMapping.Clear();
        }

        /// <summary>
        /// Replaces the cached scenes of one screen with the groups and scenes listed in a
        /// SceneList reply, leaving other screens' scenes in place.
        /// </summary>
        public static void DataLayer_QuerySceneListInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xxml = XElement.Parse(bit.Content);
            XElement xlist = xxml.Element("SceneList");
            if (xlist != null)
            {
                int screenid = (int)xlist.Attribute("screenId");

                #region 清除记忆信息中对应屏的场景信息
                // IDs are collected first and removed in a second loop because removing from the
                // dictionary while enumerating its Values would throw InvalidOperationException.
                List<int> existslist = new List<int>();
                foreach (SceneInfo sceneinfo in SceneIDSceneInfoMapping.Values)
                {
                    if(sceneinfo.ScreenID == screenid)
                    {
                        existslist.Add(sceneinfo.ID);
                    }
                }
                foreach(int sceneid in existslist)
                {
                    if(SceneIDSceneInfoMapping.ContainsKey(sceneid))
                    {
                        SceneIDSceneInfoMapping.Remove(sceneid);
                    }
                }
                #endregion

                // Each Group contributes its name to every Scene nested in it; scenes outside a
                // Group element are not read.
                var xgroups = from groupitems in xlist.Elements("Group") select groupitems;
                foreach (XElement xgroup in xgroups)
                {
                    string groupName = (string)xgroup.Attribute("name");
                    var xscenes = from sceneitems in xgroup.Elements("Scene") select sceneitems;
                    foreach (XElement xscene in xscenes)
                    {
                        SceneInfo scene = new SceneInfo();
                        scene.ID = (int)xscene.Attribute("id");
                        scene.Name = (string)xscene.Attribute("name");
                        scene.GroupName = groupName;
                        scene.ScreenID = screenid;
                        // After the purge above, an existing key means the ID belongs to another
                        // screen or repeats in this reply; that entry is moved to this screen and
                        // renamed, but its GroupName is not changed.
                        if (SceneIDSceneInfoMapping.ContainsKey(scene.ID))
                        {
                            SceneInfo oldscene = SceneIDSceneInfoMapping[scene.ID];
                            oldscene.Name = scene.Name;
                            oldscene.ScreenID = screenid;
                        }
                        else
                        {
                            SceneIDSceneInfoMapping.Add(scene.ID, scene);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Completes a scene save: if the reply names the same screen as the caller's SceneInfo,
        /// the device id is copied onto it and the scene is cached.
        /// </summary>
        public static void DataLayer_SaveSceneInfoResponse(BIT bit, object scene)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            if (scene != null)
            {
                SceneInfo sceneinfo = scene as SceneInfo;
                if(sceneinfo != null)
                {
                    XElement xxml = XElement.Parse(bit.Content);
                    XElement xscene = xxml.Element("Scene");
                    if(xscene != null)
                    {
                        int screenid = (int)xscene.Attribute("screenId");
                        // A reply for a different screenId leaves both the object and the cache
                        // untouched.
                        if (screenid == sceneinfo.ScreenID)
                        {
                            sceneinfo.ID = (int)xscene.Attribute("id");
                            // New IDs store the caller's instance itself; for a known ID only
                            // IsInput and ImageData are copied to the cached entry, so its name
                            // and group stay as they were.
                            if (!SceneIDSceneInfoMapping.ContainsKey(sceneinfo.ID))
                            {
                                SceneIDSceneInfoMapping.Add(sceneinfo.ID, sceneinfo);
                            }
                            else
                            {
                                SceneIDSceneInfoMapping[sceneinfo.ID].IsInput = sceneinfo.IsInput;
                                SceneIDSceneInfoMapping[sceneinfo.ID].ImageData = sceneinfo.ImageData;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a rename or delete to a scene after the device has accepted it; other
        /// EditDeviceType values do nothing.
        /// </summary>
        public static void DataLayer_EditSceneInfoResponse(EditDeviceType type, object scene, string name)
        {
            SceneInfo sceneinfo = scene as SceneInfo;
            if (sceneinfo != null)
            {
                switch (type)
                {
                    case EditDeviceType.Rename:
                        {
                            // Rename changes only the passed object; the cache is affected only if
                            // that object is the same instance stored in SceneIDSceneInfoMapping.
                            sceneinfo.Name = name;
                        }
                        break;
                    case EditDeviceType.Delete:
                        {
                            // Delete goes by the object's ID, so a stale instance with the same ID
                            // still removes the cached entry.
                            if (SceneIDSceneInfoMapping.ContainsKey(sceneinfo.ID))
                            {
                                SceneIDSceneInfoMapping.Remove(sceneinfo.ID);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fills in a scene's detail fields from a Scene reply whose id matches the passed
        /// SceneInfo; the cache itself is not touched.
        /// </summary>
        public static void DataLayer_QuerySceneDetailInfoResponse(BIT bit, object scene)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            if (scene != null)
            {
                SceneInfo sceneinfo = scene as SceneInfo;
                if (sceneinfo != null)
                {
                    XElement xxml = XElement.Parse(bit.Content);
                    XElement xscene = xxml.Element("Scene");
                    if (xscene != null)
                    {
                        int id = (int)xscene.Attribute("id");
                        if (sceneinfo.ID == id)
                        {
                            // A missing name or group attribute sets the property to null rather
                            // than keeping the old value.
                            sceneinfo.Name = (string)xscene.Attribute("name");
                            sceneinfo.GroupName = (string)xscene.Attribute("group");

                            // Each flag element is optional and keeps its previous value when
                            // absent; the bool conversion accepts "true"/"false" or "1"/"0" and
                            // throws on other text.
                            XElement xcol = xscene.Element("Scol");
                            if (xcol != null)
                            {
                                sceneinfo.IsColor = (bool)xcol;
                            }

                            XElement xosd = xscene.Element("osd");
                            if (xosd != null)
                            {
                                sceneinfo.IsOSD = (bool)xosd;
                            }

                            XElement xinput = xscene.Element("input");
                            if (xinput != null)
                            {
                                sceneinfo.IsInput = (bool)xinput;
                            }

                            XElement xImg = xscene.Element("Img");
                            if (xImg != null)
                            {
                                // The Img element text is Base64 and is turned into raw image
                                // bytes by DecryptedHelper.
                                sceneinfo.ImageData = DecryptedHelper.FromBase64ToBytes((string)xImg);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 背景图片
        /// <summary>
        /// Resets all background-image state: the image list under its lock, then the free-space
        /// figure and the per-screen assignments outside the lock.
        /// </summary>
        public static void ScreenBasemapClear()
        {
            lock (BasemapInfoListLocker)
            {
                BasemapInfoList.Clear();
            }
            BasemapFreeSpace = 0;
            ScreenIDScreenBasemapInfoMapping.Clear();
        }

        /// <summary>
        /// Rebuilds the background image catalogue from a BKImage reply, holding
        /// BasemapInfoListLocker for the whole clear-and-fill so no other holder of the lock sees a
        /// half-built list.
        /// </summary>
        public static void DataLayer_QueryBasemapListInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            lock (BasemapInfoListLocker)
            {
                // The list is cleared before parsing, so a reply without a BKImage element leaves
                // it empty, and a parse exception also leaves it empty.
                BasemapInfoList.Clear();

                XElement xxml = XElement.Parse(bit.Content);
                XElement xlist = xxml.Element("BKImage");
                if (xlist != null)
                {
                    XElement xfree = xlist.Element("FreeSpace");
                    if(xfree != null)
                    {
                        // FreeSpace is only assigned when present; otherwise the value from an
                        // earlier reply stays.
                        BasemapFreeSpace = (int)xfree;
                    }

                    var xbkitems = from bkitems in xlist.Elements("Item") select bkitems;
                    foreach (XElement xitem in xbkitems)
                    {
                        BasemapInfo bkinfo = new BasemapInfo();

                        bkinfo.ID = (int)xitem.Attribute("id");

                        XElement nameelem = xitem.Element("Name");
                        if(nameelem != null)
                        {
                            // Name and Size are both optional; without them the new BasemapInfo
                            // keeps its default name, width and height, while a missing id
                            // attribute throws.
                            bkinfo.Name = nameelem.Value;
                        }

                        XElement xsize = xitem.Element("Size");
                        if(xsize != null)
                        {
                            bkinfo.Width = (int)xsize.Attribute("w");
                            bkinfo.Height = (int)xsize.Attribute("h");
                        }

                        // With duplicate item ids the first item wins and later ones are skipped.
                        if (!BasemapInfoList.ContainsKey(bkinfo.ID))
                        {
                            BasemapInfoList.Add(bkinfo.ID, bkinfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates or creates the background settings of one screen from a Screen reply, keyed by
        /// its id attribute.
        /// </summary>
        public static void DataLayer_QueryScreenBasemapInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xxml = XElement.Parse(bit.Content);
            XElement xscreen = xxml.Element("Screen");
            if (xscreen != null)
            {
                int screen_id = (int)xscreen.Attribute("id");

                ScreenBasemapInfo screenbkinfo = null;
                // An existing ScreenBasemapInfo is reused, so sections missing from this reply
                // keep the values from earlier replies.
                if (ScreenIDScreenBasemapInfoMapping.ContainsKey(screen_id))
                {
                    screenbkinfo = ScreenIDScreenBasemapInfoMapping[screen_id];
                }
                else
                {
                    screenbkinfo = new ScreenBasemapInfo();
                    ScreenIDScreenBasemapInfoMapping.Add(screen_id, screenbkinfo);
                }

                XElement xenable = xscreen.Element("Enable");
                if(xenable != null)
                {
                    screenbkinfo.IsEnabled = (bool)xenable;
                }

                XElement xpos = xscreen.Element("Position");
                if (xpos != null)
                {
                    // x and y are stored as start column and row, w and h as the span in the same
                    // units.
                    screenbkinfo.StartColumn = (int)xpos.Attribute("x");
                    screenbkinfo.StartRow = (int)xpos.Attribute("y");
                    screenbkinfo.Width = (int)xpos.Attribute("w");
                    screenbkinfo.Height = (int)xpos.Attribute("h");
                }

                XElement xbk = xscreen.Element("BKImage");
                if(xbk != null)
                {
                    screenbkinfo.ID = (int)xbk.Attribute("id");
                    screenbkinfo.Name = (string)xbk.Attribute("name");                    
                }
            }
        }

        /// <summary>
        /// Attaches raw image bytes to a cached background image from a binary reply: a 14-byte
        /// header of a 2-byte id and three 4-byte integers, all big-endian, followed by the image
        /// data.
        /// </summary>
        public static void DataLayer_QueryBasemapSourceInfoResponse(BIT bit)
        {
            if (bit.BitContent == null || bit.BitContent.Length < 14)
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            byte[] buf = new byte[2];
            Array.Copy(bit.BitContent, 0, buf, 0, 2);
            // Reversing before BitConverter turns the big-endian field into host order on a
            // little-endian machine; for example header bytes 00 05 become 05 00 and read as id 5.
            Array.Reverse(buf);
            int id = BitConverter.ToInt16(buf, 0);

            buf = new byte[4];
            Array.Copy(bit.BitContent, 2, buf, 0, 4);
            Array.Reverse(buf);
            int width = BitConverter.ToInt32(buf, 0);

            buf = new byte[4];
            Array.Copy(bit.BitContent, 6, buf, 0, 4);
            Array.Reverse(buf);
            int height = BitConverter.ToInt32(buf, 0);

            buf = new byte[4];
            Array.Copy(bit.BitContent, 10, buf, 0, 4);
            Array.Reverse(buf);
            // The last header field gives the image length in bytes.
            int bufsize = BitConverter.ToInt32(buf, 0);

            // The length must fit in what follows the header; a 114-byte payload allows at most
            // 100, and a negative length is refused too.
            if (bufsize < 0 || bufsize > bit.BitContent.Length - 14)
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            // Only bufsize bytes are copied, so any bytes after the declared length are ignored.
            buf = new byte[bufsize];
            Array.Copy(bit.BitContent, 14, buf, 0, bufsize);

            lock (BasemapInfoListLocker)
            {
                // Image bytes for an id that is not in the catalogue are discarded rather than
                // creating a new entry.
                if (BasemapInfoList.ContainsKey(id))
                {
                    BasemapInfo basemap = BasemapInfoList[id];
                    basemap.ImageSource = buf;
                }
            }
        }

        /// <summary>
        /// Records a saved or renamed background image, updating its name and size if the id is
        /// known or adding a new entry otherwise.
        /// </summary>
        public static void DataLayer_SaveBasemapSourceNameInfoResponse(int basemapID, string basemapName, int width, int height)
        {
            lock (BasemapInfoListLocker)
            {
                if (BasemapInfoList.ContainsKey(basemapID))
                {
                    BasemapInfo basemap = BasemapInfoList[basemapID];
                    basemap.Name = basemapName;
                    basemap.Height = height;
                    basemap.Width = width;
                }
                else
                {
                    BasemapInfo basemap = new BasemapInfo();
                    basemap.ID = basemapID;
                    basemap.Name = basemapName;
                    basemap.Height = height;
                    basemap.Width = width;

                    BasemapInfoList.Add(basemap.ID, basemap);
                }
            }
        }

        /// <summary>
        /// Drops a deleted background image from the catalogue; an unknown id is a no-op.
        /// </summary>
        public static void DataLayer_SetBasemapSourceDeleteInfoResponse(int basemapID)
        {
            lock (BasemapInfoListLocker)
            {
                if (BasemapInfoList.ContainsKey(basemapID))
                {
                    BasemapInfoList.Remove(basemapID);
                }
            }
        }

        /// <summary>
        /// Points an already known screen at a new background image id; a screen not yet in
        /// ScreenIDScreenBasemapInfoMapping is not added.
        /// </summary>
        public static void DataLayer_SetupScreenBasemapInfoResponse(int screenID, int basemapID)
        {
            ScreenBasemapInfo screenbkinfo = null;
            if (ScreenIDScreenBasemapInfoMapping.ContainsKey(screenID))
            {
                screenbkinfo = ScreenIDScreenBasemapInfoMapping[screenID];
                screenbkinfo.ID = basemapID;
            }
        }
        #endregion

        #region 拓扑
        /// <summary>
        /// 拓扑清除
        /// </summary>
        public static void ScreenClear()
        {
            // Clears the whole device model in one pass before a reload; AthenaIIInfo is replaced
            // with a fresh instance rather than cleared.
            TopologyList.Clear();

            // In the Auxiliary application type the screen definitions are kept, so topology can
            // be rebuilt from them after the clear.
            if (AthenaIIService.CurrentApplicationType != ApplicationType.Auxiliary)
            {
                ScreenIDScreenInfoMapping.Clear();
            }
            ScreenIDWindowItemsList.Clear();
            CascadeModeSlotIDWindowItemsList.Clear();
            SwitchModeSlotIDWindowItemsList.Clear();
            AthenaIIInfo = new AthenaII_Info();
            // The signal list is cleared under its own lock; the other lists here are cleared
            // without one.
            lock (SignalInfoListLocker)
            {
                SignalInfoList.Clear();
            }
            OutSignalInfoList.Clear();
            EchoSignalInfoList.Clear();
            Preview320SignalInfoList.Clear();
            ScreenIDOSDInfoList.Clear();
            ScreenIDCruiseInfoMapping.Clear();

            // The scene, cruise and background helpers run last, after the screen-level maps are
            // emptied.
            ScreenSceneClear();
            ScreenCruiseClear();
            ScreenBasemapClear();
        }

        /// <summary>
        /// 初始化设备树菜单
        /// </summary>
        public static void InitDeviceTopoData()
        {
            // 能控制所有的Athena II设备
            TopologyList.Clear();
            // The root node stands for the whole device and lists every enabled screen's URI as a
            // child, so it can address all of them together.
            DeviceTopologyInfo info = new DeviceTopologyInfo();
            info.Name = "Device";
            info.Uri = "10000011";
            info.IsCanControled = true;
            info.Type = DeviceType.Athena;
            // Disabled screens get neither a child entry under the root nor a node of their own.
            foreach(ScreenInfo screeninfo in ScreenIDScreenInfoMapping.Values)
            {
                if(screeninfo.IsEnabled)
                {
                    DeviceTopologyChildren child = new DeviceTopologyChildren();
                    child.Uri = screeninfo.URI;
                    info.Children.Add(child);
                }
            }
            TopologyList.Add(info);

            // 能控制单个屏输出
            foreach (ScreenInfo screeninfo in ScreenIDScreenInfoMapping.Values)
            {
                if(screeninfo.IsEnabled)
                {
                    DeviceTopologyInfo info2 = new DeviceTopologyInfo();
                    info2.ScreenID = screeninfo.ID;
                    info2.ScreenName = screeninfo.Name;
                    info2.Name = screeninfo.Name;
                    info2.Uri = screeninfo.URI;
                    info2.ParentUri = screeninfo.AthenaID;
                    info2.Type = DeviceType.Screen;
                    info2.IsCanControled = true;
                    info2.IsEnabled = screeninfo.IsEnabled;
                    // A negative horizontal or vertical gap on either axis turns OSD off for that
                    // screen node; zero or positive gaps on both turn it on.
                    if (screeninfo.HorizontalGap < 0 || screeninfo.VerticalGap < 0)
                    {
                        info2.ScreenOSDIsEnabled = false;
                    }
                    else
                    {
                        info2.ScreenOSDIsEnabled = true;
                    }
                    TopologyList.Add(info2);

                }
            }
        }

        /// <summary>
        /// 运行时更新设备树菜单状态仅更新显示状态/名称
        /// </summary>
        public static void UpdateDeviceTopoData()
        {
            // Reuses the first Athena node already in TopologyList so its name, URI and flags
            // survive; if InitDeviceTopoData has not built one, nothing changes.
            DeviceTopologyInfo deviceInfo = null;
            foreach (DeviceTopologyInfo item in TopologyList)
            {
                if(item.Type == DeviceType.Athena)
                {
                    deviceInfo = item;
                    break;
                }
            }
            if(deviceInfo == null)
            {
                return;
            }
            // The list and the root's children are rebuilt from the current screen map, so screens
            // enabled or disabled since the last build are reflected.
            TopologyList.Clear();
            deviceInfo.Children.Clear();

            // 能控制所有的Athena II设备
            foreach (ScreenInfo screeninfo in ScreenIDScreenInfoMapping.Values)
            {
                if (screeninfo.IsEnabled)
                {
                    DeviceTopologyChildren child = new DeviceTopologyChildren();
                    child.Uri = screeninfo.URI;
                    deviceInfo.Children.Add(child);
                }
            }
            TopologyList.Add(deviceInfo);

            // 能控制单个屏输出
            foreach (ScreenInfo screeninfo in ScreenIDScreenInfoMapping.Values)
            {
                if (screeninfo.IsEnabled)
                {
                    DeviceTopologyInfo info = new DeviceTopologyInfo();
                    info.ScreenID = screeninfo.ID;
                     // An unnamed screen gets a one-based label from its ID, so screen ID 0 is
                     // shown as "Screen1"; unlike InitDeviceTopoData, info.Name is not set here.
                     if (string.IsNullOrEmpty(screeninfo.Name))
                    {
                        info.ScreenName =  string.Format("Screen{0}", screeninfo.ID + 1);
                    }
                     else
                     {
                         info.ScreenName = screeninfo.Name;
                     }
                    info.Uri = screeninfo.URI;
                    info.ParentUri = screeninfo.AthenaID;
                    info.Type = DeviceType.Screen;
                    info.IsCanControled = true;
                    info.IsEnabled = screeninfo.IsEnabled;
                    if(screeninfo.HorizontalGap < 0 || screeninfo.VerticalGap < 0)
                    {
                        info.ScreenOSDIsEnabled = false;
                    }
                    else
                    {
                        info.ScreenOSDIsEnabled = true;
                    }
                    TopologyList.Add(info);

                }
            }
        }
        #endregion
    }
}
