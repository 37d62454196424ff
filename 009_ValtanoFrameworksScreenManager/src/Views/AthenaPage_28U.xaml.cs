/*
 * Binds a device page to a view model that is initialized from the given info and refreshed on
 * each Loaded event. The mouse wheel zooms deviceGrid between 200 and 1080 wide, and large
 * root-width changes refit it to the root height, keeping the aspect ratio.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.ViewModels;
using System.Windows.Input;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// AthenaPage_28U.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_28U : UserControl
    {
        AthenaPage_8UViewModel viewModel = new AthenaPage_8UViewModel();

        private double RootGridWidth;

        public AthenaPage_28U(AthenaII_Info info)
        {
            viewModel.Init(info);
            InitializeComponent();

            this.DataContext = viewModel;
        }

        public void Clear()
        {
            viewModel.Clear();
        }

        private void deviceGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double x = deviceGrid.ActualHeight;
            double y = deviceGrid.ActualWidth;
            // A grid already at or past a bound in the wheel's direction stays as it is.
            if (e.Delta < 0 && y <= 200) return;
            if (e.Delta > 0 && y >= 1080) return;
            int i = e.Delta / 2;
            y = Math.Min(1080, Math.Max(y + i, 200));
            // Height follows the old height-to-width ratio: a 400x200 grid with Delta -120 shrinks
            // by 60 to 340 wide and 170 high.
            x = y * deviceGrid.ActualHeight / deviceGrid.ActualWidth;
            deviceGrid.Height = x;
            deviceGrid.Width = y;
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var tRootGrid = rootGrid;
            if (tRootGrid != null)
            {
                // RootGridWidth starts at 0 and is overwritten on every call, so a refit happens
                // only on a jump over 150; the height then becomes the root height minus 110.
                if (Math.Abs(tRootGrid.ActualWidth - RootGridWidth) > 150)
                {
                    double x = tRootGrid.ActualHeight - 110;
                    double y = x * deviceGrid.ActualWidth / deviceGrid.ActualHeight;
                    deviceGrid.Height = x;
                    deviceGrid.Width = y;
                }
                RootGridWidth = tRootGrid.ActualWidth;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.Update();
        }
    }
}
