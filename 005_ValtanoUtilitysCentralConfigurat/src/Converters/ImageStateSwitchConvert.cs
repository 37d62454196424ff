/*
 * Three converters turn an integer state into a WPF Visibility, each showing its element only for
 * certain values and collapsing it for all others. ImageState0ToVisibleConverter shows on 0,
 * ImageState12ToVisibleConverter on 1 or 2, and ImageState2ToVisibleConverter on 2 alone. Each
 * casts the value straight to int, so null or a boxed long or double throws. ConvertBack returns
 * null in all three.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Valtano.Utilitys.CentralConfigurationTool.Converters
{
    public class ImageState0ToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            int resultValue = (int)value;
            if (resultValue == 0)
                visibility = Visibility.Visible;

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class ImageState12ToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            int resultValue = (int)value;
            // With state 2, both this converter and the 2-only one give Visible, so two elements
            // bound to the same state show together; with state 1 only this one does.
            if (resultValue == 1 || resultValue == 2)
                visibility = Visibility.Visible;

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class ImageState2ToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            int resultValue = (int)value;
            if (resultValue == 2)
                visibility = Visibility.Visible;

            return visibility;
        }

        public object ConvertBack(object value, Type targeType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
