/*
 * Takes license text from a rich text box and passes it to a view model. OK submits the text but
 * leaves the dialog open, while Cancel and the close button clear the view model before closing.
 */
using System.Windows;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public partial class DeviceLicenseUpdate : Frameworks.Theme.Controls.BaseDialog
    {
        DeviceLicenseUpdateViewModel viewModel = new DeviceLicenseUpdateViewModel();

        public DeviceLicenseUpdate()
        {
            InitializeComponent();

            viewModel.Init();
            DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // A TextRange over the whole document gives plain text without formatting, and Trim
            // drops surrounding whitespace, including the line break a RichTextBox document ends
            // with.
            viewModel.LicenseTxt = new System.Windows.Documents.TextRange(richText.Document.ContentStart, richText.Document.ContentEnd).Text.Trim();
            viewModel.UpdateLicense();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
