/*
 * Parses XML replies from the device, carried in BIT.Content, for screen, channel-mapping,
 * subtitle (OSD), window, network and pre-operation queries. Results go into shared static state:
 * ScreenIDScreenInfoMapping, ScreenIDOSDInfoList, AthenaIIInfo.PhysicalIDScreenIDMapping, each
 * ScreenInfo's LogicalIDPhysicalIDMapping, and pre-operate flags on AthenaIIService. Every handler
 * first throws a resource-localized exception on empty content, then reads only the elements it
 * expects and skips optional sections that are absent. The channel-mapping handlers work in two
 * phases under the table locks: first every existing value is reset to -1, then values are
 * reassigned from the smap entries, so channels missing from the reply end up as -1. The screen
 * handlers act only on screens already registered in ScreenIDScreenInfoMapping, while the OSD
 * handlers create an OSDInfo the first time a screen is seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdeVex.Connection;
using System.Xml.Linq;
using EvdeVex.Common;
using System.Security.Cryptography;
using System.Windows;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.Models;
using EvdeVex.Core.Services;

namespace EvdeVex.Core.Datas
{
    public static partial class AthenaIIData
    {
        //天枢二-查询屏的信号源逻辑通道命名
        public static void DataLayer_QueryScreenLogicalNamesResponse(BIT bit)
        {
            // A null or empty reply throws. The message text is looked up through
            // Application.Current, so this needs a running WPF application that defines the
            // DataLayer_ResponseDataError resource.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            // XElement.Parse throws XmlException on malformed content. It is not caught here, so
            // the error reaches the caller.
            XElement xl = XElement.Parse(bit.Content);
            var xlScreens = xl.Element("Screens");
            if (xlScreens != null)
            {
                // Each Screen element is handled on its own. Screens that are not in
                // ScreenIDScreenInfoMapping are skipped, so their names are never stored.
                var logics = from screens in xlScreens.Elements("Screen")
                             select screens;
                foreach (var ns in logics)
                {
                    ScreenInfo screenInfo = null;
                    // Casting an XAttribute to int throws if the attribute is missing or is not an
                    // integer. A Screen without an id aborts the whole reply, including screens
                    // that come after it.
                    int sID = (int)ns.Attribute("id");
                    if (ScreenIDScreenInfoMapping.ContainsKey(sID))
                        screenInfo = ScreenIDScreenInfoMapping[sID];
                    if (screenInfo != null)
                    {
                        var logicPorts = from logicals in ns.Elements("LogicalPort")
                                         select logicals;
                        foreach (var lc in logicPorts)
                        {

                            int id = (int)lc.Attribute("id");
                            // The string cast of a missing attribute gives null, so a LogicalPort
                            // without a name stores null as its name.
                            string name = (string)lc.Attribute("name");
                            // Works as an upsert: a known port id is overwritten and a new one is
                            // added. Ports left out of the reply keep their old names. If an id
                            // repeats within one screen, the last entry wins.
                            if (screenInfo.ScreenItemIDNameMapping.ContainsKey(id))
                            {
                                screenInfo.ScreenItemIDNameMapping[id] = name;
                            }
                            else
                            {
                                screenInfo.ScreenItemIDNameMapping.Add(id, name);
                            }

                        }
                    }
                }
            }

        }

        //打开屏的窗口
        public static ScreenWinInfo DataLayer_OpenScreenWindowResponse(BIT bit, ScreenWinInfo winInfo)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement xl = XElement.Parse(bit.Content);
            var xlWin = xl.Element("Win");
            if (xlWin != null)
            {
                // The window's id is copied only when the caller's winInfo is for the same screen
                // as the reply. For example, winInfo.ScreenID = 2 and a reply with screenId = 2
                // and id = 7 gives winInfo.ID = 7. Any other screenId leaves winInfo unchanged.
                int windowScreenID = (int)xlWin.Attribute("screenId");
                if (winInfo != null && winInfo.ScreenID == windowScreenID)
                {
                    winInfo.ID = (int)xlWin.Attribute("id");
                }
            }
            // Returns the same object that was passed in, changed in place, or null if null was
            // passed.
            return winInfo;
        }

        //关闭屏的窗口
        public static void DataLayer_CloseScreenWindowResponse(BIT bit)
        {

        }

        //设备虚拟通道-物理通道-虚拟屏号
        //设备虚拟通道与物理通道映射
        //物理通道与虚拟屏号之间没有映射关系
        //修改为虚拟屏号-虚拟通道与物理通道映射关系
        public static ScreenInfo DataLayer_QueryScreenLogicalPhysicalResponse_Old(BIT bit, ScreenInfo info)
        {
            // The reply is checked before any table is reset, so empty content leaves the existing
            // mappings as they were.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            //第1步，将设备虚拟通道与物理通道映射表设置成-1
            lock (info.LogicalIDPhysicalIDMappingLocker)
            {
                // The keys are copied into a list before values are written, so the writing loop
                // does not enumerate the collection it changes.
                List<int> lids = new List<int>();
                foreach (int lid in info.LogicalIDPhysicalIDMapping.Keys)
                {
                    lids.Add(lid);
                }
                foreach (int lid in lids)
                {
                    info.LogicalIDPhysicalIDMapping[lid] = -1;
                }
            }
            //重新获取设备虚拟通道与物理通道映射表
            XElement xl = XElement.Parse(bit.Content);
            var xlScreens = xl.Element("Screens");
            if (xlScreens != null)
            {
                var screens = from screen in xlScreens.Elements("Screen")
                              select screen;
                foreach (var ns in screens)
                {
                    // For each screen in the reply, every physical channel that currently points
                    // to that screen is set back to -1. Physical channels of other screens in the
                    // reply are cleared this way but only get reassigned when the screen is info's
                    // own.
                    int sID = (int)ns.Attribute("id");
                    //1.重置物理通道与虚拟屏
                    lock (AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                    {
                        List<int> pids = new List<int>();
                        foreach (KeyValuePair<int, int> item in AthenaIIInfo.PhysicalIDScreenIDMapping)
                        {
                            if (sID == item.Value)
                            {
                                pids.Add(item.Key);
                            }
                        }
                        foreach (int pid in pids)
                        {
                            AthenaIIInfo.PhysicalIDScreenIDMapping[pid] = -1;
                        }
                    }
                    //2.重置虚拟通道与物理通道映射
                    if (sID == info.ID)
                    {
                        //更新物理-虚拟屏映射
                        var portMaps = from maps in ns.Elements("smap")
                                       select maps;
                        //找到虚拟通道与物理通道映射，然后找到对应的物理通道，设置其映射到这个虚拟屏
                        foreach (var map in portMaps)
                        {
                            // Example: for info's screen, an smap with logicChn = 3 and phyChn =
                            // 12 sets LogicalIDPhysicalIDMapping[3] = 12 and
                            // PhysicalIDScreenIDMapping[12] = sID. Each write happens only if that
                            // key already exists. A missing attribute throws.
                            int lPort = (int)map.Attribute("logicChn");
                            int pPort = (int)map.Attribute("phyChn");
                            // The two locks are taken one after the other and never nested in this
                            // method, so each table is updated under its own lock.
                            lock (info.LogicalIDPhysicalIDMappingLocker)
                            {
                                if (info.LogicalIDPhysicalIDMapping.ContainsKey(lPort))
                                {
                                    info.LogicalIDPhysicalIDMapping[lPort] = pPort;
                                }
                            }
                            lock (AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                            {
                                if (AthenaIIInfo.PhysicalIDScreenIDMapping.ContainsKey(pPort))
                                {
                                    AthenaIIInfo.PhysicalIDScreenIDMapping[pPort] = sID;
                                }
                            }
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Rebuilds both the device-wide physical-to-screen table, from every screen in the reply,
        /// and info's own logical-to-physical table. Returns the same info instance it was given.
        /// </summary>
        public static ScreenInfo DataLayer_QueryScreenLogicalPhysicalResponse(BIT bit, ScreenInfo info)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            //第1步，将物理通道与虚拟屏号映射表设置成-1
            lock (AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
            {
                // The whole physical-to-screen table is cleared for all screens, not only for
                // info's screen. After this call it holds exactly the assignments listed in this
                // reply.
                List<int> pids = new List<int>();
                foreach (int pid in AthenaIIInfo.PhysicalIDScreenIDMapping.Keys)
                {
                    pids.Add(pid);
                }
                foreach (int pid in pids)
                {
                    AthenaIIInfo.PhysicalIDScreenIDMapping[pid] = -1;
                }
            }
            //第2步，将设备虚拟通道与物理通道映射表设置成-1
            lock(info.LogicalIDPhysicalIDMappingLocker)
            {
                // Next, info's logical channels are all set to -1, so any logical channel with no
                // smap under info's screen stays unmapped.
                List<int> lids = new List<int>();
                foreach(int lid in info.LogicalIDPhysicalIDMapping.Keys)
                {
                    lids.Add(lid);
                }
                foreach(int lid in lids)
                {
                    info.LogicalIDPhysicalIDMapping[lid] = -1;
                }
            }
            //重新获取设备虚拟通道与物理通道映射表
            XElement xl = XElement.Parse(bit.Content);
            var xlScreens = xl.Element("Screens");
            if (xlScreens != null)
            {
                var screens = from screen in xlScreens.Elements("Screen")
                              select screen;
                foreach (var ns in screens)
                {
                    int sID = (int)ns.Attribute("id");
                    //1.重置物理通道与虚拟屏
                    var portMaps = from maps in ns.Elements("smap")
                                       select maps;
                    //找到虚拟通道与物理通道映射，然后找到对应的物理通道，设置其映射到这个虚拟屏
                    foreach (var map in portMaps)
                    {
                        int lPort = (int)map.Attribute("logicChn");
                        int pPort = (int)map.Attribute("phyChn");
                        // Only physical channels that are already keys in the table are assigned.
                        // A phyChn the table does not know is ignored for this table, but it can
                        // still be stored as a logical channel's target below.
                        if (AthenaIIInfo.PhysicalIDScreenIDMapping.ContainsKey(pPort))
                        {
                            lock (AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                            {
                                // Every screen's smap entries update the global table. If one
                                // physical channel is listed under two screens, the screen that
                                // comes later in the reply wins.
                                AthenaIIInfo.PhysicalIDScreenIDMapping[pPort] = sID;
                            }
                        }
                        //2.重置虚拟通道与物理通道映射
                        if (sID == info.ID)
                        {
                            // The logical table is per screen, so it only takes entries from the
                            // Screen whose id matches info.ID. For example, with info.ID = 1,
                            // logicChn = 0 and phyChn = 5 under Screen id = 1, entry 0 is set to
                            // 5, while the same pair under Screen id = 2 only changes
                            // PhysicalIDScreenIDMapping[5].
                            lock (info.LogicalIDPhysicalIDMappingLocker)
                            {
                                if (info.LogicalIDPhysicalIDMapping.ContainsKey(lPort))
                                {
                                    info.LogicalIDPhysicalIDMapping[lPort] = pPort;
                                }
                            }
                        }
                    }
                }
            }
            return info;
        }

        //设备虚拟通道-物理通道-虚拟屏号
        //查询设备虚拟通道与物理通道映射
        //物理通道与虚拟屏号之间没有映射关系
        //修改为虚拟屏号-虚拟通道与物理通道映射关系
        public static void DataLayer_QueryDeviceLogicalPhysicalResponse(BIT bit)
        {
            // Rebuilds only the device-wide physical-to-screen table from all screens in the
            // reply. No ScreenInfo's logical table is touched.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            //第1步，将物理通道与虚拟屏号映射表设置成-1
            lock (AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
            {
                List<int> pids = new List<int>();
                foreach (int pid in AthenaIIInfo.PhysicalIDScreenIDMapping.Keys)
                {
                    pids.Add(pid);
                }
                foreach (int pid in pids)
                {
                    // Every physical channel starts at -1, so channels that no smap lists are left
                    // with no screen.
                    AthenaIIInfo.PhysicalIDScreenIDMapping[pid] = -1;
                }
            }
            //重新获取设备虚拟通道与物理通道映射表
            XElement xl = XElement.Parse(bit.Content);
            var xlScreens = xl.Element("Screens");
            if (xlScreens != null)
            {
                var screens = from screen in xlScreens.Elements("Screen")
                              select screen;
                foreach (var ns in screens)
                {
                    int sID = (int)ns.Attribute("id");
                    //1.重置物理通道与虚拟屏
                    var portMaps = from maps in ns.Elements("smap")
                                   select maps;
                    //找到虚拟通道与物理通道映射，然后找到对应的物理通道，设置其映射到这个虚拟屏
                    foreach (var map in portMaps)
                    {
                        // logicChn is still read, and a missing attribute throws, even though only
                        // phyChn and the screen id are stored.
                        int lPort = (int)map.Attribute("logicChn");
                        int pPort = (int)map.Attribute("phyChn");
                        if (AthenaIIInfo.PhysicalIDScreenIDMapping.ContainsKey(pPort))
                        {
                            lock (AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                            {
                                // The last screen in the reply that lists a given physical channel
                                // decides its value.
                                AthenaIIInfo.PhysicalIDScreenIDMapping[pPort] = sID;
                            }
                        }
                    }
                }
            }
        }

        //查询屏的显示参数信息
        public static ScreenInfo DataLayer_QueryScreenDisplayInfoResponse(BIT bit, int screenID)
        {
            ScreenInfo info = null;
            // Empty content throws before the registration check, so an unknown screen with an
            // empty reply still raises an exception.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            if (ScreenIDScreenInfoMapping.ContainsKey(screenID))
            {
                info = ScreenIDScreenInfoMapping[screenID];
            }
            else
            {
                // An unregistered screen returns null without parsing, so callers must handle
                // null.
                return null;
            }

            XElement xl = XElement.Parse(bit.Content);
            var xlWin = xl.Element("Screens");
            if (xlWin != null)
            {
                // Only the first Screen element is read. Its id is read, but the values are stored
                // on the info for screenID, whatever id the reply carries.
                var xlScreen = xlWin.Element("Screen");
                if (xlScreen != null)
                {
                    int id = (int)xlScreen.Attribute("id");
                    // Each XElement-to-int cast throws if the element is missing or not numeric,
                    // so a reply that lacks any field stops partway and leaves the earlier fields
                    // already updated.
                    info.TPix = (int)xlScreen.Element("dis_tpix");
                    info.TLine = (int)xlScreen.Element("dis_tline");
                    info.HWidth = (int)xlScreen.Element("dis_hwidth");
                    info.VWidth = (int)xlScreen.Element("dis_vwidth");
                    info.ACT_HPos = (int)xlScreen.Element("dis_act_hpos");
                    info.ACT_VPos = (int)xlScreen.Element("dis_act_vpos");
                    // The active size elements, dis_act_hsize and dis_act_vsize, become the
                    // screen's horizontal and vertical pixel counts.
                    info.HorizontalPixel = (int)xlScreen.Element("dis_act_hsize");
                    info.VerticalPixel = (int)xlScreen.Element("dis_act_vsize");
                    info.Freq = (int)xlScreen.Element("dis_freq");
                    // The XElement-to-bool cast accepts true/false or 1/0 and throws on any other
                    // text.
                    info.HPol = (bool)xlScreen.Element("dis_hpol");
                    info.VPol = (bool)xlScreen.Element("dis_vpol");
                    info.IsCan = (bool)xlScreen.Element("dis_iscan");
                    info.IsHPixMode = (bool)xlScreen.Element("dis_hpix_mode");
                    info.F0_BSize = (int)xlScreen.Element("dis_f0_bsize");
                    info.F1_TSize = (int)xlScreen.Element("dis_f1_tsize");
                }
            }
            // Returns the same instance stored in ScreenIDScreenInfoMapping, so the caller and the
            // shared table see the same changes.
            return info;
        }


        //查询字幕信息
        public static void DataLayer_QueryOSDParamInfoResponse(BIT bit, int screenID)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            OSDInfo info = null;
            // Get-or-create: an unknown screenID gets a new OSDInfo that is registered at once,
            // even if the reply then lacks an OSD element.
            if (ScreenIDOSDInfoList.ContainsKey(screenID))
            {
                info = ScreenIDOSDInfoList[screenID];
            }
            else
            {
                info = new OSDInfo();
                ScreenIDOSDInfoList.Add(screenID, info);
            }
            XElement xl = XElement.Parse(bit.Content);
            var xlOsd = xl.Element("OSD");
            if (xlOsd != null)
            {
                // ScreenID is taken from the reply's screenId attribute, so it can differ from the
                // dictionary key under which this info is stored.
                info.ScreenID = (int)xlOsd.Attribute("screenId");

                // Only the exact value 1 enables. Values such as 0, 2 or -1 all give false.
                int enabled = (int)xlOsd.Element("Enable");
                if (enabled == 1)
                {
                    info.Enabled = true;
                }
                else
                {
                    info.Enabled = false;
                }

                // The MoveEnable element sets TextEnabled.
                int isMoveEnabled = (int)xlOsd.Element("MoveEnable");
                if (isMoveEnabled == 1)
                {
                    info.TextEnabled = true;
                }
                else
                {
                    info.TextEnabled = false;
                }

                int mouseEnable = (int)xlOsd.Element("MouseEnable");
                if (mouseEnable == 1)
                {
                    info.MouseEnabled = true;
                }
                else
                {
                    info.MouseEnabled = false;
                }
                // Resolution is optional. If it is absent, Width and Height keep their previous
                // values.
                var xlResolution = xlOsd.Element("Resolution");
                if (xlResolution != null)
                {
                    info.Width = (int)xlResolution.Attribute("w");
                    info.Height = (int)xlResolution.Attribute("h");
                }
                var xlColor = xlOsd.Element("Color");
                if (xlColor != null)
                {
                    // Each color is kept both as the raw integer and as the string
                    // ColorHelper.ConvertFromInt builds from it, so both forms stay in step. Once
                    // Color is present, all three child elements are required.
                    int textColor = (int)xlColor.Element("FontColor");
                    info.TextColor.ColorInt = textColor;
                    info.TextColor.ColorString = ColorHelper.ConvertFromInt(textColor);
                    int bkColor = (int)xlColor.Element("BkColor");
                    info.BackColor.ColorInt = bkColor;
                    info.BackColor.ColorString = ColorHelper.ConvertFromInt(bkColor);
                    //添加鼠标颜色
                    int mouseColor = (int)xlColor.Element("MouseColor");
                    info.MouseColor.ColorInt = mouseColor;
                    info.MouseColor.ColorString = ColorHelper.ConvertFromInt(mouseColor);
                }
                var xlMove = xlOsd.Element("Move");
                if (xlMove != null)
                {
                    // ItemSelect is read before the list is rebuilt. It is an id that is expected
                    // to match one of the Item entries below, but that is not checked.
                    info.SelectedTextID = (int)xlMove.Element("ItemSelect");
                    // Clearing first makes the list mirror the reply exactly. If the Move element
                    // is absent, the old list is kept unchanged.
                    info.OSDTextList.Clear();
                    var xlTexts = from texts in xlMove.Elements("Item")
                                  select texts;
                    foreach (var xlText in xlTexts)
                    {
                        OSDTextInfo tInfo = new OSDTextInfo();
                        tInfo.ID = (int)xlText.Attribute("id");
                        tInfo.Name = (string)xlText.Element("Name");
                        tInfo.StartRow = (int)xlText.Element("StartRow");
                        tInfo.StartCol = (int)xlText.Element("StartCol");
                        tInfo.Direction = (int)xlText.Element("Direction");
                        tInfo.Step = (int)xlText.Element("MovStep");
                        tInfo.FrameCount = (int)xlText.Element("FrameCount");
                        // Img is optional, and without it the item's pixel size keeps the
                        // OSDTextInfo default.
                        var xlImg = xlText.Element("Img");
                        if (xlImg != null)
                        {
                            tInfo.PixelWidth = (int)xlImg.Attribute("w");
                            tInfo.PixelHeight = (int)xlImg.Attribute("h");
                        }
                        // ImgDesc carries Base64 text that is decoded by
                        // DecryptedHelper.FromBase64ToString before it is stored.
                        var xlImgDesc = xlText.Element("ImgDesc");
                        if (xlImgDesc != null)
                        {
                            string imgDesc = (string)xlImgDesc;
                            tInfo.ImageDesc = DecryptedHelper.FromBase64ToString(imgDesc);
                        }
                        else
                        {
                            // If ImgDesc is absent, a fixed built-in Base64 text is decoded
                            // instead, so ImageDesc is always set for every item.
                            string doc = "PEZsb3dEb2N1bWVudCBMaW5lSGVpZ2h0PSIxIiBQYWdlUGFkZGluZz0iNSwwLDUsMCIgQWxsb3dEcm9wPSJUcnVlIiB4bWxucz0iaHR0cDovL3NjaGVtYXMubWljcm9zb2Z0LmNvbS93aW5meC8yMDA2L3hhbWwvcHJlc2VudGF0aW9uIj48UGFyYWdyYXBoPjxSdW4geG1sOmxhbmc9InpoLWNuIj5GRFNBIEZTRCBTQUZEIFNBIEZTPC9SdW4+PFJ1biBGb250U2l6ZT0iMzYiIHhtbDpsYW5nPSJ6aC1jbiI+QUZTQUZEPC9SdW4+PC9QYXJhZ3JhcGg+PFBhcmFncmFwaD48UnVuIEZvbnRTaXplPSIzNiIgeG1sOmxhbmc9InpoLWNuIj5GRFNBIEZTPC9SdW4+PFJ1biBGb250RmFtaWx5PSJTVFhpbmdrYWkiIEZvbnRTaXplPSIzNiIgeG1sOmxhbmc9InpoLWNuIj5EQTwvUnVuPjxSdW4gRm9udFNpemU9IjM2IiB4bWw6bGFuZz0iemgtY24iIHhtbDpzcGFjZT0icHJlc2VydmUiPkYgPC9SdW4+PFJ1biBGb250U2l6ZT0iMjIiIHhtbDpsYW5nPSJ6aC1jbiI+RFNBPC9SdW4+PFJ1biBGb250U2l6ZT0iMzYiIHhtbDpsYW5nPSJ6aC1jbiIgeG1sOnNwYWNlPSJwcmVzZXJ2ZSI+IDwvUnVuPjwvUGFyYWdyYXBoPjwvRmxvd0RvY3VtZW50Pg==";
                            tInfo.ImageDesc = DecryptedHelper.FromBase64ToString(doc);
                        }
                        // Items are added in the order they appear in the reply.
                        info.OSDTextList.Add(tInfo);
                    }
                }
            }
        }




        //查询字幕颜色
        public static void DataLayer_QueryOSDColorInfoResponse(BIT bit, int screenID)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            OSDInfo info = null;
            // Same get-or-create as the OSD parameter handler, so a screen seen here for the first
            // time gets a default OSDInfo.
            if (ScreenIDOSDInfoList.ContainsKey(screenID))
            {
                info = ScreenIDOSDInfoList[screenID];
            }
            else
            {
                info = new OSDInfo();
                ScreenIDOSDInfoList.Add(screenID, info);
            }
            XElement xl = XElement.Parse(bit.Content);
            var xlColor = xl.Element("OsdColor");
            if (xlColor != null)
            {
                var xlScreens = from screens in xlColor.Elements("Screen")
                                select screens;
                // All Screen elements are scanned and only the one whose id equals screenID is
                // applied. If none matches, the colors stay unchanged. If several match, the last
                // one wins.
                foreach (var xlScreen in xlScreens)
                {
                    int id = (int)xlScreen.Attribute("id");
                    if (id == screenID)
                    {
                        info.BackColor.ColorInt = (int)xlScreen.Element("BkColor");
                        // The string form is built from the integer that was just stored, which
                        // keeps the two representations matched.
                        info.BackColor.ColorString = ColorHelper.ConvertFromInt(info.BackColor.ColorInt);
                        info.TextColor.ColorInt = (int)xlScreen.Element("FontColor");
                        info.TextColor.ColorString = ColorHelper.ConvertFromInt(info.TextColor.ColorInt);
                        info.MouseColor.ColorInt = (int)xlScreen.Element("MouseColor");
                        info.MouseColor.ColorString = ColorHelper.ConvertFromInt(info.MouseColor.ColorInt);
                    }
                }
            }
        }

        //天枢二-添加字幕图片帧
        public static int DataLayer_AddOSDImageResponse(BIT bit)
        {
            // The default -1 is returned when the reply has no Move element. For example, a reply
            // containing Move with id 4 returns 4, and one without it returns -1.
            int moveID = -1;
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement xl = XElement.Parse(bit.Content);
            var xlMove = xl.Element("Move");
            if (xlMove != null)
            {
                moveID = (int)xlMove.Attribute("id");
            }
            return moveID;
        }




        //发送下载的图片，帧数据到开发板
        public static void DataLayer_DownloadOSDImageResponse(BIT bit, int screenID)
        {
            // This reply is checked through its binary BitContent instead of the text Content.
            // Nothing is parsed, so the method only checks that a payload came back.
            if (bit.BitContent == null)
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
        }



        //天枢二-查询设备控制网络参数
        public static void DataLayer_QueryDeviceControlIPResponse(BIT bit, out string ip, out string mask, out string gate, out string mac)
        {
            // Out parameters must be assigned on every path. Empty strings are also the result for
            // any element the reply leaves out.
            ip = string.Empty;
            mask = string.Empty;
            gate = string.Empty;
            mac = string.Empty;
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            XElement xl = XElement.Parse(bit.Content);
            var xlNet = xl.Element("Net");
            if (xlNet != null)
            {
                var xlIp = xlNet.Element("IP");
                if (xlIp != null)
                {
                    // The string cast returns the element's text content as it stands, with no
                    // format check on the address.
                    ip = (string)xlIp;
                }
                var xlMask = xlNet.Element("Mask");
                if (xlMask != null)
                {
                    mask = (string)xlMask;
                }
                var xlGate = xlNet.Element("Gate");
                if (xlGate != null)
                {
                    gate = (string)xlGate;
                }
                var xlMac = xlNet.Element("Mac");
                if (xlMac != null)
                {
                    mac = (string)xlMac;
                }
                
            }
           
        }



        //天枢二-查询预操作状态
        public static void DataLayer_QueryScreenPreOperateResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            
                XElement xl = XElement.Parse(bit.Content);
                var xlWin = xl.Element("Screen");
                if (xlWin != null)
                {
                    // isPreOperate stays false unless en is exactly 1.
                    bool isPreOperate = false;
                    int id = (int)xlWin.Attribute("id");
                    int en = (int)xlWin.Attribute("en");
                    // The ScreenInfo flag is updated only for registered screens, but the service
                    // flags below are set either way.
                    if (ScreenIDScreenInfoMapping.ContainsKey(id))
                    {
                        if (en == 1)
                        {
                            ScreenIDScreenInfoMapping[id].IsPreOperate = true;
                        }
                        else
                        {
                            ScreenIDScreenInfoMapping[id].IsPreOperate = false;
                        }
                    }
                    if (en == 1)
                    {
                        isPreOperate = true;
                    }
                    // Screen ids 0 to 3 each map to one service flag. For example, id = 2 with en
                    // = 1 sets IsPreOperateThree to true. Any other id leaves all four flags
                    // untouched.
                    switch (id)
                    {
                        case 0:
                            AthenaIIService.IsPreOperateOne = isPreOperate;
                            break;
                        case 1:
                            AthenaIIService.IsPreOperateTwo = isPreOperate;
                            break;
                        case 2:
                            AthenaIIService.IsPreOperateThree = isPreOperate;
                            break;
                        case 3:
                            AthenaIIService.IsPreOperateFour = isPreOperate;
                            break;
                    }
                }
        }
    }
}
