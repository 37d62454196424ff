namespace EvdeVex.Common.Models.CentralConfig
{
    /// <summary>
    /// Protocols is 0, so the zero default is the common protocol choice.
    /// </summary>
    public enum ProtocolType
    {
        Protocols = 0,//常用协议
        Options = 1//自定义协议
    }
}
