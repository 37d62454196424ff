/*
 * Ordinal values follow declaration order, not rate: BaudRate2400 is 7 and BaudRate4800 is 8,
 * after 115200.
 */
namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralBaudRateType
    {
        BaudRate9600,
        BaudRate14400,
        BaudRate19200,
        BaudRate38400,
        BaudRate56000,
        BaudRate57600,
        BaudRate115200,
        BaudRate2400,
        BaudRate4800
    }
}
