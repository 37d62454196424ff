/*
 * Code-behind for a modal dialog that asks for a logical name, prefilled from the caller, and
 * hands it back through NameTxt and DialogResult. The view model is set up in the constructor and
 * bound as DataContext. The OK handler reads the edited name back from it only when the text box
 * reports no validation error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.Theme.Controls;
using System.Reflection;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_SetlogicalNameDialog.xaml 的交互逻辑
    /// </summary> 
    public partial class ScreenPage_SetlogicalNameDialog : BaseDialog
    {
        ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ScreenPage_SetlogicalNameDialogViewModel viewModel = new ScreenPage_SetlogicalNameDialogViewModel();

        /// <summary>
        /// Left empty unless OK is accepted, so it carries a value only when DialogResult is true.
        /// </summary>
        public string NameTxt = String.Empty;

        public ScreenPage_SetlogicalNameDialog( string title , string orgName)
        {
            // The view model gets the title and original name before the bindings are attached, so
            // the first render shows them.
            viewModel.Init(title , orgName);

            InitializeComponent();
            DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            ReleaseMouseCapture();

            // On a validation error the click does nothing, leaving the dialog open for
            // correction.
            if (!Validation.GetHasError(nameTxt))
            {
                NameTxt = viewModel.Name;
                DialogResult = true;
                // The base method is called directly rather than the override below, which would
                // reset DialogResult to false.
                base.CloseButtonEvent();
                Close();                   
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        /// <summary>
        /// Closing through the window's own close button counts as cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            DialogResult = false;

            base.CloseButtonEvent();

            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// The title comes from the application resource ScreenManager_Error; WPF's FindResource
        /// throws if that key is missing.
        /// </summary>
        public void ShowMessageDialog(string message)
        {
            //显示Dialog提示用户
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            });
        }
    }
}
