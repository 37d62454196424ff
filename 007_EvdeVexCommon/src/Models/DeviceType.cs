/*
 * Kinds of device; None is 0, the value an unassigned field defaults to.
 */
namespace EvdeVex.Common.Models
{
    public enum DeviceType
    {
        None = 0,
        Athena,
        Matrix,
        Screen,
        Titans,
        SERVER,
        CLIENT,
    }
}
