/*
 * Backs a dialog that shows and changes the output resolution and timing of one Apollo output
 * port, or of every port when the port ID is negative. Init stores the view and either asks the
 * service for the port's current settings or initialises at once from a new, empty info; the
 * query's completion event marshals back to the UI thread and calls InitViewModel. InitViewModel
 * copies the values into bindable properties, loads the local presets, picks the pixel mode and
 * selects the matching preset and refresh rate in the view's combo boxes. After that, changing
 * Rate pulls the nearest timing preset and recomputes the scaled Freq. SetPixInfo sends one info
 * per target port, and the set-complete event either closes the dialog or shows the error; Clear
 * detaches the two handlers that the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.ScreenManager.ViewModels;

namespace Valtano.Frameworks.ApolloScreenManager.Views.Dialogs
{
    /// <summary>
    /// Bindable state for the output resolution dialog. Every setter raises PropertyChanged, and
    /// several setters also update other properties, so the order in which properties are assigned
    /// matters.
    /// </summary>
    public class ApolloOutputResolutionViewModel : BindableBase
    {
        /// <summary>
        /// One logger shared by all instances, tagged with this class's type through reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Attaches both service completion handlers. They stay attached, and keep this instance
        /// reachable from the service events, until Clear removes them.
        /// </summary>
        public ApolloOutputResolutionViewModel()
        {
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete += new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnSetApolloOutputInfoComplete += new QueryScreenDisplayInfoComplete(AthenaIIService_OnSetApolloOutputInfoComplete);
        }

        #region 界面属性
        /// <summary>
        /// -1 until Init assigns the physical port. A negative value means the dialog edits all
        /// ports at once.
        /// </summary>
        private int id = -1;

        public int ID
        {
            get { return id; }
            // The setter also derives the port label and its layout. For example, with id 0 the
            // label reads port 1 in the normal case, and port 1 and port 2 under AthenaIIDS, where
            // each entry spans two ports.
            set
            {
                id = value;
                OnPropertyChanged("ID");
                if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIDS)
                {
                    IDTxt = string.Format("端口{0},端口{1}", id + 1, id + 2);
                }
                else
                {
                    IDTxt = string.Format("端口{0}", id + 1);
                }
                // A negative ID hides the port label, which through PortTxtVisible shows the
                // warning text instead, and moves the margin left. Margins are WPF thickness
                // strings in left,top,right,bottom order.
                if (id < 0)
                {
                    PortTxtVisible = Visibility.Collapsed;
                    PortTxtMargin = "15,3,3,3";
                }
                else
                {
                    PortTxtVisible = Visibility.Visible;
                    PortTxtMargin = "50,3,3,3";
                }
            }
        }

        private string idTxt = "";
        public string IDTxt
        {
            get { return idTxt; }
            set
            {
                idTxt = value;
                OnPropertyChanged("IDTxt");
            }
        }

        private Visibility portTxtVisible = Visibility.Collapsed;
        public Visibility PortTxtVisible
        {
            get { return portTxtVisible; }
            // Keeps the warning text visible exactly when the port label is hidden, so the view
            // shows only one of the two.
            set
            {
                portTxtVisible = value;
                if (portTxtVisible == Visibility.Visible)
                {
                    WarnTxtVisible = Visibility.Collapsed;
                }
                else
                {
                    WarnTxtVisible = Visibility.Visible;
                }
                OnPropertyChanged("PortTxtVisible");
            }
        }

        private Visibility warnTxtVisible = Visibility.Collapsed;
        public Visibility WarnTxtVisible
        {
            get { return warnTxtVisible; }
            set
            {
                warnTxtVisible = value;
                OnPropertyChanged("WarnTxtVisible");
            }
        }

        /// <summary>
        /// Placeholder only; the ID setter always overwrites it with 15 or 50 as the left margin.
        /// </summary>
        private string portTxtMargin = "80,3,3,3";
        public string PortTxtMargin
        {
            get { return portTxtMargin; }
            set
            {
                portTxtMargin = value;
                OnPropertyChanged("PortTxtMargin");
            }
        }

        private Visibility advanVisible = Visibility.Collapsed;

        public Visibility AdvanVisible
        {
            get { return advanVisible; }
            set
            {
                advanVisible = value;
                OnPropertyChanged("AdvanVisible");
            }
        }

        private double horizontalPixel;
        public double HorizontalPixel
        {
            get { return horizontalPixel; }
            set
            {
                horizontalPixel = value;
                OnPropertyChanged("HorizontalPixel");
            }
        }

        private double verticalPixel;
        public double VerticalPixel
        {
            get { return verticalPixel; }
            set
            {
                verticalPixel = value;
                OnPropertyChanged("VerticalPixel");
            }
        }

        private int rate = 60;
        public int Rate
        {
            get { return rate; }
            // Besides storing the rate, the setter loads the nearest timing preset once
            // initialisation is done, and always recomputes Freq from the current totals.
            set
            {
                rate = value;
                OnPropertyChanged("Rate");
                // IsInit is false while InitViewModel fills the properties, so device values are
                // not replaced by preset values during loading.
                if (IsInit)
                {
                    //查询最接近的参数
                    ScreenPixelItemInfo nearestInfo = null;
                    // Searches the preset currently selected in the view's pixel combo for the
                    // timing entry whose Freq is closest to the rate. For rate 59 and entries of
                    // 50, 60 and 75 the differences are 9, 1 and 16, so the 60 entry wins; on a
                    // tie the earlier entry is kept. An empty list leaves nearestInfo null and
                    // nothing is copied.
                    if (ViewDialog != null && ViewDialog.pixel != null && ViewDialog.pixel.SelectedItem != null)
                    {
                        ScreenPixelInfo info = ViewDialog.pixel.SelectedItem as ScreenPixelInfo;
                        if (info != null)
                        {
                            int min = 0;
                            int temp = 0;
                            foreach (ScreenPixelItemInfo item in info.PixelItemList)
                            {
                                if (nearestInfo == null)
                                {
                                    nearestInfo = item;
                                    min = Math.Abs(rate - item.Freq);
                                }
                                else
                                {
                                    temp = Math.Abs(rate - item.Freq);
                                    if (temp < min)
                                    {
                                        min = temp;
                                        nearestInfo = item;
                                    }
                                }
                            }
                        }
                    }

                    if (nearestInfo != null)
                    {
                        TPix = nearestInfo.TPix;
                        TLine = nearestInfo.TLine;
                        HWidth = nearestInfo.HWidth;
                        VWidth = nearestInfo.VWidth;
                        ACT_HPos = nearestInfo.ACT_HPos;
                        ACT_VPos = nearestInfo.ACT_VPos;
                        F0_BSize = nearestInfo.F0_BSize;
                        F1_TSize = nearestInfo.F1_TSize;
                        HPol = nearestInfo.HPol;
                        VPol = nearestInfo.VPol;
                    }
                }

                // Interlaced mode with a TPix of 858 uses a fixed Freq constant and returns early,
                // skipping the formula below.
                if (PixelMode == PixelModeType.InterlacedPixel && TPix == 858)//特殊处理
                {
                    Freq = 884736;
                    return;
                }

                // Freq is total pixels times total lines times the rate, divided by one million
                // and scaled by 65536. For example, 2200 × 1125 × 60 / 1,000,000 = 148.5, which
                // gives Freq 9,732,096. In interlaced mode the rate is halved with integer
                // division first, so 60 becomes 30 and 59 becomes 29.
                if (PixelMode == PixelModeType.InterlacedPixel)
                {
                    double f = ((double)(tPix * tLine) * (rate / 2)) / 1000000;
                    Freq = (int)(f * 65536);
                }
                else
                {
                    double f = ((double)(tPix * tLine) * rate) / 1000000;
                    Freq = (int)(f * 65536);
                }
            }
        }

        /// <summary>
        /// Starts at 1 rather than 0, so the divisor in InitViewModel's rate calculation is not
        /// zero before real timing values arrive.
        /// </summary>
        private int tPix = 1;
        public int TPix
        {
            get { return tPix; }
            set
            {
                tPix = value;
                OnPropertyChanged("TPix");
            }
        }

        public int tLine = 1;
        public int TLine
        {
            get { return tLine; }
            set
            {
                tLine = value;
                OnPropertyChanged("TLine");
            }
        }

        public int hWidth;
        public int HWidth
        {
            get { return hWidth; }
            set
            {
                hWidth = value;
                OnPropertyChanged("HWidth");
            }
        }

        public int vWidth;
        public int VWidth
        {
            get { return vWidth; }
            set
            {
                vWidth = value;
                OnPropertyChanged("VWidth");
            }
        }

        public int act_hPos;
        public int ACT_HPos
        {
            get { return act_hPos; }
            set
            {
                act_hPos = value;
                OnPropertyChanged("ACT_HPos");
            }
        }

        public int act_vPos;
        public int ACT_VPos
        {
            get { return act_vPos; }
            set
            {
                act_vPos = value;
                OnPropertyChanged("ACT_VPos");
            }
        }

        public int freq;
        public int Freq
        {
            get { return freq; }
            set
            {
                freq = value;
                OnPropertyChanged("Freq");
                // ShowFreq is Freq with the 65536 scale removed by integer division, so it
                // truncates; 9,732,096 shows as 148.
                ShowFreq = freq / 65536;
            }
        }

        public int showFreq;
        public int ShowFreq
        {
            get { return showFreq; }
            set
            {
                showFreq = value;
                OnPropertyChanged("ShowFreq");
            }
        }

        public bool hPol;
        public bool HPol
        {
            get { return hPol; }
            set
            {
                hPol = value;
                OnPropertyChanged("HPol");
            }
        }

        public bool vPol;
        public bool VPol
        {
            get { return vPol; }
            set
            {
                vPol = value;
                OnPropertyChanged("VPol");
            }
        }

        public PixelModeType pixelMode;
        public PixelModeType PixelMode
        {
            get { return pixelMode; }
            // Switching the mode refills ScreenPixelInfoList from the matching preset list in
            // CurrentLocationInfo. That field must therefore already be loaded, which
            // InitViewModel does before it assigns the mode.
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
                    // Only interlaced mode refills RateList, using the allowed rates mapped to the
                    // first preset's name. The other modes leave RateList as it was, and an empty
                    // interlaced list also leaves it unchanged.
                    case PixelModeType.InterlacedPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.InterlacedPixelInfoList)
                        {
                            ScreenPixelInfoList.Add(item);
                        }

                        if (ScreenPixelInfoList.Count > 0)
                        {
                            string key = ScreenPixelInfoList[0].Name;
                            if (CurrentLocationInfo.InterlacedRateMapping.ContainsKey(key))
                            {
                                RateList.Clear();
                                List<int> list = CurrentLocationInfo.InterlacedRateMapping[key];
                                foreach (int rate in list)
                                {
                                    RateList.Add(rate);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public int f0_BSize;
        public int F0_BSize
        {
            get { return f0_BSize; }
            set
            {
                f0_BSize = value;
                OnPropertyChanged("F0_BSize");
            }
        }

        public int f1_TSize;
        public int F1_TSize
        {
            get { return f1_TSize; }
            set
            {
                f1_TSize = value;
                OnPropertyChanged("F1_TSize");
            }
        }
        #endregion

        /// <summary>
        /// 当前系统中所有的屏幕列表
        /// </summary>
        private ObservableCollection<ScreenPixelInfo> screenPixelInfoList = new ObservableCollection<ScreenPixelInfo>();
        /// <summary>
        /// The presets offered for the current pixel mode. The PixelMode setter clears and refills
        /// this collection in place rather than replacing it.
        /// </summary>
        public ObservableCollection<ScreenPixelInfo> ScreenPixelInfoList
        {
            get { return screenPixelInfoList; }
            set
            {
                screenPixelInfoList = value;
                OnPropertyChanged("ScreenPixelInfoList");
            }
        }

        /// <summary>
        /// 当前所选中的屏幕信息
        /// </summary>
        private ScreenPixelInfo currentScreenPixelInfo = new ScreenPixelInfo();
        /// <summary>
        /// Describes the resolution currently on the device. InitViewModel fills it, and its
        /// dimensions are used to find and select the matching preset.
        /// </summary>
        public ScreenPixelInfo CurrentScreenPixelInfo
        {
            get { return currentScreenPixelInfo; }
            set
            {
                currentScreenPixelInfo = value;
                OnPropertyChanged("CurrentScreenPixelInfo");
            }
        }

        private Visibility netConfigVisibled = Visibility.Collapsed;
        public Visibility NetConfigVisibled
        {
            get { return netConfigVisibled; }
            set
            {
                netConfigVisibled = value;
                OnPropertyChanged("NetConfigVisibled");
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

        private ObservableCollection<int> rateList = new ObservableCollection<int>();
        public ObservableCollection<int> RateList
        {
            get { return rateList; }
            set
            {
                rateList = value;
                OnPropertyChanged("RateList");
            }
        }

        /// <summary>
        /// Presets read from a file for the current ID. InitViewModel reloads it on every call, and
        /// the PixelMode setter reads it.
        /// </summary>
        public LocalResolutionInfo CurrentLocationInfo;

        /// <summary>
        /// The dialog view. This model reads and sets its pixel, pixelMode and rateCombo selections
        /// directly and calls back into it to show errors or to close.
        /// </summary>
        private ApolloOutputResolution ViewDialog;

        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="view"></param>
        /// <param name="physicalID"></param>
        /// <param name="isShowNetBtn"></param>
        public void Init(ApolloOutputResolution view, int physicalID, bool isShowNetBtn)
        {
            // The loading indicator stays up until InitViewModel finishes or the query handler
            // reports a failure.
            LoadingVisibled = Visibility.Visible;
            ViewDialog = view;
            this.ID = physicalID;
            if (isShowNetBtn)
            {
                NetConfigVisibled = Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed, so the button is invisible but its layout space is
                // kept.
                NetConfigVisibled = Visibility.Hidden;
            }

            // For a real port the settings come back asynchronously: -1 here is the screen ID that
            // the completion handler filters on. For all ports, the model initialises at once from
            // a freshly constructed info.
            if (ID >= 0)
            {
                AthenaIIService.QueryApolloScreenDisplayInfo(-1, ID);
            }
            else
            {
                ApolloOutputInfo info = new ApolloOutputInfo();
                InitViewModel(info);
            }
        }

        /// <summary>
        /// 更新ViewModel属性
        /// </summary>
        /// <param name="info"></param>
        public void InitViewModel(ApolloOutputInfo info)
        {
            // Turned off so that the Rate assignments below do not trigger the nearest-preset
            // lookup; it is turned back on at the end of this method.
            IsInit = false;
            // The device values are copied only when both pixel counts are non-zero; otherwise
            // only the mode and preset selection below run.
            if (info.HorizontalPixel != 0 && info.VerticalPixel != 0)
            {
                CurrentScreenPixelInfo.HorizontalPixel = HorizontalPixel = info.HorizontalPixel;
                CurrentScreenPixelInfo.VerticalPixel = VerticalPixel = info.VerticalPixel;
                CurrentScreenPixelInfo.IsCan = info.IsCan;
                CurrentScreenPixelInfo.IsHPixMode = info.IsHPixMode;
                CurrentScreenPixelInfo.Name = string.Format("{0}x{1}", CurrentScreenPixelInfo.HorizontalPixel, CurrentScreenPixelInfo.VerticalPixel);
                // A timing entry built from the device values is appended to the current screen
                // info, so its PixelItemList also records what the hardware reported.
                ScreenPixelItemInfo itemInfo = new ScreenPixelItemInfo();
                CurrentScreenPixelInfo.PixelItemList.Add(itemInfo);
                itemInfo.TPix = TPix = info.TPix;
                itemInfo.TLine = TLine = info.TLine;
                itemInfo.HWidth = HWidth = info.HWidth;
                itemInfo.VWidth = VWidth = info.VWidth;
                itemInfo.ACT_HPos = ACT_HPos = info.ACT_HPos;
                itemInfo.ACT_VPos = ACT_VPos = info.ACT_VPos;
                itemInfo.F0_BSize = F0_BSize = info.F0_BSize;
                itemInfo.F1_TSize = F1_TSize = info.F1_TSize;
                // The Rate assignment below recomputes Freq from TPix, TLine and the rounded rate,
                // so this device value is replaced by the recomputed one.
                itemInfo.Freq = Freq = info.Freq;
                ulong tPix = (ulong)TPix;
                ulong tLine = (ulong)TLine;
                ulong freq = (ulong)Freq;
                // Inverts the Freq formula and rounds to the nearest integer. For example,
                // 9,732,096 × 1,000,000 / (2200 × 1125 × 65536) = 60.0, which gives Rate 60. The
                // values are widened to ulong and double to avoid int overflow in the product.
                double rate = ((double)freq * 1000000) / ((double)tPix * tLine * 65536);
                Rate = (int)(rate + 0.5);
                itemInfo.HPol = HPol = info.HPol;
                itemInfo.VPol = VPol = info.VPol;
            }
            
            // Loaded before PixelMode is assigned, because the PixelMode setter reads these preset
            // lists.
            CurrentLocationInfo = AthenaIIService.GetScreenPixelInfoFromFile(ID);
            // The device flags choose the mode, and the combo index follows the order normal 0,
            // high 1, interlaced 2. IsCan is tested first, so it wins if both flags are set.
            if (CurrentScreenPixelInfo.IsCan)//隔行
            {
                PixelMode = PixelModeType.InterlacedPixel;
                ViewDialog.pixelMode.SelectedIndex = 2;
                // The value derived above is halved relative to the interlaced rate, so it is
                // doubled here. Now that the mode is interlaced, the Rate setter halves it again,
                // and Freq comes out equal to the device value: 30 becomes 60, which gives Freq at
                // 30.
                Rate = Rate * 2;
            }
            else if (CurrentScreenPixelInfo.IsHPixMode)//高像素
            {
                PixelMode = PixelModeType.HighPixel;
                ViewDialog.pixelMode.SelectedIndex = 1;
            }
            else//正常
            {
                PixelMode = PixelModeType.NormalPixel;
                ViewDialog.pixelMode.SelectedIndex = 0;
            }
            // Selects the first preset whose width and height equal the device resolution; the
            // loop breaks after that first match. If nothing matches, the view's selection is left
            // untouched.
            if (ViewDialog != null && ViewDialog.pixel != null && ScreenPixelInfoList != null)
            {
                foreach (ScreenPixelInfo item in ScreenPixelInfoList)
                {
                    //此处注意保证一定要和当前从硬件设备中获取的分辨率一样
                    if (item.HorizontalPixel == CurrentScreenPixelInfo.HorizontalPixel && item.VerticalPixel == CurrentScreenPixelInfo.VerticalPixel)
                    {
                        ViewDialog.pixel.SelectedItem = item;
                        if (PixelMode == PixelModeType.InterlacedPixel)//隔行
                        {
                            //选中刷新率
                            string key = item.Name;
                            // Defaults to the first rate when the current Rate is not in the list.
                            // If the rate appears more than once, the last occurrence is selected.
                            int index = 0;
                            if (CurrentLocationInfo.InterlacedRateMapping.ContainsKey(key))
                            {
                                RateList.Clear();
                                int count = 0;
                                List<int> list = CurrentLocationInfo.InterlacedRateMapping[key];
                                foreach (int rate in list)
                                {
                                    RateList.Add(rate);
                                    if (Rate == rate)
                                    {
                                        index = count;
                                    }
                                    count++;
                                }
                            }
                            ViewDialog.rateCombo.SelectedIndex = index;
                        }
                        break;
                    }
                }
            }

            // Hides the loading indicator and re-enables the Rate setter's preset lookup now that
            // all values are in place.
            LoadingVisibled = Visibility.Collapsed;
            IsInit = true;
        }

        /// <summary>
        /// 填充修改的信息
        /// </summary>
        /// <returns></returns>
        private ApolloOutputInfo FillOutputInfo()
        {
            // Collects the editable properties into a new info. Name and LogicalID are not set
            // here.
            ApolloOutputInfo info = new ApolloOutputInfo();
            info.ID = ID;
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
            // Maps the mode back to the same two device flags that InitViewModel read: interlaced
            // sets IsCan, high pixel sets IsHPixMode, and normal clears both.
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
                default:
                    break;
            }

            info.F0_BSize = F0_BSize;
            info.F1_TSize = F1_TSize;
            return info;
        }

        /// <summary>
        /// Must be called when the dialog is done. Removing a new delegate works because delegates
        /// with the same target and method compare equal, so the handlers attached in the
        /// constructor are detached.
        /// </summary>
        public void Clear()
        {
            //取消订阅事件
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete -= new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnSetApolloOutputInfoComplete -= new QueryScreenDisplayInfoComplete(AthenaIIService_OnSetApolloOutputInfoComplete);
        }

        /// <summary>
        /// 屏幕信息设置
        /// </summary>
        public void SetPixInfo()
        {
            ApolloOutputInfo info = FillOutputInfo();
            List<ApolloOutputInfo> infoList = new List<ApolloOutputInfo>();
            // A negative ID fans the settings out to every known output except the AineDVIO
            // subtype. Each copy keeps its own port ID and takes all other values from the single
            // filled info.
            if (info.ID < 0)//所有端口
            {
                foreach (ApolloOutputInfo outInfo in AthenaIIData.ApolloOutputIDAndItemInfoMapping.Values)
                {
                    if (outInfo.Type == AthenaII_SubType.AineDVIO)
                    {
                        continue;
                    }

                    ApolloOutputInfo cpyinfo = new ApolloOutputInfo();
                    cpyinfo.ID = outInfo.ID;
                    cpyinfo.Name = info.Name;
                    cpyinfo.LogicalID = info.LogicalID;
                    cpyinfo.HorizontalPixel = info.HorizontalPixel;
                    cpyinfo.VerticalPixel = info.VerticalPixel;
                    cpyinfo.TPix = info.TPix;
                    cpyinfo.TLine = info.TLine;
                    cpyinfo.HWidth = info.HWidth;
                    cpyinfo.VWidth = info.VWidth;
                    cpyinfo.ACT_HPos = info.ACT_HPos;
                    cpyinfo.ACT_VPos = info.ACT_VPos;
                    cpyinfo.Freq = info.Freq;
                    cpyinfo.HPol = info.HPol;
                    cpyinfo.VPol = info.VPol;
                    cpyinfo.IsCan = info.IsCan;
                    cpyinfo.IsHPixMode = info.IsHPixMode;
                    cpyinfo.F0_BSize = info.F0_BSize;
                    cpyinfo.F1_TSize = info.F1_TSize;
                    infoList.Add(cpyinfo);
                }
            }
            else
            {
                infoList.Add(info);
            }

            // The negative ID, rather than a port ID, is passed when all ports are targeted. The
            // set-complete handler compares against this.ID, so it matches the reply for the same
            // value.
            AthenaIIService.SetApolloPixelInfo(infoList, info.ID);
        }

        /// <summary>
        /// Runs when the settings query completes and marshals its work to the UI thread with
        /// BeginInvoke. Only replies for screen ID -1, the value Init passes, are handled.
        /// </summary>
        private void AthenaIIService_OnQueryApolloScreenDisplayInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == -1)
            {
                if (isSuccess)
                {
                    // On success the result is read from the shared output mapping for this port.
                    // If the port is missing, nothing happens and the loading indicator stays
                    // visible.
                    if (AthenaIIData.ApolloOutputIDAndItemInfoMapping.ContainsKey(ID))
                    {
                        ApolloOutputInfo info = AthenaIIData.ApolloOutputIDAndItemInfoMapping[ID];
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            InitViewModel(info);
                        }));
                    }
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                            LoadingVisibled = Visibility.Collapsed;
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Ignores completions for other port IDs. On success it hides loading and closes the
        /// dialog with the chosen width and height; on failure it shows the service's error text
        /// and leaves the dialog open.
        /// </summary>
        private void AthenaIIService_OnSetApolloOutputInfoComplete(bool isSuccess, int physicalID, string errMsg)
        {
            if (physicalID == this.ID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.SuccessClose(HorizontalPixel, VerticalPixel);
                        }
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                            LoadingVisibled = Visibility.Collapsed;
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Public flag: false during InitViewModel, true once it finishes, and it gates the
        /// nearest-preset lookup in the Rate setter.
        /// </summary>
        public bool IsInit;
    }
}
