/*
 * Shows a network-board slot whose head and body appear only when BoardID or SwitchID, each cut to
 * its low four bits, marks something present. A change to either dependency property goes through
 * OnPropertyChanged to EnabledChanged, which recomputes the visibility and header text from both
 * values together. Under the tester application type, EnabledChanged instead turns off hit testing
 * and leaves the visuals as they are. A double left click opens the board info dialog modally over
 * the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public partial class NetBoardItemControl3
    {
        /// <summary>
        /// The callback does not run for this default value of 15, so until BoardID is assigned,
        /// the slot looks the way the markup sets it.
        /// </summary>
        public static readonly DependencyProperty BoardIDProperty =
        DependencyProperty.Register(
            "BoardID",
            typeof(int),
            typeof(NetBoardItemControl3),
            new FrameworkPropertyMetadata(
                15,  //기본값
                OnPropertyChanged));

        /// <summary>
        /// This property shares BoardID's callback, so changing either one rebuilds the display
        /// from both values.
        /// </summary>
        public static readonly DependencyProperty SwitchIDProperty =
        DependencyProperty.Register(
            "SwitchID",
            typeof(int),
            typeof(NetBoardItemControl3),
            new FrameworkPropertyMetadata(
                15,  //기본값
                OnPropertyChanged));

        public int BoardID
        {
            get { return (int)GetValue(BoardIDProperty); }
            set { SetValue(BoardIDProperty, value); }
        }

        public int SwitchID
        {
            get { return (int)GetValue(SwitchIDProperty); }
            set { SetValue(SwitchIDProperty, value); }
        }

        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as NetBoardItemControl3).EnabledChanged();
        }

        public NetBoardItemControl3()
        {
            InitializeComponent();
        }

        public void EnabledChanged()
        {
            // In tester mode, the element and its children stop taking mouse hits, and the method
            // returns before any visibility is changed.
            if (AthenaIIService.CurrentApplicationType == EvdeVex.Common.DefineKeys.ApplicationType.TESTER)
            {
                baseBoard.IsHitTestVisible = false;
                return;
            }

            bool isNETExsited = false;
            bool isSwitchExsited = false;
            // Only the low four bits count, and both 0 and 15 mean no switch. For example, 0x23
            // masks to 3 and counts as present, while 0x1F masks to 15 and counts as absent.
            int switchID = this.SwitchID & 15;

            if (switchID < 15 && switchID > 0)
            {
                isSwitchExsited = true;
            }

            // Unlike the switch, a board ID of 0 counts as present. For example, 16 masks to 0 and
            // shows the slot, while 31 masks to 15 and hides it.
            int boardID = this.BoardID & 15;
            if (boardID < 15)
            {
                isNETExsited = true;
            }

            if (isNETExsited  ||  isSwitchExsited)
            {
                head.Visibility = System.Windows.Visibility.Visible;
                body.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                head.Visibility = System.Windows.Visibility.Hidden;
                body.Visibility = System.Windows.Visibility.Hidden;
            }

            if (isSwitchExsited && isNETExsited)
            {
                // The header reads "Net/Switch" only when both are present. A switch without a
                // board still gets "Net".
                headTxt.Text = "Net/Switch";
            }
            else
            {
                headTxt.Text = "Net";
            }
        }

        private void netBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // Only a double click opens the dialog, and marking the event handled keeps it
                // from bubbling to parent elements.
                e.Handled = true;
                AthenaPage_BoardInfoDialog abInfo = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 12, 0) { ShowInTaskbar = false, Owner = Application.Current.MainWindow };
                if (abInfo != null)
                {
                    bool? result = abInfo.ShowDialog();
                }
            }
        }
    }
}
