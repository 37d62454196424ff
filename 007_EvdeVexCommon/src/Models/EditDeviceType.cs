/*
 * Edit actions on a device: rename or delete.
 */
namespace EvdeVex.Common.Models
{
    public enum EditDeviceType
    {
        Rename,
        Delete
    }
}
