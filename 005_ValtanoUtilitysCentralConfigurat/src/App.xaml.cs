/*
 * Sets up the WPF application: the constructor routes unhandled UI-thread exceptions to a static
 * logger, then applies the green theme and the Chinese culture, logging any failure instead of
 * letting it stop startup.
 */
using System;
using System.Reflection;
using System.Windows.Threading;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.I18N;
using Valtano.Frameworks.Theme.Themes;

namespace Valtano.Utilitys.CentralConfigurationTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        #region 日志
        //日志器
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        public App()
        {
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            // If applying the theme or the culture throws, the error is logged and construction
            // still completes.
            try
            {
                ThemeManager.ApplyTheme(this, "GreenTheme");
                I18NManager.ApplyCulture(this, "zh-CN");
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs ex)
        {
            // Handled stays false, so WPF's default handling still follows the log entry.
            logger.Error(ex.Exception.Message, ex.Exception);
        }
    }
}
