/*
 * WPF user control for a Border widget that keeps all its state in one WidgetViewModel used as its
 * DataContext. The constructor and SetProperty copy a CentralWidgetInfo into the view model, and
 * GetProperty builds a new CentralWidgetInfo from it, so a round trip keeps the copied fields.
 * Some fields are fixed to Border values in all three, whatever the input held. SetPosition and
 * SetSize change only the view model's coordinates and size.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.UserControls;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget
{
    /// <summary>
    /// BorderWidget.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BorderWidget : UserControl, IWidget
    {
        /// <summary>
        /// One logger for all instances, created once with the declaring type obtained through
        /// reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each widget owns its own view model, and every IWidget method here reads or writes it.
        /// </summary>
        WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// widgetInfo must not be null, since its members are read at once. validMarginPosition
        /// decides whether PositionMargin is filled from the position.
        /// </summary>
        public BorderWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            InitializeComponent();

            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            viewModel.WidgetType = DefineKeys.CentralWidgetType.Border;

            viewModel.BackImage = widgetInfo.BackImage;
            viewModel.ClickImage = widgetInfo.ClickImage;
            viewModel.OverImage = widgetInfo.OverImage;
            viewModel.FontSize = widgetInfo.FontSize;
            viewModel.ForeColor = widgetInfo.ForeColor;
            viewModel.BackColor = widgetInfo.BackColor;
            viewModel.CornerRadius = widgetInfo.CornerRadius;
            viewModel.StyleID = widgetInfo.StyleID;
            viewModel.MinValue = widgetInfo.MinValue;
            viewModel.MaxValue = widgetInfo.MaxValue;

            // These four are fixed rather than copied, so any event, state, click or connection
            // settings in widgetInfo are dropped: the event becomes None, the state OneState, the
            // click None, and the connection Inner.
            viewModel.EventType = DefineKeys.CentralStateEventType.None;
            viewModel.StateType = DefineKeys.CentralImageStateType.OneState;
            viewModel.ClickType = DefineKeys.CentralClickEventType.None;
            viewModel.ConnectionType = DefineKeys.CentralConnectionType.Inner;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;
            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            viewModel.Command5 = widgetInfo.Command5;

            // PositionMargin is set only here. For PositionX 120 and PositionY 40 it becomes "120,
            // 40, 0, 0", read as left, top, right and bottom. SetPosition and SetProperty do not
            // update it.
            if (validMarginPosition)
                viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", viewModel.PositionX, viewModel.PositionY);

            // Set after every field is filled, so bindings attach to a fully populated view model.
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Writes the integer coordinates straight into the view model with no range check.
        /// </summary>
        public void SetPosition(int positionX, int positionY)
        {
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
        }

        /// <summary>
        /// The stored integer coordinates widen to the Point's double members, so 120 and 40 give
        /// (120, 40).
        /// </summary>
        public Point GetPosition()
        {
            return new Point()
            {
                X = viewModel.PositionX,
                Y = viewModel.PositionY
            };
        }

        /// <summary>
        /// Sets WidthSize and HeightSize with no check, so zero or negative sizes are stored as
        /// given.
        /// </summary>
        public void SetSize(int width, int height)
        {
            viewModel.WidthSize = width;
            viewModel.HeightSize = height;
        }

        /// <summary>
        /// Returns a fresh CentralWidgetInfo on each call. ChildrenInfoList stays empty, and
        /// InputList and OutputList stay null, since they are not copied from the view model.
        /// </summary>
        public CentralWidgetInfo GetProperty()
        {
            CentralWidgetInfo widgetInfo = new CentralWidgetInfo()
            {
                ID = viewModel.ID,
                PanelID = viewModel.PanelID,
                Name = viewModel.Name,
                WidthSize = viewModel.WidthSize,
                HeightSize = viewModel.HeightSize,
                PositionX = viewModel.PositionX,
                PositionY = viewModel.PositionY,
                WidgetType = DefineKeys.CentralWidgetType.Border,
                BackImage = viewModel.BackImage,
                ClickImage = viewModel.ClickImage,
                OverImage = viewModel.OverImage,
                FontSize = viewModel.FontSize,
                ForeColor = viewModel.ForeColor,
                BackColor = viewModel.BackColor,
                CornerRadius = viewModel.CornerRadius,
                StyleID = viewModel.StyleID,
                MinValue = viewModel.MinValue,
                MaxValue = viewModel.MaxValue,
                EventType = DefineKeys.CentralStateEventType.None,
                StateType = DefineKeys.CentralImageStateType.OneState,
                ClickType = DefineKeys.CentralClickEventType.None,
                ConnectionType = DefineKeys.CentralConnectionType.Inner,
                Host = viewModel.Host,
                Port = viewModel.Port,
                Slot = viewModel.Slot,
                CommandType = viewModel.CommandType,
                Command = viewModel.Command,
                Command2 = viewModel.Command2,
                Command3 = viewModel.Command3,
                Command4 = viewModel.Command4,
                Command5 = viewModel.Command5,
            };

            return widgetInfo;
        }

        /// <summary>
        /// Does the same copying as the constructor, with the same fixed type, event and connection
        /// values, but leaves PositionMargin and DataContext as they are. widgetInfo must not be
        /// null.
        /// </summary>
        public void SetProperty(CentralWidgetInfo widgetInfo)
        {
            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            viewModel.WidgetType = DefineKeys.CentralWidgetType.Border;
            viewModel.BackImage = widgetInfo.BackImage;
            viewModel.ClickImage = widgetInfo.ClickImage;
            viewModel.OverImage = widgetInfo.OverImage;
            viewModel.FontSize = widgetInfo.FontSize;
            viewModel.ForeColor = widgetInfo.ForeColor;
            viewModel.BackColor = widgetInfo.BackColor;
            viewModel.CornerRadius = widgetInfo.CornerRadius;
            viewModel.StyleID = widgetInfo.StyleID;
            viewModel.MinValue = widgetInfo.MinValue;
            viewModel.MaxValue = widgetInfo.MaxValue;
            viewModel.EventType = DefineKeys.CentralStateEventType.None;
            viewModel.StateType = DefineKeys.CentralImageStateType.OneState;
            viewModel.ClickType = DefineKeys.CentralClickEventType.None;


            viewModel.ConnectionType = DefineKeys.CentralConnectionType.Inner;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;
            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            viewModel.Command5 = widgetInfo.Command5;
        }
    }
}
