/*
 * Two converters turn a bool into a WPF Visibility for bindings. BoolToVisibleConverter shows the
 * element for true and collapses it for false, and BoolToVisibleRevertConverter does the opposite.
 * Both cast the value straight to bool, so a null or non-bool input throws. Only Convert yields a
 * value; ConvertBack returns null in both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    public class BoolToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            bool resultValue = (bool)value;
            if (resultValue)
                visibility = Visibility.Visible;

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }

    /// <summary>
    /// Mirror of the converter above: true gives Collapsed, false gives Visible.
    /// </summary>
    public class BoolToVisibleRevertConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;

            bool resultValue = (bool)value;
            if (resultValue)
                visibility = Visibility.Collapsed;

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
