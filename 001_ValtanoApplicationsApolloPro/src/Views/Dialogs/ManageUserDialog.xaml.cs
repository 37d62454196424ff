/*
 * Manages the user list through a view model that gets a reference to this dialog and is bound as
 * the DataContext. The edit and delete buttons on each row act on the UserInfoItem bound to that
 * row. Add and edit open modal child dialogs owned by the main window. Delete asks for
 * confirmation and refuses to remove the logged-in user before it calls DeleteUser.
 * ShowMessageDialog and SuccessClose are public, so code outside the dialog can show an error box
 * or close it with a positive result.
 */
using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.Models;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public partial class ManageUserDialog : Frameworks.Theme.Controls.BaseDialog
    {
        //¡¡ ViewModel
        ManageUserDialogViewModel viewModel = new ManageUserDialogViewModel();

        public ManageUserDialog()
        {
            InitializeComponent();

            // Init receives this dialog before DataContext is set, which gives the view model a
            // handle for calling back into the dialog.
            viewModel.Init(this);
            DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // OK does no save of its own; it closes exactly as Cancel does and leaves DialogResult
            // unset.
            CancelBtn_Click(sender, e);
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

        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK,
            });
        }

        public void SuccessClose()
        {
            viewModel.Clear();

            // Setting DialogResult to true lets the caller of ShowDialog see a successful outcome,
            // unlike the other close paths.
            DialogResult = true;

            base.CloseButtonEvent();
            this.Close();
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            new AddUserDialog() { ShowInTaskbar = false, Owner = Application.Current.MainWindow }.ShowDialog();
        }

        private void editBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each row button's DataContext is the UserInfoItem for its row; the as-cast gives
            // null for anything else, and the null check skips it.
            UserInfoItem ui = (sender as Control).DataContext as UserInfoItem;
            if (ui != null)
            {
                new ModifyUserDialog(ui) { ShowInTaskbar = false, Owner = Application.Current.MainWindow }.ShowDialog();
            }
        }

        private void deleteBtn_Click(object sender, RoutedEventArgs e)
        {
            UserInfoItem ui = (sender as Control).DataContext as UserInfoItem;
            if (ui != null)
            {
                // The delete goes ahead only when the user picks OK in this OK/Cancel box, and
                // choosing Cancel does nothing.
                MessageResult result = BaseMessageBox.Show(new BaseMessageConfig()
                {
                    TitleText = "Warn",
                    ContentText = string.Format("Are you sure to delete'{0}'?", ui.UserName),
                    MessageIconType = MessageIconType.Warning,
                    MessageType = MessageType.OKCancel
                });
                if (result == MessageResult.OK)
                {
                    // Compares the row with the shared logged-in username, so the account of the
                    // current session can't be deleted from here.
                    if (ui.UserName == AthenaIIData.Username)
                    {
                        BaseMessageBox.Show(new BaseMessageConfig()
                        {
                            TitleText = "Error",
                            ContentText = string.Format("Current login user cannot be deleted!", ui.UserName),
                            MessageIconType = MessageIconType.Error,
                            MessageType = MessageType.OKCancel
                        });
                    }
                    else
                    {
                        // Reached only after the user confirms with OK and the name differs from
                        // the logged-in user.
                        viewModel.DeleteUser(ui.UserName);
                    }
                }
            }
        }
    }
}
