/*
 * Defines WPF ValidationRule classes for bound input values: non-empty, corner radius, hex bytes,
 * any number, size, font size, IPv4 address and port. Each rule parses the value itself, catches
 * cast and parse exceptions, and turns them into a failed ValidationResult with a message rather
 * than letting them escape; a value that passes returns ValidationResult.ValidResult.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace Valtano.Frameworks.CentralConfigurationManager.Validations
{
    public class EmptyValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueStr = string.Empty;
            string validStr = string.Empty;

            try
            {
                // A non-string value makes the cast throw and gets the same empty-value message;
                // null casts without error and fails the emptiness check.
                valueStr = (string)value;

                if (string.IsNullOrEmpty(valueStr))
                {
                    validStr = "值不能为空！";
                }
            }
            catch (Exception)
            {
                validStr = "值不能为空！";
            }
            if (!string.IsNullOrEmpty(validStr))
            {
                return new ValidationResult(false, validStr);
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }

    public class CornerValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string validStr = string.Empty;

            try
            {
                double number = 0;
                try
                {
                    // First tries a single whole number in 0–100: "5" passes and "150" fails the
                    // range; text that is not an int falls to the catch below.
                    number = Convert.ToInt32(value.ToString());

                    if (number < 0 || number > 100)
                    {
                        validStr = "范围0~100！";
                    }
                }
                catch (Exception)
                {
                    string regStr = value.ToString();
                    // Otherwise exactly four comma-separated values are required, each 100 or one
                    // or two digits with an optional leading 0: "5,5,0,10" passes, while "5,5,5"
                    // or "5.5" fails.
                    Regex ps = new Regex(@"^((100|[0]?\d\d?)\,){3}(100|[0]?\d\d?)$");
                    if (!ps.IsMatch(regStr))
                    {
                        validStr = "格式不正确！";
                    }
                }
            }
            catch (Exception)
            {
                // Reached for null input, since ToString throws both in the try and in the inner
                // catch.
                validStr = "IP格式不正确！";
            }
            if (!string.IsNullOrEmpty(validStr))
            {
                return new ValidationResult(false, validStr);
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }

    public class HexValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueStr = string.Empty;
            string validStr = string.Empty;

            try
            {
                valueStr = (string)value;

                if (!string.IsNullOrEmpty(valueStr))
                {
                    // Hyphens and spaces are removed before checking, so "0A-1B 2C" becomes
                    // "0A1B2C", six digits, and passes; an odd count such as "ABC" fails. Empty or
                    // null input skips every check and is valid.
                    string subStr = valueStr.Replace("-", "").Trim();

                    //去空格
                    subStr = subStr.Replace(" ", "");
                    //偶数
                    if (subStr.Length % 2 != 0)
                    {
                        validStr = "格式不正确！";
                    }
                    else
                    {
                        // After stripping, only 0–9 and A–F in either case may remain.
                        Regex ps = new Regex(@"^[0-9A-Fa-f]+$");

                        if (!ps.IsMatch(subStr))
                        {
                            validStr = "格式不正确！";
                        }
                    }
                }
            }
            catch (Exception)
            {
                validStr = "格式不正确！";
            }
            if (!string.IsNullOrEmpty(validStr))
            {
                return new ValidationResult(false, validStr);
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }

    public class NumberValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                double number = Convert.ToDouble(value.ToString());
            }
            catch (Exception)
            {
                return new ValidationResult(false, "值错误！");
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }

    public class SizeNumberValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double number = 0;
            try
            {
                number = Convert.ToDouble(value.ToString());
            }
            catch (Exception)
            {
                return new ValidationResult(false, "输入值错误！");
            }
            // Bounds are inclusive: 0 and 5000 pass, 5000.1 fails.
            if (number < 0 || number > 5000)
            {
                return new ValidationResult(false, "范围0~5000！");
            }

            return ValidationResult.ValidResult;
        }

        #endregion
    }

    public class FontSizeNumberValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double number = 0;
            try
            {
                // Uses ToInt32, so a decimal such as "12.5" is an input error rather than being
                // checked against 0–300.
                number = Convert.ToInt32(value.ToString());
            }
            catch (Exception)
            {
                return new ValidationResult(false, "输入值错误！");
            }
            if (number < 0 || number > 300)
            {
                return new ValidationResult(false, "范围0~300！");
            }
            return ValidationResult.ValidResult;
        } 

        #endregion
    }

    public class IPValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueStr = string.Empty;
            string validStr = string.Empty;

            try
            {
                valueStr = (string)value;

                // Length 7–15 is a quick filter covering the shortest and longest dotted forms
                // before the regex runs.
                if (string.IsNullOrEmpty(valueStr) || valueStr.Length < 7 || valueStr.Length > 15)
                {
                    validStr = "IP格式不正确！";
                }
                else
                {
                    // Each of four dot-separated parts must be 0–255, so 256 in any part, or a
                    // fifth part, fails.
                    Regex ps = new Regex(@"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");

                    if (!ps.IsMatch(valueStr))
                    {
                        validStr = "IP格式不正确！";
                    }
                }
            }
            catch (Exception)
            {
                validStr = "IP格式不正确！";
            }
            if (!string.IsNullOrEmpty(validStr))
            {
                return new ValidationResult(false, validStr);
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }

    public class PortValidator : ValidationRule
    {
        #region Method

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int portNum = 0;
            string validStr = string.Empty;

            try
            {
                string strPortNum = (string)value;

                // int.Parse sends null, blank and decimal input to the catch; 0 and 65535 are both
                // accepted.
                portNum = int.Parse(strPortNum);

                if (portNum < 0 || portNum > 65535)
                {
                    validStr = "端口格式不正确！";
                }
            }
            catch (Exception)
            {
                validStr = "端口格式不正确！";
            }
            if (!string.IsNullOrEmpty(validStr))
            {
                return new ValidationResult(false, validStr);
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }
}
