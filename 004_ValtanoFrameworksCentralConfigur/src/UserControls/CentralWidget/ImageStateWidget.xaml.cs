/*
 * Shows a clickable image that steps through up to three states, each with its own image and
 * command, and tells listeners which command goes with the new state. The widget copies a
 * CentralWidgetInfo into a WidgetViewModel, and that view model becomes the data context the XAML
 * binds to. GetProperty and SetProperty move the same set of fields out of and back into the view
 * model, so the widget's settings can be read for saving and reapplied later. On each left click
 * the handler advances the state, swaps the displayed image and raises one of two events, chosen
 * by connection type. Image files are looked up in an Images folder under the process's current
 * directory.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    /// <summary>
    /// ImageStateWidget.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageStateWidget : UserControl, IWidget
    {
        /// <summary>
        /// Raised after a click when the connection type is anything other than Inner. It carries
        /// the host, the port, the command for the new state and the command type.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip, string port, string code, int codeType);
        public event OutterStateChangeEventHandler OutterStateChangeEvent;

        /// <summary>
        /// Raised instead of the outer event when the connection type is Inner; the target is given
        /// by slot rather than by host and port.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);
        public event InnerStateChangeEventHandler InnerStateChangeEvent;

        /// <summary>
        /// One logger shared by every instance, tagged with this class's type, which is found
        /// through reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds every setting and display value of the widget. It is assigned as DataContext at
        /// the end of the constructor, so the XAML bindings read their values from it.
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// Widget 원소 초기화
        /// </summary>
        /// <param name="widgetInfo">Widget 정보</param>
        /// <param name="validMarginPosition">Positiion에 대한 Margin 값을 설정할지에 대한 여부</param>
        public ImageStateWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            InitializeComponent();

            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;

            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;

            // The widget type is always forced to ImageState, whatever the incoming info says.
            viewModel.WidgetType = CentralWidgetType.ImageState;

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
            viewModel.EventType = widgetInfo.EventType;
            viewModel.StateType = widgetInfo.StateType;
            // ClickType starts as None here, whereas SetProperty copies it from the info.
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

            // When requested, the position is also turned into a margin string in left, top,
            // right, bottom order. For example, X 120 and Y 40 give "120, 40, 0, 0". Only the
            // constructor builds this string, so SetPosition and SetProperty leave it unchanged.
            if (validMarginPosition == true)
            {
                viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", viewModel.PositionX, viewModel.PositionY);
            }

            // The widget always starts by showing the back image, with its full path built from
            // the current directory. StateType is copied from the info unchanged, so the first
            // click moves on from that stored state even though the back image is on screen.
            viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.BackImage);

            // The name label is collapsed when the name is null or empty, so it takes no space in
            // the layout.
            if (string.IsNullOrEmpty(viewModel.Name) == true)
            {
                viewModel.NameVisible = Visibility.Collapsed;
            }
            else
            {
                viewModel.NameVisible = Visibility.Visible;
            }

            this.DataContext = viewModel;
        }

        /// <summary>
        /// Position 값 설정
        /// </summary>
        /// <param name="positionX">X 좌표</param>
        /// <param name="positionY">Y 좌표</param>
        public void SetPosition(int positionX, int positionY)
        {
            // Only the stored coordinates change; PositionMargin is not rebuilt from them.
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
        }

        /// <summary>
        /// Position 값 반환
        /// </summary>
        public Point GetPosition()
        {
            Point position = new Point();

            position.X = viewModel.PositionX;
            position.Y = viewModel.PositionY;

            return position;
        }

        /// <summary>
        /// Width, Height 값 설정
        /// </summary>
        /// <param name="width">넓이 크기</param>
        /// <param name="height">높이 크기</param>
        public void SetSize(int width, int height)
        {
            viewModel.WidthSize = width;
            viewModel.HeightSize = height;
        }

        /// <summary>
        /// Builds a new info object from the view model's current values, the mirror of
        /// SetProperty. The ClickType and StateType returned are whatever the widget holds now,
        /// including state changed by clicks.
        /// </summary>
        public CentralWidgetInfo GetProperty()
        {
            CentralWidgetInfo info = new CentralWidgetInfo();

            info.ID = viewModel.ID;
            info.PanelID = viewModel.PanelID;
            info.Name = viewModel.Name;
            info.WidthSize = viewModel.WidthSize;
            info.HeightSize = viewModel.HeightSize;
            info.PositionX = viewModel.PositionX;
            info.PositionY = viewModel.PositionY;
            info.WidgetType = CentralWidgetType.ImageState;

            info.BackImage = viewModel.BackImage;
            info.ClickImage = viewModel.ClickImage;
            info.OverImage = viewModel.OverImage;

            info.FontSize = viewModel.FontSize;
            info.ForeColor = viewModel.ForeColor;
            info.BackColor = viewModel.BackColor;
            info.CornerRadius = viewModel.CornerRadius;
            info.StyleID = viewModel.StyleID;

            info.MinValue = viewModel.MinValue;
            info.MaxValue = viewModel.MaxValue;
            info.EventType = viewModel.EventType;
            info.StateType = viewModel.StateType;
            info.ClickType = viewModel.ClickType;
            info.ConnectionType = viewModel.ConnectionType;
            info.Host = viewModel.Host;
            info.Port = viewModel.Port;
            info.Slot = viewModel.Slot;
            info.CommandType = viewModel.CommandType;

            info.Command = viewModel.Command;
            info.Command2 = viewModel.Command2;
            info.Command3 = viewModel.Command3;
            info.Command4 = viewModel.Command4;
            info.Command5 = viewModel.Command5;

            return info;
        }

        /// <summary>
        /// Reapplies every setting to an existing widget without rebuilding it. Unlike the
        /// constructor, it copies ClickType from the info and does not touch PositionMargin.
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

            viewModel.WidgetType = CentralWidgetType.ImageState;

            viewModel.BackImage = widgetInfo.BackImage;
            viewModel.ClickImage = widgetInfo.ClickImage;
            viewModel.OverImage = widgetInfo.OverImage;

            viewModel.CurrentStateImage = viewModel.BackImage;

            viewModel.FontSize = widgetInfo.FontSize;
            viewModel.ForeColor = widgetInfo.ForeColor;
            viewModel.BackColor = widgetInfo.BackColor;
            viewModel.CornerRadius = widgetInfo.CornerRadius;
            viewModel.StyleID = widgetInfo.StyleID;

            viewModel.MinValue = widgetInfo.MinValue;
            viewModel.MaxValue = widgetInfo.MaxValue;
            viewModel.EventType = widgetInfo.EventType;
            viewModel.StateType = widgetInfo.StateType;
            viewModel.ClickType = widgetInfo.ClickType;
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

            // The displayed image is reset to the back image with its full path, as in the
            // constructor, while StateType is taken from the info as is.
            viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.BackImage);

            // The label's visibility is decided again, since the new name may be empty where the
            // old one was not, or the reverse.
            if (string.IsNullOrEmpty(viewModel.Name) == true)
            {
                viewModel.NameVisible = Visibility.Collapsed;
            }
            else
            {
                viewModel.NameVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Click handler that acts as a small state machine driven by EventType and StateType. The
        /// new image and the command for the new state are chosen first, and then the matching
        /// event is raised.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stays empty when EventType is None; in that case no event is raised below.
            string sendCommand = string.Empty;

            switch (viewModel.EventType)
            {
                // With no event type, a click only redisplays the back image and sends nothing.
                case CentralStateEventType.None:
                    viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.BackImage);
                    
                    break;
                // Two-state toggle. OneState goes to TwoState with the over image and Command2.
                // Any other state, including ThreeState, goes back to OneState with the back image
                // and Command.
                case CentralStateEventType.DoubleState:
                    if (viewModel.StateType == CentralImageStateType.OneState)
                    {
                        viewModel.StateType = CentralImageStateType.TwoState;
                        viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.OverImage);
                        sendCommand = viewModel.Command2;
                    } 
                    else
                    {
                        viewModel.StateType = CentralImageStateType.OneState;
                        viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.BackImage);
                        sendCommand = viewModel.Command;
                    }
                    break;
                // Three-state cycle. OneState goes to TwoState (over image, Command2), TwoState
                // goes to ThreeState (click image, Command3), and anything else returns to
                // OneState (back image, Command). For example, three clicks starting from OneState
                // send Command2, Command3 and then Command.
                case CentralStateEventType.TripleState:
                    if (viewModel.StateType == CentralImageStateType.OneState)
                    {
                        viewModel.StateType = CentralImageStateType.TwoState;
                        viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.OverImage);
                        sendCommand = viewModel.Command2;
                    }
                    else if (viewModel.StateType == CentralImageStateType.TwoState)
                    {
                        viewModel.StateType = CentralImageStateType.ThreeState;
                        viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.ClickImage);
                        sendCommand = viewModel.Command3;
                    }
                    else
                    {
                        viewModel.StateType = CentralImageStateType.OneState;
                        viewModel.CurrentStateImage = string.Format("{0}\\Images\\{1}", Environment.CurrentDirectory, viewModel.BackImage);
                        sendCommand = viewModel.Command;
                    }
                    break;
            }

            // Events are raised for every event type except None, after the state and image have
            // already been updated.
            if (viewModel.EventType != CentralStateEventType.None)
            {
                // Only Inner counts as an inner connection; every other connection type takes the
                // host and port path.
                if (viewModel.ConnectionType != CentralConnectionType.Inner)
                {
                    // The null check means that with no subscriber, a click only changes the state
                    // and the image.
                    if (OutterStateChangeEvent != null)
                    {
                        OutterStateChangeEvent(viewModel.Host, viewModel.Port, sendCommand, viewModel.CommandType);
                    }
                }
                else
                {
                    // Inner listeners receive the slot instead of the host and port, along with
                    // the same command and command type.
                    if (InnerStateChangeEvent != null)
                    {
                        InnerStateChangeEvent(viewModel.Slot, sendCommand, viewModel.CommandType);
                    }
                }
            }
        }
    }
}
