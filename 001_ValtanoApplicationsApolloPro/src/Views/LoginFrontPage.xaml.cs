/*
 * Hosts the login screen's outer page, which shows a title image matching the current language. It
 * swaps its inner area between the login info page and the login progress page through
 * pageTransitionControl. One instance is kept in a static field so other code can reach it through
 * GetInstance and switch pages. Each switch also starts a storyboard from the page resources on
 * userIcon, and failures during a switch are logged, not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.Theme.ItemControls;
using System.Windows.Media.Animation;
using EvdeVex.Common.LoggerManager;
using Valtano.Applications.ApolloPro.ViewModels;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// LoginFrontPage.xaml 的交互逻辑
    /// </summary>
    public partial class LoginFrontPage : Page
    {
        private static LoginFrontPage instance;
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public LoginFrontPage()
        {
            InitializeComponent();

            // The constructor stores itself, so GetInstance returns the most recently built page
            // even when it was constructed directly rather than through GetInstance.
            instance = this;
            UILoginViewModel model = UILoginViewModel.GetInstance();
            // Language 0 shows the Chinese title and 1 the English one; any other value leaves
            // both visibilities as InitializeComponent set them.
            switch (model.Language)
            {
                case 0:
                    this.CNTitleImage.Visibility = System.Windows.Visibility.Visible;
                    this.ENTitleImage.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case 1:
                    this.CNTitleImage.Visibility = System.Windows.Visibility.Hidden;
                    this.ENTitleImage.Visibility = System.Windows.Visibility.Visible;
                    break;

                default:
                    break;
            }
            LoginInfoPage loginInfoPage = LoginInfoPage.GetInstance();
            // The info page is the initial content, so the login form shows before any transition
            // runs.
            this.pageTransitionControl.SetInitPage(loginInfoPage);
        }

        public static LoginFrontPage GetInstance()
        {
            if (null == instance)
            {
                instance = new LoginFrontPage();
            }

            return instance;
        }

        public void ShowLoginProcessPage()
        {
            try
            {
                LoginProcessPage processPage = LoginProcessPage.GetInstance();
                this.pageTransitionControl.TransitionType = PageTransitionType.LeftReplace;
                this.pageTransitionControl.ShowPage(processPage);
                // SnapshotAndReplace replaces any animation already running on the icon's animated
                // properties, starting from their current values; the false argument makes the
                // storyboard uncontrollable.
                this.userIcon.BeginStoryboard((Storyboard)this.Resources["ProgressIcon"], HandoffBehavior.SnapshotAndReplace, false);
            }
            catch (Exception ex)
            {
                // Any exception from the page switch or animation is logged and swallowed, so
                // callers never see it.
                logger.Error(ex.Message, ex);
            }
        }

        public void ShowLoginInfoPage()
        {
            try
            {
                LoginInfoPage loginPage = LoginInfoPage.GetInstance();
                this.pageTransitionControl.TransitionType = PageTransitionType.LeftReplace;
                this.pageTransitionControl.ShowPage(loginPage);
                this.userIcon.BeginStoryboard((Storyboard)this.Resources["InfoIcon"], HandoffBehavior.SnapshotAndReplace, false);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public void UpdateLoginInfoPage()
        {
            UILoginViewModel viewModel = UILoginViewModel.GetInstance();
            // Reads LanguageIndex where the constructor reads Language; 0 and 1 choose the title
            // image, and other values leave the current visibilities unchanged.
            switch (viewModel.LanguageIndex)
            {
                case 0:
                    this.CNTitleImage.Visibility = System.Windows.Visibility.Visible;
                    this.ENTitleImage.Visibility = System.Windows.Visibility.Hidden;
                    break;


                case 1:
                    this.CNTitleImage.Visibility = System.Windows.Visibility.Hidden;
                    this.ENTitleImage.Visibility = System.Windows.Visibility.Visible;
                    break;

                default:
                    break;
            }
        }
    }
}
