namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// OSD查询类型
    /// </summary>
    public struct AthenaIIOSDCruiseQueryType
    {
        /// <summary>
        /// 所有
        /// </summary>
        public static string QueryAll = "all";

        /// <summary>
        /// 列表
        /// </summary>
        public static string QueryList = "list";

        /// <summary>
        /// 详细
        /// </summary>
        public static string QueryDetail = "detail";
    }
}
