using System;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 输出接口卡通道信息实体
    /// </summary>
    public class ApolloOutputInfo
    {
        /// <summary>
        /// 输出信息标识
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 输出端口名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 输出端口逻辑ID
        /// </summary>
        public int LogicalID { get; set; }
        /// <summary>
        /// 水平模式
        /// </summary>
        public double HorizontalPixel { get; set; }
        /// <summary>
        /// 垂直模式
        /// </summary>
        public double VerticalPixel { get; set; }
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
        /// The same timing fields and IsCan/IsHPixMode flags also appear on ScreenPixelInfo,
        /// ScreenPixelItemInfo and ScreenInfo. Keep the sets matching when adding or renaming a
        /// field here.
        /// </summary>
        public bool IsCan { get; set; }
        /// <summary>
        /// 模式类型 true:水平像素 false:垂直行 
        /// </summary>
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
        /// 输出端口类型
        /// </summary>
        public EvdeVex.Common.DefineKeys.AthenaII.AthenaII_SubType Type { get; set; }
    }
}
