using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Installer.ApolloProAppUninstall.UninstallThemes
{
    /// <summary>
    /// Borderless window base whose title bar, minimize and close buttons come from the template
    /// parts btnMin, btnClose and borderTitle.
    /// </summary>
    public class BaseMainWindow : Window
    {
        /// <summary>
        /// Control title background color attributes
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(BaseMainWindow), new UIPropertyMetadata(null));
        
        /// <summary>
        /// Contorl title background color attributes
        /// </summary>
        public static readonly DependencyProperty TitleBackColorProperty = DependencyProperty.Register("TitleBackColor", typeof(SolidColorBrush), typeof(BaseMainWindow), new UIPropertyMetadata(null));
        
        private Button mMinButton;
        
        private Button mCloseButton;

        private DockPanel mBorderTitle;

        //Calling to control title background color attribute interface
        public SolidColorBrush BackgroundColor
        {
            get => (SolidColorBrush)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        //Calling to control title background colorattributes interface
        public SolidColorBrush TitleBackColor
        {
            get => (SolidColorBrush)GetValue(TitleBackColorProperty);
            set => SetValue(TitleBackColorProperty, value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseMainWindow()
        {
            //Click transparent transparent caretakers residual macro frame issue
            //Alternative solution: Set AllowsTransparency = "False" after NET2008 installed patches
            //Set AllowsTransparency = "False"after NET2010 Install patches.
            FullScreenManager.RepairWpfWindowFullScreenBehavior(this); 
            
            //Make Xaml resources efficient if are in other dynamic library.
            this.DefaultStyleKey = typeof(BaseMainWindow);
            
            // locks become effective
            this.Loaded += (param0, param1) =>
				{
					InitializeEvent();
				};
        }

        /// <summary>
        /// Get title template control
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The "as" casts give null when a part is missing or of another type, and the handler
            // setup on Loaded then throws.
            mMinButton = GetTemplateChild("btnMin") as Button;
            mCloseButton = GetTemplateChild("btnClose") as Button;
            mBorderTitle = GetTemplateChild("borderTitle") as DockPanel;
            base.OnApplyTemplate();
        }
        
        // Controls the initialization Click event
        private void InitializeEvent()
        {
            MinButtonClick();
            CloseButtonClick();
            BorderTitleMouseMove();
        }

        /// <summary>
        /// Top grid Event
        /// </summary>
        private void BorderTitleMouseMove()
        {
            mBorderTitle.MouseMove += (sender, e) =>
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // DragMove only works while the left button is down, hence the check.
                    DragMove();
                }
            };
        }

        /// <summary>
        /// Close Button Click
        /// </summary>
        private void CloseButtonClick()
        {
            try
            {
                mCloseButton.Click += (param0, param1) =>
					{
						CloseButtonEvent();
					};
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Minimize button event 
        /// </summary>
        private void MinButtonClick()
        {
            mMinButton.Click += (param0, param1) =>
				{
					WindowState = WindowState.Minimized;
				};
        }

        /// <summary>
        /// Does nothing by default; derived windows override it to decide how closing is handled.
        /// </summary>
        protected virtual void CloseButtonEvent()
        {
        }
    }
}
