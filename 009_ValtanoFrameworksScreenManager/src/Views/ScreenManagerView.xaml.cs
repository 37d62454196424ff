/*
 * Hosts the screen manager's tab control, which the shared ScreenManagerViewModel drives. The
 * constructor binds the view model and registers this view with it, so it can open, select and
 * close tabs through the public methods. Tabs are found by their Uid, and each added page is
 * wrapped in a Frame. Every removal goes through Remove, which lets a known page type release
 * itself before its tab is dropped. ClearTabItem keeps the "Topology" tab.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using EvdeVex.Common.Utilitys;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Valtano.Frameworks.ScreenManager.ViewModels;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// 屏幕管理（ScreenRegion）的标签页视图：第一个标签为设备拓扑，其余标签由 ScreenManagerViewModel 添加
    /// </summary>
    [Export(typeof(ScreenManagerView))]
    public partial class ScreenManagerView : UserControl
    {
        /// <summary>
        /// Taken from GetInstance rather than created here, so every instance of this view binds to
        /// the same view model.
        /// </summary>
        private ScreenManagerViewModel viewModel = ScreenManagerViewModel.GetInstance();

        public ScreenManagerView()
        {
            InitializeComponent();
            this.DataContext = viewModel;
            // Runs after InitializeComponent, so MainPanel already exists for any tab calls the
            // view model makes.
            viewModel.SetScreenManagerView(this);
            // The static Blue_TabControlEvent.TabItemCloseEvent belongs to the last loaded manager view
            // (the Apollo view sits beside this one), so this view closes its tabs from the header's
            // close button (its Tag is the tab's Uid) as the click bubbles up to its own tab control.
            MainPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, args) =>
            {
                // The handler is added with handledEventsToo set to true, so clicks that are
                // already marked handled still arrive; a click from anything that is not a Button
                // is ignored.
                Button button = args.OriginalSource as Button;
                TabItem item = button == null ? null : VisualHelper.FindVisualParent<TabItem>(button);
                // Only a button whose Tag equals the Uid of its enclosing tab counts as that tab's
                // close button, so other buttons inside a page never close it.
                if (item != null && item.Uid == button.Tag as string)
                {
                    RemoveTabItem(item.Uid);
                }
            }), true);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree, and each time it
            // re-runs the view model's init.
            viewModel.OnInitViewModelEvent();
        }

        /// <summary>
        /// The Uid is not checked for duplicates, so adding the same uid twice gives two tabs, and
        /// lookup by uid then finds the first one.
        /// </summary>
        public void AddTabItem(string header, string uid, UserControl uri, int type, int screenID)
        {
            TabItem item = new TabItem();
            item.Header = header;
            item.Uid = uid;
            // The page is wrapped in a Frame, which Remove relies on to reach the page and clear
            // it.
            item.Content = new Frame() { Content = uri };
            // FindResource throws if the style key is missing.
            item.Style = FindResource("TabItemCloseStyle") as Style;
            MainPanel.Items.Add(item);
            MainPanel.SelectedItem = item;
        }

        public void RemoveTabItem(string uid)
        {
            TabItem item = MainPanel.Items.OfType<TabItem>().FirstOrDefault(i => i.Uid == uid);
            if (item != null)
            {
                Remove(item);
            }
        }

        public void ClearTabItem()
        {
            // The list is copied first because Remove changes MainPanel.Items, and changing a
            // collection while enumerating it would break the loop.
            List<TabItem> items = MainPanel.Items.OfType<TabItem>().Where(i => i.Uid != "Topology").ToList();
            foreach (TabItem item in items)
            {
                Remove(item);
            }
        }

        public void SetSelectedTabItem(string uid)
        {
            TabItem item = MainPanel.Items.OfType<TabItem>().FirstOrDefault(i => i.Uid == uid);
            if (item != null)
            {
                MainPanel.SelectedItem = item;
            }
        }

        /// <summary>
        /// 关闭前先释放页面（AthenaPage_2U/4U/8U/14U/28U/28eU、ScreenPage 的 Clear），再从标签页中移除
        /// </summary>
        private void Remove(TabItem item)
        {
            Frame frame = item.Content as Frame;
            if (frame != null)
            {
                (frame.Content as AthenaPage_2U)?.Clear();
                (frame.Content as AthenaPage_4U)?.Clear();
                (frame.Content as AthenaPage_8U)?.Clear();
                (frame.Content as AthenaPage_14U)?.Clear();
                (frame.Content as AthenaPage_28U)?.Clear();
                (frame.Content as AthenaPage_28eU)?.Clear();
                (frame.Content as ScreenPage)?.Clear();
                // Both the Frame and the tab drop their content, so the page is detached before
                // the tab leaves the control.
                frame.Content = null;
            }
            item.Content = null;
            MainPanel.Items.Remove(item);
        }
    }
}
