/*
 * View model that sends a device ID request through AthenaIIService and, on completion, fills its
 * bindable DeviceID, WorkTime and LicenseTime texts from AthenaIIData. The completion handler is
 * attached in the constructor and removed only by Clear. Callers therefore create it, call Init
 * for each refresh and call Clear when done; until then the service event keeps calling into this
 * instance. LoadingVisibled turns visible on each Init and collapses once the values are copied.
 * The handler ignores its success flag and error text, so the displayed values are whatever
 * AthenaIIData holds at that moment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;

using EvdeVex.Common.LoggerManager;
using System.Reflection;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public class DeviceInfoDialogViewModel2 : BindableBase
    {
        private string deviceID = string.Empty;
        private string workTime = string.Empty;
        private string licenseTime = string.Empty;
        private Visibility loadingVisibled = Visibility.Collapsed;

        public DeviceInfoDialogViewModel2()
        {
            AthenaIIService.OnGetDeviceIDComplate += AthenaIIService_OnGetDeviceIDComplate;
        }

        public void Init()
        {
            LoadingVisibled = Visibility.Visible; 
            AthenaIIService.GetDeviceID();
        }

        public void Clear()
        {
            AthenaIIService.OnGetDeviceIDComplate -= AthenaIIService_OnGetDeviceIDComplate;
        }

        private void InitViewModel()
        {
            DeviceID = AthenaIIData.DeviceID;
            WorkTime = TimeHelper.ConvertSecondsToString(AthenaIIData.WorkTime);
            
            // LicenseTime 0 selects the unlimited-licence text and 1 the timed-out text. Any other
            // value, such as 3600, is treated as a count of seconds and formatted by TimeHelper.
            if (AthenaIIData.LicenseTime == 0)
                LicenseTime = Application.Current.FindResource("Main_System_UnlimitedLicense").ToString();
            else if (AthenaIIData.LicenseTime == 1)
                LicenseTime = Application.Current.FindResource("Main_System_TimeoutLicense").ToString();
            else
                LicenseTime = TimeHelper.ConvertSecondsToString(AthenaIIData.LicenseTime);

            LoadingVisibled = Visibility.Collapsed;
        }



        #region properties
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; this.OnPropertyChanged("DeviceID");}
        }

        public string WorkTime
        {
            get { return workTime; }
            set { workTime = value; this.OnPropertyChanged("WorkTime");}
        }

        public string LicenseTime
        {
            get { return licenseTime; }
            set { licenseTime = value; this.OnPropertyChanged("LicenseTime");}
        }

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; this.OnPropertyChanged("LoadingVisibled");}
        }
        #endregion properties

        #region events
        private void AthenaIIService_OnGetDeviceIDComplate(bool isSuccess, int senderID, string errMsg)
        {
            // BeginInvoke queues the update onto the UI dispatcher, so the bound properties change
            // on the UI thread and the raising thread does not wait.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                InitViewModel();
            }));
        }
        #endregion events

        #region fields
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion fields
    }
}
