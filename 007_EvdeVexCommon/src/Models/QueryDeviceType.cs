/*
 * Screen-related query kinds: page, base map, rename, delete and add screen.
 */
namespace EvdeVex.Common.Models
{
    public enum QueryDeviceType
    {
        Screen_ScreenPage,
        Screen_Basemap,
        Screen_Basemap_Rename,
        Screen_Basemap_Delete,
        Screen_AddScreen
    }
}
