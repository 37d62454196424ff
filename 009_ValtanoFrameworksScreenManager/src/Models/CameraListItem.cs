/*
 * Holds one node of a camera tree for WPF binding: identity and parent link, connection fields
 * (IP, Port, URL), status flags, and a Children collection that nests further items of the same
 * type. Every setter stores its value and raises a change notification by property name without
 * comparing against the old value, so reassigning an equal value still notifies. Icon is derived
 * rather than set from outside: the Type and IsValid setters both recompute it with the same rule,
 * so whichever of the two is assigned last, the final image is the same. A FILE type shows the
 * folder image; any other type shows the camera or the unavailable-camera image depending on
 * IsValid.
 */
using System.Collections.ObjectModel;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Models
{
    /// <summary>
    /// 摄像机列表项，信号树的数据源
    /// </summary>
    public class CameraListItem : BindableBase
    {
        // 名称图标
        private const string FilePath = "/ScreenManager;component/Resources/signal_folder.png";
        /// <summary>
        /// Chosen by the Type and IsValid setters for a non-FILE item whose IsValid is true.
        /// </summary>
        private const string CameraPath = "/ScreenManager;component/Resources/camera.png";
        /// <summary>
        /// Chosen for a non-FILE item whose IsValid is false; it is also the starting Icon, which
        /// matches the default isValid of false.
        /// </summary>
        private const string CameraPathUn = "/ScreenManager;component/Resources/camera_un.png";
        /// <summary>
        /// Starting value of SelectedIcon, whose setter is private, so outside code cannot change
        /// it.
        /// </summary>
        private const string SelectedPath = "/ScreenManager;component/Resources/selected.png";

        private int id = 0;
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Zero by default; this class never reads ParentID or relates it to Children, so the two
        /// links are stored independently of each other.
        /// </summary>
        private int parentID = 0;
        public int ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                OnPropertyChanged("ParentID");
            }
        }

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

        /// <summary>
        /// The field starts at the enum value 0 without passing through the setter, so Icon keeps
        /// its initializer, the unavailable-camera image, until Type or IsValid is first assigned.
        /// </summary>
        private AthenaII_CameraType type = 0;
        public AthenaII_CameraType Type
        {
            get { return type; }
            set
            {
                type = value;
                // IsValid is read here, so setting Type after IsValid picks the right camera image
                // at once; if IsValid is set afterwards, its own setter recomputes the icon
                // anyway.
                if (type == AthenaII_CameraType.FILE)
                {
                    Icon = FilePath;
                }
                else if (IsValid)
                {
                    Icon = CameraPath;
                }
                else
                {
                    Icon = CameraPathUn;
                }
                OnPropertyChanged("Type");
            }
        }

        private string ip = string.Empty;
        public string IP
        {
            get { return ip; }
            set
            {
                ip = value;
                OnPropertyChanged("IP");
            }
        }

        private string port = string.Empty;
        public string Port
        {
            get { return port; }
            set
            {
                port = value;
                OnPropertyChanged("Port");
            }
        }

        private string url = string.Empty;
        public string URL
        {
            get { return url; }
            set
            {
                url = value;
                OnPropertyChanged("URL");
            }
        }

        /// <summary>
        /// Assigned only through the private setter, from the Type and IsValid setters and
        /// ChangeIcon; each assignment raises Icon so a bound image refreshes.
        /// </summary>
        private string icon = CameraPathUn;
        public string Icon
        {
            get { return icon; }
            private set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private bool isSignalSelected = false;
        public bool IsSignalSelected
        {
            get { return isSignalSelected; }
            set
            {
                isSignalSelected = value;
                OnPropertyChanged("IsSignalSelected");
            }
        }

        private bool isValid = false;
        public bool IsValid
        {
            get { return isValid; }
            set
            {
                isValid = value;
                // Reads Type first, so for a FILE item changing IsValid leaves the folder image in
                // place. Example: a non-FILE item set to true gets CameraPath, and set back to
                // false gets CameraPathUn.
                if (Type == AthenaII_CameraType.FILE)
                {
                    Icon = FilePath;
                }
                else if (isValid)
                {
                    Icon = CameraPath;
                }
                else
                {
                    Icon = CameraPathUn;
                }
                OnPropertyChanged("IsValid");
            }
        }

        private bool isRecord = false;
        public bool IsRecord
        {
            get { return isRecord; }
            set
            {
                isRecord = value;
                OnPropertyChanged("IsRecord");
            }
        }
        private bool isAlarm = false;
        public bool IsAlarm
        {
            get { return isAlarm; }
            set
            {
                isAlarm = value;
                OnPropertyChanged("IsAlarm");
            }
        }
        private bool isPtz = false;
        public bool IsPtz
        {
            get { return isPtz; }
            set
            {
                isPtz = value;
                OnPropertyChanged("IsPtz");
            }
        }

        private string selectedIcon = SelectedPath;
        public string SelectedIcon
        {
            get { return selectedIcon; }
            private set
            {
                selectedIcon = value;
                OnPropertyChanged("SelectedIcon");
            }
        }

        /// <summary>
        /// Starts as an empty collection. Adding or removing items notifies through the collection
        /// itself, while replacing the whole collection goes through this setter and raises
        /// Children so a bound tree re-reads it; the setter does not reject null.
        /// </summary>
        private ObservableCollection<CameraListItem> children = new ObservableCollection<CameraListItem>();
        public ObservableCollection<CameraListItem> Children
        {
            get { return children; }
            set
            {
                children = value;
                OnPropertyChanged("Children");
            }
        }

        /// <summary>
        /// 根据输入类型改变图标
        /// </summary>
        private void ChangeIcon()
        {
            // Unlike the Type and IsValid setters, this switch handles only FILE and CLIENT; any
            // other type falls to default and leaves Icon as it was.
            switch(type)
            {
                case AthenaII_CameraType.FILE:
                    Icon = FilePath;
                    break;
                case AthenaII_CameraType.CLIENT:
                    if(IsValid)
                    {
                        Icon = CameraPath;
                    }
                    else
                    {
                        Icon = CameraPathUn;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
