namespace EvdeVex.Common.Models.CentralConfig
{
    /// <summary>
    /// StringType is 0, so the zero default is plain text.
    /// </summary>
    public enum CommandType
    {
        StringType = 0,// 字符串
        Hexadecimal = 1// 16进制
    }
}
