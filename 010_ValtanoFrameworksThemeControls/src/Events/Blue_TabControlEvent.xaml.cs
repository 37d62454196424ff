/*
 * Relays clicks on close buttons in tabs styled by this dictionary to one static handler, so a
 * single subscriber receives close requests from every instance of the dictionary.
 */
using System.Windows;

namespace Valtano.Frameworks.Theme.Events
{
    /// <summary>
    /// 可关闭标签页样式（TabItemCloseStyle）的事件：关闭按钮交给 TabItemCloseEvent 处理
    /// </summary>
    public partial class Blue_TabControlEvent : ResourceDictionary
    {
        /// <summary>
        /// 标签页关闭按钮的处理者；sender 是关闭按钮，其 Tag 是标签页的 Uid
        /// </summary>
        public static RoutedEventHandler TabItemCloseEvent;

        public Blue_TabControlEvent()
        {
            InitializeComponent();
        }

        private void TabItemClose_Click(object sender, RoutedEventArgs e)
        {
            // Without an assigned handler the click is silently ignored; the original sender and
            // args pass through unchanged.
            if (TabItemCloseEvent != null) TabItemCloseEvent(sender, e);
        }
    }
}
