/*
 * Code-behind for a screen page that links the view model, the screen wall control and the device
 * service. The constructor hands this page to the view model and wires the wall's events either
 * straight to service calls or to dialogs that send requests. The public response methods pass
 * device answers on to the wall. Wall sizing waits for the first Loaded event, and after that
 * InitScreenWallSize can run again. The signal-list and scene-list handlers open modal dialogs or
 * send scene requests based on the current selection.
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
using Valtano.Frameworks.ApolloScreenManager.Views.Dialogs;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// Apollo 屏幕页面：左侧信号列表，右侧屏幕墙；屏幕墙上的操作发给设备，设备的应答由 ApolloScreenPageViewModel 转回本页面
    /// </summary>
    public partial class ApolloScreenPage : UserControl
    {
        private ApolloScreenPageViewModel viewModel = new ApolloScreenPageViewModel();
        /// <summary>
        /// Set on the first Loaded event; until then sizing is skipped because the layout area has
        /// no size yet.
        /// </summary>
        private bool isInit;

        public ApolloScreenPage(ScreenInfo info)
        {
            InitializeComponent();
            viewModel.Init(info, this);
            DataContext = viewModel;
            // Each mapping change is sent as a one-entry dictionary from physical ID to logical
            // ID.
            screenWall.SetLogicalEvent += (physicalID, logicalID) => AthenaIIService.SetLogicalInputMapping(new Dictionary<int, int> { { physicalID, logicalID } });
            screenWall.SetChannelNameEvent += ScreenWall_SetChannelNameEvent;
            screenWall.SetStillPicEvent += physicalID => AthenaIIService.SetApolloStillPic(physicalID);
            screenWall.SetPixelEvent += ScreenWall_SetPixelEvent;
        }

        public void Clear()
        {
            screenWall.Clear();
            viewModel.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters a visual tree; this flag limits the
            // automatic sizing to the first time.
            if (!isInit)
            {
                isInit = true;
                InitScreenWallSize();
            }
        }

        /// <summary>
        /// 屏幕墙按整墙像素的宽高比放入可用区域
        /// </summary>
        public void InitScreenWallSize()
        {
            if (!isInit)
            {
                return;
            }
            screenWall.HorizontalPixel = (int)viewModel.HorizontalPixel;
            screenWall.VerticalPixel = (int)viewModel.VerticalPixel;
            double width = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
            double height = viewModel.VerticalNumber * viewModel.VerticalPixel;
            // A zero in the data or an unmeasured area leaves the size and Proportion unchanged,
            // which avoids an infinite or zero scale.
            if (width == 0 || height == 0 || wallArea.ActualWidth == 0 || wallArea.ActualHeight == 0)
            {
                return;
            }
            // The smaller ratio makes the whole wall fit. A 3840×1080 wall in a 1200×600 area
            // gives min(0.3125, 0.556) = 0.3125, so the wall is 1200×337.5.
            double scale = System.Math.Min(wallArea.ActualWidth / width, wallArea.ActualHeight / height);
            viewModel.Proportion = scale;
            screenWall.Width = width * scale;
            screenWall.Height = height * scale;
        }

        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK,
            });
        }

        public void SetLogicalMappingResponse(Dictionary<int, int> dic)
        {
            screenWall.SetLogicalMappingResponse(dic);
        }

        public void ModifyChannelName(int physicalID, string name)
        {
            screenWall.ModifyChannelNameResponse(physicalID, name);
        }

        /// <summary>
        /// 新增信号：取顶层未使用的最小 ID，名称为 "Signal" + (ID + 1)
        /// </summary>
        public void AddSignal()
        {
            // Searches upward from 0 for the first ID that no signal uses: with IDs 0, 1 and 3,
            // the new signal gets ID 2 and the name Signal3.
            int index = 0;
            while (true)
            {
                bool used = false;
                foreach (SignalListItem signalItem in viewModel.SignalList)
                {
                    used |= signalItem.ID == index;
                }
                if (!used)
                {
                    break;
                }
                index++;
            }
            viewModel.SignalList.Add(new SignalListItem() { ID = index, Name = "Signal" + (index + 1) });
        }

        public void DeleteCurrentItem(SignalListItem signal)
        {
            // Matches by ID rather than by reference and removes only the first match.
            for (int i = 0; i < viewModel.SignalList.Count; i++)
            {
                if (viewModel.SignalList[i].ID == signal.ID)
                {
                    viewModel.SignalList.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 输出通道改名：输入新名称后发给设备，设备应答后由视图模型调用 ModifyChannelName
        /// </summary>
        private void ScreenWall_SetChannelNameEvent(int physicalID, string name)
        {
            ScreenPage_SetlogicalNameDialog dialog = new ScreenPage_SetlogicalNameDialog(name, name);
            // The new name is sent only when ShowModal returns true.
            if (ScreenPage.ShowModal(dialog))
            {
                AthenaIIService.SetApolloChannelNameInfo(physicalID, dialog.NameTxt);
            }
        }

        /// <summary>
        /// 输出分辨率：设备应答后对话框关闭并留下新的宽高，屏幕块随之更新
        /// </summary>
        private void ScreenWall_SetPixelEvent(int physicalID)
        {
            ApolloOutputResolution dialog = new ApolloOutputResolution(physicalID);
            // Only a true result updates the tile, using the width and height read from the closed
            // dialog.
            if (ScreenPage.ShowModal(dialog))
            {
                screenWall.SetOutputPixelResponse(physicalID, dialog.HorizontalPix, dialog.VerticalPix);
            }
        }

        private void signalList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            ScreenPage.DragSignal(signalList, e);
        }

        /// <summary>
        /// 双击信号：切到大流并显示大预览，关闭后切回小流
        /// </summary>
        private void signalList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SignalListItem signal = signalList.SelectedItem as SignalListItem;
            if (signal != null && signal.Type != AthenaII_SubType.FILE)
            {
                // 320 模式下小图画在 DownSignalList 的项上，大预览显示同一 ID 的那一项
                if (viewModel.Is320Echo)
                {
                    // Falls back to the list selection when DownSignalList has no item with that
                    // ID.
                    signal = viewModel.DownSignalList.FirstOrDefault(item => item.ID == signal.ID) ?? signal;
                }
                ScreenPage.ShowBigPreview(signal, viewModel.SetBigPreview, viewModel.SetSmallPreview);
            }
        }

        private void GroupMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem signal = signalList.SelectedItem as SignalListItem;
            // File and sub-channel selections are replaced by null, so they are never passed to
            // AddSignalGroup.
            if (signal != null && (signal.Type == AthenaII_SubType.FILE || signal.IsSubChannel))
            {
                signal = null;
            }
            ScreenPage_NewSignalGroupDialog dialog = new ScreenPage_NewSignalGroupDialog("New group", "New group");
            if (ScreenPage.ShowModal(dialog))
            {
                viewModel.AddSignalGroup(dialog.GroupName, signal);
            }
        }

        private void PropertyMenu_Click(object sender, RoutedEventArgs e)
        {
            SignalListItem signal = signalList.SelectedItem as SignalListItem;
            // Properties are shown only for a top-level signal that is not a file.
            if (signal != null && signal.Type != AthenaII_SubType.FILE && !signal.IsSubChannel)
            {
                ScreenPage.ShowModal(new ScreenPage_SignalPropertyDialog(signal));
            }
        }

        /// <summary>
        /// 逻辑输入与物理端口的对应表（新增、删除信号在对话框内调用 AddSignal / DeleteCurrentItem）
        /// </summary>
        private void SignalMappingBtn_Click(object sender, RoutedEventArgs e)
        {
            ScreenPage.ShowModal(new ScreenPage_SetApolloScreen(this, viewModel));
        }

        private SceneInfo SelectedScene
        {
            // Re-evaluated on each read by looking up the selected item's ID, or null when there
            // is no selection, in the device scene map.
            get { return ScreenPage.Find(AthenaIIData.SceneIDSceneInfoMapping, (sceneList.SelectedItem as SceneListItem)?.ID); }
        }

        private void ApplySceneMenu_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedScene != null)
            {
                AthenaIIService.ApplyApolloSceneInfo(SelectedScene);
            }
        }

        /// <summary>
        /// 以屏幕墙截图保存新场景或覆盖选中的场景；设备的场景通知更新场景列表
        /// </summary>
        private void SaveSceneMenu_Click(object sender, RoutedEventArgs e)
        {
            // The selected scene, or null, goes to the dialog together with a wall snapshot taken
            // before the dialog opens.
            ScreenPage.ShowModal(new ScreenPage_SaveSceneDialog(viewModel.ID, screenWall.GetScreenPictrue(), sceneList.SelectedItem as SceneListItem));
        }

        private void RenameSceneMenu_Click(object sender, RoutedEventArgs e)
        {
            SceneInfo scene = SelectedScene;
            // Reads the scene once; after confirmation the list item's name is copied from that
            // scene object.
            if (scene != null && ScreenPage.ShowModal(new ScreenPage_PropertySceneDialog(scene)))
            {
                (sceneList.SelectedItem as SceneListItem).Name = scene.Name;
            }
        }

        private void DeleteSceneMenu_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedScene != null)
            {
                // Only the delete request is sent; the scene list is not changed here.
                AthenaIIService.EditApolloSceneInfo(SelectedScene, EditDeviceType.Delete, null);
            }
        }
    }
}
