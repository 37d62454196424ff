/*
 * Shows an image that steps through two or three states on each left-button press and sends the
 * command of the state it enters. Setup, SetProperty, GetProperty and the IWidget position and
 * size setters work on one WidgetViewModel, as in the click widget, but only CurrentStateImage is
 * resolved to a path. The press handler reads EventType to choose the cycle and advances
 * StateType. It then picks one of the three images and one of Command, Command2 or Command3.
 * Finally it raises InnerStateChangeEvent or OutterStateChangeEvent by connection type. StateType
 * is live state here, so GetProperty returns the state last clicked into.
 */
namespace Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget
{
    using EvdeVex.Common.LoggerManager;
    using Valtano.Frameworks.CentralConfigurationManager.Models;
    using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
    using Valtano.Frameworks.CentralConfigurationManager.UserControls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// ImageStateWidget.xaml 的交互逻辑
    /// </summary>
    public partial class ImageStateWidget : UserControl, IWidget
    {
        /// <summary>
        /// Holds both the configuration and the current StateType, which the press handler advances
        /// on each click.
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// Signature for external sends: host, port, command text, and CommandType as an int.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip, string port, string code, int codeType);
        /// <summary>
        /// Signature for inner sends, addressed by slot.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);

        /// <summary>
        /// Raised only from the press handler, never on release or hover. With no subscriber, the
        /// state still advances but nothing is sent.
        /// </summary>
        public event OutterStateChangeEventHandler OutterStateChangeEvent;
        public event InnerStateChangeEventHandler InnerStateChangeEvent;

        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 构造函数，负责将传递而来的参数设置到View属性
        /// </summary>
        public ImageStateWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            InitializeComponent();
            this.viewModel.ID = widgetInfo.ID;
            this.viewModel.PanelID = widgetInfo.PanelID;

            this.viewModel.Name = widgetInfo.Name;
            this.viewModel.WidthSize = widgetInfo.WidthSize;
            this.viewModel.HeightSize = widgetInfo.HeightSize;
            this.viewModel.PositionX = widgetInfo.PositionX;
            this.viewModel.PositionY = widgetInfo.PositionY;

            // WidgetType is forced to ImageState here, and again in SetProperty and GetProperty,
            // regardless of widgetInfo.
            this.viewModel.WidgetType = Frameworks.CentralConfigurationManager.DefineKeys.CentralWidgetType.ImageState;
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

            // EventType selects the state cycle in the press handler: None, DoubleState or
            // TripleState.
            this.viewModel.EventType = widgetInfo.EventType;
            // The constructor always starts at OneState and ignores the stored StateType, so the
            // first press in a two- or three-state cycle enters TwoState and sends Command2.
            // ClickType is also forced to None here, while SetProperty copies both values from
            // widgetInfo.
            this.viewModel.StateType = Frameworks.CentralConfigurationManager.DefineKeys.CentralImageStateType.OneState;
            this.viewModel.ClickType = Frameworks.CentralConfigurationManager.DefineKeys.CentralClickEventType.None;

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

            // PositionX 10 and PositionY 25 give "10, 25, 0, 0". Without the flag, PositionMargin
            // keeps its default and SetPosition does not change it.
            if (validMarginPosition)
            {
                this.viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", this.viewModel.PositionX, this.viewModel.PositionY); ;
            }
            // Only the current picture is resolved to a path, under the Images folder of the
            // current working directory. The press handler builds the over and click paths itself
            // each time it needs them.
            this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);

            // A null or empty name collapses the label; any other string, even spaces, shows it.
            if (string.IsNullOrEmpty(viewModel.Name))
            {
                this.viewModel.NameVisible = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.viewModel.NameVisible = System.Windows.Visibility.Visible;
            }
            // Assigned last, so the bindings first resolve against the fully filled model.
            this.DataContext = viewModel;

        }

        #region IWidget 成员
        /// <summary>
        /// Writes only the coordinates; PositionMargin stays as set in the constructor.
        /// </summary>
        public void SetPosition(int positionX, int positionY)
        {
            this.viewModel.PositionX = positionX;
            this.viewModel.PositionY = positionY;
        }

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
        /// Snapshot of the view model. Because the press handler rewrites StateType, a snapshot
        /// taken after clicks carries the state last entered rather than OneState.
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
                WidgetType = Frameworks.CentralConfigurationManager.DefineKeys.CentralWidgetType.ImageState,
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
        /// Restores StateType from widgetInfo, so the next press moves on from that stored state.
        /// The picture is set from BackImage at the end regardless of which StateType was restored.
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

            this.viewModel.WidgetType = Frameworks.CentralConfigurationManager.DefineKeys.CentralWidgetType.ImageState;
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

            this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);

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
        /// Each press advances the cycle chosen by EventType and sends the code of the state
        /// entered. For TripleState starting at OneState, three presses go to TwoState with the
        /// over image and Command2, then ThreeState with the click image and Command3, then
        /// OneState with the back image and Command.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Filled by whichever case branch runs; for EventType None it stays empty and the send
            // below is skipped.
            string code = string.Empty;
            switch (this.viewModel.EventType)
            {
                // None never changes StateType; a press just shows the back image.
                case DefineKeys.CentralStateEventType.None:
                    this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
                    break;
                case DefineKeys.CentralStateEventType.DoubleState:
                    // DoubleState toggles between OneState and TwoState. Any other current state,
                    // including a ThreeState restored through SetProperty, falls to the else
                    // branch and returns to OneState with Command.
                    if (this.viewModel.StateType == DefineKeys.CentralImageStateType.OneState)
                    {
                        this.viewModel.StateType = DefineKeys.CentralImageStateType.TwoState;
                        this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.OverImage);
                        code = this.viewModel.Command2;
                    }
                    else
                    {
                        this.viewModel.StateType = DefineKeys.CentralImageStateType.OneState;
                        this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
                        code = this.viewModel.Command;
                    }
                    break;
                case DefineKeys.CentralStateEventType.TripleState:
                    if (this.viewModel.StateType == DefineKeys.CentralImageStateType.OneState)
                    {
                        this.viewModel.StateType = DefineKeys.CentralImageStateType.TwoState;
                        this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.OverImage);
                        code = this.viewModel.Command2;
                    }
                    else if (this.viewModel.StateType == DefineKeys.CentralImageStateType.TwoState)
                    {
                        this.viewModel.StateType = DefineKeys.CentralImageStateType.ThreeState;
                        this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.ClickImage);
                        code = this.viewModel.Command3;
                    }
                    else
                    {
                        // Reached from ThreeState, or from any StateType other than OneState and
                        // TwoState, closing the cycle back to OneState.
                        this.viewModel.StateType = DefineKeys.CentralImageStateType.OneState;
                        this.viewModel.CurrentStateImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, this.viewModel.BackImage);
                        code = this.viewModel.Command;
                    }
                    break;
            }

            // The send is skipped only for None. StateType and the picture have already changed
            // before any subscriber runs, so a subscriber sees the new state.
            if (this.viewModel.EventType != DefineKeys.CentralStateEventType.None)
            {
                // Any connection type other than Inner takes the external route with host
                // and port.
                if (this.viewModel.ConnectionType == DefineKeys.CentralConnectionType.Inner)
                {
                    if (InnerStateChangeEvent != null)
                    {
                        // On the inner route the slot addresses the target; host and port are not
                        // passed.
                        InnerStateChangeEvent(this.viewModel.Slot, code, this.viewModel.CommandType);
                    }
                }
                else //外部连接
                {
                    if (OutterStateChangeEvent != null)
                    {
                        // Host and port go out as stored strings, with the same code and
                        // CommandType as the inner route.
                        OutterStateChangeEvent(this.viewModel.Host, this.viewModel.Port, code, this.viewModel.CommandType);
                    }
                }
            }
        }
    }
}
