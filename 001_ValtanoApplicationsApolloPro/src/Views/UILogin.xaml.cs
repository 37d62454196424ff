/*
 * Login window, exported through MEF, that asks the Prism module manager to load four feature
 * modules once its imports arrive, and records in the shared login view model each module that
 * finishes initialized. The window is passed to the view model through Init, and the public
 * methods below let it switch to the front page, show or hide the error area, or hand over to the
 * main window. Both ways of closing clear the view model first.
 */
using System;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition;
using Valtano.Applications.ApolloPro.ViewModels;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.LoggerManager;
using System.Reflection;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// UILogin.xaml 的交互逻辑
    /// </summary>
    [Export]
    public partial class UILogin : BaseLoginWindow, IPartImportsSatisfiedNotification
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        [Import(AllowRecomposition = false)]
        private IModuleManager moduleManager;
        //登录视图模型
        private UILoginViewModel viewModel = UILoginViewModel.GetInstance();

        /// <summary>
        /// 构造函数
        /// </summary>
        public UILogin()
        {
            InitializeComponent();
            // MEF sets the imported module manager after the constructor runs, and
            // OnImportsSatisfied relies on that value.
            moduleManager = null;
            viewModel.Init(this);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Method Run after all service is ready for service, which means imports has already set up
        /// </summary>
        public void OnImportsSatisfied()
        {
            // The handler is attached before any load is requested, so completions raised during
            // the requests are still recorded.
            moduleManager.LoadModuleCompleted += new EventHandler<LoadModuleCompletedEventArgs>(this.ModuleManager_LoadModuleCompleted);
            this.ModuleScreen_RequestModuleLoad(null, null);
        }

        /// <summary>
        /// 发起加载其它的功能模块请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModuleScreen_RequestModuleLoad(object sender, EventArgs e)
        {
            try
            {
                // Each module has its own try block, so one failed load does not stop the others;
                // only a warning text is logged.
                this.moduleManager.LoadModule("ScreenManager");
            }
            catch (Exception)
            {
                logger.Warn("Loading device manager module error!");
            }
            try
            {
                this.moduleManager.LoadModule("HistoryManager");
            }
            catch (Exception)
            {
                logger.Warn("Loading history video module error!");
            }
            try
            {
                this.moduleManager.LoadModule("RealtimeManager");
            }
            catch (Exception)
            {
                logger.Warn("Loading real time watching module error!");
            }
            try
            {
                this.moduleManager.LoadModule("CentralConfigurationManager");
            }
            catch (Exception)
            {
                logger.Warn("Loading central configuration module error!");
            }
        }
        /// <summary>
        /// 模块下载进度改变时回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModuleManager_ModuleDownloadProgressChanged(object sender, ModuleDownloadProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// 模块加载完成时回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModuleManager_LoadModuleCompleted(object sender, LoadModuleCompletedEventArgs e)
        {
            // Only a module whose state is Initialized and whose name is not empty is added; any
            // other state leaves the list unchanged.
            if (e != null && e.ModuleInfo != null && e.ModuleInfo.State == ModuleState.Initialized && !string.IsNullOrEmpty(e.ModuleInfo.ModuleName))
                viewModel.LoadModules.Add(e.ModuleInfo.ModuleName);
        }

        protected override void CloseButtonEvent()
        {
            // Clears the view model before the base close handling and the window's own Close.
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        public void ShowFrontPage()
        {
            base.ReversalFrontPageEvent();
        }

        public void ShowErrorGrid(int level, string msg)
        {
            // Any level other than 1 becomes 0; for example, 2 or -1 is passed to the base as 0.
            if (level != 1)
                level = 0;
            base.ShowErrorGrid(level, msg);
        }

        public void HideErrorGrid()
        {
            base.HideErrorGrid();
        }

        public void ShowMainWindow()
        {
            viewModel.Clear();
            // The new window becomes Application.Current.MainWindow before this one closes, so
            // dialogs that later take MainWindow as Owner attach to it.
            UIMain mainWindow = new UIMain();
            mainWindow.Show();
            Application.Current.MainWindow = mainWindow;
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
