/*
 * Parses XML replies from the device into the static state of AthenaIIData: device specs and IO
 * boards, input signals, screens and per-screen window lists. The device-info reply fills
 * AthenaIIInfo and its IOBoardList, then calls InitSignalList to build the output, echo and
 * 320-preview signal lists from those boards. Screen replies must come in order. QueryScreenInfo
 * creates the ScreenInfo entries, and the enabled-state and detail replies only update entries
 * that already exist. Every handler throws a localized exception on empty content. Only the
 * device-info handler catches later failures and logs them; the others let parse and cast errors
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Xml.Linq;

using EvdeVex.Common;
using EvdeVex.Common.Models;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Connection;

namespace EvdeVex.Core.Datas
{
    /// <summary>
    /// Unided data manager
    /// </summary>
    public static partial class AthenaIIData
    {
        #region DataLayer接收数据响应
        /// <summary>
        /// DataLayer接收QueryDeviceInfo数据响应
        /// </summary>
        /// <param name="bit">数据（已经剥离数据头）</param>
        public static void DataLayer_QueryDeviceInfoResponse(BIT bit)
        {
            // This check sits before the try block, so an empty reply reaches the caller as an
            // exception instead of being logged below.
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            try
            {
                // The ID is set before any parsing, so it is assigned even when the XML turns out
                // to be invalid.
                AthenaIIInfo.ID = "10000011";
                // Malformed XML throws an XmlException here, which the catch at the end logs,
                // leaving all other device fields as they were.
                XElement root = XElement.Parse(bit.Content);
                #region 机框规格
                XElement sysInfo = root.Element("SysInfo");
                if (sysInfo != null)
                {
                    // The explicit int cast throws when machineU is missing, which skips the rest
                    // of the method, InitSignalList included.
                    int machinesU = (int)sysInfo.Element("machineU");
                    // The value is the chassis height in U: 0x0E is 14 (Scale_14U), 0x1C is 28 and
                    // 0x38 is 56. Any other number, such as 6, gives Scale_Unknown.
                    switch (machinesU)
                    {
                        case 0x02:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_2U;
                            break;
                        case 0x04:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_4U;
                            break;
                        case 0x08:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_8U;
                            break;
                        case 0x0E:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_14U;
                            break;
                        case 0x1C:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_28U;
                            break;
                        case 0x38:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_56U;
                            break;
                        default:
                            AthenaIIInfo.Scale = AthenaII_ScaleType.Scale_Unknown;
                            break;
                    }
                    AthenaIIInfo.InputChannelMaxValue = (int)sysInfo.Element("MaxVIn");
                    AthenaIIInfo.OutputChannelMaxValue = (int)sysInfo.Element("MaxVOut");
                    AthenaIIInfo.NetPortMaxValue = (int)sysInfo.Element("MaxNPort");
                    var xElement=sysInfo.Element("MaxVSlotNum");
                    // The slot maximum defaults to the input maximum and is replaced only when
                    // MaxVSlotNum is present; for example, MaxVIn 64 with no MaxVSlotNum gives 64.
                    AthenaIIInfo.VSlotMaxValue = AthenaIIInfo.InputChannelMaxValue;
                    if (xElement != null)
                    {
                        AthenaIIInfo.VSlotMaxValue = (int)xElement;
                    }
                }
                #endregion

                #region 控制版本
                XElement ctrlBoard = root.Element("CtrlBoard");
                if (ctrlBoard != null)
                {
                    XElement control = ctrlBoard.Element("Control");
                    if (control != null)
                    {
                        // String casts of a missing attribute yield null, so absent version or
                        // date attributes leave null rather than failing.
                        AthenaIIInfo.ControlBoard.Version = (string)control.Attribute("ver");
                        AthenaIIInfo.ControlBoard.BuildTime = (string)control.Attribute("date");

                        var previewProt = control.Element("Preview");
                        if (previewProt != null)
                        {
                            // Unlike the string fields, a Preview element without ListenPort makes
                            // this int cast throw.
                            AthenaIIInfo.ControlBoard.PreviewPort = (int)previewProt.Attribute("ListenPort");
                        }
                    }

                    XElement backBoard = ctrlBoard.Element("BackBoard");
                    if (backBoard != null)
                    {
                        AthenaIIInfo.ControlBoard.BackBoardID = (string)backBoard.Attribute("id");
                    }

                    XElement switchBoard = ctrlBoard.Element("SwitchBoard");
                    if (switchBoard != null)
                    {
                        AthenaIIInfo.ControlBoard.SwitchBoardID = (int)switchBoard.Attribute("id");
                    }

                    XElement netBoard = ctrlBoard.Element("NetBoard");
                    if (netBoard != null)
                    {
                        AthenaIIInfo.ControlBoard.NetBoardID = (int)netBoard.Attribute("id");
                    }

                    XElement software = ctrlBoard.Element("Software");
                    if (software != null)
                    {
                        XElement ctrl = software.Element("CenterCtrl");
                        if (ctrl != null)
                        {
                            AthenaIIInfo.Software.Version = (string)ctrl.Attribute("ver");
                            AthenaIIInfo.Software.BuildTime = (string)ctrl.Attribute("date");
                        }
                    }
                }
                #endregion

                #region IO板列表
                // IOBoardList is not cleared here, so each board parsed is appended to whatever
                // the list already holds.
                XElement sunBoard = root.Element("IOBoard");
                if (sunBoard != null)
                {
                    IEnumerable<XElement> IOs = from boards in sunBoard.Elements("board")
                                                select boards;

                    foreach (XElement io in IOs)
                    {
                        AthenaII_IOBoard board = new AthenaII_IOBoard();

                        board.Slot = (int)io.Attribute("slot");
                        // The numeric type is cast straight to the enum, so a number with no named
                        // member is kept as that raw value.
                        board.Type = (AthenaII_MotherType)(int)io.Attribute("type");
                        // extype is optional; when present, int.Parse throws on non-numeric text
                        // and the catch below logs it.
                        string exType=(string)io.Attribute("extype");
                        if (!string.IsNullOrEmpty(exType))
                        {
                            board.ExType=(AthenaII_MotherType)int.Parse(exType);
                        }
                        XElement fpga = io.Element("fpga");
                        if (fpga != null)
                        {
                            board.FPGA.Version = (string)fpga.Attribute("ver");
                            board.FPGA.BuildTime = (string)fpga.Attribute("date");
                        }

                        XElement mcu = io.Element("mcu");
                        if (mcu != null)
                        {
                            board.MCU.Version = (string)mcu.Attribute("ver");
                            board.MCU.BuildTime = (string)mcu.Attribute("date");
                        }

                        IEnumerable<XElement> subs = from subItem in io.Elements("sub")
                                                     select subItem;
                        foreach (XElement sub in subs)
                        {
                            AthenaII_IOSubBoard subBoard = new AthenaII_IOSubBoard();

                            subBoard.Channel = (int)sub.Attribute("index");

                            // The raw sub-board type is normalized in up to three steps before
                            // becoming an AthenaII_SubType.
                            int type = (int)sub.Attribute("type");

                            //在大母板为网口输出板和板卡输出版发现0x00xx的attribute为255(0XFF)时，
                            //说明之前需要特殊处理后续订购此板卡的用户会导致该底层无法识别此板卡
                            if (board.Type == AthenaII_MotherType.TYPE_NETOUTBOARD || board.Type == AthenaII_MotherType.AIDE)
                            {
                                // On network-output and AIDE boards, only the low five bits are
                                // kept; for example, 0x25 becomes 0x05.
                                if (type != 255)
                                {
                                    type = type & 0X1F;
                                }

                            }
                            // 255 is left unmasked above, so on every board type it ends up as 31
                            // here.
                            if (type == 255)
                            {
                                type = 31;
                            }

                            if (board.Type == AthenaII_MotherType.MASTER_BACK_BOARD)
                            {
                                // Sub-boards of the master back board are shifted into the 0xFF00
                                // range; for example, type 3 becomes 0xFF03.
                                type += 0xFF00;
                            }
                            subBoard.Type = (AthenaII_SubType)type;

                            board.SubBoards.Add(subBoard);
                        }

                        AthenaIIInfo.IOBoardList.Add(board);
                    }
                }
                #endregion

                // Runs only after every board is in IOBoardList; its exceptions, such as duplicate
                // dictionary keys, also land in the catch below.
                InitSignalList();
            }
            catch (System.Exception ex)
            {
                // Only the message is logged; whatever was assigned before the failure stays in
                // place.
                logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// DataLayer接收QuerySignalList数据响应
        /// 信号列表
        /// </summary>
        /// <param name="bit">数据（已经剥离数据头）</param>
        public static void DataLayer_QuerySignalListResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            // The lock covers the whole rebuild. Because the list is cleared first and nothing is
            // caught, a failure partway through leaves a partial list and reaches the caller.
            lock (SignalInfoListLocker)
            {
                SignalInfoList.Clear();

                XElement root = XElement.Parse(bit.Content);
                XElement inPorts = root.Element("InPorts");
                if (inPorts != null)
                {
                    IEnumerable<XElement> ports =
                           from portItem in inPorts.Elements("Port")
                           select portItem;

                    foreach (XElement port in ports)
                    {
                        SignalInfo signal = new SignalInfo();

                        signal.ID = (int)port.Attribute("id");
                        // Each slot owns four consecutive IDs, so the slot is the ID divided by 4;
                        // for example, ID 9 lies in slot 2. This matches the slot * 4 base used in
                        // InitSignalList.
                        signal.SlotID = signal.ID / 4;
                        signal.Type = (AthenaII_SubType)(int)port.Attribute("type");

                        string name = (string)port.Attribute("name");
                        // An empty or missing name keeps whatever Name a new SignalInfo starts
                        // with.
                        if (!string.IsNullOrEmpty(name))
                        {
                            signal.Name = name;
                        }
                        signal.GroupName = (string)port.Attribute("group");

                        var url = port.Attribute("url");
                        if (url != null)
                        {
                            signal.URL = (string)url;
                        }

                        XElement channels = port.Element("Chns");
                        if (channels != null)
                        {
                            IEnumerable<XElement> chns = from channelItem in channels.Elements("Chn")
                                                         select channelItem;
                            foreach (XElement chn in chns)
                            {
                                SubSignalInfo subSignal = new SubSignalInfo();

                                subSignal.ID = (int)chn.Attribute("id");
                                subSignal.Name = (string)chn.Attribute("name");
                                // The x, w, y and h attributes are required; if any is missing,
                                // its int cast throws.
                                subSignal.HStart = (int)chn.Attribute("x");
                                subSignal.HSize = (int)chn.Attribute("w");
                                subSignal.VStart = (int)chn.Attribute("y");
                                subSignal.VSize = (int)chn.Attribute("h");

                                XAttribute subUrl = chn.Attribute("url");
                                if (subUrl != null)
                                {
                                    subSignal.URL = (string)subUrl;
                                }

                                //根据子卡类型重新定义该子卡下通道的名称
                                if (signal.Type == AthenaII_SubType.DVI ||
                                    signal.Type == AthenaII_SubType.SUB_DVI_16M ||
                                    signal.Type == AthenaII_SubType.SUB_DVI_WITH_BLUETOOTH)
                                {
                                    // For DVI-family ports the reply's channel name is replaced by
                                    // the localized prefix followed by the sub ID, for example the
                                    // resource text plus "2".
                                    string newName = Application.Current.FindResource("ScreenManager_ScreenPage_SubChannel").ToString();
                                    newName = newName + subSignal.ID;
                                    subSignal.Name = newName;
                                }


                                signal.Subs.Add(subSignal);
                            }
                        }
                        // Dictionary.Add throws on a repeated port id; the lock statement still
                        // releases the lock as the exception leaves.
                        SignalInfoList.Add(signal.ID, signal);
                    }

                }
            }
        }

        /// <summary>
        /// 初始化信号列表
        /// </summary>
        private static void InitSignalList()
        {
            int y;
            // Boards are visited in IOBoardList order, and input boards are skipped, so this
            // builds only the output, echo and preview lists.
            foreach (AthenaII_IOBoard board in AthenaIIInfo.IOBoardList)
            {
                if (board.Type == AthenaII_MotherType.Input)
                {
                    continue;
                }
                foreach (AthenaII_IOSubBoard sub in board.SubBoards)
                {
                    //信号ID起始ID
                    int beginIndex = board.Slot * 4 + sub.Channel * 2;

                    //2280(DVI) / 320Preview
                    //320(TSI) / 320(HDSDI) / 1000(GB)
                    //3000(HDMI) / 
                    //8000(ASI) / 2800(SDI) / 3280(SDI)
                    //500(RS232) / 
                    int subChannels = 0;
                    // Picks how many consecutive signal IDs each sub-board contributes, starting
                    // at slot * 4 + channel * 2. For example, slot 3 and channel 1 start at 14.
                    switch (sub.Type)
                    {
                        //2280
                        //3000
                        //320
                        //320 with GB
                        //320 with 16M
                        //320_9488
                        //320 with DVI-I
                        //320 with HDBaseT
                        //320 with SNODE
                        //320 with VGA
                        //e910
                        //fpc
                        //DVI
                        //DVI 16M
                        //with Bluetooth
                        case AthenaII_SubType.DVI:
                        case AthenaII_SubType.SUB_320:
                        case AthenaII_SubType.SUB_320_GB:
                        case AthenaII_SubType.SUB_320_16M:
                        case AthenaII_SubType.SUB_320_9488:
                        case AthenaII_SubType.SUB_320_DVI:
                        case AthenaII_SubType.SUB_320_HDBaseT:
                        case AthenaII_SubType.SUB_320_SNODE:
                        case AthenaII_SubType.SUB_320_VGA:
                        case AthenaII_SubType.SUB_TYPE_E910:
                        case AthenaII_SubType.SUB_FPC:
                        case AthenaII_SubType.SUB_DVI_16M:
                        case AthenaII_SubType.SUB_DVI_WITH_BLUETOOTH:
                            subChannels = 2;
                            break;
                        //8000
                        //GB
                        case AthenaII_SubType.SUB_8000_8PORT:
                        case AthenaII_SubType.SUB_2800:
                        case AthenaII_SubType.SUB_3280:
                        case AthenaII_SubType.SUB_GB:
                        case AthenaII_SubType.SUB_320_TSI:
                        case AthenaII_SubType.SUB_320_HDSDI:
                            subChannels = 1;
                            break;
                        //320Preview
                        case AthenaII_SubType.SUB_320_PREVIEW:
                            //位置不同
                            if (sub.Channel == 0x01)
                            {
                                // A preview card in position 1 adds no IDs. In position 0 it adds
                                // four, slot * 4 through slot * 4 + 3; for example, slot 2 yields
                                // 8 through 11, the range that both channel positions would
                                // otherwise share.
                                subChannels = 0;
                            }
                            else
                            {
                                subChannels = 4;
                            }
                            break;
                        default:
                            // Sub-board types not listed above contribute no signals.
                            subChannels = 0;
                            break;
                    }
                    // IDs are consecutive from beginIndex: a two-channel card at slot 3, channel 1
                    // creates IDs 14 and 15.
                    for (y = 0; y < subChannels; y++)
                    {
                        SignalInfo signal = new SignalInfo();

                        signal.ID = beginIndex;
                        signal.SlotID = board.Slot;
                        signal.Type = sub.Type;
                        if (board.Type == AthenaII_MotherType.Input)
                        {
                            signal.Name = string.Format("signal{0}", signal.ID + 0x01);
                            SignalInfoList.Add(signal.ID, signal);
                        }
                        else if (board.Type == AthenaII_MotherType.TYPE_NETOUTBOARD)
                        {
                            // Port names are one-based; signal ID 14 is named "port15".
                            signal.Name = string.Format("port{0}", signal.ID + 0x01);
                            signal.IsValid = true;
                            // OutSignalInfoList and PhysicalIDScreenIDMapping are not cleared by
                            // this method, so an ID already present makes Add throw.
                            OutSignalInfoList.Add(signal.ID, signal);
                            // Each new output port starts with -1 in the physical-to-screen
                            // mapping.
                            AthenaIIInfo.PhysicalIDScreenIDMapping.Add(signal.ID, -1);

                            // For UHX and DEMOULDING applications each port also gets an Apollo
                            // entry, once per ID thanks to the ContainsKey guard. Its name uses
                            // the ID without adding one, so ID 14 becomes "port14".
                            if ((Services.AthenaIIService.CurrentApplicationType == ApplicationType.UHX
                                || Services.AthenaIIService.CurrentApplicationType == ApplicationType.DEMOULDING) && !ApolloOutputIDAndItemInfoMapping.ContainsKey(beginIndex))
                            {
                                ApolloOutputInfo outputInfo = new ApolloOutputInfo();
                                outputInfo.ID = beginIndex;
                                outputInfo.LogicalID = -1;
                                outputInfo.Type = signal.Type;
                                outputInfo.Name = String.Format("port{0}", outputInfo.ID);
                                ApolloOutputIDAndItemInfoMapping.Add(outputInfo.ID, outputInfo);
                            }
                        }
                        else if (board.Type == AthenaII_MotherType.AIDE)
                        {
                            signal.Name = string.Format("port{0}", signal.ID + 0x01);
                            signal.IsValid = true;

                            // AIDE boards feed the echo list and echo mapping the same way
                            // network-output boards feed the output list, each ID starting at -1.
                            EchoSignalInfoList.Add(signal.ID, signal);
                            AthenaIIInfo.EchoIDScreenIDMapping.Add(signal.ID, -1);
                        }

                        //320预览子卡初始化
                        if (board.ExType == AthenaII_MotherType.AIDE)
                        {
                            // This depends on the board's ExType, not its Type. It renames the
                            // same SignalInfo object already placed in the output or echo list;
                            // for example, ID 14 becomes "channel15" in both places.
                            signal.Name = "channel" + (beginIndex + 1);
                            signal.IsValid = true;
                            // 物理lD
                            signal.PID = beginIndex;
                            // beginIndex equals signal.ID at this point, so the guard keeps a
                            // preview ID from being added twice.
                            if (!Preview320SignalInfoList.ContainsKey(beginIndex))
                            {
                                Preview320SignalInfoList.Add(signal.ID, signal);
                            }
                        }                               

                        // Moves to the next consecutive ID for the following sub-channel of this
                        // card.
                        beginIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// DataLayer接收QueryScreenInfo数据响应
        /// 大屏列表信息
        /// </summary>
        /// <param name="bit">数据（已经剥离数据头）</param>
        public static void DataLayer_QueryScreenInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }
            // No try block here, so malformed XML or a missing count element reaches the caller.
            XElement root = XElement.Parse(bit.Content);

            XElement screens = root.Element("Screens");
            if (screens != null)
            {
                IEnumerable<XElement> sc =
                    from screenItem in screens.Elements("Screen")
                    select screenItem;
                foreach (var screen in sc)
                {
                    int id = (int)screen.Attribute("id");
                    // hnum, vnum, hgap and vgap are required elements; their int casts throw if
                    // any is absent.
                    int hnum = (int)screen.Element("hnum");
                    int vnum = (int)screen.Element("vnum");
                    int hgap = (int)screen.Element("hgap");
                    int vgap = (int)screen.Element("vgap");
                    // Screens with a zero or negative column or row count are skipped and get no
                    // ScreenInfo.
                    if (hnum > 0 && vnum > 0)
                    {
                        ScreenInfo info = new ScreenInfo();
                        info.ID = id;
                        // Names and URIs come from the ID: ID 0 gives "Screen1", and ID 12 gives
                        // the URI "200000012".
                        info.Name = string.Format("Screen{0}", info.ID+1);
                        info.URI=string.Format("2000000{0}",info.ID);
                        // Every screen receives the same fixed AthenaID.
                        info.AthenaID = "10000001";
                        info.HorizontalNumber = hnum;
                        info.VerticalNumber = vnum;
                        info.HorizontalGap = hgap;
                        info.VerticalGap = vgap;
                        // Each cell of the grid gets a logical ID: a 4 by 2 screen gets IDs 0
                        // through 7, each mapped to -1.
                        int singnalNum = hnum * vnum;
                        lock (info.LogicalIDPhysicalIDMappingLocker)
                        {
                            info.LogicalIDPhysicalIDMapping.Clear();

                            for (int i = 0; i < singnalNum; i++)
                            {
                                info.LogicalIDPhysicalIDMapping.Add(i, -1);
                            }

                        }
                        // ScreenIDScreenInfoMapping is not cleared here, so a screen ID that is
                        // already registered makes Add throw.
                        ScreenIDScreenInfoMapping.Add(info.ID, info);
                    }
                }
            }
        }

        /// <summary>
        /// DataLayer接收QueryScreenEnabled数据响应
        /// 大屏启用状态
        /// </summary>
        /// <param name="bit">数据（已经剥离数据头）</param>
        public static void DataLayer_QueryScreenEnabledResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }
            XElement root = XElement.Parse(bit.Content);

            XElement screens = root.Element("Screens");

            if (screens != null)
            {
                IEnumerable<XElement> sc =
                    from screenItem in screens.Elements("Screen")
                    select screenItem;
                foreach (var screen in sc)
                {
                    int id = (int)screen.Attribute("id");
                    // screen_en is required; a missing element makes the int cast throw.
                    int enabled=(int)screen.Element("screen_en");

                    // Unknown IDs are ignored, so this reply only has an effect after
                    // QueryScreenInfo has registered the screens.
                    if (ScreenIDScreenInfoMapping.ContainsKey(id))
                    {
                        ScreenInfo info = ScreenIDScreenInfoMapping[id];

                        // Only the value 1 enables a screen; 0, 2 or any other value disables it.
                        if (enabled == 1)
                        {
                            info.IsEnabled = true;
                        }
                        else
                        {
                            info.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DataLayer接收QueryScreenDetailInfo数据响应
        /// 大屏详细信息
        /// </summary>
        /// <param name="bit">数据（已经剥离数据头）</param>
        public static void DataLayer_QueryScreenDetailInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }
            XElement root = XElement.Parse(bit.Content);

            XElement screens = root.Element("Screens");

            if (screens != null)
            {
                IEnumerable<XElement> sc =
                    from screenItem in screens.Elements("Screen")
                    select screenItem;
                foreach (var screen in sc)
                {
                    int id = (int)screen.Attribute("id");
                    // An unknown screen ID is skipped, so screens listed after it are still
                    // updated.
                    if(!ScreenIDScreenInfoMapping.ContainsKey(id))
                    {
                        continue;
                    }
                    ScreenInfo info = ScreenIDScreenInfoMapping[id];
                    #region 屏属性
                    var smod = screen.Element("smod");
                    if (smod != null)
                    {
                        // The counts are overwritten, but the LogicalIDPhysicalIDMapping built in
                        // QueryScreenInfo is not resized to match.
                        info.HorizontalNumber = (int)smod.Element("hnum");
                        info.VerticalNumber = (int)smod.Element("vnum");
                        info.HorizontalGap = (int)smod.Element("hgap");
                        info.VerticalGap = (int)smod.Element("vgap");
                    }
                    #endregion
                    #region 显示设置
                    var display = screen.Element("display");
                    if (display != null)
                    {
                        // Once display is present, every dis_ element is required, and a missing
                        // one makes its cast throw.
                        info.TPix = (int)display.Element("dis_tpix");
                        info.TLine = (int)display.Element("dis_tline");
                        info.HWidth = (int)display.Element("dis_hwidth");
                        info.VWidth = (int)display.Element("dis_vwidth");
                        info.ACT_HPos = (int)display.Element("dis_act_hpos");
                        info.ACT_VPos = (int)display.Element("dis_act_vpos");
                        info.HorizontalPixel = (int)display.Element("dis_act_hsize");
                        info.VerticalPixel = (int)display.Element("dis_act_vsize");
                        info.Freq = (int)display.Element("dis_freq");
                        // The bool cast uses XmlConvert rules, so "true", "false", "1" and "0" are
                        // accepted and other text throws.
                        info.HPol = (bool)display.Element("dis_hpol");
                        info.VPol = (bool)display.Element("dis_vpol");
                        info.IsCan = (bool)display.Element("dis_iscan");
                        info.IsHPixMode = (bool)display.Element("dis_hpix_mode");
                        info.F0_BSize = (int)display.Element("dis_f0_bsize");
                        info.F1_TSize = (int)display.Element("dis_f1_tsize");
                    }
                    #endregion
                    #region 显示颜色
                    var col = screen.Element("scol");
                    if (col != null)
                    {
                        info.BottomColor = (int)col.Element("bottom_color");
                        info.NoSignalColor = (int)col.Element("nosignal_color");
                    }
                    #endregion
                    #region 扩展属性
                    var ext = screen.Element("ext");
                    if (ext != null)
                    {
                        var vmod = ext.Element("vmod");
                        if (vmod != null)
                        {
                            // Each enable attribute counts as on only when it equals 1.
                            info.VModeEnable = (int)vmod.Attribute("enable") == 1 ? true : false;
                            info.HorizontalVNumber = (int)vmod.Attribute("hnum");
                            info.VerticalVNumber = (int)vmod.Attribute("vnum");
                        }
                        var vpixel = ext.Element("vpixel");
                        if (vpixel != null)
                        {
                            info.VPixEnable = (int)vpixel.Attribute("enable") == 1 ? true : false;
                            info.VirtualWidth = (int)vpixel.Attribute("width");
                            info.VirtualHeight = (int)vpixel.Attribute("height");
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// DataLayer接收QueryScreenWindows数据响应
        /// 屏幕下窗口列表
        /// </summary>
        /// <param name="bit">数据（已经剥离数据头）</param>
        public static void DataLayer_QueryScreenWindowsResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }
            XElement root = XElement.Parse(bit.Content);

            XElement screens = root.Element("Screens");
            if (screens != null)
            {
                IEnumerable<XElement> sc =
                    from screenItem in screens.Elements("Screen")
                    select screenItem;
                foreach (var screen in sc)
                {
                    int id = (int)screen.Attribute("id");

                    // The lock is taken per screen, so other threads can read the window lists
                    // between screens.
                    lock (ScreenIDWindowItemsListLocker)
                    {
                        // An existing window dictionary is cleared in place and reused; otherwise
                        // one is created. The screen does not need to be in
                        // ScreenIDScreenInfoMapping.
                        if (ScreenIDWindowItemsList.ContainsKey(id))
                        {
                            ScreenIDWindowItemsList[id].Clear();
                        }
                        else
                        {
                            ScreenIDWindowItemsList.Add(id, new Dictionary<int, ScreenWinInfo>());
                        }


                        IEnumerable<XElement> wins =
                            from winItem in screen.Elements("Win")
                            select winItem;

                        foreach (XElement win in wins)
                        {
                            ScreenWinInfo winInfo = new ScreenWinInfo();
                            winInfo.ID = (int)win.Attribute("id");
                            // Window edges and source regions are read as doubles, unlike the
                            // integer color and border width.
                            winInfo.X0 = (double)win.Attribute("x0");
                            winInfo.X1 = (double)win.Attribute("x1");
                            winInfo.Y0 = (double)win.Attribute("y0");
                            winInfo.Y1 = (double)win.Attribute("y1");
                            winInfo.BColor = (int)win.Attribute("bcolor");
                            winInfo.BWidth = (int)win.Attribute("bwidth");

                            XElement src = win.Element("Src");
                            if (src != null)
                            {
                                winInfo.SourceInfo.ID = (int)src.Attribute("chn");
                                // When subChn is absent, SubID keeps the value ScreenWinInfo
                                // starts with.
                                XAttribute subChn = src.Attribute("subChn");
                                if (subChn != null)
                                {
                                    winInfo.SourceInfo.SubID = (int)src.Attribute("subChn");
                                }
                                winInfo.SourceInfo.HStart = (double)src.Attribute("hstart");
                                winInfo.SourceInfo.HSize = (double)src.Attribute("hsize");
                                winInfo.SourceInfo.VStart = (double)src.Attribute("vstart");
                                winInfo.SourceInfo.VSize = (double)src.Attribute("vsize");
                            }

                            // If a window ID repeats within a screen, the first one is kept and
                            // later ones are dropped.
                            if (!ScreenIDWindowItemsList[id].ContainsKey(winInfo.ID))
                            {
                                ScreenIDWindowItemsList[id].Add(winInfo.ID, winInfo);
                            }
                        }

                    }
                }
            }
        }
        #endregion
    }
}
