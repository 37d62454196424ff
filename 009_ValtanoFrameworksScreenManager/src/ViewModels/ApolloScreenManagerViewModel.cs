/*
 * Keeps one process-wide view model that passes tab operations to an attached tab view and
 * rebroadcasts app-wide notifications through static events. Callers get the instance, attach the
 * view with SetScreenManagerView, then add, select, remove or clear tabs keyed by uid. Every tab
 * call except CheckTabItemExist does nothing while no view is attached. The constructor subscribes
 * to the service's logout completion, and on logout the handler clears all tabs and then raises
 * ClearViewModelEvent on the UI dispatcher. Static events let other view models listen for
 * topology refresh, clear and init requests.
 */
using Microsoft.Practices.Prism.Regions;
using System;
using Valtano.Frameworks.ScreenManager.Views;
using System.Windows;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.MVVM;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using System.Reflection;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    public class ApolloScreenManagerViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The instance is created eagerly with the class, so the logout subscription in the
        /// constructor exists as soon as the type is first used.
        /// </summary>
        private static ApolloScreenManagerViewModel instance = new ApolloScreenManagerViewModel();

        public delegate void RefreshTopo(bool isOnlyEnabled);
        public delegate void ClearViewModel();
        public delegate void InitViewModel();

        private ApolloScreenManagerView screenView;

        public static ApolloScreenManagerViewModel GetInstance()
        {
            return instance;
        }

        // CONSTRUCTORS /////////////////////////////////////////////
        private ApolloScreenManagerViewModel()
        {
            AthenaIIService.OnLogoutComplete += new LogoutEvent(AthenaIIService_OnLogoutComplete);
        }

        // PUBLIC ////////////////////////////////////////////////////
        public void SetScreenManagerView(ApolloScreenManagerView view)
        {
            screenView = view;
        }

        // tabitem 추가하여 보여줌
        public void AddTabItemToView(string header, string uid, UserControl uri)
        {
            if (screenView != null)
            {
                // CheckTabItemExist already selects a matching tab, so the call below selects it a
                // second time; a duplicate uid never adds a second tab.
                bool isExist = this.CheckTabItemExist(uid);

                // 이미 해당 TabItem이 열려있는 경우 다시 띄우지 않고 이미 열린 Tab을 보이도록 한다.
                if (isExist == true)
                {
                    this.SetSelectTabItemInView(uid);
                    return;
                }

                screenView.AddTabItem(header, uid, uri);
            }
        }

        // tabitem 선택
        public void SetSelectTabItemInView(string uid)
        {
            if (screenView != null)
            {
                screenView.SetSelectedTabItem(uid);
            }
        }

        // tabitem 제거
        public void RemoveTabItemFromView(string uid)
        {
            if (screenView != null)
            {
                screenView.RemoveTabItem(uid);
            }
        }

        // main view의 모든 tabitem 제거
        public void ClearTabItemFromView()
        {
            if (screenView != null)
            {
                screenView.ClearTabItem();
            }
        }

        // tabitem 중에 현재 열려있는 아이템인지 체크
        public bool CheckTabItemExist(string id)
        {
            bool isExist = false;
            // This method has no null check on screenView, so a view must be attached through
            // SetScreenManagerView before it is called.
            foreach (TabItem item in screenView.MainPanel.Items)
            {
                if (item.Uid.Equals(id))
                {
                    // A found tab becomes the selected one even when the caller only asks whether
                    // it exists.
                    screenView.MainPanel.SelectedItem = item;
                    isExist = true;
                    break;
                }
            }

            return isExist;
        }

        // 토폴로지 갱신 이벤트 발생
        public static event RefreshTopo RefreshTopoEvent;

        public static event ClearViewModel ClearViewModelEvent;

        public static event InitViewModel InitViewModelEvent;

        /// <summary>
        /// Raising only when handlers exist avoids invoking a null delegate while no listener has
        /// subscribed.
        /// </summary>
        public void OnRefreshTopoEvent(bool isOnlyEnabled)
        {
            if (RefreshTopoEvent != null)
            {
                RefreshTopoEvent(isOnlyEnabled);
            }
        }

        public void OnClearViewModelEvent()
        {
            if (ClearViewModelEvent != null)
            {
                ClearViewModelEvent();
            }
        }

        public void OnInitViewModelEvent()
        {
            if (InitViewModelEvent != null)
            {
                InitViewModelEvent();
            }
        }

        private void AthenaIIService_OnLogoutComplete(object sender, LogoutEventArgs args)
        {
            // The work is queued on the application dispatcher so the UI changes run on the UI
            // thread, and the tabs are cleared before the clear event fires.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate
            {
                // 탭 초기화
                ClearTabItemFromView();
                // View Model 초기화 이벤트 발생
                OnClearViewModelEvent();
            }));
        }
    }
}
