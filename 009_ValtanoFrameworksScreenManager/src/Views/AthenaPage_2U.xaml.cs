/*
 * Binds a device page to a view model that is initialized from the given info, receives forwarded
 * Clear calls and is refreshed on each Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.ViewModels;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// AthenaPage_2U.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_2U : UserControl
    {
        AthenaPage_8UViewModel viewModel = new AthenaPage_8UViewModel();

        public AthenaPage_2U(AthenaII_Info info)
        {
            // Init runs before InitializeComponent and DataContext is set last, so bindings first
            // resolve against a populated view model.
            viewModel.Init(info);
            InitializeComponent();
            this.DataContext = viewModel;
        }

        public void Clear()
        {
            viewModel.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.Update();
        }
    }
}
