using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Draws a half-transparent copy of the dragged element at the cursor while a DoDragDrop runs.
    /// The caller adds it to an adorner layer and calls Update on that layer as the drag moves.
    /// </summary>
    public class DragDropAdorner : Adorner
    {
        private readonly double mWidth;

        private readonly double mHeight;

        public DragDropAdorner(UIElement parent)
            : this(parent, parent.RenderSize.Width, (int)parent.RenderSize.Height)
        {
        }

        public DragDropAdorner(UIElement parent, double width, int height)
            : base(parent)
        {
            mWidth = width;
            mHeight = height;
            // The copy must not catch the drop meant for the element under the cursor.
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The mouse is captured by the drag loop, so the position comes from the screen cursor.
            Win32.POINT point = new Win32.POINT();
            Win32.GetCursorPos(ref point);
            Point position = AdornedElement.PointFromScreen(new Point(point.X, point.Y));
            drawingContext.PushOpacity(0.7);
            drawingContext.DrawRectangle(new VisualBrush(AdornedElement), null, new Rect(position.X, position.Y, mWidth, mHeight));
            drawingContext.Pop();
        }
    }
}
