/*
 * Single-byte command codes, one per link type on a central control card.
 */
namespace EvdeVex.Common.DefineKeys
{
    public struct CentrolCardDefineKeys
    {
        public const byte SerialCmd = 0x11; // 卡上面有串口连接的设备
        public const byte InfraredCmd = 0x22; // 卡上面有红外连接的设置
        public const byte RelayCmd = 0x33; // 继电器
        public const byte KVMCmd = 0x54; // KVM
        public const byte IPCmd = 0x52; // IP
    }
}
