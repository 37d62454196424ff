/*
 * Names the axis used to scale the wall, or none.
 */
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 屏幕墙按宽度（水平）或高度（垂直）缩放
    /// </summary>
    public enum RatioType
    {
        NULL,
        HorizontalRatio,
        VerticalRatio
    }
}
