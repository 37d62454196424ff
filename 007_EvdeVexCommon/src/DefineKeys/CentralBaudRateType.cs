/*
 * Serial baud rate choices, stored as index codes.
 */
namespace EvdeVex.Common.DefineKeys
{
    public enum CentralBaudRateType
    {
        /// <summary>
        /// Codes are indexes, not rates, and not in rate order: BaudRate2400 is 7, BaudRate1200 is
        /// 9.
        /// </summary>
        BaudRate9600 = 0,
        BaudRate14400 = 1,
        BaudRate19200 = 2,
        BaudRate38400 = 3,
        BaudRate56000 = 4,
        BaudRate57600 = 5,
        BaudRate115200 = 6,
        BaudRate2400 = 7,
        BaudRate4800 = 8,
        BaudRate1200 = 9,
        BaudRate256000 = 10,
    }
}
