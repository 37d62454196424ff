/*
 * Backs the dialog that reads and edits the device's control-network settings: IP, subnet mask,
 * gateway and MAC. The constructor subscribes to the query and set completion events on
 * AthenaIIService. Init shows the loading overlay and sends the query. The query reply is moved
 * onto the UI dispatcher before it fills the four bound properties or shows an error box. SetIP
 * sends the four properties back to the service as they stand when it is called.
 */
using System;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_DeviceIPSetupDialog ViewModel
    /// </summary>
    public class AthenaPage_DeviceIPSetupDialogViewModel : BindableBase
    {
        #region 成员变量
        /// <summary>
        /// The title is read from the application resources when the instance is created;
        /// FindResource throws if the key is missing, so construction fails in that case.
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_ControlNetConfig").ToString();
        private string ip = string.Empty;
        private string subMask = string.Empty;
        private string gateWay = string.Empty;
        private string mac = string.Empty;
        private Visibility loadingVisibled = Visibility.Collapsed;
        #endregion

        #region 外部访问
        /// <summary>
        /// 标题文本
        /// </summary>
        public string TitleTxt { get => titleTxt; set { titleTxt = value; OnPropertyChanged("TitleTxt"); } }
        /// <summary>
        /// IP
        /// </summary>
        public string IP { get => ip; set { ip = value; OnPropertyChanged("IP"); } }
        /// <summary>
        /// 子网掩码
        /// </summary>
        public string SubMask { get => subMask; set { subMask = value; OnPropertyChanged("SubMask"); } }
        /// <summary>
        /// 网关
        /// </summary>
        public string GateWay { get => gateWay; set { gateWay = value; OnPropertyChanged("GateWay"); } }
        /// <summary>
        /// MAC
        /// </summary>
        public string Mac { get => mac; set { mac = value; OnPropertyChanged("Mac"); } }
        /// <summary>
        /// 加载界面显示
        /// </summary>
        public Visibility LoadingVisibled { get => loadingVisibled; set { loadingVisibled = value; OnPropertyChanged("LoadingVisibled"); } }
        #endregion

        public AthenaPage_DeviceIPSetupDialogViewModel()
        {
            // Subscribing here, before Init sends its query, means the reply handler is already in
            // place when the reply arrives.
            AthenaIIService.OnQueryDeviceIPComplete += AthenaIIService_OnQueryDeviceIPComplete;
            AthenaIIService.OnSetDeviceIPComplete += AthenaIIService_OnSetDeviceIPComplete;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // The overlay is hidden when the query reply arrives.
            LoadingVisibled = Visibility.Visible;
            // No values are read here; they arrive later through
            // AthenaIIService_OnQueryDeviceIPComplete.
            AthenaIIService.QueryDeviceControlIPInfo();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="mask">子屏掩码</param>
        /// <param name="gate">网关</param>
        /// <param name="mac">MAC</param>
        private void InitViewModel(string ip, string mask, string gate, string mac)
        {
            // Each assignment goes through its property setter, so the change notification
            // refreshes the bound controls.
            IP = ip;
            SubMask = mask;
            GateWay = gate;
            Mac = mac;

            // The overlay is cleared only after all four fields are set, so the user never sees a
            // partly filled form without the overlay.
            LoadingVisibled = Visibility.Collapsed;
        }
        /// <summary>
        /// 设置IP
        /// </summary>
        public void SetIP()
        {
            // Sends whatever text the four bound properties hold at this moment, including any
            // edits the user made after the query filled them.
            AthenaIIService.SetDeviceControlIPInfo(IP, SubMask, GateWay, Mac);
        }

        #region 事件和回调
        /// <summary>
        /// 查询回调
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        /// <param name="ip">IP</param>
        /// <param name="mask">子网掩码</param>
        /// <param name="gate">网关</param>
        /// <param name="mac">MAC</param>
        private void AthenaIIService_OnQueryDeviceIPComplete(bool isSuccess, string errMsg, string ip, string mask, string gate, string mac)
        {
            // A failed query hides the overlay and shows errMsg; the fields keep their values.
            if (isSuccess)
            {
                // BeginInvoke queues the update on the UI dispatcher without blocking the thread
                // that raised the event, so the bound properties change on the dispatcher thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitViewModel(ip, mask, gate, mac);
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    // The error box has a single OK button, and its content is the service's
                    // errMsg as given.
                    BaseMessageBox.Show(new BaseMessageConfig
                    {
                        TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                        ContentText = errMsg,
                        MessageIconType = MessageIconType.Error,
                        MessageType = MessageType.OK,
                    });
                }));
            }
        }
        /// <summary>
        /// 设置回调
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        private void AthenaIIService_OnSetDeviceIPComplete(bool isSuccess, string errMsg)
        {
        }
        #endregion
    }
}
