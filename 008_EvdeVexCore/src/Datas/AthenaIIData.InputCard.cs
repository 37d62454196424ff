/*
 * Decodes responses from the device into the shared static state of this partial class. Binary
 * preview-image packets become ChannelImageInfo objects. One decoder returns the object directly;
 * the other puts it on a bounded receive queue, which consumers drain with PopReceiveQueue under
 * ReceiveQueueLocker. The XML responses in bit.Content are parsed with LINQ to XML. Some update
 * existing SignalInfo entries under SignalInfoListLocker, some fill SlotIDCascadeWindowItemsList
 * or PortIDIPInfoMapping, and the rest hand values back through out parameters or return values.
 * InputCardClear and ApolloClear reset the shared collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Connection;

namespace EvdeVex.Core.Datas
{
    /// <summary>
    /// AthenaII数据层
    /// 负责组装或解析底层通讯数据
    /// </summary>
    public static partial class AthenaIIData
    {
        #region 数据组帧及解析

        #region 下载(上传)图片(上位机主动下载)
        /// <summary>
        /// 查询Athena-II当前预览图片上下截图输出(延缓响应返回)
        /// </summary>
        /// <param name="bit">下位机返回的原始数据</param>
        public static void DataLayer_QueryAthenaIIAllPreviewImageInfoResponse(BIT bit)
        {
            // Packets shorter than 8 bytes are dropped silently, so the caller gets neither a
            // queue entry nor an error. The header alone is 4 bytes: a 2-byte channel ID and then
            // a 2-byte image type.
            if (bit.BitContent == null || bit.BitContent.Length < 8)//直接过滤没有图像的包
                return;
            // bit.Length counts the 4 header bytes plus the image bytes. It must be at least 4 so
            // the image size computed below cannot go below zero. It must also not exceed the
            // buffer, so the copy stays in range. For example, a Length of 1004 with a buffer of
            // at least 1004 bytes yields 1000 image bytes.
            if (bit.Length < 4 || bit.Length > bit.BitContent.Length)//长度字段与实际数据不符
                return;

            //图片信息实体
            ChannelImageInfo info = new ChannelImageInfo();
            // One 2-byte scratch buffer is reused for both header fields. Array.Copy overwrites it
            // fully before each reverse, so the earlier value does not leak into the next field.
            byte[] uint16Data = new byte[2];

            //通道ID
            Array.Copy(bit.BitContent, 0, uint16Data, 0, 2);
            // Reversing reads the field as big-endian on a little-endian host. For example, wire
            // bytes 0x00 0x05 become 0x05 0x00, which BitConverter turns into 5.
            Array.Reverse(uint16Data);
            info.ChannelID = BitConverter.ToUInt16(uint16Data, 0);

            //图片类型
            Array.Copy(bit.BitContent, 2, uint16Data, 0, 2);
            // The image type sits at offset 2 and is decoded in the same big-endian way as the
            // channel ID.
            Array.Reverse(uint16Data);
            info.ImageType = BitConverter.ToUInt16(uint16Data, 0);

            //图片数据
            uint imageDataSize = bit.Length - 4;
            // The payload starts right after the 4-byte header. Any bytes in BitContent past
            // bit.Length are ignored.
            info.ImageDatas = new byte[imageDataSize];
            Array.Copy(bit.BitContent, 4, info.ImageDatas, 0, imageDataSize);

            // Nothing is returned here. The image waits in ReceiveQueue for a consumer calling
            // PopReceiveQueue, and it may be discarded if the queue is already full.
            AddReceiveQueue(info);
        }

        /// <summary>
        /// 查询Athena-II当前预览图片上下截图输出(立即响应返回)
        /// </summary>
        /// <param name="bit">下位机返回的原始数据</param>
        public static ChannelImageInfo DataLayer_QueryAthenaIIChannelPreviewImageInfoResponse2(BIT bit)
        {
            // Uses the same two guards as the queued variant, but returns null instead of silently
            // returning. Callers must check for null before using the result.
            if (bit.BitContent == null || bit.BitContent.Length < 8)//直接过滤没有图像的包
                return null;
            if (bit.Length < 4 || bit.Length > bit.BitContent.Length)//长度字段与实际数据不符
                return null;

            //图片信息实体
            ChannelImageInfo info = new ChannelImageInfo();
            byte[] uint16Data = new byte[2];

            //通道ID
            Array.Copy(bit.BitContent, 0, uint16Data, 0, 2);
            Array.Reverse(uint16Data);
            info.ChannelID = BitConverter.ToUInt16(uint16Data, 0);

            //图片类型
            Array.Copy(bit.BitContent, 2, uint16Data, 0, 2);
            Array.Reverse(uint16Data);
            info.ImageType = BitConverter.ToUInt16(uint16Data, 0);

            //图片数据
            uint imageDataSize = bit.Length - 4;
            info.ImageDatas = new byte[imageDataSize];
            Array.Copy(bit.BitContent, 4, info.ImageDatas, 0, imageDataSize);

            // The caller receives the parsed image directly; ReceiveQueue is never touched on this
            // path.
            return info;
        }
        #region 操作接收队列
        /// <summary>
        /// 添加到队尾
        /// </summary>
        /// <param name="info"></param>
        private static void AddReceiveQueue(ChannelImageInfo info)
        {
            // Every change to ReceiveQueue in this file happens under ReceiveQueueLocker, which
            // keeps adding, popping and clearing from interleaving.
            lock (ReceiveQueueLocker)
            {
                try
                {
                    // Caps the queue at 120 entries. When it is full, the new image is discarded
                    // rather than the oldest one, so a slow consumer keeps seeing older frames
                    // until it catches up.
                    if (ReceiveQueue.Count < 120)
                    {
                        ReceiveQueue.Enqueue(info);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, and the image is lost without the
                    // caller knowing.
                    logger.Error(ex.Message, ex);
                }
            }
        }
        /// <summary>
        /// 从队首取出
        /// </summary>
        public static ChannelImageInfo PopReceiveQueue()
        {
            // Stays null when the queue is empty, so callers must be ready for a null result.
            ChannelImageInfo info = null;
            // This unlocked count check is a cheap fast path for the common empty case. The count
            // is checked again inside the lock because another thread may dequeue between the two
            // checks.
            if (ReceiveQueue.Count > 0)// 减少加锁次数
            {
                lock (ReceiveQueueLocker)
                {
                    if (ReceiveQueue.Count > 0)
                    {
                        info = ReceiveQueue.Dequeue();
                    }
                }
            }
            return info;
        }
        /// <summary>
        /// 清空接收队列
        /// </summary>
        public static void ClearReceiveQueue()
        {
            //清空队列
            try
            {
                lock (ReceiveQueueLocker)
                {
                    // The null guard means clearing before the queue exists is harmless.
                    if (ReceiveQueue != null)
                        ReceiveQueue.Clear();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the queue may keep stale images after a
                // failed clear.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion
        #endregion

        #region 输入卡信息设置(远程控制)//临时测试输入卡配置；

        /// <summary>
        /// Drops every cached cascade window list and every cached port IP record. SignalInfoList
        /// and the receive queue are left as they are, and no lock is taken.
        /// </summary>
        public static void InputCardClear()
        {
            SlotIDCascadeWindowItemsList.Clear();
            PortIDIPInfoMapping.Clear();
        }
        /// <summary>
        /// 查询输入卡的各信号信息
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryInputCardInfoResponse(BIT bit)
        {
            // An empty response throws, with a message looked up from the current WPF
            // application's resources, so this needs Application.Current to exist. Every XML
            // parser below opens with the same guard. Malformed XML throws from XElement.Parse.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement inports = xml.Element("inports");
            if (inports != null)
            {
                // Reads each lowercase port element under lowercase inports. LINQ to XML matches
                // names case-sensitively, so the capitalized Port or InPorts used by other
                // responses would not match here.
                var inportList = from c in inports.Elements("port")
                                 select c;
                foreach (var item in inportList)
                {
                    // A port without an id attribute makes this cast throw, which stops the
                    // remaining ports from being processed.
                    int id = (int)item.Attribute("id");
                    // The lock is taken per port, not around the whole loop, so other threads can
                    // see some ports updated and others not yet.
                    lock (SignalInfoListLocker)
                    {
                        // Ports without an existing SignalInfo entry are skipped. This method only
                        // updates entries and never adds them.
                        if (SignalInfoList.ContainsKey(id))
                        {
                            SignalInfo info = SignalInfoList[id];

                            // Only the value 1 marks the signal valid; any other number, including
                            // 2, marks it invalid.
                            int valid = (int)item.Attribute("valid");
                            if (valid == 1)
                            {
                                info.IsValid = true;
                            }
                            else
                            {
                                info.IsValid = false;
                            }
                            // Width and height come from attributes w and h and are read as
                            // doubles here. The signal-list response further down reads width and
                            // height as integers instead.
                            info.HSize = (double)item.Attribute("w");
                            info.VSize = (double)item.Attribute("h");
                            info.Rate = (int)item.Attribute("rate");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询VGA输入卡的各信号信息
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryVGAInputCardInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            // Only the first Port element is read, so this response updates at most one signal.
            XElement port = xml.Element("Port");
            if (port != null)
            {
                int id = (int)port.Attribute("id");
                lock (SignalInfoListLocker)
                {
                    if (SignalInfoList.ContainsKey(id))
                    {
                        SignalInfo info = SignalInfoList[id];

                        // The six VGA timing elements are required. If one is missing, the cast
                        // throws and the fields assigned before it keep their new values.
                        info.VGAType = (int)port.Element("Type");
                        info.VGAHStart = (int)port.Element("HStart");
                        info.VGAActLine = (int)port.Element("ActLine");
                        info.VGAVStart = (int)port.Element("VStart");
                        info.VGAActPixel = (int)port.Element("ActPixel");
                        info.VGATotalCol = (int)port.Element("TotalCol");

                        // Interlace and Phase are optional. When either is absent, the value
                        // already stored in the SignalInfo is kept.
                        var interlace = port.Element("Interlace");
                        if (interlace != null)
                            info.VGAInterlace = (int)interlace;

                        var phase = port.Element("Phase");
                        if (phase != null)
                            info.VGAPhase = (int)phase;
                    }
                }
            }
        }

        /// <summary>
        /// 查询输入卡信号亮色对比度信息
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryBrightInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement port = xml.Element("Port");
            if (port != null)
            {
                int id = (int)port.Attribute("id");
                // The type attribute decides which group of colour fields the response carries.
                string type = (string)port.Attribute("type");
                lock (SignalInfoListLocker)
                {
                    if (SignalInfoList.ContainsKey(id))
                    {
                        SignalInfo info = SignalInfoList[id];
                        // Matching uses a substring test, so any type containing "cvbs" selects
                        // brightness, contrast, hue and saturation. A type containing neither
                        // "cvbs" nor "ypbpr" leaves the entry unchanged.
                        if (type.Contains("cvbs"))
                        {
                            info.Bright = (int)port.Element("Bright");
                            info.Contrast = (int)port.Element("Contrast");
                            info.Hue = (int)port.Element("Hue");
                            info.Saturation = (int)port.Element("Saturation");
                        }
                        else if (type.Contains("ypbpr")) //ypbpr,RGB
                        {
                            // The ypbpr branch stores per-channel red, green and blue values. All
                            // three elements are required.
                            info.Red = (int)port.Element("Red");
                            info.Green = (int)port.Element("Green");
                            info.Blue = (int)port.Element("Blue");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询输入卡信号裁切信息
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryClipInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement port = xml.Element("Port");
            if (port != null)
            {
                int id = (int)port.Attribute("id");
                lock (SignalInfoListLocker)
                {
                    if (SignalInfoList.ContainsKey(id))
                    {
                        SignalInfo info = SignalInfoList[id];

                        // The four edge elements are required. Note that the element named Up maps
                        // to ClipTop.
                        info.ClipLeft = (int)port.Element("Left");
                        info.ClipRight = (int)port.Element("Right");
                        info.ClipTop = (int)port.Element("Up");
                        info.ClipBottom = (int)port.Element("Bottom");

                        // The horizontal gap is optional. Its pos and w attributes become the gap
                        // start and size, and when the element is absent the previous gap values
                        // remain.
                        var horzGap = port.Element("HorzGap");
                        if (horzGap != null)
                        {
                            info.ClipHGapStart = (int)horzGap.Attribute("pos");
                            info.ClipHGapSize = (int)horzGap.Attribute("w");
                        }
                        // The vertical gap follows the same rule as the horizontal gap, using its
                        // own pos and w attributes.
                        var vertGap = port.Element("VertGap");
                        if (vertGap != null)
                        {
                            info.ClipVGapStart = (int)vertGap.Attribute("pos");
                            info.ClipVGapSize = (int)vertGap.Attribute("w");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询当前输入卡插卡的鼠标键盘的网络信息
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryInputCardMouseKeyboardInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement portList = xml.Element("PortList");
            if (portList != null)
            {
                var resultList = from c in portList.Elements("Port")
                                 select c;
                foreach (var item in resultList)
                {
                    int id = (int)item.Attribute("id");
                    lock (SignalInfoListLocker)
                    {
                        if (SignalInfoList.ContainsKey(id))
                        {
                            SignalInfo info = SignalInfoList[id];

                            // devaddr is expected in host:port form. It is split on the colon, and
                            // only a split giving exactly two parts updates MouseIP and MousePort.
                            // Any other shape, such as a value with extra colons, keeps the
                            // previous values.
                            string devAddr = (string)item.Attribute("devaddr");
                            var devAddrArr = devAddr.Split(':');
                            if (devAddrArr.Length == 2)
                            {
                                info.MouseIP = devAddrArr[0];
                                info.MousePort = devAddrArr[1];
                            }

                            string devSlot = (string)item.Attribute("devslot");
                            // An empty or missing devslot stores -1. A value that is not an
                            // integer is logged and also stores -1, so -1 is the single "no slot"
                            // marker.
                            if (string.IsNullOrEmpty(devSlot))
                            {
                                info.MouseSlot = -1;
                            }
                            else
                            {
                                try
                                {
                                    info.MouseSlot = int.Parse(devSlot);
                                }
                                catch (Exception ex)
                                {
                                    logger.Error(ex.Message, ex);
                                    info.MouseSlot = -1;
                                }
                            }

                            // devport is optional. When it is absent or empty, MouseDevPort keeps
                            // its previous value. When it is present but not an integer, the value
                            // is logged and reset to 0, which differs from the -1 used for the
                            // slot.
                            var devPort = item.Attribute("devport");
                            if (devPort != null)
                            {
                                string strMouseDevPort = (string)devPort;
                                if (!string.IsNullOrEmpty(strMouseDevPort))
                                {
                                    try
                                    {
                                        info.MouseDevPort = int.Parse(strMouseDevPort);
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error(ex.Message, ex);
                                        info.MouseDevPort = 0;
                                    }
                                }
                            }
                            //按照【输入卡的ID】将对应的键盘输入设备信息(IP，Port，Slot)存储到【信号源信息项】。
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 查询输入卡级联相关信息
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryInputCardCascadeInfoResponse(BIT bit, out int portID, out bool isSwitch, out bool isCascade)
        {
            // These defaults are what the caller receives when the response has no InBoard
            // element.
            portID = -1;
            isSwitch = false;
            isCascade = false;

            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement inBoard = xml.Element("InBoard");
            if (inBoard != null)
            {
                // Port, Switch and Cascade are read as child element values, not attributes, and
                // each is required once InBoard exists.
                portID = (int)inBoard.Element("Port");

                int isSwitchInt = (int)inBoard.Element("Switch");
                // Only the value 1 turns the flag on; 0 or any other number leaves it false.
                if (isSwitchInt == 1)
                    isSwitch = true;

                int isCascadeInt = (int)inBoard.Element("Cascade");
                if (isCascadeInt == 1)
                    isCascade = true;
            }
        }

        /// <summary>
        /// 查询输入板卡信号源信息列表
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="list"></param>
        public static void DataLayer_QueryInputCardSignalListResponse(BIT bit, List<SignalInfo> list)
        {
            // Appends to the caller's list without clearing it and without touching
            // SignalInfoList. Calling twice with the same list therefore duplicates entries.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement inPorts = xml.Element("InPorts");
            if (inPorts != null)
            {
                var portsDataList = from c in inPorts.Elements("Port")
                                    select c;
                foreach (var item in portsDataList)
                {
                    // Each port gets a fresh SignalInfo, so these objects are independent of the
                    // cached entries in SignalInfoList.
                    SignalInfo info = new SignalInfo();
                    info.ID = (int)item.Attribute("id");
                    int valid = (int)item.Attribute("valid");
                    if (valid == 1)
                    {
                        info.IsValid = true;
                    }
                    else
                    {
                        info.IsValid = false;
                    }
                    // This response uses the attribute names width and height, read as integers
                    // and widened into the double-typed size fields.
                    info.HSize = (int)item.Attribute("width");
                    info.VSize = (int)item.Attribute("height");

                    list.Add(info);
                }
            }
        }
        #endregion

        #region 窗口和级联相关
        /// <summary> 
        /// 查询输入卡窗口位置大小信息(级联相关)
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QuertyInputCardWindowsResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement inBoard = xml.Element("InBoard");
            if (inBoard != null)
            {
                // The slot ID comes from the InBoard id attribute and picks which cached window
                // list to rebuild.
                int slotIDTemp = (int)inBoard.Attribute("id");
                // The slot's existing list is cleared so this response replaces it entirely. Lists
                // for other slots are kept. No lock guards the dictionary.
                if (SlotIDCascadeWindowItemsList.ContainsKey(slotIDTemp))
                {
                    SlotIDCascadeWindowItemsList[slotIDTemp].Clear();
                }
                else
                {
                    SlotIDCascadeWindowItemsList.Add(slotIDTemp, new List<InputCardWinInfo>());
                }

                var winsList = from c in inBoard.Elements("Win")
                               select c;
                foreach (var item in winsList)
                {
                    InputCardWinInfo info = new InputCardWinInfo();
                    info.ID = (int)item.Attribute("id");
                    info.SlotID = slotIDTemp;
                    // Each slot gets its own z band, counting down from the layer maximum in steps
                    // of the per-card span, and windows stack upward within the band by arrival
                    // order. For example, the third window of slot 2 gets
                    // ScreenWindowLayerMaxValue − 2 × ScreenWindowSingleCardMaxValue + 2.
                    info.ZIndex = AthenaIIScreenManagerDefineKeys.ScreenWindowLayerMaxValue
                                            - slotIDTemp * AthenaIIScreenManagerDefineKeys.ScreenWindowSingleCardMaxValue
                                            + SlotIDCascadeWindowItemsList[slotIDTemp].Count;
                    info.X0 = (double)item.Attribute("x0");
                    info.X1 = (double)item.Attribute("x1");
                    info.Y0 = (double)item.Attribute("y0");
                    info.Y1 = (double)item.Attribute("y1");

                    var src = item.Element("Src");
                    if (src != null)
                    {
                        info.SourceInfo.ID = (int)src.Attribute("id");
                        // SlotID is overwritten with the source ID integer-divided by 4, so source
                        // 9 gives slot 2. The window is still stored under slotIDTemp's list, and
                        // its ZIndex stays based on slotIDTemp.
                        info.SlotID = info.SourceInfo.ID / 4;
                        info.SourceInfo.HStart = (double)src.Attribute("x");
                        info.SourceInfo.HSize = (double)src.Attribute("w");
                        info.SourceInfo.VStart = (double)src.Attribute("y");
                        info.SourceInfo.VSize = (double)src.Attribute("h");
                    }
                    // Adding the window raises Count by one, which gives the next window in this
                    // response the next z value.
                    SlotIDCascadeWindowItemsList[slotIDTemp].Add(info);
                }
            }
        }

        /// <summary>
        /// 查询新建输入窗口的ID(级联相关)
        /// </summary>
        /// <param name="winInfo"></param>
        public static InputCardWinInfo DataLayer_OpenInputCardScreenWindowResponse(BIT bit, InputCardWinInfo winInfo)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement inBoard = xml.Element("InBoard");
            if (inBoard != null)
            {
                int slotIDTemp = (int)inBoard.Attribute("id");
                // Only makes sure a list exists for the slot. winInfo is not added to it, so the
                // cached count does not change here.
                if (!SlotIDCascadeWindowItemsList.ContainsKey(slotIDTemp))
                {
                    SlotIDCascadeWindowItemsList.Add(slotIDTemp, new List<InputCardWinInfo>());
                }
                // Uses the same band formula as the window query. Because the count is the number
                // of windows already cached, the new window lands just above them in its slot's
                // band.
                winInfo.ZIndex = AthenaIIScreenManagerDefineKeys.ScreenWindowLayerMaxValue
                                            - slotIDTemp * AthenaIIScreenManagerDefineKeys.ScreenWindowSingleCardMaxValue
                                            + SlotIDCascadeWindowItemsList[slotIDTemp].Count;

                // Takes only the first Win element. If InBoard has no Win child, reading its id
                // attribute throws.
                XElement win = inBoard.Element("Win");

                winInfo.ID = (int)win.Attribute("id");
            }
            // Returns the same object that was passed in, now mutated. If the response has no
            // InBoard element, the object comes back unchanged.
            return winInfo;
        }
        #endregion

        #region 输入卡OSD,网络视频卡相关(远程控制)

        /// <summary>
        /// 查询输入卡OSD信息
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="isEnable"></param>
        /// <param name="isTran"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="foreColor"></param>
        /// <param name="backColor"></param>
        /// <param name="desc"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public static void DataLayer_QueryInputCardOSDResponse(BIT bit,
                                                               out bool isEnable,
                                                               out bool isTran,
                                                               out int row,
                                                               out int col,
                                                               out int foreColor,
                                                               out int backColor,
                                                               out string desc,
                                                               out int w,
                                                               out int h)
        {
            // These defaults are returned when the response has no Port element.
            isEnable = false;
            isTran = false;
            row = 0;
            col = 0;
            foreColor = 0;
            backColor = 0;
            w = 0;
            h = 0;
            desc = string.Empty;

            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement port = xml.Element("Port");
            if (port != null)
            {
                // Any positive Enable value turns OSD on; zero or a negative value turns it off.
                int enable = (int)port.Element("Enable");
                if (enable <= 0)
                {
                    isEnable = false;
                }
                else
                {
                    isEnable = true;
                }

                // Any positive OsdMode sets isTran; zero or a negative value clears it.
                int osdMode = (int)port.Element("OsdMode");
                if (osdMode <= 0)
                {
                    isTran = false;
                }
                else
                {
                    isTran = true;
                }

                var position = port.Element("Position");
                // Position is optional. Within it, row and col are required, while w and h are
                // optional and stay 0 when absent.
                if (position != null)
                {
                    row = (int)position.Attribute("row");
                    col = (int)position.Attribute("col");

                    var attrW = position.Attribute("w");
                    if (attrW != null)
                        w = (int)attrW;

                    var attrH = position.Attribute("h");
                    if (attrH != null)
                        h = (int)attrH;
                }

                // The colours are read from elements spelled ForColor and BakColor; a different
                // spelling would throw on the cast.
                foreColor = (int)port.Element("ForColor");
                backColor = (int)port.Element("BakColor");
                // When OsdDesc is absent, the string conversion yields null rather than the empty
                // default.
                desc = (string)port.Element("OsdDesc");
            }
        }

        /// <summary>
        /// 查询输入视频卡网络IP信息(远程控制)
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryNetCardIPResponse(BIT bit,
                                                            out int port,
                                                            out string ip,
                                                            out string mask,
                                                            out string gate,
                                                            out string mac)
        {
            // These defaults are returned when PortList or its first Port element is absent.
            port = -1;
            ip = string.Empty;
            mask = string.Empty;
            gate = string.Empty;
            mac = string.Empty;

            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement portList = xml.Element("PortList");
            if (portList != null)
            {
                // Only the first Port element is read, even if the list holds several.
                var result = portList.Element("Port");
                if (result != null)
                {
                    port = (int)result.Attribute("id");
                    // A missing attribute gives null from the string conversion, and that null is
                    // also written into the cached record.
                    ip = (string)result.Attribute("ip");
                    mask = (string)result.Attribute("mask");
                    gate = (string)result.Attribute("gate");
                    mac = (string)result.Attribute("mac");
                    
                    PortIPInfo info = new PortIPInfo();
                    info.PortID = port;
                    info.IP = ip;
                    info.Mask = mask;
                    info.Gate = gate;
                    info.Mac = mac;
                    // The first response for a port adds a new record. Later responses update the
                    // existing record's fields in place, so any code holding a reference to that
                    // record sees the change. No lock guards the dictionary.
                    if (!PortIDIPInfoMapping.ContainsKey(port))
                    {
                        PortIDIPInfoMapping.Add(info.PortID, info);
                    }
                    else
                    {
                        PortIDIPInfoMapping[info.PortID].IP = info.IP;
                        PortIDIPInfoMapping[info.PortID].Mask = info.Mask;
                        PortIDIPInfoMapping[info.PortID].Gate = info.Gate;
                        PortIDIPInfoMapping[info.PortID].Mac = info.Mac;
                    }
                }
            }
        }

        /// <summary>
        /// 查询输入视频卡URL
        /// </summary>
        /// <param name="bit"></param>
        public static string DataLayer_QueryNetCardURLResponse(BIT bit)
        {
            // The empty default is returned when there is no Chn element. If Chn exists but lacks
            // a url attribute, null is returned instead.
            string url = string.Empty;

            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement chnd = xml.Element("Chn");
            if (chnd != null)
            {
                url = (string)chnd.Attribute("url");
            }

            return url;
        }

        /// <summary>
        /// 查询输入视频卡视频模式
        /// </summary>
        public static void DataLayer_QueryNetCardModeResponse(BIT bit,
                                                              out int mode,
                                                              out string url1,
                                                              out string url2,
                                                              out string url3,
                                                              out string url4,
                                                              out string url5,
                                                              out string url6,
                                                              out string url7,
                                                              out string url8,
                                                              out string url9)
        {
            // A mode of 1 is also the result when the Mode element is missing or holds a value the
            // switch below does not list.
            mode = 1;

            url1 = string.Empty;
            url2 = string.Empty;
            url3 = string.Empty;
            url4 = string.Empty;
            url5 = string.Empty;
            url6 = string.Empty;
            url7 = string.Empty;
            url8 = string.Empty;
            url9 = string.Empty;

            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement modeElement = xml.Element("Mode");
            if (modeElement != null)
            {
                int netMode = (int)modeElement;
                // Maps the wire value to a mode index: 1 gives 0, 2 gives 1, 4 gives 2, and 9
                // gives 3. For example, an element value of 4 returns mode 2.
                switch (netMode)
                {
                    case 1:
                        {
                            mode = 0;
                            break;
                        }
                    case 2:
                        {
                            mode = 1;
                            break;
                        }
                    case 4:
                        {
                            mode = 2;
                            break;
                        }
                    case 9:
                        {
                            mode = 3;
                            break;
                        }
                    default:
                        // Any other value, such as 3, falls through and leaves mode at its default
                        // of 1.
                        break;
                }
            }

            // Channels are read independently of Mode, so URLs are returned even when Mode is
            // absent.
            XElement xChns = xml.Element("Chns");
            if (xChns != null)
            {
                var chns = from c in xChns.Elements("Chn")
                           select c;
                foreach (var item in chns)
                {
                    int id = (int)item.Attribute("id");
                    // Channel IDs 0 to 8 fill url1 to url9. Other IDs are ignored, and if an ID
                    // repeats, the last element wins. A missing url attribute gives null for that
                    // slot.
                    switch (id)
                    {
                        case 0:
                            url1 = (string)item.Attribute("url");
                            break;
                        case 1:
                            url2 = (string)item.Attribute("url");
                            break;
                        case 2:
                            url3 = (string)item.Attribute("url");
                            break;
                        case 3:
                            url4 = (string)item.Attribute("url");
                            break;
                        case 4:
                            url5 = (string)item.Attribute("url");
                            break;
                        case 5:
                            url6 = (string)item.Attribute("url");
                            break;
                        case 6:
                            url7 = (string)item.Attribute("url");
                            break;
                        case 7:
                            url8 = (string)item.Attribute("url");
                            break;
                        case 8:
                            url9 = (string)item.Attribute("url");
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 查询输入卡音量信息
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="isEnable"></param>
        /// <param name="value"></param>
        public static void DataLayer_QueryAudioVolumeResponse(BIT bit,
                                                              out bool isEnable,
                                                              out int value)
        {
            // These defaults are returned when PortList is absent.
            isEnable = false;
            value = 0;
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            XElement portList = xml.Element("PortList");
            if (portList != null)
            {
                // Takes the first Port under PortList. Its en and volume attributes are both
                // required.
                XElement port = portList.Element("Port");
                int en = (int)port.Attribute("en");
                // Only the value 1 enables audio; any other value disables it.
                if (en == 1)
                {
                    isEnable = true;
                }
                else
                {
                    isEnable = false;
                }
                value = (int)port.Attribute("volume");
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Empties four mappings unrelated to the input-card state reset by InputCardClear, without
        /// taking any lock.
        /// </summary>
        public static void ApolloClear()
        {
            ApolloOutputIDAndItemInfoMapping.Clear();
            LogicalSignalInfoList.Clear();
            SignalIDSignalPreviewInfoMapping.Clear();
            PhysicalIDInfoMapping.Clear();
        }
    }
}
