/*
 * Shows an element only when the bound int equals 2. The values 0, 1 and every other value give
 * Collapsed, and converting back yields null.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Frameworks.CentralConfigurationManager.Converters
{
    public class ImageState2ToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            // A null or a boxed non-int value, such as a double, makes this unboxing cast throw.
            int stateType = (int)value;

            if (stateType == 2)
            {
                visibility = Visibility.Visible;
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
