/*
 * WPF validation rule for names. Null or empty input reports the ScreenManager_NameEmpty text; any
 * other input must be one or more word characters, or it reports the ScreenManager_NameSpecial
 * text.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    public class NameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string strInputString = string.Empty;
            string strError = string.Empty;
            string specialErrorString = Application.Current.FindResource("ScreenManager_NameSpecial").ToString();
            string errorString = Application.Current.FindResource("ScreenManager_NameEmpty").ToString();

            try
            {
                strInputString = (string)value;

                if (string.IsNullOrEmpty(strInputString))
                {
                    strError = errorString;
                }
                else
                {
                    // In .NET, \w covers Unicode letters, digits and connector punctuation such as
                    // underscore, so "Zone_2" passes while "Zone 2" and "Zone-2" fail.
                    Regex rs = new Regex(@"^\w+$"); //special char

                    if (!rs.IsMatch(strInputString))
                    {
                        strError = specialErrorString;
                    }
                }
            }
            catch (Exception)
            {
                // A value that is not a string fails the cast and gets the special-character
                // message, not the empty-name message.
                strError = specialErrorString;
            }

            if (!string.IsNullOrEmpty(strError))
            {
                return new ValidationResult(false, strError);
            }

            return new ValidationResult(true, null);
        }
    }
}
