/*
 * Turns a double-click anywhere inside a canvas item into one bubbling CanvasDoubleClick event.
 * The event is raised from the item's ContentPresenter that is a direct child of this canvas, so
 * handlers receive that item container as the source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 拓扑图画布：双击某一项时，由该项的容器（ContentPresenter）引发 CanvasDoubleClick
    /// </summary>
    public class DragCanvas : Canvas
    {
        public static readonly RoutedEvent CanvasDoubleClickEvent = EventManager.RegisterRoutedEvent(
            "CanvasDoubleClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DragCanvas));

        public event RoutedEventHandler CanvasDoubleClick
        {
            add { AddHandler(CanvasDoubleClickEvent, value); }
            remove { RemoveHandler(CanvasDoubleClickEvent, value); }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // The preview override runs before child handlers can mark the click handled; only the
            // second click of a double-click is acted on.
            if (e.ClickCount == 2)
            {
                DependencyObject element = e.OriginalSource as DependencyObject;
                // Climbs from the clicked visual to the ContentPresenter whose parent is this
                // canvas; a click outside every item reaches null and raises nothing.
                while (element != null && !(element is ContentPresenter && VisualTreeHelper.GetParent(element) == this))
                {
                    element = VisualTreeHelper.GetParent(element);
                }
                ContentPresenter container = element as ContentPresenter;
                if (container != null)
                {
                    container.RaiseEvent(new RoutedEventArgs(CanvasDoubleClickEvent, container));
                }
            }
        }
    }
}
