/*
 * Picks a title color string from a bound bool, with one fixed string when the flag is true and
 * another when it is false.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Core.Datas;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class WinSignalTitleColorConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: a null or non-bool value throws before any color is chosen.
            bool hasData = (bool)value;

            // Kept when the flag is false and replaced when it is true.
            string retValue = "#FF0768C9";
            if (hasData)
            {
                retValue = "#FF7107C9";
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
