/*
 * Maps a bool binding value to Visibility: true gives Visible and false gives Collapsed.
 * Converting back yields null.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Frameworks.CentralConfigurationManager.Converters
{
    public class BoolToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            // A null or non-bool value makes this unboxing cast throw, so no Collapsed default is
            // returned for it.
            bool isVisible = (bool)value;

            if (isVisible)
            {
                visibility = Visibility.Visible;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for any input, so no Visibility is ever turned back into a bool.
            return null;
        }
    }
}
