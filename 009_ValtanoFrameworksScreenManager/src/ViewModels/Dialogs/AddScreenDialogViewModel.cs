/*
 * Backs the dialog that adds or modifies a screen: it holds the layout, resolution, timing and
 * colour fields the view binds to, loads them from a screen record, and sends the edited record
 * back through AthenaIIService. Init must run first with the dialog. For a new screen Init fills
 * the fields at once; for a modify, InitViewModelInfo runs later from the query reply on the
 * dispatcher. The Rate, TPix and TLine setters keep Freq in step. SetScreenInfo starts a save
 * whose completion handlers update the shared screen map, may send a tile mapping, and close the
 * dialog; Clear then detaches the handlers the constructor attached.
 */
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    /// <summary>
    /// Property setters raise change notification by name, and several also trigger wall redraws,
    /// Freq recalculation or list reloads, so assigning a property and assigning its backing field
    /// behave differently.
    /// </summary>
    public class AddScreenDialogViewModel : BindableBase
    {
        /// <summary>
        /// 正在编辑的屏幕信息
        /// </summary>
        public ScreenInfo ScreenInfomation;
        /// <summary>
        /// Logger keyed by this class; it is only written from the catch in the set-screen
        /// completion handler.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region 构造函数
        /// <summary>
        /// Attaches the three completion handlers before Init can send any request, so no reply
        /// arrives unobserved; they stay attached until Clear removes them.
        /// </summary>
        public AddScreenDialogViewModel()
        {
            AthenaIIService.OnQueryScreenDisplayInfoComplete += AthenaIIService_OnQueryScreenDisplayInfoComplete;
            AthenaIIService.OnSetScreenInfoComplete += AthenaIIService_OnSetScreenInfoComplete;
            AthenaIIService.OnSetScreenLogicalMappingComplete += AthenaIIService_OnSetScreenLogicalMappingComplete;
        }
        #endregion

        #region 变量
        /// <summary>
        /// Chosen once in Init; it decides the title, whether IsEnabled is forced on, how
        /// FillScreenInfo picks the ID, whether shrinking the wall trims mappings, and which
        /// topology refresh runs after a save.
        /// </summary>
        private DialogType dialogType
        {
            get;
            set;
        }
        public string TitleTxt
        {
            get
            {
                return titleTxt;
            }

            set
            {
                titleTxt = value;

                OnPropertyChanged("TitleTxt");
            }
        }
        /// <summary>
        /// Starts at -1 and is set by Init; the query and mapping completion handlers ignore
        /// replies for any other screen ID.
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
        /// Also drives PropertyVisible: true shows the property area and false collapses it, so the
        /// two stay in step when set through this property.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                isEnabled = value;

                OnPropertyChanged("IsEnabled");

                if(isEnabled)
                {
                    PropertyVisible = Visibility.Visible;
                }
                else
                {
                    PropertyVisible = Visibility.Collapsed;
                }
            }
        }
        public Visibility PropertyVisible
        {
            get
            {
                return propertyVisible;
            }

            set
            {
                propertyVisible = value;

                OnPropertyChanged("PropertyVisible");
            }
        }
        public Visibility AdvanVisible
        {
            get
            {
                return advanVisible;
            }

            set
            {
                advanVisible = value;

                OnPropertyChanged("AdvanVisible");
            }
        }
        /// <summary>
        /// Redraws the wall preview only for a positive value and only once Init has supplied the
        /// dialog; zero or negative values are stored and notified but not drawn. The vertical
        /// count, pixel size, virtual count and virtual size setters below follow the same rule.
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

                if (ViewDialog != null && horizontalNumber > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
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

                if (ViewDialog != null && verticalNumber > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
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

                if (ViewDialog != null && horizontalPixel > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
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

                if (ViewDialog != null && verticalPixel > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        public int HorizontalGap
        {
            get
            {
                return horizontalGap;
            }

            set
            {
                horizontalGap = value;

                OnPropertyChanged("HorizontalGap");
            }
        }
        public int VerticalGap
        {
            get
            {
                return verticalGap;
            }

            set
            {
                verticalGap = value;

                OnPropertyChanged("VerticalGap");
            }
        }
        /// <summary>
        /// Stores the frame rate, then recomputes Freq from it and, once initialisation is done,
        /// loads matching timing values from the selected resolution.
        /// </summary>
        public int Rate
        {
            get
            {
                return rate;
            }

            set
            {
                rate = value;

                OnPropertyChanged("Rate");

                // Skipped while InitViewModelInfo is loading (IsInit false), so stored timing is
                // not replaced by table values. Afterwards it takes, from the selected
                // resolution's PixelItemList, the entry whose Freq is numerically nearest the new
                // rate; ties keep the earlier entry because the comparison is strict. Example:
                // entries with Freq 50 and 60 and rate 59 pick the 60 entry.
                if (IsInit)
                {
                    ScreenPixelItemInfo modeInfo = null;
                    if (ViewDialog != null && ViewDialog.pixel != null && ViewDialog.pixel.SelectedItem != null)
                    {
                        ScreenPixelInfo info = ViewDialog.pixel.SelectedItem as ScreenPixelInfo;
                        if (info != null)
                        {
                            int space = 0;
                            foreach (ScreenPixelItemInfo item in info.PixelItemList)
                            {
                                if (modeInfo == null)
                                {
                                    modeInfo = item;
                                    space = Math.Abs(rate - item.Freq);
                                }
                                else
                                {
                                    int tspace = Math.Abs(rate - item.Freq);
                                    if (tspace < space)
                                    {
                                        space = tspace;
                                        modeInfo = item;
                                    }
                                }
                            }
                        }
                    }
                    // Assigning TPix and TLine here runs their setters, which already recompute
                    // Freq; the block below computes it once more from the final values. With no
                    // resolution selected or an empty item list, the current timing stays.
                    if (modeInfo != null)
                    {
                        TPix = modeInfo.TPix;
                        TLine = modeInfo.TLine;
                        HWidth = modeInfo.HWidth;
                        VWidth = modeInfo.VWidth;
                        ACT_HPos = modeInfo.ACT_HPos;
                        ACT_VPos = modeInfo.ACT_VPos;
                        F0_BSize = modeInfo.F0_BSize;
                        F1_TSize = modeInfo.F1_TSize;
                        HPol = modeInfo.HPol;
                        VPol = modeInfo.VPol;
                    }
                }

                // Freq is TPix x TLine x frame rate / 1,000,000, scaled by 65536 and truncated to
                // int. Example: 2200 x 1125 x 60 = 148,500,000, giving 148.5 and Freq 9,732,096.
                // Interlaced mode with TPix 858 uses a fixed Freq instead of the formula.
                if(PixelMode==PixelModeType.InterlacedPixel && TPix == 858)
                {
                    Freq = 884736;
                }
                else if(PixelMode == PixelModeType.InterlacedPixel)
                {//隔行采集，帧频降低一半
                    // The rate is halved with integer division, so 59 becomes 29 before the
                    // product. The product tPix x tLine x rate is int arithmetic and must stay
                    // within int range.
                    double showFreq = tPix * tLine * (rate/2) / 1000000.0;
                    Freq = (int)(showFreq * 65536);
                }
                else
                {
                    double showFreq = (tPix * tLine * rate) / 1000000.0;
                    Freq = (int)(showFreq * 65536);
                }
            }
        }
        /// <summary>
        /// Same three-way Freq recalculation as in Rate. It reads the backing fields, so when Rate
        /// copies a table entry TPix is applied with the old tLine, and the later TLine assignment
        /// produces the value from both new numbers.
        /// </summary>
        public int TPix
        {
            get
            {
                return tPix;
            }

            set
            {
                tPix = value;

                OnPropertyChanged("TPix");

                if (PixelMode == PixelModeType.InterlacedPixel && TPix == 858)
                {
                    Freq = 884736;
                }
                else if (PixelMode == PixelModeType.InterlacedPixel)
                {//隔行采集，帧频降低一半
                    double showFreq = tPix * tLine * (rate/2) / 1000000.0;
                    Freq = (int)(showFreq * 65536);
                }
                else
                {
                    double showFreq = (tPix * tLine * rate) / 1000000.0;
                    Freq = (int)(showFreq * 65536);
                }
            }
        }
        public int TLine
        {
            get
            {
                return tLine;
            }

            set
            {
                tLine = value;

                OnPropertyChanged("TLine");

                if (PixelMode == PixelModeType.InterlacedPixel && TPix == 858)
                {
                    Freq = 884736;
                }
                else if (PixelMode == PixelModeType.InterlacedPixel)
                {//隔行采集，帧频降低一半
                    double showFreq = tPix * tLine * (rate/2) / 1000000.0;
                    Freq = (int)(showFreq * 65536);
                }
                else
                {
                    double showFreq = (tPix * tLine * rate) / 1000000.0;
                    Freq = (int)(showFreq * 65536);
                }
            }
        }
        public int HWidth
        {
            get
            {
                return hWidth;
            }

            set
            {
                hWidth = value;

                OnPropertyChanged("HWidth");
            }
        }
        public int VWidth
        {
            get
            {
                return vWidth;
            }

            set
            {
                vWidth = value;

                OnPropertyChanged("VWidth");
            }
        }
        public int ACT_HPos
        {
            get
            {
                return act_hPos;
            }

            set
            {
                act_hPos = value;

                OnPropertyChanged("ACT_HPos");
            }
        }
        public int ACT_VPos
        {
            get
            {
                return act_vPos;
            }

            set
            {
                act_vPos = value;

                OnPropertyChanged("ACT_VPos");
            }
        }
        public int Freq
        {
            get
            {
                return freq;
            }
            set
            {
                // ShowFreq is the integer quotient freq / 65536, so the fraction is dropped:
                // 9,732,096 gives 148, not 148.5.
                freq = value;

                OnPropertyChanged("Freq");
                //设置时钟频率
                ShowFreq = freq / 65536;
            }
        }

        public int ShowFreq
        {
            get
            {
                return showFreq;
            }
            set
            {
                showFreq = value;
                OnPropertyChanged("ShowFreq");
            }
        }
        public bool HPol
        {
            get
            {
                return hPol;
            }

            set
            {
                hPol = value;

                OnPropertyChanged("HPol");
            }
        }
        public bool VPol
        {
            get
            {
                return vPol;
            }

            set
            {
                vPol = value;

                OnPropertyChanged("VPol");
            }
        }
        /// <summary>
        /// Rebuilds ScreenPixelInfoList in place from CurrentLocationInfo for the chosen mode, so
        /// CurrentLocationInfo must be loaded before this setter runs. Only the interlaced case
        /// replaces RateList, using the list mapped to the first resolution's name; when that name
        /// has no mapping, or in the other two modes, RateList keeps its previous contents.
        /// </summary>
        public PixelModeType PixelMode
        {
            get
            {
                return pixelMode;
            }

            set
            {
                pixelMode = value;

                OnPropertyChanged("PixelMode");

                ScreenPixelInfoList.Clear();
                switch (pixelMode)
                {
                    case PixelModeType.NormalPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.NomalPixelInfoList)
                        {
                            ScreenPixelInfoList.Add(item);
                        }
                        break;
                    case PixelModeType.HighPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.HighPixelInfoList)
                        {
                            ScreenPixelInfoList.Add(item);
                        }
                        break;
                    case PixelModeType.InterlacedPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.InterlacedPixelInfoList)
                        {
                            ScreenPixelInfoList.Add(item);
                        }
                        if (ScreenPixelInfoList.Count > 0)
                        {
                            string name = ScreenPixelInfoList[0].Name;
                            if (CurrentLocationInfo.InterlacedRateMapping.ContainsKey(name))
                            {
                                RateList.Clear();
                                List<int> rateList = CurrentLocationInfo.InterlacedRateMapping[name];
                                foreach (int item in rateList)
                                {
                                    RateList.Add(item);
                                }
                            }
                        }
                        break;
                }
            }
        }
        public int F0_BSize
        {
            get
            {
                return f0_BSize;
            }

            set
            {
                f0_BSize = value;

                OnPropertyChanged("F0_BSize");
            }
        }
        public int F1_TSize
        {
            get
            {
                return f1_TSize;
            }
            set
            {
                f1_TSize = value;

                OnPropertyChanged("F1_TSize");
            }
        }

        public string BottomColor
        {
            get
            {
                return bottomColor;
            }

            set
            {
                bottomColor = value;

                OnPropertyChanged("BottomColor");
            }
        }

        public string NoSignalColor
        {
            get
            {
                return noSignalColor;
            }

            set
            {
                noSignalColor = value;

                OnPropertyChanged("NoSignalColor");
            }
        }
        /// <summary>
        /// Resolution choices for the current pixel mode, cleared and refilled by the PixelMode
        /// setter rather than replaced.
        /// </summary>
        public ObservableCollection<ScreenPixelInfo> ScreenPixelInfoList
        {
            get
            {
                return screenPixelInfoList;
            }

            set
            {
                screenPixelInfoList = value;

                OnPropertyChanged("ScreenPixelInfoList");
            }
        }
        /// <summary>
        /// Built by InitViewModelInfo from the loaded record; its IsCan and IsHPixMode flags choose
        /// the initial pixel mode, and its pixel size chooses which resolution entry gets selected.
        /// Each load with non-zero pixel sizes appends one more entry to its PixelItemList.
        /// </summary>
        public ScreenPixelInfo CurrentScreenPixelInfo
        {
            get
            {
                return currentScreenPixelInfo;
            }

            set
            {
                currentScreenPixelInfo = value;

                OnPropertyChanged("CurrentScreenPixelInfo");
            }
        }
        /// <summary>
        /// Shown while a request is outstanding; the completion paths collapse it before closing
        /// the dialog or showing an error.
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
        /// Frame rates offered in the rate combo; InitViewModelInfo selects the entry nearest Rate
        /// from it.
        /// </summary>
        public ObservableCollection<int> RateList
        {
            get
            {
                return rateList;
            }

            set
            {
                rateList = value;

                OnPropertyChanged("RateList");
            }
        }
        /// <summary>
        /// Redraws the wall preview on any change once the dialog is set, with no value check;
        /// VPixEnable below behaves the same way.
        /// </summary>
        public bool VModeEnable
        {
            get
            {
                return vModeEnable;
            }

            set
            {
                vModeEnable = value;

                OnPropertyChanged("VModeEnable");

                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        public bool VPixEnable
        {
            get
            {
                return vPixEnable;
            }

            set
            {
                vPixEnable = value;

                OnPropertyChanged("VPixEnable");

                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        public int HorizontalVNumber
        {
            get
            {
                return horizontalVNumber;
            }

            set
            {
                horizontalVNumber = value;

                OnPropertyChanged("HorizontalVNumber");

                if (ViewDialog != null && horizontalVNumber > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        public int VerticalVNumber
        {
            get
            {
                return verticalVNumber;
            }

            set
            {
                verticalVNumber = value;

                OnPropertyChanged("VerticalVNumber");

                if (ViewDialog != null && verticalVNumber > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        public int VirtualWidth
        {
            get
            {
                return virtualWidth;
            }

            set
            {
                virtualWidth = value;

                OnPropertyChanged("VirtualWidth");

                if (ViewDialog != null && virtualWidth > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        public int VirtualHeight
        {
            get
            {
                return virtualHeight;
            }

            set
            {
                virtualHeight = value;

                OnPropertyChanged("VirtualHeight");

                if (ViewDialog != null && virtualHeight > 0)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }
        #endregion
        #region 变量定义
        /// <summary>
        /// Default title resolved from application resources when the view model is constructed;
        /// FindResource throws if the key is missing.
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_NewScreen").ToString();
        private int id = -1;
        private bool isEnabled = false;
        private Visibility propertyVisible = Visibility.Collapsed;
        private Visibility advanVisible = Visibility.Collapsed;
        private int horizontalNumber = 0;
        private int verticalNumber = 0;
        private double horizontalPixel = 0;
        private double verticalPixel = 0;
        private int horizontalGap = 0;
        private int verticalGap = 0;
        /// <summary>
        /// Defaults of 60 for the rate and 1 for TPix and TLine; Freq stays 0 until one of those
        /// setters recalculates it.
        /// </summary>
        private int rate = 60;
        private int tPix = 1;
        /// <summary>
        /// From here the backing fields are public; assigning one directly skips change
        /// notification and the Freq and list updates the setters perform.
        /// </summary>
        public int tLine = 1;
        public int hWidth;
        public int vWidth;
        public int act_hPos;
        public int act_vPos;
        public int freq;
        public int showFreq;
        public bool hPol = false;
        public bool vPol = false;
        /// <summary>
        /// Resolution tables for the screen, loaded by InitViewModelInfo through
        /// GetScreenPixelInfoFromFile; the PixelMode setter reads it directly.
        /// </summary>
        public LocalResolutionInfo CurrentLocationInfo;
        public PixelModeType pixelMode = PixelModeType.NormalPixel;
        public int f0_BSize;
        public int f1_TSize;
        /// <summary>
        /// Colours are kept as strings for binding and converted to and from the record's integer
        /// form by ColorHelper.
        /// </summary>
        public string bottomColor = "Black";
        public string noSignalColor = "#FF0000FF";
        private ObservableCollection<ScreenPixelInfo> screenPixelInfoList = new ObservableCollection<ScreenPixelInfo>();
        private ScreenPixelInfo currentScreenPixelInfo = new ScreenPixelInfo();
        private Visibility loadingVisibled = Visibility.Collapsed;
        private ObservableCollection<int> rateList = new ObservableCollection<int>();
        private bool vModeEnable;
        private bool vPixEnable;
        private int horizontalVNumber;
        private int verticalVNumber;
        private int virtualWidth;
        private int virtualHeight;
        #endregion
        #region 方法
        /// <summary>
        /// Logical tile index to -1 entries for tiles removed by shrinking the wall; built by
        /// IsNeedClearOutOfScreenMapping and sent by the set-screen completion handler when it is
        /// not empty.
        /// </summary>
        public Dictionary<int, int> LogicalIDPhysicalIDMapping = new Dictionary<int, int>();
        /// <summary>
        /// The dialog view; null until Init, which is why the setters check it before asking for a
        /// redraw.
        /// </summary>
        private DeviceTopo_AddScreenDialog ViewDialog;
        /// <summary>
        /// False while InitViewModelInfo loads values and true afterwards; only the Rate setter
        /// reads it, to decide whether to pull timing from the resolution table.
        /// </summary>
        public bool IsInit = false;
        /// <summary>
        /// 初始化页面(在ShowDialog之前调用)
        /// </summary>
        /// <param name="dialog"></param>
        /// <param name="type"></param>
        /// <param name="screenID"></param>
        public void Init(DeviceTopo_AddScreenDialog dialog, DialogType type, int screenID)
        {
            // The loading indicator goes up first; for a new screen InitViewModelInfo collapses it
            // at once, for a modify it stays until the query reply arrives.
            LoadingVisibled = Visibility.Visible;
            ViewDialog = dialog;
            dialogType = type;
            ID = screenID;
            if (dialogType == DialogType.Type_NewScreen)
            {
                TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_NewScreen").ToString();

                //新增屏幕
                ScreenInfo info = null;
                // A copy of an existing entry for a new screen is reset to the default layout: 2 x 2
                // tiles, 800 x 600, no gaps, with fixed colour words.
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(screenID))
                {
                    ScreenInfo cached = AthenaIIData.ScreenIDScreenInfoMapping[screenID];
                    info = new ScreenInfo();
                    CopyScreenInfo(cached, info);
                    // CopyScreenInfo does not copy ID, URI, IsHPixMode or the two F sizes, so they
                    // are copied from the cached record here.
                    info.ID = cached.ID;
                    info.URI = cached.URI;
                    info.IsHPixMode = cached.IsHPixMode;
                    info.F0_BSize = cached.F0_BSize;
                    info.F1_TSize = cached.F1_TSize;
                    info.HorizontalNumber=2;
                    info.VerticalNumber=2;
                    info.HorizontalGap =0;
                    info.VerticalGap=0;
                    info.HorizontalPixel=800;
                    info.VerticalPixel=600;
                    info.BottomColor=0x0000;
                    info.NoSignalColor=0x75F0; 
                }
                else
                {
                    // Only the tile counts are set; the rest keep ScreenInfo's defaults, and
                    // InitViewModelInfo skips its timing block when either pixel size is zero.
                    info = new ScreenInfo();
                    info.HorizontalNumber = 2;
                    info.VerticalNumber = 2;
                }
                
                InitViewModelInfo(info);
            }
            else if (dialogType == DialogType.Type_ModifyScreen)
            {
                // A modify fills nothing here; the display-info query's completion handler calls
                // InitViewModelInfo with the stored record once the reply arrives.
                TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_ModifyScreen").ToString();
                //修改屏幕
                AthenaIIService.QueryScreenDisplayInfo(ID);
                AthenaIIService.QueryScreenDetailInfo(ID, QueryDeviceType.Screen_AddScreen);
            }
        }
        /// <summary>
        /// 显示信息到页面
        /// </summary>
        /// <param name="info"></param>
        public void InitViewModelInfo(ScreenInfo info)
        {
            // IsInit goes false first, so the Rate assignment below recomputes Freq but does not
            // overwrite the loaded timing with table values.
            IsInit = false; 
            ScreenInfomation = info;

            // A new screen always starts enabled; a modify shows the record's stored flag.
            if (dialogType == DialogType.Type_NewScreen)
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = info.IsEnabled;
            }
            
            HorizontalNumber = info.HorizontalNumber;
            VerticalNumber = info.VerticalNumber;
            HorizontalGap = info.HorizontalGap;
            VerticalGap = info.VerticalGap;
            BottomColor = ColorHelper.ConvertFromInt(info.BottomColor);
            NoSignalColor = ColorHelper.ConvertFromInt(info.NoSignalColor);
            VModeEnable = info.VModeEnable;
            VPixEnable = info.VPixEnable;
            VirtualWidth = info.VirtualWidth;
            VirtualHeight = info.VirtualHeight;
            HorizontalVNumber = info.HorizontalVNumber;
            VerticalVNumber = info.VerticalVNumber;
            // Drops trim entries left from an earlier save attempt; SetScreenInfo builds them
            // again.
            LogicalIDPhysicalIDMapping.Clear();

            // Timing is loaded only when both pixel sizes are non-zero; otherwise the timing
            // fields keep their current values and the resolution match below uses
            // CurrentScreenPixelInfo's existing size.
            if (info.HorizontalPixel != 0 && info.VerticalPixel != 0)
            {
                CurrentScreenPixelInfo.HorizontalPixel = HorizontalPixel = info.HorizontalPixel;
                CurrentScreenPixelInfo.VerticalPixel = VerticalPixel = info.VerticalPixel;
                CurrentScreenPixelInfo.IsCan = info.IsCan;
                CurrentScreenPixelInfo.IsHPixMode = info.IsHPixMode;
                CurrentScreenPixelInfo.Name = string.Format("{0}x{1}", CurrentScreenPixelInfo.HorizontalPixel, CurrentScreenPixelInfo.VerticalPixel);

                // Each load adds one timing entry that mirrors the record to
                // CurrentScreenPixelInfo.
                ScreenPixelItemInfo item = new ScreenPixelItemInfo();
                CurrentScreenPixelInfo.PixelItemList.Add(item);

                item.TPix = TPix = info.TPix;
                item.TLine = TLine = info.TLine;
                item.HWidth = HWidth = info.HWidth;
                item.VWidth = VWidth = info.VWidth;
                item.ACT_HPos = ACT_HPos = info.ACT_HPos;
                item.ACT_VPos = ACT_VPos = info.ACT_VPos;
                item.F0_BSize = F0_BSize = info.F0_BSize;
                item.F1_TSize = F1_TSize = info.F1_TSize;
                item.Freq = Freq = info.Freq;

                // The frame rate is derived back from Freq: Freq x 1,000,000 / (TPix x TLine x
                // 65536), rounded to nearest. Example: Freq 9,732,096 with 2200 x 1125 gives
                // exactly 60. The numerator is computed in ulong, so Freq x 1,000,000 does not
                // wrap in int.
                ulong h = (ulong)TPix;
                ulong v = (ulong)TLine;
                ulong fn = (ulong)Freq;
                double r = ((fn * 1000000) / (h * v * 65536D));
                // Interlaced records double the rounded value, so the result is always even: r =
                // 29.97 rounds to 30 and gives Rate 60.
                if (CurrentScreenPixelInfo.IsCan)
                {//隔行扫描，帧频翻倍
                    Rate = (int)(r + 0.5) * 2;
                }
                else
                {
                    Rate = (int)(r + 0.5);
                }
                // The Rate setter has just recomputed Freq from the rounded rate, which can differ
                // from the stored value; this restores the record's exact Freq.
                Freq = info.Freq;

                item.HPol = HPol = info.HPol;
                item.VPol = VPol = info.VPol;
            }

            // Has to come before PixelMode is set, because that setter reads these tables.
            CurrentLocationInfo = AthenaIIService.GetScreenPixelInfoFromFile(ID);

            //显示类型
            if (CurrentScreenPixelInfo.IsCan)
            {
                // The mode combo index is set directly: 2 for interlaced, 1 for high, 0 for
                // normal. This needs ViewDialog to have been supplied by Init.
                PixelMode = PixelModeType.InterlacedPixel;
                ViewDialog.pixelMode.SelectedIndex = 2;
            }
            else if (CurrentScreenPixelInfo.IsHPixMode)
            {
                PixelMode = PixelModeType.HighPixel;
                ViewDialog.pixelMode.SelectedIndex = 1;
            }
            else
            {
                PixelMode = PixelModeType.NormalPixel;
                ViewDialog.pixelMode.SelectedIndex = 0;
            }
            
            //显示分辨率
            if (ViewDialog != null&& ViewDialog.pixel!=null)
            {
                // Selects the first resolution whose width and height both match; if none match,
                // the selection is left as it was.
                if (ScreenPixelInfoList != null)
                {
                    foreach (ScreenPixelInfo pix in ScreenPixelInfoList)
                    {
                        if (pix.HorizontalPixel == CurrentScreenPixelInfo.HorizontalPixel
                            && pix.VerticalPixel == CurrentScreenPixelInfo.VerticalPixel)
                        {
                            ViewDialog.pixel.SelectedItem = pix;
                            break;
                        }
                    }
                }
            }

            //根据 帧频显示
            if (ViewDialog != null && ViewDialog.rateCombo != null)
            {
                // Selects the rate entry nearest Rate; ties keep the earlier index. nearlyValue
                // starts at 1000, so an empty list, or one where every entry is 1000 or more away,
                // selects index 0. Example: RateList 50, 60, 75 and Rate 59 select index 1.
                int nearlyIndex = 0;
                int index = 0;
                int nearlyValue = 1000;
                foreach (int it in RateList)
                {
                    if (Math.Abs(it - Rate) < nearlyValue)
                    {
                        nearlyValue = Math.Abs(it - Rate);
                        nearlyIndex = index;
                    }
                    index++;
                }
                ViewDialog.rateCombo.SelectedIndex = nearlyIndex;
            }
            LoadingVisibled = Visibility.Collapsed;

            // From here on, rate changes pull timing from the selected resolution.
            IsInit = true;
        }
        /// <summary>
        /// 在SHowDialog关闭后调用
        /// </summary>
        public void Clear()
        {
            //取消订阅事件
            AthenaIIService.OnQueryScreenDisplayInfoComplete -= AthenaIIService_OnQueryScreenDisplayInfoComplete;
            // Must mirror the constructor's three subscriptions; a handler left attached keeps
            // this instance receiving later completions.
            AthenaIIService.OnSetScreenInfoComplete -= AthenaIIService_OnSetScreenInfoComplete;
            AthenaIIService.OnSetScreenLogicalMappingComplete -= AthenaIIService_OnSetScreenLogicalMappingComplete;
        }

        /// <summary>
        /// 是否需要清理屏幕外的窗口映射信息
        /// </summary>
        /// <returns></returns>
        public bool IsNeedClearOutOfScreenMapping()
        {
            // Only a modify that lowers the tile count produces entries: tiles from the new count
            // up to the old count minus one map to -1. Example: 3 x 3 shrunk to 2 x 2 gives
            // entries 4 to 8, five in all, and returns true. Since counts are compared, 2 x 3 to 3
            // x 2 returns false with an empty map, as does any growth or a new screen.
            bool result = false;
            LogicalIDPhysicalIDMapping.Clear();
            if (dialogType == DialogType.Type_ModifyScreen)
            {
                int oriScreenNum = ScreenInfomation.HorizontalNumber * ScreenInfomation.VerticalNumber;
                int newScreenNum = HorizontalNumber * VerticalNumber;
                if (newScreenNum < oriScreenNum)
                {
                    result = true;
                    for (int i = newScreenNum; i < oriScreenNum; i++)
                    {
                        LogicalIDPhysicalIDMapping.Add(i, -1);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 数据是否可用
        /// </summary>
        /// <returns></returns>
        public string ValueIsValid()
        {
            // Empty string means valid; otherwise the localized message for the first failed
            // check, in the order shown, so only one problem is reported at a time. Gaps, pixel
            // sizes, polarity, F0/F1 sizes and colours are not checked.
            string result = string.Empty;
            if (HorizontalNumber <= 0 || VerticalNumber <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_SplitCountError").ToString();
            }
            else if (Rate <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_RateError").ToString();
            }
            else if (TPix <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_TPixError").ToString();
            }
            else if (TLine <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_TLineError").ToString();
            }
            else if (HWidth <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_HorWidthError").ToString();
            }
            else if (VWidth <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_VerWidthError").ToString();
            }
            else if (ACT_HPos <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_ACT_HPosError").ToString();
            }
            else if (ACT_VPos <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_ACT_VPosError").ToString();
            }

            return result;
        }

        /// <summary>
        /// ViewModel的数据赋值到ScreenInfo实体对象中 
        /// </summary>
        /// <returns></returns>
        private ScreenInfo FillScreenInfo()
        {
            ScreenInfo info = new ScreenInfo();
            // A new screen whose ID already has a record keeps that ID and the URI of the record
            // being shown.
            if (dialogType == DialogType.Type_NewScreen)
            {
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(ID))
                {
                    info.ID = ID;
                    info.URI = ScreenInfomation.URI;
                }
                else
                {
                    // Otherwise takes the lowest ID below ScreenCountMaxValue with no record: with
                    // 0, 1 and 3 in use it picks 2, named Screen3. If every ID is taken, id stays
                    // -1.
                    int id = -1;
                    for (int i = 0; i < AthenaIIData.AthenaIIInfo.ScreenCountMaxValue; i++)
                    {
                        if (!AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(i))
                        {
                            id = i;
                            break;
                        }
                    }
                    info.ID = id;
                    info.Name = string.Format("Screen{0}", info.ID + 1);
                    info.URI = string.Format("2000000{0}", info.ID);
                    info.AthenaID = "10000001";
                }
            }
            else
            {
                info.ID = ID;
                info.URI = ScreenInfomation.URI;
            }
            info.IsEnabled = IsEnabled;
            info.HorizontalNumber = HorizontalNumber;
            info.VerticalNumber = VerticalNumber;
            info.HorizontalGap = HorizontalGap;
            info.VerticalGap = VerticalGap;
            info.HorizontalPixel = HorizontalPixel;
            info.VerticalPixel = VerticalPixel;
            info.TPix = TPix;
            info.TLine = TLine;
            info.HWidth = HWidth;
            info.VWidth = VWidth;
            info.ACT_HPos = ACT_HPos;
            info.ACT_VPos = ACT_VPos;
            info.Freq = Freq;
            info.HPol = HPol;
            info.VPol = VPol;

            // The mode flags come from the pixelMode field; for each of the three modes at most
            // one of IsCan and IsHPixMode is true.
            switch (pixelMode)
            {
                case PixelModeType.NormalPixel:
                    info.IsCan = false;
                    info.IsHPixMode = false;
                    break;
                case PixelModeType.HighPixel:
                    info.IsCan = false;
                    info.IsHPixMode = true;
                    break;
                case PixelModeType.InterlacedPixel:
                    info.IsCan = true;
                    info.IsHPixMode = false;
                    break;
            }
            info.F0_BSize = F0_BSize;
            info.F1_TSize = F1_TSize;
            // Colour strings are converted back to the record's integer form.
            info.BottomColor = ColorHelper.ConvertFromString(BottomColor);
            info.NoSignalColor = ColorHelper.ConvertFromString(NoSignalColor);
            info.VModeEnable = VModeEnable;
            info.VPixEnable = VPixEnable;
            info.VirtualHeight = VirtualHeight;
            info.VirtualWidth = VirtualWidth;
            info.HorizontalVNumber = HorizontalVNumber;
            info.VerticalVNumber = VerticalVNumber;

            return info;
        }
        /// <summary>
        /// 拷贝ScreenInfo
        /// </summary>
        /// <param name="sourInfo"></param>
        /// <param name="desInfo"></param>
        private void CopyScreenInfo(ScreenInfo sourInfo, ScreenInfo desInfo)
        {
            // Copies the layout, timing, polarity, colour and virtual fields; ID, URI, Name,
            // IsHPixMode, F0_BSize and F1_TSize are left untouched in the destination.
            desInfo.IsEnabled = sourInfo.IsEnabled;
            desInfo.HorizontalNumber = sourInfo.HorizontalNumber;
            desInfo.VerticalNumber = sourInfo.VerticalNumber;
            desInfo.HorizontalGap = sourInfo.HorizontalGap;
            desInfo.VerticalGap = sourInfo.VerticalGap;
            desInfo.HorizontalPixel = sourInfo.HorizontalPixel;
            desInfo.VerticalPixel = sourInfo.VerticalPixel;
            desInfo.TPix = sourInfo.TPix;
            desInfo.TLine = sourInfo.TLine;
            desInfo.HWidth = sourInfo.HWidth;
            desInfo.VWidth = sourInfo.VWidth;
            desInfo.ACT_HPos = sourInfo.ACT_HPos;
            desInfo.ACT_VPos = sourInfo.ACT_VPos;
            desInfo.Freq = sourInfo.Freq;
            desInfo.HPol = sourInfo.HPol;
            desInfo.VPol = sourInfo.VPol;
            desInfo.IsCan = sourInfo.IsCan;
            desInfo.BottomColor = sourInfo.BottomColor;
            desInfo.NoSignalColor = sourInfo.NoSignalColor;
            desInfo.VModeEnable = sourInfo.VModeEnable;
            desInfo.VPixEnable = sourInfo.VPixEnable;
            desInfo.VirtualHeight = sourInfo.VirtualHeight;
            desInfo.VirtualWidth = sourInfo.VirtualWidth;
            desInfo.HorizontalVNumber = sourInfo.HorizontalVNumber;
            desInfo.VerticalVNumber = sourInfo.VerticalVNumber;

            //重新初始化LodicalIDPhysicalIDMapping（清空）
            int screenCount = desInfo.HorizontalNumber * desInfo.VerticalNumber;
            // The destination's tile mapping is rebuilt under its lock with one entry per tile,
            // keyed 0 to count minus one, each -1. Example: 2 x 3 tiles give keys 0 to 5. Any
            // earlier mapping there is discarded.
            lock (desInfo.LogicalIDPhysicalIDMappingLocker)
            {
                desInfo.LogicalIDPhysicalIDMapping.Clear();
                for (int i = 0; i < screenCount; i++)
                {
                    desInfo.LogicalIDPhysicalIDMapping.Add(i, -1);
                }
            }
        }

        /// <summary>
        /// 设置屏幕属性(可能的情况 1、屏幕在Topo中 ；2、屏幕不在Topo中)
        /// 设置后的结果消息中，可能有两个设置；1、设置屏幕信息、2、设置物理逻辑映射
        /// 前一个设置后会调用后一个设置
        /// </summary>
        public void SetScreenInfo()
        {
            // The trim map must be built before the request is sent, because the completion
            // handler reads it to choose between sending a mapping and closing. The boolean result
            // is not needed; the map's count carries the same information.
            LoadingVisibled = Visibility.Visible;
            IsNeedClearOutOfScreenMapping();
            ScreenInfo info = FillScreenInfo();
            AthenaIIService.SetScreenInfo(info);
        }
        #endregion

        #region AthenaSDK回调函数处理
        private void AthenaIIService_OnQueryScreenDisplayInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Replies for other screens are ignored. UI work is queued with BeginInvoke on the
            // application dispatcher, so it runs after this handler returns. A successful reply
            // whose screen has no stored record is shown as an error with errMsg.
            if (screenID == ID)
            {
                if (isSuccess)
                {
                    if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(ID))
                    {
                        ScreenInfo info = AthenaIIData.ScreenIDScreenInfoMapping[ID];
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            InitViewModelInfo(info);
                        }));
                    }
                    else if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.ShowMessageDialog(errMsg);
                        }));
                    }
                }
                else if (ViewDialog != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(errMsg);
                    }));
                }
            }
        }

        private void AthenaIIService_OnSetScreenInfoComplete(object sender, SetScreenInfoEventArgs args)
        {
            try
            {
                // On success the shared screen map is updated first, then the tile mapping step
                // runs; on failure only the error message is shown and the loading indicator
                // hidden.
                if (args.IsSuccess)
                {
                    ScreenManagerViewModel viewModel = ScreenManagerViewModel.GetInstance();
                    //屏幕不在Topo图中,则新增、刷新Topo
                    if (!AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(args.ScreenID))
                    {
                        // An ID not yet in the map is added with the record from the reply, then
                        // topology data is rebuilt and the topology refreshed.
                        AthenaIIData.ScreenIDScreenInfoMapping.Add(args.ScreenID, args.ScreenInfomation);
                        AthenaIIData.UpdateDeviceTopoData();
                        viewModel.OnRefreshTopoEvent(false);
                    }
                    //屏幕在Topo中且开启此弹窗,则修改、刷新Topo
                    else
                    {
                        // An existing record is updated in place through CopyScreenInfo, which
                        // also resets its tile mapping to all -1. A new-screen dialog rebuilds
                        // topology data before refreshing; a modify only requests a refresh with
                        // true.
                        ScreenInfo info = AthenaIIData.ScreenIDScreenInfoMapping[args.ScreenID];
                        CopyScreenInfo(args.ScreenInfomation, info);
                        if (dialogType == DialogType.Type_NewScreen)
                        {
                            AthenaIIData.UpdateDeviceTopoData();
                            viewModel.OnRefreshTopoEvent(false);
                        }
                        else
                        {
                            viewModel.OnRefreshTopoEvent(true);
                        }
                    }

                    //设置屏幕与窗口的逻辑映射
                    if (LogicalIDPhysicalIDMapping.Count > 0)
                    {
                        // The dialog stays open; OnSetScreenLogicalMappingComplete closes it when
                        // the mapping reply arrives.
                        AthenaIIService.SetPhysicalLogicalMapping(ID, LogicalIDPhysicalIDMapping);
                    }
                    //屏幕不存在窗口信息，则不需要发送设置窗口映射请求，需发关闭窗口弹窗的消息
                    else if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // With no mapping to send the dialog closes here; if either gap is
                            // negative, OSD is first switched off along with its text and mouse
                            // options.
                            if (HorizontalGap < 0 || VerticalGap < 0)
                            {
                                AthenaIIService.SetOSDParamInfo(new OSDInfo() { Enabled = false, TextEnabled = false, MouseEnabled = false });
                            }
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.CancelBtn_Click(this,new RoutedEventArgs());
                        }));
                    }
                }
                else if (ViewDialog != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(args.ErrorMessage);
                    }));
                }
            }
            catch (Exception e)
            {
                // Exceptions raised in this handler are logged and not rethrown.
                logger.Error(e.Message, e);
            }
        }

        private void AthenaIIService_OnSetScreenLogicalMappingComplete(object sender, SetScreenLogicalPhysicalEventArgs args)
        {
            // Matched against the screen ID set in Init, which is also the ID the mapping is sent
            // with.
            if (args.ScreenID == ID)
            {
                // A successful reply closes the dialog only when it carries a map; a failed one
                // shows its error message.
                if (args.IsSuccess)
                {
                    Dictionary<int, int> map = args.LogicalPhysicalMap;
                    if (map != null && ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.CancelBtn_Click(this, new RoutedEventArgs());
                        }));
                    }
                }
                else if (ViewDialog != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.ShowMessageDialog(args.ErrorMessage);
                    }));
                }
            }
        }
        #endregion
    }
}
