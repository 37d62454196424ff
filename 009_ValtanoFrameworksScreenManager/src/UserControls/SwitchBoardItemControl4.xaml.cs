/*
 * Renders a switch-board item whose head and indicator grid are visible only when the low four
 * bits of SwitchID fall in 1 to 14, and double-clicking it opens a board-information dialog. A
 * change to SwitchID triggers OnPropertyChanged, which calls EnabledChanged. In the simulator
 * application type, EnabledChanged just disables hit testing on baseBoard and returns.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// Interaction logic for SwitchBoardItemControl4.xaml
    /// </summary>
    public partial class SwitchBoardItemControl4 : UserControl
    {
        /// <summary>
        /// The default 0x0F decodes to 15, a hidden address. WPF skips the callback when the value
        /// does not change, so the default itself never calls EnabledChanged.
        /// </summary>
        public static readonly DependencyProperty SwitchIDProperty = DependencyProperty.Register("SwitchID", typeof(int),
               typeof(SwitchBoardItemControl4), new FrameworkPropertyMetadata(0x0F, new PropertyChangedCallback(SwitchBoardItemControl4.OnPropertyChanged)));
        public int SwitchID
        {
            get { return (int)GetValue(SwitchIDProperty); }

            set { SetValue(SwitchIDProperty, value); }
        }
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as SwitchBoardItemControl4).EnabledChanged();
        }
        #region Default code
        public SwitchBoardItemControl4()
        {
            this.InitializeComponent();
        }

        public void EnabledChanged()
        {
            // Simulator mode returns early with input disabled, and this code never re-enables hit
            // testing.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIII_Simulator)
            {
                this.baseBoard.IsHitTestVisible = false;
                return;
            }
            // Upper bits are dropped by the mask: 0x7E gives 14, which shows the parts, and 0x00
            // or 0xFF gives 0 or 15, which hides them.
            int switchAddress = SwitchID & 0x0F;
            if (switchAddress < 0x0F && switchAddress > 0)
            {
                head.Visibility = Visibility.Visible;
                indicatorGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed keeps the space these parts occupy in the layout.
                head.Visibility = Visibility.Hidden;
                indicatorGrid.Visibility = Visibility.Hidden;
            }
        }

        private void switchBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click acts, and Handled keeps the event from bubbling up to parent
            // elements.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                AthenaPage_BoardInfoDialog boardInfo = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 2, 0)
                {
                    ShowInTaskbar = false,
                    Owner = Application.Current.MainWindow
                };
                // Execution waits here until the modal dialog, owned by the main window, is
                // closed.
                boardInfo.ShowDialog();
            }
        }


        #endregion Methods
    }
}
