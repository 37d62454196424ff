namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 底图信息实体
    /// </summary>
    public class BasemapInfo
    {
        /// <summary>
        /// 底图ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 底图名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 底图图片原始数据
        /// </summary>
        public byte[] ImageSource { get; set; }
    }
}
