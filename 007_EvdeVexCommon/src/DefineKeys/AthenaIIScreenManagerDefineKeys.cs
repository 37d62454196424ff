namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// Athena-II屏幕管理定义类
    /// </summary>
    public class AthenaIIScreenManagerDefineKeys
    {
        /// <summary>
        /// 屏幕窗口图层最大值
        /// </summary>
        public static int ScreenWindowLayerMaxValue = 800;

        /// <summary>
        /// 屏幕窗口单卡最大开窗数量
        /// </summary>
        public static int ScreenWindowSingleCardMaxValue = 20;

        /// <summary>
        /// 输入接口信号宽度(像素)
        /// </summary>
        public static int InputCardSignalWidthPixel = 1920;

        /// <summary>
        /// 输入接口信号高度(像素)
        /// </summary>
        public static int InputCardSignalHeightPixel = 1080;
    }
}
