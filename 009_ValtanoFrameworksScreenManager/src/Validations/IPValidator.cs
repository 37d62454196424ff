using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Windows.Controls;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows;

    public class IPValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string str = string.Empty;
            string strErrMsg = string.Empty;
            string strFormat = string.Format("{0}(1.1.1.1)", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString());
            try
            {
                str = (string)value;
                // Seven characters is the shortest dotted form (four single digits) and fifteen
                // the longest (four three-digit parts). Null and empty fail here too.
                if (string.IsNullOrEmpty(str) || str.Length < 7 || str.Length > 15)
                {
                    strErrMsg = strFormat;
                }
                else
                {
                    // Each part matches 250–255, 200–249, or one to three digits beginning with 0
                    // or 1. So leading zeros such as "010" are accepted, while "256" is not.
                    Regex regex = new Regex(@"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
                    if (!regex.IsMatch(str))
                    {
                        strErrMsg = strFormat;
                    }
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
