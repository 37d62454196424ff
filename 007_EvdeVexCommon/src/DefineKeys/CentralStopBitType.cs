/*
 * Serial stop bit count, coded as one or two stop bits minus one.
 */
namespace EvdeVex.Common.DefineKeys
{
    public enum CentralStopBitType
    {
        StopBit1 = 0,
        StopBit2 = 1
    }
}
