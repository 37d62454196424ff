/*
 * Ignores the bound value and the parameter and always returns Visible, so an element that uses it
 * stays shown whatever value is bound.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class InputCardTypeToVisibleRevertConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Visible;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
