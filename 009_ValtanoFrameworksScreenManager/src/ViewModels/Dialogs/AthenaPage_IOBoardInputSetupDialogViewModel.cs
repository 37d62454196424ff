/*
 * Drives the signal setup dialog for one input card slot through a chain of asynchronous service
 * queries. Init stores the view and slot and asks for the card's cascade info. Each completion
 * handler first checks that the event is for the current SlotID, then starts the next query:
 * signal list, then screen windows, then card info. The card info success resets the switch grid
 * on the UI thread and hides the loading indicator. Any failure in the chain hides the indicator
 * and shows the error through the view. Window open, close, modify and z-order results are
 * forwarded to the view, and Clear detaches all five service handlers and resets state.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Reflection;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Models;

using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class AthenaPage_IOBoardInputSetupDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region === 变量定义 ===
        /// <summary>
        /// Backing fields for the switch grid. Each of the four count and pixel setters reads all
        /// four fields, and redraws the wall only when every one of them is above zero.
        /// </summary>
        private int switchHorizontalNumber = 0;
        private int switchVerticalNumber = 0;
        private bool isSwitchSingleMode = false;
        private bool isStraightMode = false;
        private bool isOverlyMode = false;
        private bool maskBorderVisible = false;
        private double switchHorizontalPixel = 0;
        private double switchVerticalPixel = 0;

        /// <summary>
        /// View being driven. It is null until Init and again after Clear, and while it is null the
        /// switch setters skip the redraw. The failure and window-operation callbacks call into it
        /// directly, so they depend on Init having run.
        /// </summary>
        private AthenaPage_IOBoardInputSetupDialog ViewDialog = null;
        private SignalListItem currentSignalItem;

        #endregion

        #region === 构造函数 ===
        public AthenaPage_IOBoardInputSetupDialogViewModel()
        {
            // These service events are shared by every subscriber, so each query handler compares
            // the reported slot with SlotID before acting. The subscriptions last until Clear
            // removes them.
            AthenaIIService.OnQueryInputCardCascadeInfoComplete += new QueryCascadeComplete(AthenaIIService_OnQueryInputCardModeInfoComplete);
            AthenaIIService.OnQueryInputCardSignalListComplete += new QueryInputCardSignalListComplete(AthenaIIService_OnQueryInputCardSignalListComplete);
            AthenaIIService.OnQueryInputCardScreenWindowsComplete += new QueryComplete(AthenaIIService_OnQueryInputCardScreenWindowsComplete);
            AthenaIIService.OnQueryInputCardInfoComplete += new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnOperateInputCardScreenComplete += new OperateInputCardScreenComplete(AthenaIIService_OnOperateInputCardScreenComplete);
        }
        #endregion

        #region === 属性定义 ===
        private string titleTxt = "Input Card Signal Set";

        /// <summary>
        /// 设置窗口标题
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
        /// 输入切割数量定义
        /// </summary>
        private int splitCount = 4;
        public int SplitCount
        {
            get { return splitCount; }
            set
            {
                splitCount = value;
                OnPropertyChanged("SplitCount");
            }
        }

        private Visibility loadingVisibled = Visibility.Collapsed;
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// -1 means no slot. Init sets the real slot and Clear restores -1, and every query handler
        /// ignores events whose slot differs from this value.
        /// </summary>
        private int slotID = -1;
        public int SlotID
        {
            get { return slotID; }
            set
            {
                slotID = value;
                OnPropertyChanged("SlotID");
            }
        }
        private int maxSlotID = -1;
        public int MaxSlotID
        {
            get { return maxSlotID; }
            set
            {
                maxSlotID = value;
                OnPropertyChanged("MaxSlotID");
            }
        }
        public double SwitchProportion { get; set; }
        public double CascadeProportion { get; set; }

        /// <summary>
        /// 直出输入横向个数
        /// </summary>
        public int SwitchHorizontalNumber
        {
            get { return switchHorizontalNumber; }
            set
            {
                switchHorizontalNumber = value;

                // Redraws only when a view is attached and all four grid values are positive.
                // Assigning the values one at a time therefore triggers no redraw until the last
                // missing positive value arrives.
                if (ViewDialog != null)
                {
                    if (switchHorizontalNumber > 0 &&
                        switchHorizontalPixel > 0 &&
                        switchVerticalNumber > 0 &&
                        switchVerticalPixel > 0)
                    {
                        ViewDialog.InitScreenWallSize(0, 0);
                    }
                }

                OnPropertyChanged("SwitchHorizontalNumber");
            }
        }
        /// <summary>
        /// 直出输入纵向个数
        /// </summary>
        public int SwitchVerticalNumber
        {
            get { return switchVerticalNumber; }
            set
            {
                switchVerticalNumber = value;
                // Same all-positive check as in SwitchHorizontalNumber.
                if (ViewDialog != null)
                {
                    if (switchHorizontalNumber > 0 &&
                        switchHorizontalPixel > 0 &&
                        switchVerticalNumber > 0 &&
                        switchVerticalPixel > 0)
                    {
                        ViewDialog.InitScreenWallSize(0, 0);
                    }
                }

                OnPropertyChanged("SwitchVerticalNumber");
            }
        }

        /// <summary>
        /// 切换方式：true-单输入， false-多输入
        /// </summary>
        public bool IsSwitchSingleMode
        {
            get { return isSwitchSingleMode; }
            set
            {
                isSwitchSingleMode = value;

                OnPropertyChanged("IsSwitchSingleMode");
            }
        }

        /// <summary>
        /// 每个输入当成1个大屏的情况下， 此变量指明此大屏在整个级联墙中的高宽比比例
        /// </summary>
        public double SplitProportion { get; set; }

        private int portID = -1;
        /// <summary>
        /// 端口号
        /// </summary>
        public int PortID
        {
            get { return portID; }
            set
            {
                portID = value;

                OnPropertyChanged("PortID");
            }
        }
        /// <summary>
        /// 是否直出输入
        /// </summary>
        public bool IsStraightMode
        {
            get { return isStraightMode; }
            set
            {
                isStraightMode = value;

                OnPropertyChanged("IsStraightMode");

                // The border mask always shows the inverse of straight mode, so callers that set
                // IsStraightMode never set MaskBorderVisible themselves.
                MaskBorderVisible = !isStraightMode;
            }
        }
        /// <summary>
        /// 是否使用混合叠加显示
        /// </summary>
        public bool IsOverlyMode
        {
            get { return isOverlyMode; }
            set
            {
                isOverlyMode = value;
                OnPropertyChanged("IsOverlyMode");
            }
        }


        public bool MaskBorderVisible
        {
            get { return maskBorderVisible; }
            set
            {
                maskBorderVisible = value;
                OnPropertyChanged("MaskBorderVisible");
            }
        }

        /// <summary>
        /// 直出输入横向像素
        /// </summary>
        public double SwitchHorizontalPixel
        {
            get { return switchHorizontalPixel; }
            set
            {
                switchHorizontalPixel = value;
                // Same all-positive check as in SwitchHorizontalNumber.
                if (ViewDialog != null)
                {
                    if (switchHorizontalNumber > 0 &&
                        switchHorizontalPixel > 0 &&
                        switchVerticalNumber > 0 &&
                        switchVerticalPixel > 0)
                    {
                        ViewDialog.InitScreenWallSize(0, 0);
                    }
                }
                OnPropertyChanged("SwitchHorizontalPixel");
            }
        }
        /// <summary>
        /// 直出输入纵向像素
        /// </summary>
        public double SwitchVerticalPixel
        {
            get { return switchVerticalPixel; }
            set
            {
                switchVerticalPixel = value;
                // Same all-positive check as in SwitchHorizontalNumber.
                if (ViewDialog != null)
                {
                    if (switchHorizontalNumber > 0 &&
                        switchHorizontalPixel > 0 &&
                        switchVerticalNumber > 0 &&
                        switchVerticalPixel > 0)
                    {
                        ViewDialog.InitScreenWallSize(0, 0);
                    }
                }
                OnPropertyChanged("SwitchVerticalPixel");
            }
        }

        /// <summary>
        /// Starts empty and is refilled on the UI thread by InitSignalList. Clear empties it rather
        /// than replacing it, so bindings keep the same collection instance.
        /// </summary>
        private ObservableCollection<SignalListItem> signalList = new ObservableCollection<SignalListItem>();

        /// <summary>
        /// 输入端口列表
        /// </summary>
        public ObservableCollection<SignalListItem> SignalList
        {
            get { return signalList; }
            set
            {
                signalList = value;
                OnPropertyChanged("SignalList");
            }
        }

        public SignalListItem CurrentSignalItem
        {
            get { return currentSignalItem; }
            set
            {
                currentSignalItem = value;
                OnPropertyChanged("CurrentSignalItem");
            }
        }

        #endregion

        #region === 公开函数 ===
        /// <summary>
        /// Must run before the query chain completes, because the handlers call into ViewDialog.
        /// The loading indicator stays visible until InitViewModel or a failure handler collapses
        /// it.
        /// </summary>
        public void Init(AthenaPage_IOBoardInputSetupDialog dialog, int slotID)
        {
            LoadingVisibled = Visibility.Visible;

            ViewDialog = dialog;
            SlotID = slotID;

            // The slot is shown 1-based. Slot 0 gives the InputCard resource, then '1', a space,
            // then the SignalConfig resource.
            TitleTxt = string.Format("{0}'{1}' {2}",
                Application.Current.FindResource("ScreenManager_Dialog_InputCard").ToString(),
                SlotID + 1,
                Application.Current.FindResource("ScreenManager_Dialog_SignalConfig").ToString());

            AthenaIIService.GetInputCardCascadeInfo(SlotID);
        }

        /// <summary>
        /// Reruns the same query chain for the current slot without touching the view or title. It
        /// needs a prior Init so that SlotID and ViewDialog are set.
        /// </summary>
        public void UpdateViewModel()
        {
            LoadingVisibled = Visibility.Visible;

            AthenaIIService.GetInputCardCascadeInfo(SlotID);
        }

        /// <summary>
        /// Runs on the UI thread as the final step after the card info query succeeds.
        /// </summary>
        private void InitViewModel()
        {
            // Zeroing all four values first makes the all-positive check fail, so the assignments
            // below draw nothing until SwitchVerticalPixel = 1080 completes the set, giving one
            // InitScreenWallSize call. Without the reset, each assignment would redraw while the
            // old values were still positive.
            SwitchHorizontalNumber = 0;
            SwitchVerticalNumber = 0;
            SwitchHorizontalPixel = 0;
            SwitchVerticalPixel = 0;

            //输入矩阵初始化改为 1X1 1920X1080
            SwitchHorizontalNumber = 1;
            SwitchVerticalNumber = 1;
            SwitchHorizontalPixel = 1920;
            SwitchVerticalPixel = 1080;

            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// Removing freshly created delegates works because delegates compare equal by target and
        /// method. Until this runs, the shared service events keep this instance reachable and its
        /// handlers keep firing.
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnQueryInputCardCascadeInfoComplete -= new QueryCascadeComplete(AthenaIIService_OnQueryInputCardModeInfoComplete);
            AthenaIIService.OnQueryInputCardSignalListComplete -= new QueryInputCardSignalListComplete(AthenaIIService_OnQueryInputCardSignalListComplete);
            AthenaIIService.OnQueryInputCardScreenWindowsComplete -= new QueryComplete(AthenaIIService_OnQueryInputCardScreenWindowsComplete);
            AthenaIIService.OnQueryInputCardInfoComplete -= new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnOperateInputCardScreenComplete -= new OperateInputCardScreenComplete(AthenaIIService_OnOperateInputCardScreenComplete);

            SlotID = -1;
            PortID = -1;
            SignalList.Clear();
            CurrentSignalItem = null;

            // ViewDialog is cleared before the switch values are zeroed, so those setters skip the
            // redraw.
            ViewDialog = null;
            IsSwitchSingleMode = false;
            SwitchHorizontalNumber = 0;
            SwitchVerticalNumber = 0;
            SwitchHorizontalPixel = 0;
            SwitchVerticalPixel = 0;
            IsStraightMode = false;
            IsOverlyMode = false;
        }
        #endregion

        #region === 内部函数 ===
        /// <summary>
        /// Rebuilds SignalList from the port list on the UI thread, merging ports for DVI_88G
        /// inputs when exactly four ports come back. The list passed in is modified in place. The
        /// try only covers queuing the delegate; exceptions inside it are raised later on the
        /// dispatcher.
        /// </summary>
        private void InitSignalList(List<SignalInfo> list)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SignalList.Clear();
                    int count = 0;

                    count = list.Count;
                    //目前有多重情况下会有个超大屏的端口
                    //针对修改的固件，会返回2个超大屏，第二个超大屏表示实际屏大
                    if (count == 4)
                    {
                        // Both types stay 0 when the port's ID is not a key in
                        // AthenaIIData.SignalInfoList.
                        AthenaII_SubType type1 = 0, type3 = 0;
                        //获取输入 0班 和 2 班的信号类型
                        if (AthenaIIData.SignalInfoList.ContainsKey(list[0].ID))
                        {
                            type1 = AthenaIIData.SignalInfoList[list[0].ID].Type;
                        }
                        if (AthenaIIData.SignalInfoList.ContainsKey(list[2].ID))
                        {
                            type3 = AthenaIIData.SignalInfoList[list[2].ID].Type;
                        }

                        // With ports [0,1,2,3] where ports 0 and 2 are both DVI_88G, port 2 takes
                        // port 1's validity and size, then index 3 and index 1 are removed,
                        // leaving [0,2]. Removing 3 first keeps index 1 on the original port 1; in
                        // the other order, the old index 3 would shift to 2. When only one of the
                        // two is DVI_88G, only its partner (1 or 3) is dropped, leaving three
                        // ports.
                        if (type1 == AthenaII_SubType.DVI_88G && type3 == AthenaII_SubType.DVI_88G)
                        {
                            list[2].IsValid = list[1].IsValid;
                            list[2].HSize = list[1].HSize;
                            list[2].VSize = list[1].VSize;
                            list.RemoveAt(3);
                            list.RemoveAt(1);
                        }
                        else if (type1 == AthenaII_SubType.DVI_88G)
                        {
                            list.RemoveAt(1);
                        }
                        else if (type3 == AthenaII_SubType.DVI_88G)
                        {
                            list.RemoveAt(3);
                        }

                    }

                    // Each remaining port takes its type from the first SignalInfoList entry with
                    // the same ID, if there is one. It is named by the PhysicalPort resource
                    // followed by the 1-based ID, so ID 2 is shown as 3.
                    foreach (SignalInfo item in list)
                    {
                        //需要用自定义内容覆盖
                        foreach (SignalInfo info in AthenaIIData.SignalInfoList.Values)
                        {
                            if (info.ID == item.ID)
                            {
                                item.Type = info.Type;
                                break;
                            }
                        }

                        SignalListItem signalItem = new SignalListItem();
                        signalItem.ID = item.ID;
                        signalItem.IsValid = item.IsValid;
                        signalItem.Name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_Dialog_PhysicalPort").ToString(), item.ID + 1);
                        signalItem.Type = item.Type;

                        SignalList.Add(signalItem);
                    }
                }));
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public bool UpdateSwitchInfo()
        {
            bool Result = false;

            return Result;
        }
        #endregion

        #region === 返回消息 ===
        /// <summary>
        /// First step of the chain. The flags and port are stored before the signal list is
        /// requested.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardModeInfoComplete(bool isSuccess, int slotID, string errMsg, int port, bool isSwitch, bool isCascade)
        {
            if (slotID == SlotID)
            {
                if (isSuccess)
                {
                    IsStraightMode = isSwitch;
                    IsOverlyMode = isCascade;
                    PortID = port;

                    AthenaIIService.QueryInputCardSignalList(SlotID);
                }
                else
                {
                    // On failure no further query is sent; the indicator is hidden and the error
                    // shown on the UI dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(errMsg);
                    }));
                }
            }
        }

        /// <summary>
        /// InitSignalList only queues the rebuild, so the screen windows query can go out before
        /// SignalList is refilled.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardSignalListComplete(bool isSuccess, int slotID, string errMsg, List<SignalInfo> list)
        {
            if (slotID == SlotID)
            {
                if (isSuccess)
                {
                    InitSignalList(list);

                    AthenaIIService.QueryInputCardScreenWindows(SlotID);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(errMsg);
                    }));
                }
            }
        }

        /// <summary>
        /// On success it asks for card info with -1 as the second argument, and the completion of
        /// that query ends the chain.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardScreenWindowsComplete(bool isSuccess, int slotID, string errMsg)
        {
            if (slotID == SlotID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QueryInputCardInfo(SlotID, -1);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(errMsg);
                    }));
                }
            }
        }

        /// <summary>
        /// screenID is not used here. Success ends the chain by running InitViewModel on the UI
        /// thread.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardInfoComplete(bool isSuccess, int slotID, int screenID, string errMsg)
        {
            if (slotID == SlotID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                    {
                        InitViewModel();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(errMsg);
                    }));
                }
            }
        }

        /// <summary>
        /// Not filtered by slot, so every window operation result raised while subscribed reaches
        /// this dialog. Each case runs on the UI thread. On success it calls the matching view
        /// response method. On failure it shows an error box with the localized OperateFailed text,
        /// and the service's message on a second line.
        /// </summary>
        private void AthenaIIService_OnOperateInputCardScreenComplete(object sender, OperateInputCardScreenEventArgs args)
        {
            switch (args.Type)
            {
                case ScreenOperationType.OpenWindow:

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (args.IsSuccess)
                        {
                            ViewDialog.OpenNewWindowResponse(args.WinInfo);
                        }
                        else
                        {
                            BaseMessageBox.Show(new BaseMessageConfig()
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                                ContentText = string.Format("{0}\r\n{1}", Application.Current.FindResource("ScreenManager_OperateFailed").ToString(), args.ErrorMessage),
                                MessageIconType = MessageIconType.Error,
                                MessageType = MessageType.OK,
                            });
                        }
                    }));
                    break;
                case ScreenOperationType.CloseWindow:

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (args.IsSuccess)
                        {
                            ViewDialog.CloseWindowResponse(args.WinInfo);
                        }
                        else
                        {
                            BaseMessageBox.Show(new BaseMessageConfig()
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                                ContentText = string.Format("{0}\r\n{1}", Application.Current.FindResource("ScreenManager_OperateFailed").ToString(), args.ErrorMessage),
                                MessageIconType = MessageIconType.Error,
                                MessageType = MessageType.OK,
                            });
                        }
                    }));
                    break;
                case ScreenOperationType.ModifyWindow:
                    
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (args.IsSuccess)
                        {
                            ViewDialog.ModifyWindowParamResponse(args.IsSuccess, args.WinInfo);
                        }
                        else
                        {
                            BaseMessageBox.Show(new BaseMessageConfig()
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                                ContentText = string.Format("{0}\r\n{1}", Application.Current.FindResource("ScreenManager_OperateFailed").ToString(), args.ErrorMessage),
                                MessageIconType = MessageIconType.Error,
                                MessageType = MessageType.OK,
                            });
                        }
                    }));
                    break;
                case ScreenOperationType.ModifyZIndex:
                    
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (args.IsSuccess)
                        {
                            ViewDialog.ModifyWindowZIndexResponse(args.WinInfo, args.ZIndexCmd);
                        }
                        else
                        {
                            BaseMessageBox.Show(new BaseMessageConfig()
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                                ContentText = string.Format("{0}\r\n{1}", Application.Current.FindResource("ScreenManager_OperateFailed").ToString(), args.ErrorMessage),
                                MessageIconType = MessageIconType.Error,
                                MessageType = MessageType.OK,
                            });
                        }
                    }));
                    break;
                // Any other operation type is ignored.
                default:
                    return;
            }
        }
        #endregion
    }
}
