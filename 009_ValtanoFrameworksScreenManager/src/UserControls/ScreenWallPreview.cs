/*
 * Builds a numbered tile grid whose size follows HorizontalNumber and VerticalNumber on the data
 * context, through bindings set in the constructor. Any change to either count clears and rebuilds
 * every tile.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 屏幕墙预览：按数据上下文的 HorizontalNumber × VerticalNumber 排列带编号的屏幕块（ScreenBackPreviewItem）
    /// </summary>
    public class ScreenWallPreview : UserControl
    {
        public static readonly DependencyProperty HorizontalNumberProperty = DependencyProperty.Register("HorizontalNumber", typeof(int), typeof(ScreenWallPreview),
            new PropertyMetadata(0, (d, e) => ((ScreenWallPreview)d).InitItems()));
        public static readonly DependencyProperty VerticalNumberProperty = DependencyProperty.Register("VerticalNumber", typeof(int), typeof(ScreenWallPreview),
            new PropertyMetadata(0, (d, e) => ((ScreenWallPreview)d).InitItems()));

        private readonly UniformGrid tiles = new UniformGrid();

        public ScreenWallPreview()
        {
            Content = tiles;
            // These bindings have no explicit source, so they read the DataContext; the grid stays
            // empty until one with these properties is set.
            SetBinding(HorizontalNumberProperty, new Binding("HorizontalNumber"));
            SetBinding(VerticalNumberProperty, new Binding("VerticalNumber"));
        }

        public int HorizontalNumber
        {
            get { return (int)GetValue(HorizontalNumberProperty); }
            set { SetValue(HorizontalNumberProperty, value); }
        }

        public int VerticalNumber
        {
            get { return (int)GetValue(VerticalNumberProperty); }
            set { SetValue(VerticalNumberProperty, value); }
        }

        private void InitItems()
        {
            tiles.Children.Clear();
            tiles.Columns = HorizontalNumber;
            tiles.Rows = VerticalNumber;
            // Tiles are numbered from 1 in row-major order: a 3×2 wall gets 1 to 6, with 4
            // starting the second row. A zero count builds nothing.
            for (int i = 0; i < HorizontalNumber * VerticalNumber; i++)
            {
                tiles.Children.Add(new ScreenBackPreviewItem(i + 1));
            }
        }
    }
}
