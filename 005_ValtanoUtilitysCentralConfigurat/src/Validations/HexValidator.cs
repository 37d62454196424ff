/*
 * Checks text as hex bytes: after dashes and spaces are removed, it must hold an even, non-zero
 * count of hex digits. Null or empty text counts as valid, so the field may be left blank.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// Hex规则验证
    /// </summary>
    public class HexValidator : ValidationRule 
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
                // A non-string value makes the cast throw and is reported by the catch as a format
                // error.
                strValue = (String)value;
                if (!string.IsNullOrEmpty(strValue))
                {
                    //非空判断
                    string tempStr1 = strValue.Replace("-", "").Trim();//替换空格
                    string tempStr2 = tempStr1.Replace(" ", "");
                    //判断数据长度是否是十六进制数
                    if (tempStr2.Length % 2 != 0)//16进制数，即为每两位数为一组数
                    {
                        errorContent = "格式不正确！";
                    }
                    else
                    {
                        //16进制数正则表达式判断
                        Regex regex = new Regex("^[0-9A-Fa-f]+$");
                        // The + needs at least one digit, so text of only dashes such as "--"
                        // strips to an empty string and fails.
                        if (!regex.IsMatch(tempStr2))
                            errorContent = "格式不正确！";
                    }
                }
            }
            catch (Exception)
            {
                errorContent = "格式不正确！";
            }
            if (!string.IsNullOrEmpty(errorContent))
            {
                return new ValidationResult(false, errorContent);
            }

            return new ValidationResult(true, null);
        }
    }
}
