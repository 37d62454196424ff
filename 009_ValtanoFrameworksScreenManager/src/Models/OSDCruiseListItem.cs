/*
 * Represents one cruise entry in an OSD list, holding an ID, a name, a cycle flag, a running state
 * and the OSDListItem entries it contains. Assigning IsRunning also sets IsUnRunning to its
 * inverse and switches Icon between the idle and running images. Icon can't be set from outside.
 */
using System.Collections.Generic;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models
{
    public class OSDCruiseListItem : BindableBase
    {
        /// <summary>
        /// Idle and running icon paths; the icon field starts on the idle path, which matches
        /// IsRunning's default of false.
        /// </summary>
        private const string IconPath = "/ScreenManager;component/Resources/osdCruise.png";
        private const string IconPathRunning = "/ScreenManager;component/Resources/osdCruising.png";
        private int id = default(int);
        private bool isCycle = default(bool);
        private bool isRunning = default(bool);
        /// <summary>
        /// Both running flags start false; IsUnRunning becomes true only once IsRunning is assigned
        /// false, or when it is set directly.
        /// </summary>
        private bool isUnRunning = default(bool);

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
        /// Name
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
        public string Icon
        {
            get { return this.icon; }
            private set
            {
                this.icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        public bool IsCycle
        {
            get
            {
                return isCycle;
            }
            set
            {
                isCycle = value;
                this.OnPropertyChanged("IsCycle");
            }
        }

        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                isRunning = value;
                this.OnPropertyChanged("IsRunning");
                // Goes through the property so IsUnRunning raises its own notification. Setting
                // IsUnRunning directly touches neither IsRunning nor Icon, so the two flags can
                // then disagree.
                IsUnRunning = !isRunning;
                if (isRunning)
                {
                    this.Icon = IconPathRunning;
                }
                else
                {
                    this.Icon = IconPath;
                }
            }
        }

        public bool IsUnRunning
        {
            get
            {
                return isUnRunning;
            }
            set
            {
                isUnRunning = value;
                this.OnPropertyChanged("IsUnRunning");
            }
        }

        public List<OSDListItem> CruiseOSDList
        {
            get { return this.cruiseOSDList; }
            // Replacing the list calls no OnPropertyChanged, unlike every other setter in this
            // class, and List<T> raises no change events, so a bound view isn't notified of
            // either.
            set { this.cruiseOSDList = value; }
        }

        private string name = string.Empty;
        private string icon = "/ScreenManager;component/Resources/osdCruise.png";
        /// <summary>
        /// Starts as an empty list, not null, so callers can add entries without creating one
        /// first.
        /// </summary>
        private List<OSDListItem> cruiseOSDList = new List<OSDListItem>();
    }
}
