/*
 * Provides a WPF window base whose title bar buttons and drag area are named parts of its control
 * template. OnApplyTemplate looks up those parts and stores them in fields. The Loaded handler
 * then subscribes click and mouse handlers to the fields, so the template has to be applied before
 * Loaded fires. Minimise, maximise and restore change WindowState directly. Close only calls an
 * overridable hook, and About opens the context menu held in AboutMenu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Valtano.Frameworks.Theme.Controls
{
    public class BaseCentralConfigWindow : Window
    {
        public static readonly DependencyProperty TitleImgProperty =
            DependencyProperty.Register("TitleImg", typeof(ImageSource), typeof(BaseCentralConfigWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(BaseCentralConfigWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(BaseCentralConfigWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleBackColorProperty =
            DependencyProperty.Register("TitleBackColor", typeof(SolidColorBrush), typeof(BaseCentralConfigWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to Visibility.Collapsed. The class never reads this value itself, so any effect
        /// it has comes from elsewhere.
        /// </summary>
        public static readonly DependencyProperty IsShowAboutProperty =
            DependencyProperty.Register("IsShowAbout", typeof(Visibility), typeof(BaseCentralConfigWindow), new UIPropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty AboutMenuProperty =
            DependencyProperty.Register("AboutMenu", typeof(ContextMenu), typeof(BaseCentralConfigWindow), new UIPropertyMetadata(null));

        public ImageSource TitleImg
        {
            get { return (ImageSource)GetValue(TitleImgProperty); }
            set { SetValue(TitleImgProperty, value); }
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public SolidColorBrush BackgroundColor
        {
            get { return (SolidColorBrush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public SolidColorBrush TitleBackColor
        {
            get { return (SolidColorBrush)GetValue(TitleBackColorProperty); }
            set { SetValue(TitleBackColorProperty, value); }
        }

        public Visibility IsShowAbout
        {
            get { return (Visibility)GetValue(IsShowAboutProperty); }
            set { SetValue(IsShowAboutProperty, value); }
        }

        public ContextMenu AboutMenu
        {
            get { return (ContextMenu)GetValue(AboutMenuProperty); }
            set { SetValue(AboutMenuProperty, value); }
        }

        /// <summary>
        /// Each part field stays null when the template has no part with that name, or the part is
        /// of another type, because the lookups use 'as' casts.
        /// </summary>
        private Button mAboutButton;

        private Button mMinButton;

        private Button mMaxButton;

        private Button mRestoreButton;

        private Button mCloseButton;

        private DockPanel mBorderTitle;

        public BaseCentralConfigWindow()
        {
            // Makes WPF look up the default style keyed by this type, which supplies the template
            // holding the named parts.
            DefaultStyleKey = typeof(BaseCentralConfigWindow);
            // Wiring waits for Loaded so the part fields are already filled; each raise of Loaded
            // subscribes one more set of handlers.
            Loaded += (sender, e) => InitializeEvent();

            // Passes this window to FullScreenManager during construction, before any template is
            // applied or Loaded is raised.
            FullScreenManager.RepairWpfWindowFullScreenBehavior(this);
        }

        public override void OnApplyTemplate()
        {
            mAboutButton = GetTemplateChild("btnAbout") as Button;
            mMinButton = GetTemplateChild("btnMin") as Button;
            mMaxButton = GetTemplateChild("btnMax") as Button;
            mRestoreButton = GetTemplateChild("btnRestore") as Button;
            mCloseButton = GetTemplateChild("btnClose") as Button;
            mBorderTitle = GetTemplateChild("borderTitle") as DockPanel;
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Min, Max and Restore are wired without a try block and assume their buttons exist. Close
        /// and About catch exceptions, so a missing btnClose does not stop About or the title bar
        /// handlers from being wired.
        /// </summary>
        private void InitializeEvent()
        {
            MinButtonClick();
            MaxButtonClick();
            RestoreButtonClick();
            CloseButtonClick();
            AboutButtonClick();
            BorderTitleMouseMove();
            BorderTitleMouseLeftButtonDown();
        }

        private void BorderTitleMouseLeftButtonDown()
        {
            mBorderTitle.MouseLeftButtonDown += (sender, e) =>
            {
                // ClickCount reaches 2 on a double-click, so double-clicking the title bar raises
                // the max button's Click and toggles maximised state exactly as pressing it does.
                if (e.ClickCount >= 2) mMaxButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            };
        }

        private void BorderTitleMouseMove()
        {
            mBorderTitle.MouseMove += (sender, e) =>
            {
                // DragMove needs the left button held down, hence the check; moving with the
                // button held over the title bar drags the window.
                if (e.LeftButton == MouseButtonState.Pressed) DragMove();
            };
        }

        /// <summary>
        /// The try block swallows the exception raised when btnClose was not found and the field is
        /// null.
        /// </summary>
        private void CloseButtonClick()
        {
            try
            {
                mCloseButton.Click += (sender, e) => CloseButtonEvent();
            }
            catch (Exception)
            {
            }
        }

        private void RestoreButtonClick()
        {
            // Same toggle as the max button: Normal becomes Maximized, and Maximized or Minimized
            // becomes Normal.
            mRestoreButton.Click += (sender, e) => WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void MaxButtonClick()
        {
            mMaxButton.Click += (sender, e) => WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void MinButtonClick()
        {
            mMinButton.Click += (sender, e) => WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Empty here, so pressing close does nothing unless a subclass overrides this; the base
        /// never calls Close.
        /// </summary>
        protected virtual void CloseButtonEvent()
        {

        }
        private void AboutButtonClick()
        {
            try
            {
                mAboutButton.Click += (obj, args) =>
                {
                    // When AboutMenu is unset, the click does nothing; otherwise setting IsOpen
                    // shows the menu.
                    if (AboutMenu != null) AboutMenu.IsOpen = true;
                };
            }
            catch (Exception)
            {
            }
        }
    }
}
