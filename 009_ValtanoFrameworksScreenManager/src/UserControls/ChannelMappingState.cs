/*
 * Two-state flag telling whether a channel mapping passed validation.
 */
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 通道映射是否有效
    /// </summary>
    public enum ChannelMappingState
    {
        NotValidate,
        Validate
    }
}
