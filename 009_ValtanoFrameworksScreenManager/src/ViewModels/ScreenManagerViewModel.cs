/*
 * Keeps one shared view model that forwards tab operations to a single registered
 * ScreenManagerView and raises static events that other view models subscribe to. The tab methods
 * do nothing until SetScreenManagerView has supplied a view. Adding a tab whose uid is already
 * present selects the existing tab instead of adding a duplicate. When AthenaIIService reports
 * that logout has completed, it removes all tabs and then raises the clear event on the
 * application dispatcher.
 */
using System;
using EvdeVex.Common.MVVM;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using Valtano.Frameworks.ScreenManager.Views;
using EvdeVex.Core.Utilitys;
using EvdeVex.Core.Services;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    public class ScreenManagerViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created eagerly, and only here, because the constructor is private, so the logout
        /// handler is subscribed exactly once.
        /// </summary>
        private static ScreenManagerViewModel instance = new ScreenManagerViewModel();

        public static ScreenManagerViewModel GetInstance()
        {
            return instance;
        }

        private ScreenManagerViewModel()
        {
            //log out
            AthenaIIService.OnLogoutComplete += new LogoutEvent(AthenaIIService_OnLogoutComplete);
        }

        /// <summary>
        /// Topo刷新事件
        /// </summary>
        public delegate void RefreshTopo(bool isOnlyEnabled);

        public delegate void ClearViewModel();
        public delegate void InitViewModel();

        private ScreenManagerView screenView;

        //设置View
        public void SetScreenManagerView(ScreenManagerView view)
        {
            // Only one view is held; a later call replaces the earlier one and later tab calls go
            // to the new view.
            screenView = view;
        }

        /// <summary>
        /// 添加TabItem
        /// </summary>
        /// <param name="header">显示的tabItem头部</param>
        /// <param name="uid">唯一标识</param>
        /// <param name="uri">需要显示的UI</param>
        public void AddTabItemToView(String header, String uid, UserControl uri, int type, int screenID)
        {
            if (screenView != null)
            {

                // The uid is the duplicate key, so calling this twice with the same uid leaves one
                // tab, which ends up selected.
                bool isExisted = CheckTabItemExist(uid);

                if (isExisted)
                {
                    SetSelectTabItemInView(uid);
                    return;
                }

                screenView.AddTabItem(header, uid, uri, type, screenID);
            }
        }

        /// <summary>
        /// 设置选中选项卡
        /// </summary>
        public void SetSelectTabItemInView(string uid)
        {
            if (screenView != null)
            {
                screenView.SetSelectedTabItem(uid);
            }
        }

        /// <summary>
        /// 移除选项卡
        /// </summary>
        /// <param name="uid">唯一标识，由UI自动产生</param>
        public void RemoveTabItemFromView(String uid)
        {
            if (screenView != null)
            {
                screenView.RemoveTabItem(uid);
            }

        }

        /// <summary>
        /// 清除所有选项卡
        /// </summary>
        public void ClearTabItemFromView()
        {
            if (screenView != null)
            {
                screenView.ClearTabItem();
            }

        }

        /// <summary>
        /// 检查Tab是否存在
        /// </summary>
        public Boolean CheckTabItemExist(String id)
        {
            Boolean existed = false;
            if (screenView != null)
            {
                // Each item is cast to TabItem, so the panel is expected to hold only TabItem
                // entries.
                foreach (TabItem item in screenView.MainPanel.Items)
                {
                    if (item.Uid.Equals(id))
                    {
                        // Besides answering the question, a match also selects that tab as a side
                        // effect.
                        screenView.MainPanel.SelectedItem = item;
                        existed = true;
                        break;
                    }
                }
            }

            return existed;
        }

        /// <summary>
        /// These events are static, so handlers attach to the class rather than to the instance.
        /// </summary>
        public static event RefreshTopo RefreshTopoEvent;
        public static event ClearViewModel ClearViewModelEvent;
        public static event InitViewModel InitViewModelEvent;

        public void OnRefreshTopoEvent(bool isOnlyEnabled)
        {
            // With no subscribers the event is null, and raising is skipped.
            if (RefreshTopoEvent != null)
            {
                RefreshTopoEvent.Invoke(isOnlyEnabled);
            }
        }

        public void OnClearViewModelEvent()
        {
            if (ClearViewModelEvent != null)
            {
                ClearViewModelEvent.Invoke();
            }
        }

        public void OnInitViewModelEvent()
        {
            if (InitViewModelEvent != null)
            {
                InitViewModelEvent.Invoke();
            }
        }

        void AthenaIIService_OnLogoutComplete(object sender, LogoutEventArgs args)
        {
            // Queues the work on the UI dispatcher so the view is changed on its thread. The
            // handler returns before the work runs. Tabs are cleared before subscribers are told
            // to clear their view models.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ClearTabItemFromView();
                    OnClearViewModelEvent();
                }));
        }
    }
}
