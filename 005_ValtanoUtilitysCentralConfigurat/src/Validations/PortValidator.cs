/*
 * Accepts a string holding a whole number from 0 to 65535 inclusive.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Validations
{
    /// <summary>
    /// Port规则验证
    /// </summary>
    public class PortValidator : ValidationRule 
    {
        /// <summary>
        /// 验证函数
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int port = 0;
            String errorContent=string.Empty;
            try
            {
                String portStr = (String)value;
                // int.Parse throws for null, for non-numeric text and for too-large text such as
                // "99999999999", and a non-string value fails the cast above. Each case ends in
                // the catch with the same message.
                port=int.Parse(portStr);
                if(port<0||port>65535)
                {
                    errorContent = "端口格式不正确！";
                }
            }
            catch(Exception)
            {
                errorContent = "端口格式不正确！";
            }
            if (!string.IsNullOrEmpty(errorContent))
            {
                return new ValidationResult(false, errorContent);
            }

            return new ValidationResult(true, null);
        }
    }
}
