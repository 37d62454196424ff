using System;
using System.Globalization;
using System.Windows.Data;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    /// <summary>
    /// 3比4大小 -- 供图层Item调用，3比4制式，预留掉轮播倒计时相关信息的展示区域
    /// </summary>
    public class ScreenBackItemFourThirdConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targeType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targeType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; any other type, including an int or null, makes
            // this unboxing cast throw.
            double width = (double)value;
            // 宽度为0
            if (width == 0)
            {
                // Returns a boxed int here but a double below, so a double target gets an int zero
                // only in this case.
                return 0;
            }
            // The height is three quarters of the width, for example 400 wide gives 300.
            return (width * 3 / 4);
        }
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targeType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targeType, object parameter, CultureInfo culture)
        {
            // Two-way bindings get null back; the converter only works in the source-to-target
            // direction.
            return null;
        }
    }
}
