namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 分辨率模式：普通、高像素、隔行（对应 LocalResolutionInfo 的三个列表）
    /// </summary>
    public enum PixelModeType
    {
        NormalPixel,
        HighPixel,
        InterlacedPixel
    }
}
