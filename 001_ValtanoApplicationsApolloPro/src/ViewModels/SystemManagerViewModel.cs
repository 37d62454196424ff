/*
 * Holds the state of one shared system-management view: which setup regions are visible, which tab
 * index is selected, and two item lists for the safety and tools sections. The single instance is
 * built during type initialization, and its constructor reads the modules loaded by
 * UILoginViewModel at that moment, so that list must be filled before this class is first used.
 * Init rebuilds both item lists, and the safety items depend on AthenaIIData.Priority.
 * ManualChangeLaguage refreshes the safety item names from resources after a language switch by
 * matching on each item's ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Datas;
using Valtano.Applications.ApolloPro.Models;

namespace Valtano.Applications.ApolloPro.ViewModels
{
    /// <summary>
    /// 系统管理视图ViewModel
    /// </summary>
    public class SystemManagerViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created once by the static initializer and returned by every GetInstance call, and the
        /// private constructor prevents any other instances.
        /// </summary>
        private static SystemManagerViewModel instance = new SystemManagerViewModel();

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static SystemManagerViewModel GetInstance()
        {
            return instance;
        }


        private Visibility screenSetupRegionVisible = Visibility.Collapsed;
        private Visibility realtimeSetupRegionVisible = Visibility.Collapsed;
        private Visibility historySetupRegionVisible = Visibility.Collapsed;
        private int selectedItemIndex;
        private ObservableCollection<SafeManageItemInfo> safeItemList = new ObservableCollection<SafeManageItemInfo>();
        private ObservableCollection<ToolManageItemInfo> toolItemList = new ObservableCollection<ToolManageItemInfo>();

        private SystemManagerViewModel()
        {
            // Read only once, so modules reported later have no effect on visibility or the
            // selected index. A null list would make the foreach throw during type initialization.
            List<string> moduleList = UILoginViewModel.GetInstance().LoadModules;
            int index = -1;
            foreach (string moduleName in moduleList)
            {
                switch (moduleName)
                {
                    case "ScreenManager":
                        //显示截屏的了，影响了统计参数的配置
                        break;
                    case "RealtimeManager":
                        this.RealtimeSetupRegionVisible = Visibility.Visible;
                        // Realtime always takes index 0 and overrides an index of 1 set earlier by
                        // HistoryManager.
                        index = 0;
                        break;
                    case "HistoryManager":
                        {
                            this.HistorySetupRegionVisible = Visibility.Visible;
                            // index can only be -1, 0 or 1 here, so this sets 1 only when Realtime
                            // has not yet been seen. For example, [HistoryManager,
                            // RealtimeManager] gives 1 and then 0, [RealtimeManager,
                            // HistoryManager] keeps 0, and HistoryManager alone gives 1.
                            if (index < 0 || index > 1)
                            {
                                index = 1;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            if (index >= 0)
            {
                this.SelectedItemIndex = index;
            }
            else
            {
                // When neither Realtime nor History is loaded, the selection falls back to index
                // 3.
                this.SelectedItemIndex = 3;
            }
        }

        public void Init()
        {
            this.InitSafeManage();
            this.InitToolManage();
        }

        private void InitSafeManage()
        {
            // Cleared first so that calling Init again rebuilds the list instead of appending
            // duplicates.
            this.SafeItemList.Clear();

            SafeManageItemInfo info1 = new SafeManageItemInfo();
            info1.ID = 1;
            info1.Name = Application.Current.FindResource("Main_System_ModifyPassTxt").ToString();
            this.SafeItemList.Add(info1);

            // Items with IDs 3 to 7 are added only when Priority is 1 or lower, and otherwise the
            // list holds only the ID 1 item. No item with ID 2 is created here.
            if (AthenaIIData.Priority <= 1)
            {
                SafeManageItemInfo info2 = new SafeManageItemInfo();
                info2.ID = 3;
                info2.Name = Application.Current.FindResource("Main_System_UserManageTxt").ToString();
                this.SafeItemList.Add(info2);

                SafeManageItemInfo info3 = new SafeManageItemInfo();
                info3.ID = 4;
                info3.Name = Application.Current.FindResource("Main_System_UploadCentralTxt").ToString();
                this.SafeItemList.Add(info3);

                SafeManageItemInfo info4 = new SafeManageItemInfo();
                info4.ID = 5;
                info4.Name = Application.Current.FindResource("Main_System_UpdateCentralTxt").ToString();
                this.SafeItemList.Add(info4);

                SafeManageItemInfo info5 = new SafeManageItemInfo();
                info5.ID = 6;
                info5.Name = Application.Current.FindResource("Main_System_ImportTxt").ToString();
                this.SafeItemList.Add(info5);

                SafeManageItemInfo info6 = new SafeManageItemInfo();
                info6.ID = 7;
                info6.Name = Application.Current.FindResource("Main_System_LicenseTxt").ToString();
                this.SafeItemList.Add(info6);
            }
        }

        public void ManualChangeLaguage()
        {
            // Names are looked up again by ID, so each ID used in InitSafeManage needs a matching
            // case here to follow a language change. IDs 2 and 3 map to the same resource.
            foreach (SafeManageItemInfo info in SafeItemList)
            {
                switch (info.ID)
                {
                    case 1:
                        info.Name = Application.Current.FindResource("Main_System_ModifyPassTxt").ToString();
                        break;
                    case 2:
                        info.Name = Application.Current.FindResource("Main_System_UserManageTxt").ToString();
                        break;
                    case 3:
                        info.Name = Application.Current.FindResource("Main_System_UserManageTxt").ToString();
                        break;
                    case 4:
                        info.Name = Application.Current.FindResource("Main_System_UploadCentralTxt").ToString();
                        break;
                    case 5:
                        info.Name = Application.Current.FindResource("Main_System_UpdateCentralTxt").ToString();
                        break;
                    case 6:
                        info.Name = Application.Current.FindResource("Main_System_ImportTxt").ToString();
                        break;
                    case 7:
                        info.Name = Application.Current.FindResource("Main_System_LicenseTxt").ToString();
                        break;
                }
            }
        }

        private void InitToolManage()
        {
            this.ToolItemList.Clear();

            ToolManageItemInfo info1 = new ToolManageItemInfo();
            info1.ID = 1;
            // Tool names are fixed strings, and ManualChangeLaguage does not refresh them.
            info1.Name = "File Convert";

            ToolManageItemInfo info2 = new ToolManageItemInfo();
            info2.ID = 2;
            info2.Name = "help";

            // Both items are added in ID order after they are built, so File Convert appears
            // first.
            this.ToolItemList.Add(info1);
            this.ToolItemList.Add(info2);
        }

        #region 属性
        public Visibility ScreenSetupRegionVisible
        {
            get
            {
                return screenSetupRegionVisible;
            }
            set
            {
                screenSetupRegionVisible = value;
                this.OnPropertyChanged("ScreenSetupRegionVisible");
            }
        }

        public Visibility RealtimeSetupRegionVisible
        {
            get
            {
                return realtimeSetupRegionVisible;
            }
            set
            {
                realtimeSetupRegionVisible = value;
                this.OnPropertyChanged("RealtimeSetupRegionVisible");
            }
        }

        public Visibility HistorySetupRegionVisible
        {
            get
            {
                return historySetupRegionVisible;
            }
            set
            {
                historySetupRegionVisible = value;
                this.OnPropertyChanged("HistorySetupRegionVisible");
            }
        }

        public int SelectedItemIndex
        {
            get
            {
                return selectedItemIndex;
            }
            set
            {
                selectedItemIndex = value;
                this.OnPropertyChanged("SelectedItemIndex");
            }
        }

        public ObservableCollection<SafeManageItemInfo> SafeItemList
        {
            get
            {
                return safeItemList;
            }
            // Replacing the whole list raises SafeItemList, while changes inside the existing
            // collection are reported by ObservableCollection itself.
            set
            {
                safeItemList = value;
                this.OnPropertyChanged("SafeItemList");
            }
        }

        public ObservableCollection<ToolManageItemInfo> ToolItemList
        {
            get
            {
                return toolItemList;
            }
            set
            {
                toolItemList = value;
                this.OnPropertyChanged("ToolItemList");
            }
        }
        #endregion
    }
}
