/*
 * Base window for dialogs with a templated title bar and close button. OnApplyTemplate looks up
 * the template parts by name, so a left press on the title drags the window and the close button
 * calls CloseButtonEvent, which does nothing unless a derived dialog overrides it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 带标题栏和关闭按钮的模态框。模板须含 borderTitle 与 btnClose。
    /// </summary>
    public class BaseDialog : Window
    {
        private Button mCloseButton;

        private FrameworkElement mBorderTitle;

        /// <summary>
        /// 标题栏文字，即窗口的 Title
        /// </summary>
        public string TitleText
        {
            get { return Title; }
            set { Title = value; }
        }

        public BaseDialog()
        {
            // Derived dialogs also use BaseDialog's default style unless they set their own.
            DefaultStyleKey = typeof(BaseDialog);
        }

        public override void OnApplyTemplate()
        {
            // Handlers are unhooked from the previous template parts first, so applying the
            // template again neither leaves old handlers behind nor adds them twice.
            if (mCloseButton != null) mCloseButton.Click -= CloseButton_Click;
            if (mBorderTitle != null) mBorderTitle.MouseLeftButtonDown -= BorderTitle_MouseLeftButtonDown;
            // A missing part gives null and is skipped.
            mCloseButton = GetTemplateChild("btnClose") as Button;
            mBorderTitle = GetTemplateChild("borderTitle") as FrameworkElement;
            if (mCloseButton != null) mCloseButton.Click += CloseButton_Click;
            if (mBorderTitle != null) mBorderTitle.MouseLeftButtonDown += BorderTitle_MouseLeftButtonDown;
            base.OnApplyTemplate();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            CloseButtonEvent();
        }

        private void BorderTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which this event handler guarantees.
            DragMove();
        }

        /// <summary>
        /// 关闭事件。关窗由派生类决定。
        /// </summary>
        protected virtual void CloseButtonEvent()
        {
        }
    }
}
