/*
 * Converts a bound AthenaII_ScaleType into a short text label, with one switch case for each
 * listed scale. No application resources are looked up here, unlike the card-type converters.
 * ConvertBack returns null, so the binding only converts from source to target.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    /// <summary>
    /// Turns a scale enum into its label, such as Scale_10U into "10U"; Scale_Unknown and any value not
    /// listed give an empty string.
    /// </summary>
    public class DeviceScaleConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            AthenaII_ScaleType scale = AthenaII_ScaleType.Scale_Unknown;
            // Null throws on this cast. An undefined numeric value reaches the default branch and
            // keeps the empty string.
            scale = (AthenaII_ScaleType)value;
            string retValue = string.Empty;
            switch (scale)
            {
                case AthenaII_ScaleType.Scale_2U:
                    retValue = "2U";
                    break;

                case AthenaII_ScaleType.Scale_4U:
                    retValue = "4U";
                    break;

                case AthenaII_ScaleType.Scale_10U:
                    retValue = "10U";
                    break;

                case AthenaII_ScaleType.Scale_16U:
                    retValue = "16U";
                    break;

                case AthenaII_ScaleType.Scale_28U:
                    retValue = "28U";
                    break;

                case AthenaII_ScaleType.Scale_28eU:
                    retValue = "28eU";
                    break;

                // Listed apart from the default branch but gives the same empty result.
                case AthenaII_ScaleType.Scale_Unknown:
                    retValue = string.Empty;
                    break;

                default:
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
