/*
 * Shows a slider that sends a command when the user finishes dragging it to a new value. The
 * configuration from a CentralWidgetInfo is copied into a WidgetViewModel, which is the data
 * source for the XAML bindings, and GetProperty copies it back out. While the user drags,
 * ValueChanged keeps the latest rounded value in CurrentValues. Mouse-down saves that value in
 * Values, and mouse-up compares the two. If they differ, it builds a code with
 * CentralCommandHelper and raises either the inner event or the outer event. Every method reads
 * and writes the same viewModel instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    public partial class SliderWidget : UserControl, IWidget
    {
        /// <summary>
        /// 로거매니져
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        #region Event Handler
        /// <summary>
        /// Signature for commands on an inner connection, addressed by slot instead of host and
        /// port.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);
        /// <summary>
        /// Signature for commands on any connection that is not Inner, addressed by host and port.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip, string port, string code, int codeType);
        // Raise Event
        public event OutterStateChangeEventHandler OutterStateChangeEvent;
        /// <summary>
        /// Raised on mouse-up only when ConnectionType is Inner and the value has changed; the
        /// outer event is used in every other case.
        /// </summary>
        public event InnerStateChangeEventHandler InnerStateChangeEvent;
        #endregion

        /// <summary>
        /// ViewModel
        /// </summary>
        WidgetViewModel viewModel = new WidgetViewModel();

        #region Variables

        /// <summary>
        /// Current Value
        /// </summary>
        int Values = 50;

        /// <summary>
        /// 위젯이 Drag 되면서 변하는 값을 저장
        /// </summary>
        int CurrentValues = 50;
        #endregion

        /// <summary>
        /// 슬라이더 위젯을 Config 데이터로 부터 생성
        /// </summary>
        /// <param name="widgetInfo"></param>
        public SliderWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            // Loads the XAML controls first; the bindings pick up the values below only when
            // DataContext is set at the end.
            InitializeComponent();

            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            // Set to Slider regardless of the type in widgetInfo, so a saved widget always reports
            // itself as a slider.
            viewModel.WidgetType = CentralWidgetType.Slider;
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
            // These three are fixed instead of copied from widgetInfo, and GetProperty writes the
            // same constants back.
            viewModel.EventType = CentralStateEventType.None;
            viewModel.StateType = CentralImageStateType.OneState;
            viewModel.ClickType = CentralClickEventType.None;

            // The connection and command fields copied here decide where mouse-up sends the
            // generated code and what that code contains.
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

            // Must run after all fields are copied, because it derives the margin, image paths,
            // centre value and slider orientation from them; validMarginPosition reaches it only
            // from this constructor.
            ChangeUIProperty(validMarginPosition);

            // Set last, so the bindings first read a fully filled view model.
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 위젯의 좌표 값을 세팅합니다.
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public void SetPosition(int positionX, int positionY)
        {
            // Only the stored coordinates change; PositionMargin is not rebuilt here.
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
        }

        /// <summary>
        /// 위젯의 포지션 정보를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public Point GetPosition()
        {
            // The int coordinates become the double X and Y of a WPF Point.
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
            // SliderDecrementMargin depends on HeightSize but is only rebuilt when
            // ChangeUIProperty runs, through SetProperty.
            viewModel.WidthSize = width;
            viewModel.HeightSize = height;
        }

        /// <summary>
        /// 위젯의 Property 를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public CentralWidgetInfo GetProperty()
        {
            // Returns a new object holding the view model's current values, with the same fixed
            // WidgetType, EventType, StateType and ClickType that the constructor sets.
            CentralWidgetInfo info = new CentralWidgetInfo
            {
                ID = viewModel.ID,
                PanelID = viewModel.PanelID,
                Name = viewModel.Name,
                WidthSize = viewModel.WidthSize,
                HeightSize = viewModel.HeightSize,
                PositionX = viewModel.PositionX,
                PositionY = viewModel.PositionY,
                WidgetType = CentralWidgetType.Slider,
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
            // Same copy as the constructor, so a widget re-read through GetProperty and passed
            // back here ends with the same values.
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            viewModel.WidgetType = CentralWidgetType.Slider;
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
            // After this copy, ChangeUIProperty is called without validMarginPosition, so
            // PositionMargin keeps its old value. It also resets the view model's CurrentValue to
            // the midpoint.
            viewModel.Command5 = widgetInfo.Command5;

            // 위젯 속성 변경
            ChangeUIProperty();
        }

        /// <summary>
        /// 위젯 속성 변경
        /// </summary>
        private void ChangeUIProperty(bool validMarginPosition = false)
        {
            // Set Position
            if (validMarginPosition)
            {
                // Gives "left, top, right, bottom", for example PositionX 120 and PositionY 40
                // give "120, 40, 0, 0".
                viewModel.PositionMargin = $"{viewModel.PositionX}, {viewModel.PositionY}, 0, 0";
            }

            // Set Images Path
            viewModel.CurrentBackImage = $"{System.Environment.CurrentDirectory}\\Images\\{viewModel.BackImage}";
            // Each image name is joined to the Images folder under the process's current working
            // directory, so the resolved path depends on where the program was started.
            viewModel.CurrentOverImage = $"{System.Environment.CurrentDirectory}\\Images\\{viewModel.OverImage}";
            viewModel.CurrentClickImage = $"{System.Environment.CurrentDirectory}\\Images\\{viewModel.ClickImage}";

            // Set Style
            viewModel.SliderDecrementMargin = $"0,0,-{viewModel.HeightSize / 2},0";

            // Set Center Value Int
            viewModel.CurrentValue = (viewModel.MinValue + viewModel.MaxValue) / 2;

            // Also sets SliderDecrementMargin to a negative right margin of half the height, and
            // CurrentValue to the midpoint of the range, for example Min 0 and Max 100 give 50.
            // StyleID then chooses the orientation; any value other than 0 or 1 leaves both
            // visibility properties unchanged.
            switch (viewModel.StyleID)
            {
                // Style 0 shows the horizontal slider and hides the vertical one.
                case 0:
                    viewModel.SliderHorVisible = Visibility.Visible;
                    viewModel.SliderVerVisible = Visibility.Collapsed;
                    break;
                // Style 1 shows the vertical slider and hides the horizontal one.
                case 1:
                    viewModel.SliderHorVisible = Visibility.Collapsed;
                    viewModel.SliderVerVisible = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 슬라이더 드래그를 시작할때 발생
        /// 현재 슬라이더 값을 저장
        /// horSlider, verSlider 마우스 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 슬라이더 값을 지정
            Values = CurrentValues;
        }

        /// <summary>
        /// 슬라이더가 위치 변화를 멈쳤을때 발생
        /// 메시지를 서버에 전송
        /// horSlider, verSlider 마우스 이벤트
        /// Slider가 멈쳤을때 발생됩니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Stays empty and unused unless the value changed during the drag.
            string Code = string.Empty;

            // 슬라이더 값이 변했을떄
            if (Values != CurrentValues)
            {
                // Only Command, Command3, the new value and CommandType go into the code;
                // Command2, Command4 and Command5 are not used here.
                Code = CentralCommandHelper.SliderValueToCode(viewModel.Command, viewModel.Command3, CurrentValues, viewModel.CommandType);
                // An inner connection goes only to the inner event. If nothing listens to it, no
                // command goes out, and the outer event is not tried instead.
                if (viewModel.ConnectionType == CentralConnectionType.Inner)
                {
                    // A null check, because raising an event with no handlers would throw.
                    if (InnerStateChangeEvent != null)
                    {
                        // Sends the slot rather than the host and port, with the code and the
                        // command type.
                        InnerStateChangeEvent(viewModel.Slot, Code, viewModel.CommandType);
                    }
                }
                else if (OutterStateChangeEvent != null)
                {
                    // Reached for every ConnectionType other than Inner, and only when a handler
                    // is attached.
                    OutterStateChangeEvent(viewModel.Host, viewModel.Port, Code, viewModel.CommandType);
                }
            }
        }

        /// <summary>
        /// Slider value 가 변할때
        /// horSlider, verSlider Value 이벤트
        /// Slider가 Move될때 발생
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Math.Round on a double rounds halves to even by default, so 49.6 gives 50 and 2.5
            // gives 2. The cast then keeps the whole number.
            int NewValue = (int)System.Math.Round(e.NewValue);
            // Holds the latest value for mouse-up. For example, pressed at 50 and dragged to 73
            // sends a code for 73, while a drag that ends back at 50 sends nothing.
            CurrentValues = NewValue;
        }
    }
}
