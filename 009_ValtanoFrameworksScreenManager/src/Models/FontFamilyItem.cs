/*
 * Bindable description of one font option: a display name, an English name, and the WPF FontFamily
 * object, with each setter raising a change notification for bound controls.
 */
using System.Windows;
using System.Windows.Media;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models
{
    // 字体属性
    public class FontFamilyItem : BindableBase
    {
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string en_name = string.Empty;
        public string En_Name
        {
            get { return en_name; }
            set
            {
                en_name = value;
                OnPropertyChanged("En_Name");
            }
        }

        /// <summary>
        /// Starts null, unlike the two names, which start empty, so a binding to Family sees null
        /// until a family is assigned.
        /// </summary>
        private FontFamily family;
        public FontFamily Family
        {
            get { return family; }
            set
            {
                family = value;
                OnPropertyChanged("Family");
            }
        }
    }
}
