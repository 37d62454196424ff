/*
 * Lets the user pick a rectangular block of screens by pressing, dragging and releasing the left
 * mouse button over a tile grid. Changing either count rebuilds the tiles. Pressing on a tile
 * records the anchor and captures the mouse. Each move over a tile while the anchor is set
 * re-selects and reports the rectangle. Releasing the button clears the anchor. The selection is
 * reported in tile units through ChangeSelectedAreaEvent on the press and on every such move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 底图设置用的屏幕墙：按行列排列 ScreenBackItemBasemap，鼠标拖动选择矩形区域，并通过 ChangeSelectedAreaEvent 报告
    /// </summary>
    public class ScreenWallBasemap : UserControl
    {
        public static readonly DependencyProperty HorizontalNumberProperty = DependencyProperty.Register("HorizontalNumber", typeof(int), typeof(ScreenWallBasemap),
            new PropertyMetadata(0, (d, e) => ((ScreenWallBasemap)d).InitItems()));
        public static readonly DependencyProperty VerticalNumberProperty = DependencyProperty.Register("VerticalNumber", typeof(int), typeof(ScreenWallBasemap),
            new PropertyMetadata(0, (d, e) => ((ScreenWallBasemap)d).InitItems()));

        private readonly UniformGrid tiles = new UniformGrid();
        /// <summary>
        /// -1 means no drag is in progress; MouseMove checks startRow for this.
        /// </summary>
        private int startRow = -1;
        private int startCol = -1;

        public delegate void ChangeSelectedAreaHandler(int startRow, int startCol, int width, int height);
        public event ChangeSelectedAreaHandler ChangeSelectedAreaEvent;

        public ScreenWallBasemap()
        {
            Content = tiles;
            // A transparent background makes the grid hit-testable between tiles, so its mouse
            // events still fire there.
            tiles.Background = System.Windows.Media.Brushes.Transparent;
            tiles.MouseLeftButtonDown += (s, e) =>
            {
                ScreenBackItemBasemap item = ItemAt(e);
                if (item != null)
                {
                    startRow = item.RowNumber;
                    startCol = item.ColumnNumber;
                    // Capture keeps mouse events coming to the grid when the pointer leaves it, so
                    // releasing outside still clears the anchor.
                    tiles.CaptureMouse();
                    Select(item);
                }
            };
            tiles.MouseMove += (s, e) =>
            {
                ScreenBackItemBasemap item = ItemAt(e);
                // Over no tile ItemAt returns null, and the last selection stays.
                if (startRow >= 0 && e.LeftButton == MouseButtonState.Pressed && item != null)
                {
                    Select(item);
                }
            };
            tiles.MouseLeftButtonUp += (s, e) =>
            {
                startRow = startCol = -1;
                tiles.ReleaseMouseCapture();
            };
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

        public RatioType ScreenRatioType { get; set; }
        public double ScreenProportion { get; set; }

        private void InitItems()
        {
            tiles.Children.Clear();
            tiles.Columns = HorizontalNumber;
            tiles.Rows = VerticalNumber;
            for (int row = 0; row < VerticalNumber; row++)
            {
                for (int col = 0; col < HorizontalNumber; col++)
                {
                    tiles.Children.Add(new ScreenBackItemBasemap(this, row, col));
                }
            }
        }

        private ScreenBackItemBasemap ItemAt(MouseEventArgs e)
        {
            // Hit-tests at the pointer and climbs the visual tree to the enclosing tile; returns
            // null when the point is on no tile.
            DependencyObject hit = tiles.InputHitTest(e.GetPosition(tiles)) as DependencyObject;
            while (hit != null && !(hit is ScreenBackItemBasemap))
            {
                hit = System.Windows.Media.VisualTreeHelper.GetParent(hit);
            }
            return hit as ScreenBackItemBasemap;
        }

        /// <summary>
        /// 选中起点与 item 之间的矩形，并报告左上角与宽高（以屏为单位）
        /// </summary>
        private void Select(ScreenBackItemBasemap item)
        {
            // Normalises the two corners so dragging up or left works. For example, anchor (2,3)
            // and item (0,1) give top 0, left 1, width 3 and height 3.
            int top = Math.Min(startRow, item.RowNumber);
            int left = Math.Min(startCol, item.ColumnNumber);
            int bottom = Math.Max(startRow, item.RowNumber);
            int right = Math.Max(startCol, item.ColumnNumber);
            foreach (ScreenBackItemBasemap tile in tiles.Children)
            {
                tile.SetSelected(tile.RowNumber >= top && tile.RowNumber <= bottom && tile.ColumnNumber >= left && tile.ColumnNumber <= right);
            }
            ChangeSelectedAreaEvent?.Invoke(top, left, right - left + 1, bottom - top + 1);
        }
    }
}
