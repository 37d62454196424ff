/*
 * Returns two thirds of a bound double, multiplying by 2 before dividing by 3, so 300 gives 200.
 * Unlike ScreenBackItemThirdTwoConverter, zero comes back as the double 0.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class Third2DoubleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Double retValue = 100;
            Double tempValue = (Double)value;
            retValue = tempValue * 2 / 3;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
