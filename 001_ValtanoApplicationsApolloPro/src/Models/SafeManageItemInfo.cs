/*
 * Bindable menu item for a management screen. Setting ID picks an icon name from the Manages
 * enumeration and derives the normal image path, the hover image path and a hover background. Each
 * of these properties raises its own change notification for the bound view. Until ID is set, the
 * fields hold the help icon paths and a default background.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Applications.ApolloPro.Models
{
    public class SafeManageItemInfo : BindableBase
    {       
        /// <summary>
        /// Written only through ID, so the icon fields stay in step with it.
        /// </summary>
        private int id;

        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
                // InitIcon runs after the ID notification, so a view sees ID change first and then
                // Icon, IconOver and BackOver.
                InitIcon();
            }
        }
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public string IconOver
        {
            get { return iconOver; }
            set
            {
                iconOver = value;
                OnPropertyChanged("IconOver");
            }
        }

        public string BackOver
        {
            get { return backOver; }
            set
            {
                backOver = value;
                OnPropertyChanged("BackOver");
            }
        }

        private void InitIcon()
        {
            // An ID that matches no listed member falls through the default label into the Help
            // case and shows the help icon.
            switch (id)
            {
                case (int)Views.SafeManage.Manages.Modify:
                    iconName = "key";
                    // Index 2 gives the normal image and index 1 the hover image; for example,
                    // "key" becomes .../Resources/key_02.png and .../Resources/key_01.png.
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FFD359F7";
                    break;
                case (int)Views.SafeManage.Manages.AddUser:
                    iconName = "add";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FF08F902";
                    break;
                case (int)Views.SafeManage.Manages.DeleteUser:
                    iconName = "add";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FF08F902";
                    break;
                case (int)Views.SafeManage.Manages.CentralConfigUpload:
                    iconName = "upload";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FFE2C904";
                    break;
                case (int)Views.SafeManage.Manages.CentralConfigDownload:
                    iconName = "download";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FFCA0A0A";
                    break;
                case (int)Views.SafeManage.Manages.CameraInfoImport:
                    iconName = "import";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FFF79A07";
                    break;
                case (int)Views.SafeManage.Manages.License:
                    iconName = "license";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FF9006F9";
                    break;           
                default:
                case (int)Views.SafeManage.Manages.Help:
                    iconName = "help";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);                
                    BackOver = "#FF11FCDC";
                    break;
            }
        }
        /// <summary>
        /// Builds a component resource path, and an index of 0 or less yields an empty string. The
        /// format puts a literal 0 before the index, so index 12 would give name_012.png.
        /// </summary>
        private string FormatIconPath(string name,int index)
        {
            string icon = string.Empty;
            if (index > 0)
            {
                icon = string.Format("/ApolloPro;component/Resources/{0}_0{1}.png", name, index);
            }
            return icon;
        }

        private string name = string.Empty;
        private string iconName = "help";
        /// <summary>
        /// The initial paths match what InitIcon produces for Help, but the initial background
        /// differs from the Help case's value.
        /// </summary>
        private string icon = "/ApolloPro;component/Resources/help_02.png";
        private string iconOver = "/ApolloPro;component/Resources/help_01.png";
        private string backOver = "#CFFFFFFF";
    }
}
