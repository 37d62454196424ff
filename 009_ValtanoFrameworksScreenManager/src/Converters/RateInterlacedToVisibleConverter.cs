/*
 * Shows an element only when the bound int code is 2 and collapses it otherwise. Paired with
 * RateInterlacedToUnVisibleConverter, exactly one of the two elements is visible for any code.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class RateInterlacedToVisibleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Visible;

            int flag = (int)value;
            if (2 != flag)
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
