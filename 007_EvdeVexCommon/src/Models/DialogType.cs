/*
 * Two members: Type_NewScreen is 0 and Type_ModifyScreen is 1.
 */
namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 屏幕对话框用途：新建屏幕或修改屏幕
    /// </summary>
    public enum DialogType
    {
        Type_NewScreen,
        Type_ModifyScreen
    }
}
