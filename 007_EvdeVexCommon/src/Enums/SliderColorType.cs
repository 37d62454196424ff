/*
 * Eight members, numbered 0 (Black) to 7 (White) in declaration order.
 */
namespace EvdeVex.Common.Enums
{
    /// <summary>
    /// 输出测试的纯色
    /// </summary>
    public enum SliderColorType
    {
        Black,
        Red,
        Lime,
        Blue,
        Yellow,
        Magenta,
        Cyan,
        White
    }
}
