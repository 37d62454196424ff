/*
 * Dialog that collects the window layout of one screen and hands it to the view model's
 * OnekeyOpenWindows. The constructor loads a ScreenInfo into the view model and then binds the
 * view model as DataContext. On OK, the window list is read from the screenWall control for the
 * view model's ScreenID. Cancel, the close button and SaveSuccess each clear the view model before
 * closing, and OnClosed clears it again however the dialog closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.UserControls;
using System.Reflection;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_OneKeyOpenWindows.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_OneKeyOpenWindows : BaseDialog
    {
        #region Variables

        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private ScreenPage_OneKeyOpenWindowsViewModel viewModel = new ScreenPage_OneKeyOpenWindowsViewModel();

#endregion

        #region Constructor and Destructor

        public ScreenPage_OneKeyOpenWindows(ScreenInfo screenInfo)
        {
            // Init runs before DataContext is assigned, so the bindings attach to a view model
            // that already holds this screen's data.
            viewModel.Init(screenInfo);
            InitializeComponent();
            DataContext = viewModel;
        }

        #endregion

        #region Event handler

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            ReleaseMouseCapture();
            // screenWall is a control named in the XAML, and the list it returns covers only the
            // view model's ScreenID.
            List<ScreenWinInfo> winInfos = screenWall.GetAllWindowInfos(viewModel.ScreenID);
            viewModel.OnekeyOpenWindows(winInfos);
            // Setting DialogResult requires the dialog to have been opened with ShowDialog; the
            // caller gets true here and from SaveSuccess, and false from Cancel and the close
            // button.
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// ShowMessageDialog
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessageDialog(string message)
        {
            BaseMessageConfig config = new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            };
            BaseMessageBox.Show(config);
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // OnClosed follows every close path, so Clear can run twice after Cancel or
            // SaveSuccess; it also covers OK, which does not clear before closing.
            viewModel.Clear();
            base.OnClosed(e);
        }

        public void SaveSuccess()
        {
            viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        #endregion
    }
}
