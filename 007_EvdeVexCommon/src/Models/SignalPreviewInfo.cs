

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 信号预览所需要的对象实体
    /// </summary>
    public class SignalPreviewInfo
    {
        /// <summary>
        /// 当前模板类型
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 子画面位置X
        /// </summary>
        public double XPos { get; set; }
        /// <summary>
        /// 子画面的位置Y
        /// </summary>
        public double YPos { get; set; }
        /// <summary>
        /// 子画面宽度
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 子画面高度
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// 通道显示位置(布局类型)
        /// </summary>
        public int chnPos { get; set; }
    }
    
}
