namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// 预览图片类型（预览图片头中的 ImageType）：子通道图片
    /// </summary>
    public enum ImageType
    {
        ImageType_SubChannel = 1
    }
}
