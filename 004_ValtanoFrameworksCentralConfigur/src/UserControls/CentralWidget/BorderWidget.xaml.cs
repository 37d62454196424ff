/*
 * Implements a border widget as a UserControl that copies a CentralWidgetInfo into its own
 * WidgetViewModel and binds to it. The constructor and SetProperty load the data, SetPosition and
 * SetSize change the geometry, and GetPosition and GetProperty read it back. Whatever the incoming
 * info says, the widget type is stored as Border, the event and click types as None, the state
 * type as OneState and the connection type as Inner. So these fields always come back out with
 * those fixed values.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    /// <summary>
    /// BorderWidget.xaml 的交互逻辑
    /// </summary>
    public partial class BorderWidget : UserControl, IWidget
    {
        /// <summary>
        /// One logger is shared by all instances and tagged with the declaring type, found through
        /// reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each instance owns its own view model, which becomes the DataContext at the end of the
        /// constructor.
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// widgetInfo must not be null, because its members are read right away.
        /// validMarginPosition decides whether the position is also written into PositionMargin as
        /// text.
        /// </summary>
        public BorderWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            InitializeComponent();
            this.viewModel.ID = widgetInfo.ID;
            this.viewModel.PanelID = widgetInfo.PanelID;
            this.viewModel.Name = widgetInfo.Name;
            this.viewModel.WidthSize = widgetInfo.WidthSize;
            this.viewModel.HeightSize = widgetInfo.HeightSize;
            this.viewModel.PositionX = widgetInfo.PositionX;
            this.viewModel.PositionY = widgetInfo.PositionY;
            this.viewModel.WidgetType = CentralWidgetType.Border;
            this.viewModel.BackImage = widgetInfo.BackImage;
            this.viewModel.ClickImage = widgetInfo.ClickImage;
            this.viewModel.OverImage = widgetInfo.OverImage;
            this.viewModel.FontSize = widgetInfo.FontSize;
            this.viewModel.ForeColor = widgetInfo.ForeColor;
            this.viewModel.BackColor = widgetInfo.BackColor;
            this.viewModel.CornerRadius = widgetInfo.CornerRadius;
            this.viewModel.StyleID = widgetInfo.StyleID;
            this.viewModel.MinValue = widgetInfo.MinValue;
            this.viewModel.MaxValue = widgetInfo.MaxValue;
            // The incoming event, state, click and connection types are ignored, so a border
            // always gets None, OneState, None and Inner.
            this.viewModel.EventType = CentralStateEventType.None;
            this.viewModel.StateType = CentralImageStateType.OneState;
            this.viewModel.ClickType = CentralClickEventType.None;
            this.viewModel.ConnectionType = CentralConnectionType.Inner;
            this.viewModel.Host = widgetInfo.Host;
            this.viewModel.Port = widgetInfo.Port;
            this.viewModel.Slot = widgetInfo.Slot;
            this.viewModel.CommandType = widgetInfo.CommandType;
            this.viewModel.Command = widgetInfo.Command;
            this.viewModel.Command2 = widgetInfo.Command2;
            this.viewModel.Command3 = widgetInfo.Command3;
            this.viewModel.Command4 = widgetInfo.Command4;
            this.viewModel.Command5 = widgetInfo.Command5;
            // Example: PositionX 120 and PositionY 40 give the text "120, 40, 0, 0". The margin is
            // built only here, so later SetPosition or SetProperty calls change the coordinates
            // but do not rebuild it.
            if (validMarginPosition)
                this.viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", this.viewModel.PositionX, this.viewModel.PositionY);

            // The DataContext is attached only after every field has been filled.
            this.DataContext = this.viewModel;
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public void SetPosition(int positionX,int positionY)
        {
            // Only the stored coordinates change here; PositionMargin is not rebuilt.
            this.viewModel.PositionX = positionX;
            this.viewModel.PositionY = positionY;
        }

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <returns>以Point类型返回 位置数据</returns>
        public System.Windows.Point GetPosition()
        {
            // Builds a new Point from the stored ints, so X and Y are always whole numbers.
            return new System.Windows.Point() { X = this.viewModel.PositionX, Y = this.viewModel.PositionY };
        }

        /// <summary>
        /// 设置大小
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetSize(int width, int height)
        {
            // There is no range check, so zero or negative sizes are stored as given.
            this.viewModel.WidthSize = width;
            this.viewModel.HeightSize = height;
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <returns>以CentralWidgetInfo类型返回 属性数据</returns>
         public CentralWidgetInfo GetProperty()
         {
             // Builds a new info object from the view model instead of handing back the one passed
             // in, so callers get a snapshot. ChildrenInfoList starts empty, and InputList and
             // OutputList stay null.
             CentralWidgetInfo info = new CentralWidgetInfo()
             {
                 ID = this.viewModel.ID,
                 PanelID=this.viewModel.PanelID,
                 Name = this.viewModel.Name, 
                 WidthSize = this.viewModel.WidthSize, 
                 HeightSize = this.viewModel.HeightSize, 
                 PositionX = this.viewModel.PositionX, 
                 PositionY = this.viewModel.PositionY,
                 WidgetType = CentralWidgetType.Border, 
                 BackImage = this.viewModel.BackImage,
                 ClickImage=this.viewModel.ClickImage,
                 OverImage=this.viewModel.OverImage,
                 FontSize = this.viewModel.FontSize,
                 ForeColor = this.viewModel.ForeColor,
                 BackColor = this.viewModel.BackColor,
                 CornerRadius = this.viewModel.CornerRadius, 
                 StyleID = this.viewModel.StyleID, 
                 MinValue = this.viewModel.MinValue, 
                 MaxValue = this.viewModel.MaxValue,
                 EventType = CentralStateEventType.None, 
                 StateType = CentralImageStateType.OneState, 
                 ClickType = CentralClickEventType.None, 
                 ConnectionType = CentralConnectionType.Inner, 
                 Host = this.viewModel.Host, 
                 Port = this.viewModel.Port,
                 Slot=this.viewModel.Slot,
                 CommandType = this.viewModel.CommandType, 
                 Command = this.viewModel.Command, 
                 Command2 = this.viewModel.Command2, 
                 Command3 = this.viewModel.Command3, 
                 Command4 = this.viewModel.Command4, 
                 Command5 = this.viewModel.Command5 
             };
             return info;
         }
         /// <summary>
         /// 设置属性
         /// </summary>
         /// <param name="widgetInfo">控件信息数据</param>
         public void SetProperty(CentralWidgetInfo widgetInfo)   
         {
             // Repeats the constructor's copy with the same fixed type values. PositionMargin and
             // DataContext are left untouched, so this can run on a widget that is already shown.
             this.viewModel.ID = widgetInfo.ID;
             this.viewModel.PanelID = widgetInfo.PanelID;
             this.viewModel.Name = widgetInfo.Name;
             this.viewModel.WidthSize = widgetInfo.WidthSize;
             this.viewModel.HeightSize = widgetInfo.HeightSize;
             this.viewModel.PositionX = widgetInfo.PositionX;
             this.viewModel.PositionY = widgetInfo.PositionY;
             this.viewModel.WidgetType = CentralWidgetType.Border;
             this.viewModel.BackImage = widgetInfo.BackImage;
             this.viewModel.ClickImage = widgetInfo.ClickImage;
             this.viewModel.OverImage = widgetInfo.OverImage;
             this.viewModel.FontSize = widgetInfo.FontSize;
             this.viewModel.ForeColor = widgetInfo.ForeColor;
             this.viewModel.BackColor = widgetInfo.BackColor;
             this.viewModel.CornerRadius = widgetInfo.CornerRadius;
             this.viewModel.StyleID = widgetInfo.StyleID;
             this.viewModel.MinValue = widgetInfo.MinValue;
             this.viewModel.MaxValue = widgetInfo.MaxValue;
             this.viewModel.EventType = CentralStateEventType.None;
             this.viewModel.StateType = CentralImageStateType.OneState;
             this.viewModel.ClickType = CentralClickEventType.None;
             this.viewModel.ConnectionType = CentralConnectionType.Inner;
             this.viewModel.Host = widgetInfo.Host;
             this.viewModel.Port = widgetInfo.Port;
             this.viewModel.Slot = widgetInfo.Slot;
             this.viewModel.CommandType = widgetInfo.CommandType;
             this.viewModel.Command = widgetInfo.Command;
             this.viewModel.Command2 = widgetInfo.Command2;
             this.viewModel.Command3 = widgetInfo.Command3;
             this.viewModel.Command4 = widgetInfo.Command4;
             this.viewModel.Command5 = widgetInfo.Command5;
        }
    }
}
