/*
 * Serial parity choices (odd, even, mark, space or none), with Odd as value 0.
 */
namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralCheckType
    {
        Odd,
        Even,
        MarkHigh,
        SpaceLow,
        No
    }
}
