using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Valtano.Frameworks.ScreenManager.Converters
{
    /// <summary>
    /// 菜单宽度不足 -- 供图层Item调用，展示区域菜单是否显示
    /// </summary>
    public class ScreenBackDisplayItemMenuVisibleConverter : IValueConverter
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
            Visibility visibility = Visibility.Collapsed;
            // The value must be a boxed int; a double width such as ActualWidth makes this cast
            // throw.
            int width = (int)value;
            // 菜单显示空间不足
            if (width >= 0)
            {
                // Any width of zero or more shows the menu, so only a negative width collapses it.
                visibility = Visibility.Visible;
            }
            return visibility;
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
            // Converting back always yields null.
            return null;
        }
    }
}
