/*
 * Hosts an about dialog. The constructor builds and initialises its view model before binding it
 * as DataContext. The OK button, the Cancel button and the overridden close hook each clear the
 * view model, run the base dialog's close handling and close the window.
 */
using System.Windows;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public partial class AboutDialog : Valtano.Frameworks.Theme.Controls.BaseDialog
    {
        Valtano.Applications.ApolloPro.ViewModels.Dialogs.AboutDialogViewModel viewModel = new Valtano.Applications.ApolloPro.ViewModels.Dialogs.AboutDialogViewModel();

        public AboutDialog()
            : base()
        {
            InitializeComponent();
            this.viewModel.Init();
            this.DataContext = this.viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
