/*
 * Code-behind for a dialog that builds one TCM command string for a given host and port through a
 * TCMDialogViewModel. The generate button asks the view model for a serial, relay or infrared
 * command according to TCMTypeID and stores it in ALLCMD. A learn dialog can fill the raw CMD, and
 * a test dialog opens only once ALLCMD is non-empty. OK copies ALLCMD into the public Command
 * field and sets DialogResult to true.
 */
using System.Windows;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Core.Services;
using System.Reflection;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// TCMCommandDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TCMCommandDialog : BaseDialog
    {
        /// <summary>
        /// 日志
        /// </summary>
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 命令
        /// </summary>
        public string Command = string.Empty;

        /// <summary>
        /// 指令弹窗
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        public TCMCommandDialog(string ip, string port)
        {
            InitializeComponent();

            // viewModel is created by its field initializer, which runs before this constructor
            // body even though the field is declared further down.
            viewModel.Host = ip;
            viewModel.Port = port;
            this.DataContext = viewModel;
        }

        TCMDialogViewModel viewModel = new TCMDialogViewModel();

        /// <summary>
        /// 确定按钮事件
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();
            // Command is read from ALLCMD at this moment, so an edit to ALLCMD after generating
            // replaces what Button_Click stored; a null becomes empty.
            this.Command = viewModel.ALLCMD ?? string.Empty;
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Command may still hold a generated string after a cancel, so only DialogResult being
            // false marks the dialog as declined.
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 窗体关闭按钮事件
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string cmd = string.Empty;
            // A TCMTypeID outside 0–2 matches no case, so both Command and ALLCMD are set to
            // empty.
            switch (viewModel.TCMTypeID)
            {
                case 0:
                    cmd = viewModel.GetSerialCmdText();
                    break;
                case 1:
                    cmd = viewModel.GetRelayCmdText();
                    break;
                case 2:
                    cmd = viewModel.GetInfraredCmdText();
                    break;
            }
            this.Command = cmd;
            viewModel.ALLCMD = cmd;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            TCMLearnDialog dialog = new TCMLearnDialog(viewModel.Host, viewModel.Port, viewModel.TCMPort);
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
            // Only a confirmed learn dialog changes CMD. It fills CMD, not ALLCMD, so the command
            // has to be generated again before OK or test picks it up.
            if(dialog.DialogResult==true)
            {
                viewModel.CMD = dialog.Command;               
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // The test dialog stays closed until a command has been generated. The message body is
            // a fixed string, while the title comes from the ScreenManager_Error resource.
            if(string.IsNullOrEmpty(viewModel.ALLCMD))
            {
                BaseMessageBox.Show(new BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = "请先生成指令！",
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
                return;
            }
            TCMTestDialog dialog = new TCMTestDialog(viewModel.Host,viewModel.Port, viewModel.ALLCMD);
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
            
        }
    }
}
