/*
 * Backs the dialog that creates or edits an OSD cruise for one screen, where a cruise is a list of
 * OSD items that each carry a stay time. Init asks for the screen's OSD parameters and, when
 * editing, fills Name, the flags and CruiseOSDList from AthenaIIData.ScreenIDCruiseInfoMapping.
 * The first successful parameter reply then fills OSDList from AthenaIIData.ScreenIDOSDInfoList.
 * SaveOSDCruise or EditCruise sends the cruise to AthenaIIService, and the update completion hides
 * the overlay and reports either success or the error to the view. The service events are static,
 * so Clear must be called to remove both handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.Reflection;

using Valtano.Frameworks.ScreenManager.Views.Dialogs.Cruise;
using EvdeVex.Common.Models;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    /// <summary>
    /// 组合OSD对话框视图模型类
    /// </summary>
    public class ScreenPage_SaveOSDCruiseDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 对话框标题
        /// </summary>
        private string titleTxt = string.Empty;
        /// <summary>
        /// 获取或设置对话框标题
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        /// <summary>
        /// 判断对话框是否为新的组合OSD
        /// </summary>
        private bool isNew = true;
        /// <summary>
        /// 获取或设置对话框是否为新的组合OSD
        /// </summary>
        public bool IsNew
        {
            get { return isNew; }
            set
            {
                isNew = value;
                OnPropertyChanged("IsNew");
            }
        }

        /// <summary>
        /// 组合OSD名称
        /// </summary>
        private string name = "new";
        /// <summary>
        /// 获取或设置组合OSD名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 组合OSD是否循环播放
        /// </summary>
        private bool isCycle = true;
        /// <summary>
        /// 获取或设置组合OSD是否循环播放
        /// </summary>
        public bool IsCycle
        {
            get { return isCycle; }
            set
            {
                isCycle = value;
                OnPropertyChanged("IsCycle");
            }
        }

        /// <summary>
        /// 组合OSD是否正在运行
        /// </summary>
        private bool isRunning = false;
        /// <summary>
        /// 获取或设置组合OSD是否正在运行
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        /// <summary>
        /// 组合OSD停留时间
        /// </summary>
        private int stayTime = 30;
        /// <summary>
        /// 获取或设置组合OSD停留时间
        /// </summary>
        public int StayTime
        {
            get { return stayTime; }
            set
            {
                stayTime = value;
                OnPropertyChanged("StayTime");
            }
        }

        /// <summary>
        /// 文本说明信息显示状态
        /// </summary>
        private Visibility textInfoVisible;
        /// <summary>
        /// 获取或设置文本说明信息显示状态
        /// </summary>
        public Visibility TextInfoVisible
        {
            get { return textInfoVisible; }
            set
            {
                textInfoVisible = value;
                OnPropertyChanged("TextInfoVisible");
            }
        }

        /// <summary>
        /// 组合OSD列表
        /// </summary>
        private ObservableCollection<OSDListItem> cruiseOSDList = new ObservableCollection<OSDListItem>();
        /// <summary>
        /// 获取或设置组合OSD列表
        /// </summary>
        public ObservableCollection<OSDListItem> CruiseOSDList
        {
            get { return cruiseOSDList; }
            set
            {
                cruiseOSDList = value;
                OnPropertyChanged("CruiseOSDList");
            }
        }

        /// <summary>
        /// OSD列表
        /// </summary>
        private ObservableCollection<OSDListItem> osdList = new ObservableCollection<OSDListItem>();
        /// <summary>
        /// 获取或设置OSD列表
        /// </summary>
        public ObservableCollection<OSDListItem> OSDList
        {
            get { return osdList; }
            set
            {
                osdList = value;
                OnPropertyChanged("OSDList");
            }
        }

        private Visibility loadingVisibled = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// 屏幕唯一标识
        /// </summary>
        private int ScreenID = -1;
        /// <summary>
        /// 组合OSD唯一标识
        /// </summary>
        private int CruiseID = -1;

        /// <summary>
        /// 是否已初始化
        /// </summary>
        private bool IsInit;

        /// <summary>
        /// 组合OSD对话框视图
        /// </summary>
        private ScreenPage_SaveOSDCruiseDialog DialogView;

        /// <summary>
        /// Initializes a new instance of the ScreenPage_SaveOSDCruiseDialogViewModel class.
        /// </summary>
        public ScreenPage_SaveOSDCruiseDialogViewModel()
        {
            // The static events keep this instance reachable and its handlers running until Clear
            // removes them.
            AthenaIIService.OnQueryOSDParamComplete += new QueryOSDParamComplete(AthenaIIService_OnQueryOSDParamComplete);
            AthenaIIService.OnUpdateOSDCruiseComplete += new QueryComplateWithIntParam(AthenaIIService_OnUpdateOSDCruiseComplete);
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnQueryOSDParamComplete -= new QueryOSDParamComplete(AthenaIIService_OnQueryOSDParamComplete);
            AthenaIIService.OnUpdateOSDCruiseComplete -= new QueryComplateWithIntParam(AthenaIIService_OnUpdateOSDCruiseComplete);
        }

        /// <summary>
        /// 显示用户界面
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="screenID">屏幕唯一标识</param>
        /// <param name="cruiseID">组合OSD唯一标识</param>
        public void Init(ScreenPage_SaveOSDCruiseDialog view, int screenID, int cruiseID)
        {
            ScreenID = screenID;
            CruiseID = cruiseID;
            this.DialogView = view as ScreenPage_SaveOSDCruiseDialog;

            // The query goes out before the overlay is shown and before the edit fields are
            // filled. Its reply is queued on the dispatcher, so when Init runs on the UI thread
            // the reply is handled only after Init returns.
            AthenaIIService.QueryOSDParamInfo(ScreenID, -1);
            LoadingVisibled = System.Windows.Visibility.Visible;

            // A non-negative cruiseID that exists for the screen selects edit mode, while -1 or an
            // unknown ID keeps IsNew true. Here ScreenIDCruiseInfoMapping must already contain
            // screenID, because unlike InitCruiseInfo this indexer does not check first.
            if (cruiseID >= 0)
            {
                if (AthenaIIData.ScreenIDCruiseInfoMapping[screenID].ContainsKey(cruiseID))
                {
                    // Used only to put the cruise name into the title.
                    OSDCruiseInfo cruiseInfo = AthenaIIData.ScreenIDCruiseInfoMapping[screenID][cruiseID];                    
                    InitCruiseInfo(cruiseID);
                    IsNew = false;
                    // For ScreenID 0 and a cruise named A, the title is the Screen resource, 1, a
                    // space, the Cruise resource, A and the edit-button resource.
                    TitleTxt = String.Format("{0}{1} {2}{3}{4}", System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), (int)ScreenID + 1, System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Cruise").ToString(), cruiseInfo.Name, System.Windows.Application.Current.FindResource("ScreenManager_Dialog_EditBtnText").ToString());
                }
                else
                {
                    // An unknown ID still stays in CruiseID from above, so EditCruise does not
                    // show the select tip for it.
                    TitleTxt = String.Format("{0}{1} {2}", System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), (int)ScreenID + 1, System.Windows.Application.Current.FindResource("ScreenManager_Dialog_NewCruise").ToString());
                    InitViewModel();
                }
            }
            else
            {
                TitleTxt = String.Format("{0}{1} {2}", System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), (int)ScreenID + 1, System.Windows.Application.Current.FindResource("ScreenManager_Dialog_NewCruise").ToString());
                InitViewModel();
            }
        }

        /// <summary>
        /// 初始化OSD列表
        /// </summary>
        private void InitOSDList()
        {
            // This dictionary indexer needs the screen to have an OSD entry; the null check below
            // only covers a stored null value.
            OSDInfo osd = AthenaIIData.ScreenIDOSDInfoList[ScreenID];
            if (osd == null)
            {
                return;
            }

            foreach (OSDTextInfo textInfo in osd.OSDTextList)
            {
                // An item already in OSDList with the same ID is reused instead of a new one. In
                // both cases Status is reset to false before the item is appended.
                OSDListItem item = this.FindCurrentOSD(textInfo.ID);
                if (item == null)
                {
                    item = new OSDListItem();
                }
                item.ID = textInfo.ID;
                item.Name = textInfo.Name;
                item.Status = false;
                this.OSDList.Add(item);
            }
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitViewModel()
        {
            // The hint text shows only while the cruise list is empty. The edit branch of Init
            // does not call this, so there TextInfoVisible keeps its default, Visibility.Visible.
            if (this.CruiseOSDList.Count > 0)
            {
                this.TextInfoVisible = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.TextInfoVisible = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 初始化ViewModel信息
        /// </summary>
        private void InitViewModelInfo()
        {
            InitOSDList();
            // Set after the list is filled so that later parameter replies only hide the overlay
            // and do not append to OSDList again.
            IsInit = true;
            LoadingVisibled = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 初始化组合OSD信息
        /// </summary>
        /// <param name="cruiseID">组合OSD唯一标识</param>
        public void InitCruiseInfo(int cruiseID)
        {
            // CruiseID is set even when the lookup below fails.
            CruiseID = cruiseID;
            if ((AthenaIIData.ScreenIDCruiseInfoMapping.ContainsKey(ScreenID)) && (AthenaIIData.ScreenIDCruiseInfoMapping[ScreenID].ContainsKey(cruiseID)))
            {
                OSDCruiseInfo cruiseInfo = AthenaIIData.ScreenIDCruiseInfoMapping[ScreenID][cruiseID];
                if (cruiseInfo != null)
                {
                    this.Name = cruiseInfo.Name;
                    this.IsCycle = cruiseInfo.IsCycle;
                    this.IsRunning = cruiseInfo.IsRunning;

                    // Cleared first so that repeated calls replace the list instead of extending
                    // it. Each item copies ID, name, status and stay time.
                    this.CruiseOSDList.Clear();

                    foreach( OSDCruiseOSDInfo info in cruiseInfo.CruiseOSDList)
                    {
                        OSDListItem item = new OSDListItem();
                        item.ID = info.ID;
                        item.Name = info.Name;
                        item.Status = info.Status;
                        item.StayTime = info.StayTime;
                        this.CruiseOSDList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 根据唯一标识查找OSD信息
        /// </summary>
        /// <param name="id">唯一标识</param>
        /// <returns>OSD列表项对象</returns>
        private OSDListItem FindCurrentOSD(int id)
        {
            // Linear search by ID that returns the first match, or null when none matches.
            foreach (OSDListItem item in this.OSDList)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 保存OSD组合播放信息
        /// </summary>
        public void SaveOSDCruise()
        {
            // The overlay stays until AthenaIIService_OnUpdateOSDCruiseComplete answers for this
            // screen.
            LoadingVisibled = System.Windows.Visibility.Visible;
            EvdeVex.Common.Models.OSDCruiseInfo cruiseInfo = new EvdeVex.Common.Models.OSDCruiseInfo();
            // ID -1 marks a new cruise; the edit branch below replaces it with CruiseID.
            cruiseInfo.ID = -1;
            cruiseInfo.ScreenID = ScreenID;
            cruiseInfo.Name = Name;
            cruiseInfo.IsCycle = IsCycle;
            cruiseInfo.IsRunning = IsRunning;

            // Only ID, name and stay time are copied per item here; Status is not.
            cruiseInfo.CruiseOSDList.Clear();
            foreach (OSDListItem item in CruiseOSDList)
            {
                EvdeVex.Common.Models.OSDCruiseOSDInfo osdCruiseInfo = new EvdeVex.Common.Models.OSDCruiseOSDInfo();
                osdCruiseInfo.ID = item.ID;
                osdCruiseInfo.Name = item.Name;
                osdCruiseInfo.StayTime = item.StayTime;
                cruiseInfo.CruiseOSDList.Add(osdCruiseInfo);
            }

            // IsNew is false only after Init found the cruise in the mapping.
            if (IsNew)
            {
                AthenaIIService.AddOSDCruise(ScreenID, cruiseInfo);
            }
            else
            {
                cruiseInfo.ID = CruiseID;
                AthenaIIService.EditOSDCruise(ScreenID, cruiseInfo);
            }
        }

        /// <summary>
        /// 编辑组合信息
        /// </summary>
        public void EditCruise()
        {
            // -1 is the value left when Init or InitCruiseInfo never received a cruise ID.
            if (CruiseID == -1)
            {
                DialogView.ShowMessageDialog(System.Windows.Application.Current.FindResource("ScreenManager_Dialog_SelectCruiseTip").ToString());
                return;
            }
            // Unlike SaveOSDCruise, this copies each item's Status, leaves IsRunning unset and
            // does not show the loading overlay.
            EvdeVex.Common.Models.OSDCruiseInfo cruiseInfo = new EvdeVex.Common.Models.OSDCruiseInfo();
            cruiseInfo.ID = CruiseID;
            cruiseInfo.Name = Name;
            cruiseInfo.IsCycle = IsCycle;
            cruiseInfo.ScreenID = ScreenID;
            cruiseInfo.CruiseOSDList = new List<OSDCruiseOSDInfo>();
            foreach (OSDListItem item in CruiseOSDList)
            {
                EvdeVex.Common.Models.OSDCruiseOSDInfo osdCruiseInfo = new EvdeVex.Common.Models.OSDCruiseOSDInfo();
                osdCruiseInfo.ID = item.ID;
                osdCruiseInfo.Name = item.Name;
                osdCruiseInfo.Status = item.Status;
                osdCruiseInfo.StayTime = item.StayTime;
                cruiseInfo.CruiseOSDList.Add(osdCruiseInfo);
            }
            AthenaIIService.EditOSDCruise(ScreenID, cruiseInfo);
        }
        
        /// <summary>
        /// 查询组合OSD播放信息
        /// </summary>
        /// <param name="screenID">屏幕唯一标识</param>
        public void QueryOSDCruise(int screenID)
        {
            AthenaIIService.QueryOSDCruise(screenID, AthenaIIOSDCruiseQueryType.QueryAll, -1);
        }

        /// <summary>
        /// Acts on every parameter reply without comparing screenID.
        /// </summary>
        private void AthenaIIService_OnQueryOSDParamComplete(bool isSuccess, int screenID, int selectedID, string errMsg)
        {
            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            // Only the first successful reply builds OSDList; later replies only
                            // hide the overlay.
                            if (!IsInit)
                            {
                                InitViewModelInfo();
                            }
                            else
                            {
                                LoadingVisibled = System.Windows.Visibility.Collapsed;
                            }
                        }));
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                   new Action(
                       () =>
                       {
                           // Both the message and the hiding of the overlay sit inside the null
                           // check, so with no view the overlay stays visible.
                           if (DialogView != null)
                           {
                               this.DialogView.ShowMessageDialog(errMsg);
                               LoadingVisibled = System.Windows.Visibility.Collapsed;
                           }
                       }));

            }
        }

        /// <summary>
        /// 保存组合OSD返回事件
        /// </summary>
        /// <param name="isSuccess">成功状态</param>
        /// <param name="senderID">屏幕唯一标识</param>
        /// <param name="num">数量</param>
        /// <param name="errorMsg">错误消息</param>
        private void AthenaIIService_OnUpdateOSDCruiseComplete(bool isSuccess, int senderID, int num, string errorMsg)
        {
            // Replies for other screens are dropped, because every listener shares the service's
            // events.
            if (ScreenID != senderID) return;

            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                   new Action(
                       () =>
                       {
                           if (DialogView != null)
                           {
                               LoadingVisibled = System.Windows.Visibility.Collapsed;
                               // The num value from the service is passed on to the view's
                               // SaveSuccess.
                               DialogView.SaveSuccess(num);
                           }
                       }));
            }
            else
            {
                // On failure the loading overlay is hidden and the error message is shown.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                   new Action(
                       () =>
                       {
                           if (DialogView != null)
                           {
                               this.DialogView.ShowMessageDialog(errorMsg);
                               LoadingVisibled = System.Windows.Visibility.Collapsed;
                           }
                       }));

            }
        }
    }
}
