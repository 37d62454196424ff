/*
 * Drives the login screen through one shared instance. Init subscribes to the static
 * AthenaIIService events, starts the service and loads saved users, last host, port and language
 * into bindable properties. LoginCommand validates the fields and calls the service's Login, and
 * the result comes back through AthenaIIService_OnLoginComplete. On success that handler persists
 * the login data and opens the main window; on failure it clears AthenaIIData and the service
 * state and shows an error. Per-user settings live in the static AthenaIIData.UserNameItemMapping,
 * which InitUserInfos, the CurrentUserName setter and SaveLoginData share. Init must run before
 * commands that touch loginView.
 */
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Valtano.Applications.ApolloPro.Views;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.I18N;
using Valtano.Applications.ApolloPro.Models;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using EvdeVex.Core.Utilitys;

namespace Valtano.Applications.ApolloPro.ViewModels
{
    public class UILoginViewModel : EvdeVex.Common.MVVM.BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private Valtano.Applications.ApolloPro.Views.UILogin loginView;
        /// <summary>
        /// The only instance is built when the type is first used, so the commands exist before any
        /// view calls Init; callers reach it through GetInstance because the constructor is
        /// private.
        /// </summary>
        private static UILoginViewModel instance = new UILoginViewModel();

        public static UILoginViewModel GetInstance()
        {
            return instance;
        }

        private UILoginViewModel()
        {
            this.LoginCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(this.OnLogin, this.CanExecuteLoginCommand);
            this.CancelCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(this.OnCancel, this.CanExecuteCancelCommand);
            this.SaveConfigCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(this.OnSaveConfig, this.CanExecuteSaveCommand);
            this.CancelConfigCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(this.OnCancelConfig, this.CanExecuteCancelConfigCommand);
            this.RemeberPassCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(this.OnRemeberPassword);
        }

        public void Clear()
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method, so these lines undo the matching subscriptions made in Init. Each Init
            // adds another subscription and each Clear removes one, so calls must stay paired or a
            // handler runs more than once per event.
            EvdeVex.Core.Services.AthenaIIService.OnLoginComplete -= new EvdeVex.Core.Utilitys.LoginComplete(AthenaIIService_OnLoginComplete);
            EvdeVex.Core.Services.AthenaIIService.OnLostConnectionComplete -= new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_OnLostConnectionComplete);
            EvdeVex.Core.Services.AthenaIIService.LicenseErrorEvent -= new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_LicenseErrorEvent);
        }

        public void Init(Valtano.Applications.ApolloPro.Views.UILogin view)
        {
            // The handlers are attached before loginView is assigned below, so a handler that
            // fired in between would find loginView still null.
            EvdeVex.Core.Services.AthenaIIService.OnLoginComplete += new EvdeVex.Core.Utilitys.LoginComplete(AthenaIIService_OnLoginComplete);
            EvdeVex.Core.Services.AthenaIIService.OnLostConnectionComplete += new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_OnLostConnectionComplete);
            EvdeVex.Core.Services.AthenaIIService.LicenseErrorEvent += new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_LicenseErrorEvent);
            EvdeVex.Core.Services.AthenaIIService.Init(EvdeVex.Common.DefineKeys.ApplicationType.AthenaIIApp);
            this.loginView = view;
            this.InitUserInfos();
        }

        /// <summary>
        /// Rebuilds the user name list from the database and restores the last login. The list is
        /// cleared and refilled, and the mapping gains only names it lacks, so existing entries
        /// keep their in-memory values. It then selects the last user, copies host and port, and
        /// applies the language. Any exception, including one from a null last-login record, is
        /// logged and stops the rest of the loading, and properties set so far stay in place.
        /// </summary>
        public void InitUserInfos()
        {
            try
            {
                this.UserList.Clear();
                List<EvdeVex.Common.Models.UserInfo> userList = EvdeVex.Core.Services.AthenaIIService.GetUserInfosFromDB();
                EvdeVex.Common.Models.LastLoginInfo info = EvdeVex.Core.Services.AthenaIIService.GetLastLoginInfoFromDB();

                foreach (EvdeVex.Common.Models.UserInfo item in userList)
                {
                    if (!EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping.ContainsKey(item.UserName))
                    {
                        EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping.Add(item.UserName, item);
                    }

                    Valtano.Applications.ApolloPro.Models.UserInfoItem model = new Valtano.Applications.ApolloPro.Models.UserInfoItem();
                    model.UserName = item.UserName;
                    this.UserList.Add(model.UserName);
                }

                // Selecting a name goes through the CurrentUserName setter, which already loads
                // that user's remember, password and auto-login values; if no saved name matches
                // the last login, CurrentUserName keeps whatever it held before.
                foreach (string username in this.UserList)
                {
                    if (username == info.UserName)
                    {
                        this.CurrentUserName = username;
                        break;
                    }
                }

                this.Host = info.Host;
                this.Port = info.Port;

                // Repeats the setter's lookup for the current name, which also covers a name kept
                // from an earlier call when the loop above found no match.
                if (!string.IsNullOrEmpty(CurrentUserName) && EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping.ContainsKey(CurrentUserName))
                {
                    EvdeVex.Common.Models.UserInfo tempInfo = EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping[CurrentUserName];

                    this.IsRememberPass = tempInfo.IsRemeberPassword;

                    // A stored password is shown only when the user's remember flag is set;
                    // otherwise the box is emptied so that a previous user's password does not
                    // stay in it.
                    if (IsRememberPass)
                    {
                        this.Password = tempInfo.Password;
                    }
                    else
                    {
                        this.Password = string.Empty;
                    }

                    this.IsAutoLogin = tempInfo.IsAutoLogin;
                }

                this.Language = info.Language;

                // Index 0 applies "zh-CN", 1 applies "en-US", and any other value falls back to
                // "zh-CN"; for example a stored 7 gives Chinese. This sets Language only, so the
                // culture switch in the LanguageIndex setter is not triggered here.
                switch (this.Language)
                {
                    case 0:
                        {
                            Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(System.Windows.Application.Current, "zh-CN");
                            break;
                        }

                    case 1:
                        {
                            Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(System.Windows.Application.Current, "en-US");
                            break;
                        }

                    default:
                        {
                            Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(System.Windows.Application.Current, "zh-CN");
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Copies the current form values into the shared mapping, adding an entry for a new name
        /// or overwriting the existing entry in place. It then writes the user record and the
        /// last-login record (user, host, port, Language) through the service. The password is
        /// passed even when IsRememberPass is false, together with that flag. Failures are logged,
        /// not rethrown, so the caller carries on as if the save worked.
        /// </summary>
        public void SaveLoginData()
        {
            try
            {
                if (!EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping.ContainsKey(CurrentUserName))
                {
                    EvdeVex.Common.Models.UserInfo info = new EvdeVex.Common.Models.UserInfo();
                    info.UserName = CurrentUserName;
                    info.Password = Password;
                    info.IsRemeberPassword = this.IsRememberPass;
                    info.IsAutoLogin = this.IsAutoLogin;

                    EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping.Add(info.UserName, info);
                }
                else
                {
                    EvdeVex.Common.Models.UserInfo temp = EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping[CurrentUserName];
                    temp.UserName = CurrentUserName;
                    temp.Password = Password;
                    temp.IsRemeberPassword = this.IsRememberPass;
                    temp.IsAutoLogin = this.IsAutoLogin;
                }

                EvdeVex.Core.Services.AthenaIIService.SaveUserInfosToDB(CurrentUserName, Password, this.IsRememberPass, this.IsAutoLogin);
                EvdeVex.Core.Services.AthenaIIService.SaveLastLoginInfo(CurrentUserName, this.Host, this.Port, this.Language);
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private string currentUserName = string.Empty;
        public string CurrentUserName
        {
            get
            {
                return currentUserName;
            }

            // Raises the change notice first. When the name is known in the mapping, it then loads
            // that user's remember flag, the password (blanked when not remembered) and the
            // auto-login flag. An unknown or empty name leaves Password and both flags as they
            // were.
            set
            {
                currentUserName = value;
                this.OnPropertyChanged("CurrentUserName");
                if (!string.IsNullOrEmpty(CurrentUserName) && EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping.ContainsKey(CurrentUserName))
                {
                    EvdeVex.Common.Models.UserInfo info = EvdeVex.Core.Datas.AthenaIIData.UserNameItemMapping[CurrentUserName];
                    this.IsRememberPass = info.IsRemeberPassword;

                    if (IsRememberPass)
                    {
                        this.Password = info.Password;
                    }
                    else
                    {
                        this.Password = string.Empty;
                    }

                    this.IsAutoLogin = info.IsAutoLogin;
                }
            }
        }
        private ObservableCollection<string> userList = new ObservableCollection<string>();
        public ObservableCollection<string> UserList
        {
            get
            {
                return userList;
            }
            set
            {
                userList = value;
                this.OnPropertyChanged("UserList");
            }
        }

        private string password = string.Empty;
        private string host = string.Empty;
        private string port = string.Empty;
        private int language;

        private bool isRememberPass;
        private bool isAutoLogin;
        private int languageIndex;

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
                this.OnPropertyChanged("Password");
            }
        }

        public string Host
        {
            get
            {
                return this.host;
            }
            set
            {
                this.host = value;
                this.OnPropertyChanged("Host");
            }
        }

        public string Port
        {
            get
            {
                return this.port;
            }
            set
            {
                this.port = value;
                this.OnPropertyChanged("Port");
            }
        }

        public int Language
        {
            get
            {
                return language;
            }
            set
            {
                language = value;
                this.OnPropertyChanged("Language");
            }
        }

        public bool IsRememberPass
        {
            get
            {
                return this.isRememberPass;
            }
            set
            {
                this.isRememberPass = value;
                this.OnPropertyChanged("IsRememberPass");
            }
        }

        public bool IsAutoLogin
        {
            get
            {
                return this.isAutoLogin;
            }
            set
            {
                this.isAutoLogin = value;
                this.OnPropertyChanged("IsAutoLogin");
            }
        }

        /// <summary>
        /// Applies the culture as soon as the index changes, using the same mapping as
        /// InitUserInfos (0 "zh-CN", 1 "en-US", others "zh-CN"). It is kept apart from Language:
        /// the success path saves LanguageIndex through SaveLastLanguageInfo, while SaveLoginData
        /// stores Language in the last-login record.
        /// </summary>
        public int LanguageIndex
        {
            get
            {
                return languageIndex;
            }
            set
            {
                this.languageIndex = value;
                this.OnPropertyChanged("LanguageIndex");
                switch (this.languageIndex)
                {
                    case 0:
                        {
                            Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(System.Windows.Application.Current, "zh-CN");
                            break;
                        }

                    case 1:
                        {
                            Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(System.Windows.Application.Current, "en-US");
                            break;
                        }

                    default:
                        {
                            Valtano.Frameworks.Theme.I18N.I18NManager.ApplyCulture(System.Windows.Application.Current, "zh-CN");
                            break;
                        }
                }
            }
        }
        #region login
        public List<string> LoadModules = new List<string>();
        public ICommand LoginCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand SaveConfigCommand { get; private set; }
        public ICommand CancelConfigCommand { get; private set; }
        public ICommand RemeberPassCommand { get; private set; }

        /// <summary>
        /// Hides the previous error, then either starts a login or shows the first validation
        /// failure. On the valid path the service is initialised, the progress page is shown and
        /// Login is called; the outcome arrives later through AthenaIIService_OnLoginComplete, not
        /// as a return value.
        /// </summary>
        private void OnLogin(object obj)
        {
            this.loginView.HideErrorGrid();

            string errorMsg = string.Empty;
            if (this.ValidateLoginInfo(out errorMsg))
            {
                EvdeVex.Core.Services.AthenaIIService.Init(EvdeVex.Common.DefineKeys.ApplicationType.AthenaIIApp);
                Valtano.Applications.ApolloPro.Views.LoginFrontPage.GetInstance().ShowLoginProcessPage();

                EvdeVex.Core.Services.AthenaIIService.Login(CurrentUserName, this.password, this.host, this.port);
            }
            else
            {
                // Builds a message in the form "text(label:1000)", where label comes from the
                // Main_Message_errorCodeTxt resource. Under the "en-US" culture, a message
                // containing either of the two host phrases is replaced whole by fixed English
                // text. For example, "Host reject to connect, port 80(Error:1000)" becomes "Host
                // reject to connect.(ErrorCode:1000)".
                string displayMsg = string.Format("{0}({1}:{2})", errorMsg, System.Windows.Application.Current.FindResource("Main_Message_errorCodeTxt").ToString(), 1000);
                if (Valtano.Frameworks.Theme.I18N.I18NManager.Current == "en-US")
                {
                    if (displayMsg.Contains("Host no response"))
                    {
                        displayMsg = "Host no response. Please check your IP setting or try after beep sound.(ErrorCode:1000)";
                    }
                    else if (displayMsg.Contains("Host reject to connect"))
                    {
                        displayMsg = "Host reject to connect.(ErrorCode:1000)";
                    }
                }
                loginView.ShowErrorGrid(1, displayMsg);
            }
        }

        private bool CanExecuteLoginCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// Increments AthenaIIService.CurrentLoginID, clears the service and returns to the login
        /// info page; unlike the failure paths in AthenaIIService_OnLoginComplete, it does not
        /// clear AthenaIIData.
        /// </summary>
        private void OnCancel()
        {
            EvdeVex.Core.Services.AthenaIIService.CurrentLoginID++;
            EvdeVex.Core.Services.AthenaIIService.Clear();
            Valtano.Applications.ApolloPro.Views.LoginFrontPage.GetInstance().ShowLoginInfoPage();
        }

        private bool CanExecuteCancelCommand()
        {
            return true;
        }

        /// <summary>
        /// Save and cancel on the config page both return to the front page, and only save
        /// refreshes the login info page first; both do nothing while Init has not yet supplied a
        /// view.
        /// </summary>
        private void OnSaveConfig(object obj)
        {
            if ((object)loginView != null)
            {
                Valtano.Applications.ApolloPro.Views.LoginFrontPage.GetInstance().UpdateLoginInfoPage();
                loginView.ShowFrontPage();
            }
        }

        private bool CanExecuteSaveCommand(object obj)
        {
            return true;
        }

        private void OnCancelConfig()
        {
            if ((object)loginView != null)
            {
                loginView.ShowFrontPage();
            }
        }

        private bool CanExecuteCancelConfigCommand()
        {
            return true;
        }

        /// <summary>
        /// Toggling remember-password only hides the error area; the flag itself is written to
        /// storage only when a login succeeds, through SaveLoginData.
        /// </summary>
        private void OnRemeberPassword(object obj)
        {
            this.loginView.HideErrorGrid();
        }

        /// <summary>
        /// Checks user name, password, host and port in that fixed order and reports only the first
        /// failure, so with both password and host empty only the password message is returned.
        /// Each message is looked up in the application resources, and FindResource throws if a key
        /// is absent.
        /// </summary>
        private bool ValidateLoginInfo(out string errorMessage)
        {
            bool ret = true;
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(CurrentUserName))
            {
                ret = false;
                errorMessage = System.Windows.Application.Current.FindResource("Main_Message_userEmptyTxt").ToString();
            }
            else if (string.IsNullOrEmpty(this.password))
            {
                ret = false;
                errorMessage = System.Windows.Application.Current.FindResource("Main_Message_passEmptyTxt").ToString();
            }
            else if (string.IsNullOrEmpty(this.host))
            {
                ret = false;
                errorMessage = System.Windows.Application.Current.FindResource("Main_Message_hostEmptyTxt").ToString();
            }
            else if (string.IsNullOrEmpty(this.port) || !IsNumberic(this.port))
            {
                ret = false;
                errorMessage = System.Windows.Application.Current.FindResource("Main_Message_portEmptyTxt").ToString();
            }

            return ret;
        }

        /// <summary>
        /// Returns true when int.Parse accepts the text and false on any exception. "8080" passes,
        /// "80a" fails on format and "99999999999" fails on overflow. Only parseability is checked,
        /// so a signed value such as "-1" also passes.
        /// </summary>
        private bool IsNumberic(string message)
        {
            try
            {
                int result = int.Parse(message);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs when the service reports a login result: the cancel check comes first, then
        /// success, and anything else counts as failure. The success and failure branches post
        /// their view work through the UI dispatcher because the event may be raised on another
        /// thread. The cancel branch calls ShowErrorGrid directly on the raising thread.
        /// </summary>
        private void AthenaIIService_OnLoginComplete(object sender, EvdeVex.Core.Utilitys.LoginEventArgs args)
        {
            try
            {
                if (args.IsCancel)
                {
                    EvdeVex.Core.Datas.AthenaIIData.Clear();
                    EvdeVex.Core.Services.AthenaIIService.Clear();
                    string displayMsg = string.Format("{0}({1}:{2})", System.Windows.Application.Current.FindResource("Main_Message_userCancelTxt").ToString(), System.Windows.Application.Current.FindResource("Main_Message_errorCodeTxt").ToString(), 1000);
                    this.loginView.ShowErrorGrid(1, displayMsg);
                }
                else if (args.IsSuccess)
                {
                    // Login data and the language index are saved before the main window is
                    // queued, so they are stored even if opening the window fails afterwards.
                    this.SaveLoginData();
                    EvdeVex.Core.Services.AthenaIIService.SaveLastLanguageInfo(this.LanguageIndex);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
                    {
                        this.loginView.ShowMainWindow();
                    }));
                }
                else
                {
                    // Clears both the shared data and the service state, then builds the same
                    // "text(label:1000)" message as OnLogin from the service's Info text. It
                    // switches back to the info page before showing the message.
                    EvdeVex.Core.Datas.AthenaIIData.Clear();
                    EvdeVex.Core.Services.AthenaIIService.Clear();
                    string errorMsg = string.Format("{0}({1}:{2})", args.Info, System.Windows.Application.Current.FindResource("Main_Message_errorCodeTxt").ToString(), 1000);
                    if (Valtano.Frameworks.Theme.I18N.I18NManager.Current == "en-US")
                    {
                        if (errorMsg.Contains("Host no response"))
                        {
                            errorMsg = "Host no response. Please check your IP setting or try after beep sound.(ErrorCode:1000)";
                        }
                        else if (errorMsg.Contains("Host reject to connect"))
                        {
                            errorMsg = "Host reject to connect.(ErrorCode:1000)";
                        }
                    }

                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
                    {
                        Valtano.Applications.ApolloPro.Views.LoginFrontPage.GetInstance().ShowLoginInfoPage();
                        this.loginView.ShowErrorGrid(1, errorMsg);
                    }));
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// A lost connection on this screen returns to the info page and shows the service's
        /// message unchanged, without the error-code suffix.
        /// </summary>
        private void AthenaIIService_OnLostConnectionComplete(string errMsg)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
            {
                Valtano.Applications.ApolloPro.Views.LoginFrontPage.GetInstance().ShowLoginInfoPage();
                this.loginView.ShowErrorGrid(1, errMsg);
            }));
        }

        /// <summary>
        /// ShowDialog blocks until the modal dialog is closed. Only then does OnLoginCompleteEvent
        /// run, with two false flags and the text "License timeout!".
        /// </summary>
        private void AthenaIIService_LicenseErrorEvent(string message)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
            {
                Valtano.Applications.ApolloPro.Views.Dialogs.DeviceInfoDialog2 dialog = new Valtano.Applications.ApolloPro.Views.Dialogs.DeviceInfoDialog2();
                dialog.ShowInTaskbar = false;
                dialog.Owner = System.Windows.Application.Current.MainWindow;
                dialog.ShowDialog();
                EvdeVex.Core.Services.AthenaIIService.OnLoginCompleteEvent(false, false, "License timeout!");
            }));
        }

        #endregion
    }
}
