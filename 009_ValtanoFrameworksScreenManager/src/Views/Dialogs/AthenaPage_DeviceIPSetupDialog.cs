/*
 * Lets the user edit a device's network settings through a view model bound as the DataContext.
 * The constructor builds the XAML controls and initializes the view model before binding it. The
 * OK button applies the settings only when none of the IP, mask, gateway and MAC text boxes has a
 * binding validation error. If one does, an error box appears and the dialog stays open. Cancel
 * and the title-bar close both report false and apply nothing.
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
    /// AthenaPage_DeviceIPSetupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_DeviceIPSetupDialog : BaseDialog
    {
        /// <summary>
        /// Logger tagged with this dialog's type, which reflection resolves while the field
        /// initializes.
        /// </summary>
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private AthenaPage_DeviceIPSetupDialogViewModel viewModel = new AthenaPage_DeviceIPSetupDialogViewModel();

        public AthenaPage_DeviceIPSetupDialog()
        {
            InitializeComponent();
            // Init runs before DataContext is assigned, so the bindings first read the initialized
            // values.
            viewModel.Init();
            this.DataContext = viewModel;

        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // GetHasError is true while a box's binding fails conversion or a validation rule. One
            // invalid box is enough to block saving.
            if (Validation.GetHasError(this.ipTxt) == false
                && Validation.GetHasError(this.maskTxt) == false
                && Validation.GetHasError(this.gateTxt) == false
                && Validation.GetHasError(this.macTxt) == false)
            {
                viewModel.SetIP();
                // Tells the code that opened the dialog that the settings were applied.
                DialogResult = true;
                base.CloseButtonEvent();
                this.Close();
            }
            else
            {
                // FindResource throws if either key is missing from the application resources.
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
            DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }


        /// <summary>
        /// Override so the title-bar close path also reports false and applies nothing.
        /// </summary>
        protected override void CloseButtonEvent()
        {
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

            base.OnClosed(e);
        }


    }
}
