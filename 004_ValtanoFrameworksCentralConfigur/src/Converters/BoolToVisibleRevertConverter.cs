/*
 * Maps a bool binding value to the opposite Visibility: true gives Collapsed and false gives
 * Visible, so an element shows only while the flag is false. Converting back yields null.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Frameworks.CentralConfigurationManager.Converters
{
    public class BoolToVisibleRevertConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;
            // A null or non-bool value makes this unboxing cast throw, so the Visible default is
            // not returned for it.
            bool isVisible = (bool)value;

            if (isVisible)
            {
                visibility = Visibility.Collapsed;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for any input.
            return null;
        }
    }
}
