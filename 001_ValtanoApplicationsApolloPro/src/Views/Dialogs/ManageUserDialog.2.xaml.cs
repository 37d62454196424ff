/*
 * Code-behind and view model for a user list dialog that shows, adds, edits and deletes users. The
 * view model subscribes to the user-list and add-user completion events when constructed, and Init
 * stores the dialog and requests the list. Each list completion either rebuilds UserList on the UI
 * thread or, on failure, asks the dialog to show the error. The add and modify dialogs open
 * modally, and their CloseClick reloads the list. Rows are identified by walking up the visual
 * tree from the clicked button to a ContentPresenter whose Content is the row's UserInfoItem.
 * CloseButtonEvent calls Clear, which detaches both handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Valtano.Applications.ApolloPro.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    /// <summary>
    /// ManageUserDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ManageUserDialog : BaseDialog
    {
        private ManageUserDialogViewModel viewModel = new ManageUserDialogViewModel();

        public ManageUserDialog()
        {
            InitializeComponent();
            viewModel.Init(this);
            DataContext = viewModel;
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            AddUserDialog dialog = new AddUserDialog();
            dialog.CloseClick += dialog_CloseClick;
            dialog.ShowInTaskbar = false;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Warn,
                MessageType = MessageType.OK
            });
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        private void EditBtn_Click(object sender, RoutedEventArgs e)
        {
            // e.OriginalSource is the element actually clicked inside the row template. The search
            // starts there and stops at the first ContentPresenter above it. If none is found, or
            // its Content is not a UserInfoItem, no dialog opens.
            ContentPresenter content = findvisualchild<ContentPresenter>(e.OriginalSource as DependencyObject);
            if (content != null)
            {
                UserInfoItem item = content.Content as UserInfoItem;
                if (item != null)
                {
                    ModifyUserDialog dialog = new ModifyUserDialog(item);
                    dialog.CloseClick += dialog_CloseClick;
                    dialog.ShowInTaskbar = false;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.ShowDialog();

                }
            }
        }

        private void dialog_CloseClick(object sender, EventArgs e)
        {
            // Reloads the list after either child dialog reports CloseClick, whether or not
            // anything changed.
            viewModel.GetUserInfoList();
        }

        /// <summary>
        /// Despite the name, this walks upward. It returns obj itself if it is a T, otherwise the
        /// nearest ancestor that is one, and null at the root or for null input. Each element
        /// reached must be a visual, as VisualTreeHelper.GetParent requires.
        /// </summary>
        public T findvisualchild<T>(DependencyObject obj) where T : DependencyObject
        {
            while (obj != null)
            {
                if (obj is T) return obj as T;
                DependencyObject newobj = VisualTreeHelper.GetParent(obj);
                obj = newobj;
            }
            return null;
        }

        /// <summary>
        /// Holds the clicked element between DeleteBtn_Click and the confirmation callback, since
        /// the row is only resolved after the user answers. Each delete click overwrites it.
        /// </summary>
        private DependencyObject deleteSource;

        private void DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            deleteSource = e.OriginalSource as DependencyObject;
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                MessageType = MessageType.OKCancel,
                HandlerCallback = this.MessageCallback,
                TitleText = Application.Current.FindResource("ScreenManager_Sure").ToString(),
                ContentText = Application.Current.FindResource("ScreenManager_DeleteThisUser").ToString(),
                MessageIconType = MessageIconType.YorN,
                InCustomDialog = this
            });
        }

        /// <summary>
        /// Only OK deletes. The row is found by walking up from the clicked delete button. If no bound UserInfoItem is
        /// found, nothing is sent.
        /// </summary>
        private void MessageCallback(MessageResult result)
        {
            if (result == MessageResult.OK)
            {
                ContentPresenter content = findvisualchild<ContentPresenter>(deleteSource);
                if (content != null)
                {
                    UserInfoItem item = content.Content as UserInfoItem;
                    if (item != null)
                    {
                        viewModel.DeleteUser(item.UserName);
                    }
                }
            }
        }
    }

    public class ManageUserDialogViewModel : BindableBase
    {
        private ManageUserDialog DialogView;
        private ObservableCollection<UserInfoItem> userList = new ObservableCollection<UserInfoItem>();
        private Visibility loadingVisibled = Visibility.Collapsed;

        public ManageUserDialogViewModel()
        {
            AthenaIIService.OnGetUserListComplate += AthenaIIService_OnGetUserListComplate;
            AthenaIIService.OnSetAddUserComplete += AthenaIIService_OnSetAddUserComplete;
        }

        #region properties
        public ObservableCollection<UserInfoItem> UserList
        {
            get { return userList; }
            set { userList = value;  this.OnPropertyChanged("UserList"); }
        }

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; this.OnPropertyChanged("LoadingVisibled"); }
        }
        #endregion properties

        #region methods
        public void Init(ManageUserDialog dialog)
        {
            DialogView = dialog;
            GetUserInfoList();
        }

        public void GetUserInfoList()
        {
            LoadingVisibled = Visibility.Visible;
            // The loading indicator is collapsed only by InitViewModel, so after a failed fetch it
            // stays visible while the error is shown.
            AthenaIIService.GetUserList(-1);
        }

        public void DeleteUser(string username)
        {
            // Only sends the delete request; this method itself does not reload the list.
            AthenaIIService.DeleteUser(username);
        }

        public void InitViewModel()
        {
            // The list is cleared and rebuilt from AthenaIIData.UserInfoList on every successful
            // completion, so repeated fetches do not duplicate rows. Each int UserType is cast
            // directly to the UserType enum.
            UserList.Clear();
            foreach(EvdeVex.Common.Models.UserInfo info in AthenaIIData.UserInfoList)
            {
                UserInfoItem item = new UserInfoItem();
                item.UserName = info.UserName;
                item.Type = (UserType)info.UserType;
                UserList.Add(item);
            }

            LoadingVisibled = Visibility.Collapsed;
        }

        public void Clear()
        {
            AthenaIIService.OnGetUserListComplate -= AthenaIIService_OnGetUserListComplate;
            AthenaIIService.OnSetAddUserComplete -= AthenaIIService_OnSetAddUserComplete;
        }
        #endregion methods

        #region events
        private void AthenaIIService_OnGetUserListComplate(bool isSuccess, int senderID, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitViewModel();
                }));
            }
            else
            {
                // Failures are also marshalled to the UI thread. The message appears only if Init
                // has supplied the dialog.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DialogView != null)
                    {
                        DialogView.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        private void AthenaIIService_OnSetAddUserComplete(bool isSuccess, string errMsg)
        {
            // Any add-user completion, successful or not, triggers a fresh list request, which
            // runs on whatever thread raised the event.
            GetUserInfoList();
        }
        #endregion events

        #region fields
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion fields
    }
}
