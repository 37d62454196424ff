/*
 * Returns a third of a bound double, so 900 gives 300. A null or boxed int value throws on the
 * cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class ScreenBackItemThirdConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Double tempValue = (Double)value;
            if (tempValue == 0)
            {
                // Zero comes back as a boxed int, not a double. Any other value, including a
                // negative one, gives a double third.
                return 0;
            }

            Double retValue = tempValue / 3;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
