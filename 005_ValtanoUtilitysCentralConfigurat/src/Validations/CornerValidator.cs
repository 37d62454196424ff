/*
 * Accepts a corner radius either as one whole number from 0 to 100 or as four such numbers joined
 * by commas, and reports any other input as invalid.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// 获取圆角的验证
    /// </summary>
    public class CornerValidator : ValidationRule 
    {
        /// <summary>
        /// 验证函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            String errorContent = string.Empty;
            try
            {
                double number = 0;
                try
                {
                    // A single number is tried first. "101" parses and then fails the range check,
                    // while "10,20,30,40" throws a FormatException and moves on to the regex.
                    number = Convert.ToInt32(value.ToString());
                    if (number < 0 || number > 100)
                    {
                        errorContent = "范围0~100！";
                    }
                }
                catch(Exception)
                {
                    string corner=value.ToString();
                    // Each of the four parts is 100, or one or two digits with an optional leading
                    // 0, and spaces are not allowed. "5,10,100,0" passes; "5, 10, 100, 0" and
                    // "12.5" fail.
                    Regex regex = new Regex(@"^((100|[0]?\d\d?)\,){3}(100|[0]?\d\d?)$");
                    if (!regex.IsMatch(corner))
                        errorContent = "格式不正确！";
                }

            }
            catch (Exception)
            {
                // A null value throws in both tries and ends here.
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
