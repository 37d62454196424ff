/*
 * Runs a dialog for one IO board slot. It fits a screen-wall preview (screenWall_switch) into the
 * available space and lets the user drag signal items from a list onto that preview. Window open,
 * close, parameter and z-order requests raised by the preview go to AthenaIIService, and the
 * public Response methods pass results back to the preview. Sizing runs on the first Loaded and
 * again on the first grid resize after a maximize or restore. After that, mouse-wheel zooming
 * scales the preview from the stored size fields. Every close path clears the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Documents;
using System.Reflection;
using System.Windows.Controls;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.UserControls;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;


namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for AthenaPage_IOBoardInputSetupDialog.xaml
    /// </summary>
    public partial class AthenaPage_IOBoardInputSetupDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private AthenaPage_IOBoardInputSetupDialogViewModel viewModel = new AthenaPage_IOBoardInputSetupDialogViewModel();

        /// <summary>
        /// Last size applied to screenWall_switch. InitScreenWallSize sets it and each wheel step
        /// adds to it, so zooming builds on the previous zoom, not on the control's ActualWidth or
        /// ActualHeight.
        /// </summary>
        private double ScreenWallBeforeWheelHeight = 0;
        private double ScreenWallBeforeWheelWidth = 0;
        /// <summary>
        /// Non-null only while a drag started in signalList_PreviewMouseMove is in progress, so it
        /// doubles as the "drag running" guard.
        /// </summary>
        private AdornerLayer mAdornerLayer = null;

        /// <summary>
        /// Set on left-button down over a signal item and cleared on button up or after a drag
        /// ends. Drags start only while it is true.
        /// </summary>
        private bool IsCanDragSignal = false;
        private bool IsInit = false;
        /// <summary>
        /// Set when the window becomes maximized or normal. The next SwitchSplitModeGrid resize
        /// consumes it, so only the first resize after a state change recomputes the wall size.
        /// </summary>
        private bool IsSwitchCanChanged = false;    //上墙区域变化标记



        public AthenaPage_IOBoardInputSetupDialog(int slotID)
        {
            // The view model gets this dialog and the slot before the XAML controls are created.
            // DataContext is assigned only after InitializeComponent.
            this.viewModel.Init(this, slotID);

            this.InitializeComponent();
            this.DataContext = this.viewModel;
        }

        #region 控件事件
        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes the wall only on the first Loaded event. Passing 0, 0 makes InitScreenWallSize
            // measure the control's current ActualWidth and ActualHeight.
            if (!IsInit)
            {
                IsInit = true;
                InitScreenWallSize(0, 0);
            }
        }

        /// <summary>
        /// Fits the wall's total pixel size into the given area while keeping its aspect ratio.
        /// Total size is unit count times pixels per unit in each direction. A width or height of 0
        /// or less falls back to the control's actual size.
        /// </summary>
        public void InitScreenWallSize(double width, double height)
        {
            var TotalWidth = viewModel.SwitchHorizontalNumber * viewModel.SwitchHorizontalPixel;
            var TotalHeight = viewModel.SwitchVerticalNumber * viewModel.SwitchVerticalPixel;
            double actualWidth = screenWall_switch.ActualWidth, actualHeight = screenWall_switch.ActualHeight;
            if (width > 0)
            {
                actualWidth = width;
            }
            if (height > 0)
            {
                actualHeight = height;
            }

            // Chooses the tighter side. For totals 3840x2160 in an 800x600 area, 3840/800 = 4.8
            // exceeds 2160/600 = 3.6. Width binds, so the wall becomes 800 wide and 800 times
            // SwitchProportion high.
            if (TotalWidth / actualWidth > TotalHeight / actualHeight)
            {
                viewModel.SwitchProportion = TotalHeight / TotalWidth;
                screenWall_switch.Width = actualWidth;
                screenWall_switch.Height = actualWidth * viewModel.SwitchProportion;
                screenWall_switch.ScreenRatioType = RatioType.HorizontalRatio;
                screenWall_switch.ScreenProportion = screenWall_switch.Width / TotalWidth;
            }
            else
            {
                // Height binds here, so SwitchProportion becomes width over height. In both
                // branches it converts the bound side into the other side, which is how the mouse
                // wheel uses it.
                viewModel.SwitchProportion = TotalWidth / TotalHeight;
                screenWall_switch.Height = actualHeight;
                screenWall_switch.Width = actualHeight * viewModel.SwitchProportion;
                screenWall_switch.ScreenRatioType = RatioType.VerticalRatio;
                screenWall_switch.ScreenProportion = screenWall_switch.Height / TotalHeight;
            }
            // Stored as the starting point for wheel zooming.
            ScreenWallBeforeWheelHeight = screenWall_switch.Height;
            ScreenWallBeforeWheelWidth = screenWall_switch.Width;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the board info dialog modally over the main window, passing the shared
            // AthenaIIInfo, the value 3 and this slot. This dialog stays open.
            AthenaPage_BoardInfoDialog boardInfoDialog = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo,
                3, viewModel.SlotID)
            {
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };
            boardInfoDialog.ShowDialog();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Cancel clears the view model, runs the base close handling and then closes. OnClosed
            // also calls Clear.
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


        /// <summary>
        /// Every way of closing reaches this override, so the view model is cleared even when the
        /// window is closed without Cancel or the close button.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        //信号源拖拽
        private void SignalItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsCanDragSignal = true;
        }
        private void SignalItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsCanDragSignal = false;
        }

        /// <summary>
        /// Starts a drag when the pointer moves with the left button held over a list item. It
        /// hit-tests the pointer position, walks up to the enclosing ListViewItem, selects it and
        /// shows a DragDropAdorner on rootGrid's adorner layer. It then starts a Copy drag that
        /// carries the item's SignalListItem.
        /// </summary>
        private void signalList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!IsCanDragSignal) return;
                if (System.Windows.Input.Mouse.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                    return;

                Point position = e.GetPosition((IInputElement)this.signalList);
                HitTestResult result = VisualTreeHelper.HitTest((Visual)this.signalList, position);
                if (result == null) return;
                ListViewItem listBoxItem = VisualHelper.FindVisualParent<ListViewItem>(result.VisualHit);
                if (listBoxItem == null) return;
                // A non-null layer means a drag is already running, for example when move events
                // arrive during DoDragDrop.
                if (mAdornerLayer != null) return;
                // Selecting the item raises signalList_SelectionChanged, which makes it the
                // current signal before the drag begins.
                listBoxItem.IsSelected = true;
                SignalListItem item = listBoxItem.DataContext as SignalListItem;

                if (mAdornerLayer != null) return;
                DragDropAdorner adorner = new DragDropAdorner(listBoxItem);
                this.mAdornerLayer = AdornerLayer.GetAdornerLayer(this.rootGrid);
                this.mAdornerLayer.Add(adorner);

                DataObject dataObject = new DataObject(item);
                // DoDragDrop blocks until the drop completes or is cancelled, so the cleanup below
                // runs only after the drag has finished.
                DragDrop.DoDragDrop(this.signalList, dataObject, DragDropEffects.Copy);

                this.mAdornerLayer.Remove(adorner);
                this.mAdornerLayer = null;
                IsCanDragSignal = false;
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
                if (this.mAdornerLayer != null)
                {
                    // QueryContinueDrag fires repeatedly during the drag. Each call asks the layer
                    // to re-render its adorners.
                    this.mAdornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void signalList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView != null)
            {
                SignalListItem item = listView.SelectedItem as SignalListItem;
                if (item != null)
                {
                    // Keeps exactly one item flagged by clearing IsSignalSelected on all others. A
                    // null selection leaves the flags and CurrentSignalItem unchanged.
                    foreach (var temp in viewModel.SignalList)
                    {
                        if (temp != item)
                        {
                            temp.IsSignalSelected = false;
                        }
                    }
                    item.IsSignalSelected = true;
                    viewModel.CurrentSignalItem = item;
                }
            }
        }

        /// <summary>
        /// The screen-wall event handlers only forward to the request methods in the "信号源操作窗口请求"
        /// region.
        /// </summary>
        private void screenWall_OpenNewWindowEvent(InputCardWinInfo winInfo, int slotID)
        {
            this.OpenNewWindowRequest(winInfo, slotID);
        }

        private void screenWall_CloseWindowEvent(int winID)
        {
            this.CloseWindowRequest(winID);
        }

        private void screenWall_ModifyWinParamEvent(InputCardWinInfo winInfo)
        {
            this.ModifyWinParamRequest(winInfo);
        }

        private void screenWall_ModifyWinZIndexEvent(int winID, string indexCmd)
        {
            this.ModifyWinZIndex(winID, indexCmd);
        }
        #endregion

        #region 切换上墙
        private void BaseDialog_StateChanged(object sender, EventArgs e)
        {
            // Minimizing does not set the flag, so restoring from minimized to normal does.
            if (this.WindowState == WindowState.Maximized || this.WindowState == WindowState.Normal)
                IsSwitchCanChanged = true;
        }

        private void SwitchSplitModeGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsSwitchCanChanged)
            {
                IsSwitchCanChanged = false;
                var grid = this.SwitchSplitModeGrid;

                if (grid != null)
                {
                    // Leaves a 10-pixel margin on each dimension. A grid of 1010x610 fits the wall
                    // into 1000x600.
                    InitScreenWallSize(grid.ActualWidth - 10, grid.ActualHeight - 10);
                }
            }
        }






        private void SwitchBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the mode dialog modally, owned by this dialog. The view model is refreshed
            // only after that dialog closes.
            AthenaPage_IOBoardSetMode SignalSwitchDialog = new AthenaPage_IOBoardSetMode(viewModel.SlotID)
            {
                Owner = this
            };
            SignalSwitchDialog.ShowDialog();
            viewModel.UpdateViewModel();
        }

        private void auxiliaryLine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Maps the combo index to a count, so the first entry gives 1 and the third gives
                // 3. With no selection the index is -1, which gives 0.
                viewModel.SplitCount = comboBox.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Zooms the wall. Shrinking stops once width is under 80 or height is under 45. Growing
        /// stops once either side exceeds twice the control's TotalWidth or TotalHeight.
        /// </summary>
        private void screenWall_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
            {
                if (screenWall_switch.Width < 80 || screenWall_switch.Height < 45)
                {
                    return;
                }
            }

            if (e.Delta > 0)
            {
                if (screenWall_switch.Width > (screenWall_switch.TotalWidth * 2) || screenWall_switch.Height > (screenWall_switch.TotalHeight * 2))
                {
                    return;
                }
            }

            // Integer half of the wheel delta, so a 120-unit notch changes the bound side by 60.
            int dataChange = e.Delta / 2;
            if (screenWall_switch.ScreenRatioType == RatioType.HorizontalRatio)
            {
                // Width drives the zoom here, with a floor of 80. From width 800, a +120 notch
                // gives 860, height 860 times SwitchProportion, and ScreenProportion 860 divided
                // by TotalWidth.
                ScreenWallBeforeWheelWidth = Math.Max(ScreenWallBeforeWheelWidth + dataChange, 80);
                ScreenWallBeforeWheelHeight = ScreenWallBeforeWheelWidth * viewModel.SwitchProportion;
                screenWall_switch.ScreenProportion = ScreenWallBeforeWheelWidth / screenWall_switch.TotalWidth;
            }
            else
            {
                // Height drives the zoom here, with a floor of 45. The width follows through
                // SwitchProportion.
                ScreenWallBeforeWheelHeight = Math.Max(ScreenWallBeforeWheelHeight + dataChange, 45);
                ScreenWallBeforeWheelWidth = ScreenWallBeforeWheelHeight * viewModel.SwitchProportion;
                screenWall_switch.ScreenProportion = ScreenWallBeforeWheelHeight / screenWall_switch.TotalHeight;
            }

            screenWall_switch.Height = ScreenWallBeforeWheelHeight;
            screenWall_switch.Width = ScreenWallBeforeWheelWidth;
        }
        #endregion


        #region 信号源操作窗口请求
        /// <summary>
        /// 打开新窗口请求
        /// </summary>
        /// <param name="winInfo"></param>
        /// <param name="slotID"></param>
        private void OpenNewWindowRequest(InputCardWinInfo winInfo, int slotID)
        {
            // Passes the window info and slot to AthenaIIService. The matching Response method
            // below hands results to screenWall_switch.
            AthenaIIService.OpenInputCardScreenWindow(winInfo, slotID);
        }

        /// <summary>
        /// 关闭窗口请求
        /// </summary>
        /// <param name="winID"></param>
        private void CloseWindowRequest(int winID)
        {
            // Forwards only the window ID to the service.
            AthenaIIService.CloseInputCardScreenWindow(winID);
        }

        /// <summary>
        /// 关闭所有窗口请求
        /// </summary>
        /// <param name="screenID"></param>
        private void CloseAllWindowsRequest(int screenID)
        {
        }

        /// <summary>
        /// 修改窗口参数请求
        /// </summary>
        /// <param name="winInfo"></param>
        private void ModifyWinParamRequest(InputCardWinInfo winInfo)
        {
            AthenaIIService.ModifyInputCardWinParam(winInfo);
        }

        /// <summary>
        /// 修改窗口信号请求
        /// </summary>
        /// <param name="winInfo"></param>
        private void ModifyWinSignalRequest(InputCardWinInfo winInfo)
        {
        }

        /// <summary>
        /// 修改窗口ZIndex请求
        /// </summary>
        /// <param name="winID"></param>
        /// <param name="indexCmd"></param>
        private void ModifyWinZIndex(int winID, string indexCmd)
        {
            // indexCmd is passed through unchanged to the service.
            AthenaIIService.ModifyInputCardWinZIndex(winID, indexCmd);
        }
        #endregion

        #region 信号源窗口操作响应
        public void OpenNewWindowResponse(InputCardWinInfo winInfo)
        {
            // Response methods only delegate to screenWall_switch, which updates the preview.
            this.screenWall_switch.OpenNewWindowResponse(winInfo);
        }

        public void CloseWindowResponse(InputCardWinInfo winInfo)
        {
            this.screenWall_switch.CloseWindowResponse(winInfo);
        }

        public void CloseAllWindowsResponse()
        {
        }

        public void ModifyWindowParamResponse(bool isSuccess, InputCardWinInfo winInfo)
        {
            // Passes false as the control's second argument alongside the success flag and window
            // info.
            this.screenWall_switch.ModifyWindowParamResponse(isSuccess, false, winInfo);
        }

        public void ModifyWindowSignalResponse(bool isSuccess, InputCardWinInfo winInfo)
        {
        }

        public void ModifyWindowZIndexResponse(InputCardWinInfo winInfo, string indexCmd)
        {
            // Only the window's ID and the index command reach the control.
            this.screenWall_switch.ModifyWindowZIndexResponse(winInfo.ID, indexCmd);
        }
        #endregion

        #region 消息
        public void ShowMessageDialog(string message)
        {
            // Shows a modal warning with an OK button. The title comes from the application
            // resource "ScreenManager_Error", and FindResource throws if that resource is missing.
            BaseMessageConfig config = new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Warning,
                MessageType = MessageType.OK
            };
            BaseMessageBox.Show(config);
        }
        #endregion
    }
}
