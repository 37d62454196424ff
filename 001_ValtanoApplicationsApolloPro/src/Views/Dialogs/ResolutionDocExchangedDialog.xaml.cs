/*
 * Drives a document exchange dialog with two pickers. One chooses a source .ini file into
 * FilePath, and the other chooses a destination folder into NewFilePath. OK calls ExchangeDocument
 * on the view model without closing the window. Cancel and the window's close button both clear
 * the view model, run the base close action and close.
 */
using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using System.Windows.Forms;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ResolutionDocExchangedDialog.xaml
    /// </summary>
    public partial class ResolutionDocExchangedDialog : BaseDialog
    {
        private DocExchangeDialogViewModel viewModel = new DocExchangeDialogViewModel();

        public ResolutionDocExchangedDialog()
        {
            InitializeComponent();
            viewModel.Init();
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ExchangeDocument();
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
            openFileDialog.Filter = "ini files (*.ini)|*.ini";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            // A cancelled picker leaves FilePath unchanged.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.FilePath = openFileDialog.FileName;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The variable holds a folder picker, not a file dialog.
            System.Windows.Forms.FolderBrowserDialog openFileDialog = new System.Windows.Forms.FolderBrowserDialog();
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // SelectedPath is the chosen folder, not a file; NewFilePath keeps its old value
                // if the dialog is cancelled.
                viewModel.NewFilePath = openFileDialog.SelectedPath;
            }
        }
    }
}
