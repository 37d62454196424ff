/*
 * Combines the bound DeviceType with two global checks to decide the echo menu's visibility: the
 * Scale of AthenaIIData.AthenaIIInfo and AthenaIIService.IsEchoCardContained(). The conditions
 * short-circuit in order, so IsEchoCardContained runs only for an Athena item on a 28eU device.
 * These globals are read on each conversion and are not watched by the binding.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using EvdeVex.Core.Services;
using EvdeVex.Common.DefineKeys.AthenaII;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    /// <summary>
    /// Shows the echo menu only for the device (Athena) item on a 28eU device that contains an echo card.
    /// </summary>
    public class DeviceTopoEchoDeviceMenuConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Collapsed;
            // Unboxing cast to DeviceType: a null value throws.
            DeviceType type = (DeviceType)value;
            if (type == DeviceType.Athena
                && AthenaIIData.AthenaIIInfo.Scale == AthenaII_ScaleType.Scale_28eU
                && AthenaIIService.IsEchoCardContained())
            {
                retValue = Visibility.Visible;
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
