/*
 * Code-behind for a dialog that assigns a base map image to a screen wall and chooses the cell
 * area it covers. The constructor initialises the view model with this dialog and the screen ID,
 * then binds it as DataContext. On Loaded, the preview control screenWall is sized to keep the
 * wall's pixel aspect ratio inside the space it has. Area selections made in the preview are
 * copied into the view model. OK hands the work to the view model's SetupScreenImage, while
 * Cancel, the close button and window closing all call viewModel.Clear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using Media = System.Windows.Media;
using Point = System.Windows.Point;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_BasemapSetupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_BaseMapSetupDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private ScreenPage_BaseMapSetupDialogViewModel viewModel = new ScreenPage_BaseMapSetupDialogViewModel();

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="screenID">屏幕ID</param>
        public ScreenPage_BaseMapSetupDialog(int screenID)
        {
            InitializeComponent();
            // The view model is given this dialog as well as the screen ID. DataContext is set
            // only after Init, so the first binding pass reads the values Init has already
            // prepared.
            viewModel.Init(this, screenID);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件</param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // The empty-selection check applies only while IsEnabled is true. When it is false,
            // SetupScreenImage runs even if no base map is selected.
            if (viewModel.IsEnabled && viewModel.SelectedBasemapItem == null)
            {
                string message = Application.Current.FindResource("ScreenManager_Dialog_BasemapEmpty").ToString();
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                    ContentText = message,
                    MessageIconType = MessageIconType.Info,
                    MessageType = MessageType.OK
                });
                return;
            }
            viewModel.SetupScreenImage();
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="message">提示信息</param>
        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            });
        }

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">事件</param>
        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            // Closing through Cancel or the close button calls Clear here, and OnClosed calls it
            // again, so Clear may run twice for one dialog.
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 关闭或退出窗体（虚方法 由继承BaseDialog实现）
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

        #region 初始化界面
        /// <summary>
        /// 窗体加载后事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizing waits for Loaded because ActualWidth and ActualHeight stay 0 until the first
            // layout pass.
            InitScreenWallSize();
        }

        /// <summary>
        /// 初始化屏体大小
        /// </summary>
        public void InitScreenWallSize()
        {
            //实际屏体像素
            double screenWidth = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
            double screenHeight = viewModel.VerticalNumber * viewModel.VerticalPixel;
            // If the control has not yet been laid out larger than 200 by 160, a fixed 450 by 350
            // area is used instead.
            double actWidth = screenWall.ActualWidth > 200 ? screenWall.ActualWidth : 450;
            double actHeight = screenWall.ActualHeight > 160 ? screenWall.ActualHeight : 350;
            // This picks the side that limits the fit. Example: 4x1920 = 7680 by 2x1080 = 2160
            // pixels in a 450x350 area gives 17.07 > 6.17. That is width-bound, so Proportion =
            // 0.28125, Width = 450, Height ≈ 126.6 and ScreenProportion ≈ 0.0586 display units per
            // wall pixel.
            if (screenWidth / actWidth > screenHeight / actHeight)
            {
                // Proportion means height/width in this branch but width/height in the other one,
                // and ScreenRatioType records which of the two applies.
                viewModel.Proportion = screenHeight / screenWidth;
                screenWall.Width = actWidth;
                screenWall.Height = actWidth * viewModel.Proportion;
                screenWall.ScreenRatioType = UserControls.RatioType.HorizontalRatio;
                screenWall.ScreenProportion = screenWall.Width / screenWidth;
            }
            else
            {
                viewModel.Proportion = screenWidth / screenHeight;
                screenWall.Height = actHeight;
                screenWall.Width = actHeight * viewModel.Proportion;
                screenWall.ScreenRatioType = UserControls.RatioType.VerticalRatio;
                screenWall.ScreenProportion = screenWall.Height / screenHeight;
            }
            // These fields record the fitted size as it was set on load.
            ScreenWallBeforeWheelHeight = screenWall.Height;
            ScreenWallBeforeWheelWidth = screenWall.Width;
        }

        private double ScreenWallBeforeWheelHeight = 0;
        private double ScreenWallBeforeWheelWidth = 0;
        #endregion

        /// <summary>
        /// 点击添加按钮
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">事件</param>
        private void AddBasemap_Click(object sender, RoutedEventArgs e)
        {
            ScreenPage_BaseMapAddDialog dialog = new ScreenPage_BaseMapAddDialog();
            // The add dialog is owned by the application's main window, not by this dialog.
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();

            if (dialog.DialogResult == true)
            {
                // The image list is reloaded only when the add dialog closed with a true
                // DialogResult.
                viewModel.UpdateImageList();
            }
        }

        /// <summary>
        /// 点击删除按钮
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">事件</param>
        private void DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.DeleteBasemap();
        }

        /// <summary>
        /// 改变位置
        /// </summary>
        private void screenWall_ChangeSelectedAreaEvent(int startRow, int startCol, int width, int height)
        {
            // Values from the preview control are stored as given, with no range checks in this
            // method.
            viewModel.StartRow = startRow;
            viewModel.StartColumn = startCol;
            viewModel.Width = width;
            viewModel.Height = height;
        }
    }
}
