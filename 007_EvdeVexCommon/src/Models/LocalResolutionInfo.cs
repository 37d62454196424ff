using System.Collections.Generic;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// This groups resolution presets into three lists: progressive, high-bandwidth and interlaced.
    /// Each list starts empty rather than null.
    /// </summary>
    public class LocalResolutionInfo
    {
        List<ScreenPixelInfo> nomalPixelInfoList = new List<ScreenPixelInfo>();
        /// <summary>
        /// 逐行分辨率
        /// </summary>
        public List<ScreenPixelInfo> NomalPixelInfoList { get { return nomalPixelInfoList; } set { nomalPixelInfoList = value; } }

        List<ScreenPixelInfo> highPixelInfoList = new List<ScreenPixelInfo>();
        /// <summary>
        /// 高带宽
        /// </summary>
        public List<ScreenPixelInfo> HighPixelInfoList { get { return highPixelInfoList; } set { highPixelInfoList = value; } }

        List<ScreenPixelInfo> interlacedPixelInfoList = new List<ScreenPixelInfo>();
        /// <summary>
        /// 隔行扫描
        /// </summary>
        public List<ScreenPixelInfo> InterlacedPixelInfoList { get { return interlacedPixelInfoList; } set { interlacedPixelInfoList = value; } }

        /// <summary>
        /// Each string key maps to a list of refresh rates for interlaced presets. Keys are
        /// compared case-sensitively, and the indexer throws KeyNotFoundException for a missing
        /// key, so use TryGetValue when a key may be absent.
        /// </summary>
        Dictionary<string, List<int>> interlacedRateMapping = new Dictionary<string, List<int>>();
        /// <summary>
        /// 隔行扫描刷新率
        /// </summary>
        public Dictionary<string, List<int>> InterlacedRateMapping { get { return interlacedRateMapping; } set { interlacedRateMapping = value; } }

    }

    /// <summary>
    /// This is one preset: its size and mode flags sit here, and its timing variants sit in
    /// PixelItemList.
    /// </summary>
    public class ScreenPixelInfo
    {
        /// <summary>
        /// 屏体ID
        /// </summary>
        public int ScreenID { get; set; }
        /// <summary>
        /// 屏体名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 水平模式
        /// </summary>
        public double HorizontalPixel { get; set; }
        /// <summary>
        /// 垂直模式
        /// </summary>
        public double VerticalPixel { get; set; }
        public bool IsCan { get; set; }
        /// <summary>
        /// 模式类型 true:水平像素 false:垂直行 
        /// </summary>
        public bool IsHPixMode { get; set; }
        /// <summary>
        /// This starts empty, not null.
        /// </summary>
        List<ScreenPixelItemInfo> pixelItemList = new List<ScreenPixelItemInfo>();
        public List<ScreenPixelItemInfo> PixelItemList { get { return pixelItemList; } set { pixelItemList = value; } }

    }

    /// <summary>
    /// These are the timing values of one variant. The same fields appear on ScreenInfo and
    /// ApolloOutputInfo, so values move between them field by field.
    /// </summary>
    public class ScreenPixelItemInfo
    {
        /// <summary>
        /// 一个水平方向中包含的像素时钟数
        /// </summary>
        public int TPix { get; set; }
        /// <summary>
        /// 包含的行时钟数
        /// </summary>
        public int TLine { get; set; }
        /// <summary>
        /// 水平帧宽
        /// </summary>
        public int HWidth { get; set; }
        /// <summary>
        /// 垂直帧宽
        /// </summary>
        public int VWidth { get; set; }
        /// <summary>
        /// 水平起始位置
        /// </summary>
        public int ACT_HPos { get; set; }
        /// <summary>
        /// 垂直起始位置
        /// </summary>
        public int ACT_VPos { get; set; }
        /// <summary>
        /// 刷新率
        /// </summary>
        public int Freq { get; set; }
        /// <summary>
        /// 水平极性
        /// </summary>
        public bool HPol { get; set; }
        /// <summary>
        /// -垂直极性
        /// </summary>
        public bool VPol { get; set; }
        /// <summary>
        /// 前沿
        /// </summary>
        public int F0_BSize { get; set; }
        /// <summary>
        /// 后沿
        /// </summary>
        public int F1_TSize { get; set; }
    }
}
