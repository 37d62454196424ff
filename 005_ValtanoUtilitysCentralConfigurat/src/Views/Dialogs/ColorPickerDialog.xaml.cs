using System;
using System.Windows;
using System.Windows.Media;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// Colour chooser of the property dialog: the colour is typed as #AARRGGBB and OK returns it.
    /// </summary>
    public partial class ColorPickerDialog : BaseDialog
    {
        public ColorPickerDialog()
        {
            InitializeComponent();
        }

        public Color InitialColor
        {
            get { return (Color)ColorConverter.ConvertFromString(colorBox.Text); }
            set { colorBox.Text = value.ToString(); }
        }

        public Color SelectedColor { get; private set; }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedColor = (Color)ColorConverter.ConvertFromString(colorBox.Text);
            }
            catch (FormatException)
            {
                // The dialog stays open until the text is a colour.
                return;
            }
            DialogResult = true;
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
