using System.Windows;
using EvdeVex.Common.Models;
using Valtano.Applications.ApolloPro.ViewModels;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// Main window: the module regions, the system manager page and the message page. The view
    /// model shows one region at a time from the menu tags.
    /// </summary>
    public partial class UIMain : Window
    {
        private UIMainViewModel viewModel = new UIMainViewModel();

        public UIMain()
        {
            InitializeComponent();
            viewModel.SetUIMainView(this);
            this.DataContext = viewModel;
        }

        private void AboutBtn_Click(object sender, RoutedEventArgs e)
        {
            new Dialogs.AboutDialog() { ShowInTaskbar = false, Owner = this }.ShowDialog();
        }

        public void ShowMessageInfoPage(MessageInfo info)
        {
            messageHost.Content = new MessageInfoPage(info);
        }

        public void HideMessageInfoPage()
        {
            messageHost.Content = null;
        }

        /// <summary>
        /// Tells why the session ended, then clears it and goes back to the login window.
        /// </summary>
        public void Logout(string title, string message)
        {
            viewModel.Clear();
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = title,
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            });
            // The shared login pages are still held by the closed login window; free them for the
            // new one.
            foreach (System.Windows.Controls.UserControl page in new System.Windows.Controls.UserControl[] { LoginInfoPage.GetInstance(), LoginProcessPage.GetInstance() })
            {
                System.Windows.Controls.ContentControl host = page.Parent as System.Windows.Controls.ContentControl;
                if (host != null)
                    host.Content = null;
            }
            // The modules' views are shared too; free them for the next main window.
            foreach (System.Windows.Controls.Frame region in new System.Windows.Controls.Frame[] { screenRegion, apolloScreenRegion, centralRegion, systemManager.screenSetup })
                region.Content = null;
            UILogin loginWindow = new UILogin();
            Application.Current.MainWindow = loginWindow;
            loginWindow.Show();
            this.Close();
        }
    }
}
