/*
 * Shows one source combo box per screen, laid out by the data context's counts, and turns the
 * choices into full-screen window descriptions. The counts and per-screen pixel sizes come from
 * bindings. Changing either count rebuilds all combo boxes and drops their selections.
 * GetAllWindowInfos reads the pixel values when it is called and skips each box whose selection is
 * not an int.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 一键开窗的屏幕墙：每块屏一个信号源下拉框（数据上下文的 SourceList，从 1 起编号）；
    /// GetAllWindowInfos 为选了信号源的每块屏生成一个铺满该屏的窗口
    /// </summary>
    public class ScreenWallPreview2 : UserControl
    {
        public static readonly DependencyProperty HorizontalNumberProperty = DependencyProperty.Register("HorizontalNumber", typeof(int), typeof(ScreenWallPreview2),
            new PropertyMetadata(0, (d, e) => ((ScreenWallPreview2)d).InitItems()));
        public static readonly DependencyProperty VerticalNumberProperty = DependencyProperty.Register("VerticalNumber", typeof(int), typeof(ScreenWallPreview2),
            new PropertyMetadata(0, (d, e) => ((ScreenWallPreview2)d).InitItems()));
        /// <summary>
        /// There is no change callback: the pixel values matter only when GetAllWindowInfos reads
        /// them.
        /// </summary>
        public static readonly DependencyProperty HorizontalPixProperty = DependencyProperty.Register("HorizontalPix", typeof(double), typeof(ScreenWallPreview2));
        public static readonly DependencyProperty VerticalPixProperty = DependencyProperty.Register("VerticalPix", typeof(double), typeof(ScreenWallPreview2));

        private readonly UniformGrid tiles = new UniformGrid();

        public ScreenWallPreview2()
        {
            Content = tiles;
            SetBinding(HorizontalNumberProperty, new Binding("HorizontalNumber"));
            SetBinding(VerticalNumberProperty, new Binding("VerticalNumber"));
            SetBinding(HorizontalPixProperty, new Binding("HorizontalPix"));
            SetBinding(VerticalPixProperty, new Binding("VerticalPix"));
        }

        public int HorizontalNumber
        {
            get { return (int)GetValue(HorizontalNumberProperty); }
        }

        public int VerticalNumber
        {
            get { return (int)GetValue(VerticalNumberProperty); }
        }

        private void InitItems()
        {
            tiles.Children.Clear();
            tiles.Columns = HorizontalNumber;
            tiles.Rows = VerticalNumber;
            for (int i = 0; i < HorizontalNumber * VerticalNumber; i++)
            {
                ComboBox source = new ComboBox() { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
                // Each box binds to SourceList through the inherited DataContext.
                source.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("SourceList"));
                tiles.Children.Add(source);
            }
        }

        public List<ScreenWinInfo> GetAllWindowInfos(int screenID)
        {
            double hPix = (double)GetValue(HorizontalPixProperty);
            double vPix = (double)GetValue(VerticalPixProperty);
            List<ScreenWinInfo> list = new List<ScreenWinInfo>();
            for (int i = 0; i < tiles.Children.Count; i++)
            {
                ComboBox source = (ComboBox)tiles.Children[i];
                // Boxes with no selection are skipped, so the returned list can be empty.
                if (source.SelectedItem is int sourceNumber)
                {
                    // The child index maps back in row-major order; a zero HorizontalNumber builds
                    // no children, so the division is never reached with zero.
                    int row = i / HorizontalNumber;
                    int col = i % HorizontalNumber;
                    ScreenWinInfo info = new ScreenWinInfo();
                    info.ScreenID = screenID;
                    // The window covers the tile's pixels inclusively. With 1920×1080 per screen,
                    // index 5 on a 4-wide wall is row 1, column 1, giving X 1920 to 3839 and Y
                    // 1080 to 2159.
                    info.X0 = col * hPix;
                    info.X1 = (col + 1) * hPix - 1;
                    info.Y0 = row * vPix;
                    info.Y1 = (row + 1) * vPix - 1;
                    // The list shows numbers from 1, while the source ID is zero-based: selecting
                    // 3 sends ID 2.
                    info.SourceInfo.ID = sourceNumber - 1;
                    list.Add(info);
                }
            }
            return list;
        }
    }
}
