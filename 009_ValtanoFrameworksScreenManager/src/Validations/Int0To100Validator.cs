/*
 * Accepts any value whose text converts to a whole number from 0 to 100 inclusive. Otherwise it
 * returns a failed result whose message is the ScreenManager_Dialog_ParamError resource text plus
 * "(0~100)".
 */
using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Windows.Controls;
    using System.Globalization;
    using System.Windows;

    public class Int0To100Validator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result = 0;
            string strErrMsg = string.Empty;
            string strFormat = string.Format("{0}(0~100)", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString());
            try
            {
                // A null value throws on ToString, and "12.5" or "" throws FormatException; both
                // are caught as failures. " 42 " passes, since surrounding spaces are allowed.
                result = Convert.ToInt32(value.ToString());
                if (result < 0 || result > 100)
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
