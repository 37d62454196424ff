using System;
using System.Globalization;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// 数字验证
    /// </summary>
    public class NumberValidator : ValidationRule 
    {
        /// <summary>
        /// 验证函数
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // Any number the current culture can parse passes, with no range limit; null input
                // is rejected through the thrown exception.
                double number = Convert.ToDouble(value.ToString());
            }
            catch (Exception)
            {
                return new ValidationResult(false, "值错误！");
            }
            return new ValidationResult(true, null);
        }
    }
}
