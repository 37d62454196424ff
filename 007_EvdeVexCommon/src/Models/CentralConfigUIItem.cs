/*
 * Describes one control-panel widget: which panel it sits on, its layout and colours, its icons,
 * and the network target, protocol, commands and up to ten parameters it sends. CopySelf assigns
 * every one of these properties from one item onto another. Every member is a value type, an enum
 * or an immutable string, so after a copy the two items share no mutable state.
 */
using System;
using System.Xml.Serialization;
using EvdeVex.Common.DefineKeys;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 中控UI部件属性
    /// </summary>
    public class CentralConfigUIItem
    {
        /// <summary>
        /// 属于哪个面板ID
        /// </summary>
        public int PanelID { get; set; }

        /// <summary>
        /// 属于哪个界面名称
        /// </summary>
        public string PanelName { get; set; }

        /// <summary>
        /// 唯一ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 部件类型
        /// </summary>
        public CentralWidgetType Type { get; set; }

        /// <summary>
        /// Size, position and font size are plain ints; nothing here checks their range or units.
        /// </summary>
        public int WidthSize { get; set; }
        public int HeightSize { get; set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }
        public int FontSize { get; set; }
        /// <summary>
        /// Colours and the corner radius are kept as strings, so their format is whatever the
        /// writer and the reader agree on; nothing here parses them.
        /// </summary>
        public string ForeColor { get; set; }
        public string BackColor { get; set; }
        public string OverColor { get; set; }//悬浮
        public string ClickColor { get; set; }//点击
        public string IncColor { get; set; } //加按钮
        public string DecColor { get; set; } //减按钮
        public string CornerRadius { get; set; }

        /// <summary>
        /// IconID and IconID2 give two icon slots and StyleID picks a style; all three are
        /// unvalidated ints.
        /// </summary>
        public int IconID { get; set; }
        public int IconID2 { get; set; }
        public int StyleID { get; set; }
        public string IconMargin { get; set; }
 
        /// <summary>
        /// Host and Port are both strings, so the port number is not parsed or range-checked here.
        /// </summary>
        public string Host { get; set; }

        public string Port { get; set; }

        /// <summary>
        /// The protocol and command enums choose how Command, Command2 and the ten generic
        /// parameters are read; this class only stores them.
        /// </summary>
        public CentralConfig.ProtocolType Type_Protocol { get; set; }
        public CentralConfig.CommandType Type_Command { get; set; }
        public string Command { get; set; }
        public string Command2 { get; set; }
        public int ProtocolID { get; set; }
        /// <summary>
        /// Param1 to Param10 are untyped slots whose meaning depends on the protocol and command
        /// type chosen above.
        /// </summary>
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

        /// <summary>
        /// Copies all 38 properties one by one from uiItem into desUIItem, overwriting the
        /// destination's values. A property added to the class later is not copied unless it is
        /// also added here. A null argument causes a NullReferenceException.
        /// </summary>
        public static void CopySelf(CentralConfigUIItem uiItem, CentralConfigUIItem desUIItem)
        {
           desUIItem.ID = uiItem.ID;
            desUIItem.PanelID = uiItem.PanelID;
            desUIItem.PanelName = uiItem.PanelName;
            desUIItem.BackColor = uiItem.BackColor;
            desUIItem.ClickColor = uiItem.ClickColor;
            desUIItem.Command = uiItem.Command;
            desUIItem.Command2 = uiItem.Command2;
            desUIItem.Content = uiItem.Content;
            desUIItem.CornerRadius = uiItem.CornerRadius;
            desUIItem.DecColor = uiItem.DecColor;
            desUIItem.FontSize = uiItem.FontSize;
            desUIItem.ForeColor = uiItem.ForeColor;
            desUIItem.HeightSize = uiItem.HeightSize;
            desUIItem.Host = uiItem.Host;
            desUIItem.Port = uiItem.Port;
            desUIItem.IconID = uiItem.IconID;
            desUIItem.IconID2 = uiItem.IconID2;
            desUIItem.IconMargin = uiItem.IconMargin;
            desUIItem.IncColor = uiItem.IncColor;
            desUIItem.OverColor = uiItem.OverColor;
            desUIItem.Param1 = uiItem.Param1;
            desUIItem.Param2 = uiItem.Param2;
            desUIItem.Param3 = uiItem.Param3;
            desUIItem.Param4 = uiItem.Param4;
            desUIItem.Param5 = uiItem.Param5;
            desUIItem.Param6 = uiItem.Param6;
            desUIItem.Param7 = uiItem.Param7;
            desUIItem.Param8 = uiItem.Param8;
            desUIItem.Param9 = uiItem.Param9;
            desUIItem.Param10 = uiItem.Param10;
            desUIItem.PositionX = uiItem.PositionX;
            desUIItem.PositionY = uiItem.PositionY;
            desUIItem.ProtocolID = uiItem.ProtocolID;
            desUIItem.StyleID = uiItem.StyleID;
            desUIItem.Type = uiItem.Type;
            desUIItem.Type_Command = uiItem.Type_Command;
            desUIItem.Type_Protocol = uiItem.Type_Protocol;
            desUIItem.WidthSize = uiItem.WidthSize;
        }
    }
}
