/*
 * Looks up the sub-card type fitted at one slot and channel of a bound AthenaII_Info device. The
 * binding parameter is a string such as "3_1", which is split on '_' into slot 3 and channel 1.
 * The first IO board with Slot 3 is then searched for a sub-board with Channel 1. UnKnown comes
 * back when the value is not an AthenaII_Info, when the parameter is empty or has no '_', or when
 * nothing matches.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;
using System.Windows.Controls;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class AthenaPageBoardItemConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            AthenaII_SubType retValue = AthenaII_SubType.UnKnown;
            var deviceInfo = value as AthenaII_Info;
            var paramArray = parameter as string;
            if (null != deviceInfo && !string.IsNullOrEmpty(paramArray))
            {
                var array = paramArray.Split('_');
                if (array.Length > 1)
                {
                    // int.Parse throws on a non-numeric part, and any parts after the second are
                    // ignored.
                    int slot = int.Parse(array[0]);
                    int channel = int.Parse(array[1]);

                    foreach (var board in deviceInfo.IOBoardList)
                    {
                        //查找物理槽位
                        if (board.Slot == slot)
                        {
                            foreach (var subBoard in board.SubBoards)
                            {
                                //查找物理子卡
                                if (subBoard.Channel == channel)
                                {
                                    retValue = subBoard.Type;
                                    break;
                                }
                            }

                            // The search stops at the first board with this slot even when none of
                            // its sub-boards matched, so a later board with the same slot is never
                            // searched.
                            break;
                        }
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
