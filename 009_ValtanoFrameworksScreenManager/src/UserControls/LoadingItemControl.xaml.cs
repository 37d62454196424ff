/*
 * Shows a loading caption: the TextName dependency property, defaulting to "Loading...", pushes
 * each new value into the textNameTxt element through its change callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
	/// <summary>
	/// Interaction logic for LoadingItemControl.xaml
	/// </summary>
	public partial class LoadingItemControl : UserControl
	{
        /// <summary>
        /// The callback does not run for the default value, only when a different value is set.
        /// </summary>
        public static readonly DependencyProperty TextNameProperty = DependencyProperty.Register("TextName", typeof(string), typeof(LoadingItemControl), new FrameworkPropertyMetadata("Loading...", OnPropertyChanged));
        public string TextName
        {
            get { return (string)GetValue(TextNameProperty); }
            set
            {
                SetValue(TextNameProperty, value);
            }
        }
        /// <summary>
        /// Bindings and styles bypass the CLR setter, so the copy to textNameTxt lives here.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as LoadingItemControl).TextChanged();
        }
		public LoadingItemControl()
		{
			this.InitializeComponent();
		}
        public void TextChanged()
        {
            // Skips the copy if textNameTxt has not been created yet.
            if (this.textNameTxt != null)
            {
                this.textNameTxt.Text = this.TextName;
            }
        }
	}
}
