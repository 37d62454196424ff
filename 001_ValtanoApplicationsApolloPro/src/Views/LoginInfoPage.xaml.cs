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

            instance = this;
            this.DataContext = viewModel;
        }

        public static LoginInfoPage GetInstance()
        {
            if (instance == null)
                instance = new LoginInfoPage();
            return instance;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
