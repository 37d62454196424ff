/*
 * Code-behind for a dialog that shows device details from its view model, which is initialised on
 * open and again after the licence update dialog returns. The OK, Cancel and close-button paths
 * each clear the view model, run the base close and then close the window.
 */
using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceInfoDialog.xaml
    /// </summary>
    public partial class DeviceInfoDialog : BaseDialog
    {
        private DeviceInfoDialogViewModel viewModel = new DeviceInfoDialogViewModel();

        public DeviceInfoDialog()
        {
            InitializeComponent();

            viewModel.Init();
            this.DataContext = viewModel;
            // However the window closes, its licence-time handler must go: while one is attached,
            // the service hands it the login-time licence result instead of raising the licence
            // error.
            this.Closed += (sender, e) => viewModel.Clear();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The licence dialog is modal and owned by the main window, so this method resumes
            // only after it closes. Init then fetches the device details again so a new licence
            // shows.
            DeviceLicenseUpdate deviceLicenseDialog = new DeviceLicenseUpdate();
            deviceLicenseDialog.ShowInTaskbar = false;
            deviceLicenseDialog.Owner = Application.Current.MainWindow;
            deviceLicenseDialog.ShowDialog();
            viewModel.Init();
        }
    }
}
