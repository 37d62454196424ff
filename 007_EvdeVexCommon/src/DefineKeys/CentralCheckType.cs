/*
 * Serial parity options as codes 0 to 4; no parity is 4.
 */
namespace EvdeVex.Common.DefineKeys
{
    public enum CentralCheckType
    {
        Odd = 0,
        Even = 1,
        MarkHigh = 2,
        SpaceLow = 3,
        No = 4,
    }
}
