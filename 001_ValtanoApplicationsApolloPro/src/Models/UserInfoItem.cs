/*
 * Row model for a user list that exposes the user's name, the user's type and a display name for
 * that type read from application resources. UserName and Type are auto-properties that raise no
 * notification, so a bound view does not update when they change later.
 */
using System;
using EvdeVex.Common.MVVM;

namespace Valtano.Applications.ApolloPro.Models
{
    public class UserInfoItem : BindableBase
    {
        public string UserName
        {
            get;
            set;
        }

        public UserType Type
        {
            get;
            set;
        }

        public string TypeName
        {
            get
            {
                // Starts from the ordinary-user label, so a type outside the three cases below
                // displays as a user; FindResource throws if a key is missing.
                string name = System.Windows.Application.Current.FindResource("DataLayer_User").ToString();
                switch (Type)
                {
                    case UserType.SuperAdmin:
                         name = System.Windows.Application.Current.FindResource("DataLayer_SuperAdmin").ToString();
                        break;
                    case UserType.Admin:
                         name = System.Windows.Application.Current.FindResource("DataLayer_Admin").ToString();
                        break;
                    case UserType.Operater:
                         name = System.Windows.Application.Current.FindResource("DataLayer_User").ToString();
                        break;
                }
                return name;
            }
        }
    }
}
