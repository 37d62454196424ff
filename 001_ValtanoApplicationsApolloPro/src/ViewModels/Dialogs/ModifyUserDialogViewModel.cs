/*
 * Backs the dialog that edits an existing user. Init fills in the name and type from the selected
 * row and keeps a reference to the dialog view. EditUser validates the input and sends the change
 * to the service, and the service's completion event either closes the dialog or shows the error.
 * The OK button is enabled only while both the name and the password are non-empty. Clear must be
 * called to unsubscribe from the static completion event.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Valtano.Applications.ApolloPro.Models;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Services;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    public class ModifyUserDialogViewModel : BindableBase 
    {
         private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
         private string titleName = "Edit User";
         private string username = string.Empty;
         private string password = string.Empty;
         private string verifyPass = string.Empty;
         private int usertype = 2;
         private int typeSelectedIndex = 0;
         private bool okBtnEnabled = false;

         private string userErrTxt = string.Empty;
         private string passErrTxt = string.Empty;
         private string verifyErrTxt = string.Empty;
         /// <summary>
         /// Set by Init; the completion handler checks it for null before calling into the view.
         /// </summary>
         private ModifyUserDialog DialogView;

         public ModifyUserDialogViewModel()
        {
            AthenaIIService.OnSetAddUserComplete += new EvdeVex.Core.Utilitys.SetUserPassComplete(AthenaIIService_OnSetAddUserComplete);
        }

        public string TitleName
        {
            get
            {
                return this.titleName;
            }
            set
            {
                this.titleName = value;
                OnPropertyChanged("TitleName");
            }
        }

        public string UserName
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
                OnPropertyChanged("UserName");
                // Every field edit re-evaluates OK through VerifyOKBtnCanEnabled.
                OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
                OnPropertyChanged("Password");
                OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string VerifyPass
        {
            get
            {
                return this.verifyPass;
            }
            set
            {
                this.verifyPass = value;
                OnPropertyChanged("VerifyPass");
                OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

       public int Usertype
        {
            get
            {
                return this.usertype;
            }
            set
            {
                this.usertype = value;
                OnPropertyChanged("Usertype");
                // Maps the numeric type to a zero-based list index: type 1 gives index 0, type 3
                // gives index 2, and anything below 1 clamps to 0.
                if (usertype >= 1)
                {
                    TypeSelectedIndex = usertype - 1;
                }
                else
                {
                    TypeSelectedIndex = 0;
                }
            }
        }


       public int TypeSelectedIndex
        {
            get { return typeSelectedIndex; }
            set
            {
                typeSelectedIndex = value;
                OnPropertyChanged("TypeSelectedIndex");
            }
        }

        public bool OKBtnEnabled
        {
            get { return okBtnEnabled; }
            set
            {
                okBtnEnabled = value;
                OnPropertyChanged("OKBtnEnabled");
            }
        }

        public string UserErrTxt
        {
            get { return userErrTxt; }
            set
            {
                userErrTxt = value;
                OnPropertyChanged("UserErrTxt");
            }
        }

        public string PassErrTxt
        {
            get { return passErrTxt; }
            set
            {
                passErrTxt = value;
                OnPropertyChanged("PassErrTxt");
            }
        }

        public string VerifyErrTxt
        {
            get { return verifyErrTxt; }
            set
            {
                verifyErrTxt = value;
                OnPropertyChanged("VerifyErrTxt");
            }
        }

        public void Init(ModifyUserDialog dialog, UserInfoItem info)
        {
            // UserName is set through its property, so OK is re-evaluated; with an empty password
            // it stays disabled until a password is typed.
            DialogView = dialog;
            UserName = info.UserName;
            // The enum is cast to its numeric value, and the Usertype setter turns that into
            // TypeSelectedIndex.
            Usertype = (int)info.Type;
        }

        public void Clear()
        {
            AthenaIIService.OnSetAddUserComplete -= new EvdeVex.Core.Utilitys.SetUserPassComplete(AthenaIIService_OnSetAddUserComplete);
        }

        private bool VerifyOKBtnCanEnabled()
        {
            bool isCanEnabled = false;
            // VerifyPass plays no part here; a mismatched confirmation is caught only in EditUser.
            if (!string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(username))
            {
                isCanEnabled = true;
            }

            return isCanEnabled;
        }

        public void EditUser(bool withPass)
        {
            // Old error texts are cleared first, so only the first failing check below shows a
            // message.
            UserErrTxt = string.Empty;
            PassErrTxt = string.Empty;
            VerifyErrTxt = string.Empty;

            // The checks run in the order name, password, confirmation and stop at the first
            // failure; for example, an empty name with an empty password shows only the name
            // error.
            if (string.IsNullOrEmpty(UserName))
            {
                UserErrTxt = "Empty！";
                return;
            }
            if (withPass)
            {
                if (string.IsNullOrEmpty(Password))
                {
                    PassErrTxt = "Empty！";
                    return;
                }
                else
                {
                    if (Password != VerifyPass)
                    {
                        VerifyErrTxt = "Confirm error！";
                        return;
                    }
                    else
                    {
                        // OK is disabled before the request so a second click cannot send a
                        // duplicate; the completion handler does not enable it again, but editing
                        // a field does.
                        OKBtnEnabled = false;
                        AthenaIIService.EditUser(UserName, Password, Usertype);
                    }
                }
            }
            else
            {
                OKBtnEnabled = false;
                // Without a new password, an empty string is sent with the name and type.
                AthenaIIService.EditUser(UserName, string.Empty, Usertype);
            }
        }


        /// <summary>
        /// Success closes the dialog through SuccessClose; failure shows errMsg in a message dialog
        /// and leaves the edit dialog open.
        /// </summary>
        private void AthenaIIService_OnSetAddUserComplete(bool isSuccess, string errMsg)
        {
            if (isSuccess)
            {
                // BeginInvoke queues the view call on the UI thread and returns without waiting,
                // so the view is touched on that thread whichever thread raised the event.
                Application.Current.Dispatcher.BeginInvoke(new Action(
                    delegate
                    {
                        if (DialogView != null)
                        {
                            DialogView.SuccessClose();
                        }
                    }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(
               delegate
                {
                    if (DialogView != null)
                    {
                        DialogView.ShowMessageDialog(errMsg);
                    }
                }));
            }
            
        }
    }
}
