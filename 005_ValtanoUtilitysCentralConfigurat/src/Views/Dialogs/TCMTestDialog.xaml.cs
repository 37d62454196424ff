/*
 * Runs a WPF dialog that sends a given command to a device at a host and port, through a view
 * model that receives this dialog in Init. The test button only starts a test when the view model
 * reports a connection, and otherwise shows an error box. Every close path clears the view model
 * before the window closes.
 */
#region using

using System.Reflection;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Frameworks.Theme.Events;

#endregion using

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// TCMTestDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TCMTestDialog : BaseDialog
    {
        #region Field

        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private TCMTestDialogViewModel viewModel = new TCMTestDialogViewModel();

        #endregion Field

        #region Constructor

        public TCMTestDialog(string host, string port, string command)
        {
            InitializeComponent();

            // Init gets the dialog before Command, Host and Port are set. DataContext is assigned
            // last.
            this.viewModel.Init(this);
            this.viewModel.Command = command;
            this.viewModel.Host = host;
            this.viewModel.Port = port;
            this.DataContext = this.viewModel;
        }

        #endregion Constructor

        #region Event

        /// <summary>
        /// Calls base.CloseButtonEvent so the override below does not turn DialogResult back to
        /// false.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();
            this.viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Title-bar close behaves like Cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        #endregion Event

        /// <summary>
        /// Unlike the learn dialog, this does not clear anything before StartTest.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.viewModel.IsConnected)
            {
                this.viewModel.StartTest();
            }
            else
            {
                this.ShowDialog("请先连接设备！");
            }
        }

        public void ShowDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = App.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OnlyText
            });
        }
    }
}
