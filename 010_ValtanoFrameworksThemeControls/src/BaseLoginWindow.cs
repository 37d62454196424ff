/*
 * Gives a login window two faces that swap by visibility. OnApplyTemplate finds the template's
 * front and back presenters and makes the setting button show the back, and subclasses call
 * ReversalFrontPageEvent to show the front again. ShowPage does nothing until both presenters have
 * been found, so a template missing either name leaves the window unable to flip.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 可翻转的登录窗口：正面是窗口的 Content，背面（设置）是 BackContent。
    /// 模板的 btnSetting 翻到背面，ReversalFrontPageEvent 翻回正面；其余部件同 BaseDeviceLoginWindow。
    /// </summary>
    public class BaseLoginWindow : BaseDeviceLoginWindow
    {
        public static readonly DependencyProperty BackContentProperty =
            DependencyProperty.Register("BackContent", typeof(object), typeof(BaseLoginWindow), new UIPropertyMetadata(null));

        private FrameworkElement frontPresenter;

        private FrameworkElement backPresenter;

        /// <summary>
        /// 背面（设置页）内容
        /// </summary>
        public object BackContent
        {
            get { return GetValue(BackContentProperty); }
            set { SetValue(BackContentProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            frontPresenter = GetTemplateChild("frontPresenter") as FrameworkElement;
            backPresenter = GetTemplateChild("backPresenter") as FrameworkElement;
            Button settingButton = GetTemplateChild("btnSetting") as Button;
            // A template without btnSetting still applies, but then nothing in this class shows
            // the back face.
            if (settingButton != null) settingButton.Click += (sender, e) => ShowPage(false);
            base.OnApplyTemplate();
        }

        /// <summary>
        /// 翻回正面
        /// </summary>
        protected void ReversalFrontPageEvent()
        {
            ShowPage(true);
        }

        private void ShowPage(bool front)
        {
            if (frontPresenter == null || backPresenter == null) return;
            // After any call exactly one face is visible; Collapsed, not Hidden, so the hidden
            // face takes no layout space.
            frontPresenter.Visibility = front ? Visibility.Visible : Visibility.Collapsed;
            backPresenter.Visibility = front ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
