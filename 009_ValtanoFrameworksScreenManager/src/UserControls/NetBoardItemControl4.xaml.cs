/*
 * Shows a network-board slot whose head and body stay visible only while BoardID, masked to its
 * low four bits, is below 15. Setting BoardID reaches EnabledChanged through the property
 * callback. Under the tester application type, EnabledChanged disables hit testing and returns
 * without touching visibility. A double left click opens the board info dialog modally, owned by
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
    public partial class NetBoardItemControl4
    {
        /// <summary>
        /// The change callback is skipped for this default of 15, so the initial look comes from
        /// the markup until BoardID is set.
        /// </summary>
        public static readonly DependencyProperty BoardIDProperty =
        DependencyProperty.Register(
            "BoardID",
            typeof(int),
            typeof(NetBoardItemControl4),
            new FrameworkPropertyMetadata(
                15,  //기본값
                OnPropertyChanged));

        public int BoardID
        {
            get { return (int)GetValue(BoardIDProperty); }
            set { SetValue(BoardIDProperty, value); }
        }

        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as NetBoardItemControl4).EnabledChanged();
        }

        public NetBoardItemControl4()
        {
            InitializeComponent();
        }

        public void EnabledChanged()
        {
            // The tester check comes first, so in that mode a BoardID change never alters
            // visibility.
            if (AthenaIIService.CurrentApplicationType == EvdeVex.Common.DefineKeys.ApplicationType.TESTER)
            {
                baseBoard.IsHitTestVisible = false;
                return;
            }

            // Any bits above the low four are dropped. For example, 31 gives 15 and hides the
            // slot, while 16 gives 0 and shows it.
            int boardID = this.BoardID & 15;
            if (boardID < 15)
            {
                head.Visibility = System.Windows.Visibility.Visible;
                body.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                head.Visibility = System.Windows.Visibility.Hidden;
                body.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void netBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // Handling the event stops the double click from bubbling further. ShowDialog then
                // blocks until the dialog closes.
                e.Handled = true;
                AthenaPage_BoardInfoDialog abInfo = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 1, 0) { ShowInTaskbar = false, Owner = Application.Current.MainWindow };
                if (abInfo != null)
                {
                    bool? result = abInfo.ShowDialog();
                }
            }
        }
    }
}
