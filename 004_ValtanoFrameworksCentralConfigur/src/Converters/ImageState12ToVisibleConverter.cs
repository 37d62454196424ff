/*
 * Shows an element when the bound int is 1 or 2, and collapses it for 0, 3, negatives and all
 * other values. Converting back yields null.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Frameworks.CentralConfigurationManager.Converters
{
    public class ImageState12ToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            // A null or a boxed non-int value makes this unboxing cast throw.
            int stateType = (int)value;

            // Example: 2 fails the first test, passes the second and returns Visible, while 3
            // fails both tests and keeps Collapsed.
            if (stateType == 1 || stateType == 2)
            {
                visibility = Visibility.Visible;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
