/*
 * Loads the device's account list into a bindable collection for the user management dialog. Init
 * keeps the dialog and requests the list while the loading indicator shows; the list-complete
 * event then rebuilds UserList from AthenaIIData.UserInfoList on the UI dispatcher, or shows the
 * error text in the dialog. A finished add-user request triggers the same reload. Both handlers
 * are attached in the constructor and stay attached until Clear removes them.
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
    public class ManageUserDialogViewModel : BindableBase
    {
        private ManageUserDialog DialogView;
        private ObservableCollection<UserInfoItem> userList = new ObservableCollection<UserInfoItem>();
        private Visibility loadingVisibled = Visibility.Collapsed;

        /// <summary>
        /// A reply that arrives before Init still refreshes the list, but its error message is
        /// dropped, because DialogView is still null then.
        /// </summary>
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
            // The loading indicator is hidden again only in InitViewModel, after a successful
            // reply.
            AthenaIIService.GetUserList(-1);
        }

        public void DeleteUser(string username)
        {
            AthenaIIService.DeleteUser(username);
        }

        public void InitViewModel()
        {
            // The collection is refilled in place rather than replaced, so the bound view sees the
            // Clear and Add notifications; an empty device list leaves it empty.
            UserList.Clear();
            foreach(EvdeVex.Common.Models.UserInfo info in AthenaIIData.UserInfoList)
            {
                UserInfoItem item = new UserInfoItem();
                item.UserName = info.UserName;
                // The numeric type maps straight onto the enum: 0 is SuperAdmin, 1 Admin, 2
                // Operater.
                item.Type = (UserType)info.UserType;
                UserList.Add(item);
            }

            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// Until this runs, the service holds references to this view model and keeps calling its
        /// handlers.
        /// </summary>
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
                // The completion may be raised off the UI thread, and UserList is bound, so it is
                // changed through the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitViewModel();
                }));
            }
            else
            {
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
            // Whatever the result of the add, the list is fetched again so the dialog shows what
            // the device now holds.
            GetUserInfoList();
        }
        #endregion events

        #region fields
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion fields
    }
}
