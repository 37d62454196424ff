/*
 * Code-behind for a modal dialog that edits the signal clipping values (left, right, top, bottom,
 * and horizontal and vertical start and size) for one screen port and logical ID. It uses a view
 * model that is also its DataContext. OK passes the values to the view model only if all eight
 * bound text boxes pass validation. Cancel, the close button and success all clear the view model
 * before closing. InitUIData caps the left and right edge rules at the view model's pixel width
 * and the top and bottom rules at its pixel height.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_SignalClipDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_SignalClipDialog : BaseDialog
    {
        private EvdeVex.Common.LoggerManager.ValtanoLogger logger = new EvdeVex.Common.LoggerManager.ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ScreenPage_SignalClipDialogViewModel viewModel = new ScreenPage_SignalClipDialogViewModel();

        public ScreenPage_SignalClipDialog(int port, int logicalID)
        {
            // Init gets the dialog itself before InitializeComponent, so the named controls and
            // validation objects do not exist yet at this point.
            this.viewModel.Init(port, logicalID, this);

            InitializeComponent();
            this.DataContext = this.viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            base.ReleaseMouseCapture();

            // All eight boxes must be free of validation errors; a single bad field blocks
            // SetParamInfo and shows the shared input-error message.
            if (!Validation.GetHasError(leftTxt)
                && !Validation.GetHasError(rightTxt)
                && !Validation.GetHasError(topTxt)
                && !Validation.GetHasError(bottomTxt)
                && !Validation.GetHasError(hstartTxt)
                && !Validation.GetHasError(hsizeTxt)
                && !Validation.GetHasError(vstartTxt)
                && !Validation.GetHasError(vsizeTxt)
               )
            {
                this.viewModel.SetParamInfo();
            }
            else
            {
                BaseMessageConfig config = new BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                };
                BaseMessageBox.Show(config);
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();

            this.DialogResult = false;
            base.CloseButtonEvent();
            base.Close();
        }

        protected override void CloseButtonEvent()
        {
            // Same sequence as Cancel: clear, set a false result, then call the base hook directly
            // so this override is not called again.
            this.viewModel.Clear();

            this.DialogResult = false;
            base.CloseButtonEvent();
            base.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.Clear();

            base.OnClosed(e);
        }
        // 左右上下界值范围
        public void InitUIData()
        {
            // leftValid and the others are objects named in XAML, so this must run after
            // InitializeComponent. For example, a PixWidth of 1920 sets 1920 as the Max for both
            // left and right.
            leftValid.Max = viewModel.PixWidth;
            rightValid.Max = viewModel.PixWidth;
            topValid.Max = viewModel.PixHeight;
            bottomValid.Max = viewModel.PixHeight;
        }

        /// <summary>
        /// 显示对话框条件
        /// </summary>
        /// <param name="message">消息</param>
        public void ShowMessageDialog(string message)
        {
            BaseMessageConfig config = new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            };
            BaseMessageBox.Show(config);
        }

        /// <summary>
        /// 成功关闭对话框
        /// </summary>
        public void SuccessCloseDialog()
        {
            // The result is set before Clear and Close, so the caller of ShowDialog sees true.
            this.DialogResult = true;

            this.viewModel.Clear();
            base.CloseButtonEvent();
            base.Close();
        }
    }
}
