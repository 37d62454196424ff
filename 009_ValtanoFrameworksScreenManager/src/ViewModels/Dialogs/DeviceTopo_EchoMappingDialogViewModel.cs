/*
 * Loads one screen's echo settings from the AthenaII service and lets a dialog change which echo
 * port is mapped to that screen, then sends the change back. Init shows the loading state and
 * queries the screen display info. That completion handler copies the screen's ScreenInfo and
 * queries the echo data. The echo completion then fills the bindable fields and the free-port list
 * on the UI thread. SetLogicalPhysicalMap edits the mapping and rebuilds the port list, and
 * ModifyLogicalPhysicalMapping sends logical slot 0 to the service, whose completion marks the
 * wall cell and closes the dialog.
 */
using System;
using System.Collections.ObjectModel;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using System.Reflection;
using EvdeVex.Common.Models;
using System.Collections.Generic;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Models;
using System.Windows;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class DeviceTopo_EchoMappingDialogViewModel : BindableBase
    {
        /// <summary>
        /// Subscribes before Init is called; each handler ignores completions whose screen ID
        /// differs from ID, so replies for other screens are dropped.
        /// </summary>
        public DeviceTopo_EchoMappingDialogViewModel()
        {
            AthenaIIService.OnQueryScreenDisplayInfoComplete += new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryScreenDisplayInfoComplete);
            AthenaIIService.OnQueryEchoComplete += new QueryComplete(AthenaIIService_OnQueryEchoComplete);
            AthenaIIService.OnSetEchoComplete += new SetComplete(AthenaIIService_OnSetEchoComplete);
        }

        #region Logger
        /// <summary>
        /// Logger keyed by this class's type, taken from the declaring type of the static
        /// initializer that runs this expression.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Field

        private Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// Screen being edited; -1 until Init sets it, and every event handler compares the
        /// reported screen ID against it.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// Default title is read from the application resources when the instance is created, so
        /// that resource key must already be loaded by then.
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_EchoConfig").ToString();
        private ScreenInfo screenInfomation;
        private int horizontalNumber;
        private int verticalNumber;
        private double horizontalPixel;
        private double verticalPixel;
        private int mode;
        /// <summary>
        /// Maps a logical slot to a physical echo port; InitViewModelInfo seeds slot 0 with the
        /// screen's current echo port, and slot 0 is the only entry sent to the service.
        /// </summary>
        private Dictionary<int, int> logicalIDPhysicalIDMapping = new Dictionary<int, int>();
        private ObservableCollection<SignalListItem> signalList = new ObservableCollection<SignalListItem>();
        /// <summary>
        /// Every echo port seen by InitSignalList, keyed by port ID, keeping the first item when an
        /// ID repeats; UpdateSignalList rebuilds SignalList from this full set.
        /// </summary>
        public Dictionary<int, SignalListItem> SignalDictionary = new Dictionary<int, SignalListItem>();

        private DeviceTopo_EchoMappingDialog ViewDialog;
        /// <summary>
        /// Becomes true once InitViewModelInfo has filled all fields; nothing here sets it back to
        /// false.
        /// </summary>
        public bool isInit;

        #endregion

        #region Method

        public string TitleTxt
        {
            get { return titleTxt; }
            set { this.titleTxt = value; this.OnPropertyChanged("TitleTxt"); }
        }

        public ScreenInfo ScreenInfomation
        {
            get { return screenInfomation; }
            set { this.screenInfomation = value; this.OnPropertyChanged("ScreenInfomation"); }
        }

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                this.OnPropertyChanged("LoadingVisibled");
            }
        }

        public int ID
        {
            get { return id; }
            set { this.id = value; this.OnPropertyChanged("ID"); }
        }

        public int HorizontalNumber
        {
            get { return horizontalNumber; }
            set
            {
                horizontalNumber = value;
                this.OnPropertyChanged("HorizontalNumber");
                // Each wall-size setter asks the view to redraw the wall; before Init there is no
                // view, so the value is only stored.
                if (ViewDialog != null)
                {
                    ViewDialog.UpdateScreenWallSize();
                }
            }
        }

        public int VerticalNumber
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

        public double HorizontalPixel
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

        public double VerticalPixel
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

        public int Mode
        {
            get { return mode; }
            set { this.mode = value; this.OnPropertyChanged("Mode"); }
        }

        public double Proportion { get; set; }

        public Dictionary<int, int> LogicalIDPhysicalIDMapping
        {
            get { return logicalIDPhysicalIDMapping; }
            set { this.logicalIDPhysicalIDMapping = value; this.OnPropertyChanged("LogicalIDPhysicalIDMapping"); }
        }

        public ObservableCollection<SignalListItem> SignalList
        {
            get { return signalList; }
            set { this.signalList = value; this.OnPropertyChanged("SignalList"); }
        }


        /// <summary>
        /// 初始化视图，在开启弹出窗口前向服务器查询信息
        /// </summary>
        /// <param name="dialog">弹出窗口View</param>
        /// <param name="screenID">屏ID</param>
        public void Init(DeviceTopo_EchoMappingDialog dialog, int screenID)
        {
            // Loading stays visible until a completion handler hides it, on success or failure.
            LoadingVisibled = Visibility.Visible;
            this.ViewDialog = dialog;
            this.ID = screenID;

            // Starts the two-step query; results arrive through
            // AthenaIIService_OnQueryScreenDisplayInfoComplete rather than as a return value.
            AthenaIIService.QueryScreenDisplayInfo(ID);
        }

        /// <summary>
        /// 初始化ViewModel的一些字段
        /// </summary>
        private void InitViewModelInfo()
        {
            // Reset to a single entry so earlier edits are discarded; ScreenInfomation was
            // assigned by a dispatcher item queued before this one, so it holds the newly queried
            // screen.
            LogicalIDPhysicalIDMapping.Clear();
            this.LogicalIDPhysicalIDMapping.Add(0, ScreenInfomation.EchoPortID);

            // The echo view is a 1 by 1 wall sized by the screen's own pixel size.
            HorizontalNumber = 1;
            VerticalNumber = 1;

            HorizontalPixel = ScreenInfomation.HorizontalPixel;
            VerticalPixel = ScreenInfomation.VerticalPixel;

            Mode = ScreenInfomation.EchoMode;

            InitSignalList();

            isInit = true;
            if (ViewDialog != null)
            {
                ViewDialog.InitEchoMode();
            }
            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public void Clear()
        {
            // Removal works with new delegate instances because delegates with the same target and
            // method compare equal.
            AthenaIIService.OnQueryScreenDisplayInfoComplete -= new QueryScreenDisplayInfoComplete(AthenaIIService_OnQueryScreenDisplayInfoComplete);
            AthenaIIService.OnQueryEchoComplete -= new QueryComplete(AthenaIIService_OnQueryEchoComplete);
            AthenaIIService.OnSetEchoComplete -= new SetComplete(AthenaIIService_OnSetEchoComplete);

        }

        /// <summary>
        /// 初始化Ports列表
        /// </summary>
        private void InitSignalList()
        {
            SignalListItem signalItem;

            // Items are appended to SignalList without clearing it, and only ports not bound to
            // any screen are listed here.
            foreach (SignalInfo signalInfo in AthenaIIData.EchoSignalInfoList.Values)
            {
                signalItem = new SignalListItem();
                // Display name is the port resource text plus a one-based number: signal ID 0
                // becomes that text followed by 1.
                signalItem.Name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_Window_Port").ToString(), signalInfo.ID + 1);
                signalItem.ID = signalInfo.ID;
                signalItem.Type = signalInfo.Type;
                if (!SignalDictionary.ContainsKey(signalInfo.ID)) { SignalDictionary.Add(signalItem.ID, signalItem); }

                bool isHave = false;
                // The shared echo-to-screen map is read under its lock; a value of 0 or more means
                // the port is bound to some screen, including the one being edited.
                lock (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMappingLocker)
                {
                    if (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping.ContainsKey(signalItem.ID))
                    {
                        int screenID = AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping[signalItem.ID];
                        if (screenID >= 0)
                        {
                            isHave = true;
                        }
                    }
                }

                if (!isHave)
                {
                    SignalList.Add(signalItem);
                }
            }
        }

        private int ColorConverterFromString(string colorStr)
        {
            int result = 0;
            return result;
        }

        private string ColorConverterFromInt(int color)
        {
            string result = string.Empty;
            return result;
        }

        /// <summary>
        /// 根据传入的物理ID和逻辑ID做一个逻辑ID对物理ID的映射
        /// </summary>
        /// <param name="logical">输入的逻辑ID</param>
        /// <param name="physical">输入的物理ID</param>
        public void SetLogicalPhysicalMap(int logical, int physical)
        {
            // Overwrites an existing slot or adds a new one, so a logical slot never holds two
            // ports.
            if (LogicalIDPhysicalIDMapping.ContainsKey(logical))
            {
                LogicalIDPhysicalIDMapping[logical] = physical;
            }
            else
            {
                LogicalIDPhysicalIDMapping.Add(logical, physical);
            }
            // Rebuilds the free list so the newly chosen port disappears from it and any port it
            // replaced reappears.
            UpdateSignalList();
        }

        /// <summary>
        /// 更新Ports列表，即当绑定某个实体屏后，该PORT不显示在屏列表中
        /// </summary>
        private void UpdateSignalList()
        {
            // Unlike InitSignalList, a port bound to this same screen stays listable; a port is
            // hidden when bound to another screen or already used as a value in the local mapping.
            // Example: with ID 5, a port bound to screen 5 is shown unless the mapping already
            // uses it, while a port bound to screen 2 is hidden.
            SignalList.Clear();
            int bindingScreenID;
            bool isExist;
            foreach (KeyValuePair<int, SignalListItem> item in SignalDictionary)
            {
                isExist = false;
                if (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping.ContainsKey(item.Key))
                {
                    lock (AthenaIIData.AthenaIIInfo.EchoIDScreenIDMappingLocker)
                    {
                        bindingScreenID = AthenaIIData.AthenaIIInfo.EchoIDScreenIDMapping[item.Key];
                        if (bindingScreenID >= 0 && bindingScreenID != ID)
                        {
                            isExist = true;
                        }
                    }
                }
                if (!isExist && !LogicalIDPhysicalIDMapping.ContainsValue(item.Key))
                {
                    SignalList.Add(item.Value);
                }
            }
        }

        /// <summary>
        /// 修改实体屏的逻辑物理映射关系
        /// </summary>
        public void ModifyLogicalPhysicalMapping()
        {
            LoadingVisibled = Visibility.Visible;
            // Slot 0 must exist in the mapping, which InitViewModelInfo guarantees; otherwise the
            // dictionary indexer throws KeyNotFoundException.
            AthenaIIService.SetEchoMapping(this.ID, LogicalIDPhysicalIDMapping[0], Mode);
        }
        #endregion

        #region Event Handler

        private void AthenaIIService_OnQueryScreenDisplayInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.id)
            {
                //获取数据成功
                if (isSuccess)
                {
                    //根据屏ID获取屏Model
                    if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(ID))
                    {
                        ScreenInfo info = AthenaIIData.ScreenIDScreenInfoMapping[ID];
                        // The assignment is queued to the UI thread; if the cache has no info for
                        // the screen, ScreenInfomation keeps its previous value.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ScreenInfomation = info;
                        }));
                    }
                    // Sent after the assignment above was queued, so the echo completion's
                    // dispatcher item runs behind it and InitViewModelInfo reads the new
                    // ScreenInfomation.
                    AthenaIIService.QueryEcho(ID);
                }
                else
                {
                    // On failure the loading state is hidden and the service's message shown; with
                    // no view attached nothing is queued and loading stays visible.
                    if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.ShowMessageDialog(errMsg);
                        }));
                    }
                }
            }
        }

        private void AthenaIIService_OnQueryEchoComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // All field updates run on the UI thread because they raise property
                        // change notifications and call into the view.
                        InitViewModelInfo();
                    }));
                }
                else
                {
                    if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.ShowMessageDialog(errMsg);
                        }));
                    }
                }
            }
        }

        public void AthenaIIService_OnSetEchoComplete(bool isSuccess, int screenID, int portID, string errMsg)
        {
            if (screenID == this.ID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Marks cell 0 of the wall valid with the port the service reports, then
                        // closes the dialog through its cancel handler.
                        ViewDialog.screenWall.SetValidate(0, portID, true);
                        LoadingVisibled = Visibility.Collapsed;
                        ViewDialog.CancelBtn_Click(this, null);
                    }));
                }
                else
                {
                    if (ViewDialog != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            ViewDialog.ShowMessageDialog(errMsg);
                        }));
                    }
                }
            }
        }
        #endregion
    }
}
