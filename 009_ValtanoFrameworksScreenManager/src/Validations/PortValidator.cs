/*
 * Accepts a string that parses to an integer from 0 to 65535 inclusive. Otherwise it fails with
 * the parameter error resource text plus "(0~65535)".
 */
using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Windows.Controls;
    using System.Globalization;
    using System.Windows;

    public class PortValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string str = string.Empty;
            string strFormat = string.Format("{0}(0~65535)", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString());
            string strErrMsg = string.Empty;
            try
            {
                // Unlike the Convert.ToInt32 rules, this requires the value to be a string. A
                // boxed int throws InvalidCastException and fails, and null makes int.Parse throw,
                // which is also a failure.
                str = (string)value;
                int port = int.Parse(str);
                if (port < 0 || port > 65535)
                {
                    strErrMsg = strFormat;
                }
            }
            catch (System.Exception)
            {
                strErrMsg = strFormat;
            }
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                return new ValidationResult(false, strErrMsg);
            }
            return new ValidationResult(true, null);
        }
    }
}
