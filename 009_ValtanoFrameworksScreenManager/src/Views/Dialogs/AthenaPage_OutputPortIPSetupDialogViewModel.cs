/*
 * Backs the dialog that reads and writes one port's network settings: IP, subnet mask, gateway and
 * MAC. The constructor subscribes to the service's query and set completion events, and Clear
 * removes both subscriptions. Init stores the view, title and port, shows the overlay and sends
 * the query. SetIP shows the overlay and sends the edited values. Both handlers ignore replies for
 * other ports and move their work onto the UI dispatcher, where they fill the fields or tell the
 * view about success or an error.
 */
using System;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_OutputPortIPSetupDialog ViewModel
    /// </summary>
    public class AthenaPage_OutputPortIPSetupDialogViewModel : BindableBase
    {
        #region 成员变量
        private AthenaPage_OutputPortIPSetupDialog ViewDialog;
        /// <summary>
        /// This default title from the resources is replaced by the titleText that Init receives.
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_InputCardNetConfig").ToString();
        /// <summary>
        /// Stays at -1 until Init; both handlers compare incoming port numbers against this value.
        /// </summary>
        private int portID = -1;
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
        /// 端口ID
        /// </summary>
        public int PortID { get => portID; set { portID = value; OnPropertyChanged("PortID"); } }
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

        public AthenaPage_OutputPortIPSetupDialogViewModel()
        {
            // The handlers are active from construction until Clear. A reply that arrives before
            // Init is compared against PortID -1.
            AthenaIIService.OnQueryNetCardIPComplete += AthenaIIService_OnQueryNetCardIPComplete;
            AthenaIIService.OnSetNetCardIPComplete += AthenaIIService_OnSetNetCardIPComplete;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="view">当前对象</param>
        /// <param name="portID">端口ID</param>
        /// <param name="titleText">标题头</param>
        public void Init(AthenaPage_OutputPortIPSetupDialog view, int portID, string titleText)
        {
            // The view is stored before the query is sent, so the handlers can reach it when they
            // report an error or success.
            ViewDialog = view;

            TitleTxt = titleText;
            PortID = portID;
            LoadingVisibled = Visibility.Visible;
            // PortID is passed to the service unchanged, and the replies are matched against this
            // same value.
            AthenaIIService.QueryNetCardIP(PortID);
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
            IP = ip;
            SubMask = mask;
            GateWay = gate;
            Mac = mac;

            // The overlay is hidden only after all four fields have been assigned.
            LoadingVisibled = Visibility.Collapsed;
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Removes both handlers the constructor added; without this, the service's events keep
            // a reference to the instance and keep invoking it.
            AthenaIIService.OnQueryNetCardIPComplete -= AthenaIIService_OnQueryNetCardIPComplete;
            AthenaIIService.OnSetNetCardIPComplete -= AthenaIIService_OnSetNetCardIPComplete;
        }
        /// <summary>
        /// 设置
        /// </summary>
        public void SetIP()
        {
            // The overlay stays up until the set reply for this port arrives.
            LoadingVisibled = Visibility.Visible;
            AthenaIIService.SetNetCardIP(PortID, IP, SubMask, GateWay, Mac);
        }

        #region 事件和回调
        /// <summary>
        /// 查询回调
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        /// <param name="port">端口</param>
        /// <param name="ip">IP</param>
        /// <param name="mask">子网掩码</param>
        /// <param name="gate">网关</param>
        /// <param name="mac">MAC</param>
        private void AthenaIIService_OnQueryNetCardIPComplete(bool isSuccess, string errMsg, int port, string ip, string mask, string gate, string mac)
        {
            // Replies for other ports are skipped entirely, so the overlay stays up for them.
            if (port == PortID)
            {
                // The success check runs inside the dispatched action, so both outcomes change
                // bound properties on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        InitViewModel(ip, mask, gate, mac);
                    }
                    else
                    {
                        // After a failed query, IP, SubMask, GateWay and Mac keep their previous
                        // values.
                        LoadingVisibled = Visibility.Collapsed;
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// 设置回调
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="errMsg">错误信息</param>
        /// <param name="port">端口ID</param>
        private void AthenaIIService_OnSetNetCardIPComplete(bool isSuccess, string errMsg, int port)
        {
            if (port == PortID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The overlay is hidden for both outcomes before the view is notified.
                    LoadingVisibled = Visibility.Collapsed;
                    if (isSuccess)
                    {
                        if (ViewDialog != null)
                        {
                            // On success the view's SaveSuccess is called; a failure shows the
                            // service's errMsg instead.
                            ViewDialog.SaveSuccess();
                        }
                    }
                    else
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }
                }));
            }
        }
        #endregion
    }
}
