/*
 * Creates a new scene cruise for one screen or edits an existing one. Init picks the mode: a known
 * cruise ID starts a detail query and switches to edit mode, otherwise the dialog starts empty as
 * a new cruise. SavCruise builds a CruiseInfo from the form and calls SaveCruiseInfo or
 * EditCruiseInfo. Their replies arrive on static AthenaIIService events, are matched by screen ID,
 * and close the view on success. Scene detail replies refresh names and images in SceneList. All
 * four subscriptions are made in the constructor and are removed only in Clear.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Models;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class ScreenPage_SaveCruiseDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ScreenPage_SaveCruiseDialogViewModel()
        {
            AthenaIIService.OnQueryCruiseDetailInfoComplate += AthenaIIService_OnQueryCruiseDetailInfoComplate;
            AthenaIIService.OnSaveCruiseInfoComplate += AthenaIIService_OnSaveCruiseInfoComplete;
            AthenaIIService.OnEditCruiseInfoComplate += AthenaIIService_OnEditCruiseInfoComplate;
            AthenaIIService.OnQuerySceneDetailInfoComplate += AthenaIIService_OnQuerySceneDetailInfoComplate;
        }
        private string titleTxt = string.Empty;
        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; this.OnPropertyChanged("TitleTxt"); }
        }
        /// <summary>
        /// True until Init finds an existing cruise; SavCruise uses it to choose between save and
        /// edit.
        /// </summary>
        private bool isNew = true;
        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; this.OnPropertyChanged("IsNew"); }
        }
        /// <summary>
        /// Default name for a new cruise; in edit mode the detail reply replaces it.
        /// </summary>
        private string name = "new";
        public string Name
        {
            get { return name; }
            set { name = value; this.OnPropertyChanged("Name"); }
        }

        private bool isCycle = true;
        public bool IsCycle
        {
            get { return isCycle; }
            set { isCycle = value; this.OnPropertyChanged("IsCycle"); }
        }
        private bool isRunning = false;
        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; this.OnPropertyChanged("IsRunning"); }
        }
        private int stayTime = 30;
        public int StayTime
        {
            get { return stayTime; }
            set { stayTime = value; this.OnPropertyChanged("StayTime"); }
        }
        /// <summary>
        /// Hint shown while CruiseSceneList is empty. It starts as Visible, the enum's zero value,
        /// and is changed only by InitViewModel.
        /// </summary>
        private Visibility textInfoVisible;
        public Visibility TextInfoVisible
        {
            get { return textInfoVisible; }
            set { textInfoVisible = value; this.OnPropertyChanged("TextInfoVisible"); }
        }
        /// <summary>
        /// Scenes available to add, supplied by the caller in Init; the scene detail reply updates
        /// its items in place.
        /// </summary>
        private ObservableCollection<SceneListItem> sceneList = new ObservableCollection<SceneListItem>();
        public ObservableCollection<SceneListItem> SceneList
        {
            get { return sceneList; }
            set { sceneList = value; this.OnPropertyChanged("SceneList"); }
        }

        /// <summary>
        /// Scenes that make up the cruise. The cruise detail reply fills it, and SavCruise copies
        /// its entries in list order into the CruiseInfo it sends.
        /// </summary>
        private ObservableCollection<CruiseSceneItem> cruiseSceneList = new ObservableCollection<CruiseSceneItem>();
        public ObservableCollection<CruiseSceneItem> CruiseSceneList
        {
            get { return cruiseSceneList; }
            set { cruiseSceneList = value; this.OnPropertyChanged("CruiseSceneList"); }
        }
        private Visibility loadingVisibled = Visibility.Collapsed;
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; this.OnPropertyChanged("LoadingVisibled"); }
        }
        /// <summary>
        /// Screen the cruise belongs to; the title shows it plus one, and the save and edit replies
        /// are matched against it.
        /// </summary>
        private int ScreenID = -1;
        /// <summary>
        /// ID of the existing cruise in edit mode; -1 or an ID missing from the mapping means a new
        /// cruise.
        /// </summary>
        private int CruiseID = -1;
        private ScreenPage_SaveCruiseDialog DialogView;
        public void Clear()
        {
            AthenaIIService.OnQueryCruiseDetailInfoComplate -= AthenaIIService_OnQueryCruiseDetailInfoComplate;
            AthenaIIService.OnSaveCruiseInfoComplate -= AthenaIIService_OnSaveCruiseInfoComplete;
            AthenaIIService.OnEditCruiseInfoComplate -= AthenaIIService_OnEditCruiseInfoComplate;
            AthenaIIService.OnQuerySceneDetailInfoComplate -= AthenaIIService_OnQuerySceneDetailInfoComplate;
        }
        /// <summary>
        /// Edit mode needs both a non-negative cruiseID and an entry in CruiseIDCruiseInfoMapping;
        /// for example, cruiseID 5 missing from the mapping falls back to the new-cruise title. In
        /// edit mode, InitViewModel is put off until the detail reply has filled CruiseSceneList.
        /// </summary>
        public void Init(ScreenPage_SaveCruiseDialog view, int screenID, int cruiseID, ObservableCollection<SceneListItem> sceneItemList)
        {
            ScreenID = screenID;
            DialogView = view;
            SceneList = sceneItemList;
            CruiseID = cruiseID;
            if (cruiseID >= 0)
            {
                if (AthenaIIData.CruiseIDCruiseInfoMapping.ContainsKey(cruiseID))
                {
                    CruiseInfo cruise = AthenaIIData.CruiseIDCruiseInfoMapping[cruiseID];
                    // The loading indicator stays up until the cruise detail reply arrives; the
                    // title uses the name already in the mapping.
                    LoadingVisibled = Visibility.Visible;
                    AthenaIIService.QueryCruiseDetailInfo(ScreenID, cruise);
                    IsNew = false;
                    TitleTxt = string.Format("{0}{1} {2}{3}{4}",
                        Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), ScreenID + 1,
                        Application.Current.FindResource("ScreenManager_Dialog_Cruise").ToString(), cruise.Name,
                        Application.Current.FindResource("ScreenManager_ScreenPage_Property").ToString());
                }
                else
                {
                    TitleTxt = string.Format("{0}{1} {2}",
                    Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), ScreenID + 1,
                    Application.Current.FindResource("ScreenManager_Dialog_NewCruise").ToString());
                    InitViewModel();
                }
            }
            else
            {
                TitleTxt = string.Format("{0}{1} {2}",
                    Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), ScreenID + 1,
                    Application.Current.FindResource("ScreenManager_Dialog_NewCruise").ToString());
                InitViewModel();
            }
        }
        /// <summary>
        /// Sets the empty-list hint from the current CruiseSceneList count.
        /// </summary>
        private void InitViewModel()
        {
            if (CruiseSceneList.Count > 0)
            {
                TextInfoVisible = Visibility.Collapsed;
            }
            else 
            {
                TextInfoVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds a fresh CruiseInfo from the form; its ID stays -1 for a new cruise and becomes
        /// CruiseID for an edit. Each scene's StayTime comes from its list item. The loading
        /// indicator stays up until a save or edit reply for this screen arrives.
        /// </summary>
        public void SavCruise()
        {
            LoadingVisibled = Visibility.Visible;
            CruiseInfo cruiseInfo = new CruiseInfo();
            cruiseInfo.ID = -1;
            cruiseInfo.ScreenID = ScreenID;
            cruiseInfo.Name = Name;
            cruiseInfo.IsCycle = IsCycle;
            cruiseInfo.IsRunning = IsRunning;
            // Empties the new CruiseInfo's scene list first, so the sent list holds only the
            // entries copied below.
            cruiseInfo.CruiseSceneList.Clear();
            foreach (var item in CruiseSceneList)
            {
                CruiseSceneInfo sceneInfo = new CruiseSceneInfo();
                sceneInfo.ID = item.ID;
                sceneInfo.Name = item.Name;
                sceneInfo.StayTime = item.StayTime;
                cruiseInfo.CruiseSceneList.Add(sceneInfo);
            }
            if (IsNew)
            {
                AthenaIIService.SaveCruiseInfo(cruiseInfo);
            }
            else
            {
                cruiseInfo.ID = CruiseID;
                AthenaIIService.EditCruiseInfo(cruiseInfo);
            }
            
        }
        /// <summary>
        /// Results are matched by screen ID only, so another dialog's save on the same screen would
        /// also close this one; a failure hides the loading indicator and leaves the dialog open.
        /// </summary>
        private void AthenaIIService_OnSaveCruiseInfoComplete(bool isSuccess, object param, string errMsg)
        {
            CruiseInfo cruise = param as CruiseInfo;
            if (cruise != null)
            {
                if (ScreenID == cruise.ScreenID)
                {
                    if (isSuccess)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            if (DialogView != null)
                            {
                                LoadingVisibled = Visibility.Collapsed;
                                DialogView.cruiseInfo = cruise;
                                DialogView.SaveSuccess();
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() => { LoadingVisibled = Visibility.Collapsed; }));
                    }
                }
            }
        }
        /// <summary>
        /// Matches and handles replies the same way as the save reply: success stores the returned
        /// cruise on the view and closes it, and failure only hides the indicator.
        /// </summary>
        private void AthenaIIService_OnEditCruiseInfoComplate(bool isSuccess, object param, string errMsg)
        {
            CruiseInfo cruise = param as CruiseInfo;
            if (cruise != null)
            {
                if (ScreenID == cruise.ScreenID)
                {
                    if (isSuccess)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            if (DialogView != null)
                            {
                                LoadingVisibled = Visibility.Collapsed;
                                DialogView.cruiseInfo = cruise;
                                DialogView.SaveSuccess();
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() => { LoadingVisibled = Visibility.Collapsed; }));
                    }
                }
            }
        }
        /// <summary>
        /// Not filtered by this dialog's cruise ID. Any successful detail reply whose ID is in the
        /// mapping copies that cruise's fields and appends its scenes to whatever CruiseSceneList
        /// holds; for example, two reported scenes added to one existing item leave three. A failed
        /// reply is ignored here.
        /// </summary>
        private void AthenaIIService_OnQueryCruiseDetailInfoComplate(bool isSuccess, int cruiseID, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (AthenaIIData.CruiseIDCruiseInfoMapping.ContainsKey(cruiseID))
                        {
                            CruiseInfo cruiseInfo = AthenaIIData.CruiseIDCruiseInfoMapping[cruiseID];
                            Name = cruiseInfo.Name;
                            IsCycle = cruiseInfo.IsCycle;
                            IsRunning = cruiseInfo.IsRunning;
                            foreach (var item in cruiseInfo.CruiseSceneList)
                            {
                                CruiseSceneItem temp = new CruiseSceneItem();
                                temp.ID = item.ID;
                                temp.Name = item.Name;
                                temp.StayTime = item.StayTime;
                                CruiseSceneList.Add(temp);
                            }
                        }
                        // Runs even when the ID is not in the mapping, so after every successful
                        // reply the indicator is hidden and the hint is updated.
                        LoadingVisibled = Visibility.Collapsed;
                        InitViewModel();
                }));
            }
        }
        /// <summary>
        /// Copies the cached SceneInfo's name and image into the first SceneList item with the
        /// reported ID and marks it IsUpdated. A reply for a scene missing from the mapping or from
        /// the list changes nothing.
        /// </summary>
        private void AthenaIIService_OnQuerySceneDetailInfoComplate(bool isSuccess, int sceneID, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(sceneID))
                        {
                            SceneInfo scene = AthenaIIData.SceneIDSceneInfoMapping[sceneID];
                            foreach (var item in SceneList)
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
    }
}
