/*
 * A WPF dialog for picking a device output resolution and its timing values. The constructor hands
 * the dialog to its view model and binds it as the DataContext. The resolution, rate and
 * pixel-mode combo boxes fill the view model's timing fields and rate list, and changing the mode
 * reselects the first resolution so that those fields refill. OK passes control to
 * viewModel.SetPixInfo. SuccessClose stores the chosen pixel counts and closes with a true
 * DialogResult, while the other close paths close with false, and every one of them calls
 * viewModel.Clear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;


namespace Valtano.Frameworks.ApolloScreenManager.Views.Dialogs
{
    /// <summary>
    /// DeviceOutputResolution.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceOutputResolution : BaseDialog
    {
        DeviceOutputResolutionViewModel viewModel = new DeviceOutputResolutionViewModel();
        private static readonly ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set only in SuccessClose, so these hold chosen values only when the dialog ends with
        /// DialogResult true.
        /// </summary>
        public double HorizontalPix;
        public double VerticalPix;

        public DeviceOutputResolution()
        {
            InitializeComponent();
            // Init runs after InitializeComponent so that the named controls exist, and
            // DataContext is set afterwards. Selection handlers that fire while IsInit is false
            // return early.
            viewModel.Init(this);
            this.DataContext = viewModel;
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        public void SuccessClose(double hor, double ver)
        {
            // The pixel counts are stored before DialogResult is set, so they are in place as soon
            // as the dialog result is known.
            HorizontalPix = hor;
            VerticalPix = ver;
            viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The base dialog's close button ends the dialog the same way Cancel does, with
        /// DialogResult false.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }
        protected override void OnClosed(EventArgs e)
        {
            // OnClosed clears the view model again, so a window closed by any other route still
            // gets cleared.
            viewModel.Clear();
            base.OnClosed(e);

        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // OK does not close the dialog itself; a successful close goes through SuccessClose.
            viewModel.SetPixInfo();
        }

        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            });
        }

        private void pixel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 如果窗口未初始化完成，先退出
            if (!viewModel.IsInit)
                return;

            ComboBox obj = sender as ComboBox;
            if (obj != null)
            {
                ScreenPixelInfo pixelInfo = obj.SelectedItem as ScreenPixelInfo;
                if (pixelInfo != null)
                {
                    viewModel.HorizontalPixel = pixelInfo.HorizontalPixel;
                    viewModel.VerticalPixel = pixelInfo.VerticalPixel;
                    // If the resolution has no items, the timing fields keep their previous values
                    // and only the pixel counts change.
                    if (pixelInfo.PixelItemList.Count > 0)
                    {
                        // 这里没有考虑选择的项目不需要改变时界面的效率问题
                        ScreenPixelItemInfo itemInfo = pixelInfo.PixelItemList[0];
                        viewModel.TPix = itemInfo.TPix;
                        viewModel.TLine = itemInfo.TLine;
                        viewModel.HWidth = itemInfo.HWidth;
                        viewModel.VWidth = itemInfo.VWidth;
                        viewModel.ACT_HPos = itemInfo.ACT_HPos;
                        viewModel.ACT_VPos = itemInfo.ACT_VPos;
                        viewModel.Rate = itemInfo.Freq;
                        viewModel.HPol = itemInfo.HPol;
                        viewModel.VPol = itemInfo.VPol;
                        viewModel.F0_BSize = itemInfo.F0_BSize;
                        viewModel.F1_TSize = itemInfo.F1_TSize;
                    }

                    // Normal and high modes list the rates of the resolution's own items. Interlaced
                    // rates come from InterlacedRateMapping, keyed by the resolution name; with no
                    // entry, the list stays empty.
                    viewModel.RateList.Clear();
                    if (viewModel.PixelMode != PixelModeType.InterlacedPixel)
                    {
                        foreach (ScreenPixelItemInfo item in pixelInfo.PixelItemList)
                        {
                            viewModel.RateList.Add(item.Freq);
                        }
                    }
                    else if(viewModel.CurrentLocationInfo.InterlacedRateMapping.ContainsKey(pixelInfo.Name))
                    {
                        var rates = viewModel.CurrentLocationInfo.InterlacedRateMapping[pixelInfo.Name];
                        foreach(var rate in rates)
                        {
                            viewModel.RateList.Add(rate);
                        }
                    }
                    // 刷新刷新速率选中项
                    rateCombo.SelectedIndex = 0;
                }
            }
            
        }

        private void rateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 如果窗口未初始化完成，先退出
            if (!viewModel.IsInit)
                return;

            int index = rateCombo.SelectedIndex;
            // The combo index is assumed to line up with RateList. Indices of -1 or past the end
            // leave Rate unchanged.
            if (index >= 0 && viewModel.RateList.Count > index)
            {
                viewModel.Rate = viewModel.RateList[index];
            }
        }

        private void AdvanBtn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the advanced section between Visible and Collapsed, so any state other than
            // Collapsed becomes Collapsed.
            if (viewModel.AdvanVisible == Visibility.Collapsed)
            {
                viewModel.AdvanVisible = Visibility.Visible;
            }
            else
            {
                viewModel.AdvanVisible = Visibility.Collapsed;
            }
            
        }
        
        /// <summary>
        /// Index 0 is normal, 1 is high and 2 is interlaced. Only interlaced shows the F0/F1 size
        /// panel.
        /// </summary>
        private void pixelMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 如果窗口未初始化完成，只考虑折叠效果
            if (!viewModel.IsInit)
            {
                ComboBox obj = sender as ComboBox;
                // This event can fire during InitializeComponent before f_size_stackPanel is
                // assigned, hence the null check. Before init, only the panel's visibility is
                // synced.
                if (obj != null && f_size_stackPanel != null)
                {
                    int selection = obj.SelectedIndex;
                    switch (selection)
                    {
                        case 2:
                            f_size_stackPanel.Visibility = Visibility.Visible;
                            break;
                        default:
                            f_size_stackPanel.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
                return;
            }

            ComboBox objpix = sender as ComboBox;
            if(objpix != null)
            {
                var selection = objpix.SelectedIndex;
                switch (selection)
                {
                    case 0:
                        viewModel.PixelMode = PixelModeType.NormalPixel;
                        f_size_stackPanel.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        viewModel.PixelMode = PixelModeType.HighPixel;
                        f_size_stackPanel.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        viewModel.PixelMode = PixelModeType.InterlacedPixel;
                        f_size_stackPanel.Visibility = Visibility.Visible;
                        break;
                }
                // 选择默认分辨率
                if(viewModel.ScreenPixelInfoList.Count > 0)
                {
                    // Reselecting the first resolution makes pixel_SelectionChanged refill the
                    // timings and rebuild RateList under the new PixelMode.
                    pixel.SelectedItem = viewModel.ScreenPixelInfoList[0];
                }
            }
        }

        /// <summary>
        /// 单元格的鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each row's StackPanel carries a DeviceSignalListItem as its DataContext. A click
                // flips that item's IsSignalSelected, so several signals can be flagged
                // independently.
                StackPanel panel = sender as StackPanel;
                if (panel != null)
                {
                    DeviceSignalListItem item = panel.DataContext as DeviceSignalListItem;
                    if (item != null)
                    {
                        item.IsSignalSelected = !item.IsSignalSelected;
                    }
                }
                // The list's own selection is cleared after each click, so that only
                // IsSignalSelected records which signals are chosen.
                signalList.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed click leaves the dialog open.
                logger.Error(ex.Message, ex);
            }
        }
    }
}
