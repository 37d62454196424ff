/*
 * Backs the signal-property dialog of a screen manager: it loads one input channel's name, type,
 * timing geometry, audio state and, for network-type inputs, the receiver card's mode and URLs,
 * then writes edits back to the device service. Init subscribes to the service's completion events
 * and starts a chain of asynchronous queries: audio state, then for DVI, CAMERA and H265 inputs a
 * URL or mode query, each step triggered from the previous step's callback. InitViewModel ends the
 * loading phase on the UI thread. SaveChannelInfo pushes name changes and, depending on the
 * application type, either a mode-plus-URL sequence or a single URL update. Clear must be called
 * to detach the six handlers that Init attached.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.MVVM;
using EvdeVex.Core;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Models;
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Every property raises OnPropertyChanged with its own name after storing the value, so the
    /// bound dialog refreshes; some setters also drive dependent visibility properties.
    /// </summary>
    public class ScreenPage_SignalPropertyDialogViewModel : BindableBase
    {
        #region 字段&属性

        /// <summary>
        /// 对话框标题
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_ChnProperty").ToString();
        public string TitleTxt
        {
            get
            {
                return this.titleTxt;
            }
            set
            {
                this.titleTxt = value;
                this.OnPropertyChanged("TitleTxt");
            }
        }

        private SignalListItem signalItem;
        /// <summary>
        /// 画面信源
        /// </summary>
        public SignalListItem SignalItem
        {
            get { return this.signalItem; }
            set
            {
                this.signalItem = value;
                this.OnPropertyChanged("SignalItem");
            }
        }

        private int channelID = -1;
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID
        {
            get { return this.channelID; }
            // Besides storing the logical channel, the setter keeps ShowChannelID one higher for
            // display, e.g. ID 0 appears as channel 1.
            set
            {
                this.channelID = value;
                this.OnPropertyChanged("ChannelID");
                // Runs only through this setter; the field initializers leave both channelID and
                // showChannelID at -1 until Init assigns an item.
                ShowChannelID = channelID + 1;
            }
        }
        /// <summary>
        /// 物理通道ID
        /// </summary>
        public int PhysicalID = -1;

        /// <summary>
        /// Not recomputed from channelID anywhere else, so assigning ShowChannelID directly can
        /// make it disagree with ChannelID.
        /// </summary>
        private int showChannelID = -1;
        /// <summary>
        /// 需要展示的通道ID
        /// </summary>
        public int ShowChannelID
        {
            get { return this.showChannelID; }
            set
            {
                this.showChannelID = value;
                this.OnPropertyChanged("ShowChannelID");
            }
        }

        private string channelName = string.Empty;
        /// <summary>
        /// 通道名
        /// </summary>
        public string ChannelName
        {
            get { return this.channelName; }
            set
            {
                this.channelName = value;
                this.OnPropertyChanged("ChannelName");
            }
        }

        /// <summary>
        /// Chooses which control groups Init reveals and which branch each completion handler
        /// takes; DVI, CAMERA and H265 are treated as network-card inputs throughout.
        /// </summary>
        private AthenaII_SubType type = AthenaII_SubType.UnKnown;
        /// <summary>
        /// 通道类型
        /// </summary>
        public AthenaII_SubType Type
        {
            get { return this.type; }
            set
            {
                this.type = value;
                this.OnPropertyChanged("Type");
            }
        }

        private double hstart;
        /// <summary>
        /// 信号HStart
        /// </summary>
        public double HStart
        {
            get { return this.hstart; }
            set
            {
                this.hstart = value;
                this.OnPropertyChanged("HStart");
            }
        }

        private double hsize;
        /// <summary>
        /// 信号HSize
        /// </summary>
        public double HSize
        {
            get { return this.hsize; }
            set
            {
                this.hsize = value;
                this.OnPropertyChanged("HSize");
            }
        }

        private double vstart;
        /// <summary>
        /// 信号VStart
        /// </summary>
        public double VStart
        {
            get { return this.vstart; }
            set
            {
                this.vstart = value;
                this.OnPropertyChanged("VStart");
            }
        }

        private double vsize;
        /// <summary>
        /// 信号VSize
        /// </summary>
        public double VSize
        {
            get { return this.vsize; }
            set
            {
                this.vsize = value;
                this.OnPropertyChanged("VSize");
            }
        }

        private bool valid;
        /// <summary>
        /// 信号是否有效
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
            set
            {
                this.valid = value;
                this.OnPropertyChanged("Valid");
            }
        }

        private int rate;
        /// <summary>
        /// 信号Rate
        /// </summary>
        public int Rate
        {
            get { return this.rate; }
            set
            {
                this.rate = value;
                this.OnPropertyChanged("Rate");
            }
        }

        private Visibility normalVisible = Visibility.Collapsed;
        /// <summary>
        /// 普通信号的控件组可见性属性
        /// </summary>
        public Visibility NormalVisible
        {
            get { return this.normalVisible; }
            set
            {
                this.normalVisible = value;
                this.OnPropertyChanged("NormalVisible");
            }
        }

        private Visibility vgaVisible = Visibility.Collapsed;
        /// <summary>
        /// Vga信号的控件组可见性属性
        /// </summary>
        public Visibility VgaVisible
        {
            get { return this.vgaVisible; }
            set
            {
                this.vgaVisible = value;
                this.OnPropertyChanged("VgaVisible");
            }
        }

        private Visibility ipVisible = Visibility.Collapsed;
        /// <summary>
        /// Ip信号的控件组可见性属性
        /// </summary>
        public Visibility IpVisible
        {
            get { return this.ipVisible; }
            set
            {
                this.ipVisible = value;
                this.OnPropertyChanged("IpVisible");
            }
        }

        private Visibility urlVisible = Visibility.Collapsed;
        /// <summary>
        /// URL类型订阅接收卡的URL地址文本框可见性属性
        /// </summary>
        public Visibility URLVisible
        {
            get { return this.urlVisible; }
            set
            {
                this.urlVisible = value;
                this.OnPropertyChanged("URLVisible");
            }
        }

        private Visibility modeVisible = Visibility.Collapsed;
        /// <summary>
        /// NetCard类接收卡的输出模式可见性属性
        /// </summary>
        public Visibility ModeVisible
        {
            get { return this.modeVisible; }
            set
            {
                this.modeVisible = value;
                this.OnPropertyChanged("ModeVisible");
            }
        }

        private Visibility mouseSetVisible = Visibility.Collapsed;
        /// <summary>
        /// 鼠标焦点可见性属性
        /// </summary>
        public Visibility MouseSetVisible
        {
            get { return this.mouseSetVisible; }
            set
            {
                this.mouseSetVisible = value;
                this.OnPropertyChanged("MouseSetVisible");
            }
        }

        private Visibility brightVisible = Visibility.Collapsed;
        /// <summary>
        /// 亮度可见性属性
        /// </summary>
        public Visibility BrightVisible
        {
            get { return this.brightVisible; }
            set
            {   
                this.brightVisible = value;
                this.OnPropertyChanged("BrightVisible");
            }
        }

        private Visibility clipVisible = Visibility.Collapsed;
        /// <summary>
        /// 色彩信息可见性属性
        /// </summary>
        public Visibility ClipVisible
        {
            get { return this.clipVisible; }
            set
            {
                this.clipVisible = value;
                this.OnPropertyChanged("ClipVisible");
            }
        }

        /// <summary>
        /// Shown while a device request is outstanding and collapsed by InitViewModel, by the
        /// URL-set callback, or by a failed mode-set callback.
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// 加载动画可见性属性
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return this.loadingVisibled; }
            set
            {
                this.loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        private bool isEnableAudio;
        /// <summary>
        /// 输入音频可被启用的属性
        /// </summary>
        public bool IsEnableAudio
        {
            get
            {
                return this.isEnableAudio;
            }
            set
            {
                this.isEnableAudio = value;
                this.OnPropertyChanged("IsEnableAudio");
            }
        }

        /// <summary>
        /// Starts at 50 only until the audio query returns, when the callback overwrites it with
        /// the device value.
        /// </summary>
        private int audioValue = 50;
        /// <summary>
        /// 输入音频音量的属性
        /// </summary>
        public int AudioValue
        {
            get
            {
                return this.audioValue;
            }
            set
            {
                this.audioValue = value;
                this.OnPropertyChanged("AudioValue");
            }
        }

        /// <summary>
        /// 是否已经完成初始化
        /// </summary>
        public bool IsInit = false;

        /// <summary>
        /// Holds the mode index last loaded from or accepted by the device; SetNetMode compares
        /// against it to decide whether a mode change must be sent before the URLs.
        /// </summary>
        private int OrgSelectedModeIndex = 0;

        /// <summary>
        /// Valid indexes are 0 to 3; SaveChannelInfo and SetNetMode map them to 1, 2, 4 or 9 URL
        /// slots.
        /// </summary>
        private int selectedModeIndex = 0;
        /// <summary>
        /// 当前选择的Mode
        /// </summary>
        public int SelectedModeIndex
        {
            get { return this.selectedModeIndex; }
            set
            {
                this.selectedModeIndex = value;
                this.OnPropertyChanged("SelectedModeIndex");
                // Visibility is cumulative: each higher index keeps the lower groups shown, e.g.
                // index 2 shows the Two and Four groups and hides Nine.
                switch (this.selectedModeIndex)
                {
                    case 0:
                        this.TwoModeVisible = Visibility.Collapsed;
                        this.FourModeVisible = Visibility.Collapsed;
                        this.NineModeVisible = Visibility.Collapsed;
                        break;
                    case 1:
                        this.TwoModeVisible = Visibility.Visible;
                        this.FourModeVisible = Visibility.Collapsed;
                        this.NineModeVisible = Visibility.Collapsed;
                        break;
                    case 2:
                        this.TwoModeVisible = Visibility.Visible;
                        this.FourModeVisible = Visibility.Visible;
                        this.NineModeVisible = Visibility.Collapsed;
                        break;
                    case 3:
                        this.TwoModeVisible = Visibility.Visible;
                        this.FourModeVisible = Visibility.Visible;
                        this.NineModeVisible = Visibility.Visible;
                        break;
                    // Any index outside 0 to 3 leaves the three group visibilities exactly as they
                    // were.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Snapshot of the URL last read from the device; SetNetUrl only sends when URL differs
        /// from it.
        /// </summary>
        private string orgUrl = string.Empty;

        private string url = string.Empty;
        /// <summary>
        /// 订阅接收卡的URL地址
        /// </summary>
        public string URL
        {
            get { return this.url; }
            set
            {
                this.url = value;
                this.OnPropertyChanged("URL");
            }
        }

        private string url1 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第一个URL
        /// </summary>
        public string URL1
        {
            get { return this.url1; }
            set
            {
                this.url1 = value;
                this.OnPropertyChanged("URL1");
            }
        }

        private string url2 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第二个URL
        /// </summary>
        public string URL2
        {
            get { return this.url2; }
            set
            {
                this.url2 = value;
                this.OnPropertyChanged("URL2");
            }
        }

        private string url3 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第三个URL
        /// </summary>
        public string URL3
        {
            get { return this.url3; }
            set
            {
                this.url3 = value;
                this.OnPropertyChanged("URL3");
            }
        }

        private string url4 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第四个URL
        /// </summary>
        public string URL4
        {
            get { return this.url4; }
            set
            {
                this.url4 = value;
                this.OnPropertyChanged("URL4");
            }
        }

        private string url5 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第五个URL
        /// </summary>
        public string URL5
        {
            get { return this.url5; }
            set
            {
                this.url5 = value;
                this.OnPropertyChanged("URL5");
            }
        }

        private string url6 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第六个URL
        /// </summary>
        public string URL6
        {
            get { return this.url6; }
            set
            {
                this.url6 = value;
                this.OnPropertyChanged("URL6");
            }
        }

        private string url7 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第七个URL
        /// </summary>
        public string URL7
        {
            get { return this.url7; }
            set
            {
                this.url7 = value;
                this.OnPropertyChanged("URL7");
            }
        }

        private string url8 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第八个URL
        /// </summary>
        public string URL8
        {
            get { return this.url8; }
            set
            {
                this.url8 = value;
                this.OnPropertyChanged("URL8");
            }
        }

        private string url9 = string.Empty;
        /// <summary>
        /// NetCard类接收卡的第九个URL
        /// </summary>
        public string URL9
        {
            get { return this.url9; }
            set
            {
                this.url9 = value;
                this.OnPropertyChanged("URL9");
            }
        }

        /// <summary>
        /// Toggled only by the SelectedModeIndex setter, never directly by Init.
        /// </summary>
        private Visibility twoModeVisible = Visibility.Collapsed;
        /// <summary>
        /// 第二个NetCard类型接收卡URL地址的文本框可见性属性
        /// </summary>
        public Visibility TwoModeVisible
        {
            get { return this.twoModeVisible; }
            set
            {
                this.twoModeVisible = value;
                this.OnPropertyChanged("TwoModeVisible");
            }
        }

        private Visibility fourModeVisible = Visibility.Collapsed;
        /// <summary>
        /// 第四个NetCard类型接收卡URL地址的文本框可见性属性
        /// </summary>
        public Visibility FourModeVisible
        {
            get { return this.fourModeVisible; }
            set
            {
                this.fourModeVisible = value;
                this.OnPropertyChanged("FourModeVisible");
            }
        }

        private Visibility nineModeVisible = Visibility.Collapsed;
        /// <summary>
        /// 第九个NetCard类型接收卡URL地址的文本框可见性属性
        /// </summary>
        public Visibility NineModeVisible
        {
            get { return this.nineModeVisible; }
            set
            {
                this.nineModeVisible = value;
                this.OnPropertyChanged("NineModeVisible");
            }
        }
        #endregion
        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public ScreenPage_SignalPropertyDialogViewModel()
        {
            
        }

        /// <summary>
        /// 根据实际设备做相应的处理
        /// </summary>
        public void Init(SignalListItem item)
        {
            // Handlers are attached on every Init call; calling Init twice without Clear in
            // between attaches them twice, so each reply would run twice.
            AthenaIIService.OnQueryInputCardInfoComplete += AthenaIIService_OnQueryInputCardInfoComplete;
            AthenaIIService.OnQueryNetCardModeComplete += AthenaIIService_OnQueryNetCardModeComplete;
            AthenaIIService.OnSetNetCardModeComplete += AthenaIIService_OnSetNetCardModeComplete;
            AthenaIIService.OnSetNetCardUrlComplete += AthenaIIService_OnSetNetCardUrlComplete;
            // The audio-volume event is routed into the handler that records audio enable state
            // and volume and continues the query chain.
            AthenaIIService.OnGetAudioVolumeComplete += AthenaIIService_OnQueryInputAudioEnableComplete;
            AthenaIIService.OnQueryNetCardURLComplete += AthenaIIService_OnQueryNetCardURLComplete;

            // The loading indicator goes up before any query is started and stays until a later
            // callback finishes initialisation.
            this.LoadingVisibled = Visibility.Visible;

            this.SignalItem = item;
            this.ChannelID = item.ID;
            this.ChannelName = item.Name;
            this.Type = item.Type;

            // PhysicalID defaults to the logical ID and is only remapped for the Apollo
            // application types; it is used for the mode query and for filtering its reply.
            this.PhysicalID = this.ChannelID;
            // ApolloApp and eApolloNonQuery share the Apollo layout and query path; every other
            // application type takes the else branch.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp || AthenaIIService.CurrentApplicationType == ApplicationType.eApolloNonQuery)
            {// Apollo应用
                // A channel absent from the mapping keeps its logical ID as the physical ID rather
                // than failing.
                if (AthenaIIData.LogicalIDPhysicalIDMapping.ContainsKey(this.ChannelID))
                {
                    this.PhysicalID = AthenaIIData.LogicalIDPhysicalIDMapping[this.ChannelID];
                }

                // The mouse-focus controls are hidden for Apollo and shown for the other
                // application types.
                this.MouseSetVisible = Visibility.Collapsed;

                // Each case sets all seven group visibilities, so the result does not depend on
                // what a previous Init left behind.
                switch (this.Type)
                {
                    case AthenaII_SubType.VGA:
                        this.NormalVisible = Visibility.Collapsed;
                        this.VgaVisible = Visibility.Visible;
                        this.IpVisible = Visibility.Collapsed;
                        this.BrightVisible = Visibility.Visible;
                        this.ClipVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                    // EXT6K_90 and DP use the normal group with brightness enabled, like VGA but
                    // without the VGA-specific controls.
                    case AthenaII_SubType.EXT6K_90 :
                    case AthenaII_SubType.DP :
                        this.NormalVisible = Visibility.Visible;
                        this.VgaVisible = Visibility.Collapsed;
                        this.IpVisible = Visibility.Collapsed;
                        this.BrightVisible = Visibility.Visible;
                        this.ClipVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                    // Network inputs get the IP group; on Apollo the single URL box is shown
                    // instead of the mode selector.
                    case AthenaII_SubType.DVI:
                    case AthenaII_SubType.CAMERA:
                    case AthenaII_SubType.H265:
                        this.NormalVisible = Visibility.Collapsed;
                        this.VgaVisible = Visibility.Collapsed;
                        this.IpVisible = Visibility.Visible;
                        this.BrightVisible = Visibility.Collapsed;
                        this.ClipVisible = Visibility.Collapsed;
                        this.URLVisible = Visibility.Visible;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                    // Unlisted types fall back to the normal group with brightness hidden and
                    // colour clipping shown.
                    default:
                        this.NormalVisible = Visibility.Visible;
                        this.VgaVisible = Visibility.Collapsed;
                        this.IpVisible = Visibility.Collapsed;
                        this.BrightVisible = Visibility.Collapsed;
                        this.ClipVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                }
            }
            else
            {
                // Outside Apollo the same type mapping applies, except network inputs show the
                // mode selector instead of the single URL box.
                this.MouseSetVisible = Visibility.Visible;

                switch (this.Type)
                {
                    case AthenaII_SubType.VGA:
                        this.NormalVisible = Visibility.Collapsed;
                        this.VgaVisible = Visibility.Visible;
                        this.IpVisible = Visibility.Collapsed;
                        this.BrightVisible = Visibility.Visible;
                        this.ClipVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                    case AthenaII_SubType.EXT6K_90:
                    case AthenaII_SubType.DP:
                        this.NormalVisible = Visibility.Visible;
                        this.VgaVisible = Visibility.Collapsed;
                        this.IpVisible = Visibility.Collapsed;
                        this.BrightVisible = Visibility.Visible;
                        this.ClipVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                    case AthenaII_SubType.DVI:
                    case AthenaII_SubType.CAMERA:
                    case AthenaII_SubType.H265:
                        this.NormalVisible = Visibility.Collapsed;
                        this.VgaVisible = Visibility.Collapsed;
                        this.IpVisible = Visibility.Visible;
                        this.BrightVisible = Visibility.Collapsed;
                        this.ClipVisible = Visibility.Collapsed;
                        // ModeVisible here pairs with SelectedModeIndex, which reveals the extra
                        // URL boxes for the chosen mode.
                        this.ModeVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        break;
                    default:
                        this.NormalVisible = Visibility.Visible;
                        this.VgaVisible = Visibility.Collapsed;
                        this.IpVisible = Visibility.Collapsed;
                        this.BrightVisible = Visibility.Collapsed;
                        this.ClipVisible = Visibility.Visible;
                        this.URLVisible = Visibility.Collapsed;
                        this.ModeVisible = Visibility.Collapsed;
                        break;
                }
            }

            // Apollo starts the chain at the audio query; other application types first request
            // the signal detail info for this one channel.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp || AthenaIIService.CurrentApplicationType == ApplicationType.eApolloNonQuery)
            {
                // Its reply arrives through OnGetAudioVolumeComplete and continues in the audio
                // handler.
                AthenaIIService.QueryInputAudioEnable(this.ChannelID);
            }
            else
            {
                // The list holds just this channel; the single-input completion handler then
                // either finishes initialisation or moves on to the audio query.
                AthenaIIService.QuerySignalDetailInfo(new List<int>() { this.ChannelID });
            }
        }

        /// <summary>
        /// 初始化本对话框ViewModel
        /// </summary>
        private void InitViewModel()
        {
            // Geometry comes from the shared signal cache keyed by logical channel; if the channel
            // has no entry, the geometry fields keep their previous values, which are zero for a
            // fresh instance.
            if (AthenaIIData.SignalInfoList.ContainsKey(this.ChannelID))
            {
                SignalInfo info = AthenaIIData.SignalInfoList[this.ChannelID];

                this.HStart = info.HStart;
                this.HSize = info.HSize;
                this.VStart = info.VStart;
                this.VSize = info.VSize;
                this.Valid = info.IsValid;
                this.Rate = info.Rate;
            }

            // Hidden even when no cached info was found, so the dialog never stays stuck in the
            // loading state once this method runs.
            this.LoadingVisibled = Visibility.Collapsed;

            // Public flag that lets other code tell whether the query chain has reached
            // InitViewModel at least once.
            this.IsInit = true;
        }

        /// <summary>
        /// 清除订阅
        /// </summary>
        public void Clear()
        {
            // Detaches exactly the six handlers Init attached; without this the service keeps
            // calling into this instance after the dialog closes.
            AthenaIIService.OnQueryInputCardInfoComplete -= AthenaIIService_OnQueryInputCardInfoComplete;
            AthenaIIService.OnQueryNetCardModeComplete -= AthenaIIService_OnQueryNetCardModeComplete;
            AthenaIIService.OnSetNetCardModeComplete -= AthenaIIService_OnSetNetCardModeComplete;
            AthenaIIService.OnSetNetCardUrlComplete -= AthenaIIService_OnSetNetCardUrlComplete;
            AthenaIIService.OnGetAudioVolumeComplete -= AthenaIIService_OnQueryInputAudioEnableComplete;
            AthenaIIService.OnQueryNetCardURLComplete -= AthenaIIService_OnQueryNetCardURLComplete;
        }

        /// <summary>
        /// 保存通道信息
        /// </summary>
        public void SaveChannelInfo()
        {
            // The list item is renamed locally regardless of whether the name actually changed or
            // whether the device update succeeds.
            if (this.SignalItem != null)
            {
                this.SignalItem.Name = this.channelName;
            }
            
            // The device is only contacted when the cached entry exists and its name differs, e.g.
            // renaming "Input 1" to "Lobby" sends one update while leaving the name untouched
            // sends none.
            if (AthenaIIData.SignalInfoList.ContainsKey(this.ChannelID))
            {
                SignalInfo info = AthenaIIData.SignalInfoList[this.ChannelID];
                if (info.Name != this.ChannelName)
                {
                    // The cached SignalInfo object is edited in place, so the cache reflects the
                    // new name before the device confirms it.
                    info.Name = this.ChannelName;
                    List<SignalInfo> list = new List<SignalInfo>();
                    list.Add(info);
                    // AthenaIIApp and the two Apollo types use different service calls; any other
                    // application type updates only the local cache.
                    if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
                    {
                        AthenaIIService.SetSignalListInfo(list);
                    }
                    else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp || AthenaIIService.CurrentApplicationType == ApplicationType.eApolloNonQuery)
                    {
                        AthenaIIService.SetApolloSignalListInfo(list);
                    }
                }
            }

            // Network-card settings are pushed only for DVI, CAMERA and H265 inputs, and
            // eApolloNonQuery sends neither a mode nor a URL here.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
            {
                if (this.Type == AthenaII_SubType.DVI || this.Type == AthenaII_SubType.CAMERA ||  this.Type == AthenaII_SubType.H265)
                {// 修改接收卡模式                
                    this.SetNetMode();
                }
            }
            else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
            {
                // Apollo only edits the single subscription URL, so it goes through SetNetUrl
                // instead of the mode-and-URL sequence.
                if (this.Type == AthenaII_SubType.DVI || this.Type == AthenaII_SubType.CAMERA || this.Type == AthenaII_SubType.H265)
                {
                    this.SetNetUrl();
                }
            }
        }

        /// <summary>
        /// 设置接收卡对输入的响应模式
        /// </summary>
        public void SetNetMode()
        {
            // Shown unconditionally; it is hidden later by the URL-set callback or by a failed
            // mode-set callback.
            this.LoadingVisibled = Visibility.Visible;

            // A mode change has to be confirmed by the device first; the mode-set callback then
            // sends the URLs, so both paths end in SetNetCardURL.
            if (this.OrgSelectedModeIndex != this.SelectedModeIndex)
            {
                // Index to URL-slot count, e.g. index 2 becomes mode 4; an out-of-range index
                // falls through and sends mode 1.
                int mode = 1;
                switch (this.SelectedModeIndex)
                {
                    case 0:
                        mode = 1;
                        break;
                    case 1:
                        mode = 2;
                        break;
                    case 2:
                        mode = 4;
                        break;
                    case 3:
                        mode = 9;
                        break;
                    default:
                        break;
                }
                // Sent with the logical channel, while the mode query uses PhysicalID; the set
                // callbacks filter on ChannelID to match.
                AthenaIIService.SetNetCardMode(this.ChannelID, mode);
            }
            else
            {
                // endPortType is 1 for ApolloApp and 0 otherwise; the same rule is repeated
                // wherever SetNetCardURL is called.
                int endPortType = 0;
                if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
                {
                    endPortType = 1;
                }
                // All nine URLs are sent even when the mode uses fewer, so hidden boxes still
                // carry whatever values were last loaded.
                AthenaIIService.SetNetCardURL(this.ChannelID, this.URL1, this.URL2, this.URL3, this.URL4, this.URL5, this.URL6, this.URL7, this.URL8, this.URL9, endPortType);
            }
        }

        /// <summary>
        /// 设置订阅接口卡地址
        /// </summary>
        public void SetNetUrl()
        {
            // orgUrl is filled when the URL query succeeds, so an untouched URL sends nothing and
            // the loading indicator is never shown.
            if (orgUrl != URL)
            {
                this.LoadingVisibled = Visibility.Visible;

                // Same end-port rule as in SetNetMode: 1 only for ApolloApp.
                int endPortType = 0;
                if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
                {
                    endPortType = 1;
                }
                // The edited single URL takes the first slot; the remaining slots are passed from
                // URL2 to URL9 as they stand.
                AthenaIIService.SetNetCardURL(this.ChannelID, this.URL, this.URL2, this.URL3, this.URL4, this.URL5, this.URL6, this.URL7, this.URL8, this.URL9, endPortType);
            }
        }

        /// <summary>
        /// 订阅查询单一输入源信息的回调
        /// </summary>
        private void AthenaIIService_OnQueryInputCardInfoComplete(bool isSuccess, int slotID, int screenID, string errMsg)
        {
            // Reached after QuerySignalDetailInfo on non-Apollo types; on success the chain either
            // ends here or continues with the audio query.
            if (isSuccess)
            {
                // Touch, PIP and PC inputs skip the audio query and go straight to InitViewModel.
                switch (this.Type)
                {
                    case AthenaII_SubType.ePip:
                    case AthenaII_SubType.eTouch:
                    case AthenaII_SubType.ePC:
                        // BeginInvoke queues InitViewModel on the UI thread so the bound property
                        // changes are raised there.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {//  触摸信号/pip信号 暂时没有权限查询音频锁定/解锁
                            this.InitViewModel();
                        }));
                        break;
                    default:
                        // Every other type continues with the audio query, whose reply lands in
                        // the audio handler.
                        AthenaIIService.QueryInputAudioEnable(this.ChannelID);
                        break;
                }
            }
            else
            {
                // On failure no later step runs, so the loading indicator stays visible behind the
                // error box.
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = errMsg,
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
        }
        
        /// <summary>
        /// 订阅查询输入音频锁定与否的回调
        /// </summary>
        private void AthenaIIService_OnQueryInputAudioEnableComplete(bool isSuccess, string errMsg, int slotID, bool isEnable, int value)
        {
            // Unlike the URL and mode handlers, this one does not compare the reported slot with
            // the channel, so any audio reply updates this dialog.
            if (isSuccess)
            {
                // Network inputs need one more query before initialisation finishes; other types
                // finish here.
                switch (this.Type)
                {
                    case AthenaII_SubType.DVI:
                    case AthenaII_SubType.CAMERA:
                    case AthenaII_SubType.H265:
                        // Set directly on the callback thread before the next query, unlike the
                        // default branch, which marshals to the dispatcher.
                        this.IsEnableAudio = isEnable;
                        this.AudioValue = value;

                        // Apollo reads the single subscription URL by logical channel; other types
                        // read the mode and nine URLs by physical ID.
                        if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp || AthenaIIService.CurrentApplicationType == ApplicationType.eApolloNonQuery)
                        {
                            AthenaIIService.QueryNetCardURL(this.ChannelID);
                        }
                        else
                        {
                            // Its reply is matched against PhysicalID in the mode handler.
                            AthenaIIService.QueryNetCardMode(this.PhysicalID);
                        }
                        break;
                    default:
                        // For non-network inputs this is the last step: audio values and cached
                        // geometry are applied together on the UI thread.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.IsEnableAudio = isEnable;
                            this.AudioValue = value;
                            this.InitViewModel();
                        }));
                        break;
                }
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = errMsg,
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
        }

        /// <summary>
        /// Apollo平台获取接收卡修改后对应输入的URL返回回调
        /// </summary>
        private void AthenaIIService_OnQueryNetCardURLComplete(bool isSuccess, string errMsg, int port, string url)
        {
            // Replies for other ports are ignored, so several open dialogs do not overwrite each
            // other's state.
            if (port == this.ChannelID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Called before checking success, so the loading indicator is hidden and
                    // IsInit is set even when the query failed.
                    this.InitViewModel();

                    if (isSuccess)
                    {
                        if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp || AthenaIIService.CurrentApplicationType == ApplicationType.eApolloNonQuery)
                        {
                            // Assigning both at once marks the loaded URL as unchanged, so
                            // SetNetUrl sends nothing unless the user edits it.
                            this.orgUrl = this.URL = url;
                        }
                    }
                    else
                    {
                        // Shown inside the dispatcher call, so the message box opens on the UI
                        // thread.
                        BaseMessageBox.Show(new BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = MessageIconType.Error,
                            MessageType = MessageType.OK
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// 雅典娜II平台获取接收卡响应模式返回回调
        /// </summary>
        private void AthenaIIService_OnQueryNetCardModeComplete(bool isSuccess, string errMsg, int port, int mode, string url1, string url2, string url3, string url4, string url5, string url6, string url7, string url8, string url9)
        {
            // Matched on PhysicalID because the mode query was sent with the physical ID.
            if (port == this.PhysicalID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // As in the URL handler, initialisation completes first so the dialog leaves
                    // the loading state whatever the outcome.
                    this.InitViewModel();

                    if (isSuccess)
                    {
                        // Goes through the setter so the extra URL boxes match the loaded mode,
                        // then the snapshot is aligned so no mode change is pending.
                        this.SelectedModeIndex = mode;
                        this.OrgSelectedModeIndex = mode;

                        // All nine slots are overwritten with the device values, including slots
                        // hidden for the current mode.
                        this.URL1 = url1;
                        this.URL2 = url2;
                        this.URL3 = url3;
                        this.URL4 = url4;
                        this.URL5 = url5;
                        this.URL6 = url6;
                        this.URL7 = url7;
                        this.URL8 = url8;
                        this.URL9 = url9;
                    }
                    else
                    {
                        // On failure the mode index and URLs keep their previous values, normally
                        // the defaults of index 0 and empty strings.
                        BaseMessageBox.Show(new BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = MessageIconType.Error,
                            MessageType = MessageType.OK
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// 雅典娜II平台设置接收卡响应模式返回回调
        /// </summary>
        private void AthenaIIService_OnSetNetCardModeComplete(bool isSuccess, string errMsg, int port)
        {
            // Matched on the logical channel, the ID SetNetMode used for SetNetCardMode.
            if (port == this.ChannelID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        // Accepting the new mode as the baseline means a later save without
                        // further edits goes straight to the URL update.
                        this.OrgSelectedModeIndex = this.SelectedModeIndex;

                        // Same end-port rule as the other URL calls: 1 for ApolloApp, 0 otherwise.
                        int endPortType = 0;
                        if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
                        {
                            endPortType = 1;
                        }

                        // Second half of the mode-change sequence; the loading indicator stays up
                        // until the URL-set reply arrives.
                        AthenaIIService.SetNetCardURL(this.ChannelID, this.URL1, this.URL2, this.URL3,
                            this.URL4, this.URL5, this.URL6, this.URL7, this.URL8, this.URL9, endPortType);
                    }
                    else
                    {
                        // No URL request follows a failed mode change, so the indicator must be
                        // hidden here.
                        this.LoadingVisibled = Visibility.Collapsed;

                        BaseMessageBox.Show(new BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = MessageIconType.Error,
                            MessageType = MessageType.OK
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// 设置接收卡URL返回回调
        /// </summary>
        private void AthenaIIService_OnSetNetCardUrlComplete(bool isSuccess, string errMsg, int port)
        {
            // Shared by SetNetMode and SetNetUrl, and the last step of both, so it always clears
            // the loading state for this channel.
            if (port == this.ChannelID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Hidden before the result is checked so both success and failure leave the
                    // dialog usable.
                    this.LoadingVisibled = Visibility.Collapsed;

                    // Success needs no further action; only failures show the device's error
                    // message.
                    if (!isSuccess)
                    {
                        BaseMessageBox.Show(new BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = MessageIconType.Error,
                            MessageType = MessageType.OK
                        });
                    }
                }));
            }
        }
        #endregion
    }
}
