/*
 * Reports whether the signal at a slot and channel is valid, with the pair passed as a binding
 * parameter such as "1_2". The pair becomes signal ID slot * 4 + channel, so "1_2" gives 6. For
 * ApolloApp and ATHENA_II_XIO_IFLY_II, that ID is first turned back into a logical ID through
 * AthenaIIData.LogicalIDPhysicalIDMapping before SignalInfoList is read. Other application types
 * read SignalInfoList by the signal ID directly. An OutSignalInfoList entry for the same signal ID
 * then overrides the result. False comes back for a value that is not an AthenaII_Info, an empty
 * parameter or a missing entry.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;
using System.Windows.Controls;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class AthenaPageBoardItemValidConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            bool retValue = false;
            var deviceInfo = value as AthenaII_Info;
            var paramArray = parameter as string;
            if (null != deviceInfo && !string.IsNullOrEmpty(paramArray))
            {
                var array = paramArray.Split('_');
                if (array.Length > 1)
                {
                    int slot = int.Parse(array[0]);
                    int channel = int.Parse(array[1]);
                    int signalId = slot * 4 + channel;
                    if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp || AthenaIIService.CurrentApplicationType == ApplicationType.ATHENA_II_XIO_IFLY_II)
                    {
                        // Stays -1 when no mapping entry has this physical ID. The lookup below
                        // then succeeds only if -1 is itself a key.
                        int logicalId = -1;
                        // Searches the mapping in reverse: the first key whose value equals the
                        // signal ID is taken.
                        foreach (var item in AthenaIIData.LogicalIDPhysicalIDMapping)
                        {
                            if (item.Value== signalId)
                            {
                                logicalId = item.Key;
                                break;
                            }
                        }
                        lock (AthenaIIData.SignalInfoListLocker)
                        {
                            if (AthenaIIData.SignalInfoList.ContainsKey(logicalId))
                            {
                                retValue = AthenaIIData.SignalInfoList[logicalId].IsValid;
                            }
                        }
                    }
                    else
                    {
                        // The key is checked again inside the lock, so the value that is read
                        // comes from the list while it is locked.
                        if (AthenaIIData.SignalInfoList.ContainsKey(signalId))
                        {
                            lock (AthenaIIData.SignalInfoListLocker)
                            {
                                if (AthenaIIData.SignalInfoList.ContainsKey(signalId))
                                {
                                    retValue = AthenaIIData.SignalInfoList[signalId].IsValid;
                                }
                            }
                        }

                    }

                    // Takes precedence: when the out-signal list holds this ID, its IsValid
                    // replaces any value found above.
                    if (AthenaIIData.OutSignalInfoList.ContainsKey(signalId))
                    {
                        retValue = AthenaIIData.OutSignalInfoList[signalId].IsValid;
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
