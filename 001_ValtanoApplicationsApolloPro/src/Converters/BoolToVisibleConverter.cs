/*
 * Binding converter that shows an element when the bound bool is true and collapses it otherwise;
 * it converts one way only, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Applications.ApolloPro.Converters
{
    public class BoolToVisibleConverter : IValueConverter
    {
        public object Convert(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;
            // A null or non-bool value throws at this unboxing cast.
            bool d = (bool)value;
            if (d == true)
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
