namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 用户信息实体
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 是否已经记住密码
        /// </summary>
        public bool IsRemeberPassword { get; set; }
        /// <summary>
        /// 是否应该自动登陆
        /// </summary>
        public bool IsAutoLogin { get; set; }
        /// <summary>
        /// 用户类型
        /// </summary>
        public int UserType { get; set; }
    }
}
