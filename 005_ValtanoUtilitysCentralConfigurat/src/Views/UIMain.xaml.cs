using System.Windows;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Utilitys.CentralConfigurationTool.Controls;
using Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs;

namespace Valtano.Utilitys.CentralConfigurationTool.Views
{
    /// <summary>
    /// The tool's main window: the widget palette and the edit page side by side, the preview page,
    /// and the about menu.
    /// </summary>
    public partial class UIMain : BaseCentralConfigWindow
    {
        public UIMain()
        {
            // client_central.xml is read before the pages are built, so the preview and the edit
            // page's load find the panels.
            CentralConfigData.Init();
            InitializeComponent();
        }

        protected override void CloseButtonEvent()
        {
            this.Close();
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutDialog dialog = new AboutDialog
            {
                Owner = this,
                ShowInTaskbar = false
            };
            dialog.ShowDialog();
        }
    }
}
