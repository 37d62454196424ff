/*
 * Halves a bound double, so 300 gives 150. The starting 100 is always overwritten, and the
 * unboxing cast throws when the value is null or a boxed int.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class HalfDoubleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Double retValue = 100;
            Double tempValue = (Double)value;
            retValue = tempValue / 2;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
