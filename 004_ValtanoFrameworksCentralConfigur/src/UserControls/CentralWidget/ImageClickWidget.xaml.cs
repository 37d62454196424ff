/*
 * Implements a clickable image widget that loads a CentralWidgetInfo into a WidgetViewModel and
 * shows one of three images for normal, hover and pressed states. It keeps the event, state, click
 * and connection types from the info. When ClickType is not None, the mouse handlers swap
 * CurrentStateImage: entering and releasing show the over image, leaving shows the back image, and
 * pressing shows the click image. A press also sends Command, and when ClickType is Double a
 * release sends Command2. Inner connections raise InnerStateChangeEvent with the slot; all others
 * raise OutterStateChangeEvent with host and port.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    /// <summary>
    /// ImageClickWidget.xaml 的交互逻辑
    /// </summary>
    public partial class ImageClickWidget : UserControl, IWidget
    {
        /// <summary>
        /// One logger is shared by all instances and tagged with the declaring type, found through
        /// reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region 事件
        /// <summary>
        /// Delegate for the event raised when the connection type is anything but Inner. It carries
        /// the host, port, command text and CommandType.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip, string port, string code, int codeType);
        /// <summary>
        /// 外控状态事件
        /// </summary>
        public event OutterStateChangeEventHandler OutterStateChangeEvent;

        /// <summary>
        /// Delegate for the Inner case, carrying the slot, command text and CommandType but no host
        /// or port.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);
        /// <summary>
        /// 内控状态事件
        /// </summary>
        public event InnerStateChangeEventHandler InnerStateChangeEvent;
        #endregion

        /// <summary>
        /// Each instance owns its own view model, which becomes the DataContext at the end of the
        /// constructor.
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// widgetInfo must not be null, because its members are read right away. Image file names
        /// from the info are later turned into full paths under an Images folder in the current
        /// directory.
        /// </summary>
        public ImageClickWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            InitializeComponent();
            this.viewModel.ID = widgetInfo.ID;
            this.viewModel.PanelID = widgetInfo.PanelID;
            this.viewModel.Name = widgetInfo.Name;
            this.viewModel.WidthSize = widgetInfo.WidthSize;
            this.viewModel.HeightSize = widgetInfo.HeightSize;
            this.viewModel.PositionX = widgetInfo.PositionX;
            this.viewModel.PositionY = widgetInfo.PositionY;
            this.viewModel.WidgetType = CentralWidgetType.ImageClick;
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
            // Unlike the border widget, the event, state, click and connection types come from the
            // info, so they decide how clicks behave.
            this.viewModel.EventType = widgetInfo.EventType;
            this.viewModel.StateType = widgetInfo.StateType;
            this.viewModel.ClickType = widgetInfo.ClickType;
            this.viewModel.ConnectionType = widgetInfo.ConnectionType;
            this.viewModel.Host = widgetInfo.Host;
            this.viewModel.Port = widgetInfo.Port;
            this.viewModel.Slot = widgetInfo.Slot;
            this.viewModel.CommandType = widgetInfo.CommandType;
            this.viewModel.Command = widgetInfo.Command;
            this.viewModel.Command2 = widgetInfo.Command2;
            this.viewModel.Command3 = widgetInfo.Command3;
            this.viewModel.Command4 = widgetInfo.Command4;
            this.viewModel.Command5 = widgetInfo.Command5;
            // Example: PositionX 120 and PositionY 40 give the text "120, 40, 0, 0". Later
            // SetPosition or SetProperty calls do not rebuild it.
            if (validMarginPosition)
                this.viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", this.viewModel.PositionX, this.viewModel.PositionY);
            // Example: with current directory C:\App and BackImage "btn.png", the path is
            // C:\App\Images\btn.png, and a null name leaves the path ending in Images\. The
            // current directory is read at this moment, so a later change affects only paths built
            // afterwards.
            this.viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentBackImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentOverImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.OverImage);
            this.viewModel.CurrentClickImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.ClickImage);
            // NameVisible is Collapsed for a null or empty Name and Visible otherwise.
            if (string.IsNullOrEmpty(viewModel.Name))
                this.viewModel.NameVisible = Visibility.Collapsed;
            else
                this.viewModel.NameVisible = Visibility.Visible;

            // The DataContext is attached only after all fields and image paths are filled.
            this.DataContext = this.viewModel;
        }
        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public void SetPosition(int positionX,int positionY)
        {
            // Only the stored coordinates change; PositionMargin stays as the constructor built
            // it.
            this.viewModel.PositionX = positionX;
            this.viewModel.PositionY = positionY;
        }

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <returns>以Point类型返回 控件位置数据</returns>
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
            // Returns a new snapshot that keeps this widget's own event, state, click and
            // connection types. The full Current image paths and NameVisible are not part of it,
            // and InputList and OutputList stay null.
            CentralWidgetInfo info = new CentralWidgetInfo()
            {
                ID = this.viewModel.ID,
                PanelID=this.viewModel.PanelID,
                Name = this.viewModel.Name,
                WidthSize = this.viewModel.WidthSize,
                HeightSize = this.viewModel.HeightSize,
                PositionX = this.viewModel.PositionX,
                PositionY = this.viewModel.PositionY,
                WidgetType = CentralWidgetType.ImageClick,
                BackImage = this.viewModel.BackImage,
                ClickImage = this.viewModel.ClickImage,
                OverImage = this.viewModel.OverImage,
                FontSize = this.viewModel.FontSize,
                ForeColor = this.viewModel.ForeColor,
                BackColor = this.viewModel.BackColor,
                CornerRadius = this.viewModel.CornerRadius,
                StyleID = this.viewModel.StyleID,
                MinValue = this.viewModel.MinValue,
                MaxValue = this.viewModel.MaxValue,
                EventType = this.viewModel.EventType,
                StateType = this.viewModel.StateType,
                ClickType = this.viewModel.ClickType,
                ConnectionType = this.viewModel.ConnectionType,
                Host = this.viewModel.Host,
                Port = this.viewModel.Port,
                Slot = this.viewModel.Slot,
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
            // Reloads every field the way the constructor does, but leaves PositionMargin and
            // DataContext as they are.
            this.viewModel.ID = widgetInfo.ID;
            this.viewModel.PanelID = widgetInfo.PanelID;
            this.viewModel.Name = widgetInfo.Name;
            this.viewModel.WidthSize = widgetInfo.WidthSize;
            this.viewModel.HeightSize = widgetInfo.HeightSize;
            this.viewModel.PositionX = widgetInfo.PositionX;
            this.viewModel.PositionY = widgetInfo.PositionY;
            this.viewModel.WidgetType = CentralWidgetType.ImageClick;
            this.viewModel.BackImage = widgetInfo.BackImage;
            this.viewModel.ClickImage = widgetInfo.ClickImage;
            this.viewModel.OverImage = widgetInfo.OverImage;
            // CurrentStateImage first gets the bare file name, and the full path assigned further
            // down replaces it.
            this.viewModel.CurrentStateImage = this.viewModel.BackImage;
            this.viewModel.FontSize = widgetInfo.FontSize;
            this.viewModel.ForeColor = widgetInfo.ForeColor;
            this.viewModel.BackColor = widgetInfo.BackColor;
            this.viewModel.CornerRadius = widgetInfo.CornerRadius;
            this.viewModel.StyleID = widgetInfo.StyleID;
            this.viewModel.MinValue = widgetInfo.MinValue;
            this.viewModel.MaxValue = widgetInfo.MaxValue;
            this.viewModel.EventType = widgetInfo.EventType;
            this.viewModel.StateType = widgetInfo.StateType;
            this.viewModel.ClickType = widgetInfo.ClickType;
            this.viewModel.ConnectionType = widgetInfo.ConnectionType;
            this.viewModel.Host = widgetInfo.Host;
            this.viewModel.Port = widgetInfo.Port;
            this.viewModel.Slot = widgetInfo.Slot;
            this.viewModel.CommandType = widgetInfo.CommandType;
            this.viewModel.Command = widgetInfo.Command;
            this.viewModel.Command2 = widgetInfo.Command2;
            this.viewModel.Command3 = widgetInfo.Command3;
            this.viewModel.Command4 = widgetInfo.Command4;
            this.viewModel.Command5 = widgetInfo.Command5;

            // Rebuilding all four paths resets the displayed image to the back image, even if the
            // pointer is over the widget or pressing it.
            this.viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentBackImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentOverImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.OverImage);
            this.viewModel.CurrentClickImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.ClickImage);
            // Name visibility is recomputed, so renaming to an empty string hides the name.
            if (string.IsNullOrEmpty(viewModel.Name))
                this.viewModel.NameVisible = Visibility.Collapsed;
            else
                this.viewModel.NameVisible = Visibility.Visible;
        }

        /// <summary>
        /// With ClickType None a press changes nothing; otherwise it shows the click image and
        /// sends Command.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.viewModel.ClickType != CentralClickEventType.None)
                this.viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.ClickImage);
            // Command is sent on press for every click type other than None, including Double.
            if (this.viewModel.ClickType != CentralClickEventType.None)
            {
                string fullCmd = string.Empty;
                fullCmd = this.viewModel.Command;
                // Inner connections route by slot, and every other connection type routes by host
                // and port.
                if (this.viewModel.ConnectionType == CentralConnectionType.Inner)
                {
                    // If no handler is attached, nothing is sent, but the click image is still
                    // shown.
                    if (this.InnerStateChangeEvent != null)
                        this.InnerStateChangeEvent(this.viewModel.Slot, fullCmd, this.viewModel.CommandType);
                }
                else
                {
                    if (this.OutterStateChangeEvent != null)
                        this.OutterStateChangeEvent(this.viewModel.Host, this.viewModel.Port, fullCmd, this.viewModel.CommandType);
                }
            }
        }

        /// <summary>
        /// The release shows the over image again. Only the Double click type sends anything here,
        /// so a Double widget sends Command on press and Command2 on release.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.viewModel.ClickType != CentralClickEventType.None)
                this.viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.OverImage);
            if (this.viewModel.ClickType == CentralClickEventType.Double)
            {
                string fullCmd = string.Empty;
                fullCmd = this.viewModel.Command2;
                if (this.viewModel.ConnectionType == CentralConnectionType.Inner)
                {
                    // Like the press, the release is dropped when no handler is attached.
                    if (this.InnerStateChangeEvent != null)
                        this.InnerStateChangeEvent(this.viewModel.Slot, fullCmd, this.viewModel.CommandType);
                }
                else
                {
                    if (this.OutterStateChangeEvent != null)
                        this.OutterStateChangeEvent(this.viewModel.Host, this.viewModel.Port, fullCmd, this.viewModel.CommandType);
                }
            }
        }

        /// <summary>
        /// Hover shows the over image, while widgets with ClickType None keep their back image.
        /// </summary>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.viewModel.ClickType != CentralClickEventType.None)
                this.viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.OverImage);
        }

        /// <summary>
        /// Leaving restores the back image, so a press dragged off the widget shows the back image
        /// rather than the click image.
        /// </summary>
        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.viewModel.ClickType != CentralClickEventType.None)
                this.viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, this.viewModel.BackImage);
        }
    }
}
