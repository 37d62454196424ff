/*
 * Maps a bool to Visibility: true gives Visible and false gives Collapsed, so a hidden element
 * takes no layout space.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class BoolToVisibleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Collapsed;

            // Unboxing cast: a null or non-bool value throws instead of falling back to Collapsed.
            bool flag = (bool)value;
            if (flag)
            {
                retValue = Visibility.Visible;
            }

            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
