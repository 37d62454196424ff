/*
 * Hosts the device topology graph and turns mouse and context-menu events on its nodes into
 * commands on a DeviceTopologyViewModel created with the control and set as its DataContext. Most
 * handlers take the Node from the clicked element's DataContext or Content, skip the command when
 * it is not a Node, and log any exception instead of letting it leave the handler. Deleting a
 * screen first asks for confirmation, and the Apollo handlers work through the
 * ApolloScreenManagerViewModel singleton to add or remove tab pages. A layout handler keeps the
 * panel at least as large as the graph.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Models.Topology;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using System.Windows.Resources;
using EvdeVex.Common.ColorPickerManager;
using Valtano.Frameworks.ApolloScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// Interaction logic for DeviceTopology.xaml
    /// </summary>
    public partial class DeviceTopology : UserControl
    {
        /// <summary>
        /// Shared by all instances; the logger is tagged with the declaring type found through
        /// reflection.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created once per control and kept for its lifetime, so every handler below talks to the
        /// same view model the XAML binds to.
        /// </summary>
        DeviceTopologyViewModel viewModel = new DeviceTopologyViewModel();
        public DeviceTopology()
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
        /// <summary>
        /// A double click is read through the original source's ContentPresenter, whose Content is
        /// the bound Node. Unlike the menu handlers, a failure here is also shown to the user in an
        /// error box with the localised error title.
        /// </summary>
        private void DragCanvas_CanvasDoubleClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                ContentPresenter sourceElement = e.OriginalSource as ContentPresenter;
                Node node = sourceElement.Content as Node;

                if (node != null)
                {
                    viewModel.OpenDeivceCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                BaseMessageBox.Show(new BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = ex.Message,
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK,
                });
            }
        }
        /// <summary>
        /// Runs on every layout pass. Each panel dimension is the larger of the grid's rendered
        /// size and the graph's size: with a grid 800 wide and a graph 1200 wide, PanelWidth
        /// becomes 1200, so the panel never drops below the graph yet still fills the grid when the
        /// graph is smaller.
        /// </summary>
        private void Grid_LayoutUpdated(object sender, EventArgs e)
        {
            viewModel.PanelWidth = (TopologyGrid.ActualWidth > viewModel.GraphWidth) ? TopologyGrid.ActualWidth : viewModel.GraphWidth;
            viewModel.PanelHeight = (TopologyGrid.ActualHeight > viewModel.GraphHeight) ? TopologyGrid.ActualHeight : viewModel.GraphHeight;
        }

        private void AddScreen_DeviceMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked MenuItem's DataContext carries the Node the menu was opened for;
                // anything else leaves the command unexecuted.
                MenuItem selectedItem = e.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.DeviceMenu_AddScreenCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void ModifyParam_ScreenMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem selectedItem = e.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.ScreenMenu_ModifyParamCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The channel mapping, echo mapping, OSD, base map and output test handlers follow the
        /// same pattern, each passing the node to its own ScreenMenu command.
        /// </summary>
        private void ChannelMapping_ScreenMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem selectedItem = e.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.ScreenMenu_ChannelMappingCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void EchoMapping_ScreenMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem selectedItem = e.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.ScreenMenu_EchoMappingCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void OSD_ScreenMenu_Click(object sender, RoutedEventArgs args)
        {
            try
            {
                MenuItem selectedItem = args.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.ScreenMenu_OSDCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void BaseMap_ScreenMenu_Click(object sender, RoutedEventArgs args)
        {
            try
            {
                MenuItem selectedItem = args.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.ScreenMenu_BaseMapCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void OutputTest_ScreenMenu_Click(object sender, RoutedEventArgs args)
        {
            try
            {
                MenuItem selectedItem = args.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    viewModel.ScreenMenu_OutputTestCommand.Execute(node);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void Delete_ScreenMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem selectedItem = e.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    // The question shows the screen as node.ID + 1, so the zero-based ID 0 appears
                    // as screen 1 between the two localised text fragments.
                    MessageResult result = BaseMessageBox.Show(new BaseMessageConfig()
                    {
                        TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                        ContentText = string.Format("{0}{1}{2}",
                            Application.Current.FindResource("ScreenManager_DeviceTopo_DeleteScreen1").ToString(),
                            (node.ID + 1),
                            Application.Current.FindResource("ScreenManager_DeviceTopo_DeleteScreen2").ToString()),
                        MessageIconType = MessageIconType.Question,
                        MessageType = MessageType.YesNo,
                    });

                    // Only a Yes answer deletes; any other result leaves the screen in place.
                    if (result == MessageResult.Yes)
                    {
                        viewModel.ScreenMenu_DeleteScreenCommand.Execute(node);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Does not read the clicked node: it builds a fixed two-by-two enabled preview screen
        /// named Echo Preview and opens it as a new tab page through the
        /// ApolloScreenManagerViewModel singleton, together with the screen's URI.
        /// </summary>
        private void Add_EchoScreenMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScreenInfo screen = new ScreenInfo();
                screen.ID = 2000;

                screen.Name = "Echo Preview";
                screen.URI = "20002000";
                screen.AthenaID = "10000001";
                screen.HorizontalNumber = 2;
                screen.VerticalNumber = 2;
                screen.IsEnabled = true;

                ApolloScreenEchoPage echoPage = new ApolloScreenEchoPage(screen);
                ApolloScreenManagerViewModel.GetInstance().AddTabItemToView(screen.Name, screen.URI, echoPage);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void Apollo_ScreenMenu_Click(object sender, RoutedEventArgs args)
        {
            try
            {
                MenuItem selectedItem = args.OriginalSource as MenuItem;
                Node node = selectedItem.DataContext as Node;
                if (node != null)
                {
                    // Shows the resolution dialog modally over the main window and without its own
                    // taskbar entry; ShowDialog blocks until it closes.
                    ApolloOutputResolution resolution = new ApolloOutputResolution(-1, false);
                    resolution.Owner = System.Windows.Application.Current.MainWindow;
                    resolution.ShowInTaskbar = false;
                    resolution.ShowDialog();

                    // DialogResult is a nullable bool, so both null and false skip the removal.
                    if (resolution.DialogResult != null && (bool)resolution.DialogResult)
                    {
                        // This local hides the viewModel field: it is the Apollo singleton, not
                        // the topology view model, and the node's URL selects which tab it
                        // removes.
                        ApolloScreenManagerViewModel viewModel = ApolloScreenManagerViewModel.GetInstance();
                        if (viewModel != null)
                        {
                            viewModel.RemoveTabItemFromView(node.URL);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
    }
}
