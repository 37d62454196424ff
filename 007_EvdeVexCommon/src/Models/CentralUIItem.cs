/*
 * Describes a panel widget with the same layout, colour and icon properties as
 * CentralConfigUIItem. Instead of host, protocol and parameters, it targets a device port through
 * DeviceID and PortID, a raw CMD string, and an infrared file and key; it has no copy helper.
 */
using System;
using System.Xml.Serialization;
using EvdeVex.Common.DefineKeys;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 中控UI部件属性
    /// </summary>
    public class CentralUIItem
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

        public int WidthSize { get; set; }
        public int HeightSize { get; set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }
        public int FontSize { get; set; }
        public string ForeColor { get; set; }
        public string BackColor { get; set; }
        public string OverColor { get; set; }//悬浮
        public string ClickColor { get; set; }//点击
        public string IncColor { get; set; } //加按钮
        public string DecColor { get; set; } //减按钮
        public string CornerRadius { get; set; }
        /// <summary>
        /// DeviceID and PortID point to a device and one of its ports, whose keys run from 0 to 15
        /// in a new CentralDevice; nothing here checks that they exist.
        /// </summary>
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
