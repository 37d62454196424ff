/*
 * Top-level card category of an AthenaII device; None and Reserved sit outside the other values.
 */
namespace EvdeVex.Common.DefineKeys.AthenaII
{
    /// <summary>
    /// AthenaII设备的大类型
    /// DeviceType -> MotherType -> SubType
    /// </summary>
    public enum AthenaII_MotherType
    {
        Input = 0,                  // 输入卡（含输入摄像机子卡）
        Output = 1,                 // 输出卡（含输出摄像机子卡）
        Echo = 3,                   // 预览卡（含预览摄像机子卡）
        Central = 4,                // 中控卡
        None = 255,                 // 摄像机卡
        Reserved = -1,              // 保留
        TYPE_NETOUTBOARD = 5,
        AIDE = 6,
        MASTER_BACK_BOARD = 7,
        /// <summary>
        /// CTL follows MASTER_BACK_BOARD = 7, so CTL is 8, ECHO_OUT 9, and so on up to XL at 17; a
        /// new member placed here shifts the rest.
        /// </summary>
        CTL,
        ECHO_OUT,
        MiniMother,
        Primary,
        RELAY,
        SWITCH,
        Second,
        BIDIRECTIONAL,
        Normal,
        XL,
    }
}
