/*
 * Picks a background color string for a signal window from its bound int position. Positions 0 to
 * 20 each return their own slot color constant from AthenaIIInputCardColorDefineKeys. Any other
 * position, including a negative one, matches no case and keeps the fixed string set before the
 * switch. The result is returned as a string, and no brush or color object is built here.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using EvdeVex.Core.Datas;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    public class WinSignalBackColorConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: the value must be a boxed int, and null throws before any color is
            // chosen.
            int position = (int)value;

            // Default for any position outside 0 to 20, because the switch below has no default
            // branch.
            string retValue = "#FF0B91DE";
            switch (position)
            {
                // Cases 0 to 20 map position n to the slot color constant for n, each case reading
                // a different constant name.
                case 0:
                    {
                        // The colors are read from the define-keys class, so a color changed there
                        // changes for every window at that position.
                        retValue = AthenaIIInputCardColorDefineKeys.SlotZeroColor;
                    }
                    break;
                case 1:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotOneColor;
                    }
                    break;

                case 2:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotTwoColor;
                    }
                    break;

                case 3:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotThreeColor;
                    }
                    break;

                case 4:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotFourColor;
                    }
                    break;

                case 5:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotFiveColor;
                    }
                    break;

                case 6:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotSixColor;
                    }
                    break;

                case 7:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotSevenColor;
                    }
                    break;

                case 8:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotEightColor;
                    }
                    break;

                case 9:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotNineColor;
                    }
                    break;

                case 10:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotTenColor;
                    }
                    break;

                case 11:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotEleColor;
                    }
                    break;

                case 12:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotTwelColor;
                    }
                    break;

                case 13:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotThireTeenColor;
                    }
                    break;

                case 14:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotfourTeenColor;
                    }
                    break;

                // Position 15 maps to its slot constant like its neighbours, with no special value
                // here.
                case 15:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotFifTeenColor;
                    }
                    break;

                case 16:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotSixTeenColor;
                    }
                    break;

                case 17:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotSevenTeenColor;
                    }
                    break;

                case 18:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotEightTeenColor;
                    }
                    break;

                case 19:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotNineTeenColor;
                    }
                    break;

                // Position 20 is the highest one handled. Position 21 and above fall back to the
                // default string set before the switch.
                case 20:
                    {
                        retValue = AthenaIIInputCardColorDefineKeys.SlotTweltyColor;
                    }
                    break;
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
