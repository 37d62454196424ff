/*
 * Returns one third of a bound double, so 600 gives 200. The starting value 100 is always
 * overwritten, and a null or boxed int value throws on the cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class ThirdDoubleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Double retValue = 100;
            Double tempValue = (Double)value;
            retValue = tempValue / 3;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
