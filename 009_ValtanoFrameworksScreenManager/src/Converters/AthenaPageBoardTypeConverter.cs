/*
 * Gives the mother-board type fitted in one slot of a bound AthenaII_Info device, with the slot
 * number passed as a binding parameter string such as "5". The first IO board whose Slot equals
 * that number supplies the type. None comes back when the parameter is empty, when the value is
 * not an AthenaII_Info, or when no board has that slot.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.Models;
using System.Windows.Controls;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class AthenaPageBoardTypeConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            AthenaII_MotherType retValue = AthenaII_MotherType.None;
            var deviceInfo = value as AthenaII_Info;
            var paramArray = parameter as string;
            if (string.IsNullOrEmpty(paramArray))
            {
                return retValue;
            }

            // Parsed before the device check, so a non-numeric parameter throws even when the
            // bound value is null.
            int array = int.Parse(paramArray);
            if (null != deviceInfo)
            {
                foreach (var board in deviceInfo.IOBoardList)
                {
                    //查找物理槽位
                    if (board.Slot == array)
                    {
                        retValue = board.Type;
                        break;
                    }
                }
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
