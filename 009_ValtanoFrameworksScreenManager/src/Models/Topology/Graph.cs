/*
 * Holds the topology nodes in an observable collection that raises change notifications for
 * bindings.
 */
using System.Collections.ObjectModel;

namespace Valtano.Frameworks.ScreenManager.Models.Topology
{
    /// <summary>
    /// 设备拓扑图：所有节点
    /// </summary>
    public class Graph
    {
        public ObservableCollection<Node> Nodes { get; } = new ObservableCollection<Node>();
    }
}
