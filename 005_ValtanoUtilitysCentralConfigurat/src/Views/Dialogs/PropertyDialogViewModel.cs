/*
 * Holds an editable copy of one widget's properties for a property dialog and converts it to and
 * from CentralWidgetInfo. Init copies every value from a CentralWidgetInfo. It then shows one of
 * six property panels by widget type and turns the state-event, click and connection enums into
 * integer indices. SavePropertyInfo does the reverse: it copies the current values into a new
 * CentralWidgetInfo and rebuilds those three enums from the indices. Each setter raises a change
 * notification by a literal property name, so bindings see each assignment, including those Init
 * makes. Calling SavePropertyInfo without Init returns the field defaults below.
 */
using System;
using System.Windows;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// PropertyDialogViewModel
    /// </summary>
    public class PropertyDialogViewModel : BindableBase
    {

        #region 字段

        /// <summary>
        /// No initializer, so this holds the enum's default value until Init or a binding assigns
        /// WidgetType.
        /// </summary>
        private CentralWidgetType widgetType;

        /// <summary>
        /// Default title; Init never changes it.
        /// </summary>
        string titleTxt = "控件属性";

        /// <summary>
        /// panelID and id start at -1 and keep that value only if neither Init nor a binding sets
        /// them; SavePropertyInfo writes whatever is held.
        /// </summary>
        int panelID = -1;

        string name = string.Empty;

        int id = -1;

        /// <summary>
        /// Width, height and font size defaults matter only before Init, which replaces them with
        /// the widget's values.
        /// </summary>
        int widthSize = 100;

        int heightSize = 40;

        int fontSize = 15;

        /// <summary>
        /// Both colours start with the same hex string. They are kept as text, never parsed here,
        /// and passed through unchanged in both directions.
        /// </summary>
        string foreColor = "#FFDA2509";

        string backColor = "#FFDA2509";

        /// <summary>
        /// The corner radius is also text and is copied as is in both directions, with no numeric
        /// check.
        /// </summary>
        string cornerRadius = "5";

        string backImage = string.Empty;

        string overImage = string.Empty;

        string clickImage = string.Empty;

        /// <summary>
        /// The position fields have no initializer and start at 0.
        /// </summary>
        int positionX;
        int positionY;

        /// <summary>
        /// styleID, minValue and maxValue start at 0 and are copied straight through; nothing here
        /// compares minValue with maxValue.
        /// </summary>
        int styleID;
        int minValue;
        int maxValue;
        /// <summary>
        /// eventType, clickType and connectionType are the enum forms that Init turns into stateID,
        /// eventID and deviceTypeID. stateType has its own default and has no index counterpart.
        /// </summary>
        CentralStateEventType eventType;
        CentralImageStateType stateType = CentralImageStateType.OneState;
        CentralClickEventType clickType;
        CentralConnectionType connectionType;

        /// <summary>
        /// These are integer indices for the three enums above. After Init they, not the enum
        /// fields, decide what SavePropertyInfo saves whenever they hold a known value.
        /// </summary>
        int stateID;
        int eventID;
        int deviceTypeID;


        /// <summary>
        /// Connection settings are kept as strings; port and slot are not parsed here.
        /// </summary>
        string host = string.Empty;
        string port = string.Empty;
        string slot = string.Empty;

        /// <summary>
        /// commandType and the five command strings are copied one to one between this class and
        /// CentralWidgetInfo, with no transformation.
        /// </summary>
        int commandType;
        string command = string.Empty;
        string command2 = string.Empty;
        string command3 = string.Empty;
        string command4 = string.Empty;
        string command5 = string.Empty;

        /// <summary>
        /// All panels start collapsed, so nothing shows until Init picks one for a listed widget
        /// type.
        /// </summary>
        Visibility textVisible = Visibility.Collapsed;
        Visibility borderVisible = Visibility.Collapsed;
        Visibility stateVisible = Visibility.Collapsed;
        Visibility clickVisible = Visibility.Collapsed;
        Visibility sliderVisible = Visibility.Collapsed;
        Visibility matrixVisible = Visibility.Collapsed;
        #endregion end

        #region 属性

        /// <summary>
        /// 标题
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            // Every setter raises OnPropertyChanged with a literal name, so renaming a property
            // also needs the string renamed or bound controls stop updating.
            set { titleTxt = value; OnPropertyChanged("TitleTxt"); }
        }

        /// <summary>
        /// PanelID
        /// </summary>
        public int PanelID
        {
            get { return panelID; }
            set
            {
                panelID = value;
                OnPropertyChanged("PanelID");
            }
        }

        /// <summary>
        /// 按钮名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// 控件类型
        /// </summary>
        public CentralWidgetType WidgetType
        {
            get { return widgetType; }
            set
            {
                // Setting WidgetType only stores and notifies; the panel visibilities change only
                // inside Init.
                widgetType = value;
                OnPropertyChanged("WidgetType");
            }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public int WidthSize
        {
            get { return widthSize; }
            set
            {
                widthSize = value;
                OnPropertyChanged("WidthSize");
            }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int HeightSize
        {
            get { return heightSize; }
            set
            {
                heightSize = value;
                OnPropertyChanged("HeightSize");
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize
        {
            get { return fontSize; }
            set
            {
                fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// X坐标
        /// </summary>
        public int PositionX
        {
            get { return positionX; }
            set
            {
                positionX = value; OnPropertyChanged("PositionX");
            }
        }

        /// <summary>
        /// Y坐标
        /// </summary>
        public int PositionY
        {
            get { return positionY; }
            set
            {
                positionY = value; OnPropertyChanged("PositionY");
            }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public string ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnPropertyChanged("ForeColor"); }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackColor
        {
            get { return backColor; }
            set { backColor = value; OnPropertyChanged("BackColor"); }
        }

        /// <summary>
        /// 圆角度
        /// </summary>
        public string CornerRadius
        {
            get { return cornerRadius; }
            set { cornerRadius = value; OnPropertyChanged("CornerRadius"); }
        }

        /// <summary>
        /// 正常图
        /// </summary>
        public string BackImage
        {
            get { return backImage; }
            set
            {
                backImage = value;
                OnPropertyChanged("BackImage");
            }
        }

        /// <summary>
        /// 覆盖图
        /// </summary>
        public string OverImage
        {
            get { return overImage; }
            set
            {
                overImage = value;
                OnPropertyChanged("OverImage");
            }
        }

        /// <summary>
        /// 点击图
        /// </summary>
        public string ClickImage
        {
            get { return clickImage; }
            set
            {
                clickImage = value;
                OnPropertyChanged("ClickImage");
            }
        }

        /// <summary>
        /// 样式
        /// </summary>
        public int StyleID
        {
            get { return styleID; }
            set
            {
                styleID = value;
                OnPropertyChanged("StyleID");
            }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; OnPropertyChanged("MinValue"); }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; OnPropertyChanged("MaxValue"); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public CentralStateEventType EventType
        {
            get { return eventType; }
            // Changing EventType here does not update StateID. SavePropertyInfo takes the event
            // type from StateID, so a later EventType change alone is lost when StateID is 0, 1 or
            // 2.
            set { eventType = value; OnPropertyChanged("EventType"); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public CentralImageStateType StateType
        {
            get { return stateType; }
            // StateType has no index form and is saved exactly as set.
            set { stateType = value; OnPropertyChanged("StateType"); }
        }

        /// <summary>
        /// 动作
        /// </summary>
        public CentralClickEventType ClickType
        {
            get { return clickType; }
            // Changing ClickType does not update EventID, which overrides it on save when it is 0
            // or 1.
            set { clickType = value; OnPropertyChanged("ClickType"); }
        }

        /// <summary>
        /// 连接类型
        /// </summary>
        public CentralConnectionType ConnectionType
        {
            get { return connectionType; }
            // Changing ConnectionType does not update DeviceTypeID, which overrides it on save
            // when it is 0 or 1.
            set { connectionType = value; OnPropertyChanged("ConnectionType"); }
        }

        /// <summary>
        /// 状态序号
        /// </summary>
        public int StateID
        {
            get { return stateID; }
            // On save, 0, 1 and 2 map to None, DoubleState and TripleState; any other value leaves
            // the copied EventType.
            set { stateID = value; OnPropertyChanged("StateID"); }
        }

        /// <summary>
        /// 动作序号
        /// </summary>
        public int EventID
        {
            get { return eventID; }
            // On save, 0 maps to Single and 1 to Double; other values leave the copied ClickType.
            set { eventID = value; OnPropertyChanged("EventID"); }
        }

        /// <summary>
        /// 连接序号
        /// </summary>
        public int DeviceTypeID
        {
            get { return deviceTypeID; }
            // On save, 0 maps to Inner and 1 to Outter; other values leave the copied
            // ConnectionType.
            set { deviceTypeID = value; OnPropertyChanged("DeviceTypeID"); }
        }

        /// <summary>
        /// 主机
        /// </summary>
        public string Host
        {
            get { return host; }
            set { host = value; OnPropertyChanged("Host"); }
        }


        /// <summary>
        /// 端口
        /// </summary>
        public string Port
        {
            get { return port; }
            set { port = value; OnPropertyChanged("Port"); }
        }

        /// <summary>
        /// 槽
        /// </summary>
        public string Slot
        {
            get { return slot; }
            set { slot = value; OnPropertyChanged("Slot"); }
        }


        /// <summary>
        /// 类型
        /// </summary>
        public int CommandType
        {
            get { return commandType; }
            set { commandType = value; OnPropertyChanged("CommandType"); }
        }


        /// <summary>
        /// 指令
        /// </summary>
        public string Command
        {
            get { return command; }
            set { command = value; OnPropertyChanged("Command"); }
        }

        /// <summary>
        /// 指令
        /// </summary>
        public string Command2
        {
            get { return command2; }
            set { command2 = value; OnPropertyChanged("Command2"); }
        }

        /// <summary>
        /// 指令
        /// </summary>
        public string Command3
        {
            get { return command3; }
            set { command3 = value; OnPropertyChanged("Command3"); }
        }
        /// <summary>
        /// 指令
        /// </summary>
        public string Command4
        {
            get { return command4; }
            set { command4 = value; OnPropertyChanged("Command4"); }
        }

        /// <summary>
        /// 指令
        /// </summary>
        public string Command5
        {
            get { return command5; }
            set { command5 = value; OnPropertyChanged("Command5"); }
        }

        /// <summary>
        /// 文本控件可见
        /// </summary>
        public Visibility TextVisible
        {
            get { return textVisible; }
            set { textVisible = value; OnPropertyChanged("TextVisible"); }
        }

        /// <summary>
        /// 边框控件可见
        /// </summary>
        public Visibility BorderVisible
        {
            get { return borderVisible; }
            set { borderVisible = value; OnPropertyChanged("BorderVisible"); }
        }

        /// <summary>
        /// 状态控件可见
        /// </summary>
        public Visibility StateVisible
        {
            get { return stateVisible; }
            set { stateVisible = value; OnPropertyChanged("StateVisible"); }
        }

        /// <summary>
        /// 点击控件可见
        /// </summary>
        public Visibility ClickVisible
        {
            get { return clickVisible; }
            set { clickVisible = value; OnPropertyChanged("ClickVisible"); }
        }


        /// <summary>
        /// 拖动控件可见
        /// </summary>
        public Visibility SliderVisible
        {
            get { return sliderVisible; }
            set { sliderVisible = value; OnPropertyChanged("SliderVisible"); }
        }

        /// <summary>
        /// 矩阵控件可见
        /// </summary>
        public Visibility MatrixVisible
        {
            get { return matrixVisible; }
            set { matrixVisible = value; OnPropertyChanged("MatrixVisible"); }
        }
        #endregion end
        /// <summary>
        /// 配置属性初始化
        /// </summary>
        public void Init(CentralWidgetInfo widgetInfo)
        {
            // Each assignment goes through its setter and raises its own notification. A null
            // widgetInfo throws at this first member access.
            this.ID = widgetInfo.ID;
            this.PanelID = widgetInfo.PanelID;
            this.WidgetType = widgetInfo.WidgetType;
            this.Name = widgetInfo.Name;
            this.WidthSize = widgetInfo.WidthSize;
            this.HeightSize = widgetInfo.HeightSize;
            this.PositionX = widgetInfo.PositionX;
            this.PositionY = widgetInfo.PositionY;
            this.BackImage = widgetInfo.BackImage;
            this.ClickImage = widgetInfo.ClickImage;
            this.OverImage = widgetInfo.OverImage;

            this.FontSize = widgetInfo.FontSize;
            this.ForeColor = widgetInfo.ForeColor;
            this.BackColor = widgetInfo.BackColor;

            this.CornerRadius = widgetInfo.CornerRadius;

            
            this.StyleID = widgetInfo.StyleID;
            this.MinValue = widgetInfo.MinValue;
            this.MaxValue = widgetInfo.MaxValue;
            this.EventType = widgetInfo.EventType;
            this.StateType = widgetInfo.StateType;
            this.ClickType = widgetInfo.ClickType;
            this.ConnectionType = widgetInfo.ConnectionType;
            this.Host = widgetInfo.Host;
            this.Port = widgetInfo.Port;
            this.Slot = widgetInfo.Slot;
            this.CommandType = widgetInfo.CommandType;
            this.Command = widgetInfo.Command;
            this.Command2 =widgetInfo.Command2;
            this.Command3 = widgetInfo.Command3;
            this.Command4 = widgetInfo.Command4;
            this.Command5 = widgetInfo.Command5;

            // Exactly one panel becomes Visible for each of the six listed types; for example,
            // ImageClick shows only ClickVisible. A type not listed matches no case and keeps the
            // earlier visibilities, all Collapsed on a fresh instance.
            switch (widgetInfo.WidgetType)
            {
                case CentralWidgetType.Text:
                    TextVisible = Visibility.Visible;
                    BorderVisible = Visibility.Collapsed;
                    StateVisible = Visibility.Collapsed;
                    ClickVisible = Visibility.Collapsed;
                    SliderVisible = Visibility.Collapsed;
                    MatrixVisible = Visibility.Collapsed;
                    break;
                case CentralWidgetType.ImageState:
                    TextVisible = Visibility.Collapsed;
                    BorderVisible = Visibility.Collapsed;
                    StateVisible = Visibility.Visible;
                    ClickVisible = Visibility.Collapsed;
                    SliderVisible = Visibility.Collapsed;
                    MatrixVisible = Visibility.Collapsed;
                    break;
                case CentralWidgetType.ImageClick:
                    TextVisible = Visibility.Collapsed;
                    BorderVisible = Visibility.Collapsed;
                    StateVisible = Visibility.Collapsed;
                    ClickVisible = Visibility.Visible;
                    SliderVisible = Visibility.Collapsed;
                    MatrixVisible = Visibility.Collapsed;
                    break;
                case CentralWidgetType.Border:
                    this.TextVisible = Visibility.Collapsed;
                    this.BorderVisible = Visibility.Visible;
                    this.StateVisible = Visibility.Collapsed;
                    this.ClickVisible = Visibility.Collapsed;
                    this.SliderVisible = Visibility.Collapsed;
                    this.MatrixVisible = Visibility.Collapsed;
                    break;
                case CentralWidgetType.Slider:
                    TextVisible = Visibility.Collapsed;
                    BorderVisible = Visibility.Collapsed;
                    StateVisible = Visibility.Collapsed;
                    ClickVisible = Visibility.Collapsed;
                    SliderVisible = Visibility.Visible;
                    MatrixVisible = Visibility.Collapsed;
                    break;
                case CentralWidgetType.Marix:
                    TextVisible = Visibility.Collapsed;
                    BorderVisible = Visibility.Collapsed;
                    StateVisible = Visibility.Collapsed;
                    ClickVisible = Visibility.Collapsed;
                    SliderVisible = Visibility.Collapsed;
                    MatrixVisible = Visibility.Visible;
                    break;
            }


            // This must run after EventType is copied above, because it switches on the property.
            // None, DoubleState and TripleState become 0, 1 and 2; any other value leaves StateID
            // as it was.
            switch (this.EventType)
            {
                case CentralStateEventType.None:
                    this.StateID = 0;
                    break;
                case CentralStateEventType.DoubleState:
                    this.StateID = 1;
                    break;
                case CentralStateEventType.TripleState:
                    this.StateID = 2;
                    break;
            }

            // Single becomes 0 and Double becomes 1; any other click type leaves EventID
            // unchanged.
            switch (this.ClickType)
            {
                case CentralClickEventType.Single:
                    EventID = 0;
                    break;
                case CentralClickEventType.Double:
                    EventID = 1;
                    break;
            }

            // Inner becomes 0 and Outter becomes 1; any other connection type leaves DeviceTypeID
            // unchanged.
            switch (this.ConnectionType)
            {
                case CentralConnectionType.Inner:
                    this.DeviceTypeID = 0;
                    break;
                case CentralConnectionType.Outter:
                    this.DeviceTypeID = 1;
                    break;
            }
        }


        /// <summary>
        /// 保存属性
        /// </summary>
        public CentralWidgetInfo SavePropertyInfo()
        {
            // A new object is built on each call instead of changing the one given to Init, so the
            // caller decides whether to keep it.
            CentralWidgetInfo widgetInfo = new CentralWidgetInfo();
            widgetInfo.ID = this.ID;
            widgetInfo.PanelID = PanelID;
            widgetInfo.WidgetType = this.WidgetType;
            widgetInfo.Name = this.Name;
            widgetInfo.WidthSize = WidthSize;
            widgetInfo.HeightSize = HeightSize;
            widgetInfo.PositionX = PositionX;
            widgetInfo.PositionY = PositionY;
            widgetInfo.BackImage = this.BackImage;
            widgetInfo.ClickImage = this.ClickImage;
            widgetInfo.OverImage = this.OverImage;
            widgetInfo.FontSize = this.FontSize;
            widgetInfo.ForeColor = this.ForeColor;
            widgetInfo.BackColor = this.BackColor;
            widgetInfo.StyleID = this.StyleID;
            widgetInfo.MinValue = MinValue;
            widgetInfo.MaxValue = this.MaxValue;
            widgetInfo.CornerRadius = this.CornerRadius;
            // These three enum copies are provisional: the switches below overwrite them from
            // StateID, EventID and DeviceTypeID when those hold known values.
            widgetInfo.EventType = this.EventType;
            widgetInfo.StateType = this.StateType;
            widgetInfo.ClickType = this.ClickType;
            widgetInfo.ConnectionType = this.ConnectionType;
            widgetInfo.Host = this.Host;
            widgetInfo.Port = this.Port;
            widgetInfo.Slot = this.Slot;
            widgetInfo.CommandType = this.CommandType;
            widgetInfo.Command = this.Command;
            widgetInfo.Command2 = this.Command2;
            widgetInfo.Command3 = this.Command3;
            widgetInfo.Command4 = this.Command4;
            widgetInfo.Command5 = this.Command5;

            // Example: after Init with DoubleState, StateID is 1. If the user then picks index 2,
            // the saved EventType is TripleState even though the EventType property still holds
            // DoubleState. An index outside 0–2 keeps the copied value.
            switch (this.StateID)
            {
                case 0:
                    widgetInfo.EventType = CentralStateEventType.None;
                    break;
                case 1:
                    widgetInfo.EventType = CentralStateEventType.DoubleState;
                    break;
                case 2:
                    widgetInfo.EventType = CentralStateEventType.TripleState;
                    break;
            }

            // The same rule applies to the click type: 0 is Single, 1 is Double, and anything else
            // keeps ClickType.
            switch (this.EventID)
            {
                case 0:
                    widgetInfo.ClickType = CentralClickEventType.Single;
                    break;
                case 1:
                    widgetInfo.ClickType = CentralClickEventType.Double;
                    break;
            }

            // 0 is Inner and 1 is Outter; any other DeviceTypeID keeps ConnectionType.
            switch (this.DeviceTypeID)
            {
                case 0:
                    widgetInfo.ConnectionType = CentralConnectionType.Inner;
                    break;
                case 1:
                    widgetInfo.ConnectionType = CentralConnectionType.Outter;
                    break;
            }

            return widgetInfo;
        }

    }
}
