/*
 * Command strings that start or stop an on-screen display cruise.
 */
namespace EvdeVex.Common.DefineKeys
{
    //巡航命令类型
    public struct OSDCruiseCommandType
    {
        public const string StartCruise = "start";  // 启动巡航
        public const string StopCruise = "stop"; // 停止巡航
    }
}
