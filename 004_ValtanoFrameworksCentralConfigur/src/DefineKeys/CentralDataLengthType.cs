/*
 * Serial data-bit choices from 5 to 8; DataLength5 has value 0, not 5.
 */
namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralDataLengthType
    {
        DataLength5,
        DataLength6,
        DataLength7,
        DataLength8
    }
}
