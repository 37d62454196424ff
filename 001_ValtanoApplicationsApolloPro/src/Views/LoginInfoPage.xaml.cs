/*
 * Login form page bound to the shared UILoginViewModel, with its PasswordBox kept in step with the
 * view model's Password; GetInstance creates the page on first call and otherwise returns the page
 * last built.
 */
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.ViewModels;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// LoginInfoPage.xaml 的交互逻辑
    /// </summary>
    public partial class LoginInfoPage : UserControl
    {
        private static LoginInfoPage instance;
        private UILoginViewModel viewModel = UILoginViewModel.GetInstance();

        public LoginInfoPage()
        {
            InitializeComponent();

            // Any construction, including one made from XAML, replaces the stored page that
            // GetInstance returns.
            instance = this;
            this.DataContext = viewModel;
            // A PasswordBox cannot be bound, so the password follows the view model both ways here.
            passwordBox.Password = viewModel.Password;
            viewModel.PropertyChanged += (sender, e) =>
            {
                // Writing the box raises PasswordChanged, which writes the view model again;
                // comparing first skips the write when both already match, so the two handlers do
                // not keep echoing.
                if (e.PropertyName == "Password" && passwordBox.Password != viewModel.Password)
                    passwordBox.Password = viewModel.Password;
            };
        }

        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            viewModel.Password = passwordBox.Password;
        }

        public static LoginInfoPage GetInstance()
        {
            if (instance == null)
                instance = new LoginInfoPage();
            return instance;
        }

        /// <summary>
        /// Selection changes on this combo box have no effect.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
