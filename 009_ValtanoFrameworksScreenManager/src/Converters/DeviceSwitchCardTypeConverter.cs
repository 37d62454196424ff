/*
 * Turns an int switch-card type code into a display label. Codes 0 to 4 and 18 to 20 map to fixed
 * model names, and 15 maps to the application resource "ScreenManager_None". Any other code,
 * including 5 to 14, 16 and 17, maps to "ScreenManager_Unknown". Both resources come from
 * Application.Current.FindResource, which throws when a key is absent.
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
    public class DeviceSwitchCardTypeConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: a null value or a boxed value of another width, such as a long,
            // throws.
            int switchType = (int)value;
            string retValue = System.Windows.Application.Current.FindResource("ScreenManager_Unknown").ToString();
            switch (switchType)
            {
                case 0:
                    retValue = "VN16";
                    break;

                case 1:
                    retValue = "VC16";
                    break;

                case 2:
                    retValue = "VC40";
                    break;

                case 3:
                    retValue = "VC72";
                    break;

                case 4:
                    retValue = "VC144";
                    break;

				case 15:
					retValue = System.Windows.Application.Current.FindResource("ScreenManager_None").ToString();
					break;

                // Codes 18 to 20 sit apart from the 0 to 4 run, so 16 and 17 fall through to the
                // Unknown label.
                case 18:
                    retValue = "M23636";
                    break;
                case 19:
                    retValue = "M21147";
                    break;
                case 20:
                    retValue = "M21167";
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
