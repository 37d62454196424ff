/*
 * Lets the user edit a screen window's rectangle and border color on a copy of the given view
 * model. The copy also carries the ID, channel, scan, border width and URL values through. OK
 * first rejects any input box with a binding validation error. VerifyPix then recomputes X1/Y1
 * from the entered width and height and requires the rectangle to lie between 0 and the maximum
 * pixel limits. The two Button_Click overloads open a color picker seeded from the border preview
 * and store the chosen color in BColor. Cancel and the close button set DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valtano.Frameworks.ScreenManager.UserControls;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.Utilitys;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs {
    public partial class ScreenPage_WinParamDialog:BaseDialog
    {
        /// <summary>
        /// Edited copy bound to the controls; the caller reads it after DialogResult is true.
        /// </summary>
        public ScreenWindowItemViewModel viewModel = new ScreenWindowItemViewModel();

        /// <summary>
        /// Inclusive upper limits for X1 and Y1, used only by VerifyPix.
        /// </summary>
        private int MaxHorPix;
        private int MaxVerPix;

        public ScreenPage_WinParamDialog(ScreenWindowItemViewModel model, int maxHorPix, int maxVerPix)
        {
            MaxHorPix = maxHorPix;
            MaxVerPix = maxVerPix;
            InitializeComponent();
            InitViewModel(model);
            this.DataContext = viewModel;
        }

        private void InitViewModel(ScreenWindowItemViewModel model)
        {
            viewModel.ID = model.ID;
            viewModel.ScreenID = model.ScreenID;
            viewModel.X0 = model.X0;
            viewModel.X1 = model.X1;
            viewModel.Y0 = model.Y0;
            viewModel.Y1 = model.Y1;
            // Width and height are inclusive spans, so X0 = 10 and X1 = 19 give a width of 10.
            viewModel.BindingWidth = viewModel.X1 - viewModel.X0 + 1;
            viewModel.BindingHeight = viewModel.Y1 - viewModel.Y0 + 1;
            viewModel.BWidth = model.BWidth;
            viewModel.BColor = model.BColor;
            viewModel.BorderColor = model.BorderColor;
            viewModel.ChannelID = model.ChannelID;
            viewModel.VStart = model.VStart;
            viewModel.VSize = model.VSize;
            viewModel.HStart = model.HStart;
            viewModel.HSize = model.HSize;
            viewModel.URL = model.URL;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e) {
            // A box with a conversion error leaves a stale value in the view model, so these are
            // checked before VerifyPix.
            if (!Validation.GetHasError(x0Txt) && !Validation.GetHasError(y0Txt) && !Validation.GetHasError(widthTxt) && !Validation.GetHasError(heightTxt)) {
                if (VerifyPix()) {
                    DialogResult = true;
                    base.CloseButtonEvent();
                    Close();
                }
                else {
                    // The values parsed but fall outside the screen; the dialog stays open.
                    BaseMessageBox.Show(new BaseMessageConfig() {
                        TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                        ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                        MessageIconType = MessageIconType.Warning,
                        MessageType = MessageType.OK
                    });
                }
            }
            else {
                BaseMessageBox.Show(new BaseMessageConfig() {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Warning,
                    MessageType = MessageType.OK
                });
            }
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        protected override void CloseButtonEvent() {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
        }

        /// <summary>
        /// borderColorBorder.Background must be a non-null SolidColorBrush, or the cast or the
        /// Color access throws. A cancelled picker leaves BColor unchanged; an accepted one
        /// converts the color's string form through ColorHelper.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            ColorPickerDialog colorPickerDialog = new ColorPickerDialog();
            colorPickerDialog.InitialColor = ((System.Windows.Media.SolidColorBrush)borderColorBorder.Background).Color;
            if (colorPickerDialog.ShowDialog() == true) {
                string clr = colorPickerDialog.SelectedColor.ToString();
                viewModel.BColor = ColorHelper.ConvertFromString(clr);
                colorPickerDialog.Close();
            }
        }

        /// <summary>
        /// Same picker logic for a handler that receives MouseButtonEventArgs.
        /// </summary>
        private void Button_Click(object sender, MouseButtonEventArgs e) {
            ColorPickerDialog colorPickerDialog = new ColorPickerDialog();
            colorPickerDialog.InitialColor = ((System.Windows.Media.SolidColorBrush)borderColorBorder.Background).Color;
            if (colorPickerDialog.ShowDialog() == true) {
                string clr = colorPickerDialog.SelectedColor.ToString();
                viewModel.BColor = ColorHelper.ConvertFromString(clr);
                colorPickerDialog.Close();
            }
        }

        /// <summary>
        /// X1 and Y1 are written back before the test, even when it fails. Example with MaxHorPix =
        /// 1919: X0 = 1800 and width 120 give X1 = 1919 and pass, while width 121 gives 1920 and
        /// fails.
        /// </summary>
        private bool VerifyPix() {
            bool ret = false;
            viewModel.X1 = viewModel.X0 + viewModel.BindingWidth - 1;
            viewModel.Y1 = viewModel.Y0 + viewModel.BindingHeight - 1;
            if (viewModel.X0 >= 0 && viewModel.Y0 >= 0 && viewModel.X1 <= MaxHorPix && viewModel.Y1 <= MaxVerPix) {
                ret = true;
            }
            return ret;
        }
    }
}
