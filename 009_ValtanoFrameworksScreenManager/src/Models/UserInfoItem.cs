/*
 * Holds one user's name, numeric user type and icon path for binding. The Name and UserType
 * setters call OnPropertyChanged on every assignment, even when the value is unchanged.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models
{
    public class UserInfoItem : BindableBase
    {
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
        /// <summary>
        /// 用户类型
        /// </summary>
        public int UserType
        {
            get { return this.userType; }
            set
            {
                this.userType = value;
                this.OnPropertyChanged("UserType");
            }
        }
        /// <summary>
        /// 图标
        /// </summary>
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
        /// UserType starts at -1 and Name starts as an empty string until either is assigned.
        /// </summary>
        private int userType = -1;
        /// <summary>
        /// Icon starts empty and has only a private setter, so code outside the class can't change
        /// it.
        /// </summary>
        private string icon = string.Empty;
    }
}
