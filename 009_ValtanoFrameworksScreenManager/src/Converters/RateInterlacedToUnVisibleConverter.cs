/*
 * Collapses an element when the bound int code is 2 and shows it for every other code, which is
 * the opposite of RateInterlacedToVisibleConverter. A null or non-int value throws on the unboxing
 * cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class RateInterlacedToUnVisibleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Visible;

            int flag = (int)value;
            if (2 == flag)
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
