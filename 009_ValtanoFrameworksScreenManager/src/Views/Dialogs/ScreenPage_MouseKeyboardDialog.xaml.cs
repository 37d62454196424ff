/*
 * Runs a dialog bound to one port number. The constructor hands the port and the window to a view
 * model and then makes it the DataContext. OK checks three text boxes for WPF validation errors
 * before asking the view model to save. The view model can report back through ShowMessageDialog
 * or SuccessCloseDialog. Each close path clears the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.Theme;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;
using System.Reflection;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// 按键类型弹窗
    /// </summary>
    public partial class ScreenPage_MouseKeyboardDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ScreenPage_MouseKeyboardDialogViewModel viewModel = new ScreenPage_MouseKeyboardDialogViewModel();


        public ScreenPage_MouseKeyboardDialog(int port)
        {
            // Init receives the port and this window before the XAML loads, and DataContext is set
            // only afterwards, so bindings see an already initialized view model.
            viewModel.Init(port, this);
            this.InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// 确定点击事件
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();
            // GetHasError is true while a binding's validation rule fails; if any of the three
            // boxes fails, nothing is saved and an input-error message appears instead.
            if (!Validation.GetHasError(ipTxt) && !Validation.GetHasError(portTxt) && !Validation.GetHasError(slotTxt))
            {
                viewModel.SetMouseKeyInfo();
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
        }

        /// <summary>
        /// 取消点击事件
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            // False tells the code that opened the dialog that the edit was abandoned.
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }


        /// <summary>
        /// 右上角×关闭点击事件
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 窗口关闭时
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Clearing here also covers closes that bypass the buttons; on the button paths Clear
            // therefore runs twice.
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// 消息弹窗
        /// </summary>
        /// <param name="message">消息内容</param>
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
        /// 弹窗关闭，并返回成功状态
        /// </summary>
        public void SuccessCloseDialog()
        {
            // True reports success to the opener; the rest matches the cancel sequence.
            DialogResult = true;
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 按键类型切换
        /// </summary>
        private void deviceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the tree,
            // before deviceType is assigned, hence the null check; DevType follows the combo box's
            // item order.
            if (deviceType != null)
            {
                viewModel.DevType = this.deviceType.SelectedIndex;
            }
        }
    }
}
