/*
 * Holds a bindable menu entry for one widget type: a name, a numeric ID, a parent ID and the
 * widget type enum. Every setter stores the value and raises change notification with a literal
 * property name, even when the value is unchanged.
 */
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Frameworks.CentralConfigurationManager.Models
{
    /// <summary>
    /// 中控配置管理工具菜单 控件 的配置Item
    /// </summary>
    public class CentralWidgetTypeItem : BindableBase
    {
        private string name = string.Empty;
        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// An item whose ID was never assigned keeps -1, which tells it apart from a real ID of 0.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// 获取或设置菜单的唯一标识。
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                this.OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// The parent ID also stays -1 until it is assigned.
        /// </summary>
        private int parentID = -1;
        /// <summary>
        /// 获取或设置菜单的上上级唯一标识
        /// </summary>
        public int ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                this.OnPropertyChanged("ParentID");
            }
        }

        /// <summary>
        /// The widget type stays at the enum's zero value until it is set.
        /// </summary>
        private CentralWidgetType widgetType;
        /// <summary>
        /// 控件类型
        /// </summary>
        public CentralWidgetType WidgetType
        {
            get { return widgetType; }
            set
            {
                widgetType = value;
                this.OnPropertyChanged("WidgetType");
            }
        }
    }
}
