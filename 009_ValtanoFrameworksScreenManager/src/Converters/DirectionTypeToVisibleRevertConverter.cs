/*
 * Shows an element for the int code 1 only and collapses it for every other code. Code 0, which
 * DirectionToVisibleConverter shows, is Collapsed here.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class DirectionTypeToVisibleRevertConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Collapsed;

            // Unboxing cast: a null or non-int boxed value throws.
            int flag = (int)value;
            switch (flag)
            {
                case 1:
                    {
                        retValue = Visibility.Visible;
                    }
                    break;

                default:
                    {
                        retValue = Visibility.Collapsed;
                    }
                    break;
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
