/*
 * Maps a bool to Visibility the other way round: true gives Collapsed and false gives Visible.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class BoolToVisibleRevertConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Visible;

            // Unboxing cast: a null or non-bool value throws instead of giving Visible.
            bool flag = (bool)value;
            if (flag)
            {
                retValue = Visibility.Collapsed;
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
