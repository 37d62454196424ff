/*
 * Page shown while login runs, bound to the same UILoginViewModel as the login form; GetInstance
 * creates it on first call and otherwise returns the page last constructed.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Valtano.Applications.ApolloPro.ViewModels;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// LoginProcessPage.xaml 的交互逻辑
    /// </summary>
    public partial class LoginProcessPage : UserControl
    {
        private static LoginProcessPage instance;
        private UILoginViewModel viewModel = UILoginViewModel.GetInstance();

        public LoginProcessPage()
        {
            InitializeComponent();

            // A direct construction also replaces the page GetInstance returns.
            instance = this;
            this.DataContext = viewModel;
        }

        public static LoginProcessPage GetInstance()
        {
            if (instance == null)
                instance = new LoginProcessPage();
            return instance;
        }
    }
}
