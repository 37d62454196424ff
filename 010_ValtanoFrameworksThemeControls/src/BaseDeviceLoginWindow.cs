/*
 * Provides a login window base whose minimise, close, drag and error banner behaviour is wired to
 * named template parts. OnApplyTemplate fetches the parts and subscribes the handlers right after
 * the base call, so wiring happens whenever a template is applied rather than on Loaded.
 * ShowErrorGrid and HideErrorGrid switch between two layouts. They toggle the error border, the
 * normal border's corners, and the margins of the rectangles and ellipses along the bottom edge.
 * The error button calls HideErrorGrid, and close goes to an overridable empty hook.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Valtano.Frameworks.Theme.Controls
{
    public class BaseDeviceLoginWindow : Window
    {
        private Button mMinButton;

        private Button mCloseButton;

        private DockPanel mBorderTitle;

        /// <summary>
        /// This field and those that follow are the parts that ShowErrorGrid and HideErrorGrid
        /// show, hide, restyle and move.
        /// </summary>
        private Border errorBorder;

        private Border normalBorder;

        private Button errBtn;

        private Rectangle bottomRect;

        private Rectangle leftRect;

        private Rectangle rightRect;

        private Ellipse leftBotEllipse;

        private Ellipse rightBotEllipse;

        private TextBlock errTxt;

        public ImageSource LogoImg
        {
            get { return (ImageSource)GetValue(LogoImgProperty); }
            set { SetValue(LogoImgProperty, value); }
        }

        public ImageSource UpBackImg
        {
            get { return (ImageSource)GetValue(UpBackImgProperty); }
            set { SetValue(UpBackImgProperty, value); }
        }

        public ImageSource TitleImg
        {
            get { return (ImageSource)GetValue(TitleImgProperty); }
            set { SetValue(TitleImgProperty, value); }
        }

        public string ProductName
        {
            get { return (string)GetValue(ProductNameProperty); }
            set { SetValue(ProductNameProperty, value); }
        }


        /// <summary>
        /// Only sets the style key. No Loaded handler or FullScreenManager call is made here, and
        /// all wiring happens in OnApplyTemplate.
        /// </summary>
        public BaseDeviceLoginWindow()
        {
            DefaultStyleKey = typeof(BaseDeviceLoginWindow);
        }

        public override void OnApplyTemplate()
        {
            mMinButton = GetTemplateChild("btnMin") as Button;
            mCloseButton = GetTemplateChild("btnClose") as Button;
            mBorderTitle = GetTemplateChild("borderTitle") as DockPanel;
            errorBorder = GetTemplateChild("errorBorder") as Border;
            normalBorder = GetTemplateChild("normalBorder") as Border;
            errBtn = GetTemplateChild("ErrBtn") as Button;
            errTxt = GetTemplateChild("ErrTxt") as TextBlock;
            bottomRect = GetTemplateChild("bottomRect") as Rectangle;
            leftRect = GetTemplateChild("leftRect") as Rectangle;
            rightRect = GetTemplateChild("rightRect") as Rectangle;
            leftBotEllipse = GetTemplateChild("leftBotEllipse") as Ellipse;
            rightBotEllipse = GetTemplateChild("rightBotEllipse") as Ellipse;
            base.OnApplyTemplate();
            // Subscribes straight after the parts are fetched; if a template is applied again, the
            // newly found parts receive their own handlers.
            InitializeEvent();
        }

        /// <summary>
        /// Only the close wiring sits in a try block. btnMin, borderTitle and ErrBtn are assumed
        /// present, and a missing one stops the wiring that follows it.
        /// </summary>
        private void InitializeEvent()
        {
            MinButtonClick();
            CloseButtonClick();
            BorderTitleMouseMove();
            ErrorButtonClick();
        }

        private void BorderTitleMouseMove()
        {
            mBorderTitle.MouseMove += (sender, e) =>
            {
                // Only dragging is handled on the title bar, with no double-click toggle; the
                // pressed-button check is needed for DragMove.
                if (e.LeftButton == MouseButtonState.Pressed) DragMove();
            };
        }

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

        /// <summary>
        /// Empty hook: the close button does nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void CloseButtonEvent()
        {
        }

        private void MinButtonClick()
        {
            mMinButton.Click += (sender, e) => WindowState = WindowState.Minimized;
        }

        private void ErrorButtonClick()
        {
            // Goes through the virtual HideErrorGrid, so a subclass override also runs when the
            // banner is dismissed with this button.
            errBtn.Click += (sender, e) =>
            {
                HideErrorGrid();
            };
        }

        /// <summary>
        /// errorLevel 1 turns the text red. Any other level keeps the existing foreground, which is
        /// black after HideErrorGrid. Exceptions from missing parts are swallowed, so earlier steps
        /// stay applied and later ones are skipped.
        /// </summary>
        protected virtual void ShowErrorGrid(int errorLevel, string message)
        {
            try
            {
                errorBorder.Visibility = Visibility.Visible;
                normalBorder.CornerRadius = new CornerRadius(0);
                errTxt.Text = message;
                if (errorLevel == 1)
                    errTxt.Foreground = new SolidColorBrush(Colors.Red);
                // With the banner shown, the bottom rectangle's bottom margin is -5 against 25
                // when hidden. The side rectangles go from 34 to 4 and the ellipses from 25 to -5,
                // so every bottom-edge piece shifts by 30.
                bottomRect.Margin = new Thickness(4, 0, 4, -5);
                leftRect.Margin = new Thickness(-5, 4, 0, 4);
                rightRect.Margin = new Thickness(0, 4, -5, 4);
                leftBotEllipse.Margin = new Thickness(-5, 0, 0, -5);
                rightBotEllipse.Margin = new Thickness(0, 0, -5, -5);
            }
            catch (Exception)
            {
            }
        }
        protected virtual void HideErrorGrid()
        {
            try
            {
                errorBorder.Visibility = Visibility.Collapsed;
                // Rounds only the two bottom corners, radius 3, while the banner is hidden;
                // showing it makes all corners square.
                normalBorder.CornerRadius = new CornerRadius(0, 0, 3, 3);
                bottomRect.Margin = new Thickness(4, 0, 4, 25);
                leftRect.Margin = new Thickness(-5, 4, 0, 34);
                rightRect.Margin = new Thickness(0, 4, -5, 34);
                leftBotEllipse.Margin = new Thickness(-5, 0, 0, 25);
                rightBotEllipse.Margin = new Thickness(0, 0, -5, 25);
                errTxt.Text = String.Empty;
                // Resetting to black means a later ShowErrorGrid with a level other than 1 shows
                // black text.
                errTxt.Foreground = new SolidColorBrush(Colors.Black);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Declared after the members that use it; static initialisers still run before any
        /// instance exists, so the wrappers above can rely on these fields.
        /// </summary>
        public static readonly DependencyProperty LogoImgProperty =
            DependencyProperty.Register("LogoImg", typeof(ImageSource), typeof(BaseDeviceLoginWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty UpBackImgProperty =
            DependencyProperty.Register("UpBackImg", typeof(ImageSource), typeof(BaseDeviceLoginWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleImgProperty =
            DependencyProperty.Register("TitleImg", typeof(ImageSource), typeof(BaseDeviceLoginWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ProductNameProperty =
            DependencyProperty.Register("ProductName", typeof(string), typeof(BaseDeviceLoginWindow), new UIPropertyMetadata(null));
    }
}
