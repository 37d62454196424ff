/// <summary>
/// ScreenPageViewModel.cs
/// 大屏空间阿波罗管理ViewModel文件
/// 实现大屏空间每个阿波罗管理界面的交互逻辑
/// 
/// <date>2018-05-09</date>
/// </summary>

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;

using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using System.Windows;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.Views;
using System.Windows.Media.Imaging;
using System.IO;
using System.Reflection;
using EvdeVex.Common.LoggerManager;
using System.Windows.Threading;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    /// <summary>
    /// View model for one screen-wall page. Init starts a chain of service queries, and each
    /// completion handler issues the next one. The last reply fills the bound lists from the shared
    /// AthenaIIData caches. After that, service notifications patch or rebuild those lists on the
    /// UI dispatcher. The constructor attaches the handlers to AthenaIIService events and Clear
    /// detaches them; until Clear runs, the service keeps this instance reachable and its handlers
    /// keep running.
    /// </summary>
    public class ScreenPageViewModel : BindableBase
    {
        /// <summary>
        /// The page view this model drives. It stays null until Init. Every setter that calls into
        /// the view checks it first, so properties can be assigned before a view is attached
        /// without touching a view.
        /// </summary>
        private ScreenPage ViewDialog = null;
        /// <summary>
        /// Screen description passed to Init. InitViewModel copies its wall settings into the
        /// properties below. Several handlers compare reply IDs against its ID, so those handlers
        /// expect Init to have run first.
        /// </summary>
        public ScreenInfo ScreenInfomation = null;

        // CameraListItem的集合是ComboBox的数据源
        private ObservableCollection<CameraListItem> cameraList = new ObservableCollection<CameraListItem>();
        /// <summary>
        /// The setter replaces the whole collection and raises a notification. The Init methods
        /// instead clear and refill the existing instance, so bindings keep the same collection
        /// object.
        /// </summary>
        public ObservableCollection<CameraListItem> CameraList
        {
            get { return this.cameraList; }
            set
            {
                this.cameraList = value;
                this.OnPropertyChanged("CameraList");
            }
        }

        // SignalListItem的集合是ListView的数据源
        private ObservableCollection<SignalListItem> signalList = new ObservableCollection<SignalListItem>();
        /// <summary>
        /// Top-level tree. Group items come first, in the order their first signal was seen,
        /// followed by ungrouped signals. Grouped signals sit in their group's Children, not at
        /// this level.
        /// </summary>
        public ObservableCollection<SignalListItem> SignalList
        {
            get { return this.signalList; }
            set
            {
                this.signalList = value;
                this.OnPropertyChanged("SignalList");
            }
        }
        // SignalListItem的集合是ListView的数据源
        private ObservableCollection<SignalListItem> downSignalList = new ObservableCollection<SignalListItem>();
        /// <summary>
        /// Flat list of every top-level signal, grouped or not. Its items are the same objects as
        /// those in SignalList and in the group Children, so an update made here also shows in the
        /// tree. The preview loop writes ImageData on these items.
        /// </summary>
        public ObservableCollection<SignalListItem> DownSignalList
        {
            get { return this.downSignalList; }
            set
            {
                this.downSignalList = value;
                this.OnPropertyChanged("DownSignalList");
            }
        }
        /// <summary>
        /// Maps a group name to its synthetic group item. A group ID is 1000 plus the map's count
        /// at creation, so the first group gets 1000 and the third 1002. InitSignalList clears the
        /// map, so numbering restarts on each rebuild.
        /// </summary>
        public Dictionary<String, SignalListItem> GroupNameItemMapping = new Dictionary<string, SignalListItem>();

        // SceneListItem的集合是ListView的数据源
        private ObservableCollection<SceneListItem> sceneList = new ObservableCollection<SceneListItem>();
        public ObservableCollection<SceneListItem> SceneList
        {
            get { return this.sceneList; }
            set
            {
                this.sceneList = value;
                this.OnPropertyChanged("SceneList");
            }
        }

        // CruiseListItem的集合是ListView的数据源
        private ObservableCollection<CruiseListItem> cruiseList = new ObservableCollection<CruiseListItem>();
        public ObservableCollection<CruiseListItem> CruiseList
        {
            get { return this.cruiseList; }
            set
            {
                this.cruiseList = value;
                this.OnPropertyChanged("CruiseList");
            }
        }

        // OSDCruiseListItem的集合是ListView的数据源
        private ObservableCollection<OSDCruiseListItem> osdCruiseList = new ObservableCollection<OSDCruiseListItem>();
        public ObservableCollection<OSDCruiseListItem> OSDCruiseList
        {
            get { return this.osdCruiseList; }
            set
            {
                this.osdCruiseList = value;
                this.OnPropertyChanged("OSDCruiseList");
            }
        }

        // 选中的SignalListItem，用来移动上下行信号
        private SignalListItem currentSignalItem = null;
        /// <summary>
        /// Bound to the current selection. Clear resets it to null.
        /// </summary>
        public SignalListItem CurrentSignalItem
        {
            get { return this.currentSignalItem; }
            set
            {
                this.currentSignalItem = value;
                this.OnPropertyChanged("CurrentSignalItem");
            }
        }

        // 面板窗口高度
        private double panelHeight = 0;
        public double PanelHeight
        {
            get { return this.panelHeight; }
            set
            {
                this.panelHeight = value;
                this.OnPropertyChanged("PanelHeight");
            }
        }

        // 当前阿波罗ID
        private int id = -1;
        /// <summary>
        /// Screen ID this page serves. The value -1 means no screen: it holds before Init and again
        /// after Clear. Most service handlers drop replies whose screen ID differs from it.
        /// </summary>
        public int ID
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged("ID");
            }
        }
        // 当前界面的阿波罗屏幕墙宽度
        public double Proportion { get; set; }
        private int horizontalNumber = 0;
        /// <summary>
        /// Each of the ten wall-geometry setters, from here through VPixEnable, asks the view to
        /// recompute its wall size once a view is attached. InitViewModel assigns all ten, so the
        /// wall size is recomputed ten times during loading.
        /// </summary>
        public int HorizontalNumber
        {
            get { return this.horizontalNumber; }
            set
            {
                this.horizontalNumber = value;
                this.OnPropertyChanged("HorizontalNumber");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙高度
        private int verticalNumber = 0;
        public int VerticalNumber
        {
            get { return this.verticalNumber; }
            set
            {
                this.verticalNumber = value;
                this.OnPropertyChanged("VerticalNumber");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙水平屏数量
        private int horizontalVNumber = 0;
        public int HorizontalVNumber
        {
            get { return this.horizontalVNumber; }
            set
            {
                this.horizontalVNumber = value;
                this.OnPropertyChanged("HorizontalVNumber");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙垂直屏数量
        private int verticaVlNumber = 0;
        public int VerticalVNumber
        {
            get { return this.verticaVlNumber; }
            set
            {
                this.verticaVlNumber = value;
                this.OnPropertyChanged("VerticalVNumber");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙水平各显示终端(DLP)组成的水平像素总和
        private double horizontalPixel = 0;
        public double HorizontalPixel
        {
            get { return this.horizontalPixel; }
            set
            {
                this.horizontalPixel = value;
                this.OnPropertyChanged("HorizontalPixel");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙垂直各显示终端(DLP)组成的垂直像素总和
        private double verticalPixel = 0;
        public double VerticalPixel
        {
            get { return this.verticalPixel; }
            set
            {
                this.verticalPixel = value;
                this.OnPropertyChanged("VerticalPixel");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙像素宽度的虚实比
        private double virtualWidth = 0;
        public double VirtualWidth
        {
            get { return this.virtualWidth; }
            set
            {
                this.virtualWidth = value;
                this.OnPropertyChanged("VirtualWidth");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前界面的阿波罗屏幕墙像素高度的虚实比
        private double virtualHeight = 0;
        public double VirtualHeight
        {
            get { return this.virtualHeight; }
            set
            {
                this.virtualHeight = value;
                this.OnPropertyChanged("VirtualHeight");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }
        // 当前屏幕墙的虚拟缝隙模式启用标志VModeEnable = ture, 启用虚拟缝隙(取消物理缝隙), VModeEnable = false, 禁用虚拟缝隙
        private bool vModeEnable = false;
        public bool VModeEnable
        {
            get { return this.vModeEnable; }
            set
            {
                this.vModeEnable = value;
                this.OnPropertyChanged("VModeEnable");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前屏幕墙的子像素开关标志VPixEnable = ture, 屏幕墙子像素开关打开, VPixEnable = false, 屏幕墙子像素开关关闭
        private bool vPixEnable = false;
        public bool VPixEnable
        {
            get { return this.vPixEnable; }
            set
            {
                this.vPixEnable = value;
                this.OnPropertyChanged("VPixEnable");
                if (this.ViewDialog != null)
                {
                    this.ViewDialog.InitScreenWallSize();
                }
            }
        }

        // 当前显示终端(DLP)矩阵间水平离缝隙
        private int horizontalGap;
        /// <summary>
        /// The two gap values are only stored and notified. Unlike the geometry setters above, they
        /// do not call InitScreenWallSize.
        /// </summary>
        public int HorizontalGap
        {
            get { return this.horizontalGap; }
            set
            {
                this.horizontalGap = value;
                this.OnPropertyChanged("HorizontalGap");
            }
        }

        // 当前显示终端(DLP)矩阵垂直离缝隙
        private int verticalGap;
        public int VerticalGap
        {
            get { return this.verticalGap; }
            set
            {
                this.verticalGap = value;
                this.OnPropertyChanged("VerticalGap");
            }
        }
        // ProgressBar可见性
        private Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// Made Visible by Init and Collapsed at the end of InitViewModel. It stays visible for as
        /// long as the load chain has not reached InitViewModel.
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                this.loadingVisibled = value;
                this.OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// Defaults to 4; this class only stores and notifies it.
        /// </summary>
        private Int32 splitCount = 4;
        public Int32 SplitCount
        {
            get { return this.splitCount; }
            set
            {
                this.splitCount = value;
                this.OnPropertyChanged("SplitCount");
            }
        }
        // 预览复选框是否被选中
        private bool previewIsChecked = false;
        /// <summary>
        /// The setter acts even when the value is unchanged. Assigning true during a preview
        /// restarts it through StartPreivew, which stops the old session first. Every assignment
        /// also disables the checkbox for three seconds.
        /// </summary>
        public bool PreviewIsChecked
        {
            get { return this.previewIsChecked; }
            set
            {
                this.previewIsChecked = value;
                this.OnPropertyChanged("PreviewIsChecked");

                // 如果被选中则开启预览，反之停止预览
                if (previewIsChecked)
                {
                    this.StartPreivew();
                }
                else
                {
                    this.StopPreview();
                }

                // 设置预览按钮时间(防止按钮一直被激活导致死锁)
                SetPreviewBtnEnabled();
            }
        }

        // 预操作复选框是否被选中
        private bool preOperateIsChecked = false;
        /// <summary>
        /// Setting this sends a pre-operate request only when the screen is in the AthenaIIData
        /// cache and the cached state differs from the requested one. When the reply arrives,
        /// OnSetScreenPreOperateComplete assigns the cached value back. That value now equals the
        /// request, so no second request is sent and the round trip ends.
        /// </summary>
        public bool PreOperateIsChecked
        {
            get { return this.preOperateIsChecked; }
            set
            {
                this.preOperateIsChecked = value;
                this.OnPropertyChanged("PreOperateIsChecked");

                if (preOperateIsChecked)
                {
                    // Example: checking the box while the cache says IsPreOperate = false sends
                    // SetScreenPreOperate(ID, 1). Checking it while the cache already says true
                    // sends nothing.
                    bool isCheck = false;

                    if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(this.ID))
                    {
                        if (AthenaIIData.ScreenIDScreenInfoMapping[this.ID].IsPreOperate == false)
                        {
                            isCheck = true;
                        }
                    }
                    //启用预操作
                    if (isCheck == true)
                    {
                        AthenaIIService.SetScreenPreOperate(this.ID, 1);
                        
                    }
                }
                else
                {
                    // Mirror of the branch above: 0 is sent only when the cache currently says
                    // true. A screen missing from the cache sends nothing either way.
                    bool isCheck = false;
                    if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(this.ID))
                    {
                        if (AthenaIIData.ScreenIDScreenInfoMapping[this.ID].IsPreOperate == true)
                        {
                            isCheck = true;
                        }
                    }
                    //禁用预操作
                    if (isCheck == true)
                    {
                        AthenaIIService.SetScreenPreOperate(this.ID, 0);
                    }
                }
            }
        }

        // 预览是否可用
        private bool previewCheckIsEnabled = true;
        /// <summary>
        /// Set to false by SetPreviewBtnEnabled after each preview toggle. The timer callback sets
        /// it back to true about 3000 ms later on a thread-pool thread.
        /// </summary>
        public bool PreviewCheckIsEnabled
        {
            get { return this.previewCheckIsEnabled; }
            set
            {
                this.previewCheckIsEnabled = value;
                this.OnPropertyChanged("PreviewCheckIsEnabled");
            }
        }

        // 当前屏幕墙阿波罗开窗坐标到窗口名称的映射, ViewDialog.InitScreenWindows()后更新
        private Dictionary<int, string> screenItemIDNameMapping = new Dictionary<int, string>();
        /// <summary>
        /// Maps window ID to window name, taken from ScreenInfomation in InitViewModel. The
        /// assignment shares the same dictionary object rather than copying its entries.
        /// </summary>
        public Dictionary<int, string> ScreenItemIDNameMapping
        {
            get { return screenItemIDNameMapping; }
            set
            {
                screenItemIDNameMapping = value;
                OnPropertyChanged("ScreenItemIDNameMapping");
            }
        }

        /// <summary>
        /// Both are set in Init, BColor through ColorHelper.ConvertFromString; this class only
        /// stores them.
        /// </summary>
        public int BColor { get; set; }
        public int BWidth { get; set; }

        /// <summary>
        /// Subscribes 28 handlers to service events, and Clear removes the same 28. Handlers run on
        /// whatever thread raises the event. The ones that touch bound collections or the view
        /// first queue their work on the UI dispatcher.
        /// </summary>
        public ScreenPageViewModel()
        {
            AthenaIIService.OnQueryScreenDetailInfoComplete += new QueryComplete(this.AthenaIIService_OnQueryScreenDetailInfoComplete);
            AthenaIIService.OnQuerySceneListInfoComplate += new QueryComplete(this.AthenaIIService_OnQuerySceneListInfoComplate);
            AthenaIIService.OnQueryCruiseListInfoComplate += new QueryComplete(this.AthenaIIService_OnQueryCruiseListInfoComplate);
            AthenaIIService.OnQueryScreenWindowsComplete += new QueryComplete(this.AthenaIIService_OnQueryScreenWindowsComplete);
            AthenaIIService.OnQueryScreenNamesComplete += new QueryComplete(this.AthenaIIService_OnQueryScreenNamesComplete);
            AthenaIIService.OnSetScreenNamesComplete += new SetComplete(this.AthenaIIService_OnSetScreenNamesComplete);
            AthenaIIService.OnQueryInputCardInfoComplete +=new QueryComplateWithIntParam(this.AthenaIIService_OnQueryInputCardInfoComplete);

            AthenaIIService.OnQueryScreenPreOperateComplete += new QueryComplete(this.AthenaIIService_OnQueryScreenPreOperateComplete);
            AthenaIIService.OnSetScreenPreOperateComplete += new QueryComplete(this.AthenaIIService_OnSetScreenPreOperateComplete);

            AthenaIIService.OnOperateScreenComplete += new OperateScreenComplete(this.AthenaIIService_OnOperateScreenComplete);

            AthenaIIService.OnDeleteSceneInfoComplate += new OperateComplate(this.AthenaIIService_OnDeleteSceneInfoComplate);

            AthenaIIService.OnQuerySceneDetailInfoComplate += new QueryComplete(this.AthenaIIService_OnQuerySceneDetailInfoComplate);

            AthenaIIService.OnSetScreenInfoComplete += new SetScreenInfoComplete(this.AthenaIIService_OnSetScreenInfoComplete);
            AthenaIIService.OnApplySceneComplate += new OperateComplate(this.AthenaIIService_OnApplySceneComplate);
            AthenaIIService.OnApplyCruiseComplate += new OperateComplate(this.AthenaIIService_OnApplyCruiseComplate);
            AthenaIIService.OnStopCruiseComplate += new OperateComplate(this.AthenaIIService_OnStopCruiseComplate);
            AthenaIIService.OnDeleteCruiseComplate += new SetComplete(this.AthenaIIService_OnDeleteCruiseComplate);

            AthenaIIService.OnNotifyInputcardStateComplete += new NotifyInputcardStateMessageComplate(this.AthenaIIService_OnNotifyInputcardStateComplete);

            AthenaIIService.OnUpdateCruiseStatusComplate += new NotifyScreenCruiseStatusComplate(this.AthenaIIService_OnUpdateCruiseStatusComplate);
            AthenaIIService.OnNotifyLogicalNameMappingComplete += new NotifyScreenWindowsComplate(this.AthenaIIService_OnNotifyLogicalNameMappingComplete);
            AthenaIIService.ChangeLanguageEvent += new ChangeLanguageEventHandler(this.ManualChangeLaguage);

            AthenaIIService.OnQueryCameraListComplete += new QueryComplete(this.AthenaIIService_OnQueryCameraListComplete);
            AthenaIIService.OnAddCameraNodeComplete += new QueryComplete(this.AthenaIIService_OnAddCameraNodeComplete);
            AthenaIIService.OnDeleteCameraNodeComplete += new QueryComplete(this.AthenaIIService_OnDeleteCameraNodeComplete);
            AthenaIIService.OnClearCameraNodeComplete += new QueryComplete(this.AthenaIIService_OnClearCameraNodeComplete);
            AthenaIIService.OnNotifyCameraInfoComplete += new QueryComplete(this.AthenaIIService_OnNotifyCameraInfoComplete);

            AthenaIIService.OnUpdateOSDCruiseComplete += new QueryComplateWithIntParam(this.AthenaIIService_OnUpdateOSDCruiseComplete);
            AthenaIIService.OnQueryOSDCruiseComplete += new QueryComplateWithIntParam(this.AthenaIIService_OnQueryOSDCruiseComplete);
        }

        // 初始化
        public void Init(ScreenInfo info,ScreenPage view)
        {
            // Starts loading. The chain runs screen detail, pre-operate state, scene list, cruise
            // list, screen windows, then logical names. A separate chain starts from the
            // screen-names reply and runs through input cards, cameras and OSD cruises; that last
            // reply calls InitViewModel, which hides the indicator. A failed detail, scene-list,
            // windows, names or input-card query issues no next request, and the indicator then
            // stays visible.
            this.LoadingVisibled = Visibility.Visible;
            this.ViewDialog = view;
            // ID is assigned before the query is sent because the completion handler compares each
            // reply against ID. Without it, the reply for this screen would be ignored.
            this.ID = info.ID;
            this.BColor = ColorHelper.ConvertFromString("#FF0768C9");
            this.BWidth = 0;
            this.ScreenInfomation = info;
            AthenaIIService.QueryScreenDetailInfo(info.ID, QueryDeviceType.Screen_ScreenPage);
        }

        /// <summary>
        /// Runs on the UI dispatcher when the OSD cruise reply for this screen arrives while
        /// IsInited is still false. It rebuilds the signal, camera, scene and cruise lists from
        /// AthenaIIData and copies the wall settings from ScreenInfomation. It then asks the view
        /// to lay out the windows and hides the loading indicator.
        /// </summary>
        private void InitViewModel()
        {
            this.InitSignalList();
            this.InitCameraList();
            this.InitSceneList();
            this.InitCruiseList();

            this.ScreenItemIDNameMapping = this.ScreenInfomation.ScreenItemIDNameMapping;
            this.HorizontalGap = this.ScreenInfomation.HorizontalGap;
            this.VerticalGap = this.ScreenInfomation.VerticalGap;
            // Ten of these assignments each trigger InitScreenWallSize through their setters.
            // Until the last one, VerticalPixel, lands, the view is sized from partly copied
            // values.
            this.VModeEnable = this.ScreenInfomation.VModeEnable;
            this.VPixEnable = this.ScreenInfomation.VPixEnable;
            this.HorizontalVNumber = this.ScreenInfomation.HorizontalVNumber;
            this.VerticalVNumber = this.ScreenInfomation.VerticalVNumber;
            this.VirtualHeight = this.ScreenInfomation.VirtualHeight;
            this.VirtualWidth = this.ScreenInfomation.VirtualWidth;
            this.HorizontalNumber = this.ScreenInfomation.HorizontalNumber;
            this.VerticalNumber = this.ScreenInfomation.VerticalNumber;
            this.HorizontalPixel = this.ScreenInfomation.HorizontalPixel;
            this.VerticalPixel = this.ScreenInfomation.VerticalPixel;
            // Requires this screen to be in ScreenIDScreenInfoMapping; otherwise the Dictionary
            // indexer throws KeyNotFoundException. The value comes from that same cache, so the
            // PreOperateIsChecked setter finds no difference and sends no request.
            this.PreOperateIsChecked = AthenaIIData.ScreenIDScreenInfoMapping[this.ID].IsPreOperate;

            // Windows are laid out after all geometry assignments, so the view places them on the
            // final wall size.
            this.ViewDialog.InitScreenWindows();

            this.LoadingVisibled = Visibility.Collapsed;
            // From here on, OSD cruise replies only refresh the OSD list and do not repeat this
            // initialization.
            this.IsInited = true;
        }

        public void Clear()
        {
            // Teardown. It stops the preview if one is running and detaches every handler the
            // constructor attached. It then empties the signal, scene, cruise and OSD lists and
            // the group map, and resets the selection and ID.
            if (this.PreviewIsChecked)
            {
                this.StopPreview();
            }

            // Removing a newly constructed delegate works because delegates compare equal when
            // they wrap the same method on the same target.
            AthenaIIService.OnQueryScreenDetailInfoComplete -= new QueryComplete(this.AthenaIIService_OnQueryScreenDetailInfoComplete);
            AthenaIIService.OnQuerySceneListInfoComplate -= new QueryComplete(this.AthenaIIService_OnQuerySceneListInfoComplate);
            AthenaIIService.OnQueryCruiseListInfoComplate -= new QueryComplete(this.AthenaIIService_OnQueryCruiseListInfoComplate);
            AthenaIIService.OnQueryScreenWindowsComplete -= new QueryComplete(this.AthenaIIService_OnQueryScreenWindowsComplete);
            AthenaIIService.OnQueryScreenNamesComplete -= new QueryComplete(this.AthenaIIService_OnQueryScreenNamesComplete);
            AthenaIIService.OnSetScreenNamesComplete -= new SetComplete(this.AthenaIIService_OnSetScreenNamesComplete);
            AthenaIIService.OnQueryInputCardInfoComplete -= new QueryComplateWithIntParam(this.AthenaIIService_OnQueryInputCardInfoComplete);

            AthenaIIService.OnOperateScreenComplete -= new OperateScreenComplete(this.AthenaIIService_OnOperateScreenComplete);
            AthenaIIService.OnDeleteSceneInfoComplate -= new OperateComplate(this.AthenaIIService_OnDeleteSceneInfoComplate);
            AthenaIIService.OnQuerySceneDetailInfoComplate -= new QueryComplete(this.AthenaIIService_OnQuerySceneDetailInfoComplate);
            AthenaIIService.OnSetScreenInfoComplete -= new SetScreenInfoComplete(this.AthenaIIService_OnSetScreenInfoComplete);
            AthenaIIService.OnApplySceneComplate -= new OperateComplate(this.AthenaIIService_OnApplySceneComplate);

            AthenaIIService.OnApplyCruiseComplate -= new OperateComplate(this.AthenaIIService_OnApplyCruiseComplate);
            AthenaIIService.OnStopCruiseComplate -= new OperateComplate(this.AthenaIIService_OnStopCruiseComplate);
            AthenaIIService.OnDeleteCruiseComplate -= new SetComplete(this.AthenaIIService_OnDeleteCruiseComplate);
            AthenaIIService.OnUpdateCruiseStatusComplate -= new NotifyScreenCruiseStatusComplate(this.AthenaIIService_OnUpdateCruiseStatusComplate);


            AthenaIIService.OnNotifyInputcardStateComplete -= new NotifyInputcardStateMessageComplate(this.AthenaIIService_OnNotifyInputcardStateComplete);
            AthenaIIService.OnNotifyLogicalNameMappingComplete -= new NotifyScreenWindowsComplate(this.AthenaIIService_OnNotifyLogicalNameMappingComplete);
            AthenaIIService.ChangeLanguageEvent -= new ChangeLanguageEventHandler(this.ManualChangeLaguage);

            AthenaIIService.OnQueryScreenPreOperateComplete -= new QueryComplete(this.AthenaIIService_OnQueryScreenPreOperateComplete);
            AthenaIIService.OnSetScreenPreOperateComplete -= new QueryComplete(this.AthenaIIService_OnSetScreenPreOperateComplete);

            //相机
            AthenaIIService.OnQueryCameraListComplete -= new QueryComplete(this.AthenaIIService_OnQueryCameraListComplete);
            AthenaIIService.OnAddCameraNodeComplete -= new QueryComplete(this.AthenaIIService_OnAddCameraNodeComplete);
            AthenaIIService.OnDeleteCameraNodeComplete -= new QueryComplete(this.AthenaIIService_OnDeleteCameraNodeComplete);
            AthenaIIService.OnClearCameraNodeComplete -= new QueryComplete(this.AthenaIIService_OnClearCameraNodeComplete);
            AthenaIIService.OnNotifyCameraInfoComplete -= new QueryComplete(this.AthenaIIService_OnNotifyCameraInfoComplete);
            
            AthenaIIService.OnUpdateOSDCruiseComplete -= new QueryComplateWithIntParam(this.AthenaIIService_OnUpdateOSDCruiseComplete);
            AthenaIIService.OnQueryOSDCruiseComplete -= new QueryComplateWithIntParam(this.AthenaIIService_OnQueryOSDCruiseComplete);

            this.SignalList.Clear();
            this.DownSignalList.Clear();
            this.GroupNameItemMapping.Clear();
            this.SceneList.Clear();
            this.CruiseList.Clear();
            this.OSDCruiseList.Clear();

            this.CurrentSignalItem = null;
            // With ID at -1, code that filters on this.ID treats the page as serving no screen.
            this.ID = -1;
        }

        private void InitSignalList()
        {
            // Rebuilds SignalList, DownSignalList and GroupNameItemMapping from
            // AthenaIIData.SignalInfoList. A grouped signal is nested under a synthetic group
            // item, created the first time its group name is seen. Ungrouped signals are collected
            // in signalGroupList and appended after all groups. An exception is logged and leaves
            // the lists partly filled.
            if (this.ScreenInfomation != null)
            {
                try
                {
                    SignalList.Clear();
                    DownSignalList.Clear();
                    GroupNameItemMapping.Clear();

                    List<SignalListItem> signalGroupList = new List<SignalListItem>();
                    foreach (var signal in AthenaIIData.SignalInfoList.Values)
                    {
                        if (!string.IsNullOrEmpty(signal.GroupName))
                        {
                            if (!GroupNameItemMapping.ContainsKey(signal.GroupName))
                            {
                                SignalListItem groupItem = new SignalListItem();
                                groupItem.Type = AthenaII_SubType.GROUP;
                                // Example: with two groups already mapped, a new group gets ID
                                // 1002. The group's IsValid is copied from the first signal seen
                                // in it and is not updated for later members.
                                groupItem.ID = 1000 + GroupNameItemMapping.Count;
                                groupItem.Name = signal.GroupName;
                                groupItem.IsValid = signal.IsValid;

                                GroupNameItemMapping.Add(signal.GroupName, groupItem);

                                SignalList.Add(groupItem);
                            }

                            if (GroupNameItemMapping.ContainsKey(signal.GroupName))
                            {
                                var parentItem = GroupNameItemMapping[signal.GroupName] as SignalListItem;

                                var item = new SignalListItem();
                                if (string.IsNullOrEmpty(signal.Name))
                                {
                                    // An empty signal name falls back to the localized resource
                                    // text plus the 1-based port number. Signal ID 0, for
                                    // instance, shows as that text followed by 1.
                                    item.Name = string.Format("{0}{1}",Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), signal.ID + 1);
                                }
                                else
                                {
                                    item.Name = signal.Name;
                                }
                                
                                item.GroupName = signal.GroupName;
                                item.ID = signal.ID;
                                item.Type = signal.Type;
                                item.IsSubChannel = false;
                                item.IsValid = signal.IsValid;
                                // A signal points at its group through the group's synthetic ID.
                                // Its sub-channels, below, point at the signal's own ID. ParentID
                                // therefore means the group for a signal and the port for a
                                // sub-channel.
                                item.ParentID = parentItem.ID;
                                item.PortID = signal.ID;

                                foreach (SubSignalInfo sub in signal.Subs)
                                {
                                    SignalListItem subItem = new SignalListItem();
                                    subItem.Name = sub.Name;
                                    subItem.ID = sub.ID;
                                    subItem.GroupName = signal.GroupName;
                                    subItem.Type = signal.Type;
                                    subItem.ParentID = signal.ID;
                                    subItem.PortID = signal.ID;
                                    subItem.IsValid = signal.IsValid;
                                    subItem.IsSubChannel = true;

                                    item.Children.Add(subItem);
                                }

                                // MinChildID tracks the smallest signal ID in the group.
                                // InsertGroupToSignalList uses it as the sort key when placing
                                // groups.
                                if (signal.ID < parentItem.MinChildID)
                                {
                                    parentItem.MinChildID = signal.ID;
                                }

                                parentItem.Children.Add(item);

                                // The same item object goes into the group's Children and into
                                // DownSignalList. Name and validity updates made later through
                                // DownSignalList therefore show in the tree as well.
                                this.DownSignalList.Add(item);
                            }
                        }
                        else
                        {
                            var item = new SignalListItem();

                            if (string.IsNullOrEmpty(signal.Name))
                            {
                                item.Name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), signal.ID + 1);
                            }
                            else
                            {
                                item.Name = signal.Name;
                            }
                            
                            item.ID = signal.ID;
                            item.Type = signal.Type;
                            item.IsSubChannel = false;
                            item.IsValid = signal.IsValid;
                            // Marks an ungrouped signal. AddSignalGroup decides where to detach an
                            // item from by whether its GroupName is null or empty, not by this
                            // value; GroupName is left unset in this branch.
                            item.ParentID = -1;
                            item.PortID = signal.ID;

                            foreach (SubSignalInfo sub in signal.Subs)
                            {
                                SignalListItem subItem = new SignalListItem();
                                subItem.Name = sub.Name;
                                subItem.ID = sub.ID;
                                subItem.Type = signal.Type;
                                subItem.ParentID = signal.ID;
                                subItem.PortID = signal.ID;
                                subItem.IsValid = signal.IsValid;
                                subItem.IsSubChannel = true;


                                item.Children.Add(subItem);
                            }

                            // Held back so that ungrouped signals land after every group item in
                            // SignalList.
                            signalGroupList.Add(item);

                            this.DownSignalList.Add(item);

                        }
                    }

                    foreach (SignalListItem item in signalGroupList)
                    {
                        SignalList.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
        }

        // 初始化相机(组)列表
        public void InitCameraList()
        {
            // Rebuilds the camera tree from AthenaIIData.CameraInfoList. Startup uses it, and so
            // do the add, delete and notify replies and a successful clear, so the tree follows
            // the cache instead of being patched.
            if (this.ScreenInfomation != null)
            {
                try
                {
                    CameraList.Clear();

                    foreach (CameraInfo camera in AthenaIIData.CameraInfoList)
                    {
                        this.AddToCameraList(camera, null);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Copies one camera into a new list item. The item goes into listItem's Children, or into
        /// the root CameraList when listItem is null. The method then recurses into the camera's
        /// children with the new item as their parent, so the tree mirrors the cache depth-first in
        /// source order.
        /// </summary>
        private void AddToCameraList(CameraInfo camera, CameraListItem listItem)
        {
            CameraListItem newItem = new CameraListItem();

            newItem.Type = camera.Type;
            newItem.ID = camera.ID;
            newItem.ParentID = camera.ParentID;
            newItem.Name = camera.Name;
            newItem.IP = camera.IP;
            newItem.Port = camera.Port;
            newItem.URL = camera.Url;
            newItem.IsValid = camera.IsValid;
            newItem.IsPtz = camera.IsPtz;
            newItem.IsAlarm = camera.IsAlarm;
            newItem.IsRecord = camera.IsRecord;

            if (listItem != null)
            {
                listItem.Children.Add(newItem);
            }
            else
            {
                this.CameraList.Add(newItem);
            }

            foreach (CameraInfo cameraNode in camera.Children)
            {
                this.AddToCameraList(cameraNode, newItem);
            }
        }

        /// <summary>
        /// Builds a CameraInfo from the list item and asks the service to delete it. The list is
        /// not touched here; OnDeleteCameraNodeComplete rebuilds it whatever the outcome.
        /// </summary>
        public void DeleteCameraNode(CameraListItem cameraItem)
        {
            CameraInfo camera = new CameraInfo();
            camera.Type = cameraItem.Type;
            camera.ParentID = cameraItem.ParentID;
            camera.ID = cameraItem.ID;
            camera.Name = cameraItem.Name;
            camera.Py = NameHelper.GetStringSpellCode(camera.Name);

            // Connection fields are copied only for nodes of type cam. Other node types are sent
            // with just type, IDs, name and Py.
            if (camera.Type == AthenaII_CameraType.cam)
            {
                camera.IP = cameraItem.IP;
                camera.Port = cameraItem.Port;
                camera.Url = cameraItem.URL;
                camera.IsValid = cameraItem.IsValid;
                camera.IsPtz = cameraItem.IsPtz;
            }

            AthenaIIService.DeleteCameraNode(camera);
        }

        /// <summary>
        /// The reply is handled by OnClearCameraNodeComplete. Success rebuilds the tree; failure
        /// shows the service's error text.
        /// </summary>
        public void ClearCameraNode()
        {
            AthenaIIService.ClearCameraNode();
        }

        private void InitSceneList()
        {
            // Keeps only scenes whose ScreenID matches this page. Scenes of other screens stay in
            // the shared map but are not listed.
            if (this.ScreenInfomation != null)
            {
                this.SceneList.Clear();

                foreach (SceneInfo scene in AthenaIIData.SceneIDSceneInfoMapping.Values)
                {
                    if (scene.ScreenID == ScreenInfomation.ID)
                    {
                        SceneListItem item = new SceneListItem();
                        item.ID = scene.ID;
                        item.Name = scene.Name;
                        item.ImageData = scene.ImageData;

                        this.SceneList.Add(item);
                    }
                }
            }
        }

        private void InitCruiseList()
        {
            // Same filtering as InitSceneList, for cruises. IsRunning is copied as cached and is
            // later changed by OnUpdateCruiseStatusComplate.
            if (this.ScreenInfomation != null)
            {
                this.CruiseList.Clear();

                foreach (CruiseInfo cruise in AthenaIIData.CruiseIDCruiseInfoMapping.Values)
                {
                    if (cruise.ScreenID == ScreenInfomation.ID)
                    {
                        CruiseListItem item = new CruiseListItem();
                        item.ID = cruise.ID;
                        item.Name = cruise.Name;
                        item.IsCycle = cruise.IsCycle;
                        item.IsRunning = cruise.IsRunning;

                        this.CruiseList.Add(item);
                    }
                }
            }
        }

        public void InitOSDCruiseList()
        {
            // Without an entry for this screen the method returns before clearing, so an existing
            // OSD list stays as it was.
            if (!AthenaIIData.ScreenIDCruiseInfoMapping.ContainsKey(this.ID))
            {
                return;
            }

            // The list is emptied first, so GetCruiseItemFromCurrent can only find an item added
            // earlier in this same pass. When it does, that item is reused and its OSD entries are
            // cleared and refilled.
            this.OSDCruiseList.Clear();

            foreach (OSDCruiseInfo cruise in AthenaIIData.ScreenIDCruiseInfoMapping[this.ID].Values)
            {
                OSDCruiseListItem item = GetCruiseItemFromCurrent(cruise.ID);

                if (item == null)
                {
                    item = new OSDCruiseListItem();
                    OSDCruiseList.Add(item);
                }
                else
                {
                    item.CruiseOSDList.Clear();
                }

                item.ID = cruise.ID;
                item.Name = cruise.Name;
                item.IsCycle = cruise.IsCycle;
                item.IsRunning = cruise.IsRunning;

                foreach (OSDCruiseOSDInfo osdItem in cruise.CruiseOSDList)
                {
                    OSDListItem osd = new OSDListItem();
                    osd.ID = osdItem.ID;
                    osd.Name = osdItem.Name;
                    osd.StayTime = osdItem.StayTime;
                    osd.Status = osdItem.Status;

                    item.CruiseOSDList.Add(osd);
                }
            }
        }

        /// <summary>
        /// Linear search of OSDCruiseList by cruise ID; returns null when no item matches.
        /// </summary>
        private OSDCruiseListItem GetCruiseItemFromCurrent(int cruiseID)
        {
            foreach (OSDCruiseListItem item in this.OSDCruiseList)
            {
                if (item.ID == cruiseID) { return item; }
            }

            return null;
        }
        private void UpdateSignalList(List<SignalInfo> modifyList)
        {
            // A null list carries no detail, so the whole signal tree is rebuilt instead of
            // patched.
            if (modifyList == null)
            {
                InitSignalList();
                return;
            }

            try
            {
                // The lock is AthenaIIData.SignalInfoListLocker. It is released before the view is
                // asked to refresh the window signal info.
                lock (AthenaIIData.SignalInfoListLocker)
                {
                    foreach (SignalInfo info in modifyList)
                    {
                        //先改右边信号列表
                        foreach (SignalListItem item in SignalList)
                        {
                            // Only top-level SignalList entries are scanned, meaning ungrouped
                            // signals and group items. Signals nested in a group are reached
                            // through the DownSignalList loop below, which holds the same objects.
                            if (info.ID == item.ID)
                            {
                                // For HDMI, DVI and SDI signals, the sub-channel children are
                                // rebuilt only when their count has changed. With an equal count,
                                // the existing children and their names are kept.
                                if (info.Type == AthenaII_SubType.HDMI || info.Type == AthenaII_SubType.DVI || info.Type == AthenaII_SubType.SDI)
                                {
                                    if (info.Subs.Count != item.Children.Count)
                                    {
                                        item.Children.Clear();
                                        foreach (SubSignalInfo sub in info.Subs)
                                        {
                                            SignalListItem subItem = new SignalListItem();
                                            subItem.Name = sub.Name;
                                            subItem.ID = sub.ID;
                                            subItem.GroupName = info.GroupName;
                                            subItem.Type = info.Type;
                                            subItem.ParentID = info.ID;
                                            subItem.PortID = info.ID;
                                            subItem.IsValid = info.IsValid;
                                            subItem.IsSubChannel = true;

                                            item.Children.Add(subItem);
                                        }
                                    }
                                }

                                if (string.IsNullOrEmpty(info.Name))
                                {
                                    item.Name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), info.ID + 1);
                                }
                                else
                                {
                                    item.Name = info.Name;
                                }

                                item.IsValid = info.IsValid;

                                foreach (SubSignalInfo sub in info.Subs)
                                {
                                    item.IsValid = info.IsValid;
                                }
                                // Only the first matching top-level entry is updated.
                                break;
                            }
                        }

                        //再改左边信号列表
                        foreach (SignalListItem item in DownSignalList)
                        {
                            // For an ungrouped signal this is the same object already updated
                            // above, so the name is written again with the same value. For a
                            // grouped signal this is the only place it is updated.
                            if (info.ID == item.ID)
                            {
                                if (string.IsNullOrEmpty(info.Name))
                                {
                                    item.Name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), info.ID + 1);
                                }
                                else
                                {
                                    item.Name = info.Name;
                                }

                                item.IsValid = info.IsValid;
                                break;
                            }
                        }
                    }
                }

                // Runs after the lock is released, so the view refreshes window signal info from
                // items that are already patched.
                this.UpdateWindowsSignalInfos();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public void AddSignalGroup(string name, SignalListItem signalItem)
        {
            // Moves signalItem into the group called name, creating the group if needed. With
            // signalItem null it only creates an empty group. The item is detached from its old
            // place: the top level of SignalList when it had no group, otherwise the old group's
            // Children. It is then re-parented, and the new group name is written to the cached
            // SignalInfo and sent to the service. DownSignalList is not changed, because it
            // already holds the same object.
            try
            {
                SignalListItem parentItem = null;
                if (!this.GroupNameItemMapping.ContainsKey(name))
                {
                    parentItem = new SignalListItem();
                    parentItem.Type = AthenaII_SubType.GROUP;
                    parentItem.Name = name;
                    // Uses the same numbering as InitSignalList: with three groups already mapped,
                    // the new group gets 1003.
                    parentItem.ID = 1000 + GroupNameItemMapping.Count;

                    this.GroupNameItemMapping.Add(name, parentItem);

                    if (signalItem != null)
                    {
                        // MinChildID is set before insertion because InsertGroupToSignalList reads
                        // it to choose the position.
                        parentItem.MinChildID = signalItem.ID;
                        this.InsertGroupToSignalList(parentItem);
                    }
                    else
                    {
                        // An empty group has no member ID to sort by, so it goes to index 0.
                        SignalList.Insert(0, parentItem);
                    }
                }
                else if (signalItem != null)
                {
                    parentItem = GroupNameItemMapping[name];

                    // A new member with a smaller ID lowers the group's sort key. The group is
                    // then taken out and reinserted to keep groups ordered by MinChildID.
                    if (signalItem.ID < parentItem.MinChildID)
                    {
                        parentItem.MinChildID = signalItem.ID;

                        // Removed first so the reinsert below does not leave the group in the list
                        // twice.
                        if (SignalList.Contains(parentItem))
                        {
                            SignalList.Remove(parentItem);
                        }
                        this.InsertGroupToSignalList(parentItem);
                    }
                }

                // Skipped when the group already existed and signalItem is null, since parentItem
                // is still null in that case.
                if (signalItem != null && parentItem != null)
                {
                    if (string.IsNullOrEmpty(signalItem.GroupName))
                    {
                        if (SignalList.Contains(signalItem))
                        {
                            SignalList.Remove(signalItem);
                        }
                    }
                    else
                    {
                        if (this.GroupNameItemMapping.ContainsKey(signalItem.GroupName))
                        {
                            var parent = GroupNameItemMapping[signalItem.GroupName];

                            if (parent.Children.Contains(signalItem))
                            {
                                parent.Children.Remove(signalItem);
                            }
                        }
                    }

                    signalItem.GroupName = name;
                    signalItem.ParentID = parentItem.ID;

                    //组下面的通道项一起修改GroupName
                    foreach (var child in signalItem.Children)
                    {
                        child.GroupName = name;
                    }

                    if (signalItem.ID < parentItem.MinChildID)
                    {
                        parentItem.MinChildID = signalItem.ID;
                    }

                    parentItem.Children.Add(signalItem);

                    //存数据库
                    if (AthenaIIData.SignalInfoList.ContainsKey(signalItem.ID))
                    {
                        // The cached SignalInfo is changed in place before sending, so the cache
                        // shows the new group before the service replies.
                        SignalInfo info = AthenaIIData.SignalInfoList[signalItem.ID];
                        info.GroupName = name;
                        
                        AthenaIIService.SetSignalListInfo(new List<SignalInfo>() { info });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public void InsertGroupToSignalList(SignalListItem groupItem)
        {
            // insertPos counts group items whose MinChildID is not larger than the new group's,
            // stopping at the first larger one. Non-group items are skipped without counting, so
            // the result is an index among groups; it equals the list index while all groups sit
            // at the top. Example: with group keys 2 and 7 and a new key 5, the first group counts
            // (1) and the second breaks the loop, so the insert is at index 1. An equal key places
            // the new group after the existing one.
            int insertPos = 0;
            foreach (SignalListItem item in SignalList)
            {
                if (item.Type == AthenaII_SubType.GROUP)
                {
                    if (groupItem.MinChildID < item.MinChildID)
                    {
                        break;
                    }

                    insertPos++;
                }
            }

            SignalList.Insert(insertPos, groupItem);
        }

        // 手动切换语言时
        public void ManualChangeLaguage()
        {
            // The signal tree is rebuilt so that fallback names built from the localized resource
            // come out in the new language. Nothing happens before a view is attached.
            if (this.ViewDialog != null)
            {
                InitSignalList();
                this.ViewDialog.ManualChangeLaguage();
            }
        }


        // 更新开窗的信号信息
        public void UpdateWindowsSignalInfos()
        {
            // Forwards to the view and has no effect before Init attaches one.
            if (this.ViewDialog != null)
            {
                this.ViewDialog.UpdateWindowsSignalInfos();
            }
        }
        public void ApplyCruise(OSDCruiseListItem cruiseItem, bool isApply)
        {
            // Outcomes by state: a running cruise with isApply false is sent stop. A cruise that
            // is not running, with isApply true, first stops whichever listed cruise is running
            // and then starts itself. The other two combinations send nothing. The first argument
            // is the screen ID, and IsRunning changes only when the OSD list is refreshed from the
            // cache.
            if (cruiseItem != null)
            {
                // Stop
                if (cruiseItem.IsRunning == true && isApply == false)
                {
                    AthenaIIService.ApplyOSDCruise(ID, cruiseItem.ID, "stop");
                }

                // 正在运行中的巡查项不可被开启
                if (cruiseItem.IsRunning == false)
                {
                    if (isApply)
                    {
                        // Only the first running item found is stopped. The start request follows
                        // at once, without waiting for the stop reply.
                        OSDCruiseListItem runningCruiseItem = GetCruiseItemRunning();

                        if (runningCruiseItem != null)
                        {
                            AthenaIIService.ApplyOSDCruise(ID, runningCruiseItem.ID, "stop");
                        }

                        AthenaIIService.ApplyOSDCruise(ID, cruiseItem.ID, "start");
                    }
                }
            }
        }

        public void DeleteCruise(OSDCruiseListItem cruiseItem)
        {
            // cruiseItem must not be null. The OSD list is not changed here.
            AthenaIIService.DeleteOSDCruise(ID, cruiseItem.ID);
        }

        private OSDCruiseListItem GetCruiseItemRunning()
        {
            // Returns the first item flagged IsRunning, or null when none is.
            foreach (OSDCruiseListItem item in this.OSDCruiseList)
            {
                if (item.IsRunning) { return item; }
            }

            return null;
        }

        // 开始预览(监听预览图像数据的线程键值IsDrawPreivew = true)
        public void StartPreivew()
        {
            // The order matters. StopPreview runs first to end any earlier session and clear the
            // images. The flag is then raised before the drawing thread starts, so the new loop's
            // condition is already true at its first check.
            try
            {
                // 先停止流程线程 中断预览图像数据的线程
                this.StopPreview();

                this.IsDrawPreivew = true;

                this.PreviewThread = new Thread(this.DrawPreviewImage);
                // A background thread does not keep the process alive at exit.
                this.PreviewThread.IsBackground = true;
                this.PreviewThread.Start();

                // Collects every cached signal ID, but the list is sent only in per-signal mode.
                // In IsAllPreview mode a single screen-level start command is used instead.
                List<int> signalIDList = new List<int>();
                foreach (int id in AthenaIIData.SignalInfoList.Keys)
                {
                    signalIDList.Add(id);
                }

                if (AthenaIIService.IsAllPreview)
                {
                    AthenaIIService.SetPreview(this.ID, "start");
                }
                else
                {
                    AthenaIIService.StartPreview(this.ID, signalIDList);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        // 暂停预览
        public void PausePreview()
        {
            // The drawing thread keeps running but stops popping frames. Frames stay in
            // AthenaIIData's receive queue and the images on screen freeze until ResumePreview.
            this.IsPausePreview = true;
        }

        // 还原预览
        public void ResumePreview()
        {
            this.IsPausePreview = false;
        }

        // 停止预览(监听预览图像数据的线程键值IsDrawPreivew = false)
        public void StopPreview()
        {
            // Clearing the flag ends the drawing loop at its next check. The thread is not joined,
            // and the reference is dropped below while it may still be finishing its current pass.
            this.IsDrawPreivew = false;

            if (AthenaIIService.IsAllPreview)
            {
                // Mirrors the start path: a screen-level stop in IsAllPreview mode, otherwise the
                // per-screen stop call.
                AthenaIIService.SetPreview(this.ID, "stop");
            }
            else
            {
                AthenaIIService.StopPreivew(this.ID);
            }

            this.PreviewThread = null;

            this.ClearPreviewImage();
        }

        // 设置大流
        public void SetBigPreview(int id)
        {
            // id is passed through as given; it is not this page's screen ID.
            AthenaIIService.SetBigPreview(id);
        }

        // 设置小流
        public void SetSmallPreview(int id)
        {
            AthenaIIService.SetSmallPreivew(id);
        }

        // 设置预览按钮响应时间
        public void SetPreviewBtnEnabled()
        {
            // Disables the preview checkbox and arms a one-shot timer. Its due time is 3000 ms and
            // its period is Timeout.Infinite, so the callback runs once on a thread-pool thread.
            // The field keeps the timer referenced until then.
            this.PreviewCheckIsEnabled = false;
            this.PreviewBtnTimer = new Timer(this.PreviewBtnEnabledCallback, null, 3000, Timeout.Infinite);
        }

        public void PreviewBtnEnabledCallback(object sender)
        {
            // The timer is disposed and the field cleared before the checkbox is re-enabled, so
            // the one-shot timer is released after its single run.
            if (this.PreviewBtnTimer != null)
            {
                this.PreviewBtnTimer.Dispose();
                this.PreviewBtnTimer = null;
            }

            this.PreviewCheckIsEnabled = true;
        }

        #region Athena 相关
        private void AthenaIIService_OnQueryScreenDetailInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            // First link of the load chain: only a successful reply for this screen moves on to
            // the pre-operate query.
            if (screenID == this.ID && isSuccess == true)
            {
                AthenaIIService.GetScreenPreOperate(this.ID);
            }
        }

        private void AthenaIIService_OnQueryScreenPreOperateComplete(bool isSuccess, int screenID, string errMsg)
        {
            // The screen filter keeps other pages' replies from advancing this page's chain. Both
            // branches issue the same scene list request.
            if (screenID == this.ID)
            {
                if (isSuccess == true)
                {
                    AthenaIIService.QuerySceneListInfo(this.ID);
                }
                else
                {
                    // 还是要继续查询
                    AthenaIIService.QuerySceneListInfo(this.ID);
                }
            }
        }
        private void AthenaIIService_OnQuerySceneListInfoComplate(bool isSuccess, int screenID, string errMsg)
        {
            // A failed scene list query stops the chain here.
            if (screenID == this.ID && isSuccess == true)
            {
                AthenaIIService.QueryCruiseListInfo(this.ID);
            }
        }

        private void AthenaIIService_OnQueryCruiseListInfoComplate(bool isSuccess, int screenID, string errMsg)
        {
            // Only the screen ID matters here; both outcomes request the screen windows.
            if (screenID == this.ID)
            {
                if (isSuccess == true)
                {
                    AthenaIIService.QueryScreenWindows(this.ID);
                }
                else
                {
                    // 还是要继续查询
                    AthenaIIService.QueryScreenWindows(this.ID);
                }
            }
        }

        private void AthenaIIService_OnQueryScreenWindowsComplete(bool isSuccess, int screenID, string errMsg)
        {
            // The logical-name request is queued on the UI dispatcher instead of being sent from
            // the event's thread. A failed windows query sends nothing.
            if (screenID == this.ID)
            {
                if (isSuccess == true)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        AthenaIIService.QueryLogicalNameInfos(this.ID);
                    }));
                }
            }
        }

        private void AthenaIIService_OnQueryScreenNamesComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Continues with the input card query, passing -1 as the first argument.
            if (screenID == this.ID)
            {
                if (isSuccess == true)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        AthenaIIService.QueryInputCardInfo(-1, this.ID);
                    }));
                }
            }
        }

        private void AthenaIIService_OnSetScreenNamesComplete(bool isSuccess, int screenID, int logicalID, string errMsg)
        {
            // On success, the view gets a one-entry map from logicalID to the text carried in the
            // errMsg argument, placed as that window's name.
            if (screenID == ID)
            {
                if (isSuccess == true)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            Dictionary<int, string> idNameMapping = new Dictionary<int, string>();
                            idNameMapping.Add(logicalID, errMsg);
                            this.ViewDialog.ModifyWindowLogicalNameResponse(idNameMapping);
                        }
                    }));
                }
            }
        }

        private void AthenaIIService_OnQueryInputCardInfoComplete(bool isSuccess, int slotID, int screenID, string errMsg)
        {
            // slotID is not used. Any successful input card reply for this screen moves on to the
            // camera list query.
            if (screenID == ID)
            {
                if (isSuccess == true)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        AthenaIIService.QueryCameraList(this.ID);
                    }));
                }
            }
        }

        private void AthenaIIService_OnQueryCameraListComplete(bool isSuccess, int senderID, string errMsg)
        {
            // Neither senderID nor the result is checked. Every camera list reply makes this page
            // request all OSD cruises for its own screen, with -1 as the third argument.
            if (isSuccess )
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AthenaIIService.QueryOSDCruise(this.ID, AthenaIIOSDCruiseQueryType.QueryAll, -1);
                }));

            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AthenaIIService.QueryOSDCruise(this.ID, AthenaIIOSDCruiseQueryType.QueryAll, -1);
                }));
            }
        }

        private void AthenaIIService_OnQueryOSDCruiseComplete(bool isSuccess, int senderID, int paramInt, string errorMsg)
        {
            // Last link of the load chain. The first reply for this screen, success or failure,
            // runs InitViewModel once and then requests the preview list; the OSD list is filled
            // only on success. Both steps run inside one dispatcher callback, so InitViewModel
            // finishes before InitOSDCruiseList reads the cache.
            if (senderID == this.ID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!this.IsInited)
                        {
                            this.InitViewModel();
                            //订阅apollo预览信息列表
                            AthenaIIService.QueryApolloSignalPreviewListInfo();
                        }

                        this.InitOSDCruiseList();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!this.IsInited)
                        {
                            this.InitViewModel();
                            //订阅apollo预览信息列表
                            AthenaIIService.QueryApolloSignalPreviewListInfo();
                        }
                    }));
                }
            }
        }

        public void AthenaIIService_OnAddCameraNodeComplete(bool isSuccess, int screenID, string errMsg)
        {
            // The tree is rebuilt from the cache for both outcomes.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (isSuccess)
                {
                    this.InitCameraList();
                }
                else
                {
                    this.InitCameraList();
                }
            }));
        }

        private void AthenaIIService_OnDeleteCameraNodeComplete(bool isSuccess, int senderID, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.InitCameraList();
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.InitCameraList();
                }));
            }
        }

        private void AthenaIIService_OnClearCameraNodeComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Unlike add and delete, a failed clear leaves the tree as it is and shows the error
            // text in the view.
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.InitCameraList();
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.ViewDialog != null)
                    {
                        this.ViewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        private void AthenaIIService_OnNotifyCameraInfoComplete(bool isSuccess, int senderID, string errMsg)
        {
            // The tree is rebuilt first and the window signal info refreshed second, both on the
            // UI dispatcher. Neither the result nor senderID is checked.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.InitCameraList();

                if(this.ViewDialog != null)
                {
                    this.ViewDialog.UpdateWindowsSignalInfos();
                }
            }));
        }

        private void AthenaIIService_OnOperateScreenComplete(object sernder, OperateScreenEventArgs args)
        {
            // Sends each window-operation reply for this screen to the matching view method. Open,
            // close, close-all and z-order replies are forwarded only on success. Modify-window
            // and modify-signal replies are forwarded for both outcomes, together with the success
            // flag. Other operation types are ignored.
            switch (args.Type)
            {
                case ScreenOperationType.OpenWindow:
                    {
                        if (args.IsSuccess && args.ScreenID == this.ID)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.ViewDialog.OpenNewWindowResponse(args.WinInfo);
                            }));

                        }
                    }
                    break;
                case ScreenOperationType.CloseWindow:
                    {
                        if (args.IsSuccess && args.ScreenID == this.ID)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.ViewDialog.CloseWindowResponse(args.WinInfo);
                            }));

                        }
                    }
                    break;
                case ScreenOperationType.CloseAllWindows:
                    {
                        if (args.IsSuccess && args.ScreenID == this.ID)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.ViewDialog.CloseAllWindowsResponse();
                            }));

                        }
                    }
                    break;
                case ScreenOperationType.ModifyWindow:
                    {
                        if (args.ScreenID == this.ID)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.ViewDialog.ModifyWindowParamResponse(args.IsSuccess, args.WinInfo);
                            }));
                        }
                    }
                    break;
                case ScreenOperationType.ModifyZIndex:
                    {
                        if (args.IsSuccess && args.ScreenID == this.ID)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.ViewDialog.ModifyWindowZIndexResponse(args.WinInfo.ID,args.ZIndexCmd);
                            }));
                        }
                    }
                    break;
                case ScreenOperationType.ModifyWinSignal:
                    {
                        if (args.ScreenID == this.ID)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.ViewDialog.ModifyWindowSignalResponse(args.IsSuccess, args.WinInfo);
                            }));
                        }
                    }
                    break;
            }
        }

        private void AthenaIIService_OnDeleteSceneInfoComplate(bool isSuccess, object sceneID, string errMsg)
        {
            // sceneID arrives as object and is unboxed to int inside the dispatched action.
            // Unboxing throws InvalidCastException if it is not a boxed int.
            if (isSuccess == true)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    int id = (int)sceneID;

                    foreach (var scene in this.SceneList)
                    {
                        if (scene.ID == id)
                        {
                            // The loop must break right after Remove. Changing an
                            // ObservableCollection while enumerating it makes the next step of the
                            // foreach throw InvalidOperationException.
                            this.SceneList.Remove(scene);
                            break;
                        }
                    }
                }));
            }
        }

        private void AthenaIIService_OnQuerySceneDetailInfoComplate(bool isSuccess, int sceneID, string errMsg)
        {
            // No screen filter: any scene detail reply updates the matching scene if this page
            // lists it. IsUpdated is set along with the new name and image.
            if (isSuccess == true)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(sceneID))
                    {
                        SceneInfo info = AthenaIIData.SceneIDSceneInfoMapping[sceneID];

                        foreach (var scene in this.SceneList)
                        {
                            if (scene.ID == sceneID)
                            {
                                scene.Name = info.Name;
                                scene.IsUpdated = true;
                                scene.ImageData = info.ImageData;
                                break;
                            }
                        }
                    }
                }));

            }
        }

        // 修改屏幕属性
        
        private void AthenaIIService_OnSetScreenInfoComplete(object sender, SetScreenInfoEventArgs args)
        {
            // After this screen's properties change successfully, this page's tab is removed by
            // URI through the ScreenManagerViewModel singleton. The screen info is read from the
            // event before dispatching.
            if (args.ScreenID == this.ID)
            {
                if (args.IsSuccess)
                {
                    ScreenInfo info = args.ScreenInfomation;

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ScreenManagerViewModel.GetInstance().RemoveTabItemFromView(info.URI);
                    }));
                }
            }
        }

        private void AthenaIIService_OnApplySceneComplate(bool isSuccess, object screenID, string errMsg)
        {
            // screenID arrives as object and is unboxed to int. The comparison reads
            // ScreenInfomation, so this handler expects Init to have run.
            int screen_id = (int)screenID;

            if (screen_id == this.ScreenInfomation.ID)
            {
                // Only failures reach the user, as a message dialog; a success needs no change on
                // this page.
                if (isSuccess == false)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }));

                }
            }
        }

        private void AthenaIIService_OnApplyCruiseComplate(bool isSuccess, object screenID, string errMsg)
        {
            int screen_id = (int)screenID;

            if (screen_id == this.ScreenInfomation.ID)
            {
                if (isSuccess == false)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }

                    }));

                }
            }
        }

        private void AthenaIIService_OnStopCruiseComplate(bool isSuccess, object screenID, string errMsg)
        {
            int screen_id = (int)screenID;

            if (screen_id == this.ScreenInfomation.ID)
            {
                if (isSuccess == false)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }

                    }));

                }
            }
        }
        private void AthenaIIService_OnDeleteCruiseComplate(bool isSuccess, int screenID, int cruiseID, string errMsg)
        {
            // On success, the first cruise with the given ID is removed. If none matches,
            // Remove(null) returns false and the list is unchanged.
            if (screenID == this.ScreenInfomation.ID)
            {
                if (isSuccess == false)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }

                    }));

                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CruiseListItem removeItem = null;
                        foreach (CruiseListItem item in this.CruiseList)
                        {
                            if (item.ID == cruiseID)
                            {
                                removeItem = item;
                                break;
                            }
                        }

                        this.CruiseList.Remove(removeItem);

                    }));
                }
            }
        }

        private void AthenaIIService_OnUpdateCruiseStatusComplate(int screenID, int cruiseID, bool isStart)
        {
            // When a start arrives, any other running item is reset, so this update leaves at most
            // one running cruise. Example: with items 1 (running) and 2, a start for 2 sets 1 to
            // false and 2 to true. A stop changes only the named cruise.
            if (screenID == this.ScreenInfomation.ID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (CruiseListItem item in this.CruiseList)
                    {
                        if (isStart && item.IsRunning && item.ID != cruiseID)
                        {
                            item.IsRunning = false;
                        }

                        if (item.ID == cruiseID)
                        {
                            item.IsRunning = isStart;
                        }
                    }
                }));
            }
        }

        private void AthenaIIService_OnSetScreenPreOperateComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Not dispatched. It assigns the cached state back through the setter, which sends no
            // request because the cache now matches.
            if (screenID == this.ID)
            {
                if (isSuccess == true)
                {
                    this.PreOperateIsChecked = AthenaIIData.ScreenIDScreenInfoMapping[screenID].IsPreOperate;
                }
            }
        }


        private void AthenaIIService_OnNotifyInputcardStateComplete(List<SignalInfo> modifySignalList)
        {
            // The patch runs on the UI dispatcher because it edits bound collections. A null list
            // triggers a full rebuild inside UpdateSignalList.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => 
            {
                this.UpdateSignalList(modifySignalList);
            }));
        }
        #endregion

        private void AthenaIIService_OnNotifyLogicalNameMappingComplete(int screenID)
        {
            // screenID is not compared. The view receives the whole mapping held in
            // ScreenInfomation, provided the view, the screen info and the map are all present.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (ViewDialog != null && ScreenInfomation != null && ScreenInfomation.ScreenItemIDNameMapping != null)
                    {
                        this.ViewDialog.ModifyWindowLogicalNameResponse(ScreenInfomation.ScreenItemIDNameMapping);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }));
        }

        // 清屏
        private void ClearPreviewImage()
        {
            // Drops every preview bitmap in DownSignalList, then raises the static clear event
            // with this screen's ID. StopPreview calls it on whatever thread StopPreview runs on.
            foreach (SignalListItem item in this.DownSignalList)
            {
                item.ImageData = null;
            }

            if (OnNotifyClearWindowImageEvent != null && ScreenInfomation != null)
            {
                OnNotifyClearWindowImageEvent(this.ScreenInfomation.ID);
            }
        }

        // 拿预览图像的数据并绘制
        private void DrawPreviewImage()
        {
            // The loop runs only while IsDrawPreivew is true. StopPreview clears that flag, and
            // the clear event after the loop then fires.
            while (IsDrawPreivew)
            {
                // The 1 ms sleep on each pass keeps the loop from spinning a core while the queue
                // is empty.
                Thread.Sleep(1);
                
                try
                {
                    //从接受队列拿图片
                    if (IsPausePreview == false)
                    {
                        // One frame is taken per pass. It is consumed even when no list item
                        // matches it.
                        ChannelImageInfo info = AthenaIIData.PopReceiveQueue();
                        if (info != null)
                        {
                            // Finds the item the frame belongs to. A sub-channel frame matches the
                            // item whose preview info has chnPos equal to the frame's ChannelID;
                            // any other frame matches the item whose ID equals ChannelID. Items
                            // that do not match are skipped, and the break after drawing means one
                            // frame updates at most one item.
                            foreach (SignalListItem item in this.DownSignalList)
                            {

                                   
                                SignalPreviewInfo previewInfo =null;
                                if (AthenaIIData.SignalIDSignalPreviewInfoMapping.ContainsKey(item.ID))
                                {
                                    previewInfo = AthenaIIData.SignalIDSignalPreviewInfoMapping[item.ID];
                                }

                                int subPosX = 0;
                                int subPosY = 0;
                                int width = 0;
                                int height = 0;
                                bool isSubImg = false;
                                // Example: a sub-channel frame with ChannelID 3 goes to the first
                                // item whose preview info has chnPos 3, even if that item's own ID
                                // is different.
                                if (info.ImageType == (int)ImageType.ImageType_SubChannel && previewInfo != null && info.ChannelID == previewInfo.chnPos)
                                {
                                    isSubImg = true;
                                }
                                else
                                {
                                    if (info.ImageType != (int)ImageType.ImageType_SubChannel && info.ChannelID == item.ID)
                                    { 
                                        isSubImg = false;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                try
                                {
                                    // The frame bytes are decoded as an encoded image and only the
                                    // first frame is used. A decode error is logged and ends the
                                    // search for this frame.
                                    var img = BitmapDecoder.Create(new MemoryStream(info.ImageDatas), BitmapCreateOptions.None, BitmapCacheOption.Default);
                                    var f = img.Frames[0];

                                    //取得格式
                                    double dpix = f.DpiX;
                                    double dpiy = f.DpiY;
                                    var format = f.Format;
                                    var palette = f.Palette;

                                    // A sub-channel frame copies only the rectangle given by the
                                    // preview info; other frames copy the whole image. The
                                    // rectangle must lie inside the decoded frame, or CopyPixels
                                    // throws and the inner catch logs it.
                                    if(isSubImg)
                                    {
                                        //提取兴趣区域并读取到缓冲区
                                        subPosX = (int)previewInfo.XPos;
                                        subPosY = (int)previewInfo.YPos;
                                        width = (int)previewInfo.Width;
                                        height = (int)previewInfo.Height;

                                    }
                                    else
                                    {
                                        subPosX = 0;
                                        subPosY = 0;
                                        width = f.PixelWidth;
                                        height = f.PixelHeight;

                                    }

                                    // Bytes per row. Example: a 32-bit format at width 1920 gives
                                    // 32 * 1920 / 8 = 7680 bytes, so a height of 1080 needs an
                                    // 8,294,400-byte buffer.
                                    int stride = format.BitsPerPixel * width / 8;
                                    var region = new System.Windows.Int32Rect(subPosX, subPosY, width, height);

                                    byte[] data = new byte[region.Height * stride];
                                    f.CopyPixels(region, data, stride, 0);

                                    // Invoke blocks this worker until the UI thread has written
                                    // the pixels. Frames therefore reach the UI one at a time, and
                                    // the next pop waits for this write.
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        //尺寸相等则覆写
                                        if (item.ImageData != null && item.ImageData.Width == width && item.ImageData.Height == height)
                                        {
                                            // Reusing the existing WriteableBitmap when the size
                                            // is unchanged avoids allocating a new bitmap for
                                            // every frame.
                                            item.ImageData.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), data, stride, 0);
                                        }
                                        else
                                        {
                                            //尺寸不相等则新建
                                            item.ImageData = new System.Windows.Media.Imaging.WriteableBitmap(width, height, dpix, dpiy, format, palette);
                                            // The new bitmap takes the frame's DPI, pixel format
                                            // and palette, so the copied bytes and the stride
                                            // match its layout.
                                            item.ImageData.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), data, stride, 0);
                                        }
                                    }));

                                    //触发通知更新窗口里的预览图像
                                    if (OnNotifyWindowImageEvent != null && ScreenInfomation != null)
                                    {
                                        // Subscribers get the whole decoded frame plus the frame's
                                        // ChannelID and image type. The region copied above only
                                        // feeds the list item.
                                        OnNotifyWindowImageEvent(this.ScreenInfomation.ID, item.ID, f,info.ChannelID,info.ImageType);
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    logger.Error(ex.Message, ex);
                                    break;
                                }

                            }

                        }
                    }


                }
                catch (Exception e)
                {
                    // Errors outside the per-item decode are logged, and the loop continues with
                    // its next pass.
                    logger.Error(e.Message, e);
                }
            }

            if (OnNotifyClearWindowImageEvent != null && ScreenInfomation != null)
            {
                OnNotifyClearWindowImageEvent(this.ScreenInfomation.ID);
            }
        }

        public void SetClearPreviewImage()
        {
            // Raises the clear event once, about 1000 ms after the call, on a thread-pool thread.
            // The field keeps the one-shot timer referenced until the callback disposes it.
            this.ClearPreviewTimer = new Timer(this.ClearPreviewImageCallback, null, 1000, Timeout.Infinite);
        }

        public void ClearPreviewImageCallback(object sender)
        {
            if (this.ClearPreviewTimer != null)
            {
                this.ClearPreviewTimer.Dispose();
                this.ClearPreviewTimer = null;
            }

            if (OnNotifyClearWindowImageEvent != null && ScreenInfomation != null)
            {
                OnNotifyClearWindowImageEvent(this.ScreenInfomation.ID);
            }
        }

        #region regist event process
        /// <summary>
        /// The events are static, so every page instance raises through the same invocation list,
        /// and subscribers get the screen ID to tell pages apart. frame is the whole decoded image,
        /// imagePos carries the frame's ChannelID, and imageType its image type.
        /// </summary>
        public delegate void NotifyWindowImageHandler(int screenID, int channelID, BitmapFrame frame,int imagePos,int imageType);
        public static event NotifyWindowImageHandler OnNotifyWindowImageEvent;

        public delegate void NotifyClearWindowImageHandler(int screenID);
        /// <summary>
        /// Raised by ClearPreviewImage, by the drawing loop when it exits, and by the delayed clear
        /// timer, each time with the page's screen ID.
        /// </summary>
        public static event NotifyClearWindowImageHandler OnNotifyClearWindowImageEvent;
       
        #endregion

        private void AthenaIIService_OnUpdateOSDCruiseComplete(bool isSuccess, int senderID, int num, string errorMsg)
        {
            // The service reports 2-5, never these values, so every add, delete, edit, start and
            // stop reply reaches the list refresh below; nothing else refreshes the OSD cruises.
            if (num == (int)AthenaIIOSDCruiseControlType.Stop ||
                num == (int)AthenaIIOSDCruiseControlType.Delete)
            {
                return;
            }

            // Replies for other screens are ignored. Success rebuilds the OSD list from
            // AthenaIIData; failure shows the service's error text in the view.
            if (ID == senderID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.InitOSDCruiseList();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errorMsg);
                        }

                    }));
                }
            }
        }
        /// <summary>
        /// The current drawing thread. StopPreview drops this reference without joining the thread.
        /// </summary>
        private Thread PreviewThread;
        /// <summary>
        /// Loop condition of DrawPreviewImage. StartPreivew and StopPreview write it on the
        /// caller's thread, and the drawing thread reads it.
        /// </summary>
        private bool IsDrawPreivew = false;
        /// <summary>
        /// Checked on each pass of the drawing loop; while it is true, no frames are popped.
        /// </summary>
        private bool IsPausePreview = false;
        /// <summary>
        /// Set at the end of InitViewModel. The OSD cruise reply handler reads it so that
        /// InitViewModel runs only once.
        /// </summary>
        private bool IsInited = false;

        /// <summary>
        /// One-shot timers are kept in fields so they stay referenced until their callbacks dispose
        /// them.
        /// </summary>
        private Timer PreviewBtnTimer = null;
        private Timer ClearPreviewTimer = null;


        #region Logger
        #region private property
        /// <summary>
        /// A single static logger shared by all instances, named after this type through
        /// reflection.
        /// </summary>
        private static ValtanoLogger logger =
            new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
       #endregion
    }
}
