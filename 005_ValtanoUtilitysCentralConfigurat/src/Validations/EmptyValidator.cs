/*
 * Fails when the value is null, an empty string or not a string at all; any other string passes,
 * even one made only of spaces.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// 非空验证
    /// </summary>
    public class EmptyValidator : ValidationRule 
    {
        /// <summary>
        /// 验证函数
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            String strValue = string.Empty;
            String errorContent = string.Empty;
            try
            {
                // A non-string value makes this cast throw, and the catch turns that into the same
                // error.
                strValue = (string)value;
                if (string.IsNullOrEmpty(strValue))
                {
                    errorContent = "值不能为空！";
                }
            }
            catch (Exception)
            {
                errorContent = "值不能为空！";
            }

            if (!string.IsNullOrEmpty(errorContent))
            {
                return new ValidationResult(false, errorContent);
            }

            return new ValidationResult(true, null);
        }

    }
}
