/*
 * Accepts any number, fractions included, from 0 to 5000 inclusive. "2500.5" passes, "-1" and
 * "5001" fail the range check, and unparseable or null input fails first with the input error.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// 数字验证
    /// </summary>
    public class SizeNumberValidator : ValidationRule
    {
        /// <summary>
        /// 验证函数
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(value.ToString());
            }
            catch (Exception)
            {
                return new ValidationResult(false, "输入值错误！");
            }
            if (number < 0 || number > 5000)
            {
                return new ValidationResult(false, "范围0~5000！");
            }
            return new ValidationResult(true, null);
        }
    }
}
