/*
 * Kind of central control link: serial (232/485), relay, or infrared.
 */
namespace EvdeVex.Common.DefineKeys
{
    public enum CentralDeviceType
    {
        SerialType = 0,//232和485
        RelayType = 1,//继电器
        InfraredType = 2,//红外
    }
}
