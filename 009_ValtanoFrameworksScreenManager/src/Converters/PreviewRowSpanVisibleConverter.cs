/*
 * Maps a bool to an int row span: true gives 1 and false gives 2, so the element spans two rows
 * when the flag is false. A null or non-bool value throws on the unboxing cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class PreviewRowSpanVisibleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            int retValue = 1;

            bool flag = (bool)value;
            if (flag)
            {
                retValue = 1;
            }
            else
            {
                retValue = 2;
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
