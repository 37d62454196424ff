/*
 * Turns a user's type into a Visibility value for a binding, depending on a static Priority level.
 * Priority 0 hides only operators, priority 1 hides operators and admins, and any other priority
 * hides every row. ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Valtano.Applications.ApolloPro.Models;
using EvdeVex.Core;
using EvdeVex.Core.Datas;

namespace Valtano.Applications.ApolloPro.Converters
{
    public class UserTypeToVisibleConverter : IValueConverter
    {
        public object Convert(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Visible;
            UserType d = (UserType)value;
            // For example, with Priority 1 a SuperAdmin row stays Visible and an Admin row is
            // collapsed; with Priority 0 both stay Visible.
            if (AthenaIIData.Priority == 0)
            {
                if(d == UserType.Operater)
                {
                    visible = Visibility.Collapsed;
                }
            }
            else if (AthenaIIData.Priority == 1)
            {
                if (d == UserType.Operater || d == UserType.Admin)
                {
                    visible = Visibility.Collapsed;
                }
            }
            else
            {
               visible = Visibility.Collapsed;
            }

            return visible;
        }

        public object ConvertBack(object value, System.Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
