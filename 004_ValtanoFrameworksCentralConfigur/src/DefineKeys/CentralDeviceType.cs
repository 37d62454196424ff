/*
 * Device kinds: serial, relay or infrared; SerialType is the zero default.
 */
namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralDeviceType
    {
        SerialType,
        RelayType,
        InfraredType
    }
}
