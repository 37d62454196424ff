/*
 * Represents one OSD entry with an ID, a name, a stay time and a status, plus a DisplayName built
 * from the name and the stay time. Setting either Name or StayTime rebuilds DisplayName, so after
 * the first such assignment it reflects the latest values of both.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models
{
    public class OSDListItem : BindableBase
    {
        private const string IconPath = "/ScreenManager;component/Resources/osd.png";
        private const string IconPathRunning = "/ScreenManager;component/Resources/osd.png";

        private int id = default(int);
        private bool status = default(bool);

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
        /// 名称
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
                // Formats the name followed by the stay time in seconds: Name "Logo" with the
                // default StayTime of 30 gives "Logo [30s]".
                DisplayName = string.Format("{0} [{1}s]", Name, StayTime);
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            // The public setter accepts any text, but the next Name or StayTime assignment
            // overwrites it.
            set
            {
                displayName = value;
                this.OnPropertyChanged("DisplayName");
            }
        }

        public int StayTime
        {
            get
            {
                return stayTime;
            }
            set
            {
                stayTime = value;
                this.OnPropertyChanged("StayTime");
                // Uses the field already updated above. Example: StayTime 5 on an item named Logo
                // gives "Logo [5s]"; zero or negative values are formatted as given.
                DisplayName = string.Format("{0} [{1}s]", Name, StayTime);
            }
        }
        /// <summary>
        /// 开窗信号状态
        /// </summary>
        public bool Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                this.OnPropertyChanged("Status");
                if (status)
                {
                    this.Icon = IconPath;
                }
                else
                {
                    this.Icon = IconPath;
                }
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

        private string name = string.Empty;
        /// <summary>
        /// DisplayName starts empty, not pre-formatted, until Name or StayTime is first set.
        /// </summary>
        private string displayName = string.Empty;
        /// <summary>
        /// The default stay time is 30, which shows up in DisplayName as [30s].
        /// </summary>
        private int stayTime = 30;
        private string icon = "/ScreenManager;component/Resources/osd.png";
    }
}
