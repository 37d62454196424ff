/*
 * Bindable entry naming a widget type together with its own ID and a parent ID. Each setter stores
 * the value and raises a change notice under the property's name.
 */
using EvdeVex.Common.MVVM;
using Valtano.Utilitys.CentralConfigurationTool.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.Models
{
    public class CentralWidgetTypeItem : BindableBase
    {
        private string name = string.Empty;
        /// <summary>
        /// ID and ParentID start at -1 until set, so code reading an unset item sees -1 rather than
        /// 0.
        /// </summary>
        private int id = -1;
        private int parentID = -1;
        /// <summary>
        /// WidgetType starts at the enum's zero value.
        /// </summary>
        private CentralWidgetType widgetType;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        public int ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                OnPropertyChanged("ParentID");
            }
        }

        public CentralWidgetType WidgetType
        {
            get { return widgetType; }
            set
            {
                widgetType = value;
                OnPropertyChanged("WidgetType");
            }
        }
    }
}
