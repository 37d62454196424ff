/*
 * Backs a modal dialog that edits one input signal channel through a view model. The constructor
 * fills that view model from the given list item and binds it. OK saves only when three text boxes
 * pass binding validation; every way of closing clears the view model. Buttons open child dialogs
 * keyed by the view model's physical and channel IDs, and audio controls call AthenaIIService
 * directly with the channel ID and current audio value.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_SignalPropertyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_SignalPropertyDialog : BaseDialog
    {
        /// <summary>
        /// 日志
        /// </summary>
        private readonly ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Filled by Init in the constructor and read by every handler for the IDs and audio state
        /// it holds.
        /// </summary>
        private ScreenPage_SignalPropertyDialogViewModel viewModel = new ScreenPage_SignalPropertyDialogViewModel();

        public ScreenPage_SignalPropertyDialog(SignalListItem item)
        {
            InitializeComponent();
            // The audio check box is hidden for the YPBPR, SDI and NIXUS subtypes and stays
            // visible for any other type.
            if (item.Type == EvdeVex.Common.DefineKeys.AthenaII.AthenaII_SubType.YPBPR ||
                item.Type == EvdeVex.Common.DefineKeys.AthenaII.AthenaII_SubType.SDI ||
                item.Type == EvdeVex.Common.DefineKeys.AthenaII.AthenaII_SubType.NIXUS)
            {
                audioCheckBox.Visibility = Visibility.Collapsed;
            }

            // The view model is filled before it becomes the DataContext, so bindings first read
            // populated values.
            viewModel.Init(item);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Validation.GetHasError reports binding validation errors, so invalid text in any of
            // these three boxes blocks saving and leaves the dialog open.
            if (!Validation.GetHasError(this.normalTxt) && !Validation.GetHasError(this.vgaTxt) &&
                !Validation.GetHasError(this.ipTxt))
            {
                // The view model is saved before it is cleared, so the save uses the edited
                // values.
                viewModel.SaveChannelInfo();
                viewModel.Clear();
                this.DialogResult = true;
                // Calls the base version directly, so the override below does not run and clear
                // the view model a second time here.
                base.CloseButtonEvent();
                this.Close();
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Warning,
                    MessageType = MessageType.OK
                });
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Closing by the close button is handled like Cancel: nothing is saved and DialogResult is
        /// false.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            this.DialogResult = false;
            // Calls the base version, not this override, which would recurse.
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Runs on every close, after the handlers above have already called Clear.
            viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// Public, so other code can show a warning with its own text under the shared error title.
        /// </summary>
        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Warning,
                MessageType = MessageType.OK
            });
        }

        private void AdvanBtn_Click(object sender, RoutedEventArgs e)
        {
            // The child dialogs are owned by the main window rather than this dialog.
            var vgaParam = new ScreenPage_VGAParamDialog(viewModel.PhysicalID, viewModel.ChannelID);
            vgaParam.Owner = Application.Current.MainWindow;
            vgaParam.ShowInTaskbar = false;
            vgaParam.ShowDialog();
            // Only a confirmed VGA dialog copies its sizes back; cancelling leaves HSize and VSize
            // unchanged.
            if (vgaParam.DialogResult == true)
            {
                viewModel.HSize = vgaParam.HSize;
                viewModel.VSize = vgaParam.VSize;
            }
        }

        private void MouseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Result is not read; this child dialog is only keyed by the channel ID.
            var paramDlg = new ScreenPage_MouseKeyboardDialog(viewModel.ChannelID);
            paramDlg.Owner = Application.Current.MainWindow;
            paramDlg.ShowInTaskbar = false;
            paramDlg.ShowDialog();
        }

        private void Brightness_Click(object sender, RoutedEventArgs e)
        {
            var paramDlg = new ScreenPage_BrightParamDialog(viewModel.PhysicalID, viewModel.ChannelID);
            paramDlg.Owner = Application.Current.MainWindow;
            paramDlg.ShowInTaskbar = false;
            paramDlg.ShowDialog();
        }

        private void Clip_Click(object sender, RoutedEventArgs e)
        {
            var paramDlg = new ScreenPage_SignalClipDialog(viewModel.PhysicalID, viewModel.ChannelID);
            paramDlg.Owner = Application.Current.MainWindow;
            paramDlg.ShowInTaskbar = false;
            paramDlg.ShowDialog();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Service calls are made only once viewModel.IsInit is true, and exceptions are
                // logged and swallowed so the dialog stays usable.
                if (viewModel.IsInit)
                {
                    AthenaIIService.SetInputAudioEnable(viewModel.ChannelID, true, false, viewModel.AudioValue);
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (viewModel.IsInit)
                {
                    // Matches the checked handler except the second argument is false.
                    AthenaIIService.SetInputAudioEnable(viewModel.ChannelID, false, false, viewModel.AudioValue);
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
            }

        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates toward zero, so 37.8 becomes 37; the value is only stored here,
            // not sent.
            viewModel.AudioValue = (int)e.NewValue;
        }

        private void Slider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            try
            {
                // The stored slider value is sent when the slider loses mouse capture, so a drag
                // ends in one service call rather than one per change.
                if (viewModel.IsInit)
                {
                    AthenaIIService.SetInputAudioEnable(viewModel.ChannelID, true, true, viewModel.AudioValue);
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
            }

        }
    }
}
