/*
 * A user control showing one inner button whose look is picked by an integer ButtonStyle code. A
 * view model, set as DataContext, exposes its selected-marker visibility. Both dependency
 * properties share one change callback, UpdateProperty, which re-evaluates style and selection
 * together. Clicks are only forwarded through ButtonClickedEvent and never change IsSelected, so
 * selection is set from outside.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public partial class FontStateButton : UserControl
    {
        #region proterty

        /// <summary>
        /// The default 0 matches no case in UpdateProperty, so btn keeps its XAML style until a
        /// code from 1 to 4 is set.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyProperty.Register("ButtonStyle", typeof(int), typeof(FontStateButton),
                new FrameworkPropertyMetadata(0, OnPropertyChanged));

        public int ButtonStyle
        {
            get
            {
                return (int)GetValue(ButtonStyleProperty);
            }
            set
            {
                SetValue(ButtonStyleProperty, value);
            }
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected",
                typeof(bool), typeof(FontStateButton),
                new FrameworkPropertyMetadata(false, OnPropertyChanged));

        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Runs for either property. A change to IsSelected therefore also reruns the style switch,
        /// which the ButtonSytleID check turns into a no-op.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as FontStateButton).UpdateProperty();
        }

        public delegate void ButtonClickedEventHandler(object sender, RoutedEventArgs e);
        public event ButtonClickedEventHandler ButtonClickedEvent;

        #endregion

        /// <summary>
        /// Holds the last applied style code and the marker visibility that UpdateProperty writes.
        /// It is created before the constructor, so it exists when DataContext is assigned.
        /// </summary>
        private FontStateButtonViewModel viewModel = new FontStateButtonViewModel();

        public FontStateButton()
        {
            InitializeComponent();

            this.DataContext = viewModel;
        }

        /// <summary>
        /// Example: with ButtonSytleID 0, ButtonStyle 2 sets the ID to 2 and applies FontItalicBtn.
        /// A repeat call with 2 skips the lookup. Codes outside 1 to 4 leave the style and ID
        /// unchanged.
        /// </summary>
        public void UpdateProperty()
        {
            switch (ButtonStyle) {
                case 1:
                    if (viewModel.ButtonSytleID != 1) {
                        viewModel.ButtonSytleID = 1;
                        btn.Style = this.FindResource("FontBoldBtn") as Style;
                    }
                    break;
                case 2:
                    if (viewModel.ButtonSytleID != 2) {
                        viewModel.ButtonSytleID = 2;
                        btn.Style = this.FindResource("FontItalicBtn") as Style;
                    }
                    break;
                case 3:
                    if (viewModel.ButtonSytleID != 3) {
                        viewModel.ButtonSytleID = 3;
                        btn.Style = this.FindResource("FontUnderlineBtn") as Style;
                    }
                    break;
                case 4:
                    if (viewModel.ButtonSytleID != 4) {
                        viewModel.ButtonSytleID = 4;
                        btn.Style = this.FindResource("TransBackBtn") as Style;
                    }
                    break;
            }

            if (IsSelected) {
                viewModel.IsSelectedVisible = Visibility.Visible;
            }
            else {
                // Collapsed rather than Hidden, so an unselected marker takes no layout space.
                viewModel.IsSelectedVisible = Visibility.Collapsed;
            }
        }

        #region event

        /// <summary>
        /// The inner button, not this control, is passed on as sender.
        /// </summary>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            if (null != ButtonClickedEvent) {
                ButtonClickedEvent(sender, e);
            }
        }

        #endregion
    }
}
