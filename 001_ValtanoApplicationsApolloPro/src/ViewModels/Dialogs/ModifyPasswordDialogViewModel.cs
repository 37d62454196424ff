/*
 * Backs a change-password dialog with three bound fields: the current password, the new one and
 * its confirmation. Each field setter clears its own error text and the last result, resets the
 * result color name to Red and enables OK only when all three fields are non-empty. SetPassword
 * runs three checks against AthenaIIData.Password and the confirmation, then disables OK and sends
 * the new password through AthenaIIService.ModifyPassword. The reply arrives through the static
 * OnSetUserPassComplete event, which is subscribed in the constructor and removed in Clear, and
 * sets a green or red localized result.
 */
using System.Reflection;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    /// <summary>
    /// 修改密码对话框ViewModel
    /// </summary>
    public class ModifyPasswordDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool okBtnEnabled;
        private string password = string.Empty;
        private string passErrTxt = string.Empty;
        private string newpass = string.Empty;
        private string newErrTxt = string.Empty;
        private string verifyPass = string.Empty;
        private string verifyErrTxt = string.Empty;
        private string resultTxt = string.Empty;
        private string resultTxtColor = "Red";

        public ModifyPasswordDialogViewModel()
        {
            // Because the event is static, this subscription keeps the instance reachable until
            // Clear removes it.
            AthenaIIService.OnSetUserPassComplete += new EvdeVex.Core.Utilitys.SetUserPassComplete(AthenaIIService_OnSetUserPassComplete);
        }

        #region 属性
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                this.OnPropertyChanged("Password");
                // Only the current-password error is cleared here, and the errors on the other two
                // fields remain until those fields are edited.
                this.PassErrTxt = string.Empty;
                this.ResultTxt = string.Empty;
                this.ResultTxtColor = "Red";
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string PassErrTxt
        {
            get
            {
                return passErrTxt;
            }
            set
            {
                passErrTxt = value;
                this.OnPropertyChanged("PassErrTxt");
            }
        }

        public string NewPass
        {
            get
            {
                return newpass;
            }
            set
            {
                newpass = value;
                this.OnPropertyChanged("NewPass");
                this.ResultTxt = string.Empty;
                this.ResultTxtColor = "Red";
                this.NewErrTxt = string.Empty;
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string NewErrTxt
        {
            get
            {
                return newErrTxt;
            }
            set
            {
                newErrTxt = value;
                this.OnPropertyChanged("NewErrTxt");
            }
        }

        public string VerifyPass
        {
            get
            {
                return verifyPass;
            }
            set
            {
                verifyPass = value;
                this.OnPropertyChanged("VerifyPass");
                this.VerifyErrTxt = string.Empty;
                this.ResultTxtColor = "Red";
                this.ResultTxt = string.Empty;
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string VerifyErrTxt
        {
            get
            {
                return verifyErrTxt;
            }
            set
            {
                verifyErrTxt = value;
                this.OnPropertyChanged("VerifyErrTxt");
            }
        }

        public string ResultTxt
        {
            get
            {
                return resultTxt;
            }
            set
            {
                resultTxt = value;
                this.OnPropertyChanged("ResultTxt");
            }
        }

        public string ResultTxtColor
        {
            get
            {
                return resultTxtColor;
            }
            set
            {
                resultTxtColor = value;
                this.OnPropertyChanged("ResultTxtColor");
            }
        }

        public bool OKBtnEnabled
        {
            get
            {
                return okBtnEnabled;
            }
            set
            {
                okBtnEnabled = value;
                this.OnPropertyChanged("OKBtnEnabled");
            }
        }
        #endregion

        public void Init()
        {
        }

        public void Clear()
        {
            AthenaIIService.OnSetUserPassComplete -= new EvdeVex.Core.Utilitys.SetUserPassComplete(AthenaIIService_OnSetUserPassComplete);
        }

        private bool VerifyOKBtnCanEnabled()
        {
            bool isValidate = false;
            // All three fields must be non-empty here, and the content rules are applied later in
            // SetPassword.
            if (!string.IsNullOrEmpty(password) &&
                !string.IsNullOrEmpty(newpass) &&
                !string.IsNullOrEmpty(verifyPass))
            {
                isValidate = true;
            }
            return isValidate;
        }

        /// <summary>
        /// 验证原密码
        /// </summary>
        /// <returns></returns>
        private bool ValidateOriginalPass()
        {
            bool isValidate = false;
            // Uses plain string equality, so the comparison is ordinal and case-sensitive, and it
            // reads AthenaIIData.Password at the moment SetPassword runs.
            if (password == AthenaIIData.Password)
            {
                isValidate = true;
                this.PassErrTxt = string.Empty;
            }
            else
            {
                isValidate = false;
                this.PassErrTxt = "Password confirm error！";
            }
            return isValidate;
        }

        /// <summary>
        /// 验证新密码
        /// </summary>
        /// <returns></returns>
        private bool ValidateNewPass()
        {
            bool isValidate = false;
            // Rejects a new password equal to the stored one using the same case-sensitive
            // comparison, so "Abc" passes against a stored "abc".
            if (newpass == AthenaIIData.Password)
            {
                isValidate = false;
                this.NewErrTxt = "Password is the same with previous！";
            }
            else
            {
                isValidate = true;
                this.NewErrTxt = string.Empty;
            }
            return isValidate;
        }

        /// <summary>
        /// 验证两次密码是否相同
        /// </summary>
        /// <returns></returns>
        private bool ValidateVerifyPass()
        {
            bool isValidate = false;
            // Compares the two typed values rather than the stored password, so this check is
            // independent of the other two.
            if (newpass == verifyPass)
            {
                isValidate = true;
                this.VerifyErrTxt = string.Empty;
            }
            else
            {
                isValidate = false;
                this.VerifyErrTxt = "Password confirm error！";
            }
            return isValidate;
        }

        /// <summary>
        /// 设置密码
        /// </summary>
        public void SetPassword()
        {
            // The checks run in a fixed order and stop at the first failure, so only that field's
            // error text is set. For example, with stored "abc", current "abc", new "abc" and
            // confirmation "abd", the confirmation mismatch is reported, not the repeated
            // password.
            bool isValidate = ValidateOriginalPass();
            if (!isValidate)
            {
                return;
            }

            isValidate = ValidateVerifyPass();
            if (!isValidate)
            {
                return;
            }

            // This runs only after the confirmation matches, so newpass and verifyPass are equal
            // at this point.
            isValidate = ValidateNewPass();
            if (!isValidate)
            {
                return;
            }

            // OK stays disabled after the request because the completion handler does not enable
            // it again, and only editing a field does.
            this.OKBtnEnabled = false;
            // Sends only the new password, since the current password was already checked locally
            // against AthenaIIData.Password.
            AthenaIIService.ModifyPassword(this.newpass);
        }

        /// <summary>
        /// On failure the resource text and errMsg are joined with a space.
        /// </summary>
        private void AthenaIIService_OnSetUserPassComplete(bool isSuccess, string errMsg)
        {
            if (isSuccess)
            {
                this.ResultTxtColor = "Green";
                this.ResultTxt = Application.Current.FindResource("DataLayer_PassSuccess").ToString();
            }
            else
            {
                this.ResultTxtColor = "Red";
                this.ResultTxt = string.Format("{0} {1}", Application.Current.FindResource("DataLayer_PassFailed").ToString(), errMsg);
            }
        }
    }
}
