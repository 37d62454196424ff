/*
 * Starts the WPF application. The constructor hooks process-wide exception logging and applies a
 * theme and culture. OnStartup then runs a MEF-based Prism bootstrapper, which builds the
 * catalogs, composes the container and shows a login window as the main window. The bootstrapper
 * adds the executing assembly and the assemblies found in the application's base directory to the
 * aggregate catalog, so exports from both can be composed. A failure during bootstrapping is
 * logged and shown in a message box, and the application then shuts down; a failure in theme or
 * culture setup is only logged.
 */
using System;
using System.Windows;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Applications.ApolloPro
{
    /// <summary>
    /// App.xaml 
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// One logger per class, keyed by the declaring type that reflection finds when the type
        /// initializes.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                base.OnStartup(e);

                // Run drives Prism's startup sequence, which calls the overrides below; an
                // exception from any of them that escapes reaches the catch here.
                Bootstrapper bootstrapper = new Bootstrapper();
                bootstrapper.Run();
            }
            catch (Exception ex)
            {
                // A startup failure is logged and shown, then the application shuts down.
                logger.Error(ex.Message,ex);
                MessageBox.Show(ex.Message);
                Shutdown();
            }
        }

        public App()
        {
            // Exceptions on the UI dispatcher are logged and marked handled, so the application
            // keeps running instead of terminating.
            Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            // Exceptions from non-UI threads can only be logged here, because this event offers no
            // way to mark them handled.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // A missing theme or culture is only logged, and construction continues.
            try
            {
                Valtano.Frameworks.Theme.Themes.ThemeManager.ApplyTheme(this, "BlackTheme");
                Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(this, "zh-CN");
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            logger.Error("Not UI exception!", e.ExceptionObject);
        }

        void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            logger.Error(e.Exception.Message, e.Exception);
            // Setting Handled stops WPF from tearing the application down after the log entry is
            // written.
            e.Handled = true;
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs ex)
        {
            logger.Error(ex.Exception.Message, ex.Exception);
        }

    }


    /// <summary>
    /// Bootstrapper
    /// </summary>
    public class Bootstrapper : Microsoft.Practices.Prism.MefExtensions.MefBootstrapper
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The login view comes from the MEF container, so it must be exported or composition
        /// fails; Prism keeps the returned object as Shell.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            //create the shell 
            return Container.GetExportedValue<Views.UILogin>();
        }

        protected override void InitializeShell()
        {
            try
            {              
                // Making the shell MainWindow before Show means WPF treats the login view as the
                // application's main window.
                base.InitializeShell();
              
                //make the shell visible 
                Application.Current.MainWindow = (Views.UILogin)Shell;
                Application.Current.MainWindow.Show();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Rethrown so the failure reaches OnStartup, which shows the message and shuts
                // down.
                throw;
            }
        }

        protected override void ConfigureAggregateCatalog()
        {
            try
            {
                base.ConfigureAggregateCatalog();

                //get the App catalog 
                this.AggregateCatalog.Catalogs.Add(
                             new System.ComponentModel.Composition.Hosting.AssemblyCatalog(typeof(Bootstrapper).Assembly));

                //get the Modules catalog
                var directory = AppDomain.CurrentDomain.BaseDirectory;
                // Scanning the base directory lets module assemblies placed beside the executable
                // be discovered without a compile-time reference.
                var modulesCatalog = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(directory);
                this.AggregateCatalog.Catalogs.Add(modulesCatalog);
            }
            catch (Exception ex)
            {
                // Errors here are only logged, so startup continues with whatever catalogs were
                // added before the failure.
                logger.Error(ex.Message, ex);
            }
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
        }

        /// <summary>
        /// Modules are read from the application configuration file rather than registered in code.
        /// </summary>
        protected override Microsoft.Practices.Prism.Modularity.IModuleCatalog CreateModuleCatalog()
        {
            return new Microsoft.Practices.Prism.Modularity.ConfigurationModuleCatalog();

        }
    }
}
