/*
 * Provides a WPF window base with minimise, maximise, restore, close, About and title bar
 * dragging, all bound to named parts of its control template. OnApplyTemplate caches the parts,
 * and the Loaded handler subscribes to them afterwards. The state buttons set WindowState
 * directly. Close and About each call an empty virtual method, so what those two buttons do is
 * left to subclasses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 矩阵基础窗口，含最大化、最小化等功能
    /// </summary>
    public class BaseMatrixWindow : Window
    {
        /// <summary>
        /// These registrations back the wrapper properties below; the class never reads any of them
        /// itself.
        /// </summary>
        public static readonly DependencyProperty TitleImgProperty =
            DependencyProperty.Register("TitleImg", typeof(ImageSource), typeof(BaseMatrixWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(BaseMatrixWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(BaseMatrixWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleBackColorProperty =
            DependencyProperty.Register("TitleBackColor", typeof(SolidColorBrush), typeof(BaseMatrixWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// 标题图标
        /// </summary>
        public ImageSource TitleImg
        {
            get { return (ImageSource)GetValue(TitleImgProperty); }
            set { SetValue(TitleImgProperty, value); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public SolidColorBrush BackgroundColor
        {
            get { return (SolidColorBrush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// 标题背景色
        /// </summary>
        public SolidColorBrush TitleBackColor
        {
            get { return (SolidColorBrush)GetValue(TitleBackColorProperty); }
            set { SetValue(TitleBackColorProperty, value); }
        }

        /// <summary>
        /// Set in OnApplyTemplate; each stays null if the template lacks that name or the element
        /// is of another type.
        /// </summary>
        private Button mAboutButton;

        private Button mMinButton;

        private Button mMaxButton;

        private Button mRestoreButton;

        private Button mCloseButton;

        private DockPanel mBorderTitle;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseMatrixWindow()
        {
            // WPF takes this window's template from the default style keyed by this type.
            DefaultStyleKey = typeof(BaseMatrixWindow);
            // Handlers are attached on Loaded, after the parts have been cached; a repeated Loaded
            // would attach them again.
            Loaded += (sender, e) => InitializeEvent();

            // Passes the window to FullScreenManager before any template exists.
            FullScreenManager.RepairWpfWindowFullScreenBehavior(this);
        }

        /// <summary>
        /// 模板改变触发
        /// </summary>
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
        /// 初始化
        /// </summary>
        private void InitializeEvent()
        {
            // About is wired first and inside a try block, so a missing btnAbout does not stop the
            // rest. A missing btnMin, btnMax, btnRestore or borderTitle throws and stops the steps
            // after it.
            AoboutButtonClick();
            MinButtonClick();
            MaxButtonClick();
            RestoreButtonClick();
            CloseButtonClick();
            BorderTitleMouseMove();
            BorderTitleMouseLeftButtonDown();
        }

        /// <summary>
        /// 顶栏区域鼠标左键按下
        /// </summary>
        private void BorderTitleMouseLeftButtonDown()
        {
            mBorderTitle.MouseLeftButtonDown += (sender, e) =>
            {
                // ClickCount 2 means a double-click; raising the max button's Click reuses its
                // maximise/restore toggle.
                if (e.ClickCount >= 2) mMaxButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            };
        }

        /// <summary>
        /// 顶栏区域鼠标移动
        /// </summary>
        private void BorderTitleMouseMove()
        {
            mBorderTitle.MouseMove += (sender, e) =>
            {
                // DragMove is only valid with the left button held, which this check ensures.
                if (e.LeftButton == MouseButtonState.Pressed) DragMove();
            };
        }

        /// <summary>
        /// 关闭按钮鼠标单击
        /// </summary>
        private void CloseButtonClick()
        {
            try
            {
                // If btnClose is null, the exception is caught and close stays unwired.
                mCloseButton.Click += (sender, e) => CloseButtonEvent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 还原按钮鼠标单击
        /// </summary>
        private void RestoreButtonClick()
        {
            // Toggles like the max button: Normal becomes Maximized, and any other state becomes
            // Normal.
            mRestoreButton.Click += (sender, e) => WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        /// <summary>
        /// 最大化按钮鼠标单击 
        /// </summary>
        private void MaxButtonClick()
        {
            mMaxButton.Click += (sender, e) => WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        /// <summary>
        /// 最小化按钮鼠标单击
        /// </summary>
        private void MinButtonClick()
        {
            // Always minimises, whatever the current state.
            mMinButton.Click += (sender, e) => WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        protected virtual void CloseButtonEvent()
        {

        }

        /// <summary>
        /// 关于按钮单击
        /// </summary>
        private void AoboutButtonClick()
        {
            try
            {
                mAboutButton.Click += (sender, e) =>
                {
                    // AboutButtonEvent has an empty body, so the About button does nothing unless
                    // a subclass overrides it.
                    AboutButtonEvent();
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 关于按钮事件
        /// </summary>
        protected virtual void AboutButtonEvent()
        {
        }
    }
}
