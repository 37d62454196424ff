namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// 板卡的颜色定义
    /// </summary>
    public struct AthenaIIInputCardColorDefineKeys
    {
        #region Param

        /// <summary>
        /// 插槽0的颜色
        /// </summary>
        public static string SlotZeroColor = "#FFE31A17";

        /// <summary>
        /// 插槽1的颜色
        /// </summary>
        public static string SlotOneColor = "#FF0516FB";

        /// <summary>
        /// 插槽2的颜色
        /// </summary>
        public static string SlotTwoColor = "#FFCFC90F";

        /// <summary>
        /// 插槽3的颜色
        /// </summary>
        public static string SlotThreeColor = "#FF20C6D0";

        /// <summary>
        /// 插槽4的颜色
        /// </summary>
        public static string SlotFourColor = "#FFEC04B2";

        /// <summary>
        /// 插槽5的颜色
        /// </summary>
        public static string SlotFiveColor = "#FFCA9605";

        /// <summary>
        /// 插槽6的颜色
        /// </summary>
        public static string SlotSixColor = "#FFAB06F5";

        /// <summary>
        /// 插槽7的颜色
        /// </summary>
        public static string SlotSevenColor = "#FF03815D";

        /// <summary>
        /// 插槽8的颜色
        /// </summary>
        public static string SlotEightColor = "#FF2EB43D";

        /// <summary>
        /// 插槽9的颜色
        /// </summary>
        public static string SlotNineColor = "#FF71699B";

        /// <summary>
        /// 插槽10的颜色
        /// </summary>
        public static string SlotTenColor = "#FF71699B";

        /// <summary>
        /// 插槽11的颜色
        /// </summary>
        public static string SlotEleColor = "#FF71699B";

        /// <summary>
        /// 插槽12的颜色
        /// </summary>
        public static string SlotTwelColor = "#FF71699B";

        /// <summary>
        /// 插槽13的颜色
        /// </summary>
        public static string SlotThireTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽14的颜色
        /// </summary>
        public static string SlotfourTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽15的颜色
        /// </summary>
        public static string SlotFifTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽16的颜色
        /// </summary>
        public static string SlotSixTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽17的颜色
        /// </summary>
        public static string SlotSevenTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽18的颜色
        /// </summary>
        public static string SlotEightTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽19的颜色
        /// </summary>
        public static string SlotNineTeenColor = "#FF71699B";

        /// <summary>
        /// 插槽20的颜色
        /// </summary>
        public static string SlotTweltyColor = "#FF71699B";

        #endregion
    }
}
