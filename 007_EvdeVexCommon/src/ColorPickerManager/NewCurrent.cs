// Stand-in: the colour-picker library that the colour dialogs name is not served; a small working replacement.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvdeVex.Common.ColorPickerManager
{
    /// <summary>
    /// 并排显示新颜色（所选颜色）与当前颜色（CurrentColor）
    /// </summary>
    public class NewCurrent : UserControl
    {
        private readonly Border newBorder = new Border { Height = 24 };
        private readonly Border currentBorder = new Border { Height = 24 };

        public NewCurrent()
        {
            // The StackPanel stacks the two 24-pixel swatches vertically, with the new colour on
            // top and the current colour below.
            StackPanel panel = new StackPanel();
            panel.Children.Add(newBorder);
            panel.Children.Add(currentBorder);
            Content = panel;
            // Each colour the callback receives repaints only the new swatch; the current swatch
            // changes only through CurrentColor.
            ColorSelector.Follow(this, s => newBorder.Background = new SolidColorBrush(s.Color));
        }

        public Color CurrentColor
        {
            // Until CurrentColor is first set, the border has no SolidColorBrush, so the getter
            // returns Transparent instead of failing.
            get { return currentBorder.Background is SolidColorBrush brush ? brush.Color : Colors.Transparent; }
            set { currentBorder.Background = new SolidColorBrush(value); }
        }
    }
}
