#pragma warning disable 1591

namespace Valtano.Applications.ApolloPro.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// LoadingItemControl
    /// </summary>
    public partial class LoadingItemControl : UserControl
    {
        /// <summary>
        /// The text name property.
        /// </summary>
        public static readonly DependencyProperty TextNameProperty = DependencyProperty.Register(
            "TextName", typeof(string), typeof(LoadingItemControl), new FrameworkPropertyMetadata("Loading...", OnPropertyChanged));

        /// <summary>
        /// Gets or sets the text name.
        /// </summary>
        /// <value>
        /// The text name.
        /// </value>
        public string TextName
        {
            get
            {
                return (string)GetValue(TextNameProperty);
            }

            set
            {
                SetValue(TextNameProperty, value);
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The callback is registered for LoadingItemControl, so obj is this type or a
            // subclass. The default "Loading..." raises no change callback, so this code never
            // copies it to textNameTxt.
            LoadingItemControl control = obj as LoadingItemControl;
            control.TextChanged();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingItemControl"/> class.
        /// </summary>
        public LoadingItemControl()
        {
            // Creates textNameTxt, which TextChanged writes to.
            InitializeComponent();
        }

        /// <summary>
        /// Texts the changed.
        /// </summary>
        public void TextChanged()
        {
            // textNameTxt is only assigned by InitializeComponent, so a change that arrives before
            // that is skipped and is not replayed afterwards.
            if (textNameTxt != null)
            {
                this.textNameTxt.Text = this.TextName;
            }
        }
    }
}

#pragma warning restore 1591
