/*
 * Control-board tile whose layout and double-click behavior depend on the application type
 * reported by AthenaIIService. Under the AthenaII app, the RF, network and USB elements are
 * hidden, and a double-click goes straight to device IP setup. In any other app, a double-click
 * first shows the board information dialog. IP setup then follows only if that dialog closes with
 * a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ControlBoardItemControl4.xaml 的交互逻辑
    /// </summary>
    public partial class ControlBoardItemControl4 : UserControl
    {
        public ControlBoardItemControl4()
        {
            InitializeComponent();

            // The type is checked only here at construction, so a later change of application type
            // does not re-show the hidden elements.
            if(AthenaIIService.CurrentApplicationType == EvdeVex.Common.DefineKeys.ApplicationType.AthenaIIApp)
            {
                this.rfImage.Visibility = Visibility.Hidden;
                this.net1.Visibility = Visibility.Hidden;
                this.net2.Visibility = Visibility.Hidden;
                this.usb.Visibility = Visibility.Hidden;
            }
        }

        private void controlBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Single clicks pass through untouched. Only a double-click is handled, and marking it
            // handled stops it from bubbling to parent elements.
            if(e.ClickCount == 2)
            {
                e.Handled = true;

                if(AthenaIIService.CurrentApplicationType == EvdeVex.Common.DefineKeys.ApplicationType.AthenaIIApp)
                {
                    AthenaPage_DeviceIPSetupDialog setupDialog = new AthenaPage_DeviceIPSetupDialog();
                    // Owner makes the modal dialog belong to the main window, and ShowInTaskbar
                    // false keeps it off the taskbar as a separate entry.
                    setupDialog.Owner = Application.Current.MainWindow;
                    setupDialog.ShowInTaskbar = false;
                    setupDialog.ShowDialog();
                    return;
                }

                AthenaPage_BoardInfoDialog dialog = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 0, 0);
                dialog.Owner = Application.Current.MainWindow;
                dialog.ShowInTaskbar = false;
                dialog.ShowDialog();
                // DialogResult is true only when the dialog was accepted; false or null skips IP
                // setup.
                if(dialog.DialogResult == true)
                {
                    AthenaPage_DeviceIPSetupDialog setupDialog = new AthenaPage_DeviceIPSetupDialog();
                    setupDialog.Owner = Application.Current.MainWindow;
                    setupDialog.ShowInTaskbar = false;
                    setupDialog.ShowDialog();
                }
            }
        }
    }
}
