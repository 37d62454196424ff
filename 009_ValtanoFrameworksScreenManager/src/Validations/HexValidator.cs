/*
 * Accepts null, empty, or text made only of hex digits with an even digit count once dashes and
 * spaces are removed. Every other input, including a value that is not a string, fails with one
 * fixed message.
 */
using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Windows.Controls;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Globalization;

    public class HexValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string str = string.Empty;
            string strErrMsg = string.Empty;
            try
            {
                // A value that is not a string throws here, and the catch reports it as a format
                // error. Null casts to null and skips every check, so it passes.
                str = (string)value;
                if (!string.IsNullOrEmpty(str))
                {
                    // Removes every dash, trims the ends, then drops every space. For example,
                    // "0A-1B 2C" becomes "0A1B2C", which has six digits and passes; "ABC" has
                    // three digits and fails the even-count test.
                    string strRemoveSplit = str.Replace("-", "").Trim();
                    string strHex = strRemoveSplit.Replace(" ", "");
                    if (strHex.Length % 2 != 0)
                    {
                        strErrMsg = "Format error!";
                    }
                    else
                    {
                        Regex regex = new Regex(@"^[0-9A-Fa-f]+$");

                        if (!regex.IsMatch(strHex))
                        {
                            strErrMsg = "Format error!";
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                strErrMsg = "Format error!";
            }
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                return new ValidationResult(false, strErrMsg);
            }
            return new ValidationResult(true, null);
        }
    }
}
