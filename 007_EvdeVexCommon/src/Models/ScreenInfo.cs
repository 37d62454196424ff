using System.Collections.Generic;



namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 屏体信息实体
    /// </summary>
    public class ScreenInfo
    {
        /// <summary>
        /// 屏体标识
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 屏体名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 屏体Uri
        /// </summary>
        public string URI { get; set; }
        /// <summary>
        /// 嵌入式标识
        /// </summary>
        public string AthenaID { get; set; }
        /// <summary>
        /// 是否已启用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 横向拼接显示箱体数
        /// </summary>
        public int HorizontalNumber { get; set; }
        /// <summary>
        /// 纵向拼接箱体数
        /// </summary>
        public int VerticalNumber { get; set; }
        /// <summary>
        /// 屏体宽度
        /// </summary>
        public double HorizontalPixel { get; set; }
        /// <summary>
        /// 屏体高度
        /// </summary>
        public double VerticalPixel { get; set; }
        /// <summary>
        /// 横向拼接间隔
        /// </summary>
        public int HorizontalGap { get; set; }
        /// <summary>
        /// 纵向拼接间隔
        /// </summary>
        public int VerticalGap { get; set; }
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
        /// 垂直极性
        /// </summary>
        public bool VPol { get; set; }
        /// <summary>
        /// These flags match IsCan and IsHPixMode on ScreenPixelInfo and ApolloOutputInfo. There,
        /// IsHPixMode is true for horizontal pixel mode and false for vertical line mode.
        /// </summary>
        public bool IsCan { get; set; }
        public bool IsHPixMode { get; set; }
        /// <summary>
        /// 前沿
        /// </summary>
        public int F0_BSize { get; set; }
        /// <summary>
        /// 后沿
        /// </summary>
        public int F1_TSize { get; set; }

        /// <summary>
        /// 底色
        /// </summary>
        public int BottomColor { get; set; }
        /// <summary>
        /// 该屏幕未有信号时的颜色
        /// </summary>
        public int NoSignalColor { get; set; }

        /// <summary>
        /// 回显接口卡ID类似slot0[H0]中的0即为ID
        /// </summary>
        public int EchoPortID { get; set; }
        /// <summary>
        /// 回显模式
        /// </summary>
        public int EchoMode { get; set; }
        /// <summary>
        /// 是否VModel模式
        /// </summary>
        public bool VModeEnable { get; set; }
        /// <summary>
        /// 是否垂直行
        /// </summary>
        public bool VPixEnable { get; set; }
        /// <summary>
        /// 一屏横向箱体数
        /// </summary>
        public int HorizontalVNumber { get; set; }
        /// <summary>
        /// 一屏纵向箱体数
        /// </summary>
        public int VerticalVNumber { get; set; }
        /// <summary>
        /// 虚拟宽度
        /// </summary>
        public int VirtualWidth { get; set; }
        /// <summary>
        /// 虚拟高度
        /// </summary>
        public int VirtualHeight { get; set; }

       /// <summary>
        /// 物理逻辑映射关系
       /// </summary>
        public Dictionary<int, int> LogicalIDPhysicalIDMapping = new Dictionary<int, int>();

        /// <summary>
        /// Both mapping dictionaries are public fields created non-null. Dictionary is not safe for
        /// concurrent writes, so a lock object only protects a mapping if every reader and writer
        /// locks on the same object. Add throws on a duplicate key, while the indexer overwrites
        /// the existing entry.
        /// </summary>
        public object LogicalIDPhysicalIDMappingLocker = new object();
        /// <summary>
        /// 逻辑ID与屏中图层ID的映射关系
        /// </summary>
        public Dictionary<int, string> ScreenItemIDNameMapping = new Dictionary<int, string>();

        public bool IsPreOperate { get; set; }
    }
}
