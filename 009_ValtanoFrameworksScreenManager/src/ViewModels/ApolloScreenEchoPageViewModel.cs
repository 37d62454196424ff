/*
 * Drives the echo page that shows live preview frames for one screen's hardware outputs, next to
 * that screen's signal tree. Init stores the view and screen, then InitViewModel builds the output
 * dictionary, the grouped SignalList and the DownSignalList of preview cards, and sets
 * PreviewIsChecked. Setting it starts a background thread that decodes queued frames into each
 * card's bitmap. Device callbacks come in off the UI thread and are passed through the dispatcher;
 * one chain runs from input-card info to the output-to-logical map to display info, and that last
 * reply rebuilds the whole model. Clear stops the preview and detaches the service handlers.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.Views;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.LoggerManager;
using System.Reflection;

using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    /// <summary>
    /// 回显窗口ViewModel
    /// </summary>
    public class ApolloScreenEchoPageViewModel : BindableBase
    {
        /// <summary>
        /// Resolves to this class: inside a static field initializer the current method is the
        /// type's static constructor, whose declaring type is this view model.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The page this model drives; it stays null until Init. Every call into it below is
        /// guarded by a null check, so setters fired before Init only notify bindings.
        /// </summary>
        private ApolloScreenEchoPage ViewDialog;//回显窗口View类
        /// <summary>
        /// Maps each group name to its header item in SignalList. A header's ID is 1000 plus the
        /// map's count when it is created, so the first group gets 1000 and the second 1001; every
        /// rebuild and Clear empties the map.
        /// </summary>
        public Dictionary<string, SignalListItem> GroupNameItemMapping = new Dictionary<string, SignalListItem>(); // 分组名称和信号项之间的对应
        public ScreenInfo ScreenInfomation;//窗口基础信息
        /// <summary>
        /// Top level of the signal tree: group headers in the order their first member is met, then
        /// ungrouped signals. Grouped signals live only in their header's Children.
        /// </summary>
        private ObservableCollection<SignalListItem> signalList = new ObservableCollection<SignalListItem>();//当前页面下的信号列表
        /// <summary>
        /// Preview cards matched by PortID in the draw thread and the mapping handlers.
        /// InitSignalList fills it with signal items, but InitViewModel then calls
        /// InitDownEchoList, which replaces them with one card per Preview320SignalInfoList entry.
        /// </summary>
        private ObservableCollection<SignalListItem> downSignalList = new ObservableCollection<SignalListItem>();//当前页面下的下置屏信号列表
        private SignalListItem currentSignalItem;//当前选中信号项
        /// <summary>
        /// Screen this page serves; -1 before Init and after Clear. Each service callback that
        /// carries a screen ID is ignored unless it matches.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// Columns of the echo wall. InitViewModel recomputes the row count from the number of
        /// outputs, but it keeps this value of 2 unless it is set from outside.
        /// </summary>
        private int horizontalNumber = 2;
        private int verticalNumber = 2;
        private double horizontalPixel;//英寸耦合
        private double verticalPixel;//英寸耦合
        private double echoCardHeight;//回显卡片高度
        private double echoCardWidth;//回显卡片宽度
        private double echoAreaHeight;//以硬件输出为形状的回显区域矩形的高度
        private double echoAreaWidth;//以硬件输出为形状的回显区域矩形的宽度
        //私有变量，只用于查询
        private ObservableCollection<AthenaII_IOBoard> physicalOutputDispList = new ObservableCollection<AthenaII_IOBoard>();
        /// <summary>
        /// Outputs that have a preview entry, keyed by output ID. The values are the same objects
        /// held in ApolloOutputIDAndItemInfoMapping, so LogicalID writes here are seen there too.
        /// </summary>
        private Dictionary<int, ApolloOutputInfo> physicalOutputList = new Dictionary<int, ApolloOutputInfo>();
        private Visibility loadingVisibled = Visibility.Collapsed;
        private int splitCount = 2;// 分屏数，单屏设备则为1，双屏设备则为2
        /// <summary>
        /// Backing value for the preview toggle; its setter starts or stops the preview as a side
        /// effect.
        /// </summary>
        private bool previewIsChecked;
        private Thread PreviewThread;
        /// <summary>
        /// Loop condition of the draw thread; it is written on the caller's thread and read on the
        /// background thread.
        /// </summary>
        private bool IsDrawPreivew;
        /// <summary>
        /// One-shot timers; each callback disposes its own timer and nulls the field.
        /// </summary>
        private Timer PreviewBtnTimer;
        private Timer ClearPreviewTimer;
        private bool previewCheckIsEnabled = true;
        private Dictionary<int, int> logicalIDPhysicalIDMapping = new Dictionary<int, int>();
        /// <summary>
        /// Payload raised by the draw thread after each card update: channelID is the output's
        /// LogicalID, and data holds height rows of stride bytes cropped from the decoded frame.
        /// </summary>
        public delegate void NotifyWindowImageHandler(int screenID, int channelID, int width, int height, byte[] data, int stride, double dpix, double dpiy, PixelFormat format, BitmapPalette palette);
        /// <summary>
        /// Static, so every subscriber receives frames from all live instances; the screenID
        /// argument tells them apart.
        /// </summary>
        public static event NotifyWindowImageHandler OnNotifyWindowImageEvent;
        public delegate void NotifyClearWindowImageHandler(int screenID);
        /// <summary>
        /// Raised only by ClearPreviewImageCallback, 100 ms after SetClearPreviewImage.
        /// </summary>
        public static event NotifyClearWindowImageHandler OnNotifyClearWindowImageEvent;
        public delegate void NotifySignalChangedHandler();
        /// <summary>
        /// Raised at the end of every UpdateSignalList call, whether it patched items or rebuilt
        /// the list.
        /// </summary>
        public static event NotifySignalChangedHandler OnNotifySignalChangedEvent;

        /// <summary>
        /// Subscribes eight service callbacks, and Clear removes the same eight. Removal works with
        /// freshly created delegates because delegates to the same instance method on the same
        /// target compare equal.
        /// </summary>
        public ApolloScreenEchoPageViewModel()
        {
            AthenaIIService.OnQueryInputCardInfoComplete += new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete += new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnQueryScreenLogicalMappingComplete += new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnQueryApolloOutput2LogicalComplete += new QueryComplete(AthenaIIService_OnQueryApolloOutput2LogicalComplete);
            AthenaIIService.OnSetApolloLogicalMappingComplete += new SetApolloLogicalMappingComplete(AthenaIIService_OnSetApolloLogicalMappingComplete);
            AthenaIIService.OnNotifyInputcardStateComplete += new NotifyInputcardStateMessageComplate(AthenaIIService_OnNotifyInputcardStateComplete);
            AthenaIIService.OnNotifyLogicalPhysicalMappingComplate += new NotifyLogicalPhysicalMappingComplate(AthenaIIService_OnNotifyLogicalPhysicalMappingComplate);
            AthenaIIService.OnChangeApolloLPMappingComplete += new OperateComplate(AthenaIIService_OnChangeApolloLPMappingComplete);
        }

        #region Property
        /// <summary>
        /// 信号项集合
        /// </summary>
        public ObservableCollection<SignalListItem> SignalList
        {
            get
            {
                return signalList;
            }
            set
            {
                signalList = value;
                this.OnPropertyChanged("SignalList");
            }
        }
        /// <summary>
        /// 下置集合
        /// </summary>
        public ObservableCollection<SignalListItem> DownSignalList
        {
            get
            {
                return downSignalList;
            }
            set
            {
                downSignalList = value;
                this.OnPropertyChanged("DownSignalList");
            }
        }
        /// <summary>
        /// 数据源
        /// </summary>
        public SignalListItem CurrentSignalItem
        {
            get
            {
                return currentSignalItem;
            }
            set
            {
                currentSignalItem = value;
                this.OnPropertyChanged("CurrentSignalItem");
            }
        }
        /// <summary>
        /// 屏幕ID
        /// </summary>
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                this.OnPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 横向单元数量
        /// </summary>
        public int HorizontalNumber
        {
            get
            {
                return horizontalNumber;
            }
            set
            {
                horizontalNumber = value;
                this.OnPropertyChanged("HorizontalNumber");
                // Every wall-shape property resizes the view after notifying, so the view reads
                // the new value; assigning an unchanged value still triggers a resize.
                if (null != ViewDialog)
                {
                    ViewDialog.InitScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 纵向单元数量
        /// </summary>
        public int VerticalNumber
        {
            get
            {
                return verticalNumber;
            }
            set
            {
                verticalNumber = value;
                this.OnPropertyChanged("VerticalNumber");
                // In InitViewModel this fires after PhysicalOutputList is filled, so the resize
                // sees the new outputs.
                if (null != ViewDialog)
                {
                    ViewDialog.InitScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 横向英寸耦合
        /// </summary>
        public double HorizontalPixel
        {
            get
            {
                return horizontalPixel;
            }
            set
            {
                horizontalPixel = value;
                this.OnPropertyChanged("HorizontalPixel");
                if (null != ViewDialog)
                {
                    ViewDialog.InitScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 纵向英寸耦合
        /// </summary>
        public double VerticalPixel
        {
            get
            {
                return verticalPixel;
            }
            set
            {
                verticalPixel = value;
                this.OnPropertyChanged("VerticalPixel");
                if (null != ViewDialog)
                {
                    ViewDialog.InitScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 回显卡片的高度
        /// </summary>
        public double EchoCardHeight
        {
            get
            {
                return echoCardHeight;
            }
            set
            {
                echoCardHeight = value;
                this.OnPropertyChanged("EchoCardHeight");
                // Pushes the new size into every existing card, truncated to int; for example
                // 120.7 becomes 120. Cards created later take the size in InitDownEchoList.
                UpdateDownEchoListInfo();
            }
        }
        /// <summary>
        /// 回显卡片的宽度
        /// </summary>
        public double EchoCardWidth
        {
            get
            {
                return echoCardWidth;
            }
            set
            {
                echoCardWidth = value;
                this.OnPropertyChanged("EchoCardWidth");
                UpdateDownEchoListInfo();
            }
        }
        /// <summary>
        /// 以硬件输出为形状的回显区域矩形的高度
        /// </summary>
        public double EchoAreaHeight
        {
            get
            {
                return echoAreaHeight;
            }
            set
            {
                echoAreaHeight = value;
                this.OnPropertyChanged("EchoAreaHeight");
            }
        }
        /// <summary>
        /// 以硬件输出为形状的回显区域矩形的宽度
        /// </summary>
        public double EchoAreaWidth
        {
            get
            {
                return echoAreaWidth;
            }
            set
            {
                echoAreaWidth = value;
                this.OnPropertyChanged("EchoAreaWidth");
            }
        }
        /// <summary>
        /// 物理输出列表
        /// </summary>
        public ObservableCollection<AthenaII_IOBoard> PhysicalOutputDispList
        {
            get
            {
                return physicalOutputDispList;
            }
            set
            {
                physicalOutputDispList = value;
                this.OnPropertyChanged("PhysicalOutputDispList");
            }
        }
        /// <summary>
        /// 物理输出列表
        /// </summary>
        public Dictionary<int, ApolloOutputInfo> PhysicalOutputList
        {
            get
            {
                return physicalOutputList;
            }
            set
            {
                physicalOutputList = value;
                this.OnPropertyChanged("PhysicalOutputList");
                // PhysicalOutputList is usually changed in place (Clear, Add, LogicalID writes),
                // which raises no change notice and no resize. Only replacing the whole dictionary
                // reaches this setter.
                if (null != ViewDialog)
                {
                    ViewDialog.InitScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 加载回显窗口的等待界面状态
        /// </summary>
        public Visibility LoadingVisibled
        {
            get
            {
                return loadingVisibled;
            }
            set
            {
                loadingVisibled = value;
                this.OnPropertyChanged("LoadingVisibled");
            }
        }
        /// <summary>
        /// 分屏数，单屏设备则为1，双屏设备则为2
        /// </summary>
        public int SplitCount
        {
            get
            {
                return splitCount;
            }
            set
            {
                splitCount = value;
                this.OnPropertyChanged("SplitCount");
            }
        }
        /// <summary>
        /// 三百二十预览是否可以进行
        /// </summary>
        public bool PreviewIsChecked
        {
            get
            {
                return previewIsChecked;
            }
            set
            {
                previewIsChecked = value;
                this.OnPropertyChanged("PreviewIsChecked");
                // Each assignment acts even if the value is unchanged. True starts a new draw
                // thread and sends start commands; false sends stop commands and blocks 100 ms in
                // ClearPreviewImage.
                if (previewIsChecked)
                {
                    Start320Preview();
                }
                else
                {
                    Stop320Preview();
                }
                // Disables the toggle for three seconds after either action;
                // PreviewBtnEnabledCallback turns it back on.
                SetPreviewBtnEnabled();
            }
        }
        /// <summary>
        /// 三百二十预览开关按钮是否可用
        /// </summary>
        public bool PreviewCheckIsEnabled
        {
            get
            {
                return previewCheckIsEnabled;
            }
            set
            {
                previewCheckIsEnabled = value;
                this.OnPropertyChanged("PreviewCheckIsEnabled");
            }
        }
        public double Proportion { get; set; }
        /// <summary>
        /// 回显卡片的边框线颜色
        /// </summary>
        public int BColor { get; set; }
        /// <summary>
        /// 回显卡片的边框线宽度
        /// </summary>
        public int BWidth { get; set; }
        /// <summary>
        /// 记录物理端口ID和逻辑端口ID的映射关系
        /// </summary>
        public Dictionary<int, int> LogicalIDPhysicalIDMapping
        {
            get
            {
                return logicalIDPhysicalIDMapping;
            }
            set
            {
                logicalIDPhysicalIDMapping = value;
                this.OnPropertyChanged("LogicalIDPhysicalIDMapping");
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// 初始化所有资源
        /// </summary>
        /// <param name="info"></param>
        /// <param name="view"></param>
        public void Init(ScreenInfo info, ApolloScreenEchoPage view)
        {
            LoadingVisibled = System.Windows.Visibility.Visible;
            this.ViewDialog = view;
            this.ID = info.ID;
            // Border style for echo cards: a fixed color parsed by ColorHelper and a width of
            // zero.
            BColor = ColorHelper.ConvertFromString("#FF0768C9");
            BWidth = 0;
            this.ScreenInfomation = info;
            // Runs after ViewDialog and ScreenInfomation are set. InitSignalList does nothing
            // while ScreenInfomation is null, and the wall-size setters reach the view only once
            // ViewDialog is set.
            InitViewModel();
            // Sends one network-card query per preview signal, keyed by that signal's PID.
            foreach (SignalInfo signal in AthenaIIData.Preview320SignalInfoList.Values)
            {
                AthenaIIService.QueryNetCardIP(signal.PID);
            }
        }

        /// <summary>
        /// 初始化ViewModel
        /// </summary>
        private void InitViewModel()
        {
            // Rebuilds everything from shared data. It is called from Init and, on the UI thread,
            // from the display-info callback. Clearing in place keeps the same dictionary object
            // and raises no change notice.
            PhysicalOutputList.Clear();
            if (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping.Count == 0)
            {
                // With an empty echo-to-screen mapping, outputs 100 to 103 are added with no name
                // and LogicalID -1. Outputs already there from an earlier run are kept.
                for (int i = 0; i < 4; i++)
                {
                    ApolloOutputInfo logicalOutput = new ApolloOutputInfo();
                    // IDs 100 to 103 match the default port IDs that Start320Preview adds to
                    // PortIDIPInfoMapping.
                    logicalOutput.ID = 100 + i;
                    logicalOutput.Name = "";
                    logicalOutput.LogicalID = -1;
                    AthenaIIData.ApolloOutputIDAndItemInfoMapping.TryAdd(logicalOutput.ID, logicalOutput);
                }
            }

            // Only outputs that also have a preview signal entry enter PhysicalOutputList. A
            // missing name becomes Channel plus ID+1 and is written back into the shared item; for
            // example output 100 is named Channel101.
            foreach (ApolloOutputInfo item in AthenaIIData.ApolloOutputIDAndItemInfoMapping.Values)
            {
                int id = item.ID;
                if (AthenaIIData.Preview320SignalInfoList.ContainsKey(id))
                {
                    if (string.IsNullOrEmpty(item.Name))
                    {
                        item.Name = string.Format("Channel{0}", item.ID + 1);
                    }
                    if (!PhysicalOutputList.ContainsKey(item.ID))
                    {
                        PhysicalOutputList.Add(item.ID, item);
                    }
                }
            }
            // Ceiling division of outputs by columns. With 2 columns, 5 outputs give 5 / 2 = 2
            // remainder 1, so 3 rows; 4 outputs give exactly 2 and 0 outputs give 0.
            // HorizontalNumber must be non-zero or the modulo throws.
            if (PhysicalOutputList.Count % HorizontalNumber == 0)
            {
                VerticalNumber = PhysicalOutputList.Count / HorizontalNumber;
            }
            else
            {
                VerticalNumber = (PhysicalOutputList.Count / HorizontalNumber) + 1;
            }
            // Order matters: InitSignalList fills DownSignalList with signal items, then
            // InitDownEchoList clears it and builds the preview cards, so the cards are what
            // remains.
            InitPhysicalIDList();
            InitSignalList();
            InitDownEchoList();
            #region 开启回显
            // Setting the toggle starts the draw thread and the device preview, and locks the
            // toggle for three seconds.
            PreviewIsChecked = true;
            #endregion
            LoadingVisibled = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public void Clear()
        {
            // Calls Stop320Preview directly rather than through the property, so PreviewIsChecked
            // keeps its value and no button-lock timer starts.
            if (PreviewIsChecked)
            {
                Stop320Preview();
            }
            // Removes the handlers added in the constructor so the service no longer calls into
            // this instance.
            AthenaIIService.OnQueryInputCardInfoComplete -= new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete -= new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnQueryScreenLogicalMappingComplete -= new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnQueryApolloOutput2LogicalComplete -= new QueryComplete(AthenaIIService_OnQueryApolloOutput2LogicalComplete);
            AthenaIIService.OnSetApolloLogicalMappingComplete -= new SetApolloLogicalMappingComplete(AthenaIIService_OnSetApolloLogicalMappingComplete);
            AthenaIIService.OnNotifyInputcardStateComplete -= new NotifyInputcardStateMessageComplate(AthenaIIService_OnNotifyInputcardStateComplete);
            AthenaIIService.OnNotifyLogicalPhysicalMappingComplate -= new NotifyLogicalPhysicalMappingComplate(AthenaIIService_OnNotifyLogicalPhysicalMappingComplate);
            AthenaIIService.OnChangeApolloLPMappingComplete -= new OperateComplate(AthenaIIService_OnChangeApolloLPMappingComplete);
            // Collections are emptied in place rather than replaced, so bindings to them receive
            // removal notices.
            PhysicalOutputDispList.Clear();
            LogicalIDPhysicalIDMapping.Clear();
            GroupNameItemMapping.Clear();
            DownSignalList.Clear();
            SignalList.Clear();
            CurrentSignalItem = null;
            // With ID back at -1, any late callback that carries a real screen ID no longer
            // matches.
            ID = -1;
        }

        /// <summary>
        /// 初始化物理端口列表
        /// </summary>
        private void InitPhysicalIDList()
        {
            // Copies the board list into the bindable collection and skips boards already added;
            // Contains decides duplicates by the board type's Equals.
            PhysicalOutputDispList.Clear();
            foreach (AthenaII_IOBoard item in AthenaIIData.AthenaIIInfo.IOBoardList)
            {
                if (!PhysicalOutputDispList.Contains(item))
                {
                    PhysicalOutputDispList.Add(item);
                }
            }
        }

        /// <summary>
        /// 初始化信号列表
        /// </summary>
        private void InitSignalList()
        {
            // Builds the two-level signal tree from AthenaIIData.SignalInfoList under its lock, so
            // the shared dictionary cannot change during the walk through code that takes the same
            // lock. Any exception is logged and leaves the lists partly built.
            SignalListItem groupSignalItem;
            //查询当前设备绑定在一起的信号列表.
            if (null != ScreenInfomation)
            {
                try
                {
                    lock (AthenaIIData.SignalInfoListLocker)
                    {
                        // All three are cleared before the walk. The header ID counter restarts at
                        // 1000 because it is the map's count.
                        SignalList.Clear();
                        DownSignalList.Clear();
                        GroupNameItemMapping.Clear();
                        List<SignalListItem> normalList = new List<SignalListItem>();
                        foreach (var item in AthenaIIData.SignalInfoList.Values)
                        {
                            // Grouped signals: the first signal seen for a name creates its header
                            // and appends it to SignalList right away.
                            if (!string.IsNullOrEmpty(item.GroupName))//信号列表有分组信号
                            {
                                if (!GroupNameItemMapping.ContainsKey(item.GroupName))
                                {
                                    groupSignalItem = new SignalListItem();
                                    groupSignalItem.Type = AthenaII_SubType.NewGroup;
                                    groupSignalItem.ID = 1000 + GroupNameItemMapping.Count;
                                    groupSignalItem.Name = item.GroupName;
                                    groupSignalItem.IsValid = item.IsValid;
                                    GroupNameItemMapping.Add(item.GroupName, groupSignalItem);
                                    SignalList.Add(groupSignalItem);
                                }

                                if (GroupNameItemMapping.ContainsKey(item.GroupName))
                                {
                                    groupSignalItem = GroupNameItemMapping[item.GroupName];
                                    SignalListItem signal = new SignalListItem();
                                    signal.Name = item.Name;
                                    signal.GroupName = item.GroupName;
                                    signal.ID = item.ID;
                                    signal.Type = item.Type;
                                    signal.IsSubChannel = false;
                                    signal.IsValid = item.IsValid;
                                    signal.ParentID = groupSignalItem.ID;
                                    signal.PortID = item.PID;
                                    // Sub-channels become children of the signal. They carry the
                                    // parent signal's ID as both ParentID and PortID and take
                                    // IsValid from the parent.
                                    foreach (SubSignalInfo sub in item.Subs)
                                    {
                                        SignalListItem subSignal = new SignalListItem();
                                        subSignal.Name = sub.Name;
                                        subSignal.ID = sub.ID;
                                        subSignal.GroupName = item.GroupName;
                                        subSignal.Type = item.Type;
                                        subSignal.ParentID = item.ID;
                                        subSignal.PortID = item.ID;
                                        subSignal.IsValid = item.IsValid;
                                        subSignal.IsSubChannel = true;
                                        signal.Children.Add(subSignal);
                                    }

                                    // Tracks the smallest member ID of each group;
                                    // InsertGroupToSignalList and AddSignalGroup order headers by
                                    // this value.
                                    if (item.ID < groupSignalItem.MinChildID)
                                    {
                                        groupSignalItem.MinChildID = item.ID;
                                    }
                                    groupSignalItem.Children.Add(signal);
                                    DownSignalList.Add(signal);
                                }
                            }
                            else
                            {
                                #region 仅用于没有分组的信号
                                // Ungrouped signals get ParentID -1 and are collected in
                                // normalList, which is appended after the loop, so all headers
                                // come before them in SignalList.
                                SignalListItem signal = new SignalListItem();
                                signal.Name = item.Name;
                                signal.ID = item.ID;
                                signal.Type = item.Type;
                                signal.IsSubChannel = false;
                                signal.IsValid = item.IsValid;
                                signal.ParentID = -1;
                                signal.PortID = item.PID;
                                foreach (SubSignalInfo sub in item.Subs)
                                {
                                    SignalListItem subSignal = new SignalListItem();
                                    subSignal.Name = sub.Name;
                                    subSignal.ID = sub.ID;
                                    subSignal.Type = item.Type;
                                    subSignal.ParentID = item.ID;
                                    subSignal.PortID = item.ID;
                                    subSignal.IsValid = item.IsValid;
                                    subSignal.IsSubChannel = true;
                                    signal.Children.Add(subSignal);
                                }
                                normalList.Add(signal);
                                DownSignalList.Add(signal);
                                #endregion
                            }
                        }
                        foreach (SignalListItem item in normalList)
                        {
                            SignalList.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure during the walk leaves SignalList and DownSignalList holding
                    // whatever was added before it.
                    logger.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// 初始化下置集合
        /// </summary>
        private void InitDownEchoList()
        {
            try
            {
                // Rebuilds the preview cards, one per Preview320SignalInfoList entry. Each card
                // takes the current EchoCardWidth and EchoCardHeight, and its PortID is the
                // entry's PID, which the draw thread uses to route frames.
                DownSignalList.Clear();
                SignalListItem signal;
                int logicalID;
                foreach (SignalInfo item in AthenaIIData.Preview320SignalInfoList.Values)
                {
                    // Cards are new objects, so any bitmap held by the previous card set is no
                    // longer shown.
                    signal = new SignalListItem();
                    signal.Name = item.Name;
                    signal.ID = item.ID;
                    signal.Type = item.Type;
                    signal.IsSubChannel = false;
                    signal.IsValid = item.IsValid;
                    signal.ParentID = -1;
                    signal.PortID = item.PID;
                    signal.CardItemWidth = (int)EchoCardWidth;
                    signal.CardItemHeight = (int)EchoCardHeight;
                    // InputName shows which input an output carries: output ID to LogicalID
                    // through ApolloOutputIDAndItemInfoMapping, then LogicalID to a signal name in
                    // SignalInfoList. If either lookup fails, InputName stays unset.
                    if (AthenaIIData.ApolloOutputIDAndItemInfoMapping.ContainsKey(item.ID))
                    {
                        logicalID = AthenaIIData.ApolloOutputIDAndItemInfoMapping[item.ID].LogicalID;
                        if (AthenaIIData.SignalInfoList.ContainsKey(logicalID))
                        {
                            signal.InputName = AthenaIIData.SignalInfoList[logicalID].Name;
                        }
                    }
                    // Each entry overwrites both pixel values and triggers a wall resize, so the
                    // sizes of the last entry remain.
                    HorizontalPixel = item.HSize;
                    VerticalPixel = item.VSize;
                    DownSignalList.Add(signal);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 更新下置集合的卡片高度和宽度
        /// </summary>
        private void UpdateDownEchoListInfo()
        {
            try
            {
                foreach (SignalListItem item in this.DownSignalList)
                {
                    item.CardItemWidth = (int)EchoCardWidth;
                    item.CardItemHeight = (int)EchoCardHeight;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// 刷新信号列表
        /// </summary>
        public void RefreshSignalList()
        {
            // Same tree build as InitSignalList, but DownSignalList is left alone, so the preview
            // cards and their bitmaps stay; headers built here get no MinChildID update.
            SignalListItem groupSignalItem;
            //查询当前设备绑定在一起的信号列表.
            if (null != ScreenInfomation)
            {
                try
                {
                    lock (AthenaIIData.SignalInfoListLocker)
                    {
                        SignalList.Clear();
                        GroupNameItemMapping.Clear();
                        List<SignalListItem> normalList = new List<SignalListItem>();
                        foreach (var item in AthenaIIData.SignalInfoList.Values)
                        {
                            if (!string.IsNullOrEmpty(item.GroupName))
                            {
                                if (!GroupNameItemMapping.ContainsKey(item.GroupName))
                                {
                                    groupSignalItem = new SignalListItem();
                                    groupSignalItem.Type = AthenaII_SubType.NewGroup;
                                    groupSignalItem.ID = 1000 + GroupNameItemMapping.Count;
                                    groupSignalItem.Name = item.GroupName;
                                    groupSignalItem.IsValid = item.IsValid;
                                    GroupNameItemMapping.Add(item.GroupName, groupSignalItem);
                                    SignalList.Add(groupSignalItem);
                                }

                                if (GroupNameItemMapping.ContainsKey(item.GroupName))
                                {
                                    groupSignalItem = GroupNameItemMapping[item.GroupName];
                                    SignalListItem signal = new SignalListItem();
                                    signal.Name = item.Name;
                                    signal.GroupName = item.GroupName;
                                    signal.ID = item.ID;
                                    signal.Type = item.Type;
                                    signal.IsSubChannel = false;
                                    signal.IsValid = item.IsValid;
                                    signal.ParentID = groupSignalItem.ID;
                                    signal.PortID = item.PID;
                                    foreach (SubSignalInfo sub in item.Subs)
                                    {
                                        SignalListItem subSignal = new SignalListItem();
                                        subSignal.Name = sub.Name;
                                        subSignal.ID = sub.ID;
                                        subSignal.GroupName = item.GroupName;
                                        subSignal.Type = item.Type;
                                        subSignal.ParentID = item.ID;
                                        subSignal.PortID = item.ID;
                                        subSignal.IsValid = item.IsValid;
                                        subSignal.IsSubChannel = true;
                                        signal.Children.Add(subSignal);
                                    }
                                    groupSignalItem.Children.Add(signal);
                                }
                            }
                            else
                            {
                                #region 仅用于没有分组的信号
                                SignalListItem signal = new SignalListItem();
                                signal.Name = item.Name;
                                signal.ID = item.ID;
                                signal.Type = item.Type;
                                signal.IsSubChannel = false;
                                signal.IsValid = item.IsValid;
                                signal.ParentID = -1;
                                signal.PortID = item.PID;
                                foreach (SubSignalInfo sub in item.Subs)
                                {
                                    SignalListItem subSignal = new SignalListItem();
                                    subSignal.Name = sub.Name;
                                    subSignal.ID = sub.ID;
                                    subSignal.Type = item.Type;
                                    subSignal.ParentID = item.ID;
                                    subSignal.PortID = item.ID;
                                    subSignal.IsValid = item.IsValid;
                                    subSignal.IsSubChannel = true;
                                    signal.Children.Add(subSignal);
                                }
                                normalList.Add(signal);
                                #endregion
                            }
                        }
                        foreach (SignalListItem item in normalList)
                        {
                            SignalList.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// 更新信号项
        /// </summary>
        /// <param name="modifyList"></param>
        private void UpdateSignalList(List<SignalInfo> modifyList)
        {
            // A null list means a full rebuild through InitSignalList, which also clears and
            // refills DownSignalList.
            if (null == modifyList)
            {
                InitSignalList();
            }
            else
            {
                try
                {
                    lock (AthenaIIData.SignalInfoListLocker)
                    {
                        // Patches name and validity on the first top-level SignalList item and the
                        // first DownSignalList card with a matching ID. The SignalList pass does
                        // not reach signals nested under a group header.
                        foreach (SignalInfo item in modifyList)
                        {
                            foreach (SignalListItem signal in SignalList)
                            {
                                if (item.ID == signal.ID)
                                {
                                    signal.Name = item.Name;
                                    signal.IsValid = item.IsValid;
                                    break;
                                }
                            }
                            foreach (SignalListItem signal in DownSignalList)
                            {
                                if (item.ID == signal.ID)
                                {
                                    signal.Name = item.Name;
                                    signal.IsValid = item.IsValid;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
            // Raised on the UI thread, since this private method is only called from inside a
            // dispatcher callback.
            if (OnNotifySignalChangedEvent != null)
            {
                OnNotifySignalChangedEvent();
            }
        }

        /// <summary>
        /// 添加信号至信号组
        /// </summary>
        /// <param name="name">组名称</param>
        /// <param name="signalItem">添加至组的信号项</param>
        public void AddSignalGroup(string name, SignalListItem signalItem)
        {
            try
            {
                // Moves signalItem into the group called name, creating the group if needed, and
                // sends the new group name to the device. With a null signalItem it only makes
                // sure the group exists, and a new one goes to the top of SignalList.
                SignalListItem group = null;
                if (!GroupNameItemMapping.ContainsKey(name))
                {
                    group = new SignalListItem();
                    group.Type = AthenaII_SubType.NewGroup;
                    group.Name = name;
                    group.ID = 1000 + GroupNameItemMapping.Count;
                    GroupNameItemMapping.Add(name, group);
                    if (null != signalItem)
                    {
                        // A new group with a member takes that member's ID as MinChildID before it
                        // is placed in order.
                        group.MinChildID = signalItem.ID;
                        InsertGroupToSignalList(group);
                    }
                    else
                    {
                        SignalList.Insert(0, group);
                    }
                }
                else
                {
                    if (null != signalItem)
                    {
                        group = GroupNameItemMapping[name];
                        // An existing group is moved only when the incoming member lowers its
                        // MinChildID. For example, a group with members 5 and 9 that receives 3
                        // moves ahead of a group whose minimum is 4.
                        if (signalItem.ID < group.MinChildID)
                        {
                            group.MinChildID = signalItem.ID;
                            if (SignalList.Contains(group))
                            {
                                SignalList.Remove(group);
                            }
                            InsertGroupToSignalList(group);
                        }
                    }
                }

                // group stays null only when an existing group is named without a member, so the
                // move below needs both.
                if (null != signalItem && null != group)
                {
                    // Detaches the item from its old place: an ungrouped item sits in SignalList
                    // itself, a grouped one in its header's Children. Moving into the same group
                    // removes it and adds it again at the end.
                    if (string.IsNullOrEmpty(signalItem.GroupName))
                    {
                        if (SignalList.Contains(signalItem))
                        {
                            SignalList.Remove(signalItem);
                        }
                    }
                    else
                    {
                        if (GroupNameItemMapping.ContainsKey(signalItem.GroupName))
                        {
                            SignalListItem sourceGroup = GroupNameItemMapping[signalItem.GroupName];
                            if (sourceGroup.Children.Contains(signalItem))
                            {
                                sourceGroup.Children.Remove(signalItem);
                            }
                        }
                    }
                    signalItem.GroupName = name;
                    signalItem.ParentID = group.ID;
                    foreach (SignalListItem child in signalItem.Children)
                    {
                        child.GroupName = name;
                    }
                    if (signalItem.ID < group.MinChildID)
                    {
                        group.MinChildID = signalItem.ID;
                    }
                    group.Children.Add(signalItem);
                    // Stores the new group name in the shared SignalInfo and sends that one record
                    // with SetApolloSignalListInfo. Items with no SignalInfoList entry change only
                    // locally.
                    if (AthenaIIData.SignalInfoList.ContainsKey(signalItem.ID))
                    {
                        SignalInfo info = AthenaIIData.SignalInfoList[signalItem.ID];
                        info.GroupName = name;
                        AthenaIIService.SetApolloSignalListInfo(new List<SignalInfo>() { info });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 按顺序插入分组至信号项集合中
        /// </summary>
        /// <param name="groupItem">分组信号项</param>
        public void InsertGroupToSignalList(SignalListItem groupItem)
        {
            // The index counts group entries (Type NewGroup) whose MinChildID is not larger.
            // Ungrouped items do not advance it, so the group lands before them in position order
            // among groups.
            int index = 0;
            foreach (SignalListItem item in this.SignalList)
            {
                if (item.Type == AthenaII_SubType.NewGroup)
                {
                    if (groupItem.MinChildID < item.MinChildID)
                    {
                        break;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            // Example: headers with MinChildID 2 and 8 sit at positions 0 and 1. A new header with
            // 5 counts the first, stops at the second and is inserted at 1. A header with an equal
            // value goes after the existing one.
            this.SignalList.Insert(index, groupItem);
        }

        public void SetPreviewBtnEnabled()
        {
            // Period -1 makes the timer fire once after 3000 ms; the callback runs on a
            // thread-pool thread.
            PreviewCheckIsEnabled = false;
            this.PreviewBtnTimer = new Timer(new TimerCallback(PreviewBtnEnabledCallback), null, 3000, -1);
        }

        public void PreviewBtnEnabledCallback(object sender)
        {
            // Disposes the one-shot timer and clears the field before turning the toggle back on.
            if (this.PreviewBtnTimer != null)
            {
                this.PreviewBtnTimer.Dispose();
                this.PreviewBtnTimer = null;
            }
            PreviewCheckIsEnabled = true;
        }

        /// <summary>
        /// 启动预览.
        /// </summary>
        public void Start320Preview()
        {
            try
            {
                // The flag is set before the thread starts, so the loop's first check passes. As a
                // background thread it does not keep the process alive.
                this.IsDrawPreivew = true;
                //start local draw thread.
                this.PreviewThread = new Thread(new ThreadStart(Draw320PreviewImage));
                PreviewThread.IsBackground = true;
                PreviewThread.Start();
                // When no port addressing is known, four default entries for ports 100 to 103 are
                // added to the shared map. The first three share one address and the fourth has
                // another.
                if (AthenaIIData.PortIDIPInfoMapping.Count == 0)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        PortIPInfo info = new PortIPInfo();
                        info.PortID = 100 + i;
                        if (i < 3)//这里的操作比较复杂
                        {
                            info.IP = "192.168.1.6";
                        }
                        else
                        {
                            info.IP = "192.168.1.7";
                        }
                        info.Mask = "255.255.255.0";
                        info.Gate = "192.168.1.1";
                        info.Mac = "af.25.d8.ca.69.14";
                        AthenaIIData.PortIDIPInfoMapping.Add(info.PortID, info);
                    }
                }
                foreach (PortIPInfo item in AthenaIIData.PortIDIPInfoMapping.Values)
                {
                    // Start checks PortID against Preview320SignalInfoList, as Stop320Preview
                    // does.
                    if (AthenaIIData.Preview320SignalInfoList.ContainsKey(item.PortID))
                    {
                        // Starts preview channels 0 and 1 for each matching port; ports that share
                        // an address send the same start commands again.
                        AthenaIIService.Start320Preview(item.IP, 0);
                        AthenaIIService.Start320Preview(item.IP, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure after the thread has started is only logged: IsDrawPreivew stays true
                // and the loop keeps running.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 停止预览.
        /// </summary>
        public void Stop320Preview()
        {
            // Reads Is320Preview once and writes it back before each stop call, so each stop call
            // starts with the same flag value whatever the previous call left in it.
            bool is320Preview = AthenaIIService.Is320Preview;
            if (AthenaIIData.PortIDIPInfoMapping.Count != 0)
            {
                // Stops both channels for every mapped port that has a preview entry, as the start
                // loop does.
                foreach (PortIPInfo item in AthenaIIData.PortIDIPInfoMapping.Values)
                {
                    if (AthenaIIData.Preview320SignalInfoList.ContainsKey(item.PortID))
                    {
                        AthenaIIService.Is320Preview = is320Preview;
                        AthenaIIService.Stop320Preivew(item.IP, 0);
                        AthenaIIService.Is320Preview = is320Preview;
                        AthenaIIService.Stop320Preivew(item.IP, 1);
                    }
                }
            }
            else
            {
                // With no port map, stops both channels at the first default address.
                AthenaIIService.Stop320Preivew("192.168.1.6", 0);
                AthenaIIService.Is320Preview = is320Preview;
                AthenaIIService.Stop320Preivew("192.168.1.6", 1);
            }
            // The loop ends by itself on its next check of the cleared flag.
            // ClearPreviewImage then waits 100 ms before nulling the bitmaps.
            this.IsDrawPreivew = false;
            this.PreviewThread = null;
            ClearPreviewImage();
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// 查询屏幕信息成功
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="screenID"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnQueryScreenDetailInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == ID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QuerySceneListInfo(ID);
                }
            }

        }

        /// <summary>
        /// Second step of the refresh chain: a successful output-to-logical query for this screen
        /// asks for its display info, with -1 as the second argument.
        /// </summary>
        private void AthenaIIService_OnQueryApolloOutput2LogicalComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == ID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QueryApolloScreenDisplayInfo(ID, -1);
                }
            }
        }

        /// <summary>
        /// First step of the refresh chain: a successful input-card query for this screen, from any
        /// slot, requests the output-to-logical-input map.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardInfoComplete(bool isSuccess, int slotID, int screenID, string errMsg)
        {
            if (screenID == ID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QueryOutput2LogicalInput_Map(ID, false);
                }
            }
        }

        /// <summary>
        /// 查询屏幕显示信息成功
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="screenID"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnQueryApolloScreenDisplayInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Final step of the chain; replies for other screens and failed replies are ignored.
            if (screenID == ID)
            {
                if (isSuccess)
                {
                    // Display-info completion rebuilds the whole view model on the UI thread.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        InitViewModel();
                    }));
                }
            }
        }

        /// <summary>
        /// 查询应用逻辑物理映射关系成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void AthenaIIService_OnQueryScreenLogicalMappingComplete(object sender, SetScreenInfoEventArgs args)
        {
            if (args.IsSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(()=>
                {
                }));
            }
        }

        /// <summary>
        /// 设置物理输出对应的信号成功
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        /// <param name="dic"></param>
        private void AthenaIIService_OnSetApolloLogicalMappingComplete(bool isSuccess, string errMsg, Dictionary<int, int> dic)
        {
            // dic maps output ID to logical input ID. The work runs on the UI thread, and only
            // while a view is attached; otherwise the reply is dropped.
            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (null != ViewDialog)
                    {
                        foreach (var item in dic)
                        {
                            // Updates the output's LogicalID, which is shared with
                            // ApolloOutputIDAndItemInfoMapping, and the InputName of the first
                            // card on that port. A logical ID with no SignalInfoList entry leaves
                            // the old InputName.
                            if (PhysicalOutputList.ContainsKey(item.Key))
                            {
                                PhysicalOutputList[item.Key].LogicalID = item.Value;
                            }

                            foreach (SignalListItem signal in DownSignalList)
                            {
                                if (signal.PortID == item.Key)
                                {
                                    if (AthenaIIData.SignalInfoList.ContainsKey(item.Value))
                                    {
                                        signal.InputName = AthenaIIData.SignalInfoList[item.Value].Name;
                                    }
                                    break;
                                }
                            }
                        }
                        // The view receives the whole dictionary after the model has been updated.
                        ViewDialog.SetLogicalMappingResponse(dic);
                    }
                }));
            }
            else
            {
                // On failure, the device's error text is shown in a dialog when a view is
                // attached.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (null != ViewDialog)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        private void AthenaIIService_OnNotifyInputcardStateComplete(List<SignalInfo> modifySignalList)
        {
            // Queued to the UI thread because UpdateSignalList edits bound collections; a null
            // list triggers a full rebuild.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateSignalList(modifySignalList);
            }));
        }

        private void AthenaIIService_OnNotifyLogicalPhysicalMappingComplate(Dictionary<int, int> dic)
        {
            // Same LogicalID update as a set-mapping reply, but card InputName values are not
            // refreshed here.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (null != ViewDialog)
                {
                    foreach (var item in dic)
                    {
                        if (PhysicalOutputList.ContainsKey(item.Key))
                        {
                            PhysicalOutputList[item.Key].LogicalID = item.Value;
                        }
                    }
                    ViewDialog.SetLogicalMappingResponse(dic);
                }
            }));
        }

        private void AthenaIIService_OnDrawPreviewImageStart()
        {
            //start local draw thread.
            this.PreviewThread = new Thread(new ThreadStart(Draw320PreviewImage));
            PreviewThread.IsBackground = true;
            PreviewThread.Start();
        }

        private void AthenaIIService_OnSetScreenInfoComplete(object sender, SetScreenInfoEventArgs args)
        {
            if (args.ScreenID == ID)
            {
                if (args.IsSuccess)
                {
                    ScreenInfo info = args.ScreenInfomation;
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ScreenManagerViewModel.GetInstance().RemoveTabItemFromView(info.URI);
                    }));
                }
            }
        }

        /// <summary>
        /// 清空画面图片
        /// </summary>
        private void ClearPreviewImage()
        {
            // Blocks the caller, which is the UI thread when this is reached through
            // PreviewIsChecked.
            Thread.Sleep(100);
            foreach (SignalListItem item in this.DownSignalList)
            {
                item.ImageData = null;
            }
        }

        /// <summary>
        /// 绘制预览画面图片
        /// </summary>
        private void Draw320PreviewImage()
        {
            // This loop runs until Stop320Preview clears IsDrawPreivew. When the queue is empty
            // it loops straight back to PopReceive320Queue with no wait.
            while (this.IsDrawPreivew)
            {
                try
                {
                    // Takes one queued frame; null means the queue is empty.
                    ChannelImageInfo info = AthenaIIData.PopReceive320Queue();
                    if (null != info)
                    {
                        // The payload is encoded image bytes. The decoder detects the format and
                        // only the first frame is used; an unknown format throws
                        // NotSupportedException, which the outer catch logs as a warning.
                        MemoryStream stream = new MemoryStream(info.ImageDatas);
                        BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                        BitmapFrame frame = decoder.Frames[0];
                        // A frame goes to every card whose PortID equals its ChannelID; all other
                        // cards are left untouched.
                        foreach (SignalListItem item in DownSignalList)
                        {
                            if (info.ChannelID == item.PortID)
                            {
                                try
                                {
                                    double dpix = frame.DpiX;
                                    double dpiy = frame.DpiY;
                                    PixelFormat format = frame.Format;
                                    BitmapPalette palette = frame.Palette;
                                    int width = frame.PixelWidth;
                                    int height = frame.PixelHeight;
                                    // Stride is the byte width of a full decoded row, taken before
                                    // cropping, and the copy and the write both use it. For
                                    // example, 32 bits per pixel at 640 pixels gives 2560 bytes.
                                    int stride = (format.BitsPerPixel * width) / 8;
                                    int xTop = 0;
                                    int yTop = 0;
                                    double hStart = 0;
                                    double vStart = 0;
                                    double hSize = 100;
                                    double vSize = 100;
                                    double physicalHSize = 0;
                                    double physicalVSize = 0;
                                    // The defaults of 100 for hSize and vSize with physical sizes
                                    // of 0 fail the tests below, so a card whose ID is not in
                                    // SignalInfoList uses the whole frame.
                                    if (AthenaIIData.SignalInfoList.ContainsKey(item.ID))
                                    {
                                        SignalInfo signal = AthenaIIData.SignalInfoList[item.ID];
                                        hStart = (int)signal.HStart;
                                        vStart = (int)signal.VStart;
                                        hSize = signal.HSize;
                                        vSize = signal.VSize;
                                        physicalHSize = signal.PHSize;
                                        physicalVSize = signal.PVSize;
                                    }
                                    // Maps the signal's window on the physical output into frame
                                    // pixels. Example: HStart 100, HSize 400 and PHSize 1600 on a
                                    // 640-wide frame give xTop 100*640/1600 = 40 and width
                                    // 400*640/1600 = 160. If HSize is larger than PHSize, no crop
                                    // is applied.
                                    if (hSize > 0 && physicalHSize > 0 && physicalHSize >= hSize)
                                    {
                                        xTop = (int)(hStart * width / physicalHSize);
                                        width = (int)(hSize * width / physicalHSize);
                                    }
                                    if (vSize > 0 && physicalVSize > 0 && physicalVSize >= vSize)
                                    {
                                        yTop = (int)(vStart * height / physicalVSize);
                                        height = (int)(vSize * height / physicalVSize);
                                    }
                                    //+1  -2 是为了提给去掉黑边
                                    yTop = yTop + 1;
                                    height = height - 2;
                                    // Trims one pixel from each side, so the example above becomes
                                    // xTop 41 and width 158; rows and height change the same way.
                                    xTop = xTop + 1;
                                    width = width - 2;
                                    Int32Rect rect = new Int32Rect(xTop, yTop, width, height);
                                    // The buffer holds height rows of stride bytes, which fits
                                    // CopyPixels with that stride.
                                    byte[] data = new byte[rect.Height * stride];
                                    frame.CopyPixels(rect, data, stride, 0);
                                    //进行渲染
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // Invoke waits for the UI thread, so the frame is shown
                                        // before the event below fires. The card's bitmap is
                                        // reused when the cropped size matches and is replaced
                                        // otherwise, for example after the window changes.
                                        if (item.ImageData != null && item.ImageData.Width == width && item.ImageData.Height == height)
                                        {
                                            item.ImageData.WritePixels(new Int32Rect(0, 0, width, height), data, stride, 0);
                                        }
                                        else
                                        {
                                            item.ImageData = new System.Windows.Media.Imaging.WriteableBitmap(width, height, dpix, dpiy, format, palette);
                                            item.ImageData.WritePixels(new Int32Rect(0, 0, width, height), data, stride, 0);
                                        }
                                    }));
                                    // Listeners get the output's LogicalID as the channel, along
                                    // with the same cropped bytes. Outputs missing from
                                    // ApolloOutputIDAndItemInfoMapping are not announced.
                                    if (null != OnNotifyWindowImageEvent)
                                    {
                                        if (null != ScreenInfomation)
                                        {
                                            if (AthenaIIData.ApolloOutputIDAndItemInfoMapping.ContainsKey(item.PortID))
                                            {
                                                int logicalID = AthenaIIData.ApolloOutputIDAndItemInfoMapping[item.PortID].LogicalID;
                                                OnNotifyWindowImageEvent(ScreenInfomation.ID, logicalID, width, height, data, stride, dpix, dpiy, format, palette);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logger.Error(ex.Message, ex);
                                }
                            }
                        }
                    }
                }
                catch (System.NotSupportedException notSuportEx)
                {
                    logger.Warn(notSuportEx.Message, notSuportEx);
                }
                catch (Exception ex)
                {
                    // Any other error is logged and the loop moves on to the next frame.
                    logger.Error(ex.Message, ex);
                }
            }
        }

        public void SetClearPreviewImage()
        {
            // Schedules one notification 100 ms later; a period of -1 means it does not repeat.
            this.ClearPreviewTimer = new Timer(new TimerCallback(ClearPreviewImageCallback), null, 100, -1);
        }

        public void ClearPreviewImageCallback(object sender)
        {
            // Disposes and clears the timer first, then tells listeners to clear this screen's
            // image, provided a screen is set.
            if (this.ClearPreviewTimer != null)
            {
                this.ClearPreviewTimer.Dispose();
                this.ClearPreviewTimer = null;
            }
            if (OnNotifyClearWindowImageEvent != null)
            {
                if (null != ScreenInfomation)
                {
                    OnNotifyClearWindowImageEvent(ScreenInfomation.ID);
                }
            }
        }

        private void AthenaIIService_OnChangeApolloLPMappingComplete(bool isSuccess, object param, string errorMsg)
        {
            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // param must be a List of ApolloSignalMappingInfo; any other type, or an empty
                    // list, changes nothing. Each mapping points every top-level SignalList item
                    // with the logical ID to the physical ID; children inside group headers are
                    // not searched.
                    List<ApolloSignalMappingInfo> list = param as List<ApolloSignalMappingInfo>;
                    if (null != list && list.Count > 0)
                    {
                        foreach (ApolloSignalMappingInfo dic in list)
                        {
                            foreach (SignalListItem item in SignalList)
                            {
                                if (dic.LogicalSignalID == item.ID)
                                {
                                    item.PortID = dic.PhysicalSignalID;
                                }
                            }
                        }
                    }
                }));
            }
            else
            {
                // On failure, the error text is shown in a dialog when a view is attached.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (null != ViewDialog)
                    {
                        ViewDialog.ShowMessageDialog(errorMsg);
                    }
                }));
            }
        }
        #endregion
    }
}
