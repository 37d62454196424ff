/*
 * Shows an element only when the bound int switch type is 0 and collapses it for every other code.
 * SwitchTypeToVisibleRevertConverter gives the opposite result for each code. A null or non-int
 * value throws on the cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class SwitchTypeToVisibleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Collapsed;

            int flag = (int)value;
            if (0 == flag)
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
