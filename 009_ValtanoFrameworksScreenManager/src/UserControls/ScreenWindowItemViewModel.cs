/*
 * Holds the bindable state of one window shown on the wall: its inclusive pixel rectangle, window
 * ID label, channel and sub-channel, border, image, and the labels of up to nine camera sources.
 * The edge setters X0, X1, Y0 and Y1 recompute Width and Height, and BindingWidth and
 * BindingHeight write the far edge back from a size. Setting ChannelID sets ShowChannelID and runs
 * UpdateShowInfo. That method looks the channel up in AthenaIIData.SignalInfoList to build
 * ChannelName, the camera names, IsIPType and SourceMode; the SourceMode setter then turns on one
 * of the four layout flags. Because the lookup reads SubChannelID and ShowInfo, those need their
 * final values before ChannelID is assigned.
 */
using System;
using System.Windows.Media.Imaging;
using EvdeVex.Common;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using System.Windows;
using EvdeVex.Core.Datas;
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 屏幕上窗口对象的VM对象，实现Binding。包含对外通讯的各种属性定义
    /// </summary>
    public class ScreenWindowItemViewModel : BindableBase
    {
        /// <summary>
        /// These are plain public fields, not properties, so assigning them raises no change
        /// notification.
        /// </summary>
        public string OverColor = "#FFFF0000";
        public string ClearColor = "Transparent";
        public string BackColor = "#FF8C28E7";//win背景色系
        /// <summary>
        /// 窗口id号,WIN:0,WIN:1用于窗口标签的显示
        /// </summary>
        string idText = "WIN:-1";
        public string IDText {
            get { return idText; }
            set
            {
                idText = value;
                OnPropertyChanged("IDText");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub1Color = "Transparent";
        public string WinSub1Color {
            get { return winSub1Color; }
            set
            {
                winSub1Color = value;
                OnPropertyChanged("WinSub1Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub2Color = "Transparent";
        public string WinSub2Color {
            get { return winSub2Color; }
            set
            {
                winSub2Color = value;
                OnPropertyChanged("WinSub2Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub3Color = "Transparent";
        public string WinSub3Color {
            get { return winSub3Color; }
            set
            {
                winSub3Color = value;
                OnPropertyChanged("WinSub3Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub4Color = "Transparent";
        public string WinSub4Color {
            get { return winSub4Color; }
            set
            {
                winSub4Color = value;
                OnPropertyChanged("WinSub4Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub5Color = "Transparent";
        public string WinSub5Color {
            get { return winSub5Color; }
            set
            {
                winSub5Color = value;
                OnPropertyChanged("WinSub5Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub6Color = "Transparent";
        public string WinSub6Color {
            get { return winSub6Color; }
            set
            {
                winSub6Color = value;
                OnPropertyChanged("WinSub6Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub7Color = "Transparent";
        public string WinSub7Color {
            get { return winSub7Color; }
            set
            {
                winSub7Color = value;
                OnPropertyChanged("WinSub7Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub8Color = "Transparent";
        public string WinSub8Color {
            get { return winSub8Color; }
            set
            {
                winSub8Color = value;
                OnPropertyChanged("WinSub8Color");
            }
        }
        /// <summary>
        /// 子窗口随机颜色
        /// </summary>
        string winSub9Color = "Transparent";
        public string WinSub9Color {
            get { return winSub9Color; }
            set
            {
                winSub9Color = value;
                OnPropertyChanged("WinSub9Color");
            }
        }
        /// <summary>
        /// 边框父级背景色
        /// </summary>
        string borderBack = "Transparent";
        public string BorderBack {
            get { return borderBack; }
            set
            {
                borderBack = value;
                OnPropertyChanged("BorderBack");
            }
        }
        /// <summary>
        /// 边框的颜色
        /// </summary>
        string borderColor = "#FF0B91DE";
        public string BorderColor {
            get { return borderColor; }
            set
            {
                borderColor = value;
                OnPropertyChanged("BorderColor");
            }
        }
        /// <summary>
        /// 边框的宽度
        ///     默认为1,需要高亮显示的时候设置为2
        /// </summary>
        double borderWidth = 1;

        public double BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                OnPropertyChanged("BorderWidth");
            }
        }

        /// <summary>
        /// 窗口编号
        ///     代表AthenaII内的窗口编号
        /// </summary>
        int id = -1;
        /// <summary>
        /// Raises no notification under "ID"; the change shows through IDText instead, so ID 3
        /// displays "WIN:3".
        /// </summary>
        public int ID {
            get { return id; }
            set
            {
                id = value;
                IDText = String.Format("WIN:{0}", id);
            }
        }

        /// <summary>
        /// 窗口雅典娜ID
        /// </summary>
        public string AthenaID { get; set; }
        /// <summary>
        /// 窗口所属屏幕ID
        /// </summary>
        public int ScreenID { get; set; }
        /// <summary>
        /// 窗口内的通道ID
        /// </summary>
        public int channelID = -1;
        public int ChannelID {
            get { return channelID; }
            set
            {
                channelID = value;
                OnPropertyChanged("ChannelID");
                // Display numbering is one-based: channel 4 shows as 5, and the initial -1 would
                // give 0.
                ShowChannelID = channelID + 1;
                // Rebuilds the title and camera labels from the current SubChannelID and ShowInfo,
                // so set those first.
                UpdateShowInfo();
            }
        }
        public int subChannelID;
        /// <summary>
        /// Only stores the value and notifies. UpdateShowInfo runs from the ChannelID setter, so
        /// changing this alone does not refresh ChannelName.
        /// </summary>
        public int SubChannelID
        {
            get { return subChannelID; }
            set
            {
                subChannelID = value;
                OnPropertyChanged("SubChannelID");
            }
        }
        /// <summary>
        /// 窗口标题要显示的通道ID
        /// </summary>
        public int showChannelID = -1;
        public int ShowChannelID {
            get { return showChannelID; }
            set
            {
                showChannelID = value;
                OnPropertyChanged("ShowChannelID");
            }
        }

        /// <summary>
        /// 窗口内的通道名
        /// </summary>
        public string channelName = string.Empty;
        public string ChannelName {
            get {
               
                return channelName; }
            set
            {
                channelName = value;
                OnPropertyChanged("ChannelName");
            }
        }
        /// <summary>
        /// 窗口左上角点X坐标
        /// </summary>
        public double x0 = 0;
        /// <summary>
        /// The rectangle is inclusive, so Width is x1 - x0 + 1: x0 100 and x1 199 give 100.
        /// Whichever edge is set first computes Width against the other edge's old value, so Width
        /// settles only once both edges are set.
        /// </summary>
        public double X0
        {
            get { return x0; }
            set
            {
                x0 = value;
                OnPropertyChanged("X0");
                Width = x1 - x0 + 1;
            }
        }
        /// <summary>
        /// 窗口右下角点X坐标
        /// </summary>
        public double x1 = 0;
        /// <summary>
        /// Raises no notification under "X1" itself; only the derived Width is announced.
        /// </summary>
        public double X1
        {
            get { return x1; }
            set
            {
                x1 = value;
                Width = x1 - x0 + 1;
            }
        }
        /// <summary>
        /// 窗口宽度
        /// </summary>
        public double width = 0;
        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                OnPropertyChanged("Width");
            }
        }
        /// <summary>
        /// 用于画面显示的宽度变量(有1个像素的差异)
        /// </summary>
        public double bindingWidth;
        /// <summary>
        /// Sets the far edge from a size measured from the current X0, so X0 must already be in
        /// place: X0 100 and BindingWidth 100 give X1 199 and Width 100. Changing X0 or X1 later
        /// does not update this value.
        /// </summary>
        public double BindingWidth
        {
            get { return bindingWidth; }
            set
            {
                bindingWidth = value;
                OnPropertyChanged("BindingWidth");
                X1 = bindingWidth + X0 - 1;
            }
        }
        /// <summary>
        /// 窗口左上角点Y坐标
        /// </summary>
        public double y0;
        /// <summary>
        /// Follows the same inclusive rule as X0: y0 50 and y1 149 give a Height of 100.
        /// </summary>
        public double Y0
        {
            get { return y0; }
            set
            {
                y0 = value;
                OnPropertyChanged("Y0");
                Height = y1 - y0 + 1;
            }
        }
        /// <summary>
        /// 窗口右下角点Y坐标
        /// </summary>
        public double y1;
        /// <summary>
        /// Like X1, this setter announces only the derived Height.
        /// </summary>
        public double Y1
        {
            get { return y1; }
            set
            {
                y1 = value;
                Height = y1 - y0 + 1;
            }
        }
        /// <summary>
        /// 窗口高度
        /// </summary>
        public double height;
        public double Height
        {
            get { return height; }
            set
            {
                height = value;
                OnPropertyChanged("Height");
            }
        }
        /// <summary>
        /// 用于画面显示的高度变量(有1个像素的差异)
        /// </summary>
        public double bindingHeight;
        /// <summary>
        /// Needs Y0 set first, because Y1 becomes BindingHeight + Y0 - 1.
        /// </summary>
        public double BindingHeight
        {
            get { return bindingHeight; }
            set
            {
                bindingHeight = value;
                OnPropertyChanged("BindingHeight");
                Y1 = bindingHeight + Y0 - 1;
            }
        }
        /// <summary>
        /// 窗口画面X轴开始位置
        /// </summary>
        public double HStart { get; set; }
        /// <summary>
        /// 窗口画面X轴大小
        /// </summary>
        public double HSize { get; set; }
        /// <summary>
        /// 窗口画面Y轴开始位置
        /// </summary>
        public double VStart { get; set; }
        /// <summary>
        /// 窗口画面Y轴大小
        /// </summary>
        public double VSize { get; set; }
        /// <summary>
        /// 窗口对应的URL,如果窗口是IP相机画面,通过此项可以查找到对应相机设备。
        /// </summary>
        public string URL { get; set; }
        /// <summary>
        /// 窗口是否为IP相机
        /// </summary>
        public bool IsIPType { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        int bColor;
        /// <summary>
        /// A negative value is stored but leaves BorderColor as it is. A non-negative value is
        /// converted to a colour string, and any exception from the conversion is swallowed, which
        /// keeps the previous BorderColor.
        /// </summary>
        public int BColor
        {
            get { return bColor; }
            set {
                bColor = value;
                try
                {
                    if (bColor >= 0)
                    {
                        BorderColor = ColorHelper.ConvertFromInt(bColor);
                    }
                }
                catch (Exception)
                {
                    
                }
            }
        }
        /// <summary>
        /// 边框宽度
        /// </summary>
        int bWidth = 1;
        public int BWidth
        {
            get { return bWidth; }
            set
            {
                bWidth = value;
            }
        }

        private WriteableBitmap imageData;
        /// <summary>
        /// 窗口画面的图像矩阵数据
        /// </summary>
        public WriteableBitmap ImageData
        {
            get { return imageData; }
            set
            {
                imageData = value;
                OnPropertyChanged("ImageData");
            }
        }

        /// <summary>
        /// 接收到的窗口源数量
        /// </summary>
        int sourceMode = 1;
        /// <summary>
        /// Only 1, 2, 4 and 9 select a layout, each turning exactly one of the four flags on and
        /// the rest off. Any other value, such as 3, is stored but leaves the flags as they were.
        /// The value itself raises no notification.
        /// </summary>
        public int SourceMode
        {
            get { return sourceMode; }
            set
            {
                sourceMode = value;
                switch (sourceMode)
                {
                    case 1:
                        ShowOneMode = true;
                        ShowTwoMode = false;
                        ShowFourMode = false;
                        ShowNineMode = false;
                        break;
                    case 2:
                        ShowOneMode = false;
                        ShowTwoMode = true;
                        ShowFourMode = false;
                        ShowNineMode = false;
                        break;
                    case 4:
                        ShowOneMode = false;
                        ShowTwoMode = false;
                        ShowFourMode = true;
                        ShowNineMode = false;
                        break;
                    case 9:
                        ShowOneMode = false;
                        ShowTwoMode = false;
                        ShowFourMode = false;
                        ShowNineMode = true;
                        break;
                }
            }
        }
        /// <summary>
        /// All four flags start off, so no layout is selected until SourceMode is assigned; the
        /// sourceMode field initializer does not run the setter.
        /// </summary>
        private bool showOneMode = false;
        public bool ShowOneMode
        {
            get
            {
                return showOneMode;
            }
            set
            {
                showOneMode = value;
                OnPropertyChanged("ShowOneMode");
            }
        }
        private bool showTwoMode = false;
        public bool ShowTwoMode
        {
            get
            {
                return showTwoMode;
            }
            set
            {
                showTwoMode = value;
                OnPropertyChanged("ShowTwoMode");
            }

        }
        private bool showFourMode = false;
        public bool ShowFourMode
        {
            get
            {
                return showFourMode;
            }
            set
            {
                showFourMode = value;
                OnPropertyChanged("ShowFourMode");
            }
        }
        private bool showNineMode = false;
        public bool ShowNineMode
        {
            get
            {
                return showNineMode;
            }
            set
            {
                showNineMode = value;
                OnPropertyChanged("ShowNineMode");
            }
        }

        /// <summary>
        /// 相机名称 - 通道1(双联画面图像时则相机1名称显示通道1)
        /// </summary>
        public string cameraName1 = string.Empty;
        public string CameraName1
        {
            get { return cameraName1; }
            set
            {
                cameraName1 = value;
                OnPropertyChanged("CameraName1");
            }
        }
        /// <summary>
        /// 相机名称 - 通道2
        /// </summary>
        public string cameraName2 = string.Empty;
        public string CameraName2
        {
            get { return cameraName2; }
            set
            {
                cameraName2 = value;
                OnPropertyChanged("CameraName2");
            }
        }
        /// <summary>
        /// 相机名称 - 通道3
        /// </summary>
        public string cameraName3 = string.Empty;
        public string CameraName3
        {
            get { return cameraName3; }
            set
            {
                cameraName3 = value;
                OnPropertyChanged("CameraName3");
            }
        }
        /// <summary>
        /// 相机名称 - 通道4
        /// </summary>
        public string cameraName4 = string.Empty;
        public string CameraName4 {
            get { return cameraName4; }
            set
            {
                cameraName4 = value;
                OnPropertyChanged("CameraName4");
            }
        }
        /// <summary>
        /// 相机名称 - 通道5
        /// </summary>
        public string cameraName5 = string.Empty;
        public string CameraName5 {
            get { return cameraName5; }
            set
            {
                cameraName5 = value;
                OnPropertyChanged("CameraName5");
            }
        }
        /// <summary>
        /// 相机名称 - 通道6
        /// </summary>
        public string cameraName6 = string.Empty;
        public string CameraName6
        {
            get { return cameraName6; }
            set
            {
                cameraName6 = value;
                OnPropertyChanged("CameraName6");
            }
        }
        /// <summary>
        /// 相机名称 - 通道7
        /// </summary>
        public string cameraName7 = string.Empty;
        public string CameraName7 {
            get { return cameraName7; }
            set
            {
                cameraName7 = value;
                OnPropertyChanged("CameraName7");
            }
        }
        /// <summary>
        /// 相机名称 - 通道8
        /// </summary>
        public string cameraName8 = string.Empty;
        public string CameraName8 {
            get { return cameraName8; }
            set
            {
                cameraName8 = value;
                OnPropertyChanged("CameraName8");
            }
        }
        /// <summary>
        /// 相机名称 - 通道9
        /// </summary>
        public string cameraName9 = string.Empty;
        public string CameraName9
        {
            get { return cameraName9; }
            set
            {
                cameraName9 = value;
                OnPropertyChanged("CameraName9");
            }
        }

        /// <summary>
        /// Starts true; UpdateShowInfo checks it before turning on ShowCameraInfo for camera-type
        /// channels.
        /// </summary>
        bool showInfo = true;
        public bool ShowInfo
        {
            get { return showInfo; }
            set {
                showInfo = value;
                OnPropertyChanged("ShowInfo");
            }
        }

        bool isWndMax = false;
        public bool IsWndMax
        {
            get { return isWndMax; }
            set {
                isWndMax = value;
                OnPropertyChanged("IsWndMax");
            }
        }

        bool showCameraInfo = false;
        public bool ShowCameraInfo {
            get { return showCameraInfo; }
            set {
                showCameraInfo = value;
                OnPropertyChanged("ShowCameraInfo");
            }
        }
        /// <summary>
        /// Auto-hide turns both info areas off. Turning it off again shows the main info, and shows
        /// camera info only when IsIPType is already true; for a non-camera window ShowCameraInfo
        /// keeps its previous value.
        /// </summary>
        bool isAutoHideInfoGrid;
        public bool IsAutoHideInfoGrid {
            get { return isAutoHideInfoGrid; }
            set {
                isAutoHideInfoGrid = value;
                OnPropertyChanged("IsAutoHideInfoGrid");
                if (isAutoHideInfoGrid)
                {
                    ShowInfo = false;
                    ShowCameraInfo = false;
                }
                else
                {
                    ShowInfo = true;
                    if (IsIPType)
                    {
                        ShowCameraInfo = true;
                    }
                }
            }
        }
        /// <summary>
        /// 通过通道ID更新显示当前窗口标题的通道名
        /// </summary>
        public void UpdateShowInfo()
        {
            try
            {
                // The fallback title is the one-based channel number. It is used when the channel
                // is not in the table, or when a sub-channel ID matches no sub-entry.
                string subChannelName = ShowChannelID.ToString();
                // Defaults to one source and ends up as SourceMode, so an unknown or non-camera
                // channel gives the single layout.
                int ErrAnalysisID = 1;
                // When the channel is missing, only SourceMode and ChannelName change below;
                // IsIPType, ShowCameraInfo and the camera names keep their previous values.
                if (AthenaIIData.SignalInfoList.ContainsKey(ChannelID))
                {
                    var signalinfo = AthenaIIData.SignalInfoList[ChannelID];
                    // This local, not the property, holds the base name; the property is assigned
                    // once, at the end.
                    string ChannelName = string.Empty;
                    if (string.IsNullOrEmpty(signalinfo.Name))
                    {
                        // A signal without a name is shown as the resource text plus its one-based
                        // ID.
                        ChannelName = string.Format("{0}{1}",
                            Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(),
                            signalinfo.ID + 1);
                    }
                    else
                    {
                        ChannelName = signalinfo.Name;
                    }
                    // A sub-channel ID above zero picks a sub-entry and gives "Name[SubName]";
                    // zero or below uses the base name.
                    if (SubChannelID > 0 )
                    {
                        foreach (var subitem in signalinfo.Subs)
                        {
                            if (subitem.ID == SubChannelID)
                            {
                                subChannelName = string.Format("{0}[{1}]", ChannelName, subitem.Name);
                                break;
                            }
                        }
                        
                    }
                    else
                    {
                        subChannelName = ChannelName;
                    }
                    
                    // Only these three signal types are treated as camera sources.
                    if (signalinfo.Type == AthenaII_SubType.SI_DVI_PC_S ||
                         signalinfo.Type == AthenaII_SubType.SI_DVI_IP ||
                         signalinfo.Type == AthenaII_SubType.SI_DVI_IQView)
                    {
                        IsIPType = true;
                        // ShowCameraInfo is turned on only while ShowInfo is true, so an
                        // auto-hidden window stays hidden.
                        if (ShowInfo)
                        {
                            ShowCameraInfo = true;
                        }
                        // The source count is the number of sub-entries, so four subs select the
                        // four-way layout; with no subs it stays 1.
                        if (signalinfo.Subs.Count > 0)
                        {
                            ErrAnalysisID = signalinfo.Subs.Count;
                        }

                        if (ErrAnalysisID == 1)
                        {
                            // A single-source camera takes its name from the signal's own URL; a
                            // missing URL, or one absent from the mapping, gives "Unknown".
                            string hostname = "Unknown";
                            if (!string.IsNullOrEmpty(signalinfo.URL) && AthenaIIData.CameraURLAndCameraInfoMapping.ContainsKey(signalinfo.URL))
                            {
                                hostname = AthenaIIData.CameraURLAndCameraInfoMapping[signalinfo.URL].Name;
                            }
                            CameraName1 = hostname;
                        }

                        // Sub-entries are walked in list order, and camera names are assigned by
                        // sub ID 1 to 9; IDs outside that range only take part in the title match.
                        foreach (var subitem in signalinfo.Subs)
                        {
                            string hostname = "Unknown";
                            if (!string.IsNullOrEmpty(subitem.URL) && AthenaIIData.CameraURLAndCameraInfoMapping.ContainsKey(subitem.URL))
                            {
                                hostname = AthenaIIData.CameraURLAndCameraInfoMapping[subitem.URL].Name;
                            }
                            switch (subitem.ID)
                            {
                                case 1:
                                    CameraName1 = hostname;
                                    break;
                                case 2:
                                    CameraName2 = hostname;
                                    break;
                                case 3:
                                    CameraName3 = hostname;
                                    break;
                                case 4:
                                    CameraName4 = hostname;
                                    break;
                                case 5:
                                    CameraName5 = hostname;
                                    break;
                                case 6:
                                    CameraName6 = hostname;
                                    break;
                                case 7:
                                    CameraName7 = hostname;
                                    break;
                                case 8:
                                    CameraName8 = hostname;
                                    break;
                                case 9:
                                    CameraName9 = hostname;
                                    break;
                            }
                            // The walk stops at the sub-entry that matches SubChannelID, so later
                            // sub-entries keep their previous camera names in this call. For
                            // example, with subs 1 to 4 and SubChannelID 2, names 3 and 4 are not
                            // refreshed.
                            if (subitem.ID == SubChannelID)
                            {
                                subChannelName = string.Format("{0}[{1}]", ChannelName, subitem.Name);
                                break;
                            }
                            
                        }
                    }
                    else
                    {
                        // A non-camera signal clears both flags, so the camera overlay is hidden.
                        IsIPType = false;
                        ShowCameraInfo = false;
                    }

                }
                // Runs after the lookup, so the layout flags match the source count found.
                SourceMode = ErrAnalysisID;
                // On success the title is prefixed with the resource text, for example "<text>:5"
                // for an unknown channel 4. FindResource throws for a missing key, and the catch
                // below logs it.
                ChannelName = string.Format("{0}:{1}", Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), subChannelName);
            }
            catch (Exception ex)
            {
                // Only the message is logged; after an exception SourceMode and ChannelName may
                // keep their old values.
                logger.Error(ex.Message);
            }
        }
        /// <summary>
        /// One logger is shared by all instances and is named after the declaring type, found
        /// through reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
