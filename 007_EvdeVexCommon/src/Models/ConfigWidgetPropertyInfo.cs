/*
 * Holds the same widget properties as CentralConfigUIItem except PanelID, PanelName, ID and Type,
 * so it describes how a widget looks and what it sends without saying where it sits. Nothing here
 * copies values to or from the full item.
 */
namespace EvdeVex.Common.Models
{
    public class ConfigWidgetPropertyInfo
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

        public int IconID { get; set; }
        public int IconID2 { get; set; }
        public int StyleID { get; set; }
        public string IconMargin { get; set; }

        public string Host { get; set; }

        public string Port { get; set; }

        /// <summary>
        /// The protocol and command types decide how Command, Command2 and Param1 to Param10 are
        /// read, just as in CentralConfigUIItem.
        /// </summary>
        public CentralConfig.ProtocolType Type_Protocol { get; set; }
        public CentralConfig.CommandType Type_Command { get; set; }
        public string Command { get; set; }
        public string Command2 { get; set; }
        public int ProtocolID { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        public string Param5 { get; set; }
        public string Param6 { get; set; }
        public string Param7 { get; set; }
        public string Param8 { get; set; }
        public string Param9 { get; set; }
        public string Param10 { get; set; }
    }
}
