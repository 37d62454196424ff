namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 端口IP通讯信息实体
    /// </summary>
    public class PortIPInfo
    {
        /// <summary>
        /// 端口标识
        /// </summary>
        public int PortID { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 子网掩码
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// 网关
        /// </summary>
        public string Gate { get; set; }

        /// <summary>
        /// 物理地址
        /// </summary>
        public string Mac { get; set; }

    }
}
