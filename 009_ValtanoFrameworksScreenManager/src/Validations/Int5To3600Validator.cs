/*
 * Accepts a value whose text converts to a whole number from 5 to 3600 inclusive. Otherwise it
 * fails with the parameter error resource text plus "(5~3600)".
 */
namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;

    public class Int5To3600Validator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result = 0;
            string strErrMsg = string.Empty;
            string strFormat = string.Format("{0}(5~3600)", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString());
            try
            {
                result = Convert.ToInt32(value.ToString());
                // 0xe10 is 3600, so the test matches the message range. For example, 5 and 3600
                // pass, while 4 and 3601 fail.
                if ((result < 5) || (result > 0xe10))
                {
                    strErrMsg = strFormat;
                }
            }
            catch (Exception)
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
