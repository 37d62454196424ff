/*
 * A user control that wraps the inner button btn and toggles a selected state on each click. On
 * every change of that state it swaps btn's style for one taken from the current theme's resource
 * dictionary. It then raises ButtonClicked. The ContentText dependency property supplies the text
 * shown on btn. Because the toggle runs before the event fires, handlers already see the new
 * IsSelected value.
 */
using System.Windows;
using System.Windows.Controls;

using Valtano.Frameworks.Theme.Themes;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public partial class ControlButton : UserControl
    {
        public delegate void ButtonClickedHandler(object sender, RoutedEventArgs e);
        public event ButtonClickedHandler ButtonClicked;

        /// <summary>
        /// The change callback runs only when the value actually changes, so the default false
        /// never triggers it and btn keeps its XAML style until the first toggle.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
           DependencyProperty.Register("IsSelected",
               typeof(bool), typeof(ControlButton),
               new FrameworkPropertyMetadata(false, OnSelectedChanged));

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

        private static void OnSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as ControlButton).SelectedChanged();
        }

        private void SelectedChanged()
        {
            // The dictionary is read at the moment of the change, so a later theme switch does not
            // restyle btn until IsSelected changes again.
            ResourceDictionary dic4 = ThemeManager.GetCurrentThemeResourceDictionary();
            if (IsSelected) {
                btn.Style = (Style)dic4["ControlButtonSelectStyle"];
            } else {
                btn.Style = (Style)dic4["ControlButtonStyle"];
            }
        }

        /// <summary>
        /// btn.Content is written only from the callback, so the empty default never reaches btn
        /// unless ContentText is set to a different value.
        /// </summary>
        public static readonly DependencyProperty ContentTextProperty =
            DependencyProperty.Register("ContentText",
                typeof(string), typeof(ControlButton),
                new FrameworkPropertyMetadata(string.Empty, OnContentTextChanged));

        public string ContentText
        {
            get
            {
                return (string)GetValue(ContentTextProperty);    
            }
            set
            {
                SetValue(ContentTextProperty, value);
            }
        }

        private static void OnContentTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as ControlButton).ContentChanged();
        }

        private void ContentChanged()
        {
            btn.Content = ContentText;
        }

        public ControlButton()
        {
            InitializeComponent();
        }

        #region event

        /// <summary>
        /// Setting IsSelected here restyles btn through SelectedChanged. Subscribers get this
        /// control as sender and the inner button's event args.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (IsSelected) {
                IsSelected = false;
            } else {
                IsSelected = true;
            }

            if (null != ButtonClicked) {
                ButtonClicked(this, e);
            }
        }
        #endregion
    }
}
