/*
 * Shows one controller's information on a page and refreshes it through a chain of asynchronous
 * AthenaIIService queries. Update shows the loading overlay and picks a path by application type.
 * BS mode queries the logical mapping, then echo, then input cards, each step started from the
 * previous reply's handler; HDMI and port modes go straight to the input-card query. A successful
 * input-card reply for slot and screen -1 re-raises Info on the UI thread and hides the overlay,
 * and a failing step just hides it. Handlers are attached in the constructor and stay attached
 * until Clear is called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.Views;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Utilitys;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using System.Windows.Threading;
using System.Reflection;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    public class AthenaPage_8UViewModel : BindableBase
    {
        /// <summary>
        /// Holds the controller record shown by the page; Init sets it, and the input-card
        /// notification handler replaces it with the shared AthenaIIData instance.
        /// </summary>
        private AthenaII_Info info;

        /// <summary>
        /// 控制器信息
        /// </summary>
        public AthenaII_Info Info
        {
            get { return info; }
            set
            {
                info = value;
                // Raised on every assignment, including null, with no equality check;
                // InitViewModel relies on this to make bindings refresh.
                this.OnPropertyChanged("Info");
            }
        }
        Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// 提示
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                this.OnPropertyChanged("LoadingVisibled");
            }
        }
        public Visibility screenColorVisible = Visibility.Collapsed;
        /// <summary>
        /// 信号源图标显示
        /// </summary>
        public Visibility ScreenColorVisible
        {
            get { return screenColorVisible; }
            set
            {
                screenColorVisible = value;
                this.OnPropertyChanged("ScreenColorVisible");
            }
        }
        public Visibility infoVisible = Visibility.Collapsed;
        /// <summary>
        /// 显示Athena信息
        /// </summary>
        public Visibility InfoVisible
        {
            get { return infoVisible; }
            set
            {
                infoVisible = value;
                this.OnPropertyChanged("InfoVisible");
            }
        }

        /// <summary>
        /// 高宽比例
        /// </summary>
        public Double Proportion { get; set; }
        /// <summary>
        /// Attaches four handlers to AthenaIIService events; they stay attached until Clear removes
        /// them, and the input-card handler filters replies by slot and screen ID.
        /// </summary>
        public AthenaPage_8UViewModel()
        {
            AthenaIIService.OnQueryScreenLogicalMappingComplete += new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnQueryEchoComplete += new QueryComplete(AthenaIIService_OnQueryEchoComplete);
            AthenaIIService.OnQueryInputCardInfoComplete += new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnNotifyInputcardStateComplete += new NotifyInputcardStateMessageComplate(AthenaIIService_OnNotifyInputcardStateComplete);
        }
        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="athena"></param>
        public void Init(AthenaII_Info athena)
        {
            // Only stores the record; Update reads Info.ID and Info.ScreenCountMaxValue in BS
            // mode, so Init must run before it.
            this.Info = athena;
        }
        /// <summary>
        /// 更新控制器信息
        /// </summary>
        public void Update()
        {
            // The overlay shown here is hidden again only by InitViewModel after a successful
            // chain or by a failure handler.
            this.LoadingVisibled = Visibility.Visible;
            if (AthenaIIService.CurrentApplicationType == ApplicationType.BSModel)
            {
                // Passes the controller's ID and its screen count limit; the mapping reply's
                // handler continues with an echo query.
                AthenaIIService.QueryPhysicalLogicalMapping(Info.ID, Info.ScreenCountMaxValue);
                ScreenColorVisible = Visibility.Visible;
                InfoVisible = Visibility.Visible;
            }
            else if (AthenaIIService.CurrentApplicationType == ApplicationType.HDMIModel)
            {
                // Slot and screen -1 match the filter in the input-card handler, so this reply
                // alone completes the refresh in HDMI mode.
                AthenaIIService.QueryInputCardInfo(-1, -1);
                ScreenColorVisible = Visibility.Collapsed;
                InfoVisible = Visibility.Visible;
            }
            else if (AthenaIIService.CurrentApplicationType == ApplicationType.PortModel)
            {
                AthenaIIService.QueryInputCardInfo(-1, -1);
                ScreenColorVisible = Visibility.Collapsed;
                InfoVisible = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 初始化页面
        /// </summary>
        private void InitViewModel()
        {
            //主动触发PropertyChanged事件

            AthenaII_Info temp = Info;

            // Assigning null and then the same instance raises PropertyChanged twice, so bound
            // views re-read the members of an object whose reference has not changed.
            Info = null;

            Info = temp;
            LoadingVisibled = Visibility.Collapsed;
        }
        public void Clear()
        {
            // Removing with new delegate instances works because delegates compare equal by target
            // and method; until this runs, the service events keep a reference to this instance.
            AthenaIIService.OnQueryScreenLogicalMappingComplete -= new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnQueryEchoComplete -= new QueryComplete(AthenaIIService_OnQueryEchoComplete);
            AthenaIIService.OnQueryInputCardInfoComplete -= new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnNotifyInputcardStateComplete -= new NotifyInputcardStateMessageComplate(AthenaIIService_OnNotifyInputcardStateComplete);
        }
        #region 请求返回事件
        /// <summary>
        /// 查询物理/逻辑映射请求返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void AthenaIIService_OnQueryScreenLogicalMappingComplete(object sender, SetScreenInfoEventArgs args)
        {
            if (args.IsSuccess)
            {
                // Moves the BS-mode chain to its next step. A failure at any step hides the
                // overlay.
                AthenaIIService.QueryEcho(-1);
            }
            else
            {
                // State changes from reply handlers are posted to the application dispatcher
                // instead of being set directly in the handler.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { LoadingVisibled = Visibility.Collapsed; }));
            }
        }
        private void AthenaIIService_OnQueryEchoComplete(Boolean isSuccess, int screenID, string errMsg)
        {
            if (isSuccess)
            {
                // Uses -1, -1 so the reply passes the filter in the input-card handler and ends
                // the chain.
                AthenaIIService.QueryInputCardInfo(-1, -1);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { LoadingVisibled = Visibility.Collapsed; }));
            }
        }
        private void AthenaIIService_OnQueryInputCardInfoComplete(bool isSuccess, int slotID, int screenID, String errMsg)
        {
            // Replies for a specific slot or screen are ignored; only a reply for the -1, -1 query
            // ends the refresh.
            if (slotID == -1 && screenID == -1)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.InitViewModel();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { LoadingVisibled = Visibility.Collapsed; }));
                }
            }
        }
        private void AthenaIIService_OnNotifyInputcardStateComplete(List<SignalInfo> modifySignalList)
        {
            // Swaps Info for the shared record without touching the overlay.
            this.Info = AthenaIIData.AthenaIIInfo;
        }
        #endregion
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
