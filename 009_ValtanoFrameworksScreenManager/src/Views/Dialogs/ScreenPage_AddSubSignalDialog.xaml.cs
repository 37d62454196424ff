/*
 * Code-behind for a dialog that adds a sub-signal region under a channel or edits an existing one.
 * The constructor fills a view model from the given list item and title, then binds it. OK first
 * checks the four start and size text boxes for binding validation errors, then asks the view
 * model to save. After a successful save the dialog copies the view model's item into SignalItem
 * and closes with DialogResult true. A failed save is logged and reported, and the dialog stays
 * open. Cancel and the title-bar close both close it with false.
 */
using System;
using EvdeVex.Common.LoggerManager;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_AddSubSignalDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_AddSubSignalDialog : BaseDialog
    {
        /// <summary>
        /// Logger tagged with this dialog's type, used only for save failures.
        /// </summary>
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ScreenPage_AddSubSignalDialogViewModel viewModel = new ScreenPage_AddSubSignalDialogViewModel();
        /// <summary>
        /// Assigned only after a successful save, so a caller should read it only when ShowDialog
        /// returned true; otherwise it stays null.
        /// </summary>
        public Frameworks.ScreenManager.Models.SignalListItem SignalItem;

        public ScreenPage_AddSubSignalDialog(Frameworks.ScreenManager.Models.SignalListItem itemInfo, string titleName)
        {
            InitializeComponent();
            // The view model is filled before it becomes the DataContext, so the bindings pick up
            // the loaded values when they first attach.
            viewModel.Init(itemInfo, titleName);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // GetHasError reports binding validation failures on the four region boxes; if any box
            // has one, nothing is saved and the dialog stays open.
            if (Validation.GetHasError(this.hstartTxt) || Validation.GetHasError(this.hsizeTxt)
                || Validation.GetHasError(this.vstartTxt) || Validation.GetHasError(this.vsizeTxt))
            {
                BaseMessageBox.Show(new BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
            else
            {
                try
                {
                    // SaveSubChannelInfo rethrows its exceptions, so every save failure lands in
                    // this catch.
                    viewModel.SaveSubChannelInfo();
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                    ShowMessageDialog(Application.Current.FindResource("ScreenManager_OperateFailed").ToString());
                    // Returning here leaves DialogResult unset, so the user can correct the values
                    // and press OK again.
                    return;
                }
                // This is the same object that was passed to the constructor; the save may have
                // renamed it or appended a new child to it.
                SignalItem = viewModel.SignalItem;
                this.DialogResult = true;
                // The base handler is called directly because this class's override of
                // CloseButtonEvent would set DialogResult back to false.
                base.CloseButtonEvent();
                this.Close();
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The title-bar close button behaves like Cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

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
        /// Checks horizontal start, horizontal size, vertical start and vertical size in that order
        /// and returns the message for the first empty box. Returns an empty string when all four
        /// boxes have text.
        /// </summary>
        private string GetEmptyError()
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(hstartTxt.Text))
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_HorStartEmpty").ToString();
            }
            else if (string.IsNullOrEmpty(hsizeTxt.Text))
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_HorSizeEmpty").ToString();
            }
            else if (string.IsNullOrEmpty(vstartTxt.Text))
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_VerStartEmpty").ToString();
            }
            else if (string.IsNullOrEmpty(vsizeTxt.Text))
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_VerSizeEmpty").ToString();
            }

            return result;
        }
    }
}
