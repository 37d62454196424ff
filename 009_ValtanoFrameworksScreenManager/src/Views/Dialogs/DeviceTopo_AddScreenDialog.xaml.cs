/*
 * Code-behind for a WPF dialog that edits one screen's wall layout, resolution, timing, rate and
 * colors through an AddScreenDialogViewModel that serves as DataContext. The three selection
 * handlers cascade: a pixel-mode change selects the first resolution, and a resolution change
 * copies that resolution's first timing item and rebuilds the rate list before selecting its first
 * rate. Before the view model's IsInit is set, these handlers change no view-model values. The OK
 * handler checks binding validation on the input boxes and may ask for confirmation before
 * SetScreenInfo. Every close path calls the view model's Clear.
 */
using Valtano.Frameworks.Theme.Controls;
using System.Windows.Media;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// DeviceTopo_AddScreenDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceTopo_AddScreenDialog : BaseDialog
    {
        /// <summary>
        /// Built by a field initializer, so it already exists when InitializeComponent wires up the
        /// XAML and any selection handler it triggers reads IsInit.
        /// </summary>
        private AddScreenDialogViewModel viewModel = new AddScreenDialogViewModel();

        public DeviceTopo_AddScreenDialog(DialogType type, int screenID)
        {
            InitializeComponent();
            // Init runs before DataContext is assigned, so the bindings first resolve against an
            // initialized view model.
            this.viewModel.Init(this, type, screenID);
            this.DataContext = this.viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Any one of these boxes with a binding validation error shows the input error message
            // instead, and nothing is saved.
            if (!Validation.GetHasError(this.horNumTxt) &&
                !Validation.GetHasError(this.horGapTxt) &&
                !Validation.GetHasError(this.verNumTxt) &&
                !Validation.GetHasError(this.verGapTxt) &&
                !Validation.GetHasError(this.rateTxt) &&
                !Validation.GetHasError(this.tpixTxt) &&
                !Validation.GetHasError(this.tlineTxt) &&
                !Validation.GetHasError(this.horWidthTxt) &&
                !Validation.GetHasError(this.verWidthTxt) &&
                !Validation.GetHasError(this.hposTxt) &&
                !Validation.GetHasError(this.vposTxt) &&
                !Validation.GetHasError(this.f0Txt) &&
                !Validation.GetHasError(this.f1Txt) &&
                !Validation.GetHasError(this.horLedTxt) &&
                !Validation.GetHasError(this.verLedTxt)
                && !Validation.GetHasError(this.ledHeightTxt)
                && !Validation.GetHasError(this.ledWidthTxt))
            {
                // If the view model reports that mappings outside the screen must be cleared, the
                // change is applied only when the user answers Yes; No leaves it unapplied.
                bool isNeedClear = this.viewModel.IsNeedClearOutOfScreenMapping();
                if (isNeedClear)
                {
                    var result = BaseMessageBox.Show(new BaseMessageConfig 
                    { 
                        TitleText = Application.Current.FindResource(
                            "ScreenManager_Info").ToString(),
                        ContentText = Application.Current.FindResource(
                            "ScreenManager_Dialog_ModifySplitMode").ToString(),
                        MessageIconType = MessageIconType.Info,
                        MessageType = MessageType.YesNo,
                    });

                    if (result == MessageResult.Yes)
                        this.viewModel.SetScreenInfo();
                }
                else
                    this.viewModel.SetScreenInfo();
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource(
                        "ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource(
                        "ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK,
                });
            }
        }

        /// <summary>
        /// Public error box whose title comes from the ScreenManager_Error resource and whose body
        /// is the given text.
        /// </summary>
        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource(
                        "ScreenManager_Error").ToString(),
                    ContentText = message,
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK,
                });
        }

        /// <summary>
        /// Clears the view model, runs the base close logic, then closes; OnClosed calls Clear
        /// again afterwards, so Clear runs twice on this path.
        /// </summary>
        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Calls base.CloseButtonEvent rather than this override, so it does not recurse; like
        /// Cancel, it leads to a second Clear from OnClosed.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Runs on every close, including ones that bypass the buttons, so the view model is
        /// cleared however the window goes away.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// Fits the preview into a 300 by 200 box while keeping the wall's aspect ratio. Example: 4
        /// by 2 screens of 1920 by 1080 give 7680 by 2160; 7680/300 = 25.6 exceeds 2160/200 = 10.8,
        /// so the width becomes 300 and the height 300 * 2160 / 7680 = 84.375.
        /// </summary>
        public void UpdateScreenWallSize()
        {
            double width = this.viewModel.HorizontalNumber * this.viewModel.HorizontalPixel;
            double height = this.viewModel.VerticalNumber * this.viewModel.VerticalPixel;

            // When virtual pixels are enabled, the virtual size replaces the computed
            // screen-count-times-pixel size.
            if (this.viewModel.VPixEnable)
            {
                width = this.viewModel.VirtualWidth;
                height = this.viewModel.VirtualHeight;
            }

            double maxWidth = 300;
            double maxHeight = 200;
            if (width / maxWidth > height / maxHeight)
            {
                double rate = height / width;
                this.screenWall.Width = maxWidth;
                this.screenWall.Height = maxWidth * rate;
            }
            else
            {
                double rate = width / height;
                this.screenWall.Height = maxHeight;
                this.screenWall.Width = maxHeight * rate;
            }
        }

        /// <summary>
        /// Sizes the preview once after loading; later size changes take effect only when
        /// UpdateScreenWallSize is called again.
        /// </summary>
        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateScreenWallSize();
        }

        private void AdvanBtn_Click(object sender, RoutedEventArgs e)
        {
            // Any value other than Collapsed, Hidden included, is switched to Collapsed.
            if (this.viewModel.AdvanVisible == Visibility.Collapsed)
                this.viewModel.AdvanVisible = Visibility.Visible;
            else
                this.viewModel.AdvanVisible = Visibility.Collapsed;
        }

        private void pixelMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Before IsInit, only the panel visibility follows the index, with index 2 showing it,
            // and PixelMode is left untouched. The panel is null-checked because selection events
            // can be raised while the XAML is still being loaded.
            if (!this.viewModel.IsInit)
            {
                ComboBox comboBox = sender as ComboBox;
                if (comboBox != null && this.f_size_stackPanel != null)
                {
                    int index = comboBox.SelectedIndex;

                    switch (index)
                    {
                        case 2:
                            this.f_size_stackPanel.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.f_size_stackPanel.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
                return;
            }

            // After init, index 0 maps to normal, 1 to high and 2 to interlaced; any other index,
            // such as -1, changes neither the mode nor the panel.
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                int index = cb.SelectedIndex;
                switch (index)
                {
                    case 0:
                        this.viewModel.PixelMode = PixelModeType.NormalPixel;
                        this.f_size_stackPanel.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        this.viewModel.PixelMode = PixelModeType.HighPixel;
                        this.f_size_stackPanel.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        this.viewModel.PixelMode = PixelModeType.InterlacedPixel;
                        this.f_size_stackPanel.Visibility = Visibility.Visible;
                        break;
                }
                // Selecting the first resolution raises pixel_SelectionChanged only if it differs
                // from the current selection, which then reloads the timing and rate values.
                if (this.viewModel.ScreenPixelInfoList.Count > 0)
                    this.pixel.SelectedItem = viewModel.ScreenPixelInfoList[0];
            }
        }

        private void pixel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped before IsInit, so values loaded by Init are not overwritten by the initial
            // combo selections.
            if (!this.viewModel.IsInit)
                return;

            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                ScreenPixelInfo pixelInfo = cb.SelectedItem as ScreenPixelInfo;
                if (pixelInfo != null)
                {
                    this.viewModel.HorizontalPixel = pixelInfo.HorizontalPixel;
                    this.viewModel.VerticalPixel = pixelInfo.VerticalPixel;

                    // Only the first timing item is copied; a resolution with no items keeps the
                    // previous timing values but still gets its size updated.
                    if (pixelInfo.PixelItemList.Count > 0)
                    {
                        ScreenPixelItemInfo item = pixelInfo.PixelItemList[0];

                        this.viewModel.TPix = item.TPix;
                        this.viewModel.TLine = item.TLine;
                        this.viewModel.HWidth = item.HWidth;
                        this.viewModel.VWidth = item.VWidth;
                        this.viewModel.ACT_HPos = item.ACT_HPos;
                        this.viewModel.ACT_VPos = item.ACT_VPos;
                        this.viewModel.Rate = item.Freq;
                        this.viewModel.HPol = item.HPol;
                        this.viewModel.VPol = item.VPol;
                        this.viewModel.F0_BSize = item.F0_BSize;
                        this.viewModel.F1_TSize = item.F1_TSize;
                    }

                    this.viewModel.RateList.Clear();
                    // Normal and high modes list the rates of the resolution's own items. Interlaced
                    // rates come from InterlacedRateMapping under the resolution's Name; with no
                    // entry, the list stays empty.
                    if (this.viewModel.PixelMode != PixelModeType.InterlacedPixel)
                    {
                        foreach (ScreenPixelItemInfo item in pixelInfo.PixelItemList)
                        {
                            this.viewModel.RateList.Add(item.Freq);
                        }
                    }
                    else if (this.viewModel.CurrentLocationInfo.InterlacedRateMapping.ContainsKey(pixelInfo.Name))
                    {
                        var rateList = this.viewModel.CurrentLocationInfo.InterlacedRateMapping[pixelInfo.Name];
                        foreach (var rate in rateList)
                        {
                            this.viewModel.RateList.Add(rate);
                        }
                    }
                    // Selecting index 0 raises rateCombo_SelectionChanged, which sets Rate from
                    // the first entry; with an empty list, the bounds check there leaves Rate as
                    // copied from the first item.
                    this.rateCombo.SelectedIndex = 0;
                }
            }
        }

        private void rateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.viewModel.IsInit)
                return;

            int selectedIndex = this.rateCombo.SelectedIndex;
            // The range check ignores a cleared selection (-1) or an index past the rebuilt list.
            if (selectedIndex >= 0 && this.viewModel.RateList.Count > selectedIndex)
                this.viewModel.Rate = this.viewModel.RateList[selectedIndex];
        }

        private void bottomColor_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ColorPickerDialog dialog = new ColorPickerDialog();
            // The picker starts from the swatch's current color; the background is cast to
            // SolidColorBrush, and cancelling leaves BottomColor unchanged.
            dialog.InitialColor = ((SolidColorBrush) this.bottomColor.Background).Color;
            if (dialog.ShowDialog() == true)
            {
                // Stored as Color.ToString text, the "#AARRGGBB" form.
                this.viewModel.BottomColor = dialog.SelectedColor.ToString();
                dialog.Close();
            }
        }

        private void noColor_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ColorPickerDialog dialog = new ColorPickerDialog();
            // Same flow as the bottom color, applied to the no-signal swatch and NoSignalColor.
            dialog.InitialColor = ((SolidColorBrush) this.noColor.Background).Color;
            if (dialog.ShowDialog() == true)
            {
                this.viewModel.NoSignalColor = dialog.SelectedColor.ToString();
                dialog.Close();
            }
        }
    }
}
