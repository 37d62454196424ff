/*
 * Binding converter that hides an element when the bound bool is true and shows it when false; it
 * converts one way only, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Applications.ApolloPro.Converters
{
    public class BoolToVisibleRevertConverter : IValueConverter
    {
        public object Convert(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Visible;
            // A null or non-bool value throws at this unboxing cast.
            bool d = (bool)value;
            if (d == true)
            {
                visible = Visibility.Collapsed;
            }
            return visible;
        }

        public object ConvertBack(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
