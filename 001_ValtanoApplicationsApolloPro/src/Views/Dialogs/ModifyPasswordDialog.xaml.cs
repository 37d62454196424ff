/*
 * Backs a change-password dialog. Three PasswordBoxes push their text into the view model through
 * one shared handler. OK calls SetPassword without closing the window, and Cancel or the close
 * button clear the view model and close it.
 */
using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ModifyPasswordDialog.xaml
    /// </summary>
    public partial class ModifyPasswordDialog : BaseDialog
    {
        private ModifyPasswordDialogViewModel viewModel = new ModifyPasswordDialogViewModel();

        public ModifyPasswordDialog()
        {
            InitializeComponent();

            viewModel.Init();
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetPassword();
        }

        private void PassBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a dependency property and cannot be data-bound, so this
            // handler copies it by hand; any sender other than oldBox and newBox is treated as
            // verifyBox.
            if (sender == oldBox)
                viewModel.Password = oldBox.Password;
            else if (sender == newBox)
                viewModel.NewPass = newBox.Password;
            else
                viewModel.VerifyPass = verifyBox.Password;
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Overrides the base close action so the window-chrome close also calls Clear first,
        /// matching CancelBtn_Click.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
