/*
 * Code-behind for a dialog that gathers a new user's password, its confirmation and a user type,
 * and passes them to its view model, which does the adding. The view model receives this dialog in
 * Init, so ShowMessageDialog and SuccessClose are public for it to call back into. SuccessClose is
 * the only path here that sets DialogResult to true. Every closing path clears the view model
 * before the base close and Close.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Valtano.Applications.ApolloPro.Models;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// AddUserDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AddUserDialog : BaseDialog
    {
        private AddUserDialogViewModel viewModel = new AddUserDialogViewModel();

        public AddUserDialog()
        {
            InitializeComponent();
            // Init runs before DataContext is set, so bindings first read the view model after it
            // has been given this dialog.
            viewModel.Init(this);
            DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.AddUsre();
        }

        private void PassBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // One handler serves both password boxes: the sender is compared with passBox, and any
            // other sender is taken as verifyBox. The values are copied by hand because
            // PasswordBox.Password is not a bindable dependency property.
            if (sender == passBox)
                viewModel.Password = passBox.Password;
            else
                viewModel.VerifyPass = verifyBox.Password;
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

        private void usertype_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 maps to UT_Admin and 1 to UT_Common. Anything else, including -1 when
            // nothing is selected, falls back to UT_Admin.
            int UsertypeSelectedIndex = usertype.SelectedIndex;
            switch (UsertypeSelectedIndex)
            {
                case 0:
                    viewModel.Usertype = (int)UserType.UT_Admin;
                    break;

                case 1:
                    viewModel.Usertype = (int)UserType.UT_Common;
                    break;

                default:
                    viewModel.Usertype = (int)UserType.UT_Admin;
                    break;
            }
        }

        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Warning,
                MessageType = MessageType.OK
            });
        }

        public void SuccessClose()
        {
            viewModel.Clear();
            // DialogResult true is what the caller's ShowDialog returns, and it can only be set on
            // a window opened with ShowDialog.
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
