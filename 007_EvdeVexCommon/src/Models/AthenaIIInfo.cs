/*
 * Holds the static description of a host: its scale, slot, channel and port counts, control-board
 * and software firmware details, and a list of IO boards that each carry FPGA and MCU details and
 * sub-boards. The nested objects and lists are created when their owner is constructed, so a new
 * info can be filled in member by member without null checks. The screen-mapping dictionaries are
 * public and each comes with its own lock object, which callers lock on themselves. BasemapImage
 * also turns its header fields and pixel data into one big-endian byte array for sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvdeVex.Common.DefineKeys.AthenaII;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// Apollo 逻辑通道静态属性；
    /// </summary>
    public class ApolloSignalMappingInfo
    {
        /// <summary>
        /// 逻辑信号编号；
        /// </summary>
        public int LogicalSignalID { get; set; }

        /// <summary>
        /// 逻辑信号名称；
        /// </summary>
        public string LogicalSignalName { get; set; }

        /// <summary>
        /// 物理信号编号；
        /// </summary>
        public int PhysicalSignalID { get; set; }

        /// <summary>
        /// 子通道编号；
        /// </summary>
        public int SubPhysicalSignalID { get; set; }
    }

    /// <summary>
    /// 主机——软件；
    /// </summary>
    public class AthenaII_Software
    {
        /// <summary>
        /// 软件版本；
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 软件构建时间；
        /// </summary>
        public string BuildTime { get; set; }
    }

    /// <summary>
    /// 主机——控制板卡
    /// </summary>
    public class AthenaII_ControlBoard
    {
        /// <summary>
        /// 主控板软件版本；
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 主控板卡软件构建时间；
        /// </summary>
        public string BuildTime { get; set; }

        /// <summary>
        /// 母板ID
        /// </summary>
        public string BackBoardID { get; set; }

        /// <summary>
        /// 交换板卡 ID
        /// </summary>
        public int SwitchBoardID { get; set; }

        /// <summary>
        /// 网口板卡 ID
        /// </summary>
        public int NetBoardID { get; set; }

        /// <summary>
        /// 预览 Port
        /// </summary>
        public int PreviewPort { get; set; }
    }

    /// <summary>
    /// 主机静态信息；
    /// </summary>
    public class AthenaII_Info
    {
        /// <summary>
        /// The scale starts as Scale_NO_BOARD and stays that way until whoever reads the host
        /// writes the real value.
        /// </summary>
        private AthenaII_ScaleType scale = AthenaII_ScaleType.Scale_NO_BOARD;
        /// <summary>
        /// 主机的规模类型；
        /// </summary>
        public AthenaII_ScaleType Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        /// <summary>
        /// 主机系统号；
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// This count and the input, output and network-port counts below all start at zero, so a
        /// fresh info reports no capacity until it is filled in.
        /// </summary>
        private int vSlotMaxValue = 0;
        /// <summary>
        /// 虚拟坑位个数；
        /// </summary>
        public int VSlotMaxValue
        {
            get { return vSlotMaxValue; }
            set { vSlotMaxValue = value; }
        }

        private int inputChannelMaxValue = 0;
        /// <summary>
        /// 输入通道个数；
        /// </summary>
        public int InputChannelMaxValue
        {
            get { return inputChannelMaxValue; }
            set { inputChannelMaxValue = value; }
        }

        private int outputChannelMaxValue = 0;
        /// <summary>
        /// 输出通道个数；
        /// </summary>
        public int OutputChannelMaxValue
        {
            get { return outputChannelMaxValue; }
            set { outputChannelMaxValue = value; }
        }

        private int netPortMaxValue = 0;
        /// <summary>
        /// 网口个数；
        /// </summary>
        public int NetPortMaxValue
        {
            get { return netPortMaxValue; }
            set { netPortMaxValue = value; }
        }

        /// <summary>
        /// Created eagerly so callers can set Version or BuildTime straight away; the setter can
        /// still replace it, and can even set it to null.
        /// </summary>
        private AthenaII_ControlBoard controlBoard = new AthenaII_ControlBoard();
        /// <summary>
        /// 主机控制板卡固件信息
        /// </summary>
        public AthenaII_ControlBoard ControlBoard
        {
            get { return controlBoard; }
            set { controlBoard = value; }
        }

        private AthenaII_Software software = new AthenaII_Software();
        /// <summary>
        /// 主机软件信息；
        /// </summary>
        public AthenaII_Software Software
        {
            get { return software; }
            set { software = value; }
        }

        /// <summary>
        /// Starts as an empty list. Replacing it through the setter swaps the whole list, so any
        /// reference a caller holds to the old list no longer sees changes.
        /// </summary>
        private List<AthenaII_IOBoard> ioBoardList = new List<AthenaII_IOBoard>();
        /// <summary>
        /// 输入/输出板卡列表；
        /// </summary>
        public List<AthenaII_IOBoard> IOBoardList
        {
            get { return ioBoardList; }
            set { ioBoardList = value; }
        }

        /// <summary>
        /// Defaults to 4 screens, not 0, unlike the other capacity values.
        /// </summary>
        private int screenCountMaxValue = 4;
        /// <summary>
        /// 支持最大屏幕数量
        /// </summary>
        public int ScreenCountMaxValue
        {
            get { return screenCountMaxValue; }
            set { screenCountMaxValue = value; }
        }
        /// <summary>
        /// 屏幕的编号与物理坑位的映射关系；
        /// </summary>
        public Dictionary<int/*物理坑位编号*/, int/*屏幕编号*/> PhysicalIDScreenIDMapping = new Dictionary<int, int>();
        /// <summary>
        /// This lock object pairs with PhysicalIDScreenIDMapping. The class never takes the lock
        /// itself, and Dictionary does not synchronize concurrent access, so every caller that
        /// touches the mapping from more than one thread must lock on this object.
        /// </summary>
        public object PhysicalIDScreenIDMappingLocker = new object();

        /// <summary>
        /// 会议系统中屏幕编号与回声编号的映射关系；
        /// </summary>
        public Dictionary<int/*会议回声编号*/, int/*屏幕编号*/> EchoIDScreenIDMapping = new Dictionary<int, int>();
        /// <summary>
        /// This lock object pairs with EchoIDScreenIDMapping in the same way; each of the two
        /// dictionaries has its own lock, so holding one does not protect the other.
        /// </summary>
        public object EchoIDScreenIDMappingLocker = new object();
    }

    /// <summary>
    /// 主机IO子板卡静态信息；
    /// </summary>
    public class AthenaII_IOSubBoard
    {
        /// <summary>
        /// A channel of -1 and a type of NO_CARD are the values a sub-board has before it is
        /// populated.
        /// </summary>
        private int channel = -1;
        private AthenaII_SubType type = AthenaII_SubType.NO_CARD;

        /// <summary>
        /// 子板编号；
        /// </summary>
        public int Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// 子板类型；
        /// </summary>
        public AthenaII_SubType Type
        {
            get { return type; }
            set { type = value; }
        }
    }

    /// <summary>
    /// 主机IO板卡静态信息；
    /// </summary>
    public class AthenaII_IOBoard
    {
        /// <summary>
        /// The slot starts at -1 and both board types start as None. The FPGA, MCU and sub-board
        /// list are created up front so their members can be assigned directly.
        /// </summary>
        private int slot = -1;
        private AthenaII_MotherType type = AthenaII_MotherType.None;
        private AthenaII_MotherType exType = AthenaII_MotherType.None;
        private AthenaII_IOBoard_FPGA fpga = new AthenaII_IOBoard_FPGA();
        private AthenaII_IOBoard_MCU mcu = new AthenaII_IOBoard_MCU();
        private List<AthenaII_IOSubBoard> subBoards = new List<AthenaII_IOSubBoard>();

        /// <summary>
        /// 板卡的逻辑坑位编号，该编号主要用于与主机上话数据结合，定位所属坑位。
        /// </summary>
        public int Slot
        {
            get { return slot; }
            set { slot = value; }
        }

        /// <summary>
        /// 板卡类型。
        /// </summary>
        public AthenaII_MotherType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 扩展板卡类型。
        /// </summary>
        public AthenaII_MotherType ExType
        {
            get { return exType; }
            set { exType = value; }
        }

        /// <summary>
        /// FPGA信息。
        /// </summary>
        public AthenaII_IOBoard_FPGA FPGA
        {
            get { return fpga; }
            set { fpga = value; }
        }

        /// <summary>
        /// MCU信息。
        /// </summary>
        public AthenaII_IOBoard_MCU MCU
        {
            get { return mcu; }
            set { mcu = value; }
        }

        /// <summary>
        /// 板卡所包含的子板集合。
        /// </summary>
        public List<AthenaII_IOSubBoard> SubBoards
        {
            get { return subBoards; }
            set { subBoards = value; }
        }
    }

    /// <summary>
    /// IO板卡FPGA静小静态信息；
    /// </summary>
    public class AthenaII_IOBoard_FPGA
    {
        /// <summary>
        /// The strings start empty rather than null, so reading Version or BuildTime before it is
        /// set gives an empty string, and Temperature reads 0.
        /// </summary>
        private string version = string.Empty;
        private string buildTime = string.Empty;
        private int temperature = 0;

        /// <summary>
        /// 固件版本。
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// 固件构建时间。
        /// </summary>
        public string BuildTime
        {
            get { return buildTime; }
            set { buildTime = value; }
        }

        /// <summary>
        /// 当前摄氏度。
        /// </summary>
        public int Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }
    }

    /// <summary>
    /// IO板卡MCU静小静态信息；
    /// </summary>
    public class AthenaII_IOBoard_MCU
    {
        /// <summary>
        /// The MCU starts with the same defaults as the FPGA: empty strings and a temperature of 0.
        /// </summary>
        private string version = string.Empty;
        private string buildTime = string.Empty;
        private int temperature = 0;

        /// <summary>
        /// 固件版本。
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// 固件构建时间。
        /// </summary>
        public string BuildTime
        {
            get { return buildTime; }
            set { buildTime = value; }
        }

        /// <summary>
        /// 当前摄氏度。
        /// </summary>
        public int Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }
    }

    /// <summary>
    /// 主机底图属性信息；
    /// </summary>
    public class BasemapImage
    {
        /// <summary>
        /// This is the size of the fixed header that ToBytes writes: 2 bytes each for ID and
        /// ImageType plus 4 bytes each for Width, Height, Length and PreLength, which is 20 bytes.
        /// ToBytes2 sizes its buffer with it too.
        /// </summary>
        private Int32 HeaderLength = 20;
        /// <summary>
        /// 底图全局编号；
        /// </summary>
        public UInt16 ID { get; set; }

        /// <summary>
        /// 底图类型；
        /// </summary>
        public UInt16 ImageType { get; set; }

        /// <summary>
        /// 图像宽度；
        /// </summary>
        public Int32 Width { get; set; }

        /// <summary>
        /// 图像高度；
        /// </summary>
        public Int32 Height { get; set; }

        /// <summary>
        /// 图像数据字节长度；
        /// </summary>
        public Int32 Length { get; set; }

        /// <summary>
        /// 图像数据流；
        /// </summary>
        public Byte[] Data { get; set; }

        /// <summary>
        /// 预览图像数据字节长度；
        /// </summary>
        public Int32 PreLength { get; set; }

        /// <summary>
        /// 预览数据流；
        /// </summary>
        public Byte[] PreviewData { get; set; }

        /// <summary>
        /// Builds a shorter layout that has no image type or preview: ID at bytes 0–1, Width at
        /// 2–5, Height at 6–9, Length at 10–13 and Data from byte 14. The buffer is still
        /// HeaderLength + Length long, so the bytes after the data stay zero. Data must not be null
        /// and must fit, or Array.Copy throws.
        /// </summary>
        public Byte[] ToBytes2()
        {
            // BitConverter returns bytes in host order; reversing them gives big-endian order on
            // little-endian machines. For example, a Width of 1920 (0x780) becomes 00 00 07 80.
            Byte[] idBytes = BitConverter.GetBytes(ID); Array.Reverse(idBytes);
            Byte[] widthBytes = BitConverter.GetBytes(Width); Array.Reverse(widthBytes);
            Byte[] heightBytes = BitConverter.GetBytes(Height); Array.Reverse(heightBytes);
            Byte[] lengthBytes = BitConverter.GetBytes(Length); Array.Reverse(lengthBytes);
            byte[] total = new byte[HeaderLength + Length];
            Array.Copy(idBytes, 0, total, 0, idBytes.Length);
            Array.Copy(widthBytes, 0, total, 2, widthBytes.Length);
            Array.Copy(heightBytes, 0, total, 6, heightBytes.Length);
            Array.Copy(lengthBytes, 0, total, 10, lengthBytes.Length);
            Array.Copy(Data, 0, total, 14, Data.Length);
            return total;
        }

        /// <summary>
        /// 转换成二进制；
        /// </summary>
        /// <returns></returns>
        public Byte[] ToBytes()
        {
            Byte[] idBytes = BitConverter.GetBytes(ID); Array.Reverse(idBytes);
            Byte[] typeBytes = BitConverter.GetBytes(ImageType); Array.Reverse(typeBytes);
            Byte[] widthBytes = BitConverter.GetBytes(Width); Array.Reverse(widthBytes);
            Byte[] heightBytes = BitConverter.GetBytes(Height); Array.Reverse(heightBytes);
            Byte[] lengthBytes = BitConverter.GetBytes(Length); Array.Reverse(lengthBytes);
            Byte[] preLengthBytes = BitConverter.GetBytes(PreLength); Array.Reverse(preLengthBytes);
            // The buffer size comes from the Length and PreLength properties, not from the arrays.
            // For example, Length 100 and PreLength 10 give 130 bytes. If the properties are
            // smaller than Data or PreviewData, the copies below throw.
            byte[] total = new byte[HeaderLength + Length + PreLength];
            Array.Copy(idBytes, 0, total, 0, idBytes.Length);
            Array.Copy(typeBytes, 0, total, 2, typeBytes.Length);
            Array.Copy(widthBytes, 0, total, 4, widthBytes.Length);
            Array.Copy(heightBytes, 0, total, 8, heightBytes.Length);
            Array.Copy(lengthBytes, 0, total, 12, lengthBytes.Length);
            Array.Copy(preLengthBytes, 0, total, 16, preLengthBytes.Length);
            Array.Copy(Data, 0, total, 20, Data.Length);
            // The preview is placed immediately after the image data, at an offset computed from
            // Data.Length. With 100 data bytes it fills bytes 120 onward.
            Array.Copy(PreviewData, 0, total, 20 + Data.Length, PreviewData.Length);
            return total;
        }
    }
}
