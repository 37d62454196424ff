/*
 * Defines three bindable list-row models: a cruise entry, a scene step inside a cruise, and a
 * scene entry that carries image bytes. Each setter stores its value and raises a change
 * notification by name. The cruise entry keeps its icon and an inverse running flag in step with
 * IsRunning, and the scene step rebuilds a display label whenever its name or stay time changes.
 */
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.Models
{
    // 巡航列表项信息
    public class CruiseListItem : BindableBase
    {
        // 名称图标(巡航另一种图标)
        private const string IconPath = "/ScreenManager;component/Resources/cruise.png";
        /// <summary>
        /// Swapped in for IconPath while IsRunning is true.
        /// </summary>
        private const string IconPathRunning = "/ScreenManager;component/Resources/cruising.png";

        private int id = 0;        
        public int ID { 
            get { return id; }
            set 
            {
                id = value; 
                OnPropertyChanged("ID"); 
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
        /// Starts as IconPath, matching the default isRunning of false; after that, only the
        /// IsRunning setter changes it.
        /// </summary>
        private string icon = IconPath;
        public string Icon
        {
            get { return icon; }
            private set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private bool isCycle = false;
        public bool IsCycle 
        {
            get { return isCycle; }
            set
            {
                isCycle = value;
                OnPropertyChanged("IsCycle");
            }
        }

        /// <summary>
        /// One assignment here raises IsRunning, then IsUnRunning, then Icon, so three properties
        /// notify in that order.
        /// </summary>
        private bool isRunning = false;
        public bool IsRunning
        {
            get { return isRunning; }
            set
            { 
                isRunning = value;
                OnPropertyChanged("IsRunning");

                // Keeps IsUnRunning equal to !IsRunning after each assignment; setting IsUnRunning
                // directly changes neither IsRunning nor Icon.
                IsUnRunning = !isRunning;

                if (isRunning)
                {
                    Icon = IconPathRunning;
                }
                else
                {
                    Icon = IconPath;
                }
            }
        }

        /// <summary>
        /// Starts true so that it agrees with isRunning starting false.
        /// </summary>
        private bool isUnRunning = true;
        public bool IsUnRunning
        {
            get { return isUnRunning; }
            set
            {
                isUnRunning = value;
                OnPropertyChanged("IsUnRunning");
            }
        }
    }

    // 巡航场景项信息
    public class CruiseSceneItem : BindableBase
    {
        // 名称图标(巡航场景图标)
        private const string IconPath = "/ScreenManager;component/Resources/scene.png";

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
        /// The label reads StayTime as it stands at this moment, so a Name assigned before any
        /// StayTime gives, for example, "Gate [0s]".
        /// </summary>
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
                // 生成显示名称
                DisplayName = string.Format("{0} [{1}s]", Name, StayTime);
            }
        }

        /// <summary>
        /// Empty until Name or StayTime is first assigned; a value set here directly is overwritten
        /// by the next Name or StayTime assignment.
        /// </summary>
        private string displayName = string.Empty;
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        private string icon = IconPath;
        public string Icon
        {
            get { return icon; }
            private set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Shown in the label with an s suffix; for example, Name "Gate" followed by StayTime 15
        /// turns DisplayName into "Gate [15s]".
        /// </summary>
        int stayTime = 0;
        public int StayTime
        {
            get { return stayTime; }
            set
            {
                stayTime = value;
                OnPropertyChanged("StayTime");
                // 生成显示名称
                DisplayName = string.Format("{0} [{1}s]", Name, StayTime);
            }
        }
    }

    // 场景列表子项
    public class SceneListItem : BindableBase
    {
        // 名称图标(场景图标)
        private const string IconPath = "/ScreenManager;component/Resources/scene.png";

        // 是否更新
        public bool IsUpdated { get; set; }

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

        private string icon = IconPath;
        public string Icon
        {
            get { return icon; }
            private set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Starts null. Only replacing the array raises ImageData; changing bytes inside the same
        /// array does not go through this setter, so bindings are not told.
        /// </summary>
        private byte[] imageData;
        public byte[] ImageData
        {
            get { return imageData; }
            set
            {
                imageData = value;
                OnPropertyChanged("ImageData");
            }
        }
    }
}
