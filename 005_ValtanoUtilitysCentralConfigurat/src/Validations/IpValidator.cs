/*
 * Accepts only dotted IPv4 text made of four numbers from 0 to 255. Null, a non-string value and
 * text of the wrong length or shape all give the same error.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// IP规则验证
    /// </summary>
    public class IPValidator : ValidationRule 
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
                strValue = (string)value;
                if (string.IsNullOrEmpty(strValue) || strValue.Length < 7 || strValue.Length > 15)
                {
                    errorContent = "IP格式不正确！";
                }
                else
                {
                    Regex regex = new Regex(@"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
                    if (!regex.IsMatch(strValue))
                        errorContent = "IP格式不正确！";
                }
            }
            catch (Exception)
            {
                errorContent = "IP格式不正确！";
            }
            if (!string.IsNullOrEmpty(errorContent))
            {
                return new ValidationResult(false, errorContent);
            }

            return new ValidationResult(true, null);
        }
    }
}
