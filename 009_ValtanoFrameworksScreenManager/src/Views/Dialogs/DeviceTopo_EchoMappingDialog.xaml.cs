/*
 * Hosts the echo-mapping dialog for one screen, with a view model that is given this dialog and
 * the screen ID and then serves as the data context. On load, the screen-wall control is fitted
 * into a 540 by 350 box using the wall's total pixel aspect ratio. The mouse wheel then rescales
 * it from stored pre-wheel dimensions. Signal items dragged from the list carry their
 * SignalListItem as copy data under a drag adorner, and channel changes reported by the wall are
 * passed to the view model's logical-physical map. OK commits the mapping through the view model,
 * while cancel and close clear it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Reflection;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.UserControls;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// DeviceTopo_EchoMappingDialog.xaml  的交互逻辑
    /// </summary>
    public partial class DeviceTopo_EchoMappingDialog : BaseDialog
    {
        /// <summary>
        /// Height the wheel handler works from; it is reset by UpdateScreenWallSize and then
        /// accumulated by each wheel step.
        /// </summary>
        private double ScreenWallBeforeWheelHeight;

        private double ScreenWallBeforeWheelWidth;

        /// <summary>
        /// Non-null only while a drag is in progress; it doubles as the guard that stops a second
        /// drag from starting during DoDragDrop.
        /// </summary>
        private AdornerLayer mAdornerLayer;

        /// <summary>
        /// Armed by a left press on a signal item and disarmed on release or after a drag ends, so
        /// a move starts a drag only after a fresh press.
        /// </summary>
        private bool IsCanDragSignal;

        DeviceTopo_EchoMappingDialogViewModel viewModel = new DeviceTopo_EchoMappingDialogViewModel();

        /// <summary>
        /// Logger
        /// </summary>
        ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DeviceTopo_EchoMappingDialog(int screenID)
        {
            InitializeComponent();
            viewModel.Init(this, screenID);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only commits the mapping; this handler does not close the dialog.
            this.viewModel.ModifyLogicalPhysicalMapping();
        }

        /// <summary>
        /// 显示错误提示
        /// </summary>
        /// <param name="message"></param>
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

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clears the view model before the base close logic runs; OnClosed clears it again on
            // every close.
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Covers closings that do not go through the cancel or close buttons.
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateScreenWallSize();
        }

        public void UpdateScreenWallSize()
        {
            // Total wall resolution is the panel count times the per-panel pixels, e.g. 4 × 1920 =
            // 7680 wide and 2 × 1080 = 2160 high.
            double totalHorizontalPixel = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
            double totalVerticalPixel = viewModel.VerticalNumber * viewModel.VerticalPixel;
            double maxWidth = 540;
            double maxHeight = 350;
            // Picks the side that would overflow first. In the example, 7680/540 ≈ 14.2 is greater
            // than 2160/350 ≈ 6.2, so width is pinned to 540 and the height becomes 540 ×
            // (2160/7680) = 151.875.
            if (totalHorizontalPixel / maxWidth > totalVerticalPixel / maxHeight)
            {
                // Proportion always holds the fixed side divided into the other, so the wheel
                // handler can derive one side from the other.
                viewModel.Proportion = totalVerticalPixel / totalHorizontalPixel;
                screenWall.Width = maxWidth;
                screenWall.Height = maxWidth * viewModel.Proportion;
                screenWall.ScreenRatioType = RatioType.HorizontalRatio;
            }
            else
            {
                viewModel.Proportion = totalHorizontalPixel / totalVerticalPixel;
                screenWall.Height = maxHeight;
                screenWall.Width = maxHeight * viewModel.Proportion;
                screenWall.ScreenRatioType = RatioType.VerticalRatio;
            }
            // Seeds the wheel handler's working size so that zooming starts from the fitted size.
            this.ScreenWallBeforeWheelHeight = screenWall.Height;
            this.ScreenWallBeforeWheelWidth = screenWall.Width;
        }

        /// <summary>
        /// 滚轮滚动响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void screenWall_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
            {
                // Zooming out stops once either side is already below 96 by 54.
                if (screenWall.Width < 96 || screenWall.Height < 54)
                    return;
            }
            if (e.Delta > 0)
            {
                // Zooming in stops once either side exceeds twice the wall control's TotalWidth or
                // TotalHeight.
                if (screenWall.Width > screenWall.TotalWidth * 2 || screenWall.Height > screenWall.TotalHeight * 2)
                    return;
            }
            // One standard wheel notch (Delta 120) changes the driving side by 60, e.g. a width of
            // 540 becomes 600 with a height of 600 × 0.28125 = 168.75.
            int increment = e.Delta / 2;
            if (screenWall.ScreenRatioType == RatioType.HorizontalRatio)
            {
                // The stored width never drops below 300, whatever the shrink checks above
                // allowed.
                this.ScreenWallBeforeWheelWidth = Math.Max(this.ScreenWallBeforeWheelWidth + increment, 300);
                this.ScreenWallBeforeWheelHeight = this.ScreenWallBeforeWheelWidth * viewModel.Proportion;
            }
            else
            {
                // In vertical mode, height drives the zoom and is floored at 150.
                this.ScreenWallBeforeWheelHeight = Math.Max(this.ScreenWallBeforeWheelHeight + increment, 150);
                this.ScreenWallBeforeWheelWidth = this.ScreenWallBeforeWheelHeight * viewModel.Proportion;
            }
            screenWall.Height = this.ScreenWallBeforeWheelHeight;
            screenWall.Width = this.ScreenWallBeforeWheelWidth;
        }

        #region 信号列表拖拽
        private void SignalItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.IsCanDragSignal = true;
        }

        private void SignalItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.IsCanDragSignal = false;
        }

        private void signalList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A move without an armed press, or with the left button already released, never
                // starts a drag.
                if (!this.IsCanDragSignal)
                    return;
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                    return;
                System.Windows.Point mousePoint = e.GetPosition(signalList);
                // Hit-tests at the pointer and walks up to the containing ListViewItem, so presses
                // on the item's inner elements still count.
                HitTestResult result = VisualTreeHelper.HitTest(signalList, mousePoint);
                if (result == null)
                    return;
                System.Windows.Controls.ListViewItem listItem = VisualHelper.FindVisualParent<System.Windows.Controls.ListViewItem>(result.VisualHit);
                if (listItem != null && mAdornerLayer == null)
                {
                    listItem.IsSelected = true;
                    SignalListItem itemSource = listItem.DataContext as SignalListItem;
                    if (mAdornerLayer != null)
                        return;
                    // The adorner is placed on rootGrid's layer so that it can be drawn over the
                    // whole dialog.
                    DragDropAdorner adorner = new DragDropAdorner(listItem);
                    mAdornerLayer = AdornerLayer.GetAdornerLayer(rootGrid);
                    mAdornerLayer.Add(adorner);
                    DataObject dataObject = new DataObject(itemSource);
                    // DoDragDrop blocks until the drop completes or is cancelled, so the cleanup
                    // below runs only after the drag has finished.
                    DragDrop.DoDragDrop(signalList, dataObject, DragDropEffects.Copy);
                    mAdornerLayer.Remove(adorner);
                    mAdornerLayer = null;
                    this.IsCanDragSignal = false;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void signalList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (mAdornerLayer != null)
                {
                    // Redraws the adorner on each drag query so that it keeps up with the pointer
                    // during the blocking drag.
                    mAdornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        /// <summary>
        /// 更改映射表
        /// </summary>
        /// <param name="logicalID"></param>
        /// <param name="physicalID"></param>
        void screenWall_ModifyChannelEvent(int logicalID, int physicalID)
        {
            // Forwards the logical and physical channel pair reported by the screen wall to the
            // view model.
            this.viewModel.SetLogicalPhysicalMap(logicalID, physicalID);
        }

        /// <summary>
        /// 回显模式选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void echoMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes raised before the view model reports that it is
            // initialized.
            if (!viewModel.isInit)
                return;
            // Index 0 maps to mode 0, and any other index maps to mode 1.
            if (this.echoMode.SelectedIndex == 0)
                viewModel.Mode = 0;
            else
                viewModel.Mode = 1;
        }

        /// <summary>
        /// 初始化回显模式
        /// </summary>
        public void InitEchoMode()
        {
            // Only mode 1 changes the combo box; any other mode leaves the current selection in
            // place.
            if (this.viewModel.Mode == 1)
                this.echoMode.SelectedIndex = 1;
        }
    }
}
