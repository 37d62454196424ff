/*
 * Maps CentralStopBitType to a zero-based list index and back for a selector bound by
 * SelectedIndex. StopBit1 is index 0 and StopBit2 is index 1, matching a two-item list in that
 * order.
 */
using System;
using System.Windows.Data;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    public class StopbitConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            var preStopDivisionType = (CentralStopBitType)value;
            // Any other enum value returns index 0, the same index as StopBit1.
            int converStopDivisionType = 0;
            switch (preStopDivisionType)
            {
                case CentralStopBitType.StopBit1: converStopDivisionType = 0; break;
                case CentralStopBitType.StopBit2: converStopDivisionType = 1; break;
            }
            return converStopDivisionType;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            int preStopDivisionType = (int)value;
            // An index other than 0 or 1, such as -1 for no selection, returns the enum's zero
            // value.
            CentralStopBitType converStopDivisionType = 0;
            switch (preStopDivisionType)
            {

                case 0: converStopDivisionType = (CentralStopBitType)CentralStopBitType.StopBit1; break;
                case 1: converStopDivisionType = (CentralStopBitType)CentralStopBitType.StopBit2; break;

            }
            return converStopDivisionType;
        }
    }
}
