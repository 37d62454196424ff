// Stand-in: the colour-picker library that the colour dialogs name is not served; a small working replacement.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvdeVex.Common.ColorPickerManager
{
    /// <summary>
    /// 颜色选择控件：R/G/B 三个滑块编辑 Color；同一窗口中的 HexDisplay、RgbDisplay、NewCurrent 跟随它显示
    /// </summary>
    public class ColorSelector : UserControl
    {
        public enum ESelectionRingMode { }

        /// <summary>
        /// White is the default. The property binds two-way by default, so a bound source receives
        /// slider edits. Every change calls ShowColor.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(ColorSelector),
            new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorSelector)d).ShowColor()));

        /// <summary>
        /// Index 0 is red, 1 green and 2 blue, both when they are read and when they are set.
        /// </summary>
        private readonly Slider[] sliders = new Slider[3];
        private readonly Border preview = new Border { Height = 40, Margin = new Thickness(0, 0, 0, 8) };
        /// <summary>
        /// ShowColor sets the sliders, which raises ValueChanged. Without this flag, setting Color
        /// from (0,0,0) to (10,20,30) would move slider 0 first and write (10,0,0) back into Color,
        /// overwriting the new value.
        /// </summary>
        private bool updating;

        public event EventHandler ColorChanged;

        public ColorSelector()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(preview);
            for (int i = 0; i < sliders.Length; i++)
            {
                // The range 0 to 255 with snapping at step 1 keeps slider values whole and within
                // byte range for the casts.
                sliders[i] = new Slider { Minimum = 0, Maximum = 255, IsSnapToTickEnabled = true, TickFrequency = 1, Margin = new Thickness(0, 2, 0, 2) };
                sliders[i].ValueChanged += (s, e) =>
                {
                    if (!updating)
                    {
                        Color = Color.FromRgb((byte)sliders[0].Value, (byte)sliders[1].Value, (byte)sliders[2].Value);
                    }
                };
                panel.Children.Add(sliders[i]);
            }
            Content = panel;
            // The property callback does not fire for the default value, so this call makes the
            // sliders and the preview show White at the start.
            ShowColor();
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public ESelectionRingMode SelectionRingMode { get; set; }

        private void ShowColor()
        {
            updating = true;
            sliders[0].Value = Color.R;
            sliders[1].Value = Color.G;
            sliders[2].Value = Color.B;
            updating = false;
            preview.Background = new SolidColorBrush(Color);
            // Raised after the sliders and the preview are updated, on every change of Color.
            ColorChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 显示控件加载后找到所在窗口中的 ColorSelector，并在其颜色变化时调用 show
        /// </summary>
        internal static void Follow(FrameworkElement display, Action<ColorSelector> show)
        {
            // The handler waits for Loaded because only then is the display inside a window. If no
            // ColorSelector is found there, the display is left unchanged.
            display.Loaded += (s, e) =>
            {
                ColorSelector selector = Find(Window.GetWindow(display));
                if (selector != null)
                {
                    selector.ColorChanged += (o, a) => show(selector);
                    show(selector);
                }
            };
        }

        /// <summary>
        /// Searches the logical tree depth-first and returns the first ColorSelector in child
        /// order. A null parent, or a tree with no selector, gives null.
        /// </summary>
        private static ColorSelector Find(DependencyObject parent)
        {
            if (parent == null || parent is ColorSelector)
            {
                return parent as ColorSelector;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                // Logical children can include objects that are not DependencyObjects, such as
                // text; these are skipped.
                ColorSelector found = child is DependencyObject d ? Find(d) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
