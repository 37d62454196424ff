using System;
using System.Windows.Data;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    /// <summary>
    /// Maps CentralBaudRateType to a zero-based list index and back, so a selector can bind
    /// SelectedIndex to the enum. The index order 0 to 8 runs from 2400 to 115200 and must match
    /// the order of the items in the bound list. CentralBaudRateType has no 28800 (index 4) and no
    /// 76800 (index 7).
    /// </summary>
    public class BaudRateConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is null or not a CentralBaudRateType.
            var preType = (CentralBaudRateType)value;
            int converType = 0;
            switch (preType)
            {

                case CentralBaudRateType.BaudRate2400: converType = 0; break;
                case CentralBaudRateType.BaudRate4800: converType = 1; break;
                case CentralBaudRateType.BaudRate9600: converType = 2; break;
                case CentralBaudRateType.BaudRate19200: converType = 3; break;
                case CentralBaudRateType.BaudRate38400: converType = 5; break;
                case CentralBaudRateType.BaudRate57600: converType = 6; break;
                case CentralBaudRateType.BaudRate115200: converType = 8; break;
            }
            // A value not listed in the switch falls back to index 0, which selects 2400.
            return converType;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            int preType = (int)value;
            // An index not listed, such as -1 when nothing is selected, returns the enum's zero
            // value, 9600.
            CentralBaudRateType converType = 0;

            switch (preType)
            {
                case 0: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate2400; break;
                case 1: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate4800; break;
                case 2: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate9600; break;
                case 3: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate19200; break;
                case 5: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate38400; break;
                case 6: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate57600; break;
                case 8: converType = (CentralBaudRateType)CentralBaudRateType.BaudRate115200; break;

            }
            return converType;
        }
    }
}
