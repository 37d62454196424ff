using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using EvdeVex.Common.Utilitys;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    /// <summary>
    /// 矩阵端口拖拽装饰: draws the dragged port item, width x height, under the cursor. The
    /// cursor is read on every render, since the mouse is not tracked during DoDragDrop.
    /// </summary>
    public class PordDragDropAdorner : Adorner
    {
        private VisualBrush brush;
        private int width;
        private int height;

        public PordDragDropAdorner(UIElement adornedElement, int width, int height)
            : base(adornedElement)
        {
            this.brush = new VisualBrush(adornedElement) { Stretch = Stretch.Uniform, Opacity = 0.7 };
            this.width = width;
            this.height = height;
            // The drop must reach the output item under the cursor, not the adorner.
            this.IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Win32.POINT screen = new Win32.POINT();
            Win32.GetCursorPos(ref screen);
            Point pos = this.AdornedElement.PointFromScreen(new Point(screen.X, screen.Y));
            drawingContext.DrawRectangle(this.brush, null, new Rect(pos.X - this.width / 2.0, pos.Y - this.height / 2.0, this.width, this.height));
        }
    }
}
