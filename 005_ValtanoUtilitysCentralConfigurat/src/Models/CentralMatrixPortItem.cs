/*
 * Bindable row for one matrix input or output port, holding its ID, name, icon path, clicked path
 * and background color as strings. Each setter stores the value and then raises a change notice by
 * property name, even when the value has not changed, so bound views refresh.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Utilitys.CentralConfigurationTool.Models
{
    public class CentralMatrixPortItem : BindableBase
    {
        private string name = string.Empty;
        private string iconPath = string.Empty;
        private string selectedPath = string.Empty;
        /// <summary>
        /// Holds a color name as text and starts as "Transparent", while the other strings start
        /// empty and ID starts at 0.
        /// </summary>
        private string dragedColor = "Transparent";
        private int id;

        public int ID 
        {
            get { return id; }
            set
            {
                id = value;
                // The name passed here must equal the property name, or bound views will not
                // refresh.
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// 출력 이름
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
        /// 아이콘 Path
        /// </summary>
        public string IconPath
        {
            get { return iconPath; }
            set
            {
                iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }

        /// <summary>
        /// 클릭한 Path
        /// </summary>
        public string SelectedPath
        {
            get { return selectedPath; }
            set
            {
                selectedPath = value;
                OnPropertyChanged("SelectedPath");
            }
        }

        /// <summary>
        /// 배경 색
        /// </summary>
        public string DragedColor
        {
            get { return dragedColor; }
            set
            {
                dragedColor = value;
                OnPropertyChanged("DragedColor");
            }
        }
    }
}
