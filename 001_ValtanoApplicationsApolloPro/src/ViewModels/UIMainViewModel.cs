/*
 * Backs the main window. The constructor subscribes to the service's message, lost-connection and
 * license-error events. The view passes itself in through SetUIMainView, which must happen before
 * any of those events arrive because every handler calls into UIMainView. WinMenuCommand shows one
 * of five regions by tag and collapses the rest. Each message event shows the message page and
 * arms a one-shot five-second timer that hides it again. Clear removes the three subscriptions and
 * also clears the shared AthenaIIData and service state.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Valtano.Applications.ApolloPro.Views;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using EvdeVex.Core.Utilitys;
using System.Windows.Threading;


namespace Valtano.Applications.ApolloPro.ViewModels
{
    public class UIMainViewModel : EvdeVex.Common.MVVM.BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public List<string> LoadModules = new List<string>();

        /// <summary>
        /// Subscriptions are made in the constructor, not in a separate Init, so each new instance
        /// adds its own handlers until Clear is called on that instance.
        /// </summary>
        public UIMainViewModel()
        {
            this.SkinCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(this.OnSkin, this.CanExecuteSkinCommand);
            this.WinMenuCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(this.OnWinMenu, this.CanExecuteWinMenuCommand);

            EvdeVex.Core.Services.AthenaIIService.OnMessageEvent += new EvdeVex.Core.Utilitys.MessageEvent(AthenaIIService_OnMessageEvent);
            EvdeVex.Core.Services.AthenaIIService.OnLostConnectionComplete += new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_OnLostConnectionComplete);
            EvdeVex.Core.Services.AthenaIIService.LicenseErrorEvent += new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_LicenseErrorEvent);
        }

        private Visibility screenRegionVisible = Visibility.Collapsed;
        public Visibility ScreenRegionVisible
        {
            get
            {
                return screenRegionVisible;
            }
            set
            {
                screenRegionVisible = value;
                this.OnPropertyChanged("ScreenRegionVisible");
            }
        }

        private Visibility realtimeRegionVisible = Visibility.Collapsed;
        public Visibility RealtimeRegionVisible
        {
            get
            {
                return realtimeRegionVisible;
            }
            set
            {
                realtimeRegionVisible = value;
                this.OnPropertyChanged("RealtimeRegionVisible");
            }
        }

        private Visibility historyRegionVisible = Visibility.Collapsed;
        public Visibility HistoryRegionVisible
        {
            get
            {
                return historyRegionVisible;
            }
            set
            {
                historyRegionVisible = value;
                this.OnPropertyChanged("HistoryRegionVisible");
            }
        }

        private Visibility centralRegionVisible = Visibility.Collapsed;
        public Visibility CentralRegionVisible
        {
            get
            {
                return centralRegionVisible;
            }
            set
            {
                centralRegionVisible = value;
                this.OnPropertyChanged("CentralRegionVisible");
            }
        }

        private Visibility systemRegionVisible = Visibility.Collapsed;
        public Visibility SystemRegionVisible
        {
            get
            {
                return systemRegionVisible;
            }
            set
            {
                systemRegionVisible = value;
                this.OnPropertyChanged("SystemRegionVisible");
            }
        }

        /// <summary>
        /// These three values are copied from AthenaIIData when the instance is created; later
        /// changes in AthenaIIData do not reach them unless the setters are called.
        /// </summary>
        private string userName = AthenaIIData.Username;
        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
                this.OnPropertyChanged("UserName");
            }
        }

        private int priority = AthenaIIData.Priority;
        public int Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
                this.OnPropertyChanged("Priority");
            }
        }

        private string serverIP = AthenaIIData.Host;
        public string ServerIP
        {
            get
            {
                return this.serverIP;
            }
            set
            {
                this.serverIP = value;
                this.OnPropertyChanged("ServerIP");
            }
        }

        #region winforms
        /// <summary>
        /// Delay in milliseconds before a shown message is hidden, used as the timer's due time.
        /// </summary>
        private int MessageTimerSpan = 5000;

        public ICommand SkinCommand { get; private set; }
        public ICommand WinMenuCommand { get; private set; }

        private void OnSkin()
        {
        }

        private bool CanExecuteSkinCommand()
        {
            return true;
        }

        /// <summary>
        /// The command parameter must be a string tag: a null, empty or non-string parameter
        /// returns at once. A tag other than the five known names falls through the switch and
        /// leaves every region as it was. For a known tag exactly one region becomes Visible; for
        /// example "HistoryManager" shows only the history region.
        /// </summary>
        private void OnWinMenu(object obj)
        {
            string tag = obj as string;
            if (string.IsNullOrEmpty(tag))
            {
                return;
            }

            else
            {
                switch (tag)
                {
                    case "ScreenManager":
                        {
                            this.ScreenRegionVisible = Visibility.Visible;
                            this.RealtimeRegionVisible = Visibility.Collapsed;
                            this.HistoryRegionVisible = Visibility.Collapsed;
                            this.SystemRegionVisible = Visibility.Collapsed;
                            this.CentralRegionVisible = Visibility.Collapsed;
                        }
                        break;

                    case "RealtimeManager":
                        {
                            this.ScreenRegionVisible = Visibility.Collapsed;
                            this.RealtimeRegionVisible = Visibility.Visible;
                            this.HistoryRegionVisible = Visibility.Collapsed;
                            this.SystemRegionVisible = Visibility.Collapsed;
                            this.CentralRegionVisible = Visibility.Collapsed;
                        }
                        break;

                    case "HistoryManager":
                        {
                            this.ScreenRegionVisible = Visibility.Collapsed;
                            this.RealtimeRegionVisible = Visibility.Collapsed;
                            this.HistoryRegionVisible = Visibility.Visible;
                            this.SystemRegionVisible = Visibility.Collapsed;
                            this.CentralRegionVisible = Visibility.Collapsed;
                        }
                        break;

                    case "CentralManager":
                        {
                            this.ScreenRegionVisible = Visibility.Collapsed;
                            this.RealtimeRegionVisible = Visibility.Collapsed;
                            this.HistoryRegionVisible = Visibility.Collapsed;
                            this.SystemRegionVisible = Visibility.Collapsed;
                            this.CentralRegionVisible = Visibility.Visible;
                        }
                        break;
                    case "SystemManager":
                        {
                            this.ScreenRegionVisible = Visibility.Collapsed;
                            this.RealtimeRegionVisible = Visibility.Collapsed;
                            this.HistoryRegionVisible = Visibility.Collapsed;
                            this.SystemRegionVisible = Visibility.Visible;
                            this.CentralRegionVisible = Visibility.Collapsed;
                        }
                        break;
                }
            }
        }

        private bool CanExecuteWinMenuCommand(object obj)
        {
            return true;
        }

        private Valtano.Applications.ApolloPro.Views.UIMain UIMainView;
        public void SetUIMainView(Valtano.Applications.ApolloPro.Views.UIMain main)
        {
            this.UIMainView = main;
        }

        /// <summary>
        /// Besides removing the subscriptions, this clears AthenaIIData and the service, which ends
        /// the shared session state that the login screen also reads.
        /// </summary>
        public void Clear()
        {
            EvdeVex.Core.Services.AthenaIIService.OnMessageEvent -= new EvdeVex.Core.Utilitys.MessageEvent(AthenaIIService_OnMessageEvent);
            EvdeVex.Core.Services.AthenaIIService.OnLostConnectionComplete -= new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_OnLostConnectionComplete);
            EvdeVex.Core.Services.AthenaIIService.LicenseErrorEvent -= new EvdeVex.Core.Utilitys.LostConnectionEvent(AthenaIIService_LicenseErrorEvent);
            EvdeVex.Core.Datas.AthenaIIData.Clear();
            EvdeVex.Core.Services.AthenaIIService.Clear();
        }

        /// <summary>
        /// The page is queued on the UI dispatcher, but the timer starts at once on the raising
        /// thread, so the five seconds count from the event, not from when the page is drawn.
        /// </summary>
        private void AthenaIIService_OnMessageEvent(MessageInfo info)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                UIMainView.ShowMessageInfoPage(info);
            }));

            this.StartTimer();
        }

        /// <summary>
        /// Logs out on the UI thread with the connection-failed resource text plus the service's
        /// message.
        /// </summary>
        private void AthenaIIService_OnLostConnectionComplete(string message)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                this.UIMainView.Logout(Application.Current.FindResource("Main_Message_connectfailedTxt").ToString(), message);
            }));
        }

        /// <summary>
        /// Follows the same flow as the login screen's license handler, but uses DeviceInfoDialog
        /// and the text "License Timeout". The OnLoginCompleteEvent call waits until the modal
        /// dialog is closed.
        /// </summary>
        private void AthenaIIService_LicenseErrorEvent(string message)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                Valtano.Applications.ApolloPro.Views.Dialogs.DeviceInfoDialog licenseDialog = new Valtano.Applications.ApolloPro.Views.Dialogs.DeviceInfoDialog();
                licenseDialog.ShowInTaskbar = false;
                licenseDialog.Owner = System.Windows.Application.Current.MainWindow;
                licenseDialog.ShowDialog();
                EvdeVex.Core.Services.AthenaIIService.OnLoginCompleteEvent(false, false, "License Timeout");
            }));
        }
        #endregion

        #region message timer
        private System.Threading.Timer MessageAutoHideTimer;

        /// <summary>
        /// The timer is created once with no due time and re-armed by Change on every message. A
        /// due time of MessageTimerSpan and a period of -1 (Timeout.Infinite) make it fire once.
        /// Each new message restarts the countdown, so messages at 0 s and 3 s hide the page at 8 s
        /// rather than 5 s.
        /// </summary>
        private void StartTimer()
        {
            try
            {
                if (this.MessageAutoHideTimer == null)
                {
                    this.MessageAutoHideTimer = new System.Threading.Timer(this.RunMessageHideTimer);
                }

                this.MessageAutoHideTimer.Change(MessageTimerSpan, -1);
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The timer callback runs on a thread-pool thread, so hiding the page is posted to the UI
        /// dispatcher.
        /// </summary>
        private void RunMessageHideTimer(object sender)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                this.UIMainView.HideMessageInfoPage();
            }));
        }
        #endregion
    }
}
