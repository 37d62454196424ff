/*
 * Returns one fifth of a bound double, so 500 gives 100. The value must be a boxed double, because
 * a boxed int or null throws on the cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class HeightDouble5_1Converter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Double retValue = 100;
            Double tempValue = (Double)value;
            retValue = tempValue / 5;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
