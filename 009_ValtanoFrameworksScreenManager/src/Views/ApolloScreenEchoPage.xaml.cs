/*
 * Shows a tree of input signals next to an area of echo cards, and lets the user group, route and
 * edit those signals. Each edit to the tree works two ways. It changes the view model's
 * SignalList, GroupNameItemMapping and DownSignalList in place for the display. It also updates
 * the matching SignalInfo entries in the AthenaIIData cache and sends them through
 * AthenaIIService. Right-clicking a row builds a fresh context menu whose handlers read the
 * clicked signal back from MenuItem.DataContext. A dragged signal travels as a DataObject to drop
 * handlers that regroup it or map it to an input, and the card area is sized to the wall's aspect
 * ratio when the page first loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.Views
{
    public partial class ApolloScreenEchoPage : UserControl
    {
        /// <summary>
        /// The page creates its view model and makes it the DataContext in the constructor, so
        /// every binding and every handler below share this one instance.
        /// </summary>
        private ApolloScreenEchoPageViewModel viewModel = new ApolloScreenEchoPageViewModel();
        private double ScreenWallBeforeChangeHeight = -1;
        private double ScreenWallBeforeChangeWidth = -1;
        private double ScreenWallBeforeWheelHeight;
        private double ScreenWallBeforeWheelWidth;

        public ApolloScreenEchoPage(ScreenInfo info)
        {
            // InitializeComponent runs first so the named elements exist before the view model is
            // given this page in Init.
            InitializeComponent();
            this.viewModel.Init(info, this);
            // SplitCount is set after Init, so this value of 2 replaces any value that Init
            // assigned.
            this.viewModel.SplitCount = 2;
            // The DataContext is assigned last, once the view model is initialised and configured.
            this.DataContext = this.viewModel;
        }

        public void Clear()
        {
            // Clearing is handed to the view model; the page's own fields, such as IsInit, keep
            // their values.
            this.viewModel.Clear();
        }

        /// <summary>
        /// Set on the first Loaded event and never cleared, so the first-time sizing runs once per
        /// page instance; until then InitScreenWallSize does nothing when called.
        /// </summary>
        private bool IsInit;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page is taken out of and put back into the visual
            // tree; this guard keeps the first-time sizing to the first pass only.
            if (!this.IsInit)
            {
                this.IsInit = true;
                this.InitScreenWallSize();
            }

            // Paired with the stop in UserControl_Unloaded, so while the preview option is checked
            // the preview runs only while the page is in the visual tree.
            if (this.viewModel.PreviewIsChecked)
            {
                this.viewModel.Start320Preview();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.viewModel.PreviewIsChecked)
            {
                this.viewModel.Stop320Preview();
            }
        }
        /// <summary>
        /// Fits EchoCardList inside EchoCardArea at the wall's aspect ratio, then passes the
        /// resulting list size and card size to the view model. The wall size is the number of
        /// units times the pixels per unit in each direction.
        /// </summary>
        public void InitScreenWallSize()
        {
            if (this.IsInit)
            {
                double width = this.viewModel.HorizontalNumber * this.viewModel.HorizontalPixel;
                double height = this.viewModel.VerticalNumber * this.viewModel.VerticalPixel;

                // If either count or pixel size is zero, a 16:9 fallback of 192 by 108 is used
                // (3840 / 20 and 2160 / 20 divide exactly), so the ratio comparison below still
                // has a wall shape to work with.
                if (width == 0 || height == 0)
                {
                    width = 3840 / 20;
                    height = 2160 / 20;
                }

                // Actual sizes are known only after layout, which is why the first call comes from
                // the Loaded handler.
                double ScreenWidth = this.EchoCardArea.ActualWidth;
                double ScreenHeight = this.EchoCardArea.ActualHeight;

                // Compares how far each side would overflow the area. Example: a 192 x 108 wall in
                // an 800 x 600 area gives 0.24 against 0.18, so width limits: Proportion = 0.5625
                // and the list is 800 x 450. In an 800 x 300 area it is 0.24 against 0.36, so
                // height limits: Proportion ≈ 1.78 and the list is about 533 x 300.
                if ((width / ScreenWidth) > (height / ScreenHeight))
                {
                    // In this branch Proportion is height over width; in the else branch it is
                    // width over height. In each case it is the factor applied to the side that is
                    // held fixed.
                    this.viewModel.Proportion = height / width;
                    this.EchoCardList.Width = ScreenWidth;
                    this.EchoCardList.Height = ScreenWidth * this.viewModel.Proportion;
                }
                else
                {
                    this.viewModel.Proportion = width / height;
                    this.EchoCardList.Height = ScreenHeight;
                    this.EchoCardList.Width = ScreenHeight * this.viewModel.Proportion;
                }

                this.viewModel.EchoAreaWidth = this.EchoCardList.Width;
                this.viewModel.EchoAreaHeight = this.EchoCardList.Height;
                // Each card is half the list in each direction minus 2, so a 2 by 2 grid fits with
                // a small gap; for an 800 x 450 list each card is 398 x 223.
                this.viewModel.EchoCardWidth = (this.EchoCardList.Width / 2) - 2;
                this.viewModel.EchoCardHeight = (this.EchoCardList.Height / 2) - 2;
            }
        }

        /// <summary>
        /// One logger for the class, named by the declaring type found through reflection; every
        /// catch block in the handlers writes to it.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 异常信息提示
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessageDialog(string message)
        {
            // The title comes from the application resource ScreenManager_Error; FindResource
            // throws if that key is missing, and nothing here catches it. The box shows an error
            // icon with OK and Cancel buttons, and its result is not read.
            var config = new BaseMessageConfig();
            config.TitleText = Application.Current.FindResource("ScreenManager_Error").ToString();
            config.ContentText = message;
            config.MessageIconType = MessageIconType.Error;
            config.MessageType = MessageType.OKCancel;
            BaseMessageBox.Show(config);
        }

        private void CloseAllBtn_Click(object sender, RoutedEventArgs e)
        {
            // Sends every known output a mapping to -1 through CloseAllWindowsRequest.
            this.CloseAllWindowsRequest();
        }

        /// <summary>
        /// Builds a new context menu for the right-clicked row on each press, so the Add to group
        /// submenu lists the groups in GroupNameItemMapping at that moment. Group rows (NewGroup)
        /// get Delete group and Rename. Every other type, including iLightSX40 and HDMI, gets the
        /// same grouping, To all output and Property items as the default branch.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The press lands on an element inside the row's template, so the owning
                // TreeViewItem is found by walking up the visual tree; focusing and selecting it
                // makes the right-clicked row the selected one.
                TreeViewItem item = VisualHelper.FindVisualParent<TreeViewItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    item.Focus();
                    item.IsSelected = true;
                    e.Handled = true;

                    // The signal comes from the clicked element's DataContext; elements without a
                    // SignalListItem get no new menu. The menu handlers later read the same object
                    // from MenuItem.DataContext, which the menu takes from the row it is attached
                    // to.
                    SignalListItem signal = (e.OriginalSource as FrameworkElement).DataContext as SignalListItem;
                    if (signal != null)
                    {
                        ContextMenu cmenu = new ContextMenu();
                        MenuItem deleteGroupItem, renameGroupItem;
                        MenuItem addGroupItem, addToGroupItem, removeGroupItem, addOutputItem, propertyItem;
                        switch (signal.Type)
                        {
                            case AthenaII_SubType.iLightSX40:
                            case AthenaII_SubType.HDMI:
                                {
                                    // An ungrouped signal is offered New group and Add to group; a
                                    // signal that already has a GroupName is offered only Remove
                                    // group.
                                    if (string.IsNullOrEmpty(signal.GroupName))
                                    {
                                        addGroupItem = new MenuItem();
                                        addGroupItem.Header = "New group";
                                        addGroupItem.Click += this.MenuItem2_Click;
                                        cmenu.Items.Add(addGroupItem);

                                        addToGroupItem = new MenuItem();
                                        addToGroupItem.Header = "Add to group";
                                        cmenu.Items.Add(addToGroupItem);
                                        // Each submenu header is a group name, and
                                        // MenuItem_AddToGroup_Click finds the target group by
                                        // looking that header up in the same mapping.
                                        foreach (var item2 in this.viewModel.GroupNameItemMapping)
                                        {
                                            MenuItem submenu = new MenuItem();
                                            submenu.Header = item2.Key;
                                            submenu.Click += this.MenuItem_AddToGroup_Click;
                                            addToGroupItem.Items.Add(submenu);
                                        }
                                    }
                                    else
                                    {
                                        removeGroupItem = new MenuItem();
                                        removeGroupItem.Header = "Remove group";
                                        removeGroupItem.Click += this.MenuItemRemove_Click;
                                        cmenu.Items.Add(removeGroupItem);
                                    }

                                    addOutputItem = new MenuItem();
                                    addOutputItem.Header = "To all output";
                                    addOutputItem.Click += this.SwitchMenu_Click;
                                    cmenu.Items.Add(addOutputItem);

                                    propertyItem = new MenuItem();
                                    propertyItem.Header = "Property";
                                    propertyItem.Click += this.PropertyMenu_Click;
                                    cmenu.Items.Add(propertyItem);
                                }
                                break;
                            case AthenaII_SubType.NewGroup:
                                {
                                    deleteGroupItem = new MenuItem();
                                    deleteGroupItem.Header = "Delete group";
                                    deleteGroupItem.Click += this.DeleteGroup_Click;
                                    cmenu.Items.Add(deleteGroupItem);

                                    renameGroupItem = new MenuItem();
                                    renameGroupItem.Header = "Rename";
                                    renameGroupItem.Click += this.RenameGroup_Click;
                                    cmenu.Items.Add(renameGroupItem);
                                }
                                break;
                            default:
                                {
                                    if (string.IsNullOrEmpty(signal.GroupName))
                                    {
                                        addGroupItem = new MenuItem();
                                        addGroupItem.Header = "New group";
                                        addGroupItem.Click += this.MenuItem2_Click;
                                        cmenu.Items.Add(addGroupItem);

                                        addToGroupItem = new MenuItem();
                                        addToGroupItem.Header = "Add to group";
                                        cmenu.Items.Add(addToGroupItem);
                                        foreach (var item2 in this.viewModel.GroupNameItemMapping)
                                        {
                                            MenuItem submenu = new MenuItem();
                                            submenu.Header = item2.Key;
                                            submenu.Click += this.MenuItem_AddToGroup_Click;
                                            addToGroupItem.Items.Add(submenu);
                                        }
                                    }
                                    else
                                    {
                                        removeGroupItem = new MenuItem();
                                        removeGroupItem.Header = "Remove group";
                                        removeGroupItem.Click += this.MenuItemRemove_Click;
                                        cmenu.Items.Add(removeGroupItem);
                                    }

                                    addOutputItem = new MenuItem();
                                    addOutputItem.Header = "To all output";
                                    addOutputItem.Click += this.SwitchMenu_Click;
                                    cmenu.Items.Add(addOutputItem);

                                    propertyItem = new MenuItem();
                                    propertyItem.Header = "Property";
                                    propertyItem.Click += this.PropertyMenu_Click;
                                    cmenu.Items.Add(propertyItem);
                                }
                                break;
                        }

                        // The new menu replaces any menu the row had before, so the row always
                        // shows the menu built for its current state.
                        item.ContextMenu = cmenu;
                    }
                }
            }
            catch (Exception ex)
            {
                // If building the menu fails, the error is logged and the row keeps whatever menu
                // it had before.
                logger.Error(ex.Message, ex);
            }
        }

        public static object AdornerLayerLocker = new object();
        /// <summary>
        /// Holds the adorner layer only while a drag is running; the mouse-move handler treats a
        /// non-null value as a drag in progress and does not start another.
        /// </summary>
        private AdornerLayer mAdornerLayer;

        /// <summary>
        /// Pressing on a signal row arms dragging through IsCanDragSignal and makes that signal the
        /// only selected one; group rows are ignored, so a group can neither be dragged nor made
        /// current this way.
        /// </summary>
        private void SignalItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grid = sender as Grid;
                if (grid != null)
                {
                    SignalListItem selectItem = grid.DataContext as SignalListItem;
                    if (selectItem != null && selectItem.Type != AthenaII_SubType.NewGroup)
                    {
                        this.IsCanDragSignal = true;
                        if (selectItem != null)
                        {
                            // Clears IsSignalSelected on all three levels of the tree: top-level
                            // items, their children and the children of those.
                            foreach (SignalListItem item in this.viewModel.SignalList)
                            {
                                item.IsSignalSelected = false;
                                foreach (SignalListItem item2 in item.Children)
                                {
                                    item2.IsSignalSelected = false;
                                    foreach (SignalListItem item3 in item2.Children)
                                    {
                                        item3.IsSignalSelected = false;
                                    }
                                }
                            }

                            if (selectItem.Type != AthenaII_SubType.NewGroup)
                            {
                                // DownSignalList follows the selection by ID: only the entry whose
                                // ID equals a non-sub-channel selection is flagged, and selecting
                                // a sub channel clears every entry there.
                                foreach (SignalListItem item in this.viewModel.DownSignalList)
                                {
                                    if (!selectItem.IsSubChannel && item.ID == selectItem.ID)
                                    {
                                        item.IsSignalSelected = true;
                                    }
                                    else
                                    {
                                        item.IsSignalSelected = false;
                                    }
                                }
                            }

                            // The pressed signal is flagged and handed to the view model as
                            // CurrentSignalItem.
                            selectItem.IsSignalSelected = true;
                            this.viewModel.CurrentSignalItem = selectItem;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Set on a left-button press over a non-group signal, and cleared when the button is
        /// released or a drag finishes; signalList_PreviewMouseMove starts a drag only while it is
        /// true.
        /// </summary>
        private bool IsCanDragSignal = false;

        private void SignalItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.IsCanDragSignal = false;
        }

        /// <summary>
        /// Starts a drag when the armed mouse moves with the left button still held down.
        /// </summary>
        private void signalList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!this.IsCanDragSignal) return;
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                // Hit-tests the point under the mouse to find the tree row and the StackPanel
                // inside it that the adorner will draw.
                Point p = e.GetPosition(this.signalList);
                HitTestResult result = VisualTreeHelper.HitTest(this.signalList, p);
                if (result == null)
                {
                    return;
                }

                TreeViewItem listBoxItem = VisualHelper.FindVisualParent<TreeViewItem>(result.VisualHit);
                StackPanel item = VisualHelper.FindVisualChild<StackPanel>(listBoxItem);
                // Returns without dragging if either element is missing or a drag is already
                // running.
                if (listBoxItem == null || item == null || this.mAdornerLayer != null)
                {
                    return;
                }

                listBoxItem.IsSelected = true;
                SignalListItem signal = listBoxItem.DataContext as SignalListItem;
                if (this.mAdornerLayer != null)
                {
                    return;
                }

                // The adorner is as wide as the row and 30 units high, and it goes on rootGrid's
                // adorner layer so it can be drawn over the whole page.
                DragDropAdorner adorner = new DragDropAdorner(item, listBoxItem.ActualWidth, 30);
                this.mAdornerLayer = AdornerLayer.GetAdornerLayer(this.rootGrid);
                this.mAdornerLayer.Add(adorner);
                DataObject data = new DataObject(signal);
                // DoDragDrop blocks until the drop ends or is cancelled, so the adorner is removed
                // and dragging disarmed only after the drag is over. The DataObject carries the
                // SignalListItem itself, and the drop handlers read it back by its type.
                DragDrop.DoDragDrop(this.signalList, data, DragDropEffects.Copy);
                this.mAdornerLayer.Remove(adorner);
                this.mAdornerLayer = null;
                this.IsCanDragSignal = false;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Raised repeatedly while the drag runs; each call redraws the adorner layer so the drag
        /// visual is refreshed.
        /// </summary>
        private void signalList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (this.mAdornerLayer != null)
                {
                    this.mAdornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Applies the mouse-down selection rules when a list's selection changes, but only if the
        /// sender is a ListView. Here top-level items keep their IsSignalSelected flag; only the
        /// two lower levels are cleared before the new item is flagged.
        /// </summary>
        private void signalList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ListView target = sender as ListView;
                if (target != null)
                {
                    SignalListItem selectItem = target.SelectedItem as SignalListItem;
                    if (selectItem != null)
                    {
                        foreach (SignalListItem item in this.viewModel.SignalList)
                        {
                            foreach (SignalListItem item2 in item.Children)
                            {
                                item2.IsSignalSelected = false;
                                foreach (SignalListItem item3 in item2.Children)
                                {
                                    item3.IsSignalSelected = false;
                                }
                            }
                        }

                        // Group rows leave DownSignalList untouched; other selections flag only
                        // the entry with the same ID, and only if the selection is not a sub
                        // channel.
                        if (selectItem.Type != AthenaII_SubType.NewGroup)
                        {
                            foreach (SignalListItem item in this.viewModel.DownSignalList)
                            {
                                if (!selectItem.IsSubChannel && item.ID == selectItem.ID)
                                {
                                    item.IsSignalSelected = true;
                                }
                                else
                                {
                                    item.IsSignalSelected = false;
                                }
                            }
                        }

                        selectItem.IsSignalSelected = true;
                        this.viewModel.CurrentSignalItem = selectItem;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Creates an empty group: the dialog's default name is New group, and only an OK result
        /// adds it, with no member signal passed.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScreenPage_NewSignalGroupDialog dlg = new ScreenPage_NewSignalGroupDialog("New group", "New group");
                dlg.Owner = Application.Current.MainWindow;
                dlg.ShowInTaskbar = false;
                dlg.ShowDialog();
                if (dlg != null)
                {
                    // GetValueOrDefault is false for both false and null, so Cancel and closing
                    // the window both skip the add.
                    if (dlg.DialogResult.GetValueOrDefault() &&
                        dlg.DialogResult.HasValue)
                    {
                        this.viewModel.AddSignalGroup(dlg.GroupName, null);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Works like MenuItem_Click, except that the right-clicked signal becomes the first member
        /// of the new group.
        /// </summary>
        private void MenuItem2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signal = (SignalListItem)(sender as MenuItem).DataContext;
                if (signal != null)
                {
                    ScreenPage_NewSignalGroupDialog dlg = new ScreenPage_NewSignalGroupDialog("New group", "New group");
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.ShowInTaskbar = false;
                    dlg.ShowDialog();
                    if (dlg != null)
                    {
                        if (dlg.DialogResult.GetValueOrDefault() &&
                            dlg.DialogResult.HasValue)
                        {
                            this.viewModel.AddSignalGroup(dlg.GroupName, signal);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Moves the right-clicked signal into the group picked from the Add to group submenu,
        /// keeps the group's children in ID order, and stores the new group name in the cached
        /// SignalInfo.
        /// </summary>
        private void MenuItem_AddToGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem currentMenuItem = sender as MenuItem;
                SignalListItem gpitem = null;
                SignalListItem sitem = (SignalListItem)(sender as MenuItem).DataContext;
                // The submenu header is the group name; if it no longer maps to a group, gpitem
                // stays null and nothing changes.
                if (this.viewModel.GroupNameItemMapping.ContainsKey(currentMenuItem.Header.ToString()))
                {
                    gpitem = this.viewModel.GroupNameItemMapping[currentMenuItem.Header.ToString()];
                }

                if (sitem != null && gpitem != null)
                {
                    // Detaches the signal from where it is now: from its group's children if its
                    // GroupName names a known group, otherwise from the top-level list.
                    if (this.viewModel.GroupNameItemMapping.ContainsKey(sitem.GroupName))
                    {
                        SignalListItem curitem = this.viewModel.GroupNameItemMapping[sitem.GroupName];
                        curitem.Children.Remove(sitem);
                    }
                    else if (this.viewModel.SignalList.Contains(sitem))
                    {
                        this.viewModel.SignalList.Remove(sitem);
                    }
                    sitem.GroupName = gpitem.Name;
                    sitem.ParentID = gpitem.ID;
                    // The moved signal's children take the group name too, so its whole subtree
                    // shows the same group.
                    foreach (SignalListItem item2 in sitem.Children)
                    {
                        item2.GroupName = gpitem.Name;
                    }

                    // A signal with an ID below the group's MinChildID becomes the first child and
                    // the new minimum. The group is then taken out of SignalList and put back
                    // through InsertGroupToSignalList, so its place is worked out again for the
                    // changed group.
                    if (sitem.ID < gpitem.MinChildID)
                    {
                        gpitem.MinChildID = sitem.ID;
                        gpitem.Children.Insert(0, sitem);
                        if (this.viewModel.SignalList.Contains(gpitem))
                        {
                            this.viewModel.SignalList.Remove(gpitem);
                        }
                        this.viewModel.InsertGroupToSignalList(gpitem);
                    }
                    else
                    {
                        // Otherwise the signal goes in front of the first child with a larger ID.
                        // Example: children 2, 5, 9 and signal 7 stop at 9 with index 2, giving 2,
                        // 5, 7, 9; signal 12 runs the loop to its end with index 3 and is
                        // appended.
                        int index = 0;
                        foreach (SignalListItem item in gpitem.Children)
                        {
                            if (sitem.ID < item.ID) break;
                            index++;
                        }

                        gpitem.Children.Insert(index, sitem);
                    }

                    // Only the moved signal's cached info is updated and sent; its children's new
                    // GroupName is set only in the tree. If the ID is not in the cache, nothing is
                    // sent.
                    if (AthenaIIData.SignalInfoList.ContainsKey(sitem.ID))
                    {
                        SignalInfo signalInfo = AthenaIIData.SignalInfoList[sitem.ID];
                        signalInfo.GroupName = gpitem.Name;
                        AthenaIIService.SetApolloSignalListInfo(new List<SignalInfo> { signalInfo });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Takes the right-clicked signal out of its group, returns it to the top-level list, and
        /// sends its cleared group name.
        /// </summary>
        private void MenuItemRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signal = (SignalListItem)(sender as MenuItem).DataContext;
                if (signal != null)
                {
                    List<SignalInfo> list = new List<SignalInfo>();
                    SignalInfo signalInfo;
                    // A signal missing from the SignalInfoList cache still leaves the group, but
                    // the list sent at the end is then empty.
                    if (AthenaIIData.SignalInfoList.ContainsKey(signal.ID))
                    {
                        signalInfo = AthenaIIData.SignalInfoList[signal.ID];
                        signalInfo.GroupName = string.Empty;
                        list.Add(signalInfo);
                    }

                    // The owning group is found among the top-level items by the signal's
                    // ParentID.
                    int groupid = signal.ParentID;
                    SignalListItem tmpItem = null;
                    bool isChange = false;
                    foreach (SignalListItem item in this.viewModel.SignalList)
                    {
                        if (item.ID == groupid)
                        {
                            tmpItem = item;
                            if (tmpItem.Children.Contains(signal))
                            {
                                tmpItem.Children.Remove(signal);


                                // If the removed child was the group's minimum, MinChildID becomes
                                // the first remaining child's ID, or the fixed value 1000 when the
                                // group is now empty; the group is then placed again through
                                // InsertGroupToSignalList.
                                if (signal.ID == tmpItem.MinChildID)
                                {
                                    if (tmpItem.Children.Count > 0)
                                        tmpItem.MinChildID = tmpItem.Children[0].ID;
                                    else
                                        tmpItem.MinChildID = 1000;
                                    isChange = true;
                                }
                            }
                        }
                    }

                    if (isChange)
                    {
                        if (this.viewModel.SignalList.Contains(tmpItem))
                        {
                            this.viewModel.SignalList.Remove(tmpItem);
                        }
                        this.viewModel.InsertGroupToSignalList(tmpItem);
                    }

                    // ParentID -1 and an empty GroupName mark an ungrouped signal;
                    // DeleteGroup_Click sets the same values.
                    signal.ParentID = -1;
                    signal.GroupName = string.Empty;
                    foreach (SignalListItem sub in signal.Children)
                    {
                        sub.GroupName = string.Empty;
                    }

                    // Finds where the signal goes among the top-level items. Group rows are
                    // stepped over, and the scan stops at the first ungrouped signal with a larger
                    // ID. Example: [GroupA, 1, 4, GroupB, 8] with signal 5 stops at 8 with index
                    // 4, giving [GroupA, 1, 4, GroupB, 5, 8].
                    int index = 0;
                    foreach (SignalListItem item2 in this.viewModel.SignalList)
                    {
                        if (item2.Type != AthenaII_SubType.NewGroup)
                        {
                            if (signal.ID< item2.ID)
                                break; 
                        }
                        index++;
                    }
                    this.viewModel.SignalList.Insert(index, signal);

                    AthenaIIService.SetApolloSignalListInfo(list);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Renames a group through the dialog, which opens with the group's current name filled in.
        /// </summary>
        private void RenameGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signalItem = (SignalListItem)(sender as MenuItem).DataContext;
                if (signalItem != null)
                {
                    ScreenPage_NewSignalGroupDialog dlg = new ScreenPage_NewSignalGroupDialog("Rename group", signalItem.Name);
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.ShowInTaskbar = false;
                    dlg.ShowDialog();
                    if (dlg != null)
                    {
                        if (dlg.DialogResult.GetValueOrDefault() &&
                            dlg.DialogResult.HasValue)
                        {
                            string oldName = signalItem.Name;
                            signalItem.Name = dlg.GroupName;
                            // The mapping is keyed by name, so the old key is removed and the
                            // group is stored under the new one; a group missing from the mapping
                            // is not added to it.
                            if (this.viewModel.GroupNameItemMapping.ContainsKey(oldName))
                            {
                                this.viewModel.GroupNameItemMapping.Remove(oldName);
                                this.viewModel.GroupNameItemMapping[signalItem.Name] = signalItem;
                            }
                            List<SignalInfo> list = new List<SignalInfo>();
                            SignalInfo signalInfo;
                            // The new name is written into each child and grandchild, but only the
                            // direct children's cached SignalInfo is updated, and all of them go
                            // out in one call.
                            foreach (SignalListItem item in signalItem.Children)
                            {
                                item.GroupName = signalItem.Name;
                                foreach (SignalListItem sub in item.Children)
                                {
                                    sub.GroupName = signalItem.Name;
                                }
                                if (AthenaIIData.SignalInfoList.ContainsKey(item.ID))
                                {
                                    signalInfo = AthenaIIData.SignalInfoList[item.ID];
                                    signalInfo.GroupName = signalItem.Name;
                                    list.Add(signalInfo);
                                }
                            }
                            AthenaIIService.SetApolloSignalListInfo(list);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Dissolves a group: each child becomes an ungrouped top-level signal again, the group row
        /// and its mapping entry are removed, and the cleared names go out in one call.
        /// </summary>
        private void DeleteGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signalItem = (SignalListItem)(sender as MenuItem).DataContext;
                if (signalItem != null)
                {
                    List<SignalListItem> list = new List<SignalListItem>();
                    List<SignalInfo> info = new List<SignalInfo>();
                    SignalInfo signalInfo;
                    // The children are collected before the group row is removed, so each one can
                    // be put back into the list afterwards.
                    foreach (SignalListItem item in signalItem.Children)
                    {
                        item.ParentID = -1;
                        item.GroupName = string.Empty;
                        foreach (SignalListItem sub in item.Children)
                        {
                            sub.GroupName = string.Empty;
                        }
                        list.Add(item);
                        if (AthenaIIData.SignalInfoList.ContainsKey(item.ID))
                        {
                            signalInfo = AthenaIIData.SignalInfoList[item.ID];
                            signalInfo.GroupName = string.Empty;
                            info.Add(signalInfo);
                        }
                    }

                    this.viewModel.SignalList.Remove(signalItem);

                    if (this.viewModel.GroupNameItemMapping.ContainsKey(signalItem.Name))
                    {
                        this.viewModel.GroupNameItemMapping.Remove(signalItem.Name);
                    }

                    // Each former child is placed with the same scan as in MenuItemRemove_Click,
                    // one at a time, so later children see the ones already inserted.
                    int index;
                    foreach (SignalListItem item in list)
                    {
                        index = 0;
                        foreach (SignalListItem item2 in this.viewModel.SignalList)
                        {
                            if (item2.Type != AthenaII_SubType.NewGroup)
                            {
                                if (item.ID < item2.ID)
                                    break;
                            }
                            index++;
                        }
                        this.viewModel.SignalList.Insert(index, item);
                    }

                    AthenaIIService.SetApolloSignalListInfo(info);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the sub channel dialog for the right-clicked signal; what gets added is up to
        /// ScreenPage_AddSubSignalDialog.
        /// </summary>
        private void AddSubMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signal = (SignalListItem)(sender as MenuItem).DataContext;
                if (signal != null)
                {
                    ScreenPage_AddSubSignalDialog dlg = new ScreenPage_AddSubSignalDialog(signal, "New sub channel");
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.ShowInTaskbar = false;
                    dlg.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes a sub channel. Its PortID is the ID of its parent signal, used both to find the
        /// parent row and as the key of the parent's cached SignalInfo.
        /// </summary>
        private void DeleteSubMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signalItem = (SignalListItem)(sender as MenuItem).DataContext;
                if (signalItem != null)
                {
                    SignalListItem parentSignal = null;
                    // If the sub channel has no GroupName, its parent is searched among the
                    // top-level signals; otherwise the search covers the children of the group
                    // that GroupName names.
                    bool flag = string.IsNullOrEmpty(signalItem.GroupName);
                    SignalListItem gpitem;
                    if (flag)
                    {
                        foreach (SignalListItem item in this.viewModel.SignalList)
                        {
                            if (item.ID == signalItem.PortID)
                            {
                                parentSignal = item;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (this.viewModel.GroupNameItemMapping.ContainsKey(signalItem.GroupName))
                        {
                            gpitem = this.viewModel.GroupNameItemMapping[signalItem.GroupName];
                            foreach (SignalListItem item in gpitem.Children)
                            {
                                if (signalItem.PortID == item.ID)
                                {
                                    parentSignal = item;
                                    break;
                                }
                            }
                        }
                    }

                    // If no parent row is found, the tree stays as it is, but the cache below is
                    // still updated.
                    if (parentSignal != null)
                        if (parentSignal.Children.Contains(signalItem))
                            parentSignal.Children.Remove(signalItem);

                    // The sub channel is removed from the parent's Subs by matching its ID. The
                    // whole parent SignalInfo is then sent, even when no matching sub was found.
                    if (AthenaIIData.SignalInfoList.ContainsKey(signalItem.PortID))
                    {
                        SignalInfo signalInfo = AthenaIIData.SignalInfoList[signalItem.PortID];
                        SubSignalInfo subsI = null;
                        foreach (SubSignalInfo sub in signalInfo.Subs)
                        {
                            if (sub.ID == signalItem.ID)
                            {
                                subsI = sub;
                                break;
                            }
                        }

                        if (subsI != null)
                            signalInfo.Subs.Remove(subsI);
                        AthenaIIService.SetApolloSignalListInfo(new List<SignalInfo> { signalInfo });
                    }

                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the same sub channel dialog as AddSubMenu_Click, titled as a property view.
        /// </summary>
        private void Property2Menu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signal = (SignalListItem)(sender as MenuItem).DataContext;
                if (signal != null)
                {
                    ScreenPage_AddSubSignalDialog dlg = new ScreenPage_AddSubSignalDialog(signal, "Channel property");
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.ShowInTaskbar = false;
                    dlg.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Routes the right-clicked signal to every output through SwitchToAllWindowsRequest.
        /// </summary>
        private void SwitchMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signal = (SignalListItem)(sender as MenuItem).DataContext;
                if (signal != null)
                {
                    this.SwitchToAllWindowsRequest(signal.ID);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the property dialog for the right-clicked signal; any change is left to
        /// ScreenPage_SignalPropertyDialog.
        /// </summary>
        private void PropertyMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SignalListItem signal = (SignalListItem)(sender as MenuItem).DataContext;
                if (signal != null)
                {
                    ScreenPage_SignalPropertyDialog dlg = new ScreenPage_SignalPropertyDialog(signal);
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.ShowInTaskbar = false;
                    dlg.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Appends a new signal with the smallest non-negative ID not used by any top-level item in
        /// SignalList. Example: IDs 0, 1, 3 give ID 2 and the name Signal3, since the name is the
        /// ID plus one.
        /// </summary>
        public void AddSignal()
        {
            bool flag = true;
            int index = -1;

            while (flag)
            {
                index++;
                bool isAdd = true;
                foreach (SignalListItem signalItem in this.viewModel.SignalList)
                {
                    if (signalItem.ID == index)
                    {
                        isAdd = false;
                        break;
                    }
                }

                if (isAdd)
                {
                    flag = false;
                }
            }

            SignalListItem item = new SignalListItem();
            item.ID = index;
            item.Name = "Signal" + (item.ID + 1);
            this.viewModel.SignalList.Add(item);
        }

        public void DeleteCurrentItem(SignalListItem signal)
        {
            // Finds the position of the top-level item whose ID equals the signal's ID by counting
            // up to it, then removes it at that position.
            int i = -1;
            foreach (SignalListItem signalItem in this.viewModel.SignalList)
            {
                i++;
                if (signalItem.ID == signal.ID)
                    break;
            }

            this.viewModel.SignalList.RemoveAt(i);
        }

        /// <summary>
        /// Sends a single mapping pair: the physical input ID as the key and the logical ID as the
        /// value.
        /// </summary>
        private void SetLogicalRequest(int physicalID, int logicalID)
        {
            AthenaIIService.SetLogicalInputMapping(new Dictionary<int, int> { { physicalID, logicalID } });
        }

        /// <summary>
        /// Builds one entry for each key in ApolloOutputIDAndItemInfoMapping, all pointing at the
        /// same logical ID, and sends them in one request.
        /// </summary>
        private void SwitchToAllWindowsRequest(int logicalID)
        {
            Dictionary<int, int> mapping = new Dictionary<int, int>();
            foreach (var item in AthenaIIData.ApolloOutputIDAndItemInfoMapping)
            {
                if (!mapping.ContainsKey(item.Key))
                    mapping.Add(item.Key, logicalID);
            }
            AthenaIIService.SetLogicalInputMapping(mapping);
        }

        /// <summary>
        /// Works like SwitchToAllWindowsRequest but uses -1 as the value for every output.
        /// </summary>
        private void CloseAllWindowsRequest()
        {
            Dictionary<int, int> mapping = new Dictionary<int, int>();
            foreach (var item in AthenaIIData.ApolloOutputIDAndItemInfoMapping)
            {
                if (!mapping.ContainsKey(item.Key))
                    mapping.Add(item.Key, -1);
            }
            AthenaIIService.SetLogicalInputMapping(mapping);
        }

        public void SetLogicalMappingResponse(Dictionary<int, int> dic)
        {
        }

        private void editSignal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem target = e.OriginalSource as MenuItem;
                SignalListItem signal = target.DataContext as SignalListItem;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the logical input behind the clicked signal, looked up by ID in
        /// LogicalSignalInfoList; the request uses that entry's own ID and SlotID. If the ID is not
        /// in that list, nothing is sent.
        /// </summary>
        private void deleteSignal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem target = e.OriginalSource as MenuItem;
                SignalListItem signal = target.DataContext as SignalListItem;
                if (signal != null && AthenaIIData.LogicalSignalInfoList.ContainsKey(signal.ID))
                {
                    SignalInfo info = AthenaIIData.LogicalSignalInfoList[signal.ID];
                    AthenaIIService.DeleteLogicalInputSignal(info.ID, info.SlotID);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// When a signal is dropped on a group row other than its current group, it moves into that
        /// group and the new name is sent. It is appended to the end of the target's children;
        /// MinChildID and the group's position are left as they are.
        /// </summary>
        private void signalList_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // The target is the DataContext of the element under the drop point, so a drop on
                // a non-group row or on empty space changes nothing.
                SignalListItem target = (e.OriginalSource as FrameworkElement).DataContext as SignalListItem;
                SignalListItem sender2 = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
                if (sender2 != null && target != null)
                {
                    if (target.Type == AthenaII_SubType.NewGroup && sender2.GroupName != target.Name)
                    {
                        bool flag = this.viewModel.GroupNameItemMapping.ContainsKey(sender2.GroupName);
                        if (flag)
                        {
                            SignalListItem curitem = this.viewModel.GroupNameItemMapping[sender2.GroupName];
                            curitem.Children.Remove(sender2);
                        }
                        else if (this.viewModel.SignalList.Contains(sender2))
                        {
                            this.viewModel.SignalList.Remove(sender2);
                        }

                        sender2.GroupName = target.Name;
                        sender2.ParentID = target.ID;
                        foreach (SignalListItem item2 in sender2.Children)
                        {
                            item2.GroupName = target.Name;
                        }
                        target.Children.Add(sender2);

                        if (AthenaIIData.SignalInfoList.ContainsKey(sender2.ID))
                        {
                            SignalInfo signalInfo = AthenaIIData.SignalInfoList[sender2.ID];
                            signalInfo.GroupName = target.Name;
                            AthenaIIService.SetApolloSignalListInfo(new List<SignalInfo> { signalInfo });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Asks the service to reset the Apollo signal list; the page does not change its own
            // lists here.
            AthenaIIService.SetApolloSignalListReset();
        }

        private void Set_Button_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// When a signal is dropped on an input slot, the slot's PortID becomes the physical key
        /// and the dragged signal's PortID the logical value of a single mapping request.
        /// </summary>
        private void InputSignal_Drop(object sender, DragEventArgs e)
        {
            SignalListItem target = (e.OriginalSource as FrameworkElement).DataContext as SignalListItem;
            SignalListItem sender2 = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
            if (target != null && sender2 != null)
            {
                int intPhysicalID = target.PortID;
                int intLogicalID = sender2.PortID;
                AthenaIIService.SetLogicalInputMapping(new Dictionary<int, int> { { intPhysicalID, intLogicalID } });
            }
        }
    }
}
