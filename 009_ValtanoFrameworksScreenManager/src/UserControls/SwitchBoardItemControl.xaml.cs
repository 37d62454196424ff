/*
 * Shows one switch-board item whose head and indicator grid appear or hide according to the low
 * four bits of SwitchID, and opens a board-information dialog on double-click. Any change to
 * SwitchID runs OnPropertyChanged, which calls EnabledChanged to redo visibility. In simulator
 * mode that method only switches off hit testing on baseBoard.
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
    /// Interaction logic for SwitchBoardItemControl.xaml
    /// </summary>
    public partial class SwitchBoardItemControl : UserControl
    {
        /// <summary>
        /// The default 0x0F decodes to address 15, which is the hidden case. WPF runs the change
        /// callback only when the value changes, so a control left at the default never calls
        /// EnabledChanged through this property.
        /// </summary>
        public static readonly DependencyProperty SwitchIDProperty = DependencyProperty.Register("SwitchID", typeof(int),
             typeof(SwitchBoardItemControl), new FrameworkPropertyMetadata(0x0F, new PropertyChangedCallback(SwitchBoardItemControl.OnPropertyChanged)));
        public int SwitchID
        {
            get { return (int)GetValue(SwitchIDProperty); }

            set { SetValue(SwitchIDProperty, value); }
        }
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
           (obj as SwitchBoardItemControl).EnabledChanged();
        }
        #region Default code
        public SwitchBoardItemControl()
        {
            this.InitializeComponent();
        }

        public void EnabledChanged()
        {
            // In the simulator this returns before visibility is touched, and nothing here turns
            // hit testing back on.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIII_Simulator)
            {
                this.baseBoard.IsHitTestVisible = false;
                return;
            }
            // Only the low nibble counts: 0x23 gives 3, so the parts show, while 0x10 gives 0 and
            // 0x1F gives 15, so they hide.
            int switchAddress = SwitchID & 0x0F;
            if (switchAddress < 0x0F && switchAddress > 0)
            {
                head.Visibility = Visibility.Visible;
                indicatorGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden still reserves layout space, unlike Collapsed, so the item keeps its
                // size.
                head.Visibility = Visibility.Hidden;
                indicatorGrid.Visibility = Visibility.Hidden;
            }
        }

        private void switchBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Single clicks pass through, and marking the second click handled stops it from
            // bubbling to parent elements.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                AthenaPage_BoardInfoDialog boardInfo = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 2, 0)
                {
                    ShowInTaskbar = false,
                    Owner = Application.Current.MainWindow
                };
                // ShowDialog blocks here until the modal dialog, owned by the main window, is
                // closed.
                boardInfo.ShowDialog();
            }
        }
        #endregion Methods
    }
}
