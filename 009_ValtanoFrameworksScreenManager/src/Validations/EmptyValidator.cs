/*
 * WPF validation rule that fails on null or empty input and on any value that is not a string,
 * reporting the ScreenManager_NameEmpty resource text. A whitespace-only string passes, because it
 * is neither null nor empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    public class EmptyValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string strInputString = string.Empty;
            string strError = string.Empty;
            // The resource is looked up on every call, outside the try, so an exception from
            // FindResource is not turned into a validation result.
            string errorString = Application.Current.FindResource("ScreenManager_NameEmpty").ToString();

            try
            {
                strInputString = (string)value;

                if (string.IsNullOrEmpty(strInputString))
                {
                    strError = errorString;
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
