/*
 * Code-behind for a modal dialog that saves the current screen as a scene, either under a new name
 * or by overwriting an existing one. The constructor passes the screen ID, the image bytes and an
 * optional list item to the view model, then binds to it. When no item is given, the overwrite
 * panel is hidden. OK picks the save mode from the two radio buttons. Every cancel or close path
 * clears the view model, while SaveSuccess closes the dialog with a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ScreenPage_SaveSceneDialog.xaml
    /// </summary>
    public partial class ScreenPage_SaveSceneDialog : BaseDialog
    {

        #region 共有变量定义
        /// <summary>
        /// 保存的SceneInfo
        /// </summary>
        public SceneInfo sceneInfo;
        #endregion

        #region 构造函数
        public ScreenPage_SaveSceneDialog(int screenID, byte[] imageDatas, SceneListItem item = null)
        {
            viewModel.Init(this, screenID, imageDatas, item);
            InitializeComponent();

            DataContext = viewModel;
            if (item == null)
            {
                // With no existing item there is nothing to overwrite, so the cover panel is
                // collapsed and only the new-name path is offered.
                CoverPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion

        #region 变量定义
        /// <summary>
        /// 日志
        /// </summary>
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ViewModel
        /// </summary>
        private ScreenPage_SaveSceneDialogViewModel viewModel = new ScreenPage_SaveSceneDialogViewModel();
        #endregion

        #region 私有方法
        /// <summary>
        /// Each branch checks its own text box. A new-name save needs nameTxt to be free of
        /// validation errors and calls SaveScene(false). An overwrite needs a non-empty OldName and
        /// a valid OldPresetNameTxt and calls SaveScene(true). If neither radio button is checked,
        /// the click does nothing.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // 释放鼠标
            ReleaseMouseCapture();

            //没有验证错误  
            if(this.radiobtn_new.IsChecked==true)
            {
                if (!Validation.GetHasError(nameTxt))
                {
                    // 保存场景
                    viewModel.SaveScene(false);
                } 
            }
            else if (this.radiobtn_old.IsChecked == true)
            {
                if (string.IsNullOrEmpty(viewModel.OldName))
                {
                    // An empty OldName means no existing scene was chosen to overwrite. A warning
                    // text from the application resources is shown in the error-styled box and no
                    // save is attempted.
                    string warmMsg = Application.Current.FindResource("ScreenManager_Dialog_Cover_Warn_Message").ToString();

                    ShowMessageDialog(warmMsg);
                }
                else if (!Validation.GetHasError(OldPresetNameTxt))
                {
                    // 保存场景
                    viewModel.SaveScene(true);
                }
 
            }
            
        }

        /// <summary>
        ///  取消按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // 清除
            this.viewModel.Clear();

            this.DialogResult = false;

            base.CloseButtonEvent();

            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            // 清除
            this.viewModel.Clear();

            this.DialogResult = false;

            base.CloseButtonEvent();

            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // 清除
            this.viewModel.Clear();

            base.OnClosed(e);
        }

        private void AdvanBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the advanced section between Collapsed and Visible. A Hidden value
            // set elsewhere is treated like Visible and becomes Collapsed.
            if (viewModel.AdvanVisible == System.Windows.Visibility.Collapsed)
            {
                viewModel.AdvanVisible = System.Windows.Visibility.Visible;
            }
            else
            {
                viewModel.AdvanVisible = System.Windows.Visibility.Collapsed;
            }
        }

        private void IsInput_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate checkbox counts as false here.
            if (IsInputCheckBox.IsChecked == true)
            {
                viewModel.IsInput = true;
            }
            else
            {
                viewModel.IsInput = false;
            }
        }

        #endregion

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
        /// 保存成功
        /// </summary>
        public void SaveSuccess()
        {
            // 清除
            this.viewModel.Clear();

            this.DialogResult = true;

            base.CloseButtonEvent();
            this.Close();
        }

    }
}
