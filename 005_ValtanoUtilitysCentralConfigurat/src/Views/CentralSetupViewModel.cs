/*
 * Exposes two lists of widget-type entries and a pair of linked heights for binding. Setting
 * PanelHeight also sets ListHeight 30 lower, so bindings to either stay in step. Init fills
 * BaseList with six fixed entries, IDs 0 to 5, each paired with one CentralWidgetType; calling it
 * again appends duplicates, since nothing clears the list first. InitTempleteList empties
 * TempleteList the first time it runs, or whenever it is forced.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Utilitys.CentralConfigurationTool.Views
{
    public class CentralSetupViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private double panelHeight;
        public double PanelHeight
        {
            get { return panelHeight; }
            set
            {
                panelHeight = value;
                OnPropertyChanged("PanelHeight");
                // Derived on every PanelHeight set, e.g. 400 gives a ListHeight of 370. A panel
                // under 30 yields a negative value, which is passed through unchecked.
                ListHeight = panelHeight - 30;
            }
        }

        private double listHeight;

        public double ListHeight
        {
            get { return listHeight; }
            set
            {
                listHeight = value;
                OnPropertyChanged("ListHeight");
            }
        }


        /// <summary>
        /// Created eagerly so Init can Add to it without a null check. Replacing it through the
        /// setter notifies bindings of the new instance.
        /// </summary>
        private ObservableCollection<CentralWidgetTypeItem> baseList = new ObservableCollection<CentralWidgetTypeItem>();

        public ObservableCollection<CentralWidgetTypeItem> BaseList
        {
            get { return this.baseList; }
            set { this.baseList = value; this.OnPropertyChanged("BaseList"); }
        }

        private ObservableCollection<CentralWidgetTypeItem> templeteList = new ObservableCollection<CentralWidgetTypeItem>();

        public ObservableCollection<CentralWidgetTypeItem> TempleteList
        {
            get { return this.templeteList; }
            set { this.templeteList = value; this.OnPropertyChanged("TempleteList"); }
        }

        public CentralSetupViewModel() { }

        public void Init() 
        {
            // The ID matches each entry's position in BaseList, so ID 3 is the fourth item, paired
            // with ImageClick.
            CentralWidgetTypeItem item = new CentralWidgetTypeItem();
            item.ID = 0;
            item.Name = "文本控件";
            item.WidgetType = CentralWidgetType.Text;
            this.BaseList.Add(item);

            CentralWidgetTypeItem item1 = new CentralWidgetTypeItem();
            item1.ID = 1;
            item1.Name = "背景控件";
            item1.WidgetType = CentralWidgetType.Border;
            this.BaseList.Add(item1);

            CentralWidgetTypeItem item2 = new CentralWidgetTypeItem();
            item2.ID = 2;
            item2.Name = "状态控件";
            item2.WidgetType = CentralWidgetType.ImageState;
            this.BaseList.Add(item2);

            CentralWidgetTypeItem item3 = new CentralWidgetTypeItem();
            item3.ID = 3;
            item3.Name = "点击控件";
            item3.WidgetType = CentralWidgetType.ImageClick;
            this.BaseList.Add(item3);
            CentralWidgetTypeItem item4 = new CentralWidgetTypeItem();

            item4.ID = 4;
            item4.Name = "滑动控件";
            item4.WidgetType = CentralWidgetType.Slider;
            this.BaseList.Add(item4);

            CentralWidgetTypeItem item5 = new CentralWidgetTypeItem();

            item5.ID = 5;
            item5.Name = "矩阵控件";
            item5.WidgetType = CentralWidgetType.Marix;
            this.BaseList.Add(item5);

            
        }
        /// <summary>
        /// Records whether InitTempleteList has already run, so unforced later calls leave
        /// TempleteList untouched.
        /// </summary>
        private bool IsInitTempleted = false;
        public void InitTempleteList(bool isForce)
        {
            bool isUpdateFlag = false;
            // Trace: the first call with false sets the flag and clears the list; a second call
            // with false does nothing; a call with true clears it again regardless of the flag.
            if (isForce || !IsInitTempleted)
            {
                this.IsInitTempleted = true;
                isUpdateFlag = true;
            }
            if (isUpdateFlag)
            {
                this.TempleteList.Clear();
            }
        }
    }
}
