using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.UserControls;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// 屏幕页面：左侧信号列表，右侧屏幕墙；ScreenPageViewModel 收到设备应答后调用本页面的 *Response 方法
    /// </summary>
    public partial class ScreenPage : UserControl
    {
        private ScreenPageViewModel viewModel = new ScreenPageViewModel();
        private bool isInit;

        public ScreenPage(ScreenInfo info)
        {
            InitializeComponent();
            screenWall.ID = info.ID;
            viewModel.Init(info, this);
            DataContext = viewModel;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isInit)
            {
                isInit = true;
                InitScreenWallSize();
            }
        }

        /// <summary>
        /// 将视图模型的行列、像素与虚拟模式交给屏幕墙，按整墙宽高比放入可用区域并重建屏幕块
        /// </summary>
        public void InitScreenWallSize()
        {
            screenWall.HorizontalNumber = viewModel.HorizontalNumber;
            screenWall.VerticalNumber = viewModel.VerticalNumber;
            screenWall.HorizontalVNumber = viewModel.HorizontalVNumber;
            screenWall.VerticalVNumber = viewModel.VerticalVNumber;
            screenWall.HorizontalPixel = (int)viewModel.HorizontalPixel;
            screenWall.VerticalPixel = (int)viewModel.VerticalPixel;
            screenWall.HorizontalVTotalPixel = (int)viewModel.VirtualWidth;
            screenWall.VerticalVTotalPixel = (int)viewModel.VirtualHeight;
            screenWall.HorizontalGap = viewModel.HorizontalGap;
            screenWall.VerticalGap = viewModel.VerticalGap;
            screenWall.VModeEnable = viewModel.VModeEnable;
            screenWall.VPixEnable = viewModel.VPixEnable;
            screenWall.TotalWidth = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
            screenWall.TotalHeight = viewModel.VerticalNumber * viewModel.VerticalPixel;
            if (isInit && screenWall.TotalWidth > 0 && screenWall.TotalHeight > 0 && wallArea.ActualWidth > 0 && wallArea.ActualHeight > 0)
            {
                screenWall.ScreenProportion = System.Math.Min(wallArea.ActualWidth / screenWall.TotalWidth, wallArea.ActualHeight / screenWall.TotalHeight);
                screenWall.Width = screenWall.TotalWidth * screenWall.ScreenProportion;
                screenWall.Height = screenWall.TotalHeight * screenWall.ScreenProportion;
            }
            screenWall.InitScreenItems(viewModel.ScreenItemIDNameMapping ?? new Dictionary<int, string>());
        }

        /// <summary>
        /// 按设备缓存的该屏窗口重建屏幕墙上的窗口
        /// </summary>
        public void InitScreenWindows()
        {
            screenWall.ClearWindows();
            Dictionary<int, ScreenWinInfo> windows;
            if (AthenaIIData.ScreenIDWindowItemsList.TryGetValue(screenWall.ID, out windows))
            {
                foreach (ScreenWinInfo winInfo in windows.Values)
                {
                    screenWall.AddWindow(winInfo);
                }
            }
        }

        public void ManualChangeLaguage()
        {
            foreach (ScreenWindowItemEx item in screenWall.Windows)
            {
                item.ManualChangeLaguage();
            }
        }

        public void UpdateWindowsSignalInfos()
        {
            InitScreenWindows();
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

        public void ModifyWindowLogicalNameResponse(Dictionary<int, string> idNameMapping)
        {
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
            screenWall.RemoveWindow(winInfo.ID);
        }

        public void CloseAllWindowsResponse()
        {
            screenWall.ClearWindows();
        }

        public void ModifyWindowParamResponse(bool isSuccess, ScreenWinInfo winInfo)
        {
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
            ScreenWindowItemEx item = screenWall.GetWindow(winID);
            if (item == null)
            {
                return;
            }
            int zIndex = Panel.GetZIndex(item);
            switch (indexCmd)
            {
                case "top":
                    zIndex = screenWall.Windows.Max(w => Panel.GetZIndex(w)) + 1;
                    break;
                case "bottom":
                    zIndex = screenWall.Windows.Min(w => Panel.GetZIndex(w)) - 1;
                    break;
                case "up":
                    zIndex++;
                    break;
                case "down":
                    zIndex--;
                    break;
            }
            Panel.SetZIndex(item, zIndex);
        }
    }
}
