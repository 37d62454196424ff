/*
 * Lets the user pick a JPEG file, reads its bytes into the view model, and uploads it as a base
 * map when OK is pressed. The view model receives this dialog in Init, and this dialog exposes
 * SuccessCloseDialog and ShowMessageDialog. SuccessCloseDialog sets DialogResult to true, while
 * cancel and the close button set it to false. Each of these paths clears the view model before
 * closing, and OnClosed clears it once more.
 */
using System;
using System.Windows;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;
using System.IO;
using System.Reflection;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_BaseMapAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_BaseMapAddDialog : BaseDialog
    {
        #region Member

        /// <summary>
        /// Logger
        /// </summary>
        ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created with the dialog and later set as the DataContext, so bindings and these handlers
        /// share one instance.
        /// </summary>
        ScreenPage_BaseMapAddDialogViewModel viewModel = new ScreenPage_BaseMapAddDialogViewModel();

        #endregion

        #region Method

        /// <summary>
        /// 构造函数
        /// </summary>
        public ScreenPage_BaseMapAddDialog()
        {
            InitializeComponent();
            viewModel.Init(this);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // The dialog stays open here; SuccessCloseDialog closes it once the upload has been
            // stored.
            this.viewModel.UploadImage();                        
        }

        /// <summary>
        /// 入数据库成功后关闭窗口
        /// </summary>
        public void SuccessCloseDialog()
        {
            // DialogResult is set before closing so that the caller of ShowDialog sees true.
            this.DialogResult = true;
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 显示错误提示
        /// </summary>
        /// <param name="message"></param>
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
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reports false to the ShowDialog caller.
            this.DialogResult = false;
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {            
            // Covers closings that do not go through the buttons.
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// 浏览图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scanBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.InitialDirectory = "C:\\";
            // Only files with a jpg extension are listed.
            fileDialog.Filter = "jpeg files (*.jpg)|*.JPG";
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = true;

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.viewModel.FilePath = fileDialog.FileName;
                if (System.IO.File.Exists(this.viewModel.FilePath))
                {
                    try
                    {
                        // FileShare.ReadWrite lets the file be read even while another process has
                        // it open for writing.
                        System.IO.FileStream fileStream = new System.IO.FileStream(this.viewModel.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                        using (fileStream)
                        {
                            // The buffer is sized to the whole file, so the full image is loaded
                            // into memory in one read.
                            this.viewModel.ImageData = new byte[fileStream.Length]; 
                            fileStream.Read(viewModel.ImageData, 0, viewModel.ImageData.Length);
                            fileStream.Close();
                        }
                        // UpdateImage returns an error text, and null or empty means the image was
                        // accepted.
                        string errorMessage =  this.viewModel.UpdateImage();
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            ShowMessageDialog(errorMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.Message, ex);
                    }
                    // Runs even when reading failed, and fills an empty name from the file name,
                    // e.g. floor1.jpg becomes floor1; a name the user has already typed is kept.
                    if (string.IsNullOrEmpty(viewModel.Name))
                        viewModel.Name = System.IO.Path.GetFileNameWithoutExtension(viewModel.FilePath);
                }
            }

        }
        #endregion
    }
}
