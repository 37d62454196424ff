namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 场景信息实体
    /// </summary>
    public class SceneInfo
    {
        /// <summary>
        /// 信号标识
        /// </summary> 
        public int ID { get; set; }
        /// <summary>
        /// 屏体标识
        /// </summary>
        public int ScreenID { get; set; }
        /// <summary>
        /// 场景组标识
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 场景名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否已有色彩
        /// </summary>
        public bool IsColor { get; set; }
        /// <summary>
        /// 是否已有OSD
        /// </summary>
        public bool IsOSD { get; set; }
        /// <summary>
        /// 是否已有输入
        /// </summary>
        public bool IsInput { get; set; }
        /// <summary>
        ///场景缩略图源
        /// </summary>
        public byte[] ImageData { get; set; }

    }
}
