/*
 * Integer message codes for central control, grouped by thousands: device network commands at
 * 1000, serial port at 2000, delay at 3000, learning at 4000.
 */
namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// 集控MESSAGE定义
    /// </summary>
    public class CentralMessageDefineKeys
    {
        #region Default Value

        /// <summary>
        /// Zero is reserved to mean no message.
        /// </summary>
        public const int MSG_NONE = 0;

        /*版本+RJ-45 */
        public const int MSG_QUERY_DEVICE_IP = 1000;
        public const int MSG_SET_DEVICE_IP = 1001;
        public const int MSG_SEND_CMD = 1002;
        public const int MSG_SET_DEVICE_MAC_IP = 1003;

        /*串口 */
        public const int MSG_SEND_SERIAL_CMD = 2000;
        /// <summary>
        /// Sets serial port properties, separate from sending a serial command.
        /// </summary>
        public const int MSG_SET_SERIAL_PROPERTY = 2001;

        /*延时7311 */
        public const int MSG_SEND_DELAY_HIGH = 3000; //为了应用层延时传多条命令
        public const int MSG_SEND_DELAY_LOW = 3001;

        public const int MSG_TO_LEARN = 4000;
        #endregion
    }
}
