/*
 * Device chassis size codes, written as hex literals whose digits are only 0 or 1.
 */
namespace EvdeVex.Common.Models
{
    public enum AthenaII_ScaleType
    {
        //2U的设备
        Scale_2U = 0x0000,

        //4U的设备
        Scale_4U = 0x0001,

        //8U的设备
        Scale_8U = 0x0010,

        //14U的设备
        Scale_14U = 0x0011,

        //28U的设备
        Scale_28U = 0x0100,

        //28eU设备
        Scale_28eU = 0x0101,

        //摄像机没有板卡
        Scale_NO_BOARD = 0x1111,
        /// <summary>
        /// These are hex values, not binary values: Scale_56U is 0x0110 (272) and Scale_10U is
        /// 0x0111 (273), so numeric order does not follow chassis size.
        /// </summary>
        Scale_56U = 0x0110,
        Scale_Unknown = -1,
        Scale_10U = 0x0111,
        Scale_16U = 0x1000,
    }
}
