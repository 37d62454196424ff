/*
 * Shows device information through a view model that is initialised and bound when the dialog is
 * built. The view model is cleared before each of the three close paths (OK, Cancel and the window
 * close button) passes to the base dialog and closes. One button opens the license-update dialog.
 */
using System.Windows;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public partial class DeviceInfoDialog2 : Frameworks.Theme.Controls.BaseDialog
    {
        //¡¡ ViewModel
        DeviceInfoDialogViewModel2 viewModel = new DeviceInfoDialogViewModel2();

        public DeviceInfoDialog2()
        {
            InitializeComponent();

            viewModel.Init();
            DataContext = viewModel;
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
            new DeviceLicenseUpdate() { ShowInTaskbar = false, Owner = Application.Current.MainWindow }.ShowDialog();
            // ShowDialog blocks until the license dialog closes, so Init runs again afterwards and
            // the view model is re-initialised after any license change.
            viewModel.Init();
        }
    }
}
