/*
 * Code-behind for a modal dialog that edits seven colour values (red, green, blue, brightness,
 * contrast, hue and saturation) for the screen at a given port and logical ID, with the work
 * delegated to a view model that is also the DataContext. The OK, Test and Reset buttons each run
 * the same check: if every bound text box passes validation, they call SetBrightParamInfo with a
 * distinct code; otherwise they show an input-error box. Each close path clears the view model
 * first. The view model gets a reference to the dialog in Init, so it can call the public
 * ShowMessageDialog and SuccessCloseDialog.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_BrightParamDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_BrightParamDialog : BaseDialog
    {
        private EvdeVex.Common.LoggerManager.ValtanoLogger logger = new EvdeVex.Common.LoggerManager.ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created when the field is initialized, so it already exists when the constructor passes
        /// it the port, logical ID and dialog.
        /// </summary>
        private ScreenPage_BrightParamDialogViewModel viewModel = new ScreenPage_BrightParamDialogViewModel();

        public ScreenPage_BrightParamDialog(int port, int logicalID)
        {
            // Init runs before InitializeComponent, so the named controls do not exist yet at this
            // point; DataContext is set afterwards, so the bindings start from whatever Init
            // loaded.
            this.viewModel.Init(port, logicalID, this);

            InitializeComponent();
            this.DataContext = this.viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Drops any mouse capture held by the dialog before validation and a possible message
            // box.
            base.ReleaseMouseCapture();

            // Validation.GetHasError is true while a binding on the box has a failed validation
            // rule. Only these seven boxes are checked, and all must pass before any value goes to
            // the view model.
            if (   !Validation.GetHasError(redTxt)
                && !Validation.GetHasError(blueTxt)
                && !Validation.GetHasError(greenTxt)
                && !Validation.GetHasError(brightTxt)
                && !Validation.GetHasError(contrastTxt)
                && !Validation.GetHasError(hueTxt)
                && !Validation.GetHasError(saturationTxt)
               )
            {
                // Code 1 marks the OK button. Closing on success is left to the view model, via
                // SuccessCloseDialog.
                this.viewModel.SetBrightParamInfo(1);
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

        private void TestBtn_Click(object sender, RoutedEventArgs e)
        {
            base.ReleaseMouseCapture();

            if (   !Validation.GetHasError(redTxt)
                && !Validation.GetHasError(blueTxt)
                && !Validation.GetHasError(greenTxt)
                && !Validation.GetHasError(brightTxt)
                && !Validation.GetHasError(contrastTxt)
                && !Validation.GetHasError(hueTxt)
                && !Validation.GetHasError(saturationTxt)
               )
            {
                // Code 0 marks the Test button. Nothing here closes the dialog.
                this.viewModel.SetBrightParamInfo(0);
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

        private void ResetBtnBtn_Click(object sender, RoutedEventArgs e)
        {
            base.ReleaseMouseCapture();

            if (!Validation.GetHasError(redTxt)
                && !Validation.GetHasError(blueTxt)
                && !Validation.GetHasError(greenTxt)
                && !Validation.GetHasError(brightTxt)
                && !Validation.GetHasError(contrastTxt)
                && !Validation.GetHasError(hueTxt)
                && !Validation.GetHasError(saturationTxt)
               )
            {
                // Code 2 marks the Reset button; it is validated exactly like OK and Test.
                this.viewModel.SetBrightParamInfo(2);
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

            // Calls base.CloseButtonEvent rather than this class's override, so the override's own
            // close logic is not re-entered.
            this.DialogResult = false;
            base.CloseButtonEvent();
            base.Close();
        }

        protected override void CloseButtonEvent()
        {
            // Override of the base dialog's close-button hook; it clears and closes the same way
            // Cancel does.
            this.viewModel.Clear();

            this.DialogResult = false;
            base.CloseButtonEvent();
            base.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Runs on every close, so Clear is called a second time after the Cancel, close-button
            // or success paths.
            this.viewModel.Clear();

            base.OnClosed(e);
        }

        /// <summary>
        /// 显示对话框条件
        /// </summary>
        /// <param name="message">消息</param>
        public void ShowMessageDialog(string message)
        {
            // Uses the shared error title but the caller's text, so the view model can report its
            // own failures.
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
            // Setting DialogResult needs a dialog opened with ShowDialog; WPF throws
            // InvalidOperationException otherwise.
            this.DialogResult = true;

            this.viewModel.Clear();
            base.CloseButtonEvent();
            base.Close();
        }
    }
}
