/*
 * Describes one topology node. Its identity, device type, canvas position and control flags are
 * fixed by the constructor, while three enable flags can change later through the two setter
 * methods. Each flag setter raises a property-change notification so bound views refresh.
 * NodeDependencies is an observable list of child nodes that callers edit directly.
 */
using System.Collections.ObjectModel;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models.Topology
{
    /// <summary>
    /// 拓扑图中的一个设备或屏幕节点，X/Y 为画布上的位置，NodeDependencies 为它连到的子节点
    /// </summary>
    public class Node : BindableBase
    {
        /// <summary>
        /// The screen image starts enabled; the OSD and add-screen menu flags start disabled.
        /// </summary>
        private bool isScreenEnabled = true;
        private bool isOSDEnabled;
        private bool isAddScreenMenuEnabled;

        public Node(string name, int id, DeviceType type, double x, double y, string url, bool canControl, string tag)
        {
            Name = name;
            ID = id;
            Type = type;
            X = x;
            Y = y;
            URL = url;
            CanControl = canControl;
            Tag = tag;
        }

        public string Name { get; private set; }
        public int ID { get; private set; }
        public DeviceType Type { get; private set; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public string URL { get; private set; }
        public bool CanControl { get; private set; }
        public string Tag { get; private set; }
        /// <summary>
        /// Only the collection reference is read-only; callers add and remove children in place.
        /// </summary>
        public ObservableCollection<Node> NodeDependencies { get; } = new ObservableCollection<Node>();

        public bool IsScreenEnabled
        {
            get { return isScreenEnabled; }
            private set { isScreenEnabled = value; OnPropertyChanged("IsScreenEnabled"); }
        }

        public bool IsOSDEnabled
        {
            get { return isOSDEnabled; }
            private set { isOSDEnabled = value; OnPropertyChanged("IsOSDEnabled"); }
        }

        public bool IsAddScreenMenuEnabled
        {
            get { return isAddScreenMenuEnabled; }
            private set { isAddScreenMenuEnabled = value; OnPropertyChanged("IsAddScreenMenuEnabled"); }
        }

        /// <summary>
        /// Sets the screen flag before the OSD flag, so bindings receive two separate notifications
        /// in that order.
        /// </summary>
        public void SetScreenImageEnabled(bool isEnabled, bool osdEnabled)
        {
            IsScreenEnabled = isEnabled;
            IsOSDEnabled = osdEnabled;
        }

        public void SetAddScreenMenuEnabled(bool isEnabled)
        {
            IsAddScreenMenuEnabled = isEnabled;
        }
    }
}
