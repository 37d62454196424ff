/*
 * Collapses an element when the bound int switch type is 0 and shows it for every other code,
 * including negative ones, which is the opposite of SwitchTypeToVisibleConverter. A null or
 * non-int value throws on the cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class SwitchTypeToVisibleRevertConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Visible;
            int flag = (int)value;
            if (0 == flag)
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
