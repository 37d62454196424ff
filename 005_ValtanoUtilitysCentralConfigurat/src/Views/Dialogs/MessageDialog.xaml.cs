/*
 * Shows a title and a message through a MessageDialogViewModel that is set up once in the
 * constructor. OK returns a DialogResult of true, while Cancel and the title-bar close return
 * false. A caller using ShowDialog therefore gets true only from OK. Each path runs the base close
 * handling before Close.
 */
using System.Reflection;
using Valtano.Frameworks.Theme.Controls;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// MessageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MessageDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private MessageDialogViewModel viewModel = new MessageDialogViewModel();

        public MessageDialog(string title, string message)
        {
            InitializeComponent();

            viewModel.Init(title, message);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            base.CloseButtonEvent();
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Closing from the title bar counts as a cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            DialogResult = false;

            base.CloseButtonEvent();
            this.Close();
        }


    }
}
