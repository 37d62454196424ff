/*
 * Accepts whole numbers from 0 to 300 inclusive. "12" passes, "12.5" or null gives the input
 * error, and "301" gives the range error.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// 数字验证
    /// </summary>
    public class FontSizeNumberValidator : ValidationRule
    {
        /// <summary>
        /// 验证函数
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double number = 0;
            try
            {
                number = Convert.ToInt32(value.ToString());
            }
            catch (Exception)
            {
                return new ValidationResult(false, "输入值错误！");
            }
            if (number < 0 || number > 300)
            {
                return new ValidationResult(false, "范围0~300！");
            }
            return new ValidationResult(true, null);
        }
    }
}
