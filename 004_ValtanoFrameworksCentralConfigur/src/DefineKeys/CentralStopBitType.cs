namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    /// <summary>
    /// 停止位类型
    /// </summary>
    public enum CentralStopBitType
    {
        /// <summary>
        /// 停止位1
        /// </summary>
        StopBit1 = 0,

        /// <summary>
        /// 停止位2
        /// </summary>
        StopBit2 = 1
    }
}
