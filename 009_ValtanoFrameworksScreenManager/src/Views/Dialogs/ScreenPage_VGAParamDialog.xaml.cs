/*
 * Edits the VGA parameters for one port and logical ID in a modal dialog backed by a view model,
 * which is given this dialog in Init. OK applies the input only when all five bound text boxes
 * pass validation. SuccessCloseDialog and ShowMessageDialog are public so the view model can
 * report the outcome. Every close path clears the view model's data.
 */
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_VGAParamDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_VGAParamDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private ScreenPage_VGAParamDialogViewModel viewModel = new ScreenPage_VGAParamDialogViewModel();

        /// <summary>
        /// HSize gets the active pixel count and VSize the active line count, only in
        /// SuccessCloseDialog, so -1 tells a caller nothing was confirmed.
        /// </summary>
        public int HSize = -1;//若最终确认输入的参数没问题才赋值
        public int VSize = -1;//若最终确认输入的参数没问题才赋值

        public ScreenPage_VGAParamDialog(int port, int logicalID)
        {
            // Init runs before InitializeComponent and before DataContext is set, so the bindings
            // read already loaded values.
            viewModel.Init(port, logicalID, this);
            InitializeComponent();
            this.DataContext = viewModel;//初始化时赋VGA参数
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();

            // If any of the five boxes has a binding validation error, nothing reaches the view
            // model and a generic input error box is shown instead.
            if (!Validation.GetHasError(hstartTxt) && !Validation.GetHasError(vstartTxt) && !Validation.GetHasError(actlineTxt) && !Validation.GetHasError(actpixelTxt) && !Validation.GetHasError(totalTxt))
            {
                viewModel.SetVGAParamInfo();
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            //清空内存中的VGA参数数据
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            //清空内存中的VGA参数数据
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            //清空内存中的VGA参数数据
            viewModel.Clear();
            base.OnClosed(e);
        }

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

        public void SuccessCloseDialog()
        {
            // The sizes are copied before Clear, and DialogResult true tells the caller of
            // ShowDialog to read them.
            HSize = viewModel.VGAActPixel;
            VSize = viewModel.VGAActLine;
            this.DialogResult = true;
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ResetVGAParamInfo();
        }

        private void AutoBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.AutoVGAParamInfo();
        }
    }
}
