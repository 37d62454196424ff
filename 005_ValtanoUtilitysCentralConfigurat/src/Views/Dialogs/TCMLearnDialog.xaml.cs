/*
 * Runs a WPF dialog for learning a command from a device at a given host, port and TCM port,
 * through a view model that receives this dialog in Init. The start button only works when the
 * view model reports a connection. It clears the shown command and then starts learning. The
 * public Command string is what ShowCommand puts on screen. Every close path clears the view model
 * before the window closes.
 */
#region using

using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Frameworks.Theme.Events;

#endregion using

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// TCMLearnDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TCMLearnDialog : BaseDialog
    {
        #region Field

        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private TCMLearnDialogViewModel viewModel = new TCMLearnDialogViewModel();

        /// <summary>
        /// Text that ShowCommand renders. It is public so code holding this dialog can set it
        /// before calling ShowCommand.
        /// </summary>
        public string Command = string.Empty;

        #endregion Field

        #region Constructor

        public TCMLearnDialog(string host, string port, int tcm_port)
        {
            InitializeComponent();

            // Init gets the dialog before any property is set. DataContext is assigned last, so
            // bindings read values that are already filled in.
            this.viewModel.Init(this);
            this.viewModel.Tcm_port = tcm_port;
            this.viewModel.Host = host;
            this.viewModel.Port = port;
            this.DataContext = this.viewModel;
        }

        #endregion Constructor

        #region Event

        /// <summary>
        /// Calls base.CloseButtonEvent rather than the override below, because the override would
        /// reset DialogResult to false.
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
        /// Handles the title-bar close. It is treated like Cancel, so DialogResult is false and the
        /// view model is cleared.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        #endregion Event

        #region Method

        /// <summary>
        /// Replaces the whole rich-text document with one paragraph holding Command, so it does not
        /// append to earlier text, then scrolls to the end.
        /// </summary>
        public void ShowCommand()
        {
            FlowDocument document = new FlowDocument();
            Paragraph paragraph = new Paragraph();
            Run run = new Run(this.Command);
            paragraph.Inlines.Add(run);
            document.Blocks.Add(paragraph);
            this.richText.Document = document;
            this.richText.ScrollToEnd();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.viewModel.IsConnected)
            {
                // Empties the shown command before learning starts, so text from an earlier learn
                // does not stay on screen.
                this.Command = string.Empty;
                ShowCommand();
                this.viewModel.StartLearn();
            }
            else
            {
                this.ShowDialog("请先连接设备！");
            }
        }

        /// <summary>
        /// Shows an error message box titled with the ScreenManager_Error resource.
        /// </summary>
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

        #endregion Method
    }
}
