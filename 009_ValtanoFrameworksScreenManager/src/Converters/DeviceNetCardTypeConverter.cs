/*
 * Turns an int net-card type code into a display label. Codes 0 to 4 map to fixed model names, and
 * 15 maps to the application resource "ScreenManager_None". Any other code, such as 5 or -1, maps
 * to the resource "ScreenManager_Unknown". Both resources are found through
 * Application.Current.FindResource.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class DeviceNetCardTypeConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: a null value or a boxed value of another width, such as a long,
            // throws.
            int netType = (int)value;
            string retValue = System.Windows.Application.Current.FindResource("ScreenManager_Unknown").ToString();
            switch (netType)
            {
                case 0:
                    retValue = "NS16";
                    break;

                case 1:
                    retValue = "NS24";
                    break;

                case 2:
                    retValue = "NS48";
                    break;

                case 3:
                    retValue = "NS96";
                    break;

                case 4:
                    retValue = "NS9";
                    break;

				case 15:
					// FindResource throws when the key is not present in the application's
					// resources.
					retValue = System.Windows.Application.Current.FindResource("ScreenManager_None").ToString();
					break;

                default:
                    retValue = System.Windows.Application.Current.FindResource("ScreenManager_Unknown").ToString();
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
