/*
 * Accepts a value whose text converts to a whole number from 100 to 65535 inclusive. Otherwise it
 * fails with the parameter error resource text plus "(100~65535)".
 */
using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;

    public class Int100To65535Validator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result = 0;
            string strErrMsg = string.Empty;
            string strFormat = string.Format("{0}(100~65535)", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString());
            try
            {
                result = Convert.ToInt32(value.ToString());
                // 0xffff is 65535, so this matches the range in the message. For example, 100
                // passes, while 99 and 65536 fail.
                if ((result < 100) || (result > 0xffff))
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
