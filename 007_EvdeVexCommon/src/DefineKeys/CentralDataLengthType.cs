/*
 * Serial data bit count, coded as bits minus five; DataLength8 is 3.
 */
namespace EvdeVex.Common.DefineKeys
{
    public enum CentralDataLengthType
    {
        DataLength5 = 0,
        DataLength6 = 1,
        DataLength7 = 2,
        DataLength8 = 3
    }
}
