/*
 * Decides the device menu's visibility from the bound DeviceType together with the global
 * AthenaIIService.CurrentApplicationType. That global is read on each conversion and is not
 * watched by the binding, so a change of application type shows only when the binding updates
 * again.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    /// <summary>
    /// Shows the device menu only for the device (Athena) item while the application type is
    /// AthenaIIApp.
    /// </summary>
    public class DeviceTopoDeviceMenuConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            Visibility retValue = Visibility.Collapsed;
            // Unboxing cast to DeviceType: a null value throws before the application type is
            // read.
            DeviceType type = (DeviceType)value;
            if (type ==  DeviceType.Athena && AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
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
