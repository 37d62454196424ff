/*
 * Shows one screen: a signal list and lists of scenes, cruises, OSD cruises and cameras, beside a
 * screen wall control. The constructor gives the wall the screen's ID and initializes a per-page
 * ScreenPageViewModel with the screen info and this page. The view model then calls the *Response
 * methods, which forward device answers to the wall or to a single window. Menu handlers act on
 * the selected list item: they open modal dialogs through ShowModal, or send records looked up in
 * AthenaIIData to AthenaIIService. Clear is the release step that the tab host calls when it
 * closes the page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.UserControls;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using Valtano.Frameworks.ScreenManager.Views.Dialogs.Cruise;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// 屏幕页面：左侧信号列表，右侧屏幕墙；ScreenPageViewModel 收到设备应答后调用本页面的 *Response 方法
    /// </summary>
    public partial class ScreenPage : UserControl
    {
        /// <summary>
        /// A new view model is created per page, unlike the shared instance the manager view uses.
        /// </summary>
        private ScreenPageViewModel viewModel = new ScreenPageViewModel();
        /// <summary>
        /// Set on the first Loaded; until then InitScreenWallSize skips scaling, because the wall
        /// area has not been measured yet.
        /// </summary>
        private bool isInit;

        public ScreenPage(ScreenInfo info)
        {
            InitializeComponent();
            // The wall keeps the screen ID, and CloseAllBtn_Click uses it to address this screen
            // on the device.
            screenWall.ID = info.ID;
            // The view model receives this page so that it can call back the *Response methods and
            // InitScreenWallSize.
            viewModel.Init(info, this);
            DataContext = viewModel;
        }

        /// <summary>
        /// 关闭标签页时释放视图模型与屏幕墙对设备事件的订阅
        /// </summary>
        public void Clear()
        {
            screenWall.Clear();
            viewModel.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, but the size setup runs only on the first load;
            // later updates must call InitScreenWallSize directly.
            if (!isInit)
            {
                isInit = true;
                InitScreenWallSize();
            }
        }

        /// <summary>
        /// 将视图模型的行列、像素、分割数与虚拟模式交给屏幕墙，按整墙宽高比放入可用区域并重建屏幕块
        /// </summary>
        public void InitScreenWallSize()
        {
            screenWall.HorizontalNumber = viewModel.HorizontalNumber;
            screenWall.VerticalNumber = viewModel.VerticalNumber;
            screenWall.HorizontalVNumber = viewModel.HorizontalVNumber;
            screenWall.VerticalVNumber = viewModel.VerticalVNumber;
            screenWall.HorizontalPixel = (int)viewModel.HorizontalPixel;
            screenWall.VerticalPixel = (int)viewModel.VerticalPixel;
            screenWall.SplitCount = viewModel.SplitCount;
            // The virtual totals are cast to int, so any fractional part is dropped.
            screenWall.HorizontalVTotalPixel = (int)viewModel.VirtualWidth;
            screenWall.VerticalVTotalPixel = (int)viewModel.VirtualHeight;
            screenWall.HorizontalGap = viewModel.HorizontalGap;
            screenWall.VerticalGap = viewModel.VerticalGap;
            screenWall.VModeEnable = viewModel.VModeEnable;
            screenWall.VPixEnable = viewModel.VPixEnable;
            // The wall's full size is the screen count times the pixels per screen, with gaps left
            // out. For example, 4 screens of 1920 give 7680 wide and 2 of 1080 give 2160 high.
            screenWall.TotalWidth = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
            screenWall.TotalHeight = viewModel.VerticalNumber * viewModel.VerticalPixel;
            // Scaling is skipped before the first Loaded, and whenever any size is zero, which
            // also avoids dividing by zero. The wall then keeps its previous Width and Height, but
            // its screen items are still rebuilt below.
            if (isInit && screenWall.TotalWidth > 0 && screenWall.TotalHeight > 0 && wallArea.ActualWidth > 0 && wallArea.ActualHeight > 0)
            {
                // Uses the smaller of the two fit ratios so the whole wall stays inside the area
                // at its own aspect ratio. For example, an area of 1200×600 with a total of
                // 7680×2160 gives min(0.15625, 0.278) = 0.15625, so the wall is 1200×337.5.
                screenWall.ScreenProportion = System.Math.Min(wallArea.ActualWidth / screenWall.TotalWidth, wallArea.ActualHeight / screenWall.TotalHeight);
                screenWall.Width = screenWall.TotalWidth * screenWall.ScreenProportion;
                screenWall.Height = screenWall.TotalHeight * screenWall.ScreenProportion;
                // Window margins depend on the scale, so every existing window is repositioned
                // after the scale changes.
                foreach (ScreenWindowItemEx item in screenWall.Windows)
                {
                    item.UpdateWindowMargin();
                }
            }
            // A null mapping is replaced with an empty one, so the wall never receives null.
            screenWall.InitScreenItems(viewModel.ScreenItemIDNameMapping ?? new Dictionary<int, string>());
        }

        /// <summary>
        /// 按设备缓存的该屏窗口重建屏幕墙上的窗口
        /// </summary>
        public void InitScreenWindows()
        {
            screenWall.InitScreenWindows();
        }

        public void ManualChangeLaguage()
        {
            foreach (ScreenWindowItemEx item in screenWall.Windows)
            {
                // The method name is kept as the window type spells it.
                item.ManualChangeLaguage();
            }
        }

        public void UpdateWindowsSignalInfos()
        {
            // Updating signal info is done by rebuilding every window from the device's cached
            // window list.
            InitScreenWindows();
        }

        public void ShowMessageDialog(string message)
        {
            // Shows an error dialog with only an OK button. The title comes from the application
            // resource "ScreenManager_Error", and FindResource throws if that key is missing.
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK,
            });
        }

        public void ModifyWindowLogicalNameResponse(Dictionary<int, string> idNameMapping)
        {
            // When the view model has a mapping, it is updated in place, so the new names stay on
            // the view model. When it is null, the merge goes into a temporary dictionary only.
            Dictionary<int, string> names = viewModel.ScreenItemIDNameMapping ?? new Dictionary<int, string>();
            foreach (KeyValuePair<int, string> pair in idNameMapping)
            {
                names[pair.Key] = pair.Value;
            }
            screenWall.InitScreenItems(names);
        }

        public void OpenNewWindowResponse(ScreenWinInfo winInfo)
        {
            screenWall.AddWindow(winInfo);
        }

        public void CloseWindowResponse(ScreenWinInfo winInfo)
        {
            // The window is removed by its ID alone; the rest of winInfo is not read.
            screenWall.RemoveWindow(winInfo.ID);
        }

        public void CloseAllWindowsResponse()
        {
            screenWall.ClearWindows();
        }

        public void ModifyWindowParamResponse(bool isSuccess, ScreenWinInfo winInfo)
        {
            // A response for a window ID the wall does not have is ignored.
            screenWall.GetWindow(winInfo.ID)?.ModifyWindowParamResponse(isSuccess, winInfo);
        }

        public void ModifyWindowSignalResponse(bool isSuccess, ScreenWinInfo winInfo)
        {
            screenWall.GetWindow(winInfo.ID)?.ModifyWindowSignalResponse(isSuccess, winInfo);
        }

        /// <summary>
        /// 层次命令 top/bottom/up/down 调整窗口的 ZIndex
        /// </summary>
        public void ModifyWindowZIndexResponse(int winID, string indexCmd)
        {
            // A command for an unknown window is ignored.
            ScreenWindowItemEx item = screenWall.GetWindow(winID);
            if (item == null)
            {
                return;
            }
            int zIndex = Panel.GetZIndex(item);
            switch (indexCmd)
            {
                case "top":
                    // "top" sets the index one above the highest index among all windows. For
                    // example, indexes 0, 2 and 5 make it 6, even if this window already held 5.
                    zIndex = screenWall.Windows.Max(w => Panel.GetZIndex(w)) + 1;
                    break;
                case "bottom":
                    // "bottom" sets the index one below the lowest. For example, indexes 0, 2 and
                    // 5 make it -1.
                    zIndex = screenWall.Windows.Min(w => Panel.GetZIndex(w)) - 1;
                    break;
                case "up":
                    // "up" and "down" shift by one only, so the window can end up tied with a
                    // neighbour. Any other command writes back the unchanged value.
                    zIndex++;
                    break;
                case "down":
                    zIndex--;
                    break;
            }
            Panel.SetZIndex(item, zIndex);
        }

        /// <summary>
        /// 模态显示对话框，确定时返回 true
        /// </summary>
        internal static bool ShowModal(Window dialog)
        {
            // Owned by the main window and kept off the taskbar, so the dialog stays in front of
            // the application.
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            // ShowDialog returns a nullable bool; both null and false count as not confirmed.
            return dialog.ShowDialog() == true;
        }

        /// <summary>
        /// 按下左键拖动信号列表中的信号，放到屏幕块上开窗、放到窗口上换信号
        /// </summary>
        internal static void DragSignal(DependencyObject source, MouseEventArgs e)
        {
            // The signal comes from the DataContext of the element under the mouse, so a drag
            // started on any part of a list item's template finds its SignalListItem.
            SignalListItem signal = (e.OriginalSource as FrameworkElement)?.DataContext as SignalListItem;
            if (e.LeftButton == MouseButtonState.Pressed && signal != null)
            {
                // DoDragDrop blocks until the drop ends. The data object carries the
                // SignalListItem itself, and the drop targets read it from there.
                DragDrop.DoDragDrop(source, new DataObject(signal), DragDropEffects.Copy);
            }
        }

        private void signalList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // PreviewMouseMove fires on every move; DragSignal only starts a drag while the left
            // button is held over a signal.
            DragSignal(signalList, e);
        }

        private SignalListItem SelectedSignal
        {
            get { return signalList.SelectedItem as SignalListItem; }
        }

        /// <summary>
        /// 双击信号：切到大流并显示大预览，关闭后切回小流
        /// </summary>
        private void signalList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SignalListItem signal = SelectedSignal;
            if (signal != null && signal.Type != AthenaII_SubType.GROUP)
            {
                // Groups have no stream to preview, so they are skipped.
                ShowBigPreview(signal, viewModel.SetBigPreview, viewModel.SetSmallPreview);
            }
        }

        internal static void ShowBigPreview(SignalListItem signal, System.Action<int> setBigPreview, System.Action<int> setSmallPreview)
        {
            setBigPreview(signal.ID);
            // ShowModal blocks, so the small stream is set back only after the preview dialog
            // closes.
            ShowModal(new ScreenPage_BigPreviewDialog(signal));
            setSmallPreview(signal.ID);
        }

        /// <summary>
        /// 新建分组，或把选中的信号放入输入名称的分组（已有的分组名即加入该组）
        /// </summary>
        private void GroupMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem signal = SelectedSignal;
            // Groups and sub-channels cannot be placed into a group, so AddSignalGroup receives
            // null instead of them.
            if (signal != null && (signal.Type == AthenaII_SubType.GROUP || signal.IsSubChannel))
            {
                signal = null;
            }
            ScreenPage_NewSignalGroupDialog dialog = new ScreenPage_NewSignalGroupDialog("New group", "New group");
            if (ShowModal(dialog))
            {
                viewModel.AddSignalGroup(dialog.GroupName, signal);
            }
        }

        private void RemoveGroupMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem signal = SelectedSignal;
            SignalListItem group;
            // Only a top-level signal whose GroupName matches a known group can leave it;
            // sub-channels and ungrouped signals do nothing.
            if (signal != null && !signal.IsSubChannel && !string.IsNullOrEmpty(signal.GroupName) && viewModel.GroupNameItemMapping.TryGetValue(signal.GroupName, out group))
            {
                group.Children.Remove(signal);
                viewModel.SignalList.Add(signal);
                // The signal returns to the top-level list, and saving with a null group clears
                // its group name and sets ParentID to -1.
                SaveSignalGroup(new List<SignalListItem>() { signal }, null);
            }
        }

        private void RenameGroupMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem group = SelectedSignal;
            if (group != null && group.Type == AthenaII_SubType.GROUP)
            {
                ScreenPage_NewSignalGroupDialog dialog = new ScreenPage_NewSignalGroupDialog("Rename group", group.Name);
                if (ShowModal(dialog))
                {
                    // The old key is removed before renaming so the mapping key follows the new
                    // name. A new name equal to another group's name overwrites that group's
                    // entry.
                    viewModel.GroupNameItemMapping.Remove(group.Name);
                    group.Name = dialog.GroupName;
                    viewModel.GroupNameItemMapping[group.Name] = group;
                    // Every member is saved again so the device stores the new group name.
                    SaveSignalGroup(group.Children.ToList(), group);
                }
            }
        }

        private void DeleteGroupMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem group = SelectedSignal;
            if (group != null && group.Type == AthenaII_SubType.GROUP)
            {
                viewModel.SignalList.Remove(group);
                viewModel.GroupNameItemMapping.Remove(group.Name);
                // The members are copied before Children is cleared, so they can be moved back to
                // the top-level list.
                List<SignalListItem> members = group.Children.ToList();
                group.Children.Clear();
                foreach (SignalListItem member in members)
                {
                    viewModel.SignalList.Add(member);
                }
                SaveSignalGroup(members, null);
            }
        }

        /// <summary>
        /// 信号（及其子通道）归入分组，group 为 null 时移出分组；保存到设备
        /// </summary>
        private void SaveSignalGroup(List<SignalListItem> signals, SignalListItem group)
        {
            // An empty name with ParentID -1 marks a signal as ungrouped.
            string groupName = group == null ? string.Empty : group.Name;
            List<SignalInfo> infos = new List<SignalInfo>();
            foreach (SignalListItem signal in signals)
            {
                signal.GroupName = groupName;
                signal.ParentID = group == null ? -1 : group.ID;
                // Sub-channels get the group name but keep their own ParentID.
                foreach (SignalListItem sub in signal.Children)
                {
                    sub.GroupName = groupName;
                }
                SignalInfo info;
                // Signals with no record in AthenaIIData.SignalInfoList are changed only locally
                // and are not sent to the device.
                if (AthenaIIData.SignalInfoList.TryGetValue(signal.ID, out info))
                {
                    info.GroupName = groupName;
                    infos.Add(info);
                }
            }
            // The call is made even when no record matched, in which case the list is empty.
            AthenaIIService.SetSignalListInfo(infos);
        }

        /// <summary>
        /// 信号属性（VGA、键鼠、亮度、裁剪、音频等在属性对话框内设置）
        /// </summary>
        private void PropertyMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem signal = SelectedSignal;
            // Groups and sub-channels have no property dialog.
            if (signal != null && signal.Type != AthenaII_SubType.GROUP && !signal.IsSubChannel)
            {
                ShowModal(new ScreenPage_SignalPropertyDialog(signal));
            }
        }

        /// <summary>
        /// 选中信号时新增子通道，选中子通道时修改其属性
        /// </summary>
        private void AddSubMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem signal = SelectedSignal;
            if (signal != null && signal.Type != AthenaII_SubType.GROUP)
            {
                // The same dialog edits a selected sub-channel or adds one to a selected signal;
                // only the resource key for its title differs.
                string title = signal.IsSubChannel ? "ScreenManager_ScreenPage_SubChannel" : "ScreenManager_ScreenPage_AddSubChannel";
                ShowModal(new ScreenPage_AddSubSignalDialog(signal, Application.Current.FindResource(title).ToString()));
            }
        }

        private void DeleteSubMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem sub = SelectedSignal;
            SignalInfo info;
            // A sub-channel's record is found through its PortID, and the sub is removed from that
            // record's Subs by its own ID.
            if (sub != null && sub.IsSubChannel && AthenaIIData.SignalInfoList.TryGetValue(sub.PortID, out info))
            {
                info.Subs.RemoveAll(s => s.ID == sub.ID);
                AthenaIIService.SetSignalListInfo(new List<SignalInfo>() { info });
                // The sub is removed from the Children of every signal in DownSignalList.
                foreach (SignalListItem signal in viewModel.DownSignalList)
                {
                    signal.Children.Remove(sub);
                }
            }
        }

        /// <summary>
        /// 列表中选中项（按 ID）对应的设备数据
        /// </summary>
        internal static T Find<T>(IDictionary<int, T> mapping, int? id) where T : class
        {
            // A null id or an unknown key both return null.
            T value = null;
            if (id.HasValue)
            {
                mapping.TryGetValue(id.Value, out value);
            }
            return value;
        }

        private SceneInfo SelectedScene
        {
            // Maps the selected list item's ID to the device's SceneInfo; no selection gives null.
            get { return Find(AthenaIIData.SceneIDSceneInfoMapping, (sceneList.SelectedItem as SceneListItem)?.ID); }
        }

        private void ApplySceneMenu_Click(object sender, RoutedEventArgs e)
        {
            SceneInfo scene = SelectedScene;
            if (scene != null)
            {
                AthenaIIService.ApplySceneInfo(scene);
            }
        }

        /// <summary>
        /// 保存当前屏幕为新场景，或覆盖选中的场景；新场景加入场景列表
        /// </summary>
        private void SaveSceneMenu_Click(object sender, RoutedEventArgs e)
        {
            // The selected scene is passed to the dialog so it can be overwritten; with nothing
            // selected, a new scene is saved.
            ScreenPage_SaveSceneDialog dialog = new ScreenPage_SaveSceneDialog(viewModel.ID, null, sceneList.SelectedItem as SceneListItem);
            // A scene is added to the list only if its ID is not already there, so overwriting a
            // scene does not duplicate it.
            if (ShowModal(dialog) && !viewModel.SceneList.Any(s => s.ID == dialog.sceneInfo.ID))
            {
                viewModel.SceneList.Add(new SceneListItem() { ID = dialog.sceneInfo.ID, Name = dialog.sceneInfo.Name });
            }
        }

        private void RenameSceneMenu_Click(object sender, RoutedEventArgs e)
        {
            SceneInfo scene = SelectedScene;
            if (scene != null && ShowModal(new ScreenPage_PropertySceneDialog(scene)))
            {
                (sceneList.SelectedItem as SceneListItem).Name = scene.Name;
            }
        }

        private void DeleteSceneMenu_Click(object sender, RoutedEventArgs e)
        {
            SceneInfo scene = SelectedScene;
            if (scene != null)
            {
                // The list item is not removed here; only the device is told to delete the scene.
                AthenaIIService.EditSceneInfo(scene, EditDeviceType.Delete, null);
            }
        }

        private CruiseInfo SelectedCruise
        {
            get { return Find(AthenaIIData.CruiseIDCruiseInfoMapping, (cruiseList.SelectedItem as CruiseListItem)?.ID); }
        }

        /// <summary>
        /// 新建（或编辑选中的）场景轮巡，保存成功后更新轮巡列表
        /// </summary>
        private void SaveCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            // A MenuItem Tag marks "edit" and a null Tag marks "new". Edit with no selection
            // returns at the next check.
            CruiseListItem item = (sender as MenuItem).Tag == null ? null : cruiseList.SelectedItem as CruiseListItem;
            if ((sender as MenuItem).Tag != null && item == null)
            {
                return;
            }
            // -1 is passed as the cruise ID for a new cruise.
            ScreenPage_SaveCruiseDialog dialog = new ScreenPage_SaveCruiseDialog(viewModel.ID, item == null ? -1 : item.ID, viewModel.SceneList);
            if (ShowModal(dialog))
            {
                // A new cruise gets its list item with the ID assigned by the dialog; an edited
                // one only has its name and cycle flag updated.
                if (item == null)
                {
                    item = new CruiseListItem() { ID = dialog.cruiseInfo.ID };
                    viewModel.CruiseList.Add(item);
                }
                item.Name = dialog.cruiseInfo.Name;
                item.IsCycle = dialog.cruiseInfo.IsCycle;
            }
        }

        private void StartCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            CruiseInfo cruise = SelectedCruise;
            if (cruise != null)
            {
                AthenaIIService.ApplyCruiseInfo(cruise);
            }
        }

        private void StopCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            CruiseInfo cruise = SelectedCruise;
            if (cruise != null)
            {
                AthenaIIService.StopCruiseInfo(cruise);
            }
        }

        private void DeleteCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            CruiseInfo cruise = SelectedCruise;
            if (cruise != null)
            {
                AthenaIIService.DeleteCruiseInfo(cruise);
            }
        }

        /// <summary>
        /// 新建（或编辑选中的）OSD 轮巡；设备应答后视图模型刷新列表
        /// </summary>
        private void SaveOSDCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            OSDCruiseListItem item = osdCruiseList.SelectedItem as OSDCruiseListItem;
            // New (Tag null) always opens the dialog with ID -1; edit needs a selected item.
            if ((sender as MenuItem).Tag == null || item != null)
            {
                ShowModal(new ScreenPage_SaveOSDCruiseDialog(viewModel.ID, (sender as MenuItem).Tag == null ? -1 : item.ID));
            }
        }

        private void ApplyOSDCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            // A non-null Tag is passed as the flag, and the selection may be null.
            viewModel.ApplyCruise(osdCruiseList.SelectedItem as OSDCruiseListItem, (sender as MenuItem).Tag != null);
        }

        private void DeleteOSDCruiseMenu_Click(object sender, RoutedEventArgs e)
        {
            OSDCruiseListItem item = osdCruiseList.SelectedItem as OSDCruiseListItem;
            if (item != null)
            {
                viewModel.DeleteCruise(item);
            }
        }

        /// <summary>
        /// 新增节点（选中节点为父节点）或编辑选中的节点
        /// </summary>
        private void CameraNodeMenu_Click(object sender, RoutedEventArgs e)
        {
            CameraListItem item = cameraList.SelectedItem as CameraListItem;
            bool isEdit = (sender as MenuItem).Tag != null;
            // Adding with no selection passes a null item; editing needs a selection.
            if (!isEdit || item != null)
            {
                ShowModal(new ScreenPage_CameraNodeDetailDialog(item, isEdit));
            }
        }

        private void DeleteCameraMenu_Click(object sender, RoutedEventArgs e)
        {
            CameraListItem item = cameraList.SelectedItem as CameraListItem;
            if (item != null)
            {
                viewModel.DeleteCameraNode(item);
            }
        }

        private void ClearCameraMenu_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ClearCameraNode();
        }

        private void OneKeyOpenBtn_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives this page's screen info from the view model.
            ShowModal(new ScreenPage_OneKeyOpenWindows(viewModel.ScreenInfomation));
        }

        private void CloseAllBtn_Click(object sender, RoutedEventArgs e)
        {
            // Closes every window on this screen, addressed by the wall's ID.
            AthenaIIService.CloseAllScreenWindows(screenWall.ID);
        }
    }
}
