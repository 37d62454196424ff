/*
 * Drives one screen-wall page. It copies screen, scene and signal data from the shared
 * AthenaIIData store into bindable collections, and streams preview images into the signal items.
 * The constructor subscribes to static AthenaIIService events. Init then records the view and
 * screen ID and starts a chain of queries: each completion handler, filtered by that ID, issues
 * the next request, until the display-info reply runs InitViewModel on the UI thread. Setting
 * PreviewIsChecked starts or stops a background loop that decodes queued frames, crops them per
 * signal, writes them into DownSignalList items and raises the static image event. Clear must run
 * when the page closes, because it detaches every handler the constructor attached and resets the
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.Views;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    public class ApolloScreenPageViewModel : BindableBase
    {
        /// <summary>
        /// One logger shared by every instance, tagged with this class as the declaring type.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Carries a cropped frame as raw pixel rows plus the geometry a subscriber needs to build
        /// its own bitmap. The stride is the byte length of a full decoded source row, not of the
        /// cropped width, so subscribers must use it as given.
        /// </summary>
        public delegate void NotifyWindowImageHandler(int screenID, int channelID, int width, int height, byte[] data, int stride,
             double dpix, double dpiy, PixelFormat format, BitmapPalette palette);
        public delegate void NotifyClearWindowImageHandler(int screenID);
        public delegate void NotifySignalChangedHandler();

        /// <summary>
        /// These events are static, so every subscriber receives images from every page instance
        /// and tells them apart by the screen ID argument. The image event is raised on the preview
        /// worker thread, not on the UI thread.
        /// </summary>
        public static event NotifyWindowImageHandler OnNotifyWindowImageEvent;
        /// <summary>
        /// Raised from ClearPreviewImage on the thread that stops the preview, and from the clear
        /// timer callback on a thread-pool thread.
        /// </summary>
        public static event NotifyClearWindowImageHandler OnNotifyClearWindowImageEvent;
        /// <summary>
        /// Raised at the end of UpdateSignalList, which this class only reaches through the
        /// dispatcher, so subscribers run on the UI thread.
        /// </summary>
        public static event NotifySignalChangedHandler OnNotifySignalChangedEvent;

        /// <summary>
        /// Maps a group name to the synthetic group node shown in SignalList. It is rebuilt by
        /// InitSignalList and RefreshSignalList, extended by AddSignalGroup and emptied by Clear.
        /// Group node IDs come from 1000 plus the map's count at creation, so the first group is
        /// 1000 and the second 1001.
        /// </summary>
        public Dictionary<string, SignalListItem> GroupNameItemMapping = new Dictionary<string, SignalListItem>();

        /// <summary>
        /// 上行通道列表
        /// </summary>
        private ObservableCollection<SignalListItem> signalList = new ObservableCollection<SignalListItem>();
        /// <summary>
        /// Tree for the signal view: group nodes at the top level with their signals as Children,
        /// followed by the ungrouped signals. InsertGroupToSignalList depends on groups coming
        /// before ungrouped items.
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
                OnPropertyChanged("SignalList");
            }
        }

        /// <summary>
        /// 下行通道列表
        /// </summary>
        private ObservableCollection<SignalListItem> downSignalList = new ObservableCollection<SignalListItem>();
        /// <summary>
        /// Flat list of signal items, grouped or not, without the group nodes. The preview loops
        /// match incoming frames to these items by PortID and write into their ImageData. In 320
        /// mode InitDownEchoList replaces the contents with the 320 preview signals.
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
                OnPropertyChanged("DownSignalList");
            }
        }

        /// <summary>
        /// 场景列表
        /// </summary>
        private ObservableCollection<SceneListItem> sceneList = new ObservableCollection<SceneListItem>();
        public ObservableCollection<SceneListItem> SceneList
        {
            get
            {
                return sceneList;
            }
            set
            {
                sceneList = value;
                OnPropertyChanged("SceneList");
            }
        }

        /// <summary>
        /// 轮巡列表
        /// </summary>
        private ObservableCollection<CruiseListItem> cruiseList = new ObservableCollection<CruiseListItem>();
        public ObservableCollection<CruiseListItem> CruiseList
        {
            get
            {
                return cruiseList;
            }
            set
            {
                cruiseList = value;
                OnPropertyChanged("CruiseList");
            }
        }

        /// <summary>
        /// 当前选中的通道
        /// </summary>
        private SignalListItem currentSignalItem = null;
        /// <summary>
        /// Plain bindable slot for the selected signal. This class only resets it to null in Clear.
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
                OnPropertyChanged("CurrentSignalItem");
            }
        }

        /// <summary>
        /// 是否是320回显
        /// </summary>
        private bool is320Echo = false;
        /// <summary>
        /// Chosen once in Init. It decides which preview start and stop pair the PreviewIsChecked
        /// setter and Clear call, and whether InitDownEchoList replaces DownSignalList.
        /// </summary>
        public bool Is320Echo
        {
            get
            {
                return is320Echo;
            }
            set
            {
                is320Echo = value;
                OnPropertyChanged("Is320Echo");
            }
        }

        /// <summary>
        /// screen manager 唯一 ID : spvID
        /// </summary>
        private int id = -1;
        /// <summary>
        /// Stays -1 until Init and returns to -1 in Clear. The query handlers compare incoming
        /// screen IDs with this value, so after Clear they ignore replies for the old screen.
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
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// screen wall horizontal number
        /// </summary>
        private int horizontalNumber = 3; //两行3列排列
        /// <summary>
        /// Column count of the wall, 3 by default. InitViewModel divides by it, so it must not be
        /// zero when the display-info reply arrives. Every assignment asks the view to recompute
        /// the wall size once the view is attached.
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
                OnPropertyChanged("HorizontalNumber");

                if (viewDialog != null)
                {
                    viewDialog.InitScreenWallSize();
                }
            }
        }

        /// <summary>
        /// screen wall vertical number
        /// </summary>
        private int verticalNumber = 0;
        /// <summary>
        /// Derived in InitViewModel as the row count needed to hold every physical output at
        /// HorizontalNumber per row.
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
                OnPropertyChanged("VerticalNumber");

                if (viewDialog != null)
                {
                    viewDialog.InitScreenWallSize();
                }
            }
        }

        /// <summary>
        /// screen wall pixel horizontal number
        /// </summary>
        private double horizontalPixel = 0;
        /// <summary>
        /// Every assignment triggers a wall-size recalculation in the attached view, so
        /// InitViewModel causes one relayout per dimension it sets.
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
                OnPropertyChanged("HorizontalPixel");

                if (viewDialog != null)
                {
                    viewDialog.InitScreenWallSize();
                }
            }
        }

        /// <summary>
        /// screen wall pixel vertical number
        /// </summary>
        private double verticalPixel = 0;
        /// <summary>
        /// Set together with HorizontalPixel in InitViewModel; each assignment relayouts the
        /// attached view.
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
                OnPropertyChanged("VerticalPixel");

                if (viewDialog != null)
                {
                    viewDialog.InitScreenWallSize();
                }
            }
        }

        /// <summary>
        /// 输出物理ID列表
        /// </summary>
        private ObservableCollection<AthenaII_IOSubBoard> physicalOutputDispList = new ObservableCollection<AthenaII_IOSubBoard>();
        /// <summary>
        /// Built by InitPhysicalIDList from AthenaIIData.PhysicalIDInfoMapping, one board entry per
        /// signal, with the channel taken from the signal ID.
        /// </summary>
        public ObservableCollection<AthenaII_IOSubBoard> PhysicalOutputDispList
        {
            get
            {
                return physicalOutputDispList;
            }
            set
            {
                physicalOutputDispList = value;
                OnPropertyChanged("PhysicalOutputDispList");
            }
        }

        /// <summary>
        /// 逻辑ID对应物理ID映射, 显示大屏时再赋值
        /// </summary>
        private Dictionary<int, ApolloOutputInfo> physicalOutputList = new Dictionary<int, ApolloOutputInfo>();
        /// <summary>
        /// Keyed by physical output ID; values are the ApolloOutputInfo objects from the shared
        /// store. InitViewModel and the mapping handlers change the dictionary and its items in
        /// place. Only replacing the whole dictionary through this setter raises PropertyChanged
        /// and relayouts the wall.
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
                OnPropertyChanged("PhysicalOutputList");

                if (viewDialog != null)
                {
                    viewDialog.InitScreenWallSize();
                }
            }
        }

        /// <summary>
        /// 加载时等待控件的显示与隐藏
        /// </summary>
        Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// Visible from Init until InitViewModel finishes or the scene-list query fails, whichever
        /// comes first.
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
                OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// 分割数目
        /// </summary>
        private int splitCount = 1;
        /// <summary>
        /// Bindable split count with a default of 1. The shown methods only read and set it through
        /// binding.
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
                OnPropertyChanged("SplitCount");
            }
        }

        /// <summary>
        /// 窗口是否被选中
        /// </summary>
        private bool previewIsChecked = false;
        /// <summary>
        /// Every assignment starts or stops preview, even when the new value equals the old one,
        /// and the mode depends on Is320Echo at that moment. The toggle is then locked for three
        /// seconds by SetPreviewBtnEnabled.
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
                OnPropertyChanged("PreviewIsChecked");
                if (previewIsChecked)
                {
                    if (Is320Echo)
                    {
                        Start320Preview();
                    }
                    else
                    {
                        StartPreivew();
                    }
                }
                else
                {
                    if (Is320Echo)
                    {
                        Stop320Preview();
                    }
                    else
                    {
                        StopPreview();
                    }
                }

                SetPreviewBtnEnabled();
            }
        }

        /// <summary>
        /// Bound to the enabled state of the preview toggle. It is cleared by SetPreviewBtnEnabled
        /// and restored by the timer callback.
        /// </summary>
        private bool previewCheckIsEnabled = true;
        public bool PreviewCheckIsEnabled
        {
            get
            {
                return previewCheckIsEnabled;
            }
            set
            {
                previewCheckIsEnabled = value;
                OnPropertyChanged("PreviewCheckIsEnabled");
            }
        }

        public double Proportion { get; set; }

        public int BColor { get; set; }

        public int BWidth { get; set; }

		/// <summary>
		/// Bindable logical-to-physical ID map. This class only empties it in Clear.
		/// </summary>
		private Dictionary<int, int> logicalIDPhysicalIDMapping = new Dictionary<int, int>();
		public Dictionary<int, int> LogicalIDPhysicalIDMapping
		{
			get
			{
				return logicalIDPhysicalIDMapping;
			}
			set
			{
				logicalIDPhysicalIDMapping = value;
				OnPropertyChanged("LogicalIDPhysicalIDMapping");
			}
		}

        /// <summary>
        /// The page view set by Init. Handlers check it for null before showing dialogs or
        /// forwarding mapping and name changes.
        /// </summary>
        private ApolloScreenPage viewDialog;
        /// <summary>
        /// Set by Init. The Init* list builders return early while it is null, but the scene result
        /// handlers dereference it directly, so those handlers need Init to have run first.
        /// </summary>
        public ScreenInfo ScreenInfomation;

        /// <summary>
        /// Worker that runs the drawing loop. Stopping only clears IsDrawPreivew and drops this
        /// reference, without joining the thread.
        /// </summary>
        private Thread PreviewThread; //预览线程
        /// <summary>
        /// Shared with the worker thread: the drawing loops keep running while it is true.
        /// </summary>
        private bool IsDrawPreivew; //预览标志

        /// <summary>
        /// Attaches fifteen handlers to static service events. Because the events are static, they
        /// hold this instance until Clear detaches the same fifteen.
        /// </summary>
        public ApolloScreenPageViewModel()
        {
            AthenaIIService.OnQueryApolloSceneListInfoComplate += new QueryComplete(AthenaIIService_OnQuerySceneListInfoComplate);
            AthenaIIService.OnQueryInputCardInfoComplete += new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete += new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnQueryScreenLogicalMappingComplete += new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnQueryApolloOutput2LogicalComplete += new QueryComplete(AthenaIIService_OnQueryApolloOutput2LogicalComplete);
            AthenaIIService.OnSetApolloLogicalMappingComplete += new SetApolloLogicalMappingComplete(AthenaIIService_OnSetApolloLogicalMappingComplete);
            AthenaIIService.OnApplySceneComplate += new OperateComplate(AthenaIIService_OnApplySceneComplate);
            AthenaIIService.OnDeleteSceneInfoComplate += new OperateComplate(AthenaIIService_OnDeleteSceneInfoComplate);
            AthenaIIService.OnQuerySceneDetailInfoComplate += new QueryComplete(AthenaIIService_OnQuerySceneDetailInfoComplate);
            AthenaIIService.OnNotifyInputcardStateComplete += new NotifyInputcardStateMessageComplate(AthenaIIService_OnNotifyInputcardStateComplete);
            AthenaIIService.OnNotifyLogicalPhysicalMappingComplate += new NotifyLogicalPhysicalMappingComplate(AthenaIIService_OnNotifyLogicalPhysicalMappingComplate);
            AthenaIIService.OnModifyChannelNameComplete += new QueryComplete(AthenaIIService_OnModifyChannelNameComplete);
            AthenaIIService.OnNotifySceneComplate += new NotifySceneComplate(AthenaIIService_OnNotifySceneComplate);
            AthenaIIService.OnSaveSceneInfoComplate += new OperateComplate(AthenaIIService_OnSaveSceneInfoComplete);
            AthenaIIService.OnChangeApolloLPMappingComplete += new OperateComplate(AthenaIIService_OnChangeApolloLPMappingComplete);
        }

        #region AthenaIIService events
        private void AthenaIIService_OnQueryScreenDetailInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    //获取场景信息
                    AthenaIIService.QuerySceneListInfo(this.ID);
                }
            }
        }

        /// <summary>
        /// Step in the load chain: a successful scene-list reply for this screen asks for the
        /// signal list next. On failure the error is shown and the loading indicator hidden on the
        /// UI thread, so the page does not stay in the loading state.
        /// </summary>
        private void AthenaIIService_OnQuerySceneListInfoComplate(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    //通道信息
                    AthenaIIService.QueryApolloSignalList(this.ID);
                }
                else
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (viewDialog != null)
                        {
                            //弹出错误框，提示相应错误信息
                            viewDialog.ShowMessageDialog(errMsg);
                        }

                        LoadingVisibled = Visibility.Collapsed;
                    }));
                }
            }
        }

        private void AthenaIIService_OnQueryCruiseListInfoComplate(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QueryScreenWindows(this.ID);
                }
                else
                {
                    AthenaIIService.QueryScreenWindows(this.ID);

                }
            }
        }

        /// <summary>
        /// A successful output-to-logical reply for this screen requests the display info, passing
        /// -1 as the second argument; that reply triggers InitViewModel.
        /// </summary>
        void AthenaIIService_OnQueryApolloOutput2LogicalComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QueryApolloScreenDisplayInfo(this.ID, -1);
                }
            }
        }

        /// <summary>
        /// A successful input-card reply for this screen requests the output-to-logical input map
        /// with false as the flag; the slot ID is not used.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardInfoComplete(bool isSuccess, int slotID, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    AthenaIIService.QueryOutput2LogicalInput_Map(this.ID, false);
                }
            }
        }

        /// <summary>
        /// Final link of the load chain. InitViewModel is dispatched to the UI thread because it
        /// changes ObservableCollections that are bound to the view, and WPF does not let such
        /// collections change from another thread.
        /// </summary>
        void AthenaIIService_OnQueryApolloScreenDisplayInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        InitViewModel();
                    }));
                }
            }
        }

        private void AthenaIIService_OnQueryScreenLogicalMappingComplete(object sender, SetScreenInfoEventArgs args)
        {
            if (args.IsSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                }));
            }
        }

        #region Modify LogicalMapping
        /// <summary>
        /// Not filtered by screen ID. Each key in dic is a physical output ID and each value its
        /// new logical ID. Keys missing from PhysicalOutputList are skipped, but the full
        /// dictionary is still passed to the view. PhysicalOutputList is only updated while a view
        /// is attached.
        /// </summary>
        void AthenaIIService_OnSetApolloLogicalMappingComplete(bool isSuccess, string errMsg, Dictionary<int, int> dic)
        {
            if (isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.viewDialog != null)
                    {
                        foreach (int key in dic.Keys)
                        {
                            if (this.PhysicalOutputList.ContainsKey(key))
                            {
                                this.PhysicalOutputList[key].LogicalID = dic[key];
                            }
                        }
                        this.viewDialog.SetLogicalMappingResponse(dic);
                    }
                }));
            }
            else
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (viewDialog != null)
                    {
                        //弹出错误框，提示相应错误信息
                        viewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }
        #endregion

        /// <summary>
        /// A null list from the service makes UpdateSignalList rebuild both signal lists; otherwise
        /// only the listed signals are patched. Either way it runs on the UI thread.
        /// </summary>
        void AthenaIIService_OnNotifyInputcardStateComplete(List<SignalInfo> modifySignalList)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateSignalList(modifySignalList);
            }));
        }

        /// <summary>
        /// Pushed mapping changes get the same handling as a successful SetApolloLogicalMapping
        /// reply: matching outputs get their new LogicalID, then the whole map goes to the view.
        /// </summary>
        void AthenaIIService_OnNotifyLogicalPhysicalMappingComplate(Dictionary<int, int> dic)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.viewDialog != null)
                {
                    foreach (int key in dic.Keys)
                    {
                        if (this.PhysicalOutputList.ContainsKey(key))
                        {
                            this.PhysicalOutputList[key].LogicalID = dic[key];
                        }
                    }
                    this.viewDialog.SetLogicalMappingResponse(dic);
                }
            }));
        }

        /// <summary>
        /// Only successful renames reach the view, keyed by physical ID. The signal lists here are
        /// not renamed by this handler.
        /// </summary>
        void AthenaIIService_OnModifyChannelNameComplete(bool isSuccess, int physicalID, string name)
        {
            if (isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.viewDialog != null)
                    {
                        this.viewDialog.ModifyChannelName(physicalID, name);
                    }
                }));
            }
        }

        //通知场景信息更新
        void AthenaIIService_OnNotifySceneComplate(int sceneID, string sceneName, string method)
        {
            // Handles "add" and "del" only; any other method string is ignored. "add" inserts the
            // scene into the shared SceneIDSceneInfoMapping or renames the existing entry, then
            // appends a new list item whether or not that ID was already listed. "del" removes the
            // first list item with that ID, if any.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (method)
                {
                    case "add":

                        SceneInfo scene = new SceneInfo();
                        scene.ID = sceneID;
                        scene.Name = sceneName;
                        if (AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(scene.ID))
                        {
                            SceneInfo tempScene = AthenaIIData.SceneIDSceneInfoMapping[scene.ID];
                            tempScene.Name = scene.Name;
                        }
                        else
                        {
                            AthenaIIData.SceneIDSceneInfoMapping.Add(scene.ID, scene);
                        }

                        SceneListItem sceneItem = new SceneListItem();
                        sceneItem.ID = scene.ID;
                        sceneItem.Name = scene.Name;
                        sceneItem.ImageData = scene.ImageData;
                        this.SceneList.Add(sceneItem);
                        break;
                    case "del":
                        SceneListItem tempSceneItem = null;
                        foreach (SceneListItem item in this.SceneList)
                        {
                            if (item.ID == sceneID)
                            {
                                tempSceneItem = item;
                                break;
                            }
                        }

                        if (tempSceneItem != null && this.SceneList.Contains(tempSceneItem))
                        {
                            this.SceneList.Remove(tempSceneItem);
                        }
                        break;
                }
            }));
        }
        #endregion

        /// <summary>
        /// Init ViewModel
        /// </summary>
        /// <param name="info"></param>
        /// <param name="view"></param>
        public void Init(ScreenInfo info, ApolloScreenPage view)
        {
            // Order matters: the view and ID are set before any query goes out, because the reply
            // handlers compare against ID and use the view.
            LoadingVisibled = Visibility.Visible;
            viewDialog = view;
            this.ID = info.ID;

            BColor = ColorHelper.ConvertFromString("#FF0768C9");
            BWidth = 0;

            this.ScreenInfomation = info;

            // 320 echo mode is used unless the device scale is Scale_8U and an echo card is
            // present.
            if (AthenaIIData.AthenaIIInfo.Scale != AthenaII_ScaleType.Scale_8U || !AthenaIIService.IsEchoCardContained())
            {
                Is320Echo = true;
            }
            else
            {
                Is320Echo = false;
            }
			// Starts the load chain; the results arrive later through the subscribed events and
			// end in InitViewModel.
			AthenaIIService.QueryApolloLPMappingInfo();
            AthenaIIService.QueryApolloSceneListInfo(this.ID);
           
            // Asks for the network card IP of each 320 preview signal's port. Start320Preview
            // later uses PortIDIPInfoMapping to address these ports.
            foreach (SignalInfo item in AthenaIIData.Preview320SignalInfoList.Values)
            {
                AthenaIIService.QueryNetCardIP(item.PID);
            }
        }

        /// <summary>
        /// 查询完窗口、窗口信息、通道信息和整个信息之后初始化ViewModel
        /// </summary>
        private void InitViewModel()
        {
            // Rebuilds the output table from the shared ApolloOutputIDAndItemInfoMapping. The
            // ContainsKey check skips keys that are already present, so a repeated key does not
            // throw.
            PhysicalOutputList.Clear();

            foreach (int physicalID in AthenaIIData.ApolloOutputIDAndItemInfoMapping.Keys)
            {
                if (!PhysicalOutputList.ContainsKey(physicalID))
                {
                    PhysicalOutputList.Add(physicalID, AthenaIIData.ApolloOutputIDAndItemInfoMapping[physicalID]);
                }
            }

            // Ceiling division for the row count: 7 outputs at 3 per row gives 7 % 3 = 1, so 7 / 3
            // + 1 = 3 rows; 6 outputs gives exactly 2; no outputs gives 0.
            if (PhysicalOutputList.Count % HorizontalNumber == 0)
            {
                VerticalNumber = PhysicalOutputList.Count / HorizontalNumber;
            }
            else
            {
                VerticalNumber = PhysicalOutputList.Count / HorizontalNumber + 1;
            }

            // A fixed 192 by 108 pixel size per cell. Each setter triggers a wall relayout.
            HorizontalPixel = 192.0;
            VerticalPixel = 108.0;

            // InitDownEchoList must run after InitSignalList, because in 320 mode it clears the
            // DownSignalList that InitSignalList just filled and replaces it.
            InitPhysicalIDList();
            InitSceneList();
            InitSignalList();
            InitDownEchoList();

            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// 关闭窗口事件处理
        /// </summary>
        public void Clear()
        {
            // Preview is stopped first so that the drawing loop is told to exit and the item
            // images are cleared while DownSignalList still holds its items. PreviewIsChecked
            // itself is left unchanged.
            if (PreviewIsChecked)
            {
                if (Is320Echo)
                {
                    Stop320Preview();
                }
                else
                {
                    StopPreview();
                }
            }
            // Removal works with fresh delegate objects because delegates compare equal when their
            // target and method match. A handler added in the constructor but missing here would
            // keep this instance reachable from the static event.
            AthenaIIService.OnQueryApolloSceneListInfoComplate -= new QueryComplete(AthenaIIService_OnQuerySceneListInfoComplate);
            AthenaIIService.OnQueryInputCardInfoComplete -= new QueryComplateWithIntParam(AthenaIIService_OnQueryInputCardInfoComplete);
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete -= new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnQueryScreenLogicalMappingComplete -= new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnQueryApolloOutput2LogicalComplete -= new QueryComplete(AthenaIIService_OnQueryApolloOutput2LogicalComplete);
            AthenaIIService.OnApplySceneComplate -= new OperateComplate(AthenaIIService_OnApplySceneComplate);
            AthenaIIService.OnDeleteSceneInfoComplate -= new OperateComplate(AthenaIIService_OnDeleteSceneInfoComplate);
            AthenaIIService.OnQuerySceneDetailInfoComplate -= new QueryComplete(AthenaIIService_OnQuerySceneDetailInfoComplate);
            AthenaIIService.OnSetApolloLogicalMappingComplete -= new SetApolloLogicalMappingComplete(AthenaIIService_OnSetApolloLogicalMappingComplete);
            AthenaIIService.OnNotifyInputcardStateComplete -= new NotifyInputcardStateMessageComplate(AthenaIIService_OnNotifyInputcardStateComplete);
            AthenaIIService.OnNotifyLogicalPhysicalMappingComplate -= new NotifyLogicalPhysicalMappingComplate(AthenaIIService_OnNotifyLogicalPhysicalMappingComplate);
            AthenaIIService.OnModifyChannelNameComplete -= new QueryComplete(AthenaIIService_OnModifyChannelNameComplete);
            AthenaIIService.OnNotifySceneComplate -= new NotifySceneComplate(AthenaIIService_OnNotifySceneComplate);
            AthenaIIService.OnSaveSceneInfoComplate -= new OperateComplate(AthenaIIService_OnSaveSceneInfoComplete);
            AthenaIIService.OnChangeApolloLPMappingComplete -= new OperateComplate(AthenaIIService_OnChangeApolloLPMappingComplete);

            PhysicalOutputDispList.Clear();

            LogicalIDPhysicalIDMapping.Clear();
            GroupNameItemMapping.Clear();
            DownSignalList.Clear();
            SignalList.Clear();
            SceneList.Clear();
            CruiseList.Clear();

            CurrentSignalItem = null;
            // With ID back at -1, late replies for the old screen fail the screen-ID checks in the
            // query handlers.
            this.ID = -1;
        }

        /// <summary>
        /// 初始化输出通道显示
        /// </summary>
        private void InitPhysicalIDList()
        {
            // Contains uses the board type's equality. Under default reference equality a freshly
            // created board is never found, so every signal adds an entry.
            PhysicalOutputDispList.Clear();
            AthenaII_IOSubBoard iOSub;
            foreach (SignalInfo item in AthenaIIData.PhysicalIDInfoMapping.Values)
            {
                iOSub = new AthenaII_IOSubBoard();
                iOSub.Channel = item.ID;
                iOSub.Type = item.Type;
                if (!PhysicalOutputDispList.Contains(iOSub))
                {
                    PhysicalOutputDispList.Add(iOSub);
                }
            }
        }

        /// <summary>
        /// 初始化通道列表
        /// </summary>
        private void InitSignalList()
        {
            // Holds SignalInfoListLocker while reading SignalInfoList, so other code that takes
            // the same lock cannot change the collection during the walk. All three collections
            // are cleared and rebuilt from scratch.
            if (ScreenInfomation == null)
            {
                return;
            }

            try
            {
                lock (AthenaIIData.SignalInfoListLocker)
                {
                    SignalList.Clear();
                    DownSignalList.Clear();
                    GroupNameItemMapping.Clear();
                    List<SignalListItem> primeryItemList = new List<SignalListItem>();

                    foreach (SignalInfo signal in AthenaIIData.SignalInfoList.Values)
                    {
                        // A non-empty GroupName puts the signal under a group node. The node is
                        // created the first time its name appears, with ID 1000 plus the current
                        // group count, and takes IsValid from that first signal only. For example,
                        // groups "A" then "B" get IDs 1000 and 1001.
                        if (!string.IsNullOrEmpty(signal.GroupName))
                        {
                            if (!GroupNameItemMapping.ContainsKey(signal.GroupName))
                            {
                                SignalListItem groupItem = new SignalListItem();
                                groupItem.Type = AthenaII_SubType.FILE;
                                groupItem.ID = 1000 + GroupNameItemMapping.Count;
                                groupItem.Name = signal.GroupName;
                                groupItem.IsValid = signal.IsValid;
                                GroupNameItemMapping.Add(signal.GroupName, groupItem);
                                SignalList.Add(groupItem);
                            }

                            if (GroupNameItemMapping.ContainsKey(signal.GroupName))
                            {
                                SignalListItem groupItem = GroupNameItemMapping[signal.GroupName];
                                SignalListItem signalItem = new SignalListItem();
                                signalItem.Name = signal.Name;
                                signalItem.GroupName = signal.GroupName;
                                signalItem.ID = signal.ID;
                                signalItem.Type = signal.Type;
                                signalItem.IsSubChannel = false;
                                signalItem.IsValid = signal.IsValid;
                                // The signal's own PortID is its PID; the preview loops match
                                // incoming frames against it.
                                signalItem.ParentID = groupItem.ID;
                                signalItem.PortID = signal.PID;
                                // Sub-channels become Children and carry the parent signal's ID in
                                // both ParentID and PortID.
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

                                    signalItem.Children.Add(subItem);
                                }

                                // MinChildID tracks the smallest signal ID in the group.
                                // InsertGroupToSignalList uses it to order groups; here it is only
                                // ever lowered.
                                if (signal.ID < groupItem.MinChildID)
                                {
                                    groupItem.MinChildID = signal.ID;
                                }
                                groupItem.Children.Add(signalItem);
                                // A grouped signal also goes into the flat DownSignalList, but the
                                // group node itself does not.
                                DownSignalList.Add(signalItem);
                            }
                        }
                        else
                        {
                            // An ungrouped signal has ParentID -1. It is collected in
                            // primeryItemList and appended after the loop, so every group node
                            // ends up ahead of every ungrouped signal in SignalList.
                            SignalListItem signalItem = new SignalListItem();
                            signalItem.Name = signal.Name;
                            signalItem.ID = signal.ID;
                            signalItem.Type = signal.Type;
                            signalItem.IsSubChannel = false;
                            signalItem.IsValid = signal.IsValid;
                            signalItem.ParentID = -1;
                            signalItem.PortID = signal.PID;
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

                                signalItem.Children.Add(subItem);
                            }
                            primeryItemList.Add(signalItem);
                            DownSignalList.Add(signalItem);
                        }
                    }

                    foreach (SignalListItem primeryItem in primeryItemList)
                    {
                        SignalList.Add(primeryItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so the lists may be left partly filled.
                logger.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 初始化320通道
        /// </summary>
        private void InitDownEchoList()
        {
            // Runs only in 320 mode and only once Init has supplied screen info. It replaces
            // DownSignalList with flat items built from Preview320SignalInfoList, with no
            // children. This walk does not take SignalInfoListLocker.
            if (!Is320Echo)
            {
                return;
            }

            if (ScreenInfomation == null)
            {
                return;
            }

            try
            {
                DownSignalList.Clear();
                foreach (SignalInfo signal in AthenaIIData.Preview320SignalInfoList.Values)
                {
                    SignalListItem signalItem = new SignalListItem();
                    signalItem.Name = signal.Name;
                    signalItem.ID = signal.ID;
                    signalItem.Type = signal.Type;
                    signalItem.IsSubChannel = false;
                    signalItem.IsValid = signal.IsValid;
                    signalItem.ParentID = -1;
                    signalItem.PortID = signal.PID;
                    DownSignalList.Add(signalItem);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 刷新可用通道列表
        /// </summary>
        public void RefreshSignalList()
        {
            // Rebuilds SignalList and GroupNameItemMapping like InitSignalList, but leaves
            // DownSignalList as it is and never sets MinChildID on the group nodes it creates.
            if (ScreenInfomation == null)
            {
                return;
            }

            try
            {
                lock (AthenaIIData.SignalInfoListLocker)
                {
                    SignalList.Clear();
                    GroupNameItemMapping.Clear();
                    List<SignalListItem> primeryItemList = new List<SignalListItem>();

                    // Groups again come first and ungrouped signals are appended after the loop,
                    // keeping the order InsertGroupToSignalList expects.
                    foreach (SignalInfo signal in AthenaIIData.SignalInfoList.Values)
                    {
                        if (!string.IsNullOrEmpty(signal.GroupName))
                        {
                            if (!GroupNameItemMapping.ContainsKey(signal.GroupName))
                            {
                                SignalListItem groupItem = new SignalListItem();
                                groupItem.Type = AthenaII_SubType.FILE;
                                groupItem.ID = 1000 + GroupNameItemMapping.Count;
                                groupItem.Name = signal.GroupName;
                                groupItem.IsValid = signal.IsValid;
                                GroupNameItemMapping.Add(signal.GroupName, groupItem);
                                SignalList.Add(groupItem);
                            }

                            if (GroupNameItemMapping.ContainsKey(signal.GroupName))
                            {
                                SignalListItem groupItem = GroupNameItemMapping[signal.GroupName];
                                SignalListItem signalItem = new SignalListItem();
                                signalItem.Name = signal.Name;
                                signalItem.GroupName = signal.GroupName;
                                signalItem.ID = signal.ID;
                                signalItem.Type = signal.Type;
                                signalItem.IsSubChannel = false;
                                signalItem.IsValid = signal.IsValid;
                                signalItem.ParentID = groupItem.ID;
                                signalItem.PortID = signal.PID;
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

                                    signalItem.Children.Add(subItem);
                                }
                                groupItem.Children.Add(signalItem);
                            }
                        }
                        else
                        {
                            SignalListItem signalItem = new SignalListItem();
                            signalItem.Name = signal.Name;
                            signalItem.ID = signal.ID;
                            signalItem.Type = signal.Type;
                            signalItem.IsSubChannel = false;
                            signalItem.IsValid = signal.IsValid;
                            signalItem.ParentID = -1;
                            signalItem.PortID = signal.PID;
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

                                signalItem.Children.Add(subItem);
                            }
                            primeryItemList.Add(signalItem);
                        }
                    }

                    foreach (SignalListItem primeryItem in primeryItemList)
                    {
                        SignalList.Add(primeryItem);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 场景名
        /// </summary>
        private void InitSceneList()
        {
            // Copies every scene in the shared map into SceneList, with no filter by screen ID,
            // replacing whatever the list held.
            if (ScreenInfomation != null)
            {
                SceneList.Clear();
                foreach (SceneInfo scene in AthenaIIData.SceneIDSceneInfoMapping.Values)
                {
                    SceneListItem item = new SceneListItem();
                    item.ID = scene.ID;
                    item.Name = scene.Name;
                    item.ImageData = scene.ImageData;
                    SceneList.Add(item);
                }
            }
        }

        /// <summary>
        /// 轮询列表
        /// </summary>
        private void InitCruiseList()
        {
            if (ScreenInfomation != null)
            {
                foreach (CruiseInfo cruise in AthenaIIData.CruiseIDCruiseInfoMapping.Values)
                {
                    if (cruise.ScreenID == ScreenInfomation.ID)
                    {
                        CruiseListItem item = new CruiseListItem();
                        item.ID = cruise.ID;
                        item.Name = cruise.Name;
                        item.IsCycle = cruise.IsCycle;
                        item.IsRunning = cruise.IsRunning;
                        CruiseList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 更新通道列表
        /// </summary>
        /// <param name="modifyList"></param>
        private void UpdateSignalList(List<SignalInfo> modifyList)
        {
            // A null list makes the whole signal tree and DownSignalList rebuild; otherwise only
            // Name and IsValid are patched in place.
            if (modifyList == null)
            {
                InitSignalList();
            }
            else
            {
                try
                {
                    lock (AthenaIIData.SignalInfoListLocker)
                    {
                        //更新上行通道列表
                        foreach (SignalInfo signalItem in modifyList)
                        {
                            // Only top-level SignalList items are searched, so a grouped signal is
                            // not found here because it sits inside a group's Children.
                            // DownSignalList is flat, so grouped signals are updated there.
                            foreach (SignalListItem item in SignalList)
                            {
                                if (signalItem.ID == item.ID)
                                {
                                    item.Name = signalItem.Name;
                                    item.IsValid = signalItem.IsValid;
                                    break;
                                }
                            }

                            foreach (SignalListItem downItem in DownSignalList)
                            {
                                if (signalItem.ID == downItem.ID)
                                {
                                    downItem.Name = signalItem.Name;
                                    downItem.IsValid = signalItem.IsValid;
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

            // Raised after both the full rebuild and the in-place patch, and also when the patch
            // threw and was logged.
            if (OnNotifySignalChangedEvent != null)
            {
                OnNotifySignalChangedEvent();
            }
        }

        /// <summary>
        /// 添加信号到一个分组
        /// </summary>
        /// <param name="name"></param>
        /// <param name="signalItem"></param>
        public void AddSignalGroup(string name, SignalListItem signalItem)
        {
            // Moves signalItem into the group named name, creating the group when needed. A new
            // group with a signal gets that signal's ID as MinChildID and a sorted position. A new
            // group without a signal goes to the top of SignalList. For an existing group, a
            // smaller signal ID lowers MinChildID and the group is taken out and reinserted to
            // keep the order. The signal is then detached from its old place, relinked, and the
            // change is sent to the device.
            try
            {
                SignalListItem groupItem = null;

                if (!GroupNameItemMapping.ContainsKey(name))
                {
                    groupItem = new SignalListItem();
                    groupItem.Type = AthenaII_SubType.FILE;
                    groupItem.Name = name;
                    groupItem.ID = 1000 + GroupNameItemMapping.Count;
                    GroupNameItemMapping.Add(name, groupItem);
                    if (signalItem != null)
                    {
                        groupItem.MinChildID = signalItem.ID;
                        InsertGroupToSignalList(groupItem);
                    }
                    else
                    {
                        this.SignalList.Insert(0, groupItem);
                    }
                }
                else if (signalItem != null)
                {
                    groupItem = GroupNameItemMapping[name];
                    if (signalItem.ID < groupItem.MinChildID)
                    {
                        groupItem.MinChildID = signalItem.ID;
                        if (SignalList.Contains(groupItem))
                        {
                            SignalList.Remove(groupItem);
                        }
                        InsertGroupToSignalList(groupItem);
                    }
                }

                if (signalItem != null && groupItem != null)
                {
                    // An ungrouped signal is taken off the top level of SignalList; a grouped one
                    // is removed from its old group's Children. The old group node stays in
                    // SignalList even if it ends up empty.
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
                            SignalListItem tempGroupItem = GroupNameItemMapping[signalItem.GroupName];
                            if (tempGroupItem.Children.Contains(signalItem))
                            {
                                tempGroupItem.Children.Remove(signalItem);
                            }
                        }
                    }

                    // The new group name is copied to every sub-channel too, so the Children stay
                    // consistent with the parent.
                    signalItem.GroupName = name;
                    signalItem.ParentID = groupItem.ID;
                    foreach (SignalListItem child in signalItem.Children)
                    {
                        child.GroupName = name;
                    }

                    if (signalItem.ID < groupItem.MinChildID)
                    {
                        groupItem.MinChildID = signalItem.ID;
                    }
                    groupItem.Children.Add(signalItem);

                    //修改通道分组
                    if (AthenaIIData.SignalInfoList.ContainsKey(signalItem.ID))
                    {
                        SignalInfo modifyItem = AthenaIIData.SignalInfoList[signalItem.ID];
                        modifyItem.GroupName = name;
                        AthenaIIService.SetApolloSignalListInfo(new List<SignalInfo>() { modifyItem });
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
            // Counts group nodes in list order until it meets one with a larger MinChildID.
            // Ungrouped items are passed over without counting, which is correct only while groups
            // come first. For example, with groups at MinChildID 5 and 12, inserting 8 counts the
            // first, stops at the second and inserts at index 1. A tie goes after the existing
            // group.
            int insertPos = 0;
            foreach (SignalListItem item in this.SignalList)
            {
                if (item.Type == AthenaII_SubType.FILE)
                {
                    if (groupItem.MinChildID < item.MinChildID)
                    {
                        break;
                    }
                    else
                    {
                        insertPos++;
                    }
                }
            }
            this.SignalList.Insert(insertPos, groupItem);
        }

        /// <summary>
        /// 开始预览
        /// </summary>
        public void StartPreivew()
        {
            try
            {
                // The flag is set before the thread starts so that the loop's first check does not
                // end it at once. As a background thread it does not keep the process alive on
                // exit.
                IsDrawPreivew = true;
                PreviewThread = new Thread(DrawPreviewImage);
				PreviewThread.IsBackground = true;
                PreviewThread.Start();

                // Requests preview for the PID of every known signal, not only the signals shown
                // on this screen.
                List<int> portList = new List<int>();
                foreach (SignalInfo node in AthenaIIData.SignalInfoList.Values)
                {
                    portList.Add(node.PID);
                }
                AthenaIIService.StartPreview(ID, portList);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 一次性关闭所有预览
        /// </summary>
        public void StopPreview()
        {
            // Asks the device to stop streaming before the drawing flag is cleared. The thread is
            // not joined.
            AthenaIIService.StopPreivew(this.ID);
            // The loop exits on its next check of the cleared flag.
            IsDrawPreivew = false;
            PreviewThread = null;
            // ClearPreviewImage sleeps 100 ms before nulling the images, which gives the worker
            // time to finish a frame in flight.
            ClearPreviewImage();
        }

        /// <summary>
        /// Forwards the ID unchanged to the service; SetSmallPreview below does the same.
        /// </summary>
        public void SetBigPreview(int id)
        {
            AthenaIIService.SetBigPreview(id);
        }

        public void SetSmallPreview(int id)
        {
            AthenaIIService.SetSmallPreivew(id);
        }

        public void SetPreviewBtnEnabled()
        {
            // Locks the preview toggle, then starts a one-shot timer: a 3000 ms delay and a period
            // of -1, which means it does not repeat. The timer is kept in a field so it stays
            // referenced until it fires.
            PreviewCheckIsEnabled = false;
            PreviewBtnTimer = new Timer(new TimerCallback(PreviewBtnEnabledCallback),
                  null, 3000, -1);
        }

        Timer PreviewBtnTimer;
        public void PreviewBtnEnabledCallback(object sender)
        {
            // Runs on a thread-pool thread. It disposes the one-shot timer before re-enabling the
            // toggle.
            if (PreviewBtnTimer != null)
            {
                PreviewBtnTimer.Dispose();
                PreviewBtnTimer = null;
            }

            //停止定时器之后启动相应操作
            PreviewCheckIsEnabled = true;
        }

        public void Start320Preview()
        {
            try
            {
                // Same worker setup as StartPreivew, but the loop reads the 320 receive queue.
                IsDrawPreivew = true;
                PreviewThread = new Thread(Draw320PreviewImage);
				PreviewThread.IsBackground = true;
                PreviewThread.Start();

                //test
                if (AthenaIIData.PortIDIPInfoMapping.Count == 0)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        PortIPInfo portInfo = new PortIPInfo();
                        portInfo.PortID = 100 + i;
                        if (i < 3)
                        {
                            portInfo.IP = "192.168.1.6";
                        }
                        else
                        {
                            portInfo.IP = "192.168.1.7";
                        }
                        portInfo.Mask = "255.255.255.0";
                        portInfo.Gate = "192.168.1.1";
                        portInfo.Mac = "af.25.d8.ca.69.14";

                        AthenaIIData.PortIDIPInfoMapping.Add(portInfo.PortID, portInfo);
                    }
                }

                // For each port that has both a known IP and a 320 preview signal, starts two
                // streams on that port's IP, with indexes 0 and 1.
                foreach (PortIPInfo portInfo in AthenaIIData.PortIDIPInfoMapping.Values)
                {
                    if (AthenaIIData.Preview320SignalInfoList.ContainsKey(portInfo.PortID))
                    {
                        AthenaIIService.Start320Preview(portInfo.IP, 0);
                        AthenaIIService.Start320Preview(portInfo.IP, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public void Stop320Preview()
        {
            // The service's Is320Preview value is read once and written back before each stop
            // call, so every call starts from the value seen before stopping, whatever an earlier
            // call left behind.
            bool is320Preview = AthenaIIService.Is320Preview;
            if (AthenaIIData.PortIDIPInfoMapping.Count == 0)
            {
                AthenaIIService.Stop320Preivew("192.168.1.6", 0);
                AthenaIIService.Is320Preview = is320Preview;
                AthenaIIService.Stop320Preivew("192.168.1.6", 1);
            }
            else
            {
                foreach (PortIPInfo portInfo in AthenaIIData.PortIDIPInfoMapping.Values)
                {
                    if (AthenaIIData.Preview320SignalInfoList.ContainsKey(portInfo.PortID))
                    {
                        AthenaIIService.Is320Preview = is320Preview;
                        AthenaIIService.Stop320Preivew(portInfo.IP, 0);
                        AthenaIIService.Is320Preview = is320Preview;
                        AthenaIIService.Stop320Preivew(portInfo.IP, 1);
                    }
                }
            }

            // Same teardown as StopPreview: the flag is cleared, the thread reference dropped
            // without a join, and the images cleared after a 100 ms pause.
            IsDrawPreivew = false;
            PreviewThread = null;
            ClearPreviewImage();
        }

        #region AGP620通道信息变更调用
        void AthenaIIService_OnChangeApolloLPMappingComplete(bool isSuccess, object param, string errorMsg)
        {
            // On success, param is expected to be a List<ApolloSignalMappingInfo>; any other type,
            // or an empty list, changes nothing. Every top-level SignalList item whose ID equals a
            // LogicalSignalID gets PortID set to the PhysicalSignalID. Grouped children and
            // DownSignalList are not touched. On failure the error is shown.
            if (isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    List<ApolloSignalMappingInfo> list = param as List<ApolloSignalMappingInfo>;
                    if (null != list && 0 < list.Count)
                    {
                        foreach (ApolloSignalMappingInfo info in list)
                        {
                            foreach (SignalListItem item in SignalList)
                            {
                                if (info.LogicalSignalID == item.ID)
                                {
                                    item.PortID = info.PhysicalSignalID;
                                }
                            }
                        }
                    }
                }));
            }
            else
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.viewDialog != null)
                    {
                        viewDialog.ShowMessageDialog(errorMsg);
                    }
                }));
            }
        }
        #endregion

        private void AthenaIIService_OnSetScreenInfoComplete(object sender, SetScreenInfoEventArgs args)
        {
            if (args.ScreenID == this.ID)
            {
                if (args.IsSuccess)
                {
                    ScreenInfo screenInfo = args.ScreenInfomation;
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        ScreenManagerViewModel.GetInstance().RemoveTabItemFromView(screenInfo.URI);
                    }));
                }
            }
        }

        #region Scene Association

        /// <summary>
        /// 应用场景返回
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="screenID"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnApplySceneComplate(bool isSuccess, object screenID, string errMsg)
        {
            // screenID arrives boxed and must hold an int, or the cast throws. Only failures for
            // this screen reach the user; success shows nothing here.
            int id = (int)screenID;
            if (id == this.ScreenInfomation.ID && !isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.viewDialog != null)
                    {
                        //弹出错误框，提示相应错误信息
                        viewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        /// <summary>
        /// 应用轮询返回
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="screenID"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnApplyCruiseComplate(bool isSuccess, object screenID, string errMsg)
        {
            int id = (int)screenID;
            if (id == this.ScreenInfomation.ID && !isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.viewDialog != null)
                    {
                        //弹出错误框，提示相应错误信息
                        viewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        /// <summary>
        /// 停止轮询返回
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="screenID"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnStopCruiseComplate(bool isSuccess, object screenID, string errMsg)
        {
            int id = (int)screenID;
            if (id == this.ScreenInfomation.ID && !isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.viewDialog != null)
                    {
                        //弹出错误框，提示相应错误信息
                        viewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        private void AthenaIIService_OnDeleteCruiseComplate(bool isSuccess, int screenID, int cruiseID, string errMsg)
        {
            if (screenID == this.ScreenInfomation.ID)
            {
                if (!isSuccess)
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (this.viewDialog != null)
                        {
                            //弹出错误框，提示相应错误信息
                            viewDialog.ShowMessageDialog(errMsg);
                        }
                    }));
                }
                else
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        CruiseListItem whichItem = null;
                        foreach (CruiseListItem item in this.CruiseList)
                        {
                            if (item.ID == cruiseID)
                            {
                                whichItem = item;
                                break;
                            }
                        }

                        this.CruiseList.Remove(whichItem);
                    }));
                }
            }
        }

        /// <summary>
        /// 更新轮询状态返回
        /// </summary>
        /// <param name="screenID"></param>
        /// <param name="cruiseID"></param>
        /// <param name="isStart"></param>
        private void AthenaIIService_OnUpdateCruiseStatusComplate(int screenID, int cruiseID, bool isStart)
        {
            if (screenID == this.ScreenInfomation.ID)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (CruiseListItem item in this.CruiseList)
                    {
                        if (isStart && item.IsRunning && item.ID != cruiseID)
                        {
                            item.IsRunning = false; //开始一个轮询请停止其他的轮询, 在系统端保证只有一个轮询在运行
                        }

                        if (item.ID == cruiseID)
                        {
                            item.IsRunning = isStart;
                        }
                    }
                }));
            }
        }

        void AthenaIIService_OnDrawPreviewImageStart()
        {
            PreviewThread = new Thread(DrawPreviewImage);
			PreviewThread.IsBackground = true;
            PreviewThread.Start();
        }
        #endregion

        private void AthenaIIService_OnDeleteSceneInfoComplate(bool isSuccess, object sceneID, string errMsg)
        {
            // Not filtered by screen. The loop stops right after Remove, because changing the
            // collection and then continuing to enumerate it would throw.
            if (isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    int tempID = (int)sceneID;
                    foreach (SceneListItem item in this.SceneList)
                    {
                        if (item.ID == tempID)
                        {
                            this.SceneList.Remove(item);
                            break;
                        }
                    }
                }));
            }
        }

        void AthenaIIService_OnQuerySceneDetailInfoComplate(bool isSuccess, int sceneID, string errMsg)
        {
            // Refreshes the name and thumbnail of the matching list item from the shared map and
            // sets IsUpdated. An ID missing from the map or the list is ignored.
            if (isSuccess)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(new Action(() =>
                {
                    if (AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(sceneID))
                    {
                        SceneInfo scene = AthenaIIData.SceneIDSceneInfoMapping[sceneID];
                        foreach (SceneListItem item in this.SceneList)
                        {
                            if (item.ID == sceneID)
                            {
                                item.Name = scene.Name;
                                item.IsUpdated = true;
                                item.ImageData = scene.ImageData;
                                break;
                            }
                        }
                    }
                }));
            }
        }

        void AthenaIIService_OnSaveSceneInfoComplete(bool isSuccess, object param, string errMsg)
        {
            // Acts only on a successful save whose message contains "override", that is, an
            // existing scene being overwritten; new scenes arrive through the "add" notification
            // instead. errMsg is read before anything else, so it must not be null. Only the
            // thumbnail and IsUpdated of the matching item change.
            if (isSuccess && errMsg.Contains("override"))
            {
                SceneInfo scene = param as SceneInfo;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (SceneListItem item in this.SceneList)
                    {
                        if (item.ID == scene.ID)
                        {
                            item.IsUpdated = true;
                            item.ImageData = scene.ImageData;
                            break;
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// 绘制预览图像
        /// </summary>
        private void DrawPreviewImage()
        {
            // The loop runs on a background thread until IsDrawPreivew is cleared. Each pass takes
            // at most one image from the receive queue.
            while (IsDrawPreivew)
            {
                try
                {
                    // A null pop means nothing is queued; the pass ends and the loop checks the
                    // flag again at once.
                    ChannelImageInfo image = AthenaIIData.PopReceiveQueue();
                    if (image != null)
                    {
                        // Only the first frame is used. An undecodable payload throws
                        // NotSupportedException, which is logged as a warning, and the loop goes
                        // on.
                        MemoryStream ms = new MemoryStream(image.ImageDatas);
                        BitmapDecoder decoder = BitmapDecoder.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                        BitmapFrame bitmapFrame = decoder.Frames[0];

                        // Each DownSignalList item whose PortID equals the frame's channel gets
                        // the frame, so several items on one port each receive their own crop.
                        foreach (SignalListItem item in DownSignalList)
                        {
                            if (image.ChannelID == item.PortID)
                            {
                                try
                                {
                                    double dpix = bitmapFrame.DpiX;
                                    double dpiy = bitmapFrame.DpiY;
                                    PixelFormat format = bitmapFrame.Format;
                                    BitmapPalette palette = bitmapFrame.Palette;
                                    int width = bitmapFrame.PixelWidth;
                                    int height = bitmapFrame.PixelHeight;

                                    // Stride is the byte length of a full decoded row. It stays
                                    // that way after the width is cropped, so buffers hold
                                    // full-width rows. For example, 32 bits per pixel at 1920
                                    // pixels wide gives 7680 bytes per row.
                                    int stride = (format.BitsPerPixel * width) / 8;

                                    int hStart = 0;
                                    int vStart = 0;
                                    double hStartPos = 0;
                                    double vStartPos = 0;
                                    double hSize = 0;
                                    double vSize = 0;
                                    double pHSize = 0;
                                    double pVSize = 0;
                                    // Crop values are looked up by the item's ID. When the signal
                                    // is not found they stay 0, which fails the checks below and
                                    // leaves the frame uncropped.
                                    if (AthenaIIData.SignalInfoList.ContainsKey(item.ID))
                                    {
                                        SignalInfo info = AthenaIIData.SignalInfoList[item.ID];
                                        hStartPos = (int)info.HStart;
                                        vStartPos = (int)info.VStart;
                                        hSize = info.HSize;
                                        vSize = info.VSize;
                                        pHSize = info.PHSize;
                                        pVSize = info.PVSize;
                                    }
                                    // Scales the signal's window from the PHSize reference width
                                    // to the decoded width. For example, with a decoded width of
                                    // 480, PHSize 1920, HSize 960 and HStart 480, the crop gives
                                    // hStart 120 and width 240. The window is applied only when
                                    // both sizes are positive and HSize does not exceed PHSize.
                                    if (hSize > 0 && pHSize > 0 && pHSize >= hSize)
                                    {
                                        hStart = (int)(hStartPos * width / pHSize);
                                        width = (int)(hSize * width / pHSize);
                                    }
                                    if (vSize > 0 && pVSize > 0 && pVSize >= vSize)
                                    {
                                        vStart = (int)(vStartPos * height / pVSize);
                                        height = (int)(vSize * height / pVSize);
                                    }

                                    // Trims one pixel from each edge: the start moves in by 1 and
                                    // the size shrinks by 2, so 120 and 240 become 121 and 238. If
                                    // the rectangle leaves the frame, CopyPixels throws and the
                                    // inner catch logs it.
                                    vStart = vStart + 1;
                                    height = height - 2;

                                    hStart = hStart + 1;
                                    width = width - 2;

                                    Int32Rect rect = new Int32Rect(hStart, vStart, width, height);
                                    byte[] imageData = new byte[rect.Height * stride];
                                    bitmapFrame.CopyPixels(rect, imageData, stride, 0);

                                    #region Drawing executed in UI thread
                                    // Invoke blocks the worker until the UI thread has drawn,
                                    // because the WriteableBitmap belongs to the UI thread. The
                                    // item's bitmap is reused while its size matches and replaced
                                    // when the crop size changes.
                                    Application.Current.Dispatcher.Invoke(new Action(delegate
                                    {
                                        if (item.ImageData != null && item.ImageData.Width == width && item.ImageData.Height == height)
                                        {
                                            item.ImageData.WritePixels(new Int32Rect(0, 0, width, height), imageData, stride, 0);
                                        }
                                        else
                                        {
                                            item.ImageData = new WriteableBitmap(width, height, dpix, dpiy, format, palette);
                                            item.ImageData.WritePixels(new Int32Rect(0, 0, width, height), imageData, stride, 0);
                                        }
                                    }));
                                    #endregion

                                    // Raised on the worker thread, with the item's ID as the
                                    // channel and the cropped size, plus the full-row stride.
                                    if (OnNotifyWindowImageEvent != null && ScreenInfomation != null)
                                    {
                                        OnNotifyWindowImageEvent(ScreenInfomation.ID, item.ID, width, height, imageData, stride, dpix, dpiy, format, palette);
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
                catch (NotSupportedException ex)
                {
                    logger.Warn(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// 绘制320预览图像
        /// </summary>
        private void Draw320PreviewImage()
        {
            // Same decode, crop and draw steps as DrawPreviewImage, but reads the 320 receive
            // queue and reports frames to subscribers by the output's logical ID.
            while (IsDrawPreivew)
            {
                try
                {

                    ChannelImageInfo image = AthenaIIData.PopReceive320Queue();
                    if (image != null)
                    {
                        MemoryStream ms = new MemoryStream(image.ImageDatas);
                        BitmapDecoder decoder = BitmapDecoder.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                        BitmapFrame bitmapFrame = decoder.Frames[0];

                        foreach (SignalListItem item in DownSignalList)
                        {
                            if (image.ChannelID == item.PortID)
                            {
                                try
                                {
                                    double dpix = bitmapFrame.DpiX;
                                    double dpiy = bitmapFrame.DpiY;
                                    PixelFormat format = bitmapFrame.Format;
                                    BitmapPalette palette = bitmapFrame.Palette;
                                    int width = bitmapFrame.PixelWidth;
                                    int height = bitmapFrame.PixelHeight;
                                    int stride = (format.BitsPerPixel * width) / 8;

                                    int hStart = 0;
                                    int vStart = 0;
                                    double hStartPos = 0;
                                    double vStartPos = 0;
                                    // The 100 defaults still do not crop a signal that was not
                                    // found, because pHSize stays 0 and the checks below require
                                    // it to be positive.
                                    double hSize = 100;
                                    double vSize = 100;
                                    double pHSize = 0;
                                    double pVSize = 0;
                                    if (AthenaIIData.SignalInfoList.ContainsKey(item.ID))
                                    {
                                        SignalInfo info = AthenaIIData.SignalInfoList[item.ID];
                                        hStartPos = (int)info.HStart;
                                        vStartPos = (int)info.VStart;
                                        hSize = info.HSize;
                                        vSize = info.VSize;
                                        pHSize = info.PHSize;
                                        pVSize = info.PVSize;
                                    }
                                    if (hSize > 0 && pHSize > 0 && pHSize >= hSize)
                                    {
                                        hStart = (int)(hStartPos * width / pHSize);
                                        width = (int)(hSize * width / pHSize);
                                    }
                                    if (vSize > 0 && pVSize > 0 && pVSize >= vSize)
                                    {
                                        vStart = (int)(vStartPos * height / pVSize);
                                        height = (int)(vSize * height / pVSize);
                                    }

                                    vStart = vStart + 1;
                                    height = height - 2;

                                    hStart = hStart + 1;
                                    width = width - 2;

                                    Int32Rect rect = new Int32Rect(hStart, vStart, width, height);
                                    byte[] imageData = new byte[rect.Height * stride];
                                    bitmapFrame.CopyPixels(rect, imageData, stride, 0);
                                    Application.Current.Dispatcher.Invoke(new Action(delegate
                                    {
                                        if (item.ImageData != null && item.ImageData.Width == width && item.ImageData.Height == height)
                                        {
                                            item.ImageData.WritePixels(new Int32Rect(0, 0, width, height), imageData, stride, 0);
                                        }
                                        else
                                        {
                                            item.ImageData = new WriteableBitmap(width, height, dpix, dpiy, format, palette);
                                            item.ImageData.WritePixels(new Int32Rect(0, 0, width, height), imageData, stride, 0);
                                        }
                                    }));

                                    if (OnNotifyWindowImageEvent != null && ScreenInfomation != null)
                                    {
                                        // A frame is reported only when the item's PortID is a
                                        // known output. The channel sent is that output's
                                        // LogicalID, not the signal ID.
                                        if (AthenaIIData.ApolloOutputIDAndItemInfoMapping.ContainsKey(item.PortID))
                                        {
                                            int outputLogicalID = AthenaIIData.ApolloOutputIDAndItemInfoMapping[item.PortID].LogicalID;
                                            OnNotifyWindowImageEvent(ScreenInfomation.ID, outputLogicalID, width, height, imageData, stride, dpix, dpiy, format, palette);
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
                catch (NotSupportedException ex)
                {
                    logger.Warn(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// 清除预览图像
        /// </summary>
        private void ClearPreviewImage()
        {
            // The 100 ms sleep blocks the calling thread, often the UI thread, before each item's
            // bitmap is dropped and subscribers are told to clear this screen.
            Thread.Sleep(100);
            foreach (SignalListItem item in DownSignalList)
            {
                item.ImageData = null;
            }

            if (OnNotifyClearWindowImageEvent != null && ScreenInfomation != null)
            {
                OnNotifyClearWindowImageEvent(ScreenInfomation.ID);
            }
        }

        Timer ClearPreviewTimer;

        public void SetClearPreviewImage()
        {
            // One-shot timer: it fires once after 100 ms and does not repeat. The callback only
            // raises the clear event; it leaves the item bitmaps alone.
            ClearPreviewTimer = new Timer(new TimerCallback(ClearPreviewImageCallback),
                null, 100, -1);
        }

        public void ClearPreviewImageCallback(object sender)
        {
            // Runs on a thread-pool thread and disposes the timer before notifying, so each
            // SetClearPreviewImage call produces at most one clear event from its timer.
            if (ClearPreviewTimer != null)
            {
                ClearPreviewTimer.Dispose();
                ClearPreviewTimer = null;
            }

            if (OnNotifyClearWindowImageEvent != null && ScreenInfomation != null)
            {
                OnNotifyClearWindowImageEvent(ScreenInfomation.ID);
            }
        }
    }
}
