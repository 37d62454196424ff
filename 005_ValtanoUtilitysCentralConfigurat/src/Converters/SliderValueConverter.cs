/*
 * Formats an integer as a percent label, so 45 becomes "45%", with no scaling or rounding.
 * ConvertBack throws NotSupportedException, so this converter only suits one-way bindings.
 */
using System;
using System.Windows.Data;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    public class SliderValueConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = "0%";
            int resultValue = (int)value;

            result = string.Format("{0}%", resultValue);

            return result;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
