/*
 * Holds a text widget's configuration in a WidgetViewModel and lets the surrounding editor read
 * and change it. The view model is filled from a CentralWidgetInfo and bound as the DataContext;
 * GetProperty copies it back out and SetProperty overwrites it. Unlike the slider, this class has
 * no events and no input handlers. It stores the connection and command fields and returns them,
 * but sends nothing itself.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    public partial class TextWidget : UserControl, IWidget
    {
        /// <summary>
        /// 로거매니져
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ViewModel
        /// </summary>
        WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// 텍스트 위젯을 Config 데이터로 부터 생성
        /// </summary>
        /// <param name="widgetInfo"></param>
        public TextWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            // XAML controls are created before the view model is filled and attached at the end.
            InitializeComponent();

            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            // Set to Text regardless of what widgetInfo holds, and GetProperty reports the same.
            viewModel.WidgetType = CentralWidgetType.Text;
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
            // Fixed values rather than copies from widgetInfo, and mirrored by GetProperty.
            viewModel.EventType = CentralStateEventType.None;
            viewModel.StateType = CentralImageStateType.OneState;
            viewModel.ClickType = CentralClickEventType.None;

            // Connection and command fields are only carried here, so a round trip through
            // GetProperty keeps them.
            viewModel.ConnectionType = widgetInfo.ConnectionType;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;
            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            viewModel.Command5 = widgetInfo.Command5;

            // The margin is built only at construction, for example X 10 and Y 20 give "10, 20, 0,
            // 0". SetPosition and SetProperty do not rebuild it.
            if (validMarginPosition)
            {
                viewModel.PositionMargin = $"{viewModel.PositionX}, {viewModel.PositionY}, 0, 0";
            }

            // Attached last, so the bindings see the filled view model.
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 위젯의 좌표 값을 세팅합니다.
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public void SetPosition(int positionX, int positionY)
        {
            // Updates only the stored coordinates; the displayed margin set in the constructor
            // stays as it was.
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
        }

        /// <summary>
        /// 위젯의 포지션 정보를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public Point GetPosition()
        {
            // The int coordinates become a WPF Point of doubles.
            return new Point
            {
                X = viewModel.PositionX,
                Y = viewModel.PositionY
            };
        }

        /// <summary>
        /// 위젯의 크기 정보를 세팅합니다.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetSize(int width, int height)
        {
            // Stored directly, with no derived values to recompute, because this widget has no
            // equivalent of the slider's ChangeUIProperty.
            viewModel.WidthSize = width;
            viewModel.HeightSize = height;
        }

        /// <summary>
        /// 위젯의 Property 를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public CentralWidgetInfo GetProperty()
        {
            // Builds a new CentralWidgetInfo from the current view model values, with the widget
            // type and the three fixed state fields written as constants.
            CentralWidgetInfo info = new CentralWidgetInfo
            {
                ID = viewModel.ID,
                PanelID = viewModel.PanelID,
                Name = viewModel.Name,
                WidthSize = viewModel.WidthSize,
                HeightSize = viewModel.HeightSize,
                PositionX = viewModel.PositionX,
                PositionY = viewModel.PositionY,
                WidgetType = CentralWidgetType.Text,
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

                EventType = CentralStateEventType.None,
                StateType = CentralImageStateType.OneState,
                ClickType = CentralClickEventType.None,

                ConnectionType = viewModel.ConnectionType,
                Host = viewModel.Host,
                Port = viewModel.Port,
                Slot = viewModel.Slot,
                CommandType = viewModel.CommandType,
                Command = viewModel.Command,
                Command2 = viewModel.Command2,
                Command3 = viewModel.Command3,
                Command4 = viewModel.Command4,
                Command5 = viewModel.Command5
            };

            // The caller gets a separate object, so changing it does not touch this widget until
            // it is passed to SetProperty.
            return info;
        }

        /// <summary>
        /// 위젯의 Property 를 세팅합니다.
        /// </summary>
        /// <param name="widgetInfo"></param>
        public void SetProperty(CentralWidgetInfo widgetInfo)
        {
            // ViewModel 값 변경
            viewModel.ID = widgetInfo.ID;
            // Repeats the constructor's copy field by field, so values from GetProperty passed
            // back here keep the widget unchanged.
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            // Stays Text even if widgetInfo names another widget type.
            viewModel.WidgetType = CentralWidgetType.Text;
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
            viewModel.EventType = CentralStateEventType.None;
            viewModel.StateType = CentralImageStateType.OneState;
            viewModel.ClickType = CentralClickEventType.None;

            viewModel.ConnectionType = widgetInfo.ConnectionType;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;
            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            // Nothing else runs after this copy, so position margin, images and other derived
            // display values are not refreshed here.
            viewModel.Command5 = widgetInfo.Command5;
        }
    }
}
