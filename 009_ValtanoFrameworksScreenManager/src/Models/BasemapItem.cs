/*
 * Holds one basemap's ID and name for binding; each setter stores the value and then calls
 * OnPropertyChanged with the property's name.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models
{
    public class BasemapItem : BindableBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.OnPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 底图Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// ID starts at -1 and Name starts as an empty string, not null, until either is assigned.
        /// </summary>
        private int id = -1;
        private string name = string.Empty;
    }
}
