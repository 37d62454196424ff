/*
 * Turns a slot and channel, given as a binding parameter such as "2_3", into a one-based screen ID
 * for a bound AthenaII_Info device. The pair becomes a signal ID of slot * 4 + channel, so "2_3"
 * gives 11. When the slot's board is BIDIRECTIONAL, that ID is looked up in the device's echo
 * mapping; otherwise it is looked up in the physical mapping. Each lookup runs inside a lock, and
 * the stored value is raised by one, so 0 means bad input or no entry.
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
    public class AthenaPageBoardItemMappingConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            int retId = 0;
            var deviceInfo = value as AthenaII_Info;
            var paramArray = parameter as string;
            if (null != deviceInfo && !string.IsNullOrEmpty(paramArray))
            {
                var array = paramArray.Split('_');
                if (array.Length > 1)
                {
                    int slot = int.Parse(array[0]);
                    int channel = int.Parse(array[1]);
                    // Channel 4 on slot 1 gives 8, which is the same ID as channel 0 on slot 2.
                    int signalId = slot * 4 + channel;

                    var isEcho = false;
                    foreach (var board in deviceInfo.IOBoardList)
                    {
                        //查找物理槽位
                        if (board.Slot == slot)
                        {
                            if (board.Type == AthenaII_MotherType.BIDIRECTIONAL)
                            {
                                isEcho = true;
                            }
                            // Only the first board with a matching slot decides which mapping is
                            // used. When no board has this slot, the physical mapping is used.
                            break;
                        }
                    }

                    if (isEcho)
                    {
                        lock (deviceInfo.EchoIDScreenIDMappingLocker)
                        {
                            if (deviceInfo.EchoIDScreenIDMapping.ContainsKey(signalId))
                            {
                                retId = deviceInfo.EchoIDScreenIDMapping[signalId] + 1;
                            }
                        }
                    }
                    else
                    {
                        lock (AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                        {
                            if (deviceInfo.PhysicalIDScreenIDMapping.ContainsKey(signalId))
                            {
                                retId = deviceInfo.PhysicalIDScreenIDMapping[signalId] + 1;
                            }
                        }
                    }
                }
            }

            return retId;
        }

        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
