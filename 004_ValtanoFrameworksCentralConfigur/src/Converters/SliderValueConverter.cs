/*
 * Formats a bound int as a percent label, so 75 becomes "75%". The label cannot be parsed back,
 * because ConvertBack throws NotSupportedException.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Frameworks.CentralConfigurationManager.Converters
{
    public class SliderValueConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnStr = "0%";
            // A null or a boxed non-int value, such as a double, throws here.
            int tmpVal = (int)value;

            // There is no range check: 150 formats as "150%" and -5 as "-5%".
            returnStr = string.Format("{0}%", tmpVal);
            return returnStr;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
