/*
 * Hosts a document upload dialog whose view model is created with the window, initialized, then
 * bound as DataContext. A browse button fills the view model's FilePath from a WinForms file
 * picker limited to zip files. OK calls UploadDocument but leaves the window open. Cancel and the
 * title-bar close both clear the view model before closing.
 */
using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using System.Windows.Forms;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public partial class CentralDocUploadDialog : BaseDialog
    {
        private CentralDocDialogViewModel viewModel = new CentralDocDialogViewModel();

        public CentralDocUploadDialog()
        {

            InitializeComponent();
            // Init runs after InitializeComponent but before DataContext is set, so bindings first
            // read the initialized values.
            viewModel.Init();
            this.DataContext = viewModel;

        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.UploadDocument();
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
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = "C:\\";
            openFileDialog.Filter = "zip files (*.zip)|*.zip";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            // If the user cancels the picker, FilePath keeps its earlier value.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.FilePath = openFileDialog.FileName;
            }
        }
    }
}
