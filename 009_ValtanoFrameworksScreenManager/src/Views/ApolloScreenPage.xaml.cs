using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// Apollo 屏幕页面：左侧信号列表，右侧屏幕墙；屏幕墙上的操作发给设备，设备的应答由 ApolloScreenPageViewModel 转回本页面
    /// </summary>
    public partial class ApolloScreenPage : UserControl
    {
        private ApolloScreenPageViewModel viewModel = new ApolloScreenPageViewModel();
        private bool isInit;

        public ApolloScreenPage(ScreenInfo info)
        {
            InitializeComponent();
            viewModel.Init(info, this);
            DataContext = viewModel;
            screenWall.SetLogicalEvent += (physicalID, logicalID) => AthenaIIService.SetLogicalInputMapping(new Dictionary<int, int> { { physicalID, logicalID } });
        }

        public void Clear()
        {
            screenWall.Clear();
            viewModel.Clear();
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
            if (width == 0 || height == 0 || wallArea.ActualWidth == 0 || wallArea.ActualHeight == 0)
            {
                return;
            }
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
            for (int i = 0; i < viewModel.SignalList.Count; i++)
            {
                if (viewModel.SignalList[i].ID == signal.ID)
                {
                    viewModel.SignalList.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
