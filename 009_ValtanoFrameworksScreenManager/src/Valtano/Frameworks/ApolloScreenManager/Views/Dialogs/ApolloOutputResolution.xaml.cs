/*
 * Code-behind for a modal dialog that picks an output resolution, refresh rate and timing values
 * for one physical ID. The view model is initialized with this window, the ID and the
 * network-button flag, and then serves as the DataContext. The combo box handlers copy the chosen
 * preset's timing fields and rate list into the view model. Closing through CancelBtn_Click,
 * SuccessClose or CloseButtonEvent clears the view model and sets DialogResult, and OnClosed
 * clears it once more. Callers read HorizontalPix and VerticalPix after a true result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ApolloScreenManager.Views.Dialogs
{
    /// <summary>
    /// ApolloOutputResolution.xaml 的交互逻辑
    /// </summary>
    public partial class ApolloOutputResolution : BaseDialog
    {
        static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private ApolloOutputResolutionViewModel viewModel = new ApolloOutputResolutionViewModel();

        /// <summary>
        /// These are written only by SuccessClose, so they stay 0 after any closing path that sets
        /// DialogResult to false.
        /// </summary>
        public double HorizontalPix;
        public double VerticalPix;

        public ApolloOutputResolution(int physicalID,bool isShowNetBtn = false)
        {
            InitializeComponent();

            // Init runs before DataContext is assigned, so bindings first see an initialized view
            // model rather than a default one.
            viewModel.Init(this,physicalID, isShowNetBtn);
            this.DataContext = viewModel;
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            // Setting DialogResult is valid only while the window is shown through ShowDialog, so
            // every closing path here assumes a modal display.
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        public void SuccessClose(double hor, double ver)
        {
            // The pixel counts are stored before DialogResult is set, so they are already in place
            // when the caller's ShowDialog returns true.
            this.HorizontalPix = hor;
            this.VerticalPix = ver;
            this.viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The base close button gets the same result as Cancel, which is DialogResult false.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(System.EventArgs e)
        {
            // Any close that skips the methods above still clears the view model, so Clear may run
            // twice on one close.
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // This handler neither sets DialogResult nor closes the window; it only calls
            // SetPixInfo on the view model.
            this.viewModel.SetPixInfo();
        }

        public void ShowMessageDialog(string message)
        {
            // The title comes from the application resource ScreenManager_Error, which
            // FindResource expects to exist.
            BaseMessageConfig config = new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource(@"ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            };
            BaseMessageBox.Show(config);
        }

        private void pixel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (viewModel.IsInit == false) return;
            var combobox = sender as ComboBox;
            if (combobox != null)
            {
                var selPixelInfo = combobox.SelectedItem as ScreenPixelInfo;
                if (selPixelInfo != null)
                {
                    viewModel.HorizontalPixel = selPixelInfo.HorizontalPixel;
                    viewModel.VerticalPixel = selPixelInfo.VerticalPixel;
                    // Only the first timing item seeds the detailed fields. A preset with an empty
                    // item list still updates the horizontal and vertical pixels but keeps the
                    // previous timing values.
                    if (selPixelInfo.PixelItemList.Count > 0)
                    {
                        var pixelItemInfo = selPixelInfo.PixelItemList[0];
                        viewModel.TPix = pixelItemInfo.TPix;
                        viewModel.TLine = pixelItemInfo.TLine;
                        viewModel.HWidth = pixelItemInfo.HWidth;
                        viewModel.VWidth = pixelItemInfo.VWidth;
                        viewModel.ACT_HPos = pixelItemInfo.ACT_HPos;
                        viewModel.ACT_VPos = pixelItemInfo.ACT_VPos;
                        viewModel.Rate = pixelItemInfo.Freq;
                        viewModel.HPol = pixelItemInfo.HPol;
                        viewModel.VPol = pixelItemInfo.VPol;
                        viewModel.F0_BSize = pixelItemInfo.F0_BSize;
                        viewModel.F1_TSize = pixelItemInfo.F1_TSize;
                    }

                    // The rate list is rebuilt per preset: in normal and high modes from its own
                    // items, in interlaced mode from InterlacedRateMapping keyed by its Name. An
                    // interlaced preset with no mapping leaves the list empty.
                    viewModel.RateList.Clear();
                    if (viewModel.PixelMode != PixelModeType.InterlacedPixel)
                    {
                        foreach (ScreenPixelItemInfo item in selPixelInfo.PixelItemList)
                        {
                            viewModel.RateList.Add(item.Freq);
                        }
                    }
                    else if (viewModel.CurrentLocationInfo.InterlacedRateMapping.ContainsKey(selPixelInfo.Name))
                    {
                        List<int> interlacedRateList = viewModel.CurrentLocationInfo.InterlacedRateMapping[selPixelInfo.Name];
                        foreach (int item in interlacedRateList)
                        {
                            viewModel.RateList.Add(item);
                        }
                    }
                    // If this changes the selection, rateCombo_SelectionChanged runs and copies
                    // RateList[0] into Rate. That replaces the Freq value copied from the first
                    // item above, which matters in interlaced mode.
                    this.rateCombo.SelectedIndex = 0;
                }
            }
        }

        private void rateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (viewModel.IsInit == false) return;
            int selIndex = this.rateCombo.SelectedIndex;
            // A cleared selection (-1) or an index beyond RateList leaves Rate unchanged.
            if (selIndex >= 0)
            {
                if (viewModel.RateList.Count > selIndex)
                {
                    viewModel.Rate = viewModel.RateList[selIndex];
                }
            }
        }

        private void AdvanBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the advanced section between Collapsed and Visible.
            if (viewModel.AdvanVisible == Visibility.Collapsed)
            {
                viewModel.AdvanVisible = Visibility.Visible;
            }
            else
            {
                viewModel.AdvanVisible = Visibility.Collapsed;
            }
        }

        private void pixelMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Before initialization, only the F-size panel's visibility follows the mode index.
            // The null check covers the panel not yet being assigned when this event fires early.
            if (viewModel.IsInit == false)
            {
                var comboBox = sender as ComboBox;
                if (comboBox != null)
                {
                    if (f_size_stackPanel != null)
                    {
                        int index = comboBox.SelectedIndex;
                        switch (index)
                        {
                            case 2:
                                f_size_stackPanel.Visibility = Visibility.Visible;
                                break;
                            default:
                                f_size_stackPanel.Visibility = Visibility.Collapsed;
                                break;
                        }
                    }
                }
                return;
            }
            var _comboBox = sender as ComboBox;
            if (_comboBox != null)
            {
                // The index maps 0 to normal, 1 to high and 2 to interlaced mode. Any other index,
                // such as -1, leaves PixelMode as it is but still reselects the first preset.
                int index = _comboBox.SelectedIndex;
                switch (index)
                {
                    case 0:
                        viewModel.PixelMode = PixelModeType.NormalPixel;
                        f_size_stackPanel.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        viewModel.PixelMode = PixelModeType.HighPixel;
                        f_size_stackPanel.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        viewModel.PixelMode = PixelModeType.InterlacedPixel;
                        f_size_stackPanel.Visibility = Visibility.Visible;
                        break;
                }
                if (viewModel.ScreenPixelInfoList.Count > 0)
                {
                    // Reselecting the first preset raises pixel_SelectionChanged, which rebuilds
                    // the rate list for the new mode. If that preset is already selected, the
                    // event does not fire and the list keeps the old mode's rates.
                    pixel.SelectedItem = viewModel.ScreenPixelInfoList[0];
                }

            }
        }

        private void netConfig_Click(object sender, RoutedEventArgs e)
        {
            // The network setup dialog gets the view model's ID, is owned by the main window and
            // blocks until closed. Its result is not read.
            Window window = new AthenaPage_OutputPortIPSetupDialog(viewModel.ID, "网络配置") { ShowInTaskbar = false, Owner = Application.Current.MainWindow };
            window.ShowDialog();
        }
    }
}
