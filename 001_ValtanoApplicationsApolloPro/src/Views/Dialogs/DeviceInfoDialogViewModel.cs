/*
 * View model for a device information dialog that fetches the device ID, work time and license
 * time through a chain of calls on the static AthenaIIService. Init shows the loading indicator
 * and asks for the ID. The ID callback asks for work time, and the work-time callback asks for
 * license time. The license callback queues InitViewModel on the UI dispatcher, which copies
 * AthenaIIData into the bound strings and hides the indicator. Every step continues whether or not
 * the previous one succeeded. The constructor subscribes to the service's static events, so Clear
 * must be called to remove those handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using System.Reflection;
using EvdeVex.Core.Utilitys;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public class DeviceInfoDialogViewModel : BindableBase
    {
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);  

        #region 私有变量定义

        private String deviceID = String.Empty;
        private String workTime = String.Empty;
        private String licenseTime = String.Empty;

        private Visibility loadingVisibled = Visibility.Collapsed;
        #endregion
        #region 构造函数

        /// <summary>
        /// DeviceInfoDialogViewModel的构造函数
        /// </summary>
        public DeviceInfoDialogViewModel()
        {
            // Handlers on static events keep this instance reachable until Clear removes them.
            AthenaIIService.OnGetWorkTimeComplate += new QueryComplete(AthenaIIService_OnGetWorkTimeComplate);
            AthenaIIService.OnGetDeviceIDComplate += new QueryComplete(AthenaIIService_OnGetDeviceIDComplate);
            AthenaIIService.OnGetLicenseTimeComplate += new QueryComplete(AthenaIIService_OnGetLicenseTimeComplate);
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Init()
        {
            // The indicator stays visible until InitViewModel runs at the end of the chain.
            LoadingVisibled = Visibility.Visible;
            AthenaIIService.GetDeviceID();
            
        }   
        /// <summary>
        /// 清理方法
        /// </summary>
        public void Clear()
        {
            // Removing with a new delegate works because delegates with the same target and method
            // compare equal.
            AthenaIIService.OnGetWorkTimeComplate -= new QueryComplete(AthenaIIService_OnGetWorkTimeComplate);
            AthenaIIService.OnGetDeviceIDComplate -= new QueryComplete(AthenaIIService_OnGetDeviceIDComplate);
            AthenaIIService.OnGetLicenseTimeComplate -= new QueryComplete(AthenaIIService_OnGetLicenseTimeComplate);
        }
        #endregion

        /// <summary>
        /// Sets bound properties and calls FindResource, so callers run it through the UI
        /// dispatcher.
        /// </summary>
        private void InitViewModel()
        {

            DeviceID = AthenaIIData.DeviceID;
            WorkTime = TimeHelper.ConvertSecondsToString(AthenaIIData.WorkTime);
            // License time 0 shows the unlimited-license resource text and 1 shows the timed-out
            // text; any other value, for example 3600, is formatted as a duration.
            if (AthenaIIData.LicenseTime == 0)
	        {
                LicenseTime = (App.Current.FindResource("Main_System_UnlimitedLicense")).ToString();
            }else if (AthenaIIData.LicenseTime == 1)
            {
                LicenseTime = (App.Current.FindResource("Main_System_TimeoutLicense")).ToString();
            }
            else
	        {
                LicenseTime = TimeHelper.ConvertSecondsToString(AthenaIIData.LicenseTime);
            } 

            // The indicator is hidden only after all three fields are filled.
            LoadingVisibled = Visibility.Collapsed;
        }
        #region 属性定义
        /// <summary>
        /// 获取或设置「设备ID」
        /// </summary>
        public String DeviceID
        {
            set
            {
                // Every set raises PropertyChanged, even when the value is unchanged; the other
                // three properties follow the same pattern.
                deviceID = value;
                OnPropertyChanged("DeviceID");
            }
            get
            {
                return deviceID;
            }
        }
        /// <summary>
        /// 获取或设置「设备工作时间」
        /// </summary>
        public String WorkTime
        {
            set
            {
                workTime = value;
                OnPropertyChanged("WorkTime");
            }
            get
            {
                return workTime;
            }
        }
        /// <summary>
        /// 获取或设置「设备授权时间」
        /// </summary>
        public String LicenseTime
        {
            set
            {
                licenseTime = value;
                OnPropertyChanged("LicenseTime");
            }
            get
            {
                return licenseTime;
            }
        }
        /// <summary>
        /// 获取或设置正在载入的可视度
        /// </summary>
        public Visibility LoadingVisibled
        {
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
            get
            {
                return loadingVisibled;
            }
        }
        #endregion
        #region 事件
        
        /// <summary>
        /// 获取设备ID回调
        /// </summary>
        private void AthenaIIService_OnGetDeviceIDComplate(bool isSuccess, int senderID, String errMsg)
        {
            // Both branches request the work time, so a failed ID query does not stop the chain;
            // senderID and errMsg are ignored.
            if (isSuccess)
            {
                AthenaIIService.GetDeviceWorkTime();
            }
            else
            {
                AthenaIIService.GetDeviceWorkTime();
            }
        }




        /// <summary>
        /// 获取设备工作时长回调
        /// </summary>
        private void AthenaIIService_OnGetWorkTimeComplate(bool isSuccess, int senderID, String errMsg)
        {
            // As with the ID step, the license-time request is made whether or not the work-time
            // query succeeded.
            if (isSuccess)
            {
                AthenaIIService.GetLicenseTime();
            }
            else
            {
                AthenaIIService.GetLicenseTime();
            }
            
                
        }


        /// <summary>
        /// 获取授权时长的回调
        /// </summary>
        private void AthenaIIService_OnGetLicenseTimeComplate(bool isSuccess, int senderID, String errMsg)
        {
            // Both branches queue InitViewModel on the UI dispatcher, so it does not depend on
            // which thread raises this callback.
            if (isSuccess)
            {
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitViewModel();
                }));
                
               
            }
            else
            {
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitViewModel();
                }));
            }


        }
        #endregion
    }
}
