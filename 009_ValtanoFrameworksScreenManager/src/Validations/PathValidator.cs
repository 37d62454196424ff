/*
 * WPF validation rule for a file path. It rejects null, empty and non-string values, and any text
 * the pattern refuses, always with the same fixed message.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    public class PathValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string strInputString = string.Empty;
            string strError = string.Empty;
            string errorString = "Format error!(C://1.bat)";

            try
            {
                strInputString = (string)value;

                if (string.IsNullOrEmpty(strInputString))
                {
                    strError = errorString;
                }
                else
                {
                    // An optional drive prefix such as C:\ is followed by any characters except /
                    // : * ? " < > | and comma. Backslashes are allowed, so C:\tools\run.bat and
                    // tools\run.bat pass, while C:/run.bat and a,b fail. The pattern alone would
                    // accept an empty string, which is why the IsNullOrEmpty check runs first.
                    Regex rs = new Regex(@"^([a-zA-Z]:\\)?[^\/\:\*\?\""\<\>\|\,]*$"); //special char

                    if (!rs.IsMatch(strInputString))
                    {
                        strError = errorString;
                    }
                }
            }
            catch (Exception)
            {
                strError = errorString;
            }

            if (!string.IsNullOrEmpty(strError))
            {
                return new ValidationResult(false, strError);
            }

            return new ValidationResult(true, null);
        }
    }
}
