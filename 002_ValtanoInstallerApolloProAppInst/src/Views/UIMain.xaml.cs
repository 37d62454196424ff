/*
 * Collects an install folder and shortcut choices into a view model that is bound as the window's
 * DataContext, then runs the installer on a background task. Progress events from the installer
 * fill in the progress fields, and its final message event sets the message, its colour and the
 * finished state. Both the close button and the finish button end the whole process.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Installer.ApolloProAppInstall.Views
{
    /// <summary>
    /// UIMain.xaml 的交互逻辑
    /// </summary>
    public partial class UIMain : Valtano.Installer.ApolloProAppInstall.InstallThemes.BaseMainWindow
    {
        /// <summary>
        /// The handlers all read and write this one instance, and the constructor binds it to the
        /// window, so changes to its properties drive the UI.
        /// </summary>
        private Valtano.Installer.ApolloProAppInstall.ViewModels.UIMainViewModel viewModel = new ViewModels.UIMainViewModel();

        public UIMain()
        {
            InitializeComponent();
            viewModel.FilePath = "C:/Program Files/PriveriaAP/Avxwall-Plus Controller";
            // The window moves from PrepareState to InstallState when installing starts, then to
            // FinishState through the message handler or the catch.
            viewModel.State = Valtano.Installer.ApolloProAppInstall.ViewModels.InstallState.PrepareState;
            this.DataContext = viewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            viewModel.State = ViewModels.InstallState.InstallState;
            try
            {
                Common.ProgramInstaller installer = new Common.ProgramInstaller();
                // Handlers are attached before the task starts, so no event raised by BeginInstall
                // is missed.
                installer.InstallMessageEvent += installer_InstallMessageEvent;
                installer.InstallProcessEvent += installer_InstallProcessEvent;

                // Button_Click returns at once; only exceptions from creating the installer or
                // attaching handlers reach the catch below.
                Task.Factory.StartNew(() =>
                {
                    installer.BeginInstall(viewModel.FilePath,viewModel.IsDesktop,viewModel.IsMenuStart);
                });

            }
            catch (Exception ex)
            {
                viewModel.InfoMessageColor = "Red";
                viewModel.InstallInfoMessage = "Unknown error！\r\n" + ex.Message;
                viewModel.State = Valtano.Installer.ApolloProAppInstall.ViewModels.InstallState.FinishState;
            }
        }

        /// <summary>
        /// isSuccess only picks the colour; both outcomes end in FinishState.
        /// </summary>
        void installer_InstallMessageEvent(bool isSuccess, string message)
        {
            if (isSuccess)
            {
                viewModel.InfoMessageColor = "Green";
            }
            else
            {
                viewModel.InfoMessageColor = "Red";
            }
            viewModel.InstallInfoMessage = message;
            viewModel.State = ViewModels.InstallState.FinishState;
        }

        void installer_InstallProcessEvent(int percent, string message)
        {
            viewModel.ProgressValue = percent;
            viewModel.ProgressInfo = message;
        }

        /// <summary>
        /// The finally block ends the process with exit code 0 even when Close or Shutdown throws,
        /// and any such exception is discarded.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            try
            {
                this.Close();
                base.CloseButtonEvent();
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            { }
            finally
            {
                Environment.Exit(0);
            }
        }

        private void scanBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dig = new System.Windows.Forms.FolderBrowserDialog();
            dig.Description = "Please select install path"; ;
            System.Windows.Forms.DialogResult result = dig.ShowDialog();
            // The path changes only on OK; cancelling keeps the previous value.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.FilePath = dig.SelectedPath;
            }
        }

        /// <summary>
        /// Runs the same shutdown sequence as CloseButtonEvent.
        /// </summary>
        private void finishBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
                base.CloseButtonEvent();
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            { }
            finally
            {
                Environment.Exit(0);
            }
        }

        
    }
}
