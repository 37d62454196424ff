/*
 * Hosts a tab control (MainPanel) whose tabs each wrap a UserControl in a Frame, and lets the
 * shared view model open, select and close those tabs by a string id kept in each tab's Uid. The
 * constructor binds the view to the single view-model instance and gives that instance a reference
 * back to this view. Loading then routes tab close-button clicks to removal and asks the view
 * model to initialize. Closing a tab calls Clear on the hosted page when it is one of the
 * recognised page types, then detaches the content before the tab is removed. ClearTabItem does
 * this for every tab except the one whose id is "Topology".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Valtano.Frameworks.ScreenManager.ViewModels;
using System.Reflection;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Events;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Threading;

namespace Valtano.Frameworks.ScreenManager.Views
{
    [Export(typeof(ApolloScreenManagerView))]
    /// <summary>
    /// ApolloScreenManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ApolloScreenManagerView : UserControl
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every instance of this view shares the one view model returned by GetInstance.
        /// </summary>
        private ApolloScreenManagerViewModel viewModel = ApolloScreenManagerViewModel.GetInstance();
       
        public ApolloScreenManagerView()
        {
            InitializeComponent();
            this.DataContext = viewModel;
            // Gives the view model a handle to this view so it can call AddTabItem, RemoveTabItem
            // and SetSelectedTabItem.
            viewModel.SetScreenManagerView(this);
     
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is assigned in Loaded, and the view model is initialized only after that
            // assignment.
            Blue_TabControlEvent.TabItemCloseEvent = new RoutedEventHandler(OnTabItemCloseEvent);

            viewModel.OnInitViewModelEvent();
        }


        /// <summary>
        /// The close button carries the tab id in its Tag. Clicks from non-buttons, or with a null
        /// or empty Tag, are ignored.
        /// </summary>
        private void OnTabItemCloseEvent(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (null != button)
            {
                string uid = button.Tag as string;

                if (!string.IsNullOrEmpty(uid))
                {
                    RemoveTabItem(uid);
                }
            }
        }

        /// <summary>
        /// The header text is shown on the tab, and uid is the id used later to find the tab. The
        /// control is placed inside a new Frame, and the new tab becomes the selected one.
        /// </summary>
        public void  AddTabItem(string header, string uid, UserControl uri)
        {
         
            TabItem item = new TabItem();
            item.Header = header;
            item.Uid = uid;
            Frame frame = new Frame();
            frame.Content = uri;
            item.Content = frame;

            item.Style = FindResource("TabItemCloseStyle") as Style;

            MainPanel.Items.Add(item);
            MainPanel.SelectedItem = item;  

        }

        /// <summary>
        /// Only the first tab with a matching Uid is removed. An id with no match changes nothing.
        /// </summary>
        public void RemoveTabItem(string uid)
        {
            TabItem removedItem = null;

            foreach (TabItem item in MainPanel.Items)
            {
                if (item.Uid == uid)
                {
                    removedItem = item;
                    break;
                }
            }

            if (null != removedItem)
            {
                // Content that is not a Frame is not cleared; the tab is still detached and
                // removed.
                Frame frame = removedItem.Content as Frame;
                if (null != frame)
                {
                    AthenaPage_8U oldPage = frame.Content as AthenaPage_8U;
                    ApolloScreenPage apolloPage = frame.Content as ApolloScreenPage;
                    if (null != oldPage)
                    {
                        oldPage.Clear();
                        oldPage = null;
                    }

                    if (null != apolloPage)
                    {
                        apolloPage.Clear();
                        apolloPage = null;
                    }
                    ClearPage(frame.Content);

                    // Both the frame and the tab drop their content before removal, so the page no
                    // longer hangs off the removed tab.
                    frame.Content = null;
                }

                removedItem.Content = null;
                MainPanel.Items.Remove(removedItem);
            }
        }

        /// <summary>
        /// 关闭前释放其余设备页（2U/4U/14U/28U/28eU）与回显页（Clear）
        /// </summary>
        private static void ClearPage(object page)
        {
            (page as AthenaPage_2U)?.Clear();
            (page as AthenaPage_4U)?.Clear();
            (page as AthenaPage_14U)?.Clear();
            (page as AthenaPage_28U)?.Clear();
            (page as AthenaPage_28eU)?.Clear();
            (page as ApolloScreenEchoPage)?.Clear();
        }

        /// <summary>
        /// Tabs are gathered in a first pass and removed in a second, because the Items collection
        /// cannot be changed while it is being enumerated.
        /// </summary>
        public void ClearTabItem()
        {
            List<TabItem> removedItemList = new List<TabItem>();

            foreach (TabItem selectedItem in MainPanel.Items)
            {
                // The tab whose Uid is "Topology" is kept, and every other tab is cleared and
                // removed.
                if (!selectedItem.Uid.Equals("Topology"))
                {
                    removedItemList.Add(selectedItem);
                }
            }
            foreach (TabItem removedItem in removedItemList)
            {
                Frame frame = removedItem.Content as Frame;
                if (null != frame)
                {
                    AthenaPage_8U oldPage = frame.Content as AthenaPage_8U;
                    ApolloScreenPage apolloPage = frame.Content as ApolloScreenPage;
                    if (null != oldPage)
                    {
                        oldPage.Clear();
                        oldPage = null;
                    }

                    if (null != apolloPage)
                    {
                        apolloPage.Clear();
                        apolloPage = null;
                    }
                    ClearPage(frame.Content);

                    frame.Content = null;
                }

                removedItem.Content = null;
                MainPanel.Items.Remove(removedItem);
            }
        }

        /// <summary>
        /// Selects the first tab whose Uid matches. An unknown id leaves the current selection
        /// unchanged.
        /// </summary>
        public void SetSelectedTabItem(string uid)
        {
            TabItem removedItem = null;
            foreach(TabItem item in MainPanel.Items)
            {
                if (item.Uid == uid)
                {
                    removedItem = item;
                    break;
                }
            }

            if (null != removedItem)
            {
                MainPanel.SelectedItem = removedItem;              
                
            }
        }
    }
}
