/*
 * Shows a configured image as a push button and turns left-button presses and releases into
 * command sends. The constructor and SetProperty copy a CentralWidgetInfo into one
 * WidgetViewModel, which serves as the data context. GetProperty copies that model back out, and
 * the IWidget position and size setters edit it in place. The four mouse handlers swap
 * CurrentStateImage between the back, over and click pictures. The press and release handlers also
 * raise InnerStateChangeEvent with a slot, or OutterStateChangeEvent with host and port, depending
 * on the connection type. A click reaches nothing unless a caller subscribes to these events.
 */
namespace Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget
{
    using EvdeVex.Common.LoggerManager;
    using Valtano.Frameworks.CentralConfigurationManager.Models;
    using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
    using Valtano.Frameworks.CentralConfigurationManager.UserControls;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// 基础Widget，显示按钮,另外考虑到按钮默认行为。
    /// 响应者
    /// </summary>
    public partial class ImageClickWidget : UserControl, IWidget
    {
        /// <summary>
        /// Single store for all widget state. The XAML binds to it once the constructor makes it
        /// the DataContext, and every IWidget method and mouse handler reads or writes it directly.
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// Signature for sends over an external connection: host, port, the command text, and
        /// CommandType passed through as an int.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip, string port, string code, int codeType);
        /// <summary>
        /// Signature for sends over the inner connection, addressed by slot instead of host and
        /// port.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);

        /// <summary>
        /// Raised only by the press and release handlers. Each raise is guarded by a null check, so
        /// with no subscriber the send is dropped without error.
        /// </summary>
        public event OutterStateChangeEventHandler OutterStateChangeEvent;
        public event InnerStateChangeEventHandler InnerStateChangeEvent;

        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 构造函数，负责将传递而来的参数设置到View属性
        /// </summary>
        public ImageClickWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            // Builds the XAML tree first, so the control exists before the view model is attached
            // as its data context at the end.
            InitializeComponent();
            this.viewModel.ID = widgetInfo.ID;
            this.viewModel.PanelID = widgetInfo.PanelID;

            this.viewModel.Name = widgetInfo.Name;
            this.viewModel.WidthSize = widgetInfo.WidthSize;
            this.viewModel.HeightSize = widgetInfo.HeightSize;
            this.viewModel.PositionX = widgetInfo.PositionX;
            this.viewModel.PositionY = widgetInfo.PositionY;

            // The widget type is fixed here rather than taken from widgetInfo, so an info record
            // of another type still becomes an ImageClick widget; GetProperty and SetProperty do
            // the same.
            this.viewModel.WidgetType = Frameworks.CentralConfigurationManager.DefineKeys.CentralWidgetType.ImageClick;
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

            this.viewModel.EventType = widgetInfo.EventType;
            // A newly built click widget always starts as OneState, and keeps the stored click
            // type, as SetProperty does.
            this.viewModel.StateType = Frameworks.CentralConfigurationManager.DefineKeys.CentralImageStateType.OneState;
            this.viewModel.ClickType = widgetInfo.ClickType;

            // ConnectionType picks the route in the press and release handlers: Inner uses Slot,
            // and anything else uses Host and Port.
            this.viewModel.ConnectionType = widgetInfo.ConnectionType;
            this.viewModel.Host = widgetInfo.Host;
            this.viewModel.Port = widgetInfo.Port;
            this.viewModel.Slot = widgetInfo.Slot;
            // CommandType is not interpreted in this class; it is handed to the event subscribers
            // unchanged as the codeType argument.
            this.viewModel.CommandType = widgetInfo.CommandType;
            this.viewModel.Command = widgetInfo.Command;
            this.viewModel.Command2 = widgetInfo.Command2;
            this.viewModel.Command3 = widgetInfo.Command3;
            this.viewModel.Command4 = widgetInfo.Command4;
            this.viewModel.Command5 = widgetInfo.Command5;

            // PositionMargin is filled only when the caller asks for it, as a left, top, right,
            // bottom string: PositionX 120 and PositionY 40 give "120, 40, 0, 0". Otherwise it
            // keeps the view model's default, and SetPosition never updates it.
            if (validMarginPosition)
            {
                this.viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", this.viewModel.PositionX, this.viewModel.PositionY); ;
            }
            // Image names are resolved under an Images folder in the process's current working
            // directory at the moment of the call. A directory C:\App with BackImage "btn.png"
            // gives C:\App\Images\btn.png. The widget starts on the back image.
            this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentBackImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentOverImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.OverImage);
            this.viewModel.CurrentClickImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.ClickImage);

            // IsNullOrEmpty collapses the name label only for a null or empty name; a name made of
            // spaces still shows the label.
            if (string.IsNullOrEmpty(viewModel.Name))
            {
                this.viewModel.NameVisible = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.viewModel.NameVisible = System.Windows.Visibility.Visible;
            }
            // Assigned last, so the bindings see the fully filled model when they first resolve.
            this.DataContext = viewModel;
        }
        #region IWidget 成员
        /// <summary>
        /// Writes only the stored coordinates; PositionMargin is left as it was.
        /// </summary>
        public void SetPosition(int positionX, int positionY)
        {
            this.viewModel.PositionX = positionX;
            this.viewModel.PositionY = positionY;
        }

        /// <summary>
        /// Builds the point from the integer coordinates held in the view model.
        /// </summary>
        public Point GetPosition()
        {
            return new Point()
            {
                X = this.viewModel.PositionX,
                Y = this.viewModel.PositionY
            };
        }

        /// <summary>
        /// Writes only the two size fields of the view model.
        /// </summary>
        public void SetSize(int width, int height)
        {
            this.viewModel.WidthSize = width;
            this.viewModel.HeightSize = height;
        }

        /// <summary>
        /// Returns a fresh CentralWidgetInfo with every field copied back from the view model.
        /// WidgetType is always ImageClick, whatever the model holds.
        /// </summary>
        public CentralWidgetInfo GetProperty()
        {
            return new CentralWidgetInfo
                {
                    ID = this.viewModel.ID,
                    PanelID = this.viewModel.PanelID,

                    Name = this.viewModel.Name,
                    WidthSize = this.viewModel.WidthSize,
                    HeightSize = this.viewModel.HeightSize,
                    PositionX = this.viewModel.PositionX,
                    PositionY = this.viewModel.PositionY,

                    WidgetType = Frameworks.CentralConfigurationManager.DefineKeys.CentralWidgetType.ImageClick,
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
        }

        /// <summary>
        /// Reapplies a full info record to the live widget. Unlike the constructor, it takes
        /// StateType from widgetInfo. It touches neither PositionMargin nor DataContext, so the
        /// existing bindings stay on the same view model.
        /// </summary>
        public void SetProperty(CentralWidgetInfo widgetInfo)
        {
            this.viewModel.ID = widgetInfo.ID;
            this.viewModel.PanelID = widgetInfo.PanelID;

            this.viewModel.Name = widgetInfo.Name;
            this.viewModel.WidthSize = widgetInfo.WidthSize;
            this.viewModel.HeightSize = widgetInfo.HeightSize;
            this.viewModel.PositionX = widgetInfo.PositionX;
            this.viewModel.PositionY = widgetInfo.PositionY;

            this.viewModel.WidgetType = Frameworks.CentralConfigurationManager.DefineKeys.CentralWidgetType.ImageClick;
            this.viewModel.BackImage = widgetInfo.BackImage;
            this.viewModel.ClickImage = widgetInfo.ClickImage;
            this.viewModel.OverImage = widgetInfo.OverImage;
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

            // Resets the picture to the back image, whatever hover or press image was showing,
            // using the same Images-folder path rule as the constructor.
            this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentBackImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
            this.viewModel.CurrentOverImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.OverImage);
            this.viewModel.CurrentClickImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.ClickImage);

            // Recomputed here because the incoming record may carry a different name.
            if (string.IsNullOrEmpty(viewModel.Name))
            {
                this.viewModel.NameVisible = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.viewModel.NameVisible = System.Windows.Visibility.Visible;
            }
        }
        #endregion

        /// <summary>
        /// A press swaps in the click image unless the click type is None. For the Single
        /// click type it also sends Command right away, on the press rather than on release. The
        /// release handler then sends Command2 only for the Double click type, so Single and Double
        /// never both send for one click.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.viewModel.ClickType != DefineKeys.CentralClickEventType.None)
            {
                this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.ClickImage);
            }

            if (this.viewModel.ClickType == DefineKeys.CentralClickEventType.Single)
            {
                string code = string.Empty;
                code = this.viewModel.Command;
                // Any connection type other than Inner is routed to the external handler
                // with host and port. A new connection type would therefore go out as an external
                // send unless it gets its own branch here.
                if (this.viewModel.ConnectionType == DefineKeys.CentralConnectionType.Inner)
                {
                    // On the inner route only the slot addresses the target; host and port are not
                    // passed.
                    if (InnerStateChangeEvent != null)
                    {
                        InnerStateChangeEvent(this.viewModel.Slot, code, this.viewModel.CommandType);
                    }
                }
                else //外部连接
                {
                    if (OutterStateChangeEvent != null)
                    {
                        // Host and port go out as the strings stored in the view model, with the
                        // same code and CommandType as the inner route.
                        OutterStateChangeEvent(this.viewModel.Host, this.viewModel.Port, code, this.viewModel.CommandType);
                    }
                }
            }

        }

        /// <summary>
        /// On release the picture goes back to the over image, since the pointer is over the widget
        /// when this element gets the release. MouseLeave restores the back image once the pointer
        /// leaves. For the Double click type, every release sends Command2, so the send is tied to
        /// each release rather than to two presses in a row.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.viewModel.ClickType != DefineKeys.CentralClickEventType.None)
            {
                this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.OverImage);
            }

            if (this.viewModel.ClickType == DefineKeys.CentralClickEventType.Double)
            {
                string code = string.Empty;
                code = this.viewModel.Command2;
                // Same inner versus external routing as the press handler, with Command2 as the
                // code.
                if (this.viewModel.ConnectionType == DefineKeys.CentralConnectionType.Inner)
                {
                    if (InnerStateChangeEvent != null)
                    {
                        InnerStateChangeEvent(this.viewModel.Slot, code, this.viewModel.CommandType);
                    }
                }
                else //外部连接
                {
                    if (OutterStateChangeEvent != null)
                    {
                        OutterStateChangeEvent(this.viewModel.Host, this.viewModel.Port, code, this.viewModel.CommandType);
                    }
                }
            }
        }

        /// <summary>
        /// Hover shows the over image unless the click type is None. None widgets never
        /// change their picture in any handler.
        /// </summary>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.viewModel.ClickType != DefineKeys.CentralClickEventType.None)
            {
                this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.OverImage);
            }
        }

        /// <summary>
        /// Leaving restores the back image; with click type None the picture is left alone, as in
        /// the other handlers.
        /// </summary>
        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.viewModel.ClickType != DefineKeys.CentralClickEventType.None)
            {
                this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
            }
        }
    }
}
