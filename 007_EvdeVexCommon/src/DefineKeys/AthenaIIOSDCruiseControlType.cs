namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// OSD 巡航操作：值为 AthenaIIService 在 OnUpdateOSDCruiseComplete 中报告的操作号（3 删除，5 启动/停止）
    /// </summary>
    public enum AthenaIIOSDCruiseControlType
    {
        Delete = 3,
        Stop = 5
    }
}
