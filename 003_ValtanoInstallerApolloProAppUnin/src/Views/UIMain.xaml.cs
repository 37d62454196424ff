/*
 * Runs the uninstall behind a three-page window. The button switches to the progress page, wires
 * the uninstaller's progress and result events to the view model, and starts BeginUninstall on a
 * worker task. The result event sets green or red text and moves to the finish page.
 */
using System.Threading.Tasks;
using System.Windows;
using Valtano.Installer.ApolloProAppUninstall.Common;
using Valtano.Installer.ApolloProAppUninstall.ViewModels;

namespace Valtano.Installer.ApolloProAppUninstall.Views
{
    /// <summary>
    /// Uninstall window: options page, then progress, then the result.
    /// </summary>
    public partial class UIMain : UninstallThemes.BaseMainWindow
    {
        private UIMainViewModel viewModel = new UIMainViewModel();

        public UIMain()
        {
            InitializeComponent();
            viewModel.State = InstallState.PrepareState;
            this.DataContext = viewModel;
        }

        private void uninstallBtn_Click(object sender, RoutedEventArgs e)
        {
            // Set before the work starts, so the progress page is showing when the first progress
            // event arrives.
            viewModel.State = InstallState.InstallState;
            ProgramUninstaller uninstaller = new ProgramUninstaller();
            uninstaller.InstallMessageEvent += (isSuccess, message) =>
            {
                viewModel.InfoMessageColor = isSuccess ? "Green" : "Red";
                viewModel.InstallInfoMessage = message;
                // The result event is the only step that moves to the finish page.
                viewModel.State = InstallState.FinishState;
            };
            uninstaller.InstallProcessEvent += (percent, message) =>
            {
                viewModel.ProgressValue = percent;
                viewModel.ProgressInfo = message;
            };
            // The lambda reads IsDeleteFile when the task runs, not when the button is clicked.
            Task.Factory.StartNew(() => uninstaller.BeginUninstall(viewModel.IsDeleteFile));
        }

        private void finishBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void CloseButtonEvent()
        {
            Close();
        }
    }
}
