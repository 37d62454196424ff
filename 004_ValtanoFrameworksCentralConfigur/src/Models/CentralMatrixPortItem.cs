/*
 * Holds the bindable view state for one matrix port entry: an ID, a display name, two image paths
 * and a highlight color string. Each setter stores the value and then raises change notification
 * through BindableBase with the property name, so bound views refresh. Notification fires even
 * when the new value equals the old one.
 */
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Frameworks.CentralConfigurationManager.Models
{
    /// <summary>
    /// 中控的矩阵端口显示Item
    /// </summary>
    public class CentralMatrixPortItem: BindableBase
    {
        /// <summary>
        /// 选择状态时显示内容的图片
        /// </summary>
        private string selectedPath = string.Empty;

        /// <summary>
        /// The ID stays 0 until it is assigned.
        /// </summary>
        private int id;
        /// <summary>
        /// 可以拖动设置的端口ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                // The literal string must match the property name exactly, or bindings on ID will
                // not refresh.
                this.OnPropertyChanged("ID");
            }
        }

        private string name = string.Empty;
        /// <summary>
        /// 端口名字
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

        private string iconPath = string.Empty;
        /// <summary>
        /// 选择设置的图片路径
        /// </summary>
        public string IconPath
        {
            get { return iconPath; }
            set
            {
                iconPath = value;
                this.OnPropertyChanged("IconPath");
            }
        }

        /// <summary>
        /// 选择状态时显示内容的图片
        /// </summary>
        public string SelectedPath 
        { 
            get { return selectedPath; }
            set
            {
                selectedPath = value;
                this.OnPropertyChanged("SelectedPath");
            }
        }

        /// <summary>
        /// The color is kept as a string rather than a brush and starts as "Transparent". Any value
        /// assigned here reaches bindings as text.
        /// </summary>
        private string dragedColor = "Transparent";

        /// <summary>
        /// 设置拖动选中后的颜色
        /// </summary>
        public string DragedColor
        {
            get { return dragedColor; }
            set
            {
                dragedColor = value;
                this.OnPropertyChanged("DragedColor");
            }
        }
    }
}
