/*
 * Maps CentralDataLengthType to a zero-based list index and back for a selector bound by
 * SelectedIndex. Indexes 0 to 3 stand for data lengths 5 to 8, so the bound list must hold four
 * items in that order. For example, DataLength7 converts to 2, and index 2 converts back to
 * DataLength7.
 */
using System;
using System.Windows.Data;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    public class DataLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            var preDataLength = (CentralDataLengthType)value;
            // An enum value not listed returns index 0, the same index as DataLength5.
            int converDataLength = 0;
            switch (preDataLength)
            {

                case CentralDataLengthType.DataLength5: converDataLength = 0; break;
                case CentralDataLengthType.DataLength6: converDataLength = 1; break;
                case CentralDataLengthType.DataLength7: converDataLength = 2; break;
                case CentralDataLengthType.DataLength8: converDataLength = 3; break;
            }
            return converDataLength;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            int preDataLength = (int)value;
            // An index outside 0 to 3, such as -1 for no selection, returns DataLength8.
            CentralDataLengthType converDataLength = CentralDataLengthType.DataLength8;

            switch (preDataLength)
            {
                case 0: converDataLength = (CentralDataLengthType)CentralDataLengthType.DataLength5; break;
                case 1: converDataLength = (CentralDataLengthType)CentralDataLengthType.DataLength6; break;
                case 2: converDataLength = (CentralDataLengthType)CentralDataLengthType.DataLength7; break;
                case 3: converDataLength = (CentralDataLengthType)CentralDataLengthType.DataLength8; break;
            }
            return converDataLength;
        }
    }
}
