/*
 * A modal color-picker window that wraps a color selector, a preview of the starting color and a
 * border-width combo box behind properties. The OK, Cancel and window-close paths each set
 * DialogResult before closing. IColorDialog callers open it through ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvdeVex.Common.ColorPickerManager;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// WinItemColorPickerDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class WinItemColorPickerDialog : BaseDialog, IColorDialog
    {
        public WinItemColorPickerDialog()
        {
            InitializeComponent();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Calling the base handler rather than this class's override keeps the true result,
            // since the override would reset DialogResult to false.
            base.CloseButtonEvent();
            Close();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        /// <summary>
        /// Closing through the window's own close button counts as a cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// Exposes the inherited modal ShowDialog through the interface, returning true after OK
        /// and false after cancel or close.
        /// </summary>
        Nullable<Boolean> IColorDialog.ShowDialog()
        {
            return ShowDialog();
        }

        [Category("ColorPicker")]
        public Color SelectedColor
        {
            get { return colorSelector.Color; }
            set { colorSelector.Color = value; }
        }

        [Category("ColorPicker")]
        public Color InitialColor
        {
            get { return newCurrent.CurrentColor; }
            // Setting the initial color also moves the selector to it, so the picker starts on
            // that color.
            set { newCurrent.CurrentColor = value; colorSelector.Color = value; }
        }

        public int SelectedBorderWidth
        {
            // Stored as the combo box's selected index, not as a width value.
            get { return borderWidth.SelectedIndex; }
            set { borderWidth.SelectedIndex = value; }
        }

        [Category("ColorPicker")]
        public ColorSelector.ESelectionRingMode SelectionRingMode
        {
            get { return colorSelector.SelectionRingMode; }
            set { colorSelector.SelectionRingMode = value; }
        }

        private void borderWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox combo)
            {
                SelectedBorderWidth = combo.SelectedIndex;
            }
        }
    }
}
