/*
 * Plain, cloneable record of one widget's saved settings. It holds the panel and ID, type, size
 * and position, look, value range, event and connection settings, up to five command strings,
 * child widgets, and the matrix input and output port lists.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.MVVM;
using Valtano.Utilitys.CentralConfigurationTool.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.Models
{
    public class CentralWidgetInfo : System.ICloneable
    {
        public int PanelID { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public CentralWidgetType WidgetType { get; set; }
        public int WidthSize { get; set; }
        public int HeightSize { get; set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }

        //Common Property
        public int FontSize { get; set; }
        public string ForeColor { get; set; }
        public string BackColor { get; set; }
        public string BackImage { get; set; }
        public string OverImage { get; set; }
        public string ClickImage { get; set; }
        public string CornerRadius { get; set; }
        public int StyleID { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public CentralStateEventType EventType { get; set; }
        public CentralImageStateType StateType { get; set; }
        public CentralClickEventType ClickType { get; set; }
        public CentralConnectionType ConnectionType { get; set; }
        public string Host { get; set; }
        public string Port { get; set; }
        public string Slot { get; set; }
        public int CommandType { get; set; }
        public string Command { get; set; }
        public string Command2 { get; set; }
        public string Command3 { get; set; }
        public string Command4 { get; set; }
        public string Command5 { get; set; }

        /// <summary>
        /// Starts as an empty list and is a public field rather than a property.
        /// </summary>
        public List<CentralWidgetInfo> ChildrenInfoList = new List<CentralWidgetInfo>();

        /// <summary>
        /// Both port lists start null until assigned, unlike ChildrenInfoList.
        /// </summary>
        public List<CentralMatrixPortItem> InputList;   //매트릭스 입력
        public List<CentralMatrixPortItem> OutputList;  //매트릭스 출력

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value and string members are copied, but the clone
        /// shares ChildrenInfoList, InputList and OutputList with the original, so adding to or
        /// removing from one of those lists shows in both.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
