/*
 * Dialog code-behind whose OK button, Cancel button and window close button all do the same thing.
 * Each one clears the view model, runs the base close logic and closes the window. The view model
 * is initialised in the constructor before it is bound.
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
    /// CentralDocUpdateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CentralDocUpdateDialog : BaseDialog
    {
        private CentralDocUpdateDialogViewModel viewModel = new CentralDocUpdateDialogViewModel();
        public CentralDocUpdateDialog()
        {
            InitializeComponent();
            viewModel.Init();
            this.DataContext = viewModel;
        }       

     
        /// <summary>
        /// OK commits nothing here; it behaves exactly like Cancel.
        /// </summary>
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

        /// <summary>
        /// The override is what makes the title-bar close button call Clear too.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

    }





 
}
