/*
 * Widget kinds for a central control panel, with explicit values.
 */
namespace EvdeVex.Common.DefineKeys
{
    // 3011 按键的一般类型
    public enum CentralWidgetType
    {
        NormalButton = 0x00,
        Border = 0x01,
        Text = 0x02,
        Image = 0x03,
        CheckButton = 0x04,
        Slider = 0x05,
        NormalButtonEx = 6, // 3019

        Group = 0x0a,
        /// <summary>
        /// SideMenu follows Group = 0x0a, so SideMenu is 11 and TopMenu is 12.
        /// </summary>
        SideMenu,
        TopMenu,
    }
}
