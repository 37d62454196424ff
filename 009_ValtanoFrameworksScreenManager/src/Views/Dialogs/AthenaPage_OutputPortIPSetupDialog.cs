/*
 * Edits the network settings of one output port. The view model gets this dialog, the port ID and
 * a title, so it can call back into ShowMessageDialog and SaveSuccess. OK uses the same validation
 * gate on the four address boxes before calling SetIP and closing with true. Every close ends in
 * OnClosed, which calls viewModel.Clear. The Cancel, title-bar and SaveSuccess paths also call
 * Clear before closing, so Clear runs twice on those paths and must allow repeated calls.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;

#endregion


namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_OutputPortIPSetupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_OutputPortIPSetupDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private AthenaPage_OutputPortIPSetupDialogViewModel viewModel = new AthenaPage_OutputPortIPSetupDialogViewModel();

        public AthenaPage_OutputPortIPSetupDialog(int portID,string titleTxt)
        {
            InitializeComponent();
            // Passes this dialog so the view model can show errors or close it after saving. The
            // port ID and title are passed on unchanged.
            viewModel.Init(this,portID,titleTxt);
            this.DataContext = viewModel;

        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            if (Validation.GetHasError(this.ipTxt) == false
                && Validation.GetHasError(this.maskTxt) == false
                && Validation.GetHasError(this.gateTxt) == false
                && Validation.GetHasError(this.macTxt) == false)
            {
                // If SetIP throws, the lines below never run and the dialog stays open.
                viewModel.SetIP();
                DialogResult = true;
                base.CloseButtonEvent();
                this.Close();
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK,
                });

            }
           
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Resets the view model before reporting false to the caller.
            viewModel.Clear();
            DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }


        /// <summary>
        /// Title-bar close takes the same path as Cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            DialogResult = false;
            base.CloseButtonEvent();
            this.Close(); 
        }

        /// <summary>
        /// Dialog Closed事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // The OK path never calls Clear itself, so this call is what resets the view model
            // after a successful apply.
            viewModel.Clear();
            base.OnClosed(e);
        }


        #region 其他

        /// <summary>
        /// System Dialog
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessageDialog(string message)
        {
            // The caller supplies the text. The title and icon always mark it as an error.
            BaseMessageBox.Show(new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK,
            });
        }

        /// <summary>
        /// 保存成功关闭
        /// </summary>
        public void SaveSuccess()
        {
            // Same close sequence as OK, but reached from the view model after a save, without the
            // validation check.
            viewModel.Clear();
            DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        #endregion





    }
}
