namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 上次登陆信息实体
    /// </summary>
    public class LastLoginInfo
    {
        /// <summary>
        /// 登陆用户名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 登陆用户Host
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// 登陆用户端口
        /// </summary>
        public string Port { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public int  Language { get; set; }

    }
}
