/*
 * A WPF slider control that lets a user send a value-based command to an inner slot or an outer
 * host and port. The constructor and SetProperty copy a CentralWidgetInfo into one
 * WidgetViewModel, which the XAML binds to, and GetProperty copies it back out. ChangeUIProperty
 * then works out the image paths, margins, starting value and horizontal or vertical visibility.
 * Mouse-down records the value, ValueChanged tracks the rounded current value, and mouse-up sends
 * a command through one of two events only if the value moved.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Frameworks.CentralConfigurationManager.UserControls;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget
{
    /// <summary>
    /// SliderWidget.xaml 的交互逻辑
    /// </summary>
    public partial class SliderWidget : UserControl, IWidget
    {
        /// <summary>
        /// Static, so every slider instance shares one logger; it is tagged with this class's type.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Signature used for non-Inner connections: the target host and port, the command string
        /// built from the slider value, and the command type.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip , string port , string code, int codeType);
        /// <summary>
        /// 定義訊號時要使用的方法，此為對外連線時所定義之訊號方法
        /// </summary>
        public event OutterStateChangeEventHandler OutterStateChangeEvent;

        /// <summary>
        /// Signature used for Inner connections, where a slot stands in place of host and port.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);
        /// <summary>
        /// 定義訊號時要使用的方法，此為對內連線時所定義之訊號方法
        /// </summary>
        public event InnerStateChangeEventHandler InnerStateChangeEvent;

        /// <summary>
        /// The one store of widget state: position, size, commands and bound display values all
        /// live here and are read by both the XAML bindings and GetProperty.
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();
        //紀錄元件初始值
        private int Values = 50;
        //紀錄目前元件滑動值
        private int CurrentValues = 50;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        /// <param name="widgetInfo" >元件初始值類別</param>
        /// <param name="validMarginPosition" >是否使用自動定位匡</param>
        public SliderWidget(CentralWidgetInfo widgetInfo , bool validMarginPosition = false)
        {
            // Must run before anything else so the XAML elements exist; DataContext is set last,
            // so bindings first read the view model after ChangeUIProperty has filled in the
            // values it derives.
            InitializeComponent();

            //設定元件初始值
            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            // Widget type is forced to Slider whatever the input says, and the event, image state
            // and click types are fixed, because this control never reads them.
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

            // ConnectionType picks which event mouse-up raises: Inner uses Slot, any other value
            // uses Host and Port.
            viewModel.ConnectionType = widgetInfo.ConnectionType;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;

            // Only Command, Command3 and CommandType feed SliderValueToCode here; the other
            // command strings are kept so GetProperty returns them unchanged.
            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            viewModel.Command5 = widgetInfo.Command5;

            /* 改變UI介面上的屬性，XAML上的UI元件會抓取viewModel的值來顯示UI介面上的外觀 */
            ChangeUIProperty(validMarginPosition);

            //將DataContext綁定成WidgetViewModel，使XAML的元件能透過Binding的方式來顯示外觀
            this.DataContext = viewModel;
        }

        /// <summary>
        /// SetPosition
        /// </summary>
        /// <param name="positionX">X軸定位值</param>
        /// <param name="positionY">Y軸定位值</param>
        public void SetPosition(int positionX, int positionY)
        {
            // Only the coordinates change; PositionMargin is not rebuilt here, so margin-based
            // placement follows only when ChangeUIProperty runs with validMarginPosition true.
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
        }

        /// <summary>
        /// 取得元件X軸及Y軸定位座標
        /// </summary>
        /// <returns>回傳X軸及Y軸定位座標</returns>
        public Point GetPosition()
        {
            // The integer coordinates widen to the double fields of Point.
            return new Point
            {
                X = viewModel.PositionX,
                Y = viewModel.PositionY
            };
        }

        /// <summary>
        /// SetSize
        /// </summary>
        /// <param name="width">元件寬度</param>
        /// <param name="height">元件高度</param>
        public void SetSize(int width, int height)
        {
            // SliderDecrementMargin is derived from HeightSize only inside ChangeUIProperty, so it
            // keeps its old value after this call; a height of 40 there gives "0,0,-20,0".
            viewModel.WidthSize = width;
            viewModel.HeightSize = height;
        }

        /// <summary>
        /// GetProperty
        /// 將目前的屬性值轉成CentralWidgetInfo類別
        /// </summary>
        /// <returns>CentralWidgetInfo類別的元件屬性值</returns>
        public CentralWidgetInfo GetProperty()
        {
            // Mirrors the copy in the constructor; the fixed type fields are written as constants
            // and not read back from the view model.
            CentralWidgetInfo widgetInfo = new CentralWidgetInfo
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

            // A new object on each call, so changes to it do not reach the widget until it is
            // passed to SetProperty.
            return widgetInfo;
        }

        /// <summary>
        /// SetProperty
        /// </summary>
        /// <param name="widgetInfo" >元件初始值類別</param>
        public void SetProperty(CentralWidgetInfo widgetInfo)
        {
            //設定元件初始值
            viewModel.ID = widgetInfo.ID;
            // Same copy as the constructor, but ChangeUIProperty then runs without margin
            // placement, and it also resets the slider to the midpoint of MinValue and MaxValue.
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
            viewModel.Command5 = widgetInfo.Command5;

            /* 改變UI介面上的屬性，XAML上的UI元件會抓取viewModel的值來顯示UI介面上的外觀 */
            ChangeUIProperty();
        }

        /// <summary>
        /// 改變UI介面上的屬性，XAML上的UI元件會抓取viewModel的值來顯示UI介面上的外觀。
        /// </summary>
        /// <param name="validMarginPosition">是否使用自動定位匡</param>
        private void ChangeUIProperty(bool validMarginPosition = false)
        {
            // Margin is left, top, right, bottom; PositionX 120 and PositionY 40 give "120, 40, 0,
            // 0".
            if (validMarginPosition)
                viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", viewModel.PositionX, viewModel.PositionY);

            // Image paths are built from the process's current working directory, not from the
            // executable's folder; a working directory of C:\App and an image name of knob.png
            // give C:\App\Images\knob.png.
            viewModel.CurrentBackImage = string.Format("{0}{1}Images{2}{3}", System.Environment.CurrentDirectory, @"\", @"\", viewModel.BackImage);
            viewModel.CurrentOverImage = string.Format("{0}{1}Images{2}{3}", System.Environment.CurrentDirectory, @"\", @"\", viewModel.OverImage);
            // The following steps set the decrement margin to minus half the height and the start
            // value to the integer midpoint, for example MinValue 0 and MaxValue 255 give 127.
            viewModel.CurrentClickImage = string.Format("{0}{1}Images{2}{3}", System.Environment.CurrentDirectory, @"\", @"\", viewModel.ClickImage);

            //設定Slider減法按鍵滑動bar的位置
            viewModel.SliderDecrementMargin = string.Format("0,0,-{0},0", viewModel.HeightSize / 2);

            //設定Slider滑動bar的起始位置
            viewModel.CurrentValue = (viewModel.MinValue + viewModel.MaxValue) / 2;

            // StyleID 0 shows the horizontal bar and 1 the vertical one; any other value leaves
            // both visibilities as they were.
            switch (viewModel.StyleID)
            {
                case 0: //水平滑動bar
                    viewModel.SliderHorVisible = System.Windows.Visibility.Visible;
                    viewModel.SliderVerVisible = System.Windows.Visibility.Collapsed;
                    break;
                case 1: //垂直滑動bar
                    viewModel.SliderHorVisible = System.Windows.Visibility.Collapsed;
                    viewModel.SliderVerVisible = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// slider_PreviewMouseLeftButtonDown
        /// slider按鍵滑鼠左鍵PreviewMouseDown事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void slider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //紀錄目前slider的最初始值
            Values = CurrentValues;
        }

        /// <summary>
        /// slider_PreviewMouseLeftButtonUp
        /// slider按鍵滑鼠左鍵PreviewMouseUp事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void slider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Values was set on mouse-down, so dragging from 50 to 73 sends one command for 73 on
            // release, while a click with no movement sends nothing; any failure while building or
            // sending the command is logged here and never reaches WPF.
            try
            {
                // Stays empty unless the value changed, in which case it holds the converted
                // command.
                string code = string.Empty;

                //判斷目前slider值是否有改變
                if (Values != CurrentValues)
                {
                    //將目前滑動值轉成指令字串
                    code = CentralCommandHelper.SliderValueToCode(viewModel.Command, viewModel.Command3, CurrentValues, viewModel.CommandType);

                    // Any connection type other than Inner goes to the external host and
                    // port.
                    if (viewModel.ConnectionType == CentralConnectionType.Inner)
                    {
                        // With no subscriber the command is built but goes nowhere.
                        if (InnerStateChangeEvent != null)
                            InnerStateChangeEvent(viewModel.Slot, code, viewModel.CommandType);
                    }
                    else
                    {
                        // Host and Port are passed as the strings held in the view model.
                        if (OutterStateChangeEvent != null)
                            OutterStateChangeEvent(viewModel.Host, viewModel.Port , code, viewModel.CommandType);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the message together with the exception, so the slider stays usable after a
                // failed send.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Slider_ValueChanged
        /// Slider value值改變事件
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Math.Round uses round-half-to-even by default, so 12.5 becomes 12 and 13.5 becomes
            // 14. This handler only records the value; sending waits for mouse-up, so one drag
            // yields at most one command.
            var sliderValue = (int)Math.Round(e.NewValue);

            //紀錄目前Slider的值
            CurrentValues = sliderValue;
        }
    }
}
