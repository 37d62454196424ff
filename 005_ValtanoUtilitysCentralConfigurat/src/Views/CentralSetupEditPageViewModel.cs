/*
 * Holds a loading-indicator visibility and forwards tab operations to the CentralSetupEditPage it
 * is given. Init must be called first to store the page; until then the select, remove and clear
 * calls do nothing, while CheckTabItemExist reads the page's MainPanel directly.
 */
using System;
using System.Windows;
using EvdeVex.Common.MVVM;

namespace Valtano.Utilitys.CentralConfigurationTool.Views
{
    public class CentralSetupEditPageViewModel : BindableBase
    {
        /// <summary>
        /// Starts collapsed, so no loading indicator shows until a caller sets it. The setter
        /// raises change notification every time, even when the value is unchanged.
        /// </summary>
        private Visibility loadingVisible = Visibility.Collapsed;
        public Visibility LoadingVisible
        {
            get { return this.loadingVisible; }
            set { loadingVisible = value; this.OnPropertyChanged("LoadingVisible"); }
        }

        private CentralSetupEditPage ViewPage;
        public void Init(CentralSetupEditPage view) 
        {
            this.ViewPage = view;
        }

        public void SetSelectTabItemInView(int uid) 
        {
            if (ViewPage != null)
            {
                this.ViewPage.SetSelectedTabItem(uid);
            }
        }

        public void RemoveTabItemFromView(string uid) 
        {
            if (ViewPage != null)
            {
                this.ViewPage.RemoveTabItem(uid);
            }
        }

        public void ClearTabItemFromView() 
        {
            if (ViewPage != null)
            {
                this.ViewPage.ClearTabItem();
            }
        }

        public bool CheckTabItemExist(int id)
        {
            bool isCheck = false;
            // Matches each tab item's Uid string against the decimal text of id, e.g. id 7 matches
            // Uid "7". The first match is also selected in MainPanel, so this call both tests for
            // the tab and activates it.
            foreach (System.Windows.Controls.TabItem item in ViewPage.MainPanel.Items)
            {
                if (item.Uid.Equals(id.ToString()))
                {
                    ViewPage.MainPanel.SelectedItem = item;
                    isCheck = true;
                    break;
                }
            }
            return isCheck;
        }
    }
}
