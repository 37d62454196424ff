/*
 * Lets the user edit a signal window's origin and size on a copy of the given view model, then
 * checks the resulting rectangle against pixel bounds before closing. The constructor stores the
 * bounds and the mode, fills the copy and binds the dialog to it. OK first rejects any input box
 * with a binding validation error. It then calls VerifyPix, which recomputes X1/Y1 from width and
 * height and tests the bounds. A failed check shows a localized warning and leaves the dialog
 * open. Cancel and the close button both end with DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.ScreenManager.UserControls;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs {
    public partial class AthenaPage_InputWinParamDialog:BaseDialog
    {
        /// <summary>
        /// Edited copy that the controls bind to; the passed model is only read here, so the caller
        /// must take the results from this field after DialogResult is true.
        /// </summary>
        public ScreenWindowSignalItemViewModel viewModel = new ScreenWindowSignalItemViewModel();

        /// <summary>
        /// Inclusive pixel limits used only by VerifyPix; in multi mode the minimums also choose
        /// which rule applies.
        /// </summary>
        private int MaxHorPix;
        private int MaxVerPix;
        private int MinHorPix;
        private int MinVerPix;
        /// <summary>
        /// When true, VerifyPix always uses the plain four-sided bounds test.
        /// </summary>
        private bool IsSingleMode;

        public AthenaPage_InputWinParamDialog(ScreenWindowSignalItemViewModel model, int maxHorPix, int maxVerPix,int minHorPix, int minVerPix, bool isSingleMode)
        {
            MaxHorPix = maxHorPix;
            MaxVerPix = maxVerPix;
            MinHorPix = minHorPix;
            MinVerPix = minVerPix;
            IsSingleMode = isSingleMode;
            InitializeComponent();
            InitViewModel(model);
            this.DataContext = viewModel;
        }

        private void InitViewModel(ScreenWindowSignalItemViewModel model)
        {
            viewModel.ID = model.ID;
            viewModel.X0 = model.X0;
            viewModel.X1 = model.X1;
            viewModel.Y0 =  model.Y0;
            viewModel.Y1 =  model.Y1;
            // Coordinates are inclusive, so X0 = 0 and X1 = 1919 give a width of 1920.
            viewModel.BindingWidth = viewModel.X1 - viewModel.X0 + 1;
            viewModel.BindingHeight = viewModel.Y1 - viewModel.Y0 + 1;
            viewModel.ChannelID = model.ChannelID;
            viewModel.VStart = model.VStart;
            viewModel.VSize = model.VSize;
            viewModel.HStart = model.HStart;
            viewModel.HSize = model.HSize;
            viewModel.IsLowLayer = model.IsLowLayer;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e) {
            // A box whose text failed conversion keeps the old value in the view model, so errors
            // are checked before VerifyPix reads those values.
            if (!Validation.GetHasError(x0Txt) && !Validation.GetHasError(y0Txt) && !Validation.GetHasError(widTxt) && !Validation.GetHasError(heiTxt)) {
                if (VerifyPix()) {
                    DialogResult = true;
                    base.CloseButtonEvent();
                    Close();
                }
                else {
                    // The rectangle lies outside the allowed area; the dialog stays open so the
                    // user can correct it.
                    BaseMessageBox.Show(new BaseMessageConfig() {
                        TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                        ContentText = Application.Current.FindResource("ScreenManager_Dialog_WinParamError").ToString(),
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

        /// <summary>
        /// Closing from the title bar counts as a cancel.
        /// </summary>
        protected override void CloseButtonEvent() {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
        }

        /// <summary>
        /// Writes X1 and Y1 back into the view model before testing, so they change even when the
        /// result is false.
        /// </summary>
        private bool VerifyPix() {
            bool ret = false;
            // Example: X0 = 100 and width 200 give X1 = 299.
            viewModel.X1 = viewModel.X0 + viewModel.BindingWidth - 1;
            viewModel.Y1 = viewModel.Y0 + viewModel.BindingHeight - 1;
            // In multi mode with positive minimums, the window passes if either X0 >= MinHorPix or
            // Y0 >= MinVerPix and its far corner is within the maximums. Example: minimums
            // 1920/1080, maximums 3839/2159, X0 = 0, Y0 = 1080, 100x100 gives X1 = 99 and Y1 =
            // 1179, which passes through the second alternative.
            if (!IsSingleMode && MinHorPix > 0 && MinVerPix > 0) {
                if (MinHorPix > 0 && MinVerPix > 0) {
                    if ((viewModel.X0 >= MinHorPix && viewModel.X1 <= MaxHorPix && viewModel.Y1 <= MaxVerPix) ||
                        (viewModel.Y0 >= MinVerPix && viewModel.X1 <= MaxHorPix && viewModel.Y1 <= MaxVerPix)) {
                        ret = true;
                    }
                }
            }
            else {
                // In single mode, or when a minimum is zero or less, all four edges must lie
                // within the bounds.
                if (viewModel.X0 >= MinHorPix && viewModel.Y0 >= MinVerPix && viewModel.X1 <= MaxHorPix && viewModel.Y1 <= MaxVerPix) {
                    ret = true;
                }
            }
            return ret;
        }
    }
}
