/*
 * Reads SwitchBoardID from the control board of a bound AthenaII_Info device. When the value is
 * not an AthenaII_Info, or the device has no control board, the fixed fallback 0xF (15) comes back
 * instead.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class AthenaPageSwitchBoardIDConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            int retValue = 0xF;
            var deviceInfo = value as AthenaII_Info;
            if (null != deviceInfo && null != deviceInfo.ControlBoard)
            {
                // Any ID the control board reports, including 15, passes through unchanged.
                retValue = deviceInfo.ControlBoard.SwitchBoardID;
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
