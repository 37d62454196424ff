/*
 * Severity of a popup message: info, warning or error.
 */
namespace EvdeVex.Common.Models
{
    //弹出消息树对话框类型
    public enum MessageInfoType
    {
        Info,
        Warn,
        Error
    }
}
