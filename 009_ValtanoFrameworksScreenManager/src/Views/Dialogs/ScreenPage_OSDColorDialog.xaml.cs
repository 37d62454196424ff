/*
 * Lets the user choose the background, foreground and mouse colors of one screen's on-screen
 * display, with a view model holding the state. The view model gets this dialog and the screen ID,
 * the XAML is built, and then the view model becomes the DataContext. Clicking a color swatch
 * opens a color picker seeded with the current value and writes the picked color back. OK asks the
 * view model to apply the colors, while every closing path clears the view model first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_OSDColorDialog.xaml 的連結邏輯
    /// </summary>
    public partial class ScreenPage_OSDColorDialog : BaseDialog
    {
        EvdeVex.Common.LoggerManager.ValtanoLogger logger = new EvdeVex.Common.LoggerManager.ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        ScreenPage_OSDColorDialogViewModel viewModel = new ScreenPage_OSDColorDialogViewModel();


        public ScreenPage_OSDColorDialog(int screenID)
        {
            viewModel.Init(this,screenID);
            InitializeComponent();

            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // OK only applies the colors and does not close the window itself.
            viewModel.SetOSDColor();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(System.EventArgs e)
        {
            // Clear also runs here, so closing through Cancel or CloseButtonEvent calls it a
            // second time.
            viewModel.Clear();
            base.OnClosed(e);

        }

        public void SuccessCloseDialog() {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Warning,
                MessageType = MessageType.OK
            });
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border selectBorder = sender as Border;
            if (selectBorder != null) {
                // Tags "1", "2" and "3" pick the back, fore and mouse color; any other tag seeds
                // the picker with Transparent and discards the chosen color.
                string color = "Transparent";
                string viewTag = (string)selectBorder.Tag;
                switch (viewTag) {
                    case "1":
                        color = viewModel.BackColor;
                        break;
                    case "2":
                        color = viewModel.ForeColor;
                        break;
                    case "3":
                        color = viewModel.MouseColor;
                        break;
                }
                ColorPickerDialog dialog = new ColorPickerDialog();
                dialog.ShowInTaskbar = false;
                dialog.Owner = this;
                // The view model stores colors as strings, so they are parsed here; a string that
                // is not a valid color name or hex value throws.
                dialog.InitialColor = (Color)ColorConverter.ConvertFromString(color);
                if ((bool)dialog.ShowDialog()) {
                    // Color.ToString yields "#AARRGGBB", for example "#FFFF0000" for opaque red,
                    // which is written back unchanged.
                    var colorStr = dialog.SelectedColor.ToString();
                    switch (viewTag) {
                        case "1":
                            viewModel.BackColor = colorStr;
                            break;
                        case "2":
                            viewModel.ForeColor = colorStr;
                            break;
                        case "3":
                            viewModel.MouseColor = colorStr;
                            break;
                    }
                    dialog.Close();
                }                
            }
        }
    }
}
