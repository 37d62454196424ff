namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 屏体动态墙布局信息实体
    /// </summary>
    public class ScreenBasemapInfo
    {
        /// <summary>
        /// 屏体ID
        /// </summary>
        public int ScreenID { get; set; }
        /// <summary>
        /// 是否启动
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 开始行
        /// </summary>
        public int StartRow { get; set; }
        /// <summary>
        /// 开始列
        /// </summary>
        public int StartColumn { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }
    }
}
