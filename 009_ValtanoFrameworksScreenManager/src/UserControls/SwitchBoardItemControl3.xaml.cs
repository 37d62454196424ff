/*
 * Displays a switch-board item that shows its head and indicator grid only for a SwitchID whose
 * low nibble is between 1 and 14, and opens a board-information dialog on a double-click. Setting
 * SwitchID routes through OnPropertyChanged into EnabledChanged. When the application runs as the
 * simulator, EnabledChanged instead disables mouse hit testing on baseBoard and leaves visibility
 * as it was.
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
    /// Interaction logic for SwitchBoardItemControl3.xaml
    /// </summary>
    public partial class SwitchBoardItemControl3 : UserControl
    {
        /// <summary>
        /// The default 0x0F maps to the hidden address 15, and because the callback fires only on
        /// an actual change, that default alone never triggers EnabledChanged.
        /// </summary>
        public static readonly DependencyProperty SwitchIDProperty = DependencyProperty.Register("SwitchID", typeof(int),
                   typeof(SwitchBoardItemControl3), new FrameworkPropertyMetadata(0x0F, new PropertyChangedCallback(SwitchBoardItemControl3.OnPropertyChanged)));
        public int SwitchID
        {
            get { return (int)GetValue(SwitchIDProperty); }

            set { SetValue(SwitchIDProperty, value); }
        }
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as SwitchBoardItemControl3).EnabledChanged();
        }
        #region Default code
        public SwitchBoardItemControl3()
        {
            this.InitializeComponent();
        }

        public void EnabledChanged()
        {
            // The simulator check comes first, so in that mode the address is never decoded and
            // the hit-test setting stays off afterwards.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIII_Simulator)
            {
                this.baseBoard.IsHitTestVisible = false;
                return;
            }
            // Masking with 0x0F keeps the low four bits: 0x35 gives 5, which is visible, and 0x40
            // gives 0, which is hidden.
            int switchAddress = SwitchID & 0x0F;
            if (switchAddress < 0x0F && switchAddress > 0)
            {
                head.Visibility = Visibility.Visible;
                indicatorGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the element's layout space, so the rest of the item does not shift.
                head.Visibility = Visibility.Hidden;
                indicatorGrid.Visibility = Visibility.Hidden;
            }
        }

        private void switchBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the second click of a double-click is acted on, and setting Handled stops that
            // click bubbling further.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                AthenaPage_BoardInfoDialog boardInfo = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 2, 0)
                {
                    ShowInTaskbar = false,
                    Owner = Application.Current.MainWindow
                };
                // The modal dialog, owned by the main window and kept off the taskbar, blocks this
                // handler until it closes.
                boardInfo.ShowDialog();
            }
        }


        #endregion Methods
    }
}
