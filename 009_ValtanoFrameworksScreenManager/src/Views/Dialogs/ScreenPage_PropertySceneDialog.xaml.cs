/*
 * Code-behind for a modal dialog that renames an existing scene. The constructor passes the scene
 * and this dialog to its view model, which then becomes the binding source. OK saves the new name
 * through the view model, but only when the name box has no validation error. Cancel, the close
 * button and window closing each clear the view model. SaveSuccess and ShowMessageDialog are
 * public: one closes the dialog with a true result, the other shows an error box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ScreenPage_PropertySceneDialog.xaml
    /// </summary>
    public partial class ScreenPage_PropertySceneDialog : BaseDialog
    {
        #region 变量定义

        /// <summary>
        /// 日志
        /// </summary>
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ViewModel
        /// </summary>
        private ScreenPage_PropertySceneDialogViewModel viewModel = new ScreenPage_PropertySceneDialogViewModel();

        #endregion

        #region 构造函数

        public ScreenPage_PropertySceneDialog(SceneInfo scene)
        {
            // Init runs before InitializeComponent, so the view model already holds the scene when
            // the XAML loads. DataContext is assigned after that, so every binding reads from the
            // prepared instance.
            viewModel.Init(this, scene);
            InitializeComponent();

            DataContext = viewModel;
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// If the name box reports a validation error, nothing happens and the dialog stays open.
        /// Otherwise RenameScene decides the outcome, because this handler neither sets
        /// DialogResult nor closes the window.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // 释放鼠标
            ReleaseMouseCapture();

            //没有验证错误  
            if (!Validation.GetHasError(nameTxt))
            {
                // 保存场景
                viewModel.RenameScene();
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


        #endregion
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

        public void ShowMessageDialog(string message)
        {
            // FindResource throws if the ScreenManager_Error key is missing from the application
            // resources.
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
