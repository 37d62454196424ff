/*
 * Wraps a colour selector control in a modal dialog that reports the chosen colour and whether the
 * user confirmed it. Callers set InitialColor, which seeds both the current-colour swatch and the
 * selector, show the dialog through IColorDialog.ShowDialog, then read SelectedColor when the
 * result is true. Every closing path sets DialogResult before running the base close handling and
 * closing the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Valtano.Frameworks.Theme.Controls;
using System.ComponentModel;
using EvdeVex.Common.ColorPickerManager;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// Interaction logic for ColorPickerDialog.xaml
    /// </summary>
    public partial class ColorPickerDialog : BaseDialog, IColorDialog
    {
        public ColorPickerDialog()
        {
            InitializeComponent();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The base dialog's own close button counts as a cancel, the same as CancelBtn_Click, so
        /// the caller gets false.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        [Category("ColorPicker")]
        public System.Windows.Media.Color SelectedColor
        {
            get { return this.colorSelector.Color; }
            set { this.colorSelector.Color = value; }
        }

        [Category("ColorPicker")]
        public System.Windows.Media.Color InitialColor
        {
            get { return this.newCurrent.CurrentColor; }
            // Setting both makes the selector start on the initial colour, while this getter keeps
            // returning the initial value even after the user picks another.
            set
            {
                this.newCurrent.CurrentColor = value;
                this.colorSelector.Color = value;
            }
        }


        [Category("ColorPicker")]
        public ColorSelector.ESelectionRingMode SelectionRingMode
        {
            get { return this.colorSelector.SelectionRingMode; }
            set { this.colorSelector.SelectionRingMode = value; }
        }

        #region IColorDiglog Members

        bool? IColorDialog.ShowDialog()
        {
            return base.ShowDialog();
        }

        #endregion
    }
}
