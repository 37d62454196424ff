/*
 * Loads and saves the keyboard-and-mouse settings of one signal channel through asynchronous
 * AthenaIIService requests. Init must run first: it subscribes to the query and set completion
 * events, stores the channel, shows the loading indicator and sends the query. When a query
 * completion for this channel arrives, the handler moves to the UI thread and copies that
 * channel's SignalInfo from AthenaIIData into the bindable properties. SetMouseKeyInfo sends the
 * edited values back, and its completion either closes the dialog or shows the error. Clear undoes
 * the subscriptions made by Init.
 */
using System;
using System.Windows.Controls;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using Microsoft.Win32;

using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.Models;
using Valtano.Frameworks.Theme;
using EvdeVex.Common.MVVM;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// 屏幕键鼠配置控制器
    /// </summary>
    public class ScreenPage_MouseKeyboardDialogViewModel : BindableBase
    {
        #region 公共实例属性定义
        
        /// <summary>
        /// 标题文本
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_MouseConfig").ToString();

        /// <summary>
        /// The initial title is read from an application resource when the view model is created,
        /// so Application.Current must already exist at that point.
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        /// <summary>
        /// 当前通道
        /// </summary>
        private int channelID = -1;
        /// <summary>
        /// Zero-based channel index. It is sent with every request and compared with the port
        /// argument of both completion events. Setting it also refreshes ShowChannelID, so channel
        /// 0 is displayed as 1.
        /// </summary>
        public int ChannelID
        {
            get { return channelID; }
            set
            {
                channelID = value;
                OnPropertyChanged("ChannelID");
                //设置展示通道
                ShowChannelID = channelID + 1;
            }
        }
        
        /// <summary>
        /// 当前模块显示的通道名称
        /// </summary>
        private int showChannelID = -1;
        /// <summary>
        /// One-based number used for display only. It is written by the ChannelID setter and never
        /// sent in a request.
        /// </summary>
        public int ShowChannelID
        {
            get { return showChannelID; }
            set
            {
                showChannelID = value;
                OnPropertyChanged("ShowChannelID");
            }
        }

        /// <summary>
        /// 模块类型
        /// </summary>
        private int devType;

        /// <summary>
        /// Set by InitViewModel from the stored slot: 0 when the slot is negative, 1 otherwise.
        /// SetMouseKeyInfo sends it unchanged.
        /// </summary>
        public int DevType
        {
            get { return devType; }
            set
            {
                devType = value;
                OnPropertyChanged("DevType");
            }
        }

        /// <summary>
        /// IP地址
        /// </summary>
        private string ip = string.Empty;
        public string IP
        {
            get { return ip; }
            set
            {
                ip = value;
                OnPropertyChanged("IP");
            }
        }

        /// <summary>
        /// 传输端口
        /// </summary>
        private string port = string.Empty;
        
        public string Port
        {
            get { return port; }
            set
            {
                port = value;
                OnPropertyChanged("Port");
            }
        }
        
        /// <summary>
        /// 槽位
        /// </summary>
        private int slot = 1;
        /// <summary>
        /// One-based slot shown to the user. The stored and transmitted value is one less, so a
        /// stored slot of 2 is displayed as 3, and a Slot of 3 is sent as 2.
        /// </summary>
        public int Slot
        {
            get { return slot; }
            set
            {
                slot = value;
                OnPropertyChanged("Slot");
            }
        }

        /// <summary>
        /// 设备端口
        /// </summary>
        private int devport;

        public int DevPort
        {
            get { return devport; }
            set
            {
                devport = value;
                OnPropertyChanged("DevPort");
            }
        }

       

        #region 控制加载显示效果
        /// <summary>
        /// 控制加载显示效果
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;

        /// <summary>
        /// 控制加载显示效果
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }
        #endregion
        #endregion
        
        /// <summary>
        /// The owning dialog, kept by Init. Both handlers check it for null before showing a
        /// message or closing.
        /// </summary>
        private ScreenPage_MouseKeyboardDialog ViewDialog;
        #region 构造函数及内部函数
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int port, ScreenPage_MouseKeyboardDialog view)
        {
            ViewDialog = view;
            //先注册事件
            AthenaIIService.OnQueryInputCardMouseKeyboardInfoComplete += AthenaIIService_OnQueryInputCardMouseKeyboardInfoComplete;
            // Both handlers are attached, and ChannelID is set, before the query goes out. A quick
            // completion therefore finds the handlers in place and passes their channel filter.
            AthenaIIService.OnSetInputCardMouseKeyboardInfoComplete += AthenaIIService_OnSetInputCardMouseKeyboardInfoComplete;

            //设置成员变量的值
            ChannelID = port;
            //显示加载
            LoadingVisibled = Visibility.Visible;
            //发送查询任务
            AthenaIIService.QuerySignalMouseKeyboardDetailInfo(port);
        }

        /// <summary>
        /// 绘制视图模块
        /// </summary>
        private void InitViewModel()
        {
            //尝试获取通道信息
            if (AthenaIIData.SignalInfoList.ContainsKey(ChannelID))
            {
                // Reached only when the list holds this channel. If the channel is missing, IP,
                // ports, slot and type keep their current values and only the loading indicator is
                // hidden below.
                SignalInfo info = AthenaIIData.SignalInfoList[ChannelID];
                IP = info.MouseIP;
                Port = info.MousePort;
                DevPort = info.MouseDevPort;
                //id从0开始，槽号从1开始
                if (info.MouseSlot < 0)
                {
                    // A negative stored slot selects type 0 with a placeholder slot of 1. For
                    // example, MouseSlot -1 gives DevType 0 and Slot 1, while MouseSlot 2 gives
                    // DevType 1 and Slot 3.
                    DevType = 0;
                    Slot = 1;
                }
                else
                {
                    DevType = 1;
                    Slot = info.MouseSlot + 1;
                }
            }
            //隐藏加载
            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// 解除绑定的操作
        /// </summary>
        public void Clear()
        {
            //解除事件
            AthenaIIService.OnQueryInputCardMouseKeyboardInfoComplete -= AthenaIIService_OnQueryInputCardMouseKeyboardInfoComplete;
            // Clear is the counterpart of Init. Until it runs, the service holds references to
            // these handlers, and this instance keeps reacting to completions for its channel.
            AthenaIIService.OnSetInputCardMouseKeyboardInfoComplete -= AthenaIIService_OnSetInputCardMouseKeyboardInfoComplete;
        }
        #endregion
        
        #region 公共方法
        /// <summary>
        /// 配置键鼠信息
        /// </summary>
        public void SetMouseKeyInfo()
        {
            //显示加载
            LoadingVisibled = Visibility.Visible;
            //由于槽位需要从0开始发送，原来的模板就是这么做的，为了与原来的数据兼容，所以也把这个规则延用下去
            //发送设置指令
            AthenaIIService.SetSignalMouseKeyboardDetailInfo(ChannelID, IP, Port, Slot - 1, DevType, DevPort);
        }
        #endregion

        #region 内部服务事件
        /// <summary>
        /// 查询键鼠信息完成
        /// </summary>
        /// <param name="isSuccess">成功:TRUE,失败:FALSE</param>
        /// <param name="port">当前窗口</param>
        /// <param name="errMsg">错误信息，若成功，该值为NULL</param>
        private void AthenaIIService_OnQueryInputCardMouseKeyboardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            // Completions for other channels are ignored. The remaining work is queued on the UI
            // dispatcher so that property changes and dialog calls run on the UI thread, whichever
            // thread raised the event.
            if (port == ChannelID)
            {
                //切换线程
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    //如果成功，则进行视图绘制，否则，说明解析失败，不应该
                    if (isSuccess)
                    {
                        //绘制视图
                        this.InitViewModel();
                    }
                    else
                    {
                        //弹框显示并隐藏
                        if (ViewDialog != null)
                        {
                            // On a failed query the error text is shown and the loading indicator
                            // is hidden, so the dialog stays usable. The fields keep whatever they
                            // held before.
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }

        /// <summary>
        /// 设置键鼠信息完成
        /// </summary>
        /// <param name="isSuccess">成功:TRUE,失败:FALSE</param>
        /// <param name="port">当前窗口</param>
        /// <param name="errMsg">错误信息，若成功，该值为NULL</param>
        private void AthenaIIService_OnSetInputCardMouseKeyboardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            // Uses the same channel filter and dispatcher hop as the query handler. A matching
            // success closes the dialog through SuccessCloseDialog; a failure shows errMsg and
            // hides the loading indicator.
            if (port == ChannelID)
            {
                //切换线程
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (isSuccess)
                    {
                        //弹框关闭
                        if (ViewDialog != null)
                        {
                            ViewDialog.SuccessCloseDialog();
                        }
                    }
                    else
                    {
                        //弹框显示并隐藏
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }
        #endregion
    }
}
