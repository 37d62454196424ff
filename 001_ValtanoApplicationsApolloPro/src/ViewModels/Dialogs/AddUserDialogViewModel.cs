/*
 * Backs an add-user dialog in which the user name, password and confirmation are bound strings
 * whose setters re-evaluate whether OK may be pressed. AddUsre validates the inputs, disables OK
 * and passes the request to AthenaIIService. The outcome arrives later through the static
 * OnSetAddUserComplete event, which this instance subscribes to when constructed. The handler
 * re-enables OK and then, on the UI dispatcher, either closes the dialog or shows the error
 * through the view passed to Init. Init must receive the view before a reply arrives, and Clear
 * must be called when the dialog goes away, because the static event otherwise keeps this instance
 * referenced and its handler running.
 */
using System;
using System.Windows;
using System.Reflection;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using Valtano.Applications.ApolloPro.Views.Dialogs;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    /// <summary>
    /// 添加用户对话框ViewModel
    /// </summary>
    public class AddUserDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool okBtnEnabled;
        /// <summary>
        /// 需要当前界面，用于出错了关闭对话框
        /// </summary>
        private AddUserDialog DialogView;

        /// <summary>
        /// Resolved from application resources when the instance is constructed, so
        /// Application.Current must exist and contain this key, since FindResource throws if the
        /// key is missing.
        /// </summary>
        private string titleName = Application.Current.FindResource("Main_Pass_addUserTxt").ToString();
        private string username = string.Empty;
        private string password = string.Empty;
        private string verifyPass = string.Empty;
        /// <summary>
        /// Sent unchanged to AddUser unless the view sets Usertype, and changing it does not
        /// re-evaluate OK.
        /// </summary>
        private int usertype = 2;
        private string userErrTxt = string.Empty;
        private string passErrTxt = string.Empty;
        private string verifyErrTxt = string.Empty;

        public AddUserDialogViewModel()
        {
            AthenaIIService.OnSetAddUserComplete += new EvdeVex.Core.Utilitys.SetUserPassComplete(AthenaIIService_OnSetAddUserComplete);
        }

        #region 属性
        public string TitleName
        {
            get
            {
                return titleName;
            }
            set
            {
                titleName = value;
                this.OnPropertyChanged("TitleName");
            }
        }

        public string UserName
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
                this.OnPropertyChanged("UserName");
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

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
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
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
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public int Usertype
        {
            get
            {
                return usertype;
            }
            set
            {
                usertype = value;
                this.OnPropertyChanged("Usertype");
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

        public string UserErrTxt
        {
            get
            {
                return userErrTxt;
            }
            set
            {
                userErrTxt = value;
                this.OnPropertyChanged("UserErrTxt");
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
        #endregion

        public void Init(AddUserDialog dialog)
        {
            this.DialogView = dialog;
        }

        public void Clear()
        {
            AthenaIIService.OnSetAddUserComplete -= new EvdeVex.Core.Utilitys.SetUserPassComplete(AthenaIIService_OnSetAddUserComplete);
        }

        /// <summary>
        /// Only the user name and password are required to enable OK, while the confirmation is
        /// checked later in AddUsre. For example, user "a", password "x" and an empty confirmation
        /// enable OK, and pressing it produces the mismatch error.
        /// </summary>
        private bool VerifyOKBtnCanEnabled()
        {
            bool isValidate = false;
            if (!string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(username))
            {
                isValidate = true;
            }
            return isValidate;
        }

        /// <summary>
        /// 添加用户
        /// </summary>
        public void AddUsre()
        {
            // Clears all three messages first so that an error from an earlier attempt does not
            // linger next to a new one.
            this.UserErrTxt = string.Empty;
            this.PassErrTxt = string.Empty;
            this.VerifyErrTxt = string.Empty;

            //验证输入是否成功
            if (string.IsNullOrEmpty(this.UserName))
            {
                // The checks stop at the first failure, so each press sets at most one of the
                // three messages.
                this.UserErrTxt = "Empty！";
                return;
            }

            if (string.IsNullOrEmpty(this.Password))
            {
                this.PassErrTxt = "Empty！";
                return;
            }

            // An empty confirmation against a non-empty password also counts as a mismatch.
            if (this.Password != this.VerifyPass)
            {
                this.VerifyErrTxt = "Conform error！";
                return;
            }

            // OK stays disabled until the completion handler runs or one of the three text fields
            // is edited, which prevents a second request while one is pending.
            this.OKBtnEnabled = false;
            AthenaIIService.AddUser(this.UserName, this.Password, this.Usertype);
        }

        private void AthenaIIService_OnSetAddUserComplete(bool isSuccess, string errMsg)
        {
            // Re-enabled for both outcomes so the user can retry or correct the input after an
            // error.
            this.OKBtnEnabled = true;
            if (isSuccess)
            {
                // BeginInvoke queues the view call on the UI thread and returns at once. The null
                // check runs when the queued action executes, so if no view was passed to Init the
                // call is skipped silently.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.DialogView != null)
                    {
                        this.DialogView.SuccessClose();
                    }
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.DialogView != null)
                    {
                        this.DialogView.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }
    }
}
