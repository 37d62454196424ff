using System;
using System.Collections.Generic;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Frameworks.CentralConfigurationManager.Models
{
    /// <summary>
    ///  控件信息
    /// </summary>
    public class CentralWidgetInfo : ICloneable
    {
        /// <summary>
        /// 持有此控件的PANEL ID
        /// </summary>
        public int PanelID { get; set; } 
        /// <summary>
        /// 控件ID
        /// </summary>
        public int ID { get; set; } 
        /// <summary>
        /// 子控件的Info列表
        /// </summary>
        public List<CentralWidgetInfo> ChildrenInfoList=new List<CentralWidgetInfo>();
        /// <summary> 
        /// 控件名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 控件类型
        /// </summary>
        public CentralWidgetType WidgetType { get; set; }
        /// <summary>
        /// 宽度大小
        /// </summary>
        public int WidthSize { get; set; } 
        /// <summary>
        /// 高度大小
        /// </summary>
        public int HeightSize { get; set; }
        /// <summary>
        /// X位置
        /// </summary>
        public int PositionX { get; set; } 
        /// <summary>
        /// Y位置
        /// </summary>
        public int PositionY { get; set; } 
        /// <summary>
        /// 文字大小
        /// </summary>
        public int FontSize { get; set; }
        /// <summary>
        /// 文字颜色
        /// </summary>
        public string ForeColor { get; set; }
        /// <summary>  
        /// 背景颜色
        /// </summary>
        public string BackColor { get; set; } 
        /// <summary>   
        /// 正常图片
        /// </summary>
        public string BackImage { get; set; }  
        /// <summary>
        /// 滑过图片
        /// </summary>
        public string OverImage { get; set; } 
        /// <summary>
        /// 点击图片
        /// </summary>
        public string ClickImage { get; set; } 
        /// <summary>
        /// 圆角
        /// </summary>
        public string CornerRadius { get; set; } 
        /// <summary>
        /// 风格ID
        /// </summary>
        public int StyleID { get; set; } 
        /// <summary>
        /// 最小值
        /// </summary>
        public int MinValue { get; set; } 
        /// <summary>
        /// 最大值
        /// </summary>
        public int MaxValue { get; set; }
        /// <summary>
        /// 事件状态类型
        /// </summary>
        public CentralStateEventType EventType { get; set; }
        /// <summary>
        /// 图片状态类型
        /// </summary>
        public CentralImageStateType StateType { get; set; }
        /// <summary>
        /// 点击事件类型
        /// </summary>
        public CentralClickEventType ClickType { get; set; }
        /// <summary>
        /// 连接类型
        /// </summary>
        public CentralConnectionType ConnectionType { get; set; }
        /// <summary>
        /// Host
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }
        /// <summary>
        /// Slot
        /// </summary>
        public string Slot { get; set; }  
        /// <summary>
        /// 插槽卡类型
        /// </summary>
        public int CommandType { get; set; }
        /// <summary>
        /// 串口数据
        /// </summary>
        public string Command { get; set; } 
        /// <summary>
        /// 串口数据2
        /// </summary>
        public string Command2 { get; set; }
        /// <summary>
        /// 串口数据3
        /// </summary>
        public string Command3 { get; set; }
        /// <summary>
        /// 串口数据4
        /// </summary>
        public string Command4 { get; set; }
        /// <summary>
        /// 串口数据5
        /// </summary>
        public string Command5 { get; set; }
        /// <summary>
        /// 输入列表
        /// </summary>
        public List<CentralMatrixPortItem> InputList = null;
        /// <summary>
        /// 输出列表
        /// </summary>
        public List<CentralMatrixPortItem> OutputList = null;

        #region ICloneable 成员

        /// <summary>
        /// Returns a shallow copy typed as object, so callers must cast it back to
        /// CentralWidgetInfo.
        /// </summary>
        public object Clone()
        {
            // Ints, enums and strings are copied by value. ChildrenInfoList, InputList and
            // OutputList stay shared with the original, so adding to a clone's list also changes
            // the source widget.
            return this.MemberwiseClone();
        }

        #endregion
    }

}
