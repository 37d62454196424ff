using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.ViewModels;
using Valtano.Frameworks.Theme.ItemControls;
using System.Windows.Media.Animation;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.I18N;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// Interaction logic for LoginBackPage.xaml
    /// </summary>
    public partial class LoginBackPage : Page
    {
        /// <summary>
        /// Shared singleton, so the language chosen here is also what LoginFrontPage reads.
        /// </summary>
        private UILoginViewModel viewModel = UILoginViewModel.GetInstance();

        public LoginBackPage()
        {
            InitializeComponent();

            this.DataContext = viewModel;
            // Seeds the combo box selection from the stored Language.
            viewModel.LanguageIndex = viewModel.Language;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index follows the ComboBoxItem order in the XAML and UILoginViewModel's mapping:
            // 0 Chinese, 1 English. Any other index, including -1 for no selection, falls back to
            // zh-CN.
            switch (viewModel.LanguageIndex)
            {
                case 1://en-US
                    I18NManager.ApplyCulture(Application.Current, "en-US");
                    break;
                default://zh-cn
                    I18NManager.ApplyCulture(Application.Current, "zh-CN");
                    break;
            }
        }

    }
}
