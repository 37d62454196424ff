/*
 * Preview command strings; "start" and "stop" match the strings in OSDCruiseCommandType.
 */
namespace EvdeVex.Common.DefineKeys
{
    public struct PreviewCommandType
    {
        public const string StartPreview = "start";  // 启动预览
        public const string StopPreview = "stop"; // 停止预览
        public const string SetPreview = "set"; // 设置预览
    }
}
