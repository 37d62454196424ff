/*
 * Backs a dialog that edits an output's resolution and video timing, either for one port (ID zero
 * or above) or, when ID is -1, for every signal row the user ticks. Init binds the view, loads
 * values through InitViewModel and builds the paired signal list. InitViewModel sets PixelMode,
 * which fills the resolution list from the location info, and then sets Rate, whose setter copies
 * the timing of the preset with the closest rate and recomputes Freq as a value scaled by 65536.
 * SetPixInfo packs the fields into ApolloOutputInfo records for the service. The service's
 * completion events are handled on the UI dispatcher and either reload the view model, close the
 * dialog or show an error; Clear detaches them.
 */
namespace Valtano.Frameworks.ApolloScreenManager.Views.Dialogs
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System;
    using System.Windows;
    using EvdeVex.Common;
    using EvdeVex.Common.LoggerManager;
    using EvdeVex.Common.Models;
    using EvdeVex.Common.MVVM;
    using EvdeVex.Core.Datas;
    using EvdeVex.Core.Services;
    using EvdeVex.Core.Utilitys;
    using Valtano.Frameworks.ScreenManager.Models;
    using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;

    public class DeviceOutputResolutionViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A negative value means no single port: the ID setter picks the narrower label margin,
        /// and SetPixInfo sends one record per selected signal row instead of one for this ID.
        /// </summary>
        private int id = -1;
        private string idTxt = "";

        /// <summary>
        /// Keys are even base IDs; an odd ID is folded into the row of the even ID just below it,
        /// so each SignalList row holds a pair of outputs.
        /// </summary>
        private Dictionary<int, DeviceSignalListItem> DeviceSignalListItemMapping =
            new Dictionary<int, DeviceSignalListItem>();
        private ObservableCollection<DeviceSignalListItem> signalList = new ObservableCollection<DeviceSignalListItem>();
        private Visibility portTxtVisible = Visibility.Collapsed;
        private Visibility warnTxtVisible = Visibility.Collapsed;
        private string portTxtMargin = "80,3,3,3";
        private Visibility advanVisible = Visibility.Collapsed;
        private double horizontalPixel = 0;
        private double verticalPixel = 0;
        private int rate = 60;
        private int tPix = 1;
        /// <summary>
        /// Public backing fields for the timing properties; writing them directly skips change
        /// notification, and for rate-related values it also skips the Freq recalculation.
        /// </summary>
        public int tLine = 1;
        public int hWidth = 0;
        public int vWidth = 0;
        public int act_hPos = 0;
        public int act_vPos = 0;
        public int freq = 0;
        public int showFreq = 0;
        public bool hPol;
        public bool vPol;
        private ObservableCollection<ScreenPixelInfo> screenPixelInfoList = new ObservableCollection<ScreenPixelInfo>();
        /// <summary>
        /// Filled by InitViewModel from AthenaIIService.GetScreenPixelInfoFromFile; the PixelMode
        /// setter reads its lists and its interlaced rate mapping, so it must be loaded before
        /// PixelMode is assigned.
        /// </summary>
        public LocalResolutionInfo CurrentLocationInfo;
        private ScreenPixelInfo currentScreenPixelInfo = new ScreenPixelInfo();
        public PixelModeType pixelMode;
        public int f0_BSize = 0;
        public int f1_TSize = 0;
        private Visibility loadingVisibled = Visibility.Collapsed;
        private DeviceOutputResolution ViewDialog;
        /// <summary>
        /// Stays false while InitViewModel runs, so the Rate setter keeps the timing just loaded
        /// from the device instead of replacing it with the closest preset entry.
        /// </summary>
        public bool IsInit = false;

        /// <summary>
        /// The service events are reached through the type name, so these subscriptions hold this
        /// instance until Clear removes them.
        /// </summary>
        public DeviceOutputResolutionViewModel()
        {
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete +=
                new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnSetApolloOutputInfoComplete +=
              new QueryScreenDisplayInfoComplete(AthenaIIService_OnSetApolloOutputInfoComplete);
        }

        public int ID
        {
            set
            {
                this.id = value;
                OnPropertyChanged("ID");

                // The label shows id + 1, so -1 shows 0 and port 0 shows 1.
                IDTxt = string.Format("端口{0}", id + 1);
                if (id < 0)
                {
                    PortTxtMargin = "15,3,3,3";
                }
                else
                {
                    PortTxtMargin = "50,3,3,3";
                }
            }
            get { return this.id; }
        }

        public string IDTxt
        {
            set
            {
                this.idTxt = value;
                OnPropertyChanged("IDTxt");
            }
            get { return this.idTxt; }
        }

        public ObservableCollection<DeviceSignalListItem> SignalList
        {
            set
            {
                this.signalList = value;
                OnPropertyChanged("SignalList");
            }
            get { return this.signalList; }
        }

        public Visibility PortTxtVisible
        {
            set
            {
                this.portTxtVisible = value;
                // The warning text follows the port text: only Collapsed hides it, and any other
                // value (including Hidden) makes it Visible.
                if (portTxtVisible == Visibility.Collapsed)
                {
                    WarnTxtVisible = Visibility.Collapsed;
                }
                else
                {
                    WarnTxtVisible = Visibility.Visible;
                }
                OnPropertyChanged("PortTxtVisible");
            }
            get { return this.portTxtVisible; }
        }

        public Visibility WarnTxtVisible
        {
            set
            {
                this.warnTxtVisible = value;
                OnPropertyChanged("WarnTxtVisible");
            }
            get { return this.warnTxtVisible; }
        }

        public string PortTxtMargin
        {
            set
            {
                this.portTxtMargin = value;
                OnPropertyChanged("PortTxtMargin");
            }
            get { return this.portTxtMargin; }
        }

        public Visibility AdvanVisible
        {
            set
            {
                this.advanVisible = value;
                OnPropertyChanged("AdvanVisible");
            }
            get { return this.advanVisible; }
        }

        public double HorizontalPixel
        {
            get { return horizontalPixel; }
            set
            {
                horizontalPixel = value;
                OnPropertyChanged("HorizontalPixel");
            }
        }

        public double VerticalPixel
        {
            get { return verticalPixel; }
            set
            {
                verticalPixel = value;
                OnPropertyChanged("VerticalPixel");
            }
        }

        public int Rate
        {
            get { return rate; }
            set
            {
                rate = value;
                OnPropertyChanged("Rate");

                // Once initialised, a rate change picks the entry of the selected resolution whose
                // Freq is closest to the new rate and copies all its timing values; before that,
                // only Freq is recomputed below.
                if (IsInit)
                {
                    ScreenPixelItemInfo currentItemInfo = null;
                    if (ViewDialog != null && ViewDialog.pixel != null && ViewDialog.pixel.SelectedItem != null)
                    {
                        ScreenPixelInfo info = ViewDialog.pixel.SelectedItem as ScreenPixelInfo;
                        if (info != null)
                        {
                            int minRate = 0;
                            // The strict less-than keeps the first of tied entries; for example,
                            // entries at 50 and 60 with rate 59 give differences 9 and 1, so the
                            // 60 entry wins.
                            foreach (ScreenPixelItemInfo itemInfo in info.PixelItemList)
                            {
                                if (currentItemInfo == null)
                                {
                                    currentItemInfo = itemInfo;
                                    minRate = Math.Abs(rate - itemInfo.Freq);
                                }
                                else
                                {
                                    int tmp = Math.Abs(rate - itemInfo.Freq);
                                    if (tmp < minRate)
                                    {
                                        minRate = tmp;
                                        currentItemInfo = itemInfo;
                                    }
                                }
                            }
                        }
                    }
                    // When nothing is selected in the view or the entry list is empty, the current
                    // timing values are left as they are.
                    if (currentItemInfo != null)
                    {
                        TPix = currentItemInfo.TPix;
                        TLine = currentItemInfo.TLine;
                        HWidth = currentItemInfo.HWidth;
                        VWidth = currentItemInfo.VWidth;
                        ACT_HPos = currentItemInfo.ACT_HPos;
                        ACT_VPos = currentItemInfo.ACT_VPos;
                        F0_BSize = currentItemInfo.F0_BSize;
                        F1_TSize = currentItemInfo.F1_TSize;
                        HPol = currentItemInfo.HPol;
                        VPol = currentItemInfo.VPol;
                    }
                }

                // Freq is the pixel clock in MHz times 65536, built from total pixels, total lines
                // and rate; it reads PixelMode, so PixelMode must be set before Rate.
                if (PixelMode == PixelModeType.InterlacedPixel)
                {
                    // A TPix of 858 in interlaced mode takes this fixed Freq instead of the
                    // formula.
                    if (TPix == 858)
                    {
                        Freq = 884736;
                    }
                    else
                    {
                        // Interlaced rates are stored at double the frame rate, so the clock uses
                        // half; rate / 2 is integer division, so 59 gives 29.
                        double ff = tPix * tLine * (rate / 2) / 1000000.0;
                        Freq = (int)(ff * 65536);
                    }
                }
                else
                {
                    // For example, 2200 pixels x 1125 lines x 60 = 148,500,000, giving ff = 148.5
                    // and Freq = 9,732,096.
                    double ff = tPix * tLine * rate / 1000000.0;
                    Freq = (int)(ff * 65536);
                }
            }
        }

        public int TPix
        {
            get { return tPix; }
            set
            {
                tPix = value;
                OnPropertyChanged("TPix");
            }
        }

        public int TLine
        {
            get { return tLine; }
            set
            {
                tLine = value;
                OnPropertyChanged("TLine");
            }
        }

        public int HWidth
        {
            get { return hWidth; }
            set
            {
                hWidth = value;
                OnPropertyChanged("HWidth");
            }
        }

        public int VWidth
        {
            get { return vWidth; }
            set
            {
                vWidth = value;
                OnPropertyChanged("VWidth");
            }
        }

        public int ACT_HPos
        {
            get { return act_hPos; }
            set
            {
                act_hPos = value;
                OnPropertyChanged("ACT_HPos");
            }
        }

        public int ACT_VPos
        {
            get { return act_vPos; }
            set
            {
                act_vPos = value;
                OnPropertyChanged("ACT_VPos");
            }
        }

        public int Freq
        {
            get { return freq; }
            set
            {
                freq = value;
                OnPropertyChanged("Freq");

                // Integer division drops the fraction, so a Freq of 9,732,096 shows as 148.
                ShowFreq = freq / 65536;
            }
        }

        public int ShowFreq
        {
            get { return showFreq; }
            set
            {
                showFreq = value;
                OnPropertyChanged("ShowFreq");
            }
        }

        public bool HPol
        {
            get { return hPol; }
            set
            {
                hPol = value;
                OnPropertyChanged("HPol");
            }
        }

        public bool VPol
        {
            get { return vPol; }
            set
            {
                vPol = value;
                OnPropertyChanged("VPol");
            }
        }

        public PixelModeType PixelMode
        {
            get { return pixelMode; }
            set
            {
                pixelMode = value;
                OnPropertyChanged("PixelMode");
                // The list is refilled on every assignment, even when the mode is unchanged; a
                // mode not in the switch leaves it empty.
                this.ScreenPixelInfoList.Clear();

                switch (pixelMode)
                {
                    case PixelModeType.NormalPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.NomalPixelInfoList)
                        {
                            this.ScreenPixelInfoList.Add(item);
                        }
                        break;

                    case PixelModeType.HighPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.HighPixelInfoList)
                        {
                            this.ScreenPixelInfoList.Add(item);
                        }
                        break;

                    case PixelModeType.InterlacedPixel:
                        foreach (ScreenPixelInfo item in CurrentLocationInfo.InterlacedPixelInfoList)
                        {
                            this.ScreenPixelInfoList.Add(item);
                        }
                        // Only interlaced mode rebuilds RateList, using the first resolution's
                        // name as the key; the other modes leave RateList unchanged.
                        if (ScreenPixelInfoList.Count > 0)
                        {
                            string name = ScreenPixelInfoList[0].Name;
                            if (CurrentLocationInfo.InterlacedRateMapping.ContainsKey(name))
                            {
                                this.RateList.Clear();
                                List<int> rateList = CurrentLocationInfo.InterlacedRateMapping[name];
                                foreach (int rate in rateList)
                                {
                                    this.RateList.Add(rate);
                                }
                            }
                        }
                        break;
                }
            }
        }

        public int F0_BSize
        {
            get { return f0_BSize; }
            set
            {
                f0_BSize = value;
                OnPropertyChanged("F0_BSize");
            }
        }

        public int F1_TSize
        {
            get { return f1_TSize; }
            set
            {
                f1_TSize = value;
                OnPropertyChanged("F1_TSize");
            }
        }

        public ObservableCollection<ScreenPixelInfo> ScreenPixelInfoList
        {
            get { return screenPixelInfoList; }
            set
            {
                screenPixelInfoList = value;
                OnPropertyChanged("ScreenPixelInfoList");
            }
        }

        public ScreenPixelInfo CurrentScreenPixelInfo
        {
            get { return currentScreenPixelInfo; }
            set
            {
                currentScreenPixelInfo = value;
                OnPropertyChanged("CurrentScreenPixelInfo");
            }
        }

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
        /// Shows the loading indicator, attaches the view, resets to the all-selected-signals ID
        /// and loads defaults before building the signal rows; the indicator is hidden again at the
        /// end of InitViewModel.
        /// </summary>
        public void Init(DeviceOutputResolution view)
        {
            LoadingVisibled = Visibility.Visible;
            ViewDialog = view;

            ID = -1;
            ApolloOutputInfo info = new ApolloOutputInfo();
            InitViewModel(info);

            InitSignalList();
        }

        /// <summary>
        /// Copies device values into the bound properties and into CurrentScreenPixelInfo, then
        /// picks the pixel mode, recomputes Rate and Freq, and selects the matching resolution and
        /// rate in the view.
        /// </summary>
        public void InitViewModel(ApolloOutputInfo info)
        {
            IsInit = false;

            // The timing block runs only when both pixel counts are nonzero; otherwise only the
            // mode and selection steps below run, on the current values.
            if (info.HorizontalPixel != 0 && info.VerticalPixel != 0)
            {
                CurrentScreenPixelInfo.HorizontalPixel = HorizontalPixel = info.HorizontalPixel;
                CurrentScreenPixelInfo.VerticalPixel = VerticalPixel = info.VerticalPixel;
                CurrentScreenPixelInfo.IsCan = info.IsCan;
                CurrentScreenPixelInfo.IsHPixMode = info.IsHPixMode;
                CurrentScreenPixelInfo.Name = string.Format("{0}x{1}", CurrentScreenPixelInfo.HorizontalPixel,
                    CurrentScreenPixelInfo.VerticalPixel);

                // A single timing entry for the current resolution is added to
                // CurrentScreenPixelInfo.PixelItemList, which then carries the device's own
                // timing.
                ScreenPixelItemInfo pItemInfo = new ScreenPixelItemInfo();
                CurrentScreenPixelInfo.PixelItemList.Add(pItemInfo);
                pItemInfo.TPix = TPix = info.TPix;
                pItemInfo.TLine = TLine = info.TLine;
                pItemInfo.HWidth = HWidth = info.HWidth;
                pItemInfo.VWidth = VWidth = info.VWidth;
                pItemInfo.ACT_HPos = ACT_HPos = info.ACT_HPos;
                pItemInfo.ACT_VPos = ACT_VPos = info.ACT_VPos;
                pItemInfo.F0_BSize = F0_BSize = info.F0_BSize;
                pItemInfo.F1_TSize = F1_TSize = info.F1_TSize;
                pItemInfo.Freq = Freq = info.Freq;

                // The values are widened to ulong so that freq * 1000000 cannot overflow the int
                // range.
                ulong tPix = (ulong)TPix;
                ulong tLine = (ulong)TLine;
                ulong freq = (ulong)Freq;

                // Rate is recovered from Freq by inverting the clock formula and rounding; for
                // example, 9,732,096 x 1,000,000 / (2200 x 1125 x 65536) = 60.0, giving Rate 60.
                double hzf = (freq * 1000000UL / (tPix * tLine * 65536.0));
                Rate = (int)(hzf + 0.5);
                pItemInfo.HPol = HPol = info.HPol;
                pItemInfo.VPol = VPol = info.VPol;
            }

            CurrentLocationInfo = AthenaIIService.GetScreenPixelInfoFromFile(ID);
            // Interlaced mode stores Rate at twice the value derived from Freq, which matches the
            // Rate setter halving it again when it recomputes Freq.
            if (CurrentScreenPixelInfo.IsCan)
            {
                PixelMode = PixelModeType.InterlacedPixel;
                ViewDialog.pixelMode.SelectedIndex = 2;

                Rate = Rate * 2;
            }
            else if (CurrentScreenPixelInfo.IsHPixMode)
            {
                PixelMode = PixelModeType.HighPixel;
                ViewDialog.pixelMode.SelectedIndex = 1;
                // Assigning Rate to itself runs the setter so that Freq is recomputed under the
                // pixel mode just chosen.
                Rate = Rate;
            }
            else
            {
                PixelMode = PixelModeType.NormalPixel;
                ViewDialog.pixelMode.SelectedIndex = 0;
                Rate = Rate;
            }

            // The resolution is matched by pixel counts, not by name, and only the first match is
            // selected.
            if (ViewDialog != null && ViewDialog.pixel != null && this.ScreenPixelInfoList != null)
            {
                foreach (ScreenPixelInfo info1 in this.ScreenPixelInfoList)
                {
                    if (info1.HorizontalPixel == CurrentScreenPixelInfo.HorizontalPixel
                        && info1.VerticalPixel == CurrentScreenPixelInfo.VerticalPixel)
                    {
                        ViewDialog.pixel.SelectedItem = info1;
                        if (PixelMode == PixelModeType.InterlacedPixel)
                        {
                            string name = info1.Name;
                            int pIndex = 0;
                            if (CurrentLocationInfo.InterlacedRateMapping.ContainsKey(name))
                            {
                                this.RateList.Clear();
                                int index = 0;
                                List<int> rateList = CurrentLocationInfo.InterlacedRateMapping[name];
                                foreach (int rate in rateList)
                                {
                                    this.RateList.Add(rate);
                                    if (Rate == rate)
                                    {
                                        pIndex = index;
                                    }

                                    index++;
                                }
                            }
                            // The rate combo falls back to index 0 when the name has no rate
                            // mapping or no listed rate equals Rate; with duplicate rates, the
                            // last match wins.
                            ViewDialog.rateCombo.SelectedIndex = pIndex;
                        }

                        break;
                    }
                }
            }
            // IsInit is set only after every Rate assignment above, so none of them trigger the
            // preset lookup.
            LoadingVisibled = Visibility.Collapsed;
            IsInit = true;
        }

        /// <summary>
        /// Builds one row per even/odd ID pair from AthenaIIData.OutSignalInfoList, in order of
        /// first appearance; the even ID fills Name, ID and Type, and the odd ID fills Name2, ID2
        /// and Type2.
        /// </summary>
        private void InitSignalList()
        {
            int myID = 0;
            bool isChild = false;
            foreach (SignalInfo info in AthenaIIData.OutSignalInfoList.Values)
            {
                myID = info.ID;
                isChild = false;
                // For example, IDs 4 and 5 both map to key 4; 5 is marked as the child and lands
                // in the second slot of the same row.
                if (info.ID % 2 == 0)
                {
                    myID = info.ID;
                }
                else
                {
                    myID = info.ID - 1;
                    isChild = true;
                }

                DeviceSignalListItem item = null;
                // The mapping is never cleared, so a second call reuses the existing rows and
                // overwrites their fields instead of adding duplicates.
                if (DeviceSignalListItemMapping.ContainsKey(myID))
                {
                    item = DeviceSignalListItemMapping[myID];
                }
                else
                {
                    item = new DeviceSignalListItem();
                    DeviceSignalListItemMapping.Add(myID, item);
                    this.SignalList.Add(item);
                }

                if (isChild)
                {
                    // The label is a resource string followed by the one-based port number, so ID
                    // 5 shows 6.
                    item.Name2 = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_Window_Port").ToString(),
                        info.ID + 1);
                    item.ID2 = info.ID;
                    item.Type2 = info.Type;
                }
                else
                {
                    item.Name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_Window_Port").ToString(),
                        info.ID + 1);
                    item.ID = info.ID;
                    item.Type = info.Type;
                }
            }
        }

        /// <summary>
        /// Takes a snapshot of the bound properties as one ApolloOutputInfo for the current ID and
        /// turns PixelMode into the IsCan/IsHPixMode flags.
        /// </summary>
        private ApolloOutputInfo FillOutputInfo()
        {
            ApolloOutputInfo info = new ApolloOutputInfo();
            info.ID = ID;
            info.HorizontalPixel = this.HorizontalPixel;
            info.VerticalPixel = this.VerticalPixel;
            info.TPix = this.TPix;
            info.TLine = this.TLine;
            info.HWidth = this.HWidth;
            info.VWidth = this.VWidth;
            info.ACT_HPos = this.ACT_HPos;
            info.ACT_VPos = this.ACT_VPos;
            info.Freq = this.Freq;

            info.HPol = this.HPol;
            info.VPol = this.vPol;

            // A mode outside the three cases leaves both flags at the defaults of a new
            // ApolloOutputInfo.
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
        /// Removes both handlers; delegates built from the same instance and method compare equal,
        /// so -= undoes the constructor's subscriptions.
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnQueryApolloScreenDisplayInfoComplete -=
                new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryApolloScreenDisplayInfoComplete);
            AthenaIIService.OnSetApolloOutputInfoComplete -=
               new QueryScreenDisplayInfoComplete(AthenaIIService_OnSetApolloOutputInfoComplete);
        }

        /// <summary>
        /// Sends the current settings either for this ID or, when ID is negative, once for each
        /// selected signal row; the service call is skipped when no row is selected.
        /// </summary>
        public void SetPixInfo()
        {
            ApolloOutputInfo info = FillOutputInfo();
            List<ApolloOutputInfo> setInfoList = new List<ApolloOutputInfo>();
            // Each selected row gets its own copy of the settings with only ID changed to the
            // row's primary (even) ID.
            if (info.ID < 0)
            {
                foreach (DeviceSignalListItem item in this.SignalList)
                {
                    if (item.IsSignalSelected)
                    {
                        ApolloOutputInfo tmpInfo = new ApolloOutputInfo();
                        setInfoList.Add(tmpInfo);
                        tmpInfo.ID = item.ID;

                        tmpInfo.Name = info.Name;
                        tmpInfo.LogicalID = info.LogicalID;
                        tmpInfo.HorizontalPixel = info.HorizontalPixel;
                        tmpInfo.VerticalPixel = info.VerticalPixel;
                        tmpInfo.TPix = info.TPix;
                        tmpInfo.TLine = info.TLine;
                        tmpInfo.HWidth = info.HWidth;
                        tmpInfo.VWidth = info.VWidth;
                        tmpInfo.ACT_HPos = info.ACT_HPos;
                        tmpInfo.ACT_VPos = info.ACT_VPos;
                        tmpInfo.Freq = info.Freq;
                        tmpInfo.HPol = info.HPol;
                        tmpInfo.VPol = info.VPol;
                        tmpInfo.IsCan = info.IsCan;
                        tmpInfo.IsHPixMode = info.IsHPixMode;
                        tmpInfo.F0_BSize = info.F0_BSize;
                        tmpInfo.F1_TSize = info.F1_TSize;
                    }
                }
            }
            else
            {
                setInfoList.Add(info);
            }
            if (setInfoList.Count > 0)
            {
                // The original ID is passed as well, so a negative ID still reaches the service
                // alongside the per-row records.
                AthenaIIService.SetApolloPixelInfo(setInfoList, info.ID);
            }
        }

        /// <summary>
        /// Only the screenID -1 notification is handled; on success it reloads from the cached
        /// output info for this ID, and on failure it shows the error.
        /// </summary>
        private void AthenaIIService_OnQueryApolloScreenDisplayInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == -1)
            {
                if (isSuccess)
                {
                    // When this ID has no cached entry, nothing happens, so the loading indicator
                    // stays as it was.
                    if (AthenaIIData.ApolloOutputIDAndItemInfoMapping.ContainsKey(this.ID))
                    {
                        ApolloOutputInfo info = AthenaIIData.ApolloOutputIDAndItemInfoMapping[this.ID];
                        // Reloading touches bound properties and the view, so the work is queued
                        // onto the application's UI dispatcher.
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
        /// Reacts only to results for this dialog's ID; success hides the loading indicator and
        /// closes the view with the chosen pixel counts, and failure shows the error message.
        /// </summary>
        private void AthenaIIService_OnSetApolloOutputInfoComplete(bool isSuccess, int physicalID, string errMsg)
        {
            if (physicalID == ID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // When the view has been detached, the result is dropped and the loading
                        // state is left unchanged.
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
    }
}
