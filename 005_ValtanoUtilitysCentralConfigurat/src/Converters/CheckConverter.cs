/*
 * Maps CentralCheckType to a zero-based list index and back, so a selector can bind SelectedIndex
 * to the enum. The order No, Even, Odd, MarkHigh, SpaceLow gives indexes 0 to 4 and must match the
 * order of the items in the bound list.
 */
using System;
using System.Windows.Data;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    public class CheckConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            var preType = (CentralCheckType)value;
            // An enum value outside the five cases returns index 0, the same index as No.
            int converType = 0;
            switch (preType)
            {

                case CentralCheckType.No: converType = 0; break;
                case CentralCheckType.Even: converType = 1; break;
                case CentralCheckType.Odd: converType = 2; break;
                case CentralCheckType.MarkHigh: converType = 3; break;
                case CentralCheckType.SpaceLow: converType = 4; break;
            }

            return converType;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            int preType = (int)value;
            // An index outside 0 to 4, such as -1 when nothing is selected, falls through to
            // SpaceLow.
            CentralCheckType converType = CentralCheckType.SpaceLow;

            switch (preType)
            {

                case 0: converType = (CentralCheckType)CentralCheckType.No; break;
                case 1: converType = (CentralCheckType)CentralCheckType.Even; break;
                case 2: converType = (CentralCheckType)CentralCheckType.Odd; break;
                case 3: converType = (CentralCheckType)CentralCheckType.MarkHigh; break;
                case 4: converType = (CentralCheckType)CentralCheckType.SpaceLow; break;
            }
            return converType;
        }
    }
}
