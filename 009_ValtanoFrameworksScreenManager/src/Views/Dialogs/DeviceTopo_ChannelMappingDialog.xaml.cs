/*
 * Dialog for mapping a screen's logical channels to physical ones, backed by a
 * ChannelMappingDialogViewModel initialised with the dialog and a screen ID. On load the screen
 * wall preview is fitted into a 540 by 350 box keeping the wall's aspect ratio, and the mouse
 * wheel then zooms it within limits. Signals are dragged from the signal list as DataObjects, the
 * wall's ModifyChannelEvent hands logical and physical ID pairs to the view model, and the buttons
 * apply, auto-fill or clear the mapping. The view model's Clear runs on every closing path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using System.Windows.Controls.Primitives;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using Valtano.Frameworks.ScreenManager.Models;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// DeviceTopo_ChannelMappingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceTopo_ChannelMappingDialog : BaseDialog
    {
        /// <summary>
        /// Current zoomed size of the screen wall; reset by UpdateScreenWallSize, changed by each
        /// wheel step, then copied onto the wall.
        /// </summary>
        private double ScreenWallBeforeWheelHeight;
        private double ScreenWallBeforeWheelWidth;
        private ChannelMappingDialogViewModel viewModel = new ChannelMappingDialogViewModel();
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DeviceTopo_ChannelMappingDialog(int screenID)
        {
            this.InitializeComponent();
            // Init runs before the DataContext is set, so the bindings first see an initialised
            // view model.
            viewModel.Init(this, screenID);

            this.DataContext = viewModel;
        }

        /// <summary>
        /// Applies the mapping but does not close the dialog; closing is left to the other paths.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ModifyLogicalPhysicalMapping();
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

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Clear runs here, in CancelBtn_Click and again in OnClosed, so one closing can call it
        /// more than once.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Clear();

            base.OnClosed(e);
        }

        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateScreenWallSize();
        }

        /// <summary>
        /// Scales the wall to touch one edge of the 540 by 350 box. Example: 4 screens of 1920
        /// across and 2 of 1080 down give 7680 by 2160; 7680/540 ≈ 14.2 beats 2160/350 ≈ 6.2, so
        /// the horizontal branch sets Proportion to 2160/7680 = 0.28125, width 540 and height about
        /// 151.9.
        /// </summary>
        public void UpdateScreenWallSize()
        {
            double screenWallWidth = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
            double screenWallHeight = viewModel.VerticalNumber * viewModel.VerticalPixel;

            double maxScreenWallWidth = 540;
            double maxScreenWallHeight = 350;

            //计算宽高比
            if (screenWallWidth / maxScreenWallWidth > screenWallHeight / maxScreenWallHeight)
            {
                viewModel.Proportion = (double)screenWallHeight / screenWallWidth;
                screenWall.Width = maxScreenWallWidth;
                screenWall.Height = maxScreenWallWidth * viewModel.Proportion;
                screenWall.ScreenRatioType = Valtano.Frameworks.ScreenManager.UserControls.RatioType.HorizontalRatio;
            }
            else
            {
                // In this branch Proportion is width over height, the inverse of the other branch;
                // the wheel handler uses the ratio type to know which way it applies.
                viewModel.Proportion = (double)screenWallWidth / screenWallHeight;
                screenWall.Height = maxScreenWallHeight;
                screenWall.Width = maxScreenWallHeight * viewModel.Proportion;
                screenWall.ScreenRatioType = Valtano.Frameworks.ScreenManager.UserControls.RatioType.VerticalRatio;
            }

            ScreenWallBeforeWheelHeight = screenWall.Height;
            ScreenWallBeforeWheelWidth = screenWall.Width;
        }

        /// <summary>
        /// Zooming out stops once the wall is under 96 wide or 54 high, and zooming in stops once
        /// it is more than twice its TotalWidth or TotalHeight.
        /// </summary>
        private void screenWall_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
            {
                if (screenWall.Width < 96
                    || screenWall.Height < 54)
                {
                    return;
                }
            }

            if (e.Delta > 0)
            {
                if (screenWall.Width > (screenWall.TotalWidth * 2)
                    || screenWall.Height > (screenWall.TotalHeight * 2))
                {
                    return;
                }
            }

            // Half the wheel delta is applied: a typical notch of 120 changes the leading
            // dimension by 60, with a floor of 300 wide or 150 high, and the other dimension
            // follows through Proportion.
            int delta = e.Delta / 2;
            if (screenWall.ScreenRatioType == Valtano.Frameworks.ScreenManager.UserControls.RatioType.HorizontalRatio)
            {
                ScreenWallBeforeWheelWidth = Math.Max(ScreenWallBeforeWheelWidth + delta, 300);
                ScreenWallBeforeWheelHeight = ScreenWallBeforeWheelWidth * viewModel.Proportion;
            }
            else
            {
                ScreenWallBeforeWheelHeight = Math.Max(ScreenWallBeforeWheelHeight + delta, 150);
                ScreenWallBeforeWheelWidth = ScreenWallBeforeWheelHeight * viewModel.Proportion;
            }

            screenWall.Height = ScreenWallBeforeWheelHeight;
            screenWall.Width = ScreenWallBeforeWheelWidth;
        }

        /// <summary>
        /// Set only while the left button is down on a signal item, so moving over the list alone
        /// never starts a drag.
        /// </summary>
        bool IsCanDragSignal = false;
        private void SignalItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsCanDragSignal = true;
        }

        private void SignalItem_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsCanDragSignal = false;
        }
        //拖拽开始时记录正在拖拽的item  
        private AdornerLayer mAdornerLayer;
        private void signalList_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (IsCanDragSignal == false)
                    return;
                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;
                Point point = e.GetPosition(signalList);
                var result = VisualTreeHelper.HitTest(signalList, point);
                if (result == null)
                    return;
                ListViewItem item = VisualHelper.FindVisualParent<ListViewItem>(result.VisualHit);
                // A non-null adorner layer marks a drag already in progress, which keeps mouse
                // moves during the drag from starting another one.
                if (item == null || mAdornerLayer != null)
                    return;

                item.IsSelected = true;
                SignalListItem dragItem = item.DataContext as SignalListItem;
                if (mAdornerLayer != null) return;

                //添加DragDropAdorner并且显示在界面  
                DragDropAdorner dragAdorner = new DragDropAdorner(item);
                mAdornerLayer = AdornerLayer.GetAdornerLayer(rootGrid);
                mAdornerLayer.Add(dragAdorner);

                //开始拖拽操作，此方法会阻塞，做好补偿措施  
                DataObject data = new DataObject(dragItem);
                // Only after DoDragDrop returns is the adorner removed and the drag flag cleared,
                // so the next press has to start a fresh drag.
                DragDrop.DoDragDrop(signalList, data, System.Windows.DragDropEffects.Copy);
                //移除DragDropAdorner  
                mAdornerLayer.Remove(dragAdorner);
                mAdornerLayer = null;
                IsCanDragSignal = false;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void signalList_QueryContinueDrag(object sender, System.Windows.QueryContinueDragEventArgs e)
        {
            try
            {
                //该事件在操作的整个过程中会一直触发，这样便可以判断用户是否中途想取消操作，
                //但是这些并不是我们的目的，我们需要的是拖动过程中时刻让元素跟随鼠标位置  
                if (mAdornerLayer != null)
                {
                    mAdornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Forwards the logical and physical IDs from the wall to the view model unchanged.
        /// </summary>
        private void screenWall_ModifyChannelEvent(int logicalID, int physicalID)
        {
            this.viewModel.SetLogicalPhysicalMap(logicalID, physicalID);
        }

        private void AutoSetBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetAutoMapping();
        }

        private void ClearBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ClearMapping();
        }
    }
}
