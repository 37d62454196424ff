namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    /// <summary>
    /// 状态类型
    /// </summary>
    public enum CentralStateEventType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 双稳态
        /// </summary>
        DoubleState = 1,

        /// <summary>
        /// 三稳态
        /// </summary>
        TripleState = 2,
    }
}
