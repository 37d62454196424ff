/*
 * Backs a dialog that manages the OSD cruises of one screen: it lists the screen's OSD texts,
 * holds the screen's cruises in CruiseList, and edits one cruise through Name, IsCycle and
 * CruiseOSDList. Init stores the screen and view, fills OSDList from cached data and asks the
 * service for all cruises. The update-complete handler rebuilds CruiseList on the UI thread.
 * InitCruiseInfo copies a chosen cruise into the edit fields and records CruiseID, which
 * EditCruise, DeleteCruise and ApplyCruise require. Those requests go to AthenaIIService without
 * waiting for a reply here, and Clear removes the one subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.MVVM;
using System.Collections.ObjectModel;
using EvdeVex.Common.Models;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Models;
using System.Windows.Threading;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class ScreenPage_SetApolloScreenViewModel : BindableBase
    {
        /// <summary>
        /// Subscribes before Init; until Init sets ScreenID, replies are matched against -1.
        /// </summary>
        public ScreenPage_SetApolloScreenViewModel()
        {
            AthenaIIService.OnUpdateOSDCruiseComplete += new QueryComplateWithIntParam(AthenaIIService_OnUpdateOSDCruiseComplete);
        }

        private string titleTxt = string.Empty;
        public string TitleTxt
        {
            get { return titleTxt; }
            set { this.titleTxt = value; this.OnPropertyChanged("TitleTxt"); }
        }

        private bool isNew = true;
        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; this.OnPropertyChanged("IsNew"); }
        }

        /// <summary>
        /// Edit-form defaults; InitCruise resets Name, IsCycle and StayTime to these same values
        /// after each reload.
        /// </summary>
        private string name = "new";
        public string Name
        {
            get { return name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }


        private bool isCycle = true;
        public bool IsCycle
        {
            get { return isCycle; }
            set { isCycle = value; this.OnPropertyChanged("IsCycle"); }
        }

        /// <summary>
        /// Copied into new cruises by NewCruise, but nothing in this class assigns it.
        /// </summary>
        private bool isRunning;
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
        /// Collapsed when at least one cruise exists and visible otherwise, as chosen by
        /// InitViewModel.
        /// </summary>
        private System.Windows.Visibility textInfoVisible;

        public System.Windows.Visibility TextInfoVisible
        {
            get { return textInfoVisible; }
            set { this.textInfoVisible = value; this.OnPropertyChanged("TextInfoVisible"); }
        }

        /// <summary>
        /// Cruises of the screen as last loaded from the cache; each item carries its own list of
        /// OSD entries.
        /// </summary>
        private ObservableCollection<OSDCruiseListItem> cruiseList = new ObservableCollection<OSDCruiseListItem>();
        public ObservableCollection<OSDCruiseListItem> CruiseList
        {
            get { return cruiseList; }
            set { cruiseList = value; this.OnPropertyChanged("CruiseList"); }
        }

        /// <summary>
        /// Entries of the cruise being edited; InitCruiseInfo fills it with the same item objects
        /// the chosen cruise holds, so changing an entry here also changes that cruise's entry.
        /// </summary>
        private ObservableCollection<OSDListItem> cruiseOSDList = new ObservableCollection<OSDListItem>();
        public ObservableCollection<OSDListItem> CruiseOSDList
        {
            get { return cruiseOSDList; }
            set { cruiseOSDList = value; this.OnPropertyChanged("CruiseOSDList"); }
        }

        /// <summary>
        /// OSD texts of the screen, each added with Status false by InitOSDList during Init.
        /// </summary>
        private ObservableCollection<OSDListItem> osdList = new ObservableCollection<OSDListItem>();
        public ObservableCollection<OSDListItem> OSDList
        {
            get { return osdList; }
            set { osdList = value; this.OnPropertyChanged("OSDList"); }
        }

        private Visibility loadingVisibled = Visibility.Collapsed;
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                this.OnPropertyChanged("LoadingVisibled");
            }
        }

        public void Clear()
        {
            AthenaIIService.OnUpdateOSDCruiseComplete -= new QueryComplateWithIntParam(AthenaIIService_OnUpdateOSDCruiseComplete);
        }

        /// <summary>
        /// -1 until Init; the update handler ignores replies for any other screen.
        /// </summary>
        private int ScreenID = -1;
        private ScreenPage_SetApolloScreen DialogView;
        public void Init(ScreenPage_SetApolloScreen view, int screenID)
        {
            this.ScreenID = screenID;
            DialogView = view;
            InitOSDList();
            QueryOSDCruise(screenID);
            // Loading is hidden only by a successful update reply; a failed reply shows the
            // message and leaves it visible.
            LoadingVisibled = Visibility.Visible;
        }

        private void InitOSDList()
        {
            // Reads the screen's cached OSD info; a null entry leaves OSDList unchanged.
            OSDInfo screenInfo = AthenaIIData.ScreenIDOSDInfoList[ScreenID];
            if (screenInfo == null)
            {
                return;
            }

            OSDListItem item;
            foreach (OSDTextInfo osdInfo in screenInfo.OSDTextList)
            {
                item = FindCurrentOSD(osdInfo.ID);
                if (item == null)
                {
                    item = new OSDListItem();
                }
                item.ID = osdInfo.ID;
                item.Name = osdInfo.Name;
                item.Status = false;
                OSDList.Add(item);
            }
        }
        /// <summary>
        /// Selected cruise; -1 means none chosen, which EditCruise, DeleteCruise and ApplyCruise
        /// reject with a tip message.
        /// </summary>
        private int CruiseID = -1;

        private void InitViewModel()
        {
            if (this.CruiseList.Count > 0)
            {
                TextInfoVisible = Visibility.Collapsed;
                return;
            }
            TextInfoVisible = Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds CruiseList from the cached cruises of ScreenID and resets the edit form; if the
        /// screen has no cruise entry, the lists and form keep their current content.
        /// </summary>
        private void InitCruise(int num)
        {
            if (!AthenaIIData.ScreenIDCruiseInfoMapping.ContainsKey(ScreenID))
            {
                return;
            }

            // Both lists are cleared first, so the lookup below only finds an item added earlier
            // in this same loop; a repeated cruise ID reuses that item, and the later cruise's OSD
            // entries replace the earlier ones.
            CruiseList.Clear();
            CruiseOSDList.Clear();

            Name = "new";
            IsCycle = true;
            StayTime = 30;

            OSDCruiseListItem cruiseListItem;
            OSDListItem osdListItem;
            foreach (OSDCruiseInfo cruiseInfo in AthenaIIData.ScreenIDCruiseInfoMapping[ScreenID].Values)
            {
                cruiseListItem = GetCruiseItemFromCurrent(cruiseInfo.ID);
                if (cruiseListItem == null)
                {
                    cruiseListItem = new OSDCruiseListItem();
                    CruiseList.Add(cruiseListItem);
                }
                else
                {
                    cruiseListItem.CruiseOSDList.Clear();
                }
                
                cruiseListItem.ID = cruiseInfo.ID;
                cruiseListItem.Name = cruiseInfo.Name;
                cruiseListItem.IsCycle = cruiseInfo.IsCycle;
                cruiseListItem.IsRunning = cruiseInfo.IsRunning;

                // Each OSD entry becomes a new list item carrying its stay time and status.
                foreach (OSDCruiseOSDInfo osdInfo in cruiseInfo.CruiseOSDList)
                {
                    osdListItem = new OSDListItem();
                    osdListItem.ID = osdInfo.ID;
                    osdListItem.Name = osdInfo.Name;
                    osdListItem.StayTime = osdInfo.StayTime;
                    osdListItem.Status = osdInfo.Status;
                    cruiseListItem.CruiseOSDList.Add(osdListItem);
                }
            }
        }

        /// <summary>
        /// Loads the listed cruise with this ID into Name, IsCycle and CruiseOSDList; CruiseID is
        /// recorded even when no such cruise is listed, and then the fields keep their old values.
        /// </summary>
        public void InitCruiseInfo(int cruiseID)
        {
            CruiseID = cruiseID;
            OSDCruiseListItem cruiseInfo = GetCruiseItemFromCurrent(cruiseID);
            if (cruiseInfo != null)
            {
                this.Name = cruiseInfo.Name;
                this.IsCycle = cruiseInfo.IsCycle;
                CruiseOSDList.Clear();
                foreach (OSDListItem osd in cruiseInfo.CruiseOSDList)
                {
                    CruiseOSDList.Add(osd);
                }
            }
        }

        private OSDCruiseListItem GetCruiseItemFromCurrent(int cruiseID)
        {
            // Linear search by ID; returns the first match, or null when none matches.
            foreach (OSDCruiseListItem item in CruiseList)
            {
                if (item.ID == cruiseID)
                {
                    return item;
                }
            }
            return null;
        }

        private OSDCruiseListItem GetCruiseItemRunning()
        {
            // Returns the first cruise flagged as running, or null when none runs.
            foreach (OSDCruiseListItem item in CruiseList)
            {
                if (item.IsRunning)
                {
                    return item;
                }
            }
            return null;
        }

        private OSDListItem FindCurrentOSD(int id)
        {
            foreach (OSDListItem item in OSDList)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the edit fields as a new cruise with ID -1 and shows the loading state, which only
        /// a successful update reply hides.
        /// </summary>
        public void NewCruise()
        {
            LoadingVisibled = Visibility.Visible;

            OSDCruiseInfo cruiseInfo = new OSDCruiseInfo();
            cruiseInfo.ID = -1;
            cruiseInfo.ScreenID = ScreenID;
            cruiseInfo.Name = Name;
            cruiseInfo.IsCycle = IsCycle;
            cruiseInfo.IsRunning = IsRunning;
            cruiseInfo.CruiseOSDList.Clear();

            OSDCruiseOSDInfo item;
            foreach (OSDListItem osdItem in CruiseOSDList)
            {
                item = new OSDCruiseOSDInfo();
                item.ID = osdItem.ID;
                item.Name = osdItem.Name;
                // Only ID, name and stay time are sent for each OSD entry.
                item.StayTime = osdItem.StayTime;
                cruiseInfo.CruiseOSDList.Add(item);
            }

            AthenaIIService.AddOSDCruise(ScreenID, cruiseInfo);
        }

        public void EditCruise()
        {
            // A cruise must have been chosen through InitCruiseInfo; otherwise the selection tip
            // is shown and nothing is sent.
            if (-1 == CruiseID)
            {
                DialogView.ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_SelectCruiseTip").ToString());
                return;
            }

            OSDCruiseInfo cruiseInfo = new OSDCruiseInfo();
            cruiseInfo.ID = CruiseID;
            cruiseInfo.Name = Name;
            cruiseInfo.IsCycle = IsCycle;
            cruiseInfo.ScreenID = ScreenID;
            // A fresh list is assigned here, and each entry also carries its Status.
            cruiseInfo.CruiseOSDList = new List<OSDCruiseOSDInfo>();

            OSDCruiseOSDInfo item;
            foreach (OSDListItem osdItem in CruiseOSDList)
            {
                item = new OSDCruiseOSDInfo();
                item.ID = osdItem.ID;
                item.Name = osdItem.Name;
                item.Status = osdItem.Status;
                item.StayTime = osdItem.StayTime;
                cruiseInfo.CruiseOSDList.Add(item);
            }

            AthenaIIService.EditOSDCruise(ScreenID, cruiseInfo);
        }

        public void DeleteCruise()
        {
            if (-1 == CruiseID)
            {
                DialogView.ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_SelectCruiseTip").ToString());
                return;
            }
            // The local lists are left as they are; only InitCruise rebuilds them.
            AthenaIIService.DeleteOSDCruise(ScreenID, CruiseID);
        }

        public void ApplyCruise(bool isApply)
        {
            if (-1 == CruiseID)
            {
                DialogView.ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_SelectCruiseTip").ToString());
                return;
            }
            // Decision table: running with isApply false sends stop; not running with isApply true
            // stops the first running cruise, if any, then starts this one; the other two
            // combinations send nothing. Example: cruise 2 running, cruise 5 selected, isApply
            // true: stop 2, then start 5.
            OSDCruiseListItem item = GetCruiseItemFromCurrent(CruiseID);
            if (item != null)
            {
                if (item.IsRunning && !isApply)
                { //当前是启动状态，关闭
                    AthenaIIService.ApplyOSDCruise(ScreenID, CruiseID, "stop");
                }
                else if (!item.IsRunning)
                {
                    if (isApply)
                    {
                        OSDCruiseListItem runningItem = GetCruiseItemRunning();
                        if(runningItem != null)
                        {
                            AthenaIIService.ApplyOSDCruise(ScreenID, runningItem.ID, "stop");
                        }
                        AthenaIIService.ApplyOSDCruise(ScreenID, CruiseID, "start");
                    }
                }
            }
        }
        public void QueryOSDCruise(int screenID)
        {
            // Asks for all cruises of the screen, passing -1 as the cruise ID alongside QueryAll.
            AthenaIIService.QueryOSDCruise(screenID, EvdeVex.Common.DefineKeys.AthenaIIOSDCruiseQueryType.QueryAll, -1);
        }

        private void AthenaIIService_OnUpdateOSDCruiseComplete(bool isSuccess, int senderID, int num, string errorMsg)
        {
            if (this.ScreenID == senderID)
            {
                if (isSuccess)
                {
                    // UI work is queued to the dispatcher and skipped while no view is attached.
                    Action act = () =>
                    {
                        if (DialogView != null)
                        {
                            LoadingVisibled = Visibility.Collapsed;
                            InitCruise(num);
                        }
                    };
                    Application.Current.Dispatcher.BeginInvoke(act);
                }
                else
                {
                    // Failures only show the service's message; the cruise lists are left
                    // unchanged.
                    Action act = () =>
                    {
                        if (DialogView != null)
                        {
                            DialogView.ShowMessageDialog(errorMsg);
                        }
                    };
                    Application.Current.Dispatcher.BeginInvoke(act);
                }
            }
        }
        #region Logger
        /// <summary>
        /// Logger keyed by this class's type, taken from the declaring type of the static
        /// initializer that runs this expression.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
