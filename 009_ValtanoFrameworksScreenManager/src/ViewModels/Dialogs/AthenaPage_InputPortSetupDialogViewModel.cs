/*
 * Drives the input-port setup dialog. It mirrors a device port's OSD, EDID, network-card IP and
 * output-mode/URL settings as bindable properties, sends change requests through AthenaIIService,
 * and applies the replies that arrive through the service's completion events. The constructor
 * subscribes eight handlers and Clear removes the same eight, so Clear must be called when the
 * dialog goes away or the handlers keep receiving replies for this instance. Init must run first,
 * because it stores the dialog, fixes PortID, sets panel visibilities and starts the OSD query.
 * Requests show the loading layer, and most handlers filter by port, switch to the UI dispatcher,
 * hide the layer and report through a message box.
 */
using System;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using Core = EvdeVex.Core;
using ValtanoTheme = Valtano.Frameworks.Theme;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    /// <summary>
    /// 输入端口设置对话框ViewModel
    /// </summary>
    public class AthenaPage_InputPortSetupDialogViewModel : BindableBase
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public AthenaPage_InputPortSetupDialogViewModel()
        {
            // Handlers are attached per instance. Each one except the EDID handler checks the
            // reported port before acting, because these events carry replies for any port.
            AthenaIIService.OnQueryInputOSDParamComplete += new Core.Utilitys.QueryInputOSDParamComplete(AthenaIIService_OnQueryInputOSDParamComplete);
            AthenaIIService.OnSetEDIDParamComplete += new Core.Utilitys.SetEDIDParamComplete(AthenaIIService_OnSetEDIDParamComplete);
            AthenaIIService.OnSetInputOSDParamComplete += new Core.Utilitys.SetInputOSDParamComplete(AthenaIIService_OnSetInputOSDParamComplete);
            //网卡
            AthenaIIService.OnQueryNetCardIPComplete += new Core.Utilitys.QueryNetCardIPComplete(AthenaIIService_OnQueryNetCardIPComplete);
            AthenaIIService.OnSetNetCardIPComplete += new Core.Utilitys.SetNetCardIPComplete(AthenaIIService_OnSetNetCardIPComplete);
            AthenaIIService.OnQueryNetCardModeComplete += new Core.Utilitys.QueryNetCardModeComplete(AthenaIIService_OnQueryNetCardModeComplete);
            AthenaIIService.OnSetNetCardModeComplete += new Core.Utilitys.SetNetCardModeComplete(AthenaIIService_OnSetNetCardModeComplete);
            AthenaIIService.OnSetNetCardUrlComplete += new Core.Utilitys.SetNetCardUrlComplete(AthenaIIService_OnSetNetCardUrlComplete);
        }
        #endregion

        #region 属性

        /// <summary>
        /// 标题
        /// </summary>
        private string titleTxt = string.Empty;
        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; OnPropertyChanged("TitleTxt"); }
        }

        /// <summary>
        /// 加载层显示
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// Doubles as a busy flag. InitNetIP, InitNetMode and SetNetMode send nothing while it is
        /// Visible, and every completion handler collapses it except the success path of the mode
        /// change.
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; OnPropertyChanged("LoadingVisibled"); }
        }

        /// <summary>
        /// 端口ID
        /// </summary>
        private int portID = -1;
        /// <summary>
        /// Base port number, -1 until Init. Device calls add SelectedChannelIndex to it, except the
        /// OSD query, whose reply is matched against PortID alone.
        /// </summary>
        public int PortID
        {
            get { return portID; }
            set { portID = value; OnPropertyChanged("PortID"); }
        }

        /// <summary>
        /// 选择的通道索引
        /// </summary>
        private int selectedChannelIndex = 0;
        /// <summary>
        /// Offset added to PortID to address a sub-channel: with PortID 4 and index 1, requests go
        /// to port 5. The setter calls the dialog's urlTab_Loaded through ViewDialog, so it relies
        /// on Init having stored the dialog first. The starting value 0 is a field initializer and
        /// does not run the setter.
        /// </summary>
        public int SelectedChannelIndex
        {
            get { return selectedChannelIndex; }
            set 
            { 
                selectedChannelIndex = value; 
                OnPropertyChanged("SelectedChannelIndex");
                // 刷新URL面板(通道或模式)
                ViewDialog.urlTab_Loaded(null, null);
            }
        }

        /// <summary>
        /// CVBS端口选择的通道索引
        /// </summary>
        private int cvbsSelectedChannelIndex = 0;

        /// <summary>
        /// Used by SetOSD as the sub-channel argument, but only while IsSmallFontSize is true;
        /// otherwise -1 is sent.
        /// </summary>
        public int CVBSSelectedChannelIndex
        {
            get { return cvbsSelectedChannelIndex; }
            set { cvbsSelectedChannelIndex = value; OnPropertyChanged("CVBSSelectedChannelIndex"); }
        }

        /// <summary>
        /// 子通道显示
        /// </summary>
        private Visibility subChannelVisible = Visibility.Collapsed;
        /// <summary>
        /// Set by Init from isIP. SubChannelVisible2 is collapsed in both of Init's branches.
        /// </summary>
        public Visibility SubChannelVisible
        {
            get { return subChannelVisible; }
            set { subChannelVisible = value; OnPropertyChanged("SubChannelVisible"); }
        }

        /// <summary>
        /// 子通道显示2
        /// </summary>
        private Visibility subChannelVisible2 = Visibility.Collapsed;
        public Visibility SubChannelVisible2
        {
            get { return subChannelVisible2; }
            set { subChannelVisible2 = value; OnPropertyChanged("SubChannelVisible2"); }
        }

        /// <summary>
        /// CVBS通道显示
        /// </summary>
        private Visibility cvbsSubChannelVisible = Visibility.Collapsed;
        /// <summary>
        /// Visible only when Init is called with isCVBS.
        /// </summary>
        public Visibility CVBSSubChannelVisible
        {
            get { return cvbsSubChannelVisible; }
            set { cvbsSubChannelVisible = value; OnPropertyChanged("CVBSSubChannelVisible"); }
        }

        /// <summary>
        /// 透视通道部分显示
        /// </summary>
        private Visibility overlyVisible = Visibility.Collapsed;

        /// <summary>
        /// Shown by Init for non-IP ports, where SubChannelVisible is hidden, so the two panels
        /// alternate.
        /// </summary>
        public Visibility OverlyVisible
        {
            get { return overlyVisible; }
            set { overlyVisible = value; OnPropertyChanged("OverlyVisible"); }
        }
        #region EDID

        /// <summary>
        /// EDID文件路径
        /// </summary>
        private string filePath = string.Empty;
        /// <summary>
        /// Read by SetEdid. An empty value makes SetEdid show an error instead of sending anything.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; OnPropertyChanged("FilePath"); }
        }
        #endregion

        #region OSD

        /// <summary>
        /// OSD
        /// </summary>
        private bool isOSDEnabled = false;
        /// <summary>
        /// Sent as-is by SetOSD and overwritten from the device by the OSD query reply.
        /// </summary>
        public bool IsOSDEnabled
        {
            get { return isOSDEnabled; }
            set { isOSDEnabled = value; OnPropertyChanged("IsOSDEnabled"); }
        }

        /// <summary>
        /// 字体色
        /// </summary>
        private string foreColor = "#FFFFFFFF";
        /// <summary>
        /// Kept as a color string. SetOSD converts it to an int with ColorHelper.ConvertFromString,
        /// and the query reply converts the device value back with ConvertFromInt.
        /// </summary>
        public string ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnPropertyChanged("ForeColor"); }
        }

        /// <summary>
        /// 背景透明
        /// </summary>
        private bool isTransformBack = false;
        /// <summary>
        /// Switching transparency on replaces BackColor with "Transparent", and switching it off
        /// restores backTempColor. isTransformBack is assigned before BackColor is touched, so the
        /// BackColor setter sees the new state and does not store "Transparent" as the color to
        /// restore.
        /// </summary>
        public bool IsTransformBack
        {
            get { return isTransformBack; }
            set
            {
                isTransformBack = value; OnPropertyChanged("IsTransformBack");
                if (isTransformBack == true)
                {
                    BackColor = "Transparent";
                }
                else
                {
                    BackColor = backTempColor;
                }
            }
        }

        /// <summary>
        /// 背景色(临时背景色)
        /// </summary>
        private string backTempColor = "#FF000000";

        /// <summary>
        /// 背景色
        /// </summary>
        private string backColor = "#FF000000";
        /// <summary>
        /// Copies every color into backTempColor, but only while transparency is off. Example: set
        /// #FF202020, turn transparency on (BackColor becomes Transparent and backTempColor stays
        /// #FF202020), then turn it off, and BackColor returns to #FF202020. SetOSD converts
        /// whatever BackColor holds, including "Transparent", with ColorHelper.ConvertFromString.
        /// </summary>
        public string BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                if (isTransformBack == false)
                {
                    backTempColor = backColor;
                }
                OnPropertyChanged("BackColor");
            }
        }

        /// <summary>
        /// 开始行
        /// </summary>
        private int startRow = 0;
        /// <summary>
        /// StartRow and StartColumn are sent by SetOSD and replaced by the query reply. Init resets
        /// both to 0 for CVBS ports.
        /// </summary>
        public int StartRow
        {
            get { return startRow; }
            set { startRow = value; OnPropertyChanged("StartRow"); }
        }

        /// <summary>
        /// 开始列
        /// </summary>
        private int startColumn = 0;
        public int StartColumn
        {
            get { return startColumn; }
            set { startColumn = value; OnPropertyChanged("StartColumn"); }
        }

        /// <summary>
        /// 字体宽度
        /// </summary>
        private int fontWidth = 512;

        /// <summary>
        /// FontWidth and FontHeight default to 512 x 64. Init lowers them to 256 x 32 for CVBS
        /// ports, and the query reply overrides them only with values above zero.
        /// </summary>
        public int FontWidth
        {
            get { return fontWidth; }
            set { fontWidth = value; OnPropertyChanged("FontWidth"); }
        }

        /// <summary>
        /// 字体高度
        /// </summary>
        private int fontHeight = 64;

        public int FontHeight
        {
            get { return fontHeight; }
            set { fontHeight = value; OnPropertyChanged("FontHeight"); }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        private int textFontSize = 18;
        public int TextFontSize
        {
            get { return textFontSize; }
            set { textFontSize = value; OnPropertyChanged("TextFontSize"); }
        }

        /// <summary>
        /// 字体类型
        /// </summary>
        private FontFamily textFontFamily;
        public FontFamily TextFontFamily
        {
            get { return textFontFamily; }
            set { textFontFamily = value; OnPropertyChanged("TextFontFamily"); }
        }

        /// <summary>
        /// 小字体
        /// </summary>
        private Visibility smallVisibled = Visibility.Collapsed;
        public Visibility SmallVisibled
        {
            get { return smallVisibled; }
            set { smallVisibled = value; OnPropertyChanged("SmallVisibled"); }
        }

        /// <summary>
        /// 大字体
        /// </summary>
        private Visibility bigVisibled;
        /// <summary>
        /// Left at the enum default, Visible, which matches IsSmallFontSize starting as false.
        /// </summary>
        public Visibility BigVisibled
        {
            get { return bigVisibled; }
            set { bigVisibled = value; OnPropertyChanged("BigVisibled"); }
        }

        /// <summary>
        /// 小字体启用
        /// </summary>
        private bool isSmallFontSize;
        /// <summary>
        /// Keeps SmallVisibled and BigVisibled opposite each other. It also decides in SetOSD
        /// whether CVBSSelectedChannelIndex is sent as the sub-channel. Init turns it on for CVBS
        /// ports.
        /// </summary>
        public bool IsSmallFontSize
        {
            get { return isSmallFontSize; }
            set
            {
                isSmallFontSize = value;
                if (isSmallFontSize == true)
                {
                    SmallVisibled = System.Windows.Visibility.Visible;
                    BigVisibled = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    SmallVisibled = System.Windows.Visibility.Collapsed;
                    BigVisibled = System.Windows.Visibility.Visible;
                }
                OnPropertyChanged("IsSmallFontSize");
            }
        }
        #endregion

        #region 网卡

        #region 参数设置

        /// <summary>
        /// IP地址
        /// </summary>
        private string ip = string.Empty;

        /// <summary>
        /// IP, SubMask, GateWay and Mac are filled by the IP query reply and sent together by
        /// SetNetIP. InitNetIP queries again only while at least one of them is empty.
        /// </summary>
        public string IP
        {
            get { return ip; }
            set { ip = value; OnPropertyChanged("IP"); }
        }

        /// <summary>
        /// 子网掩码
        /// </summary>
        private string subMask = string.Empty;

        public string SubMask
        {
            get { return subMask; }
            set { subMask = value; OnPropertyChanged("SubMask"); }
        }

        /// <summary>
        /// 网关
        /// </summary>
        private string gateWay = string.Empty;

        public string GateWay
        {
            get { return gateWay; }
            set { gateWay = value; OnPropertyChanged("GateWay"); }
        }

        /// <summary>
        /// mac地址
        /// </summary>
        private string mac = string.Empty;

        public string Mac
        {
            get { return mac; }
            set { mac = value; OnPropertyChanged("Mac"); }
        }
        #endregion

        #region ipc输出模式

        /// <summary>
        /// 搜索出来的模式索引(0-单屏,1-双屏,2-四联屏,3-九联屏)
        /// </summary>
        private int selectedModeIndex = -1;

        /// <summary>
        /// Each step up reveals one more URL group: 0 hides all three, 1 shows the two-screen
        /// group, 2 adds the four-screen group, and 3 adds the nine-screen group. Values outside
        /// 0-3 match no case and leave the current visibilities as they are.
        /// </summary>
        public int SelectedModeIndex
        {
            get { return selectedModeIndex; }
            set
            {
                selectedModeIndex = value; OnPropertyChanged("SelectedModeIndex");
                switch (selectedModeIndex)
                {
                    case 0:
                        TwoModeVisible = Visibility.Collapsed;
                        FourModeVisible = Visibility.Collapsed;
                        NineModeVisible = Visibility.Collapsed;
                        break;
                    case 1:
                        TwoModeVisible = Visibility.Visible;
                        FourModeVisible = Visibility.Collapsed;
                        NineModeVisible = Visibility.Collapsed;
                        break;
                    case 2:
                        TwoModeVisible = Visibility.Visible;
                        FourModeVisible = Visibility.Visible;
                        NineModeVisible = Visibility.Collapsed;
                        break;
                    case 3:
                        TwoModeVisible = Visibility.Visible;
                        FourModeVisible = Visibility.Visible;
                        NineModeVisible = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// 输出Url1
        /// </summary>
        private string url1 = string.Empty;

        /// <summary>
        /// URL1 to URL9 are always sent together by SetNetCardURL, whatever the selected mode, so
        /// hidden groups still send whatever they hold.
        /// </summary>
        public string URL1
        {
            get { return url1; }
            set { url1 = value; OnPropertyChanged("URL1"); }
        }

        /// <summary>
        /// 输出Url2
        /// </summary>
        private string url2 = string.Empty;

        public string URL2
        {
            get { return url2; }
            set { url2 = value; OnPropertyChanged("URL2"); }
        }

        /// <summary>
        /// 输出Url3
        /// </summary>
        private string url3 = string.Empty;

        public string URL3
        {
            get { return url3; }
            set { url3 = value; OnPropertyChanged("URL3"); }
        }

        /// <summary>
        /// 输出Url4
        /// </summary>
        private string url4 = string.Empty;

        public string URL4
        {
            get { return url4; }
            set { url4 = value; OnPropertyChanged("URL4"); }
        }

        /// <summary>
        /// 输出Url5
        /// </summary>
        private string url5 = string.Empty;

        public string URL5
        {
            get { return url5; }
            set { url5 = value; OnPropertyChanged("URL5"); }
        }

        /// <summary>
        /// 输出Url6
        /// </summary>
        private string url6 = string.Empty;

        public string URL6
        {
            get { return url6; }
            set { url6 = value; OnPropertyChanged("URL6"); }
        }

        /// <summary>
        /// 输出Url7
        /// </summary>
        private string url7 = string.Empty;

        public string URL7
        {
            get { return url7; }
            set { url7 = value; OnPropertyChanged("URL7"); }
        }

        /// <summary>
        /// 输出Url8
        /// </summary>
        private string url8 = string.Empty;

        public string URL8
        {
            get { return url8; }
            set { url8 = value; OnPropertyChanged("URL8"); }
        }

        /// <summary>
        /// 输出Url9
        /// </summary>
        private string url9 = string.Empty;
        public string URL9
        {
            get { return url9; }
            set { url9 = value; OnPropertyChanged("URL9"); }
        }

        /// <summary>
        /// 2联屏显示
        /// </summary>
        private Visibility twoModeVisible = Visibility.Collapsed;
        public Visibility TwoModeVisible
        {
            get { return twoModeVisible; }
            set { twoModeVisible = value; OnPropertyChanged("TwoModeVisible"); }
        }

        /// <summary>
        /// 4联屏显示
        /// </summary>
        private Visibility fourModeVisible = Visibility.Collapsed;
        public Visibility FourModeVisible
        {
            get { return fourModeVisible; }
            set { fourModeVisible = value; OnPropertyChanged("FourModeVisible"); }
        }

        /// <summary>
        /// 9联屏显示
        /// </summary>
        private Visibility nineModeVisible = Visibility.Collapsed;
        public Visibility NineModeVisible
        {
            get { return nineModeVisible; }
            set { nineModeVisible = value; OnPropertyChanged("NineModeVisible"); }
        }
        #endregion
        #endregion
        #endregion

        #region 字段

        /// <summary>
        /// 对话框视图
        /// </summary>
        private AthenaPage_InputPortSetupDialog ViewDialog;

        /// <summary>
        /// 初始化
        /// </summary>
        public bool IsInit = false;

        /// <summary>
        /// 设备当前的输出模式索引
        /// </summary>
        private int OrgSelectedModeIndex = -1;
        #endregion

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(AthenaPage_InputPortSetupDialog dialog, int portID, bool isIP, bool isCVBS)
        {
            // Loading is shown first and stays up until the OSD query reply runs InitViewModel.
            LoadingVisibled = Visibility.Visible;
            ViewDialog = dialog;
            PortID = portID;
            // The port number is shown one-based, so PortID 0 appears as 1, between two resource
            // texts.
            TitleTxt = string.Format("{0} {1} {2}", Application.Current.FindResource("ScreenManager_Dialog_Input").ToString(), PortID + 1, Application.Current.FindResource("ScreenManager_Dialog_Config").ToString());
            #region 通道设置
            // IP ports show the sub-channel selector and hide the overlay section; other ports do
            // the reverse.
            if (isIP)
            {
                SubChannelVisible = Visibility.Visible;
                SubChannelVisible2 = Visibility.Collapsed;
                OverlyVisible = Visibility.Collapsed;
            }
            else
            {
                SubChannelVisible2 = Visibility.Collapsed;
                SubChannelVisible = Visibility.Collapsed;
                OverlyVisible = Visibility.Visible;
            }
            // For CVBS ports the OSD fields are reset before the query, so a reply with zero width
            // or height keeps 256 x 32. IsTransformBack is cleared before BackColor is set, so the
            // black color is also stored as the color to restore.
            if (isCVBS)
            {
                ForeColor = "#FFFFFFFF";
                IsTransformBack = false;
                BackColor = "#FF000000";
                StartRow = 0;
                StartColumn = 0;
                IsSmallFontSize = true;
                FontWidth = 256;
                FontHeight = 32;
                CVBSSubChannelVisible = Visibility.Visible;
            }
            else
            {
                CVBSSubChannelVisible = Visibility.Collapsed;
            }
            #endregion
            // OSD
            AthenaIIService.QueryInputCardOSDBytes(PortID);

            // Set only after the OSD query has been sent.
            IsInit = true;
        }

        /// <summary>
        /// 初始化ViewModel
        /// </summary>
        private void InitViewModel()
        {
            // Called at the end of the OSD query reply, on both success and failure, to drop the
            // loading layer.
            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // Removing a newly constructed delegate works because delegate equality compares
            // target and method, so each line detaches the handler added in the constructor.
            AthenaIIService.OnQueryInputOSDParamComplete -= new Core.Utilitys.QueryInputOSDParamComplete(AthenaIIService_OnQueryInputOSDParamComplete);
            AthenaIIService.OnSetEDIDParamComplete -= new Core.Utilitys.SetEDIDParamComplete(AthenaIIService_OnSetEDIDParamComplete);
            AthenaIIService.OnSetInputOSDParamComplete -= new Core.Utilitys.SetInputOSDParamComplete(AthenaIIService_OnSetInputOSDParamComplete);
            //网卡
            AthenaIIService.OnQueryNetCardIPComplete -= new Core.Utilitys.QueryNetCardIPComplete(AthenaIIService_OnQueryNetCardIPComplete);
            AthenaIIService.OnSetNetCardIPComplete -= new Core.Utilitys.SetNetCardIPComplete(AthenaIIService_OnSetNetCardIPComplete);
            AthenaIIService.OnQueryNetCardModeComplete -= new Core.Utilitys.QueryNetCardModeComplete(AthenaIIService_OnQueryNetCardModeComplete);
            AthenaIIService.OnSetNetCardModeComplete -= new Core.Utilitys.SetNetCardModeComplete(AthenaIIService_OnSetNetCardModeComplete);
            AthenaIIService.OnSetNetCardUrlComplete -= new Core.Utilitys.SetNetCardUrlComplete(AthenaIIService_OnSetNetCardUrlComplete);
        }

        #region 输入卡
        #region EDID

        /// <summary>
        /// 设置EDID
        /// </summary>
        public void SetEdid()
        {
            // Any failure, including the empty-path check, is logged and shown in an error box,
            // and nothing is sent.
            try
            {
                if (string.IsNullOrEmpty(FilePath))
                {
                    throw new Exception(string.Format("{0} {1}", "Edid", Application.Current.FindResource("ScreenManager_FilePathEmpty").ToString()));
                }
                // The file is parsed into a list of hex values, turned into bytes and sent as
                // Base64.
                System.Collections.ArrayList arrayList = EdidFileHelper.EDIDFileReader(FilePath);
                Byte[] bytes = EdidFileHelper.ConvertHexListToBytes(arrayList);
                string stringBase64 = EncryptedHelper.GetBase64(bytes);
                // Loading is turned on only after the file has been read and converted, so a read
                // or conversion failure does not leave the overlay showing.
                LoadingVisibled = Visibility.Visible;
                // Targets the selected sub-channel: PortID 2 with channel 1 writes port 3.
                int portID = PortID + SelectedChannelIndex;
                // The "update" action travels with the Base64 payload. ResetEdid sends "reset"
                // with an empty payload, and both replies arrive at
                // AthenaIIService_OnSetEDIDParamComplete.
                AthenaIIService.ModifyInputCardEDIDBytes(portID, "update", stringBase64);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = ex.Message,
                    MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                    MessageType = ValtanoTheme.Controls.MessageType.OK
                });
            }
        }

        /// <summary>
        /// 重置EDID
        /// </summary>
        public void ResetEdid()
        {
            // Needs no file and has no try/catch. The reply handler hides the loading layer and
            // reports whether the reset succeeded.
            LoadingVisibled = Visibility.Visible;
            int portID = PortID + SelectedChannelIndex;
            AthenaIIService.ModifyInputCardEDIDBytes(portID, "reset", string.Empty);
        }
        #endregion

        #region OSD

        /// <summary>
        /// 设置OSD
        /// </summary>
        public void SetOSD(Byte[] bitPixels, string desc)
        {
            // -1 is the sub-channel unless small font is on; then the CVBS channel index is sent
            // instead.
            int subChannel = -1;
            if (IsSmallFontSize)
            {
                subChannel = CVBSSelectedChannelIndex;
            }
            // A null bitmap sends nothing and leaves loading hidden, with no message.
            if (bitPixels != null)
            {
                LoadingVisibled = Visibility.Visible;
                string base64 = EncryptedHelper.GetBase64(bitPixels);
                int record;
                // Both colors travel as ints converted from the stored strings: record carries the
                // text color and stroage the background.
                record = ColorHelper.ConvertFromString(ForeColor);
                int stroage;
                stroage = ColorHelper.ConvertFromString(BackColor);
                // The OSD is written to PortID + SelectedChannelIndex, and the completion handler
                // filters on that same sum.
                int portID = PortID + SelectedChannelIndex;
                // The description text is Base64-encoded here and decoded with DecryptedHelper
                // when the query reply arrives.
                string descB = EncryptedHelper.GetBase64(desc);
                AthenaIIService.ModifyInputCardOSDBytes(portID, subChannel, IsOSDEnabled, IsTransformBack, StartRow, StartColumn, FontWidth, FontHeight, record, stroage, base64, descB);
            }
        }
        #endregion
        #endregion
        #region 网卡

        #region IP参数

        /// <summary>
        /// 网卡IP参数初始化
        /// </summary>
        public void InitNetIP()
        {
            // Queries only while a field is empty and no other request is pending. Once all four
            // values are loaded, repeated calls send nothing.
            if (string.IsNullOrEmpty(IP) || string.IsNullOrEmpty(SubMask) || string.IsNullOrEmpty(GateWay) || string.IsNullOrEmpty(Mac))
            {
                if (LoadingVisibled != Visibility.Visible)
                {
                    LoadingVisibled = Visibility.Visible;
                    AthenaIIService.QueryNetCardIP(PortID + SelectedChannelIndex);
                }
            }
        }

        /// <summary>
        /// 网卡IP参数设置
        /// </summary>
        public void SetNetIP()
        {
            // Sends without checking the loading flag or the field contents. The reply handler
            // hides loading and reports the result.
            LoadingVisibled = Visibility.Visible;
            AthenaIIService.SetNetCardIP(PortID + SelectedChannelIndex, IP, SubMask, GateWay, Mac);
        }
        #endregion

        #region 输出模式

        /// <summary>
        /// 网卡输出模式初始化
        /// </summary>
        public void InitNetMode()
        {
            // Unlike InitNetIP, it queries on every call unless a request is already pending.
            if (LoadingVisibled != Visibility.Visible)
            {
                LoadingVisibled = Visibility.Visible;
                AthenaIIService.QueryNetCardMode(PortID + SelectedChannelIndex);
            }
        }

        /// <summary>
        /// 网卡输出模式设置
        /// </summary>
        public void SetNetMode()
        {
            // The whole save is skipped while loading is visible.
            if (LoadingVisibled != Visibility.Visible)
            {
                LoadingVisibled = Visibility.Visible;
                // A changed mode is sent first, and its success handler then sends the URLs, so
                // one save may take two round trips. An unchanged mode goes straight to the URLs.
                if (OrgSelectedModeIndex != SelectedModeIndex)
                {
                    // Converts the list index to a screen count: 0 gives 1, 1 gives 2, 2 gives 4
                    // and 3 gives 9. Any other index keeps 1.
                    int mode = 1;
                    switch (SelectedModeIndex)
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
                    }
                    AthenaIIService.SetNetCardMode(PortID + SelectedChannelIndex, mode);
                }
                else
                {
                    // All nine URLs are sent whatever the mode.
                    AthenaIIService.SetNetCardURL(PortID + SelectedChannelIndex, URL1, URL2, URL3, URL4, URL5, URL6, URL7, URL8, URL9, 0);
                }
            }
        }
        #endregion
        #endregion

        #region 回调
        /// <summary>
        /// 查询输入端口OSD参数回调
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="portID"></param>
        /// <param name="errMsg"></param>
        /// <param name="isEnable"></param>
        /// <param name="isTran"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="foreColor"></param>
        /// <param name="backColor"></param>
        /// <param name="desc"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        private void AthenaIIService_OnQueryInputOSDParamComplete(bool isSuccess, int portID, string errMsg, bool isEnable, bool isTran, int row, int col, int foreColor, int backColor, string desc, int w, int h)
        {
            // Only replies for the base port are taken, matching the query sent in Init. The rest
            // runs later on the UI thread through BeginInvoke, because the properties are bound to
            // the view.
            if (portID == this.PortID)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        IsOSDEnabled = isEnable;
                        ForeColor = ColorHelper.ConvertFromInt(foreColor);
                        BackColor = ColorHelper.ConvertFromInt(backColor);
                        // The reply's isTran is stored negated. BackColor is assigned just before,
                        // so the device background becomes the color to restore only if
                        // transparency was off at that moment. The IsTransformBack setter then
                        // either shows "Transparent" or restores backTempColor.
                        IsTransformBack = !isTran;
                        StartRow = row;
                        StartColumn = col;
                        // Zero or negative sizes leave the current FontWidth and FontHeight, so a
                        // CVBS port keeps Init's 256 x 32.
                        if (w > 0)
                        {
                            FontWidth = w;
                        }
                        if (h > 0)
                        {
                            FontHeight = h;
                        }
                        // The description is decoded from Base64 and handed to the dialog only
                        // when Init has stored one.
                        if (ViewDialog != null)
                        {
                            string str = DecryptedHelper.FromBase64ToString(desc);
                            ViewDialog.InitOsdString(str);
                        }
                    }
                    else
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                    // Runs after both branches, so loading is hidden whether the query succeeded
                    // or not.
                    InitViewModel();
                }));
            }
        }

        /// <summary>
        /// 设置EDPID完成
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnSetEDIDParamComplete(bool isSuccess, bool isUpdate, string errMsg)
        {
            // This reply carries no port, so every subscribed instance shows the message,
            // whichever port the EDID was sent to. The resource text is chosen from the success
            // flag and from whether the request was an update or a reset, before switching to the
            // UI thread.
            string message = string.Empty;
            if (isSuccess)
            {
                if (isUpdate == true)
                {
                    message = Application.Current.FindResource("ScreenManager_SetEDIDSuccessed").ToString();
                }
                else
                {
                    message = Application.Current.FindResource("ScreenManager_ResetEDIDSuccessed").ToString();
                }
            }
            else
            {
                if (isUpdate == true)
                {
                    message = Application.Current.FindResource("ScreenManager_SetEDIDFailed").ToString();
                }
                else
                {
                    message = Application.Current.FindResource("ScreenManager_ResetEDIDFailed").ToString();
                }
            }
            // Loading is hidden first, then an info or error box shows the chosen text.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                LoadingVisibled = Visibility.Collapsed;
                if (isSuccess == true)
                {
                    ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                    {
                        TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                        ContentText = message,
                        MessageIconType = ValtanoTheme.Controls.MessageIconType.Info,
                        MessageType = ValtanoTheme.Controls.MessageType.OK
                    });
                }
                else
                {
                    ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                    {
                        TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                        ContentText = message,
                        MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                        MessageType = ValtanoTheme.Controls.MessageType.OK
                    });
                }
            }));
        }

        /// <summary>
        /// 设置输入OSD参数完成
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="id"></param>
        /// <param name="errMsg"></param>
        private void AthenaIIService_OnSetInputOSDParamComplete(bool isSuccess, int id, string errMsg)
        {
            // The reply is matched against the port SetOSD used, PortID + SelectedChannelIndex,
            // and a reply for any other port is ignored.
            if (id == this.PortID + this.SelectedChannelIndex)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        if (isSuccess == true)
                        {
                            ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                                ContentText = Application.Current.FindResource("ScreenManager_SetTitleSuccessed").ToString(),
                                MessageIconType = ValtanoTheme.Controls.MessageIconType.Info,
                                MessageType = ValtanoTheme.Controls.MessageType.OK
                            });
                        }
                        else
                        {
                            ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                                ContentText = Application.Current.FindResource("ScreenManager_SetTitleFailed").ToString(),
                                MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                                MessageType = ValtanoTheme.Controls.MessageType.OK
                            });
                        }
                    }));
            }
        }

        /// <summary>
        /// 查询当前IP信息完成
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        /// <param name="port"></param>
        /// <param name="ip"></param>
        /// <param name="mask"></param>
        /// <param name="gate"></param>
        /// <param name="mac"></param>
        private void AthenaIIService_OnQueryNetCardIPComplete(bool isSuccess, string errMsg, int port, string ip, string mask, string gate, string mac)
        {
            // Filters on the currently selected channel. On success all four fields are replaced
            // at once; on failure they are left as they were and the device's error text is shown.
            if (port == PortID + SelectedChannelIndex)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    if (isSuccess)
                    {
                        IP = ip;
                        SubMask = mask;
                        GateWay = gate;
                        Mac = mac;
                    }
                    else
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// 设置网卡IP参数完成
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        /// <param name="port"></param>
        private void AthenaIIService_OnSetNetCardIPComplete(bool isSuccess, string errMsg, int port)
        {
            // Shows a fixed success text from resources, or the device's own error text on
            // failure.
            if (port == PortID + SelectedChannelIndex)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    if (isSuccess)
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                            ContentText = Application.Current.FindResource("ScreenManager_SetSuccessed").ToString(),
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Info,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                    else
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// 查询当前网卡输出模式
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        /// <param name="port"></param>
        /// <param name="mode"></param>
        /// <param name="url1"></param>
        /// <param name="url2"></param>
        /// <param name="url3"></param>
        /// <param name="url4"></param>
        /// <param name="url5"></param>
        /// <param name="url6"></param>
        /// <param name="url7"></param>
        /// <param name="url8"></param>
        /// <param name="url9"></param>
        private void AthenaIIService_OnQueryNetCardModeComplete(bool isSuccess, string errMsg, int port, int mode, string url1, string url2, string url3, string url4, string url5, string url6, string url7, string url8, string url9)
        {
            // Stores the device's mode directly as the list index and copies it to
            // OrgSelectedModeIndex. A following SetNetMode without a mode change therefore sends
            // only the URLs.
            if (port == PortID + SelectedChannelIndex)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    if (isSuccess)
                    {
                        // The SelectedModeIndex setter updates the URL group visibilities before
                        // the URLs themselves are filled.
                        SelectedModeIndex = mode;
                        OrgSelectedModeIndex = mode;
                        URL1 = url1;
                        URL2 = url2;
                        URL3 = url3;
                        URL4 = url4;
                        URL5 = url5;
                        URL6 = url6;
                        URL7 = url7;
                        URL8 = url8;
                        URL9 = url9;
                    }
                    else
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// 设置网卡输出模式完成
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        /// <param name="port"></param>
        private void AthenaIIService_OnSetNetCardModeComplete(bool isSuccess, string errMsg, int port)
        {
            // First step of a changed-mode save started by SetNetMode.
            if (port == PortID + SelectedChannelIndex)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // On success loading stays visible: the new mode becomes the baseline and
                        // the URLs are sent next, and the URL reply hides loading and shows the
                        // single result message. On failure loading is hidden here and no URLs are
                        // sent.
                        if (isSuccess)
                        {
                            OrgSelectedModeIndex = SelectedModeIndex;
                            AthenaIIService.SetNetCardURL(PortID + SelectedChannelIndex, URL1, URL2, URL3, URL4, URL5, URL6, URL7, URL8, URL9, 0);
                        }
                        else
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                            {
                                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                                ContentText = errMsg,
                                MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                                MessageType = ValtanoTheme.Controls.MessageType.OK
                            });
                        }
                    }));
            }
        }

        /// <summary>
        /// 设置网卡Url组完成
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errMsg"></param>
        /// <param name="port"></param>
        private void AthenaIIService_OnSetNetCardUrlComplete(bool isSuccess, string errMsg, int port)
        {
            // Final step of every SetNetMode save, whether or not the mode changed. It hides
            // loading in both outcomes.
            if (port == PortID + SelectedChannelIndex)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    if (isSuccess)
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Info").ToString(),
                            ContentText = Application.Current.FindResource("ScreenManager_SetSuccessed").ToString(),
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Info,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                    else
                    {
                        ValtanoTheme.Controls.BaseMessageBox.Show(new ValtanoTheme.Controls.BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = errMsg,
                            MessageIconType = ValtanoTheme.Controls.MessageIconType.Error,
                            MessageType = ValtanoTheme.Controls.MessageType.OK
                        });
                    }
                }));
            }
        }
        #endregion
        #endregion

        #region 日志
        /// <summary>
        /// 日志
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
