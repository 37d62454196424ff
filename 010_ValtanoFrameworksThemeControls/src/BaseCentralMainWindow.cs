/*
 * Provides a WPF main window base whose minimise, maximise, restore, close, About and drag
 * behaviour is tied to named parts of its control template. OnApplyTemplate caches those parts in
 * fields. The handler attached to Loaded then subscribes to them, which relies on the template
 * having been applied first. Window state changes happen directly in the handlers. Close is passed
 * to an overridable empty hook, and About opens the context menu stored in AboutMenu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Valtano.Frameworks.Theme.Controls
{
    public class BaseCentralMainWindow : Window
    {
        public static readonly DependencyProperty TitleImgProperty =
            DependencyProperty.Register("TitleImg", typeof(ImageSource), typeof(BaseCentralMainWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(BaseCentralMainWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(BaseCentralMainWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleBackColorProperty =
            DependencyProperty.Register("TitleBackColor", typeof(SolidColorBrush), typeof(BaseCentralMainWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// Starts as Visibility.Collapsed; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty IsShowAboutProperty =
            DependencyProperty.Register("IsShowAbout", typeof(Visibility), typeof(BaseCentralMainWindow), new UIPropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty AboutMenuProperty =
            DependencyProperty.Register("AboutMenu", typeof(ContextMenu), typeof(BaseCentralMainWindow), new UIPropertyMetadata(null));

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
        /// Filled by OnApplyTemplate; a field is null if the template lacks that name or the
        /// element is not the expected type.
        /// </summary>
        private Button mAboutButton;

        private Button mMinButton;

        private Button mMaxButton;

        private Button mRestoreButton;

        private Button mCloseButton;

        private DockPanel mBorderTitle;

        public BaseCentralMainWindow()
        {
            // Tells WPF to take the default style, and with it the template, from the style keyed
            // by this type.
            DefaultStyleKey = typeof(BaseCentralMainWindow);
            // Subscription is deferred to Loaded so the template parts are cached by then; every
            // Loaded raise adds another set of handlers.
            Loaded += (sender, e) => InitializeEvent();

            // Hands this window to FullScreenManager while it is still being constructed.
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
        /// Only the close and About wiring is guarded by try blocks. btnMin, btnMax, btnRestore and
        /// borderTitle are assumed present, and a failure there stops the steps after it.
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
                // A double-click gives ClickCount 2, so it raises Click on the max button and
                // reuses its toggle instead of changing WindowState here.
                if (e.ClickCount >= 2) mMaxButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            };
        }

        private void BorderTitleMouseMove()
        {
            mBorderTitle.MouseMove += (sender, e) =>
            {
                // The left-button check matters because DragMove is only valid while that button
                // is pressed.
                if (e.LeftButton == MouseButtonState.Pressed) DragMove();
            };
        }

        /// <summary>
        /// The exception from a null btnClose is caught and ignored, leaving the close button
        /// unwired.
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
            // From Normal this maximises; from Maximized or Minimized it returns to Normal,
            // matching the max button.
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
        /// No body, so the close button has no effect unless a subclass overrides this.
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
                    // Opens AboutMenu only when one is assigned; a null menu makes the click a
                    // no-op.
                    if (AboutMenu != null) AboutMenu.IsOpen = true;
                };
            }
            catch (Exception)
            {
            }
        }
    }
}
