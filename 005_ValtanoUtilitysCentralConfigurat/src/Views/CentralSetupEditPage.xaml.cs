/*
 * Provides the editing page where each configuration panel is shown as a tab built from a
 * PanelListInfo and keyed by its panel ID, which is written into the tab's Uid. Tabs are created
 * by AddTabItem, either from the add dialog or from CentralConfigData.PannelListInfoList on load,
 * and every lookup, removal and selection finds a tab by matching that Uid string. The static
 * CentralConfigData.EditPannelListIDMapping records which panel IDs are in use and is updated when
 * tabs are added, loaded, deleted through the context menu or cleared. Saving reads widget data
 * back out of each tab's visual tree, writes it to a file on a background task and reports back
 * through the dispatcher.
 */
namespace Valtano.Utilitys.CentralConfigurationTool.Views
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Controls;
    using EvdeVex.Common.LoggerManager;
    using Valtano.Utilitys.CentralConfigurationTool.Controls;
    using Valtano.Frameworks.CentralConfigurationManager.Models;
    using Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs;

    /// <summary>
    /// CentralSetupEditPage.xaml 的交互逻辑
    /// </summary>
    public partial class CentralSetupEditPage : Page
    {
        #region Fields

        /// <summary>
        /// A single static logger, created with the declaring class's type, is shared by every
        /// instance of the page.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private CentralSetupEditPageViewModel viewModel = new CentralSetupEditPageViewModel();

        #endregion

        #region Constructors

        public CentralSetupEditPage()
        {
            this.InitializeComponent();
            // InitializeComponent must run first so the page's named controls exist when the view
            // model receives the page; the view model is bound as DataContext only after Init.
            this.viewModel.Init(this);
            this.DataContext = this.viewModel;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// 关闭TabItem事件处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTabItemCloseEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            // The close button's Tag carries the tab's Uid string, and a sender that is not a
            // Button or has a null or empty Tag is ignored.
            var btn = sender as Button;
            if (btn != null)
            {
                var uid = btn.Tag as string;
                if (!string.IsNullOrEmpty(uid))
                {
                    this.RemoveTabItem(uid);
                }
            }
        }

        /// <summary>
        /// Builds one tab for a panel, adds a Delete and a Rename context menu item that both carry
        /// the panel ID, adds the panel's widgets, then appends the tab and selects it.
        /// </summary>
        private void AddTabItem(PanelListInfo info)
        {
            try
            {
                UserControls.TabItemControl tabControl = new UserControls.TabItemControl(info);

                System.Windows.Controls.ContextMenu contextMenu = new ContextMenu();
                MenuItem deleteMenuItem = new MenuItem();
                deleteMenuItem.Header = "删除";
                // The ID is stored as a boxed int, and the menu handlers cast it back with (int)
                // and compare its string form with each tab's Uid.
                deleteMenuItem.Tag = info.ID;
                deleteMenuItem.Click += new System.Windows.RoutedEventHandler(this.delete_menuItem_Click);
                contextMenu.Items.Add(deleteMenuItem);

                MenuItem renameMenuItem = new MenuItem();
                renameMenuItem.Header = "重命名";
                renameMenuItem.Tag = info.ID;
                renameMenuItem.Click += new System.Windows.RoutedEventHandler(this.rename_menuItem_Click);
                contextMenu.Items.Add(renameMenuItem);

                tabControl.ContextMenu = contextMenu;

                // The Uid is the panel ID as a string (ID 3 gives "3"), and it is the only key
                // that RemoveTabItem, SetSelectedTabItem and the menu handlers use to find a tab.
                tabControl.Uid = info.ID.ToString();
                // A null ItemList produces an empty tab instead of an error.
                if (info.ItemList != null)
                {
                    foreach (var item in info.ItemList)
                    {
                        tabControl.AddWidgetItem(item);
                    }
                }

                this.MainPanel.Items.Add(tabControl);
                this.MainPanel.SelectedItem = tabControl;
            }
            catch (Exception ex)
            {
                // A failure while building the tab is only logged, so the tab is not added and the
                // caller is not told.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// tabitem右键菜单删除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void delete_menuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            if (item != null)
            {
            // The Tag was set from info.ID in AddTabItem, so it unboxes directly to int.
            int id = (int)item.Tag;
            string uid = id.ToString();
                TabItem picItem = null;
                // The foreach casts every item to TabItem, so MainPanel is expected to hold only
                // TabItem instances.
                foreach (TabItem i in this.MainPanel.Items)
                {
                    if (i.Uid == uid)
                    {
                        picItem = i;
                        break;
                    }
                }

                if (picItem != null)
                {
                    // The content is detached from any hosted Frame and from the tab before the
                    // tab leaves the panel.
                    Frame frame = picItem.Content as Frame;
                    if (frame != null)
                    {
                        frame.Content = null;
                    }

                    picItem.Content = null;
                    this.MainPanel.Items.Remove(picItem);

                    // Freeing the ID lets addBtn_Click hand it out again as the lowest unused ID.
                    if (CentralConfigData.EditPannelListIDMapping.ContainsKey(id))
	                {
                        CentralConfigData.EditPannelListIDMapping.Remove(id);
	}
                }
            }
        }

        /// <summary>
        /// tabitem右键菜单重命名事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rename_menuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            if (item != null)
            {
                int id = (int)item.Tag;
                string uid = id.ToString();
                foreach (TabItem i in this.MainPanel.Items)
            {
                if (i.Uid == uid)
                {
                        // The dialog edits the panel's own info in place; the tab then shows it.
                        var tab = (UserControls.TabItemControl)i;
                        AddTabDialog dialog = new AddTabDialog(tab.GetPanelListInfo())
                        {
                            Owner = System.Windows.Application.Current.MainWindow
                        };
                        // ShowDialog returns a nullable bool, so the tab's view model is
                        // re-initialized only on an explicit true; Cancel or closing the dialog
                        // leaves it unchanged.
                        if (dialog.ShowDialog() == true)
                        {
                            ((UserControls.TabItemControlViewModel)tab.DataContext).Init(dialog.PanelInfo);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 移除TabItem
        /// </summary>
        /// <param name="uid"></param>
        public void RemoveTabItem(string uid)
        {
            // Looks up the tab by Uid and detaches its content before removing it; an unknown Uid
            // does nothing, and EditPannelListIDMapping is not changed here.
            TabItem picItem = null;
            foreach (TabItem i in this.MainPanel.Items)
            {
                if (i.Uid == uid)
                {
                    picItem = i;
                    break;
                }
            }

            if (picItem != null)
            {
                Frame frame = picItem.Content as Frame;
                if (frame != null)
                {
                    frame.Content = null;
                }

                picItem.Content = null;
                this.MainPanel.Items.Remove(picItem);
            }
        }

        /// <summary>
        /// 清空TabItem
        /// </summary>
        public void ClearTabItem()
        {
            // The tabs are copied first so that MainPanel.Items is not modified while it is being
            // enumerated.
            List<TabItem> itemList = new List<TabItem>();
            foreach (TabItem i in this.MainPanel.Items)
            {
                itemList.Add(i);
            }

            foreach (TabItem i in itemList)
            {
                Frame frame = i.Content as Frame;
                if (frame != null)
                {
                    frame.Content = null;
                }

                i.Content = null;
                this.MainPanel.Items.Remove(i);
            }
        }

        /// <summary>
        /// Selects the tab whose Uid matches the given panel ID, and leaves the current selection
        /// as it is when no tab matches.
        /// </summary>
        public void SetSelectedTabItem(int uid)
        {
            TabItem picItem = null;
            foreach (TabItem i in this.MainPanel.Items)
            {
                if (i.Uid == uid.ToString())
                {
                    picItem = i;
                    break;
                }
            }
            if (picItem != null)
            {
                this.MainPanel.SelectedItem = picItem;
            }
        }

        /// <summary>
        /// Collects a PanelListInfo from every tab on the UI thread, then saves them on a
        /// background task and shows the result.
        /// </summary>
        private void saveBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            { 
            System.Collections.Generic.List<PanelListInfo> pannelListInfoList = new List<PanelListInfo>();
                // The target directory is the process's current working directory.
                string dirPath = string.Format(@"{0}", Environment.CurrentDirectory);
                if (!string.IsNullOrEmpty(dirPath))
                {
                    // The loading overlay shown here is hidden again by whichever dispatcher
                    // callback runs after the save succeeds or fails.
                    this.viewModel.LoadingVisible = System.Windows.Visibility.Visible;
                    for (int i = 0; i < this.MainPanel.Items.Count; i++)
                    {
                        var item = this.MainPanel.Items[i] as UserControls.TabItemControl;
                        
                        PanelListInfo info = item.GetPanelListInfo();
                        // The panel's item list is cleared and rebuilt from the widgets now on the
                        // tab, so widgets removed in the editor do not stay in the saved data;
                        // this changes the tab's own PanelListInfo object.
                        info.ItemList.Clear();
                        // Widgets are read only from this layout: a Grid whose first child is a
                        // ScrollViewer whose content is a Grid of widgets; any other shape saves
                        // the panel with an empty item list.
                        var grid = item.Content as Grid;
                        if (grid != null && grid.Children.Count > 0)
                        {
                            var sr = grid.Children[0] as ScrollViewer;
                            if (sr != null)
                            {
                                var templeteItemPanel = sr.Content as Grid;
                                if (templeteItemPanel != null)
                                {
                                    // The foreach casts every child of the inner Grid to
                                    // WidgetTemplate.
                                    foreach (UserControls.WidgetTemplate control in templeteItemPanel.Children)
                                    {
                                        List<CentralWidgetInfo> infoList = control.GetCentralUIItem();
                                        foreach (var uiInfo in infoList)
                                        {
                                            // Null entries returned by a widget are skipped and
                                            // not saved.
                                            if (uiInfo != null)
                                            {
                                                info.ItemList.Add(uiInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                pannelListInfoList.Add(info);
            }

                    // Only the file write and the data update run off the UI thread; the panel
                    // list is fully built beforehand.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        try
                        {
                        CentralConfigService.SaveToFile(pannelListInfoList, dirPath);

                        // BeginInvoke queues the success dialog without waiting for it, so
                        // UpdateUIPanelData runs on the background thread while the dialog may
                        // still be open.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new System.Action(
                                () =>
                                {
                                    MessageDialog dialog = new MessageDialog("提示",
                                                                             string.Format("保存成功！\r\n保存路径:{0}",
                                                                                           dirPath))
                                    {
                                        Owner = System.Windows.Application.Current.MainWindow,
                                        ShowInTaskbar = false
                                    };
                                    dialog.ShowDialog();

                                    this.viewModel.LoadingVisible = System.Windows.Visibility.Collapsed;
                                }));

                        // The shared UI panel data is updated only after SaveToFile returns
                        // without an exception.
                        CentralConfigData.UpdateUIPanelData(pannelListInfoList);
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex.Message, ex);
                            // Errors on the background task are logged and then shown on the UI
                            // thread, and that same callback hides the loading overlay.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                new System.Action(
                                    () =>
                                    {
                                        MessageDialog errorDialog = new MessageDialog("错误", ex.Message)
                                        {
                                            Owner = System.Windows.Application.Current.MainWindow,
                                            ShowInTaskbar = false
                                        };
                                        errorDialog.ShowDialog();

                                        this.viewModel.LoadingVisible = System.Windows.Visibility.Collapsed;
                                    }));
                        }
                    });
        }
            }
            catch (Exception ex)
            {
                // This catch covers errors raised while the list is built on the UI thread, and it
                // hides the overlay through loadingGrid instead of the view model.
                logger.Error(ex.Message, ex);
                MessageDialog dialog = new MessageDialog("错误", ex.Message)
                {
                    Owner = System.Windows.Application.Current.MainWindow,
                    ShowInTaskbar = false
                };
                dialog.ShowDialog();
                this.loadingGrid.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        #endregion

        /// <summary>
        /// Opens the add dialog on a new PanelListInfo and, only when the dialog returns true,
        /// gives the panel the lowest free ID, registers that ID and adds its tab.
        /// </summary>
        private void addBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PanelListInfo info = new PanelListInfo();
            AddTabDialog dialog = new AddTabDialog(info)
            {
                Owner = System.Windows.Application.Current.MainWindow
            };
            dialog.ShowDialog();
            if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
            {
                int count = CentralConfigData.EditPannelListIDMapping.Count;
                int newID = 0;
                // The loop checks count + 1 candidates, so at least one is free: with keys {0, 1,
                // 3}, count is 3 and the loop tests 0 to 3 and picks 2.
                for (int i = 0; i <= count; i++)
                {
                    if (CentralConfigData.EditPannelListIDMapping.ContainsKey(i) == false)
                    {
                        newID = i;
                        break;
                    }
}

                // The new ID is registered with an empty list of widget IDs.
                CentralConfigData.EditPannelListIDMapping.Add(newID, new System.Collections.Generic.List<int>());

                PanelListInfo addInfo = dialog.PanelInfo;
                // The allocated ID overwrites whatever ID the dialog left on the panel info.
                addInfo.ID = newID;

                this.AddTabItem(addInfo);
            }
        }

        private void deleteBtn_Click(object sender, System.Windows.RoutedEventArgs args)
        {
        }

        /// <summary>
        /// Rebuilds every tab and the ID mapping from CentralConfigData.PannelListInfoList; a
        /// failure part-way is only logged, which keeps the tabs built up to that point.
        /// </summary>
        private void loadBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            { 
            // The existing tabs and ID mapping are discarded first, so loading replaces the
            // current edit state instead of merging with it.
            this.MainPanel.Items.Clear();
            CentralConfigData.EditPannelListIDMapping.Clear();
            foreach (var info in CentralConfigData.PannelListInfoList)
            {
                List<int> idList = new List<int>();
                foreach (var item in info.ItemList)
                {
                    idList.Add(item.ID);
                }

                // Each panel ID is mapped to the IDs of its widgets, in ItemList order.
                CentralConfigData.EditPannelListIDMapping.Add(info.ID, idList);

                this.AddTabItem(info);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void loadFileBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Removes every TabItemControl by its Uid and then clears the whole ID mapping, which
        /// RemoveTabItem does not touch.
        /// </summary>
        private void clearBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            List<UserControls.TabItemControl> list = new List<UserControls.TabItemControl>();

            foreach (var item in this.MainPanel.Items)
            {
                var tab = item as UserControls.TabItemControl;
                if (tab != null)
                {
                    list.Add(tab);
                }
            }

            foreach (var item in list)
            {
                this.RemoveTabItem(item.Uid);
        }
            CentralConfigData.EditPannelListIDMapping.Clear();
        }
    }
}
