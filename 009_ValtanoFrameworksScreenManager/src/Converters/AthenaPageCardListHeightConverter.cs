/*
 * Passes a bound int through unchanged and boxes it again as an int. The unboxing cast throws when
 * the value is null or a boxed value of another type, such as a double.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class AthenaPageCardListHeightConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            int retValue = (int)value;
            return retValue;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
