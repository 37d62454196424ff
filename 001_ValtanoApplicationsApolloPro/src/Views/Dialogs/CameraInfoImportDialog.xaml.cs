/*
 * Dialog code-behind that lets the user choose a spreadsheet path and hands the upload to its view
 * model. The path is picked through a Windows Forms file dialog and written to the view model's
 * FilePath. OK asks the view model to upload. Cancel and the window's close button both clear the
 * view model before closing.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// CameraInfoImportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CameraInfoImportDialog : BaseDialog
    {
        /// <summary>
        /// Each dialog instance creates its own view model, so state from an earlier dialog is not
        /// carried over.
        /// </summary>
        private CameraInfoImportDialogViewModel viewModel = new CameraInfoImportDialogViewModel();
        public CameraInfoImportDialog()
        {
            InitializeComponent();
            // Init runs before the view model becomes the DataContext.
            viewModel.Init();
            this.DataContext = viewModel;
        }       

     
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only the upload is triggered here; the dialog is not closed, so it stays open after
            // OK.
            viewModel.UploadDocument2();
           
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clear runs first, then the base close logic, then Close, which is the same order the
            // overridden CloseButtonEvent uses.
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
            // FilePath is set only when the picker returns OK, so cancelling it leaves any earlier
            // path in place.
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                fileDialog.InitialDirectory = "C:\\";//注意这里写路径时要用c:\\而不是c:\
                fileDialog.Filter = "xls files (*.xls)|*.xlsx";
                fileDialog.FilterIndex = 1;
                // RestoreDirectory makes the picker restore the process's current directory when
                // it closes.
                fileDialog.RestoreDirectory = true;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)   
                {
                    viewModel.FilePath = fileDialog.FileName;
                }  
        }

    
    }


}
