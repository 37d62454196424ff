/*
 * Edits which output signal feeds each logical output of one screen and saves the result through
 * AthenaIIService. Init shows the overlay and queries the screen's display info; a matching
 * successful reply starts a mapping query, and that reply is loaded on the UI thread by
 * InitViewModelInfo, which copies the map and sizes and builds the list of free signals.
 * SetLogicalPhysicalMap, SetAutoMapping and ClearMapping work on the local map copy or the
 * dialog's screen wall, each ending with UpdateSignalList to recompute SignalList.
 * ModifyLogicalPhysicalMapping sends the local map, and a successful reply marks the wall cells
 * valid and closes the dialog. Handlers are attached in the constructor and removed only by Clear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class ChannelMappingDialogViewModel : BindableBase
    {
        /// <summary>
        /// Read from application resources when the model is constructed, so Application.Current
        /// must hold the ScreenManager_Dialog_ChannelConfig key or FindResource throws during
        /// construction.
        /// </summary>
        private string titleTxt = System.Windows.Application.Current.FindResource("ScreenManager_Dialog_ChannelConfig").ToString();

        /// <summary>
        /// 标题显示
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                this.OnPropertyChanged("TitleTxt");
            }
        }
        private ScreenInfo screenInfomation;
        /// <summary>
        /// 屏体信息
        /// </summary>
        public ScreenInfo ScreenInfomation
        {
            get { return screenInfomation; }
            set
            {
                screenInfomation = value;
                this.OnPropertyChanged("ScreenInfomation");
            }
        }

        Visibility loadingVisibled = Visibility.Collapsed;

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                this.OnPropertyChanged("LoadingVisibled");
            }
        }
        /// <summary>
        /// Screen being edited; -1 until Init runs. The reply handlers compare against it, and the
        /// save request is sent with it.
        /// </summary>
        Int32 id = -1;
        public Int32 ID
        {
            get { return id; }
            set
            {
                id = value;
                this.OnPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 水平屏体箱体数量
        /// </summary>
        Int32 horizontalNumber;
        public Int32 HorizontalNumber
        {
            get { return horizontalNumber; }
            set
            {
                horizontalNumber = value;
                this.OnPropertyChanged("HorizontalNumber");
                // ViewDialog is null until Init, so sizes set earlier only raise notifications;
                // afterwards each of the four size setters resizes the wall.
                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 垂直屏体箱体数量
        /// </summary>
        Int32 verticalNumber;
        public Int32 VerticalNumber
        {
            get { return verticalNumber; }
            set
            {
                verticalNumber = value;
                this.OnPropertyChanged("VerticalNumber");
                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        Double horizontalPixel;
        /// <summary>
        /// 水平像素
        /// </summary>
        public Double HorizontalPixel
        {
            get { return horizontalPixel; }
            set
            {
                horizontalPixel = value;
                this.OnPropertyChanged("HorizontalPixel");
                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        Double verticalPixel;
        /// <summary>
        /// 垂直像素
        /// </summary>
        public Double VerticalPixel
        {
            get { return verticalPixel; }
            set
            {
                verticalPixel = value;
                this.OnPropertyChanged("VerticalPixel");
                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        /// <summary>
        /// 高宽比例
        /// </summary>
        public Double Proportion { get; set; }

        /// <summary>
        /// Local copy of the screen's logical-to-physical map; a negative value marks a logical
        /// output with no signal, as SetAutoMapping assumes. Edits stay here until
        /// ModifyLogicalPhysicalMapping sends them.
        /// </summary>
        Dictionary<Int32, Int32> logicalIDPhysicalIDMapping = new Dictionary<int, int>();
        /// <summary>
        /// 逻辑输出接口物理输出信号映射
        /// </summary>
        public Dictionary<Int32, Int32> LogicalIDPhysicalIDMapping
        {
            get { return logicalIDPhysicalIDMapping; }
            set
            {
                logicalIDPhysicalIDMapping = value;
                this.OnPropertyChanged("LogicalIDPhysicalIDMapping");
            }
        }
        /// <summary>
        /// 输出信号
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SignalListItem> signalList = new ObservableCollection<SignalListItem>();
        /// <summary>
        /// All output signals keyed by ID, filled once per ID by InitSignalList; UpdateSignalList
        /// rebuilds SignalList from it.
        /// </summary>
        public System.Collections.Generic.Dictionary<Int32, SignalListItem> SignalDictionary = new Dictionary<int, SignalListItem>();
        public System.Collections.ObjectModel.ObservableCollection<SignalListItem> SignalList
        {
            get { return signalList; }
            set
            {
                signalList = value;
                this.OnPropertyChanged("SignalList");
            }
        }

        /// <summary>
        /// Dialog that owns the screen wall; set in Init and used for wall updates, error messages
        /// and closing.
        /// </summary>
        private DeviceTopo_ChannelMappingDialog ViewDialog;

        public ChannelMappingDialogViewModel()
        {
            // Handlers stay attached until Clear; successful replies are acted on only when their
            // screen ID matches ID.
            AthenaIIService.OnQueryScreenDisplayInfoComplete += new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryScreenDisplayInfoComplete);
            AthenaIIService.OnQueryScreenLogicalMappingComplete += new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnSetScreenLogicalMappingComplete += new SetScreenLogicalMappingComplete(AthenaIIService_OnSetScreenLogicalMappingComplete);
        }
        /// <summary>
        /// 初始化窗体
        /// </summary>
        /// <param name="dialog"></param>
        /// <param name="screenID"></param>
        public void Init(DeviceTopo_ChannelMappingDialog dialog, Int32 screenID)
        {
            // Starts the load chain of display info, then mapping, then InitViewModelInfo on the
            // UI thread, which hides the overlay.
            this.LoadingVisibled = Visibility.Visible;
            ViewDialog = dialog;
            this.ID = screenID;
            AthenaIIService.QueryScreenDisplayInfo(ID);
        }
        /// <summary>
        /// 初始化页面信息
        /// </summary>
        /// <param name="info"></param>
        private void InitViewModelInfo(ScreenInfo info)
        {
            this.ScreenInfomation = info;
            // Copies under the screen's own lock, so edits in this dialog change only the local
            // dictionary, not the ScreenInfo map.
            lock (info.LogicalIDPhysicalIDMappingLocker)
            {
                LogicalIDPhysicalIDMapping.Clear();
                foreach (KeyValuePair<Int32, Int32> pair in info.LogicalIDPhysicalIDMapping)
                {
                    LogicalIDPhysicalIDMapping.Add(pair.Key, pair.Value);
                }
            }
            // Each size setter also calls UpdateScreenWallSize on the dialog, so the wall is
            // resized up to four times here.
            this.HorizontalNumber = info.HorizontalNumber;
            this.VerticalNumber = info.VerticalNumber;
            this.HorizontalPixel = info.HorizontalPixel;
            this.VerticalPixel = info.VerticalPixel;
            InitSignalList();
            LoadingVisibled = Visibility.Collapsed;
        }
        public void Clear()
        {
            AthenaIIService.OnQueryScreenDisplayInfoComplete -= new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryScreenDisplayInfoComplete);
            AthenaIIService.OnQueryScreenLogicalMappingComplete -= new QueryScreenLogicalMappingComplete(AthenaIIService_OnQueryScreenLogicalMappingComplete);
            AthenaIIService.OnSetScreenLogicalMappingComplete -= new SetScreenLogicalMappingComplete(AthenaIIService_OnSetScreenLogicalMappingComplete);
        }
        /// <summary>
        /// 初始化信号列表
        /// </summary>
        private void InitSignalList()
        {
            // Lists a signal only if PhysicalIDScreenIDMapping gives it no screen at 0 or above;
            // unlike UpdateSignalList, signals already on this screen are left out too.
            foreach (SignalInfo info in AthenaIIData.OutSignalInfoList.Values)
            {
                SignalListItem listItem = new SignalListItem();
                // Display names are the port resource text followed by a 1-based number: signal ID
                // 0 becomes that text plus 1.
                listItem.Name = string.Format("{0}{1}", System.Windows.Application.Current.FindResource("ScreenManager_Window_Port").ToString(), info.ID + 1);
                listItem.ID = info.ID;
                listItem.Type = info.Type;
                // The first item seen for an ID is kept in the dictionary, but the newly built
                // item is still the one that may be added to SignalList.
                if (!SignalDictionary.ContainsKey(info.ID))
                {
                    SignalDictionary.Add(listItem.ID, listItem);
                }
                Boolean isHaveScreens = false;
                lock (AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                {
                    if (AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMapping.ContainsKey(listItem.ID))
                    {
                        Int32 screenid = AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMapping[listItem.ID];
                        if (screenid >= 0)
                        {
                            isHaveScreens = true;
                        }
                    }
                }
                if (!isHaveScreens)
                {
                    SignalList.Add(listItem);
                }
            }
        }
        /// <summary>
        /// 颜色字符串转换为颜色整数
        /// </summary>
        /// <param name="colorStr"></param>
        /// <returns></returns>
        private int ColorConverterFromString(string colorStr)
        {
            int color = 0;

            return color;
        }
        /// <summary>
        /// 颜色整数转换为颜色字符串
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private string ColorConverterFromInt(int color)
        {
            string colorStr = string.Empty;

            return colorStr;
        }
        /// <summary>
        /// 设置逻辑物理映射关系
        /// </summary>
        /// <param name="logical"></param>
        /// <param name="physical"></param>
        public void SetLogicalPhysicalMap(int logical, int physical)
        {
            // Overwrites or adds the entry, then rebuilds the free-signal list so the chosen
            // signal drops out of it.
            if (LogicalIDPhysicalIDMapping.ContainsKey(logical))
            {
                LogicalIDPhysicalIDMapping[logical] = physical;
            }
            else
            {
                LogicalIDPhysicalIDMapping.Add(logical, physical);
            }
            UpdateSignalList();
        }
        /// <summary>
        /// 更新信号列表
        /// </summary>
        private void UpdateSignalList()
        {
            // Rebuilt from SignalDictionary each time rather than edited in place, so the order
            // follows the dictionary's enumeration.
            SignalList.Clear();
            foreach (KeyValuePair<int, SignalListItem> pair in SignalDictionary)
            {
                bool isHaveScreens = false;
                lock (AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMappingLocker)
                {
                    if (AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMapping.ContainsKey(pair.Key))
                    {
                        Int32 screenid = AthenaIIData.AthenaIIInfo.PhysicalIDScreenIDMapping[pair.Key];
                        // Signals on another screen are hidden, while signals assigned to this
                        // screen stay eligible; screenInfomation must already be set by
                        // InitViewModelInfo.
                        if (screenid >= 0 && screenid != screenInfomation.ID)
                        {
                            isHaveScreens = true;
                        }
                    }
                }
                // Example: editing screen 2 with logical 0 mapped to signal 4, signal 4 is hidden
                // by the ContainsValue test even though its screen is 2; after logical 0 is
                // remapped to another signal it reappears.
                if (!isHaveScreens && !LogicalIDPhysicalIDMapping.ContainsValue(pair.Key))
                {
                    SignalList.Add(pair.Value);
                }
            }
        }
        /// <summary>
        /// 自动映射
        /// </summary>
        public void SetAutoMapping()
        {
            // New assignments are gathered first because LogicalIDPhysicalIDMapping cannot be
            // changed while it is being enumerated.
            Dictionary<int, int> newlogicalPhysicalMap = new Dictionary<int, int>();
            foreach (KeyValuePair<Int32, Int32> pair in LogicalIDPhysicalIDMapping)
            {
                // Negative values are filled from the head of SignalList in the dictionary's
                // enumeration order: with 0→-1, 1→5, 2→-1 and SignalList holding 3 then 7, logical
                // 0 gets 3 and logical 2 gets 7; once the list runs out, the remaining entries
                // stay negative.
                if (pair.Value < 0)
                {
                    if (this.SignalList.Count <= 0)
                    {
                        break;
                    }
                    SignalListItem listItem = SignalList[0];
                    newlogicalPhysicalMap.Add(pair.Key, listItem.ID);
                    SignalList.RemoveAt(0);
                }
            }
            foreach (KeyValuePair<int, int> pair in newlogicalPhysicalMap)
            {
                if (LogicalIDPhysicalIDMapping.ContainsKey(pair.Key))
                {
                    this.LogicalIDPhysicalIDMapping[pair.Key] = pair.Value;
                    // Each new pair is also pushed to the wall so the view matches the dictionary.
                    ViewDialog.screenWall.SetLogicalAndPhysical(pair.Key, pair.Value);
                }
            }

            // Rebuilds the list from the updated map, replacing the items removed above.
            UpdateSignalList();
        }
        /// <summary>
        /// 清除映射
        /// </summary>
        public void ClearMapping()
        {
            // Collects every logical ID and hands them to the wall; this method does not change
            // LogicalIDPhysicalIDMapping itself before UpdateSignalList runs.
            List<int> logicalIds = new List<int>();
            foreach (KeyValuePair<int, int> pair in LogicalIDPhysicalIDMapping)
            {
                logicalIds.Add(pair.Key);
            }
            ViewDialog.screenWall.ClearLogicalMapping(logicalIds);
            UpdateSignalList();
        }
        /// <summary>
        /// 修改逻辑/物理映射
        /// </summary>
        public void ModifyLogicalPhysicalMapping()
        {
            this.LoadingVisibled = Visibility.Visible;
            // Sends the whole local map for ID; the result arrives in the set-mapping handler,
            // which hides the overlay.
            AthenaIIService.SetPhysicalLogicalMapping(ID, LogicalIDPhysicalIDMapping);
        }

        #region 事件
        /// <summary>
        /// 查询屏幕显示信息请求返回
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="screenID"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnQueryScreenDisplayInfoComplete(Boolean isSuccess, Int32 screenID, string errMsg)
        {
            // Replies for other screens are ignored.
            if (screenID == ID)
            {
                if (isSuccess)
                {
                    // Second step of Init's chain, using the shared controller's screen count
                    // limit.
                    AthenaIIService.QueryPhysicalLogicalMapping(ID, AthenaIIData.AthenaIIInfo.ScreenCountMaxValue);
                }
                else
                {
                    // Errors are shown only once a dialog is attached.
                    if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.ShowMessageDialog(errMsg);
                        }));
                    }
                }
            }
        }
        /// <summary>
        /// 查询物理/逻辑映射请求返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void AthenaIIService_OnQueryScreenLogicalMappingComplete(object sender, SetScreenInfoEventArgs args)
        {
            // A successful mapping reply reloads this dialog only when it is for this screen.
            if (args.IsSuccess)
            {
                if (args.ScreenInfomation == null || args.ScreenInfomation.ID != ID)
                {
                    return;
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.InitViewModelInfo(args.ScreenInfomation);
                }));
            }
            else
            {
                if (ViewDialog != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       this.LoadingVisibled = Visibility.Collapsed;
                       ViewDialog.ShowMessageDialog(args.ErrorMessage);
                   }));
                }
            }
        }
        /// <summary>
        /// 修改物理/逻辑映射请求返回
        /// </summary>
        /// <param name="sernder"></param>
        /// <param name="args"></param>
        private void AthenaIIService_OnSetScreenLogicalMappingComplete(object sernder, SetScreenLogicalPhysicalEventArgs args)
        {
            // Matched against the screen ID set in Init, which is also the ID the save is sent
            // with.
            if (args.ScreenID == this.ID)
            {
                if (args.IsSuccess)
                {
                    Dictionary<Int32, Int32> map = args.LogicalPhysicalMap;
                    if (map != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (ViewDialog != null)
                            {
                                foreach (KeyValuePair<Int32, Int32> pair in map)
                                {
                                    // Marks each saved pair valid on the wall, then closes the
                                    // dialog through its cancel handler.
                                    ViewDialog.screenWall.SetValidate(pair.Key, pair.Value, true);
                                }
                            }
                            this.LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.CancelBtn_Click(this, new RoutedEventArgs());
                        }));
                    }

                }
                else
                {
                    if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.ShowMessageDialog(args.ErrorMessage);
                        }));
                    }
                }
            }
        }
        #endregion
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
