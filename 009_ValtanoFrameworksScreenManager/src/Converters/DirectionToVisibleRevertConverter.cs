/*
 * Shows an element for direction codes 2 and 3 and collapses it for every other code, including
 * negative codes and codes above 3. Paired with DirectionToVisibleConverter, it gives the opposite
 * result only within 0 to 3.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class DirectionToVisibleRevertConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Collapsed;

            // Unboxing cast: a null or non-int value throws instead of giving Collapsed.
            int flag = (int)value;
            switch (flag)
            {
                case 2:
                case 3:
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
