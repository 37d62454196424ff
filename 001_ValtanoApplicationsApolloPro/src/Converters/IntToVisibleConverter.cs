/*
 * Binding converter that shows an element for any nonzero int and collapses it for zero; it
 * converts one way only, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Applications.ApolloPro.Converters
{
    public class IntToVisibleConverter : IValueConverter
    {
        public object Convert(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;
            // The unboxing cast needs a boxed int exactly, so a long, a string or null throws; for
            // example, -3 or 5 gives Visible and 0 gives Collapsed.
            int d = (int)value;
            if (d != 0)
            {
                visible = Visibility.Visible;
            }
            return visible;
        }

        public object ConvertBack(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
