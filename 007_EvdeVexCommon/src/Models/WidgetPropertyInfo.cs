/*
 * Mirrors CentralUIItem without PanelID, PanelName, ID and Type: it keeps the layout, colours and
 * icons together with the device port, command and infrared targets.
 */
namespace EvdeVex.Common.Models
{
    public class WidgetPropertyInfo
    {
        public string Content { get; set; }

        public int WidthSize { get; set; }
        public int HeightSize { get; set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }
        public int FontSize { get; set; }
        public string ForeColor { get; set; }
        public string BackColor { get; set; }
        public string OverColor { get; set; }//悬浮
        public string ClickColor { get; set; }
        public string IncColor { get; set; } //加按钮
        public string DecColor { get; set; } //减按钮
        public string CornerRadius { get; set; }
        public int DeviceID { get; set; }
        public int PortID { get; set; }
        public int IconID { get; set; }
        public int IconID2 { get; set; }
        public int StyleID { get; set; }
        public string CMD { get; set; }
        public int InfraredFileID { get; set; }
        public int InfraredKeyID { get; set; }
        public string IconMargin { get; set; }
    }
}
