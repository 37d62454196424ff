/*
 * Code-behind for a dialog that edits an existing user. The user comes in as a UserInfoItem and is
 * passed, with this dialog, to the view model's Init. The password boxes and the user-type combo
 * push their values into the view model, and OK sends the edit. The view model calls back through
 * the public ShowMessageDialog and SuccessClose. Each closing path clears the view model before
 * closing.
 */
using System.Windows;
using System.Windows.Controls;

using Valtano.Applications.ApolloPro.Models;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// ModifyUserDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyUserDialog : BaseDialog
    {
        private ModifyUserDialogViewModel viewModel = new ModifyUserDialogViewModel();

        public ModifyUserDialog(UserInfoItem info)
        {
            InitializeComponent();
            viewModel.Init(this, info);
            DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // passTypeCombo index 0 calls EditUser(false). Every other index, including -1 when
            // nothing is selected, calls EditUser(true).
            if (passTypeCombo.SelectedIndex == 0)
            {
                viewModel.EditUser(false);
            }
            else
            {
                viewModel.EditUser(true);
            }
        }

        private void PassBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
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
            // Same mapping as in the add dialog: 0 is UT_Admin, 1 is UT_Common, and any other
            // index falls back to UT_Admin.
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
            // DialogResult true reaches the caller as the ShowDialog result, and it can only be
            // set on a window opened with ShowDialog.
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
