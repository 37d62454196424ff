/*
 * Checks that a string is six two-digit hex pairs separated by colons, in either letter case.
 * Null, empty, wrong length or any other shape fails with the parameter error resource text plus
 * "(FF:FF:FF:FF:FF:FF)".
 */
using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Text.RegularExpressions;
    using System.Windows.Controls;
    using System.Globalization;
    using System.Windows;

    public class MacValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string str = string.Empty;
            string strErrMsg = string.Empty;
            string strFormat = string.Format("{0}(FF:FF:FF:FF:FF:FF)", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString());
            try
            {
                str = (string)value;
                // The length window is 12 to 17, but the pattern needs 17 characters. So a
                // 12-digit form without colons passes this test and then fails the pattern.
                if (string.IsNullOrEmpty(str) || str.Length < 12 || str.Length > 17)
                {
                    strErrMsg = strFormat;
                }
                else
                {
                    // The pattern is anchored only at the end. With the length capped at 17, a
                    // match must still cover the whole string.
                    Regex regex = new Regex(@"([0-9A-Fa-f]{2}:){5}[0-9A-Fa-f]{2}$");

                    if (!regex.IsMatch(str))
                    {
                        strErrMsg = strFormat;
                    }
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
