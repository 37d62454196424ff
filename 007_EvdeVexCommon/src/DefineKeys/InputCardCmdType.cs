/*
 * String values for the scope of an input card command.
 */
namespace EvdeVex.Common.DefineKeys
{
    public struct InputCardCmdType
    {
        public const string CMD_ALL = "all"; //输入发送命令操作类型，单个输入，多个输入
        public const string CMD_LIST = "list";
    }
}
