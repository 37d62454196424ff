/*
 * Bindable tool menu item that works like the management item. Setting ID chooses between the
 * camera icon and the help icon, and sets the normal and hover image paths and a hover background,
 * each with a change notification. The initial field values match the camera entry, so an item
 * shows the camera icon until ID is set.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Applications.ApolloPro.Models
{
    public class ToolManageItemInfo : BindableBase
    {       
        private int id;

        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
                // The icon fields are rebuilt on every ID assignment, even when the value does not
                // change.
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
            // Only Tools.Camera has its own case; every other ID, including unknown ones, gets the
            // help icon.
            switch (id)
            {
                case (int)Views.ToolManage.Tools.Camera:
                    iconName = "exchange";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);
                    BackOver = "#FF0EF109";
                    break;
                default:
                case (int)Views.ToolManage.Tools.Help:
                    iconName = "help";
                    Icon = FormatIconPath(iconName, 2);
                    IconOver = FormatIconPath(iconName, 1);                
                    BackOver = "#FF11FCDC";
                    break;
            }
        }
        /// <summary>
        /// For example, name "exchange" with index 2 gives .../Resources/exchange_02.png; an index
        /// of 0 or below returns an empty string.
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
        private string iconName = "exchange";
        private string icon = "/ApolloPro;component/Resources/exchange_02.png";
        private string iconOver = "/ApolloPro;component/Resources/exchange_01.png";
        private string backOver = "#FF0EF109";
    }
}
