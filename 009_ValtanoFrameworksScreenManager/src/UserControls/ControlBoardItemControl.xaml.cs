/*
 * A WPF board item that, in the SMALL application type, hides four named elements and on a
 * left-button double-click opens the device IP setup dialog directly. In any other application
 * type, a double-click first shows a board info dialog for the current data and opens IP setup
 * only when that dialog returns true; every dialog is modal and owned by the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
 
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public partial class ControlBoardItemControl : UserControl
    {
        public ControlBoardItemControl()
        {
            InitializeComponent();
            // This check must run after InitializeComponent, because the named elements exist only
            // once the XAML has loaded.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.SMALL)
            {
                // Hidden keeps each element's layout space, so the item's size stays the same.
                this.rfImage.Visibility =Visibility.Hidden;
                this.net1.Visibility =Visibility.Hidden;
                this.net2.Visibility = Visibility.Hidden;
                this.usb.Visibility = Visibility.Hidden;
            }
        }
        private void controlBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Single clicks are left unhandled; only the second click of a double-click opens
            // dialogs.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                if (AthenaIIService.CurrentApplicationType == ApplicationType.SMALL)
                {
                    var DeviceIPSetupDialog = new AthenaPage_DeviceIPSetupDialog
                    {
                        Owner = Application.Current.MainWindow,
                        ShowInTaskbar = false,
                    };
                    DeviceIPSetupDialog.ShowDialog();
                }
                else
                {
                    var BoardInfoDialog = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 0, 0)
                    {
                        Owner = Application.Current.MainWindow,
                        ShowInTaskbar = false,
                    };
                    BoardInfoDialog.ShowDialog();

                    // DialogResult is a nullable bool, and closing the window without setting it
                    // leaves null, so IP setup is skipped.
                    if (BoardInfoDialog.DialogResult == true)
                    {
                        var DeviceIPSetupDialog = new AthenaPage_DeviceIPSetupDialog
                        {
                            Owner = Application.Current.MainWindow,
                            ShowInTaskbar = false,
                        };
                        DeviceIPSetupDialog.ShowDialog();
                    }
                }
            }
        }
    }
}
