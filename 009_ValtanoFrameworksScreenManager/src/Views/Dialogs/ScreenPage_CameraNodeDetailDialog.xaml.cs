/*
 * Code-behind for a dialog that adds or edits a node in the camera tree. The constructor hands the
 * dialog itself to the view model, so the view model's completion callbacks can close the dialog
 * or show an error. Pressing OK only sends the add or edit request; the dialog closes later, when
 * the service reports success. Every close path calls viewModel.Clear, which detaches the service
 * event handlers that Init attached.
 */
using EvdeVex.Common.LoggerManager;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using EvdeVex.Common.Models;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_CameraNodeDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_CameraNodeDetailDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ScreenPage_CameraNodeDetailDialogViewModel viewModel = new ScreenPage_CameraNodeDetailDialogViewModel();
        public string GroupName = string.Empty;

        public ScreenPage_CameraNodeDetailDialog(Models.CameraListItem item, bool isEdit)
        {
            InitializeComponent();
            // Passing this lets the asynchronous completion handlers reach SuccessCloseDialog and
            // ShowMessageDialog.
            viewModel.Init(this, item, isEdit);
            if (isEdit)
            {
                // An existing node's type cannot be changed; only new nodes may pick folder or
                // camera.
                type.IsEnabled = false;
            }
            else
            {
                type.IsEnabled = true;
            }
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();
            // Neither branch closes the dialog. Closing waits for the matching completion event
            // from AthenaIIService.
            if (viewModel.IsEdit)
            {
                viewModel.EditNode();
            }
            else
            {
                viewModel.AddNode();
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            // Detaching before closing stops later service events from reaching this dialog.
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The title-bar close button behaves like Cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            viewModel.Clear();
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
        /// Called on the UI dispatcher after the service reports success; closes with DialogResult
        /// true and detaches the handlers.
        /// </summary>
        public void SuccessCloseDialog()
        {
            this.DialogResult = true;
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Index 0 selects the org type and hides the camera fields; any other index selects cam
        /// and shows them. This matches Init setting TypeSelectedIndex to 1 for an edited camera
        /// node.
        /// </summary>
        private void type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (type.SelectedIndex == 0)
            {
                viewModel.CameraVisible = Visibility.Collapsed;
                viewModel.Type = AthenaII_CameraType.org;
            }
            else
            {
                viewModel.CameraVisible = Visibility.Visible;
                viewModel.Type = AthenaII_CameraType.cam;
            }
        }
    }
}
