namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// OSD 巡航操作：值不同于 AthenaIIService 在 OnUpdateOSDCruiseComplete 中报告的操作号（2 新建，3 删除，4 编辑，5 启动/停止），
    /// 这些回复是巡航列表唯一的刷新
    /// </summary>
    public enum AthenaIIOSDCruiseControlType
    {
        Delete,
        Stop
    }
}
