/*
 * An integer range rule whose inclusive bounds come from the settable Min and Max properties.
 * Input that fails to convert or falls outside the bounds returns the parameter error resource
 * text followed by those bounds.
 */
using System;

namespace Valtano.Frameworks.ScreenManager.Validations
{
    using System.Windows.Controls;
    using System.Globalization;
    using System.Windows;

    public class NumberValidator : ValidationRule
    {
        /// <summary>
        /// Both bounds default to 0, so an instance with neither property set accepts only "0". If
        /// Min exceeds Max, every value fails.
        /// </summary>
        private int min;
        private int max;

        public int Min
        {
            get
            {
                return this.min;
            }
            set
            {
                this.min = value;
            }
        }

        public int Max
        {
            get
            {
                return this.max;
            }
            set
            {
                this.max = value;
            }
        }
        
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result = 0;
            string strErrMsg = string.Empty;
            // The bounds are read on each call, so a change to Min or Max takes effect on the next
            // validation. For example, with Min 10 and Max 20 the suffix reads "(10~20)".
            string strFormat = string.Format("{0}({1}~{2})", Application.Current.FindResource("ScreenManager_Dialog_ParamError").ToString(), Min, Max);
            try
            {
                result = Convert.ToInt32(value.ToString());
                if (result < Min || result > Max)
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
