/*
 * Shows the product information dialog: the constructor fills an AboutDialogViewModel through Init
 * and binds it as the DataContext. The OK, Cancel and title-bar close paths all run the same three
 * steps in order: clear the view model, run the base close handling, then close the window. None
 * of them sets DialogResult.
 */
using System.Windows;
using Valtano.Applications.CentralConfigTool;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// AboutDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AboutDialog : BaseDialog
    {
        private AboutDialogViewModel viewModel = new AboutDialogViewModel();

        public AboutDialog()
        {
            InitializeComponent();

            //初始化视图模型
            viewModel.Init();
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            //清除数据
            viewModel.Clear();
            //关闭者弹出界面
            base.CloseButtonEvent();
            this.Close();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            //清除数据
            viewModel.Clear();
            //关闭者弹出界面
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Overrides the base close-button hook. It calls the base version explicitly before Close
        /// so that the base handling still runs.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            //清除数据
            viewModel.Clear();
            //关闭者弹出界面
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
