using System;
using System.Collections.Generic;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 设备拓扑结构信息实体
    /// </summary>
    public class DeviceTopologyInfo
    {
        /// <summary>
        /// 屏体ID
        /// </summary>
        int screenID = -1;
        /// <summary>
        /// 屏体ID
        /// </summary>
        public int ScreenID { get { return screenID; } set { screenID = value; } }

        /// <summary>
        /// The name starts as an empty string rather than null, and ScreenID starts at -1 rather
        /// than 0. A new record can therefore be told apart from one bound to screen 0.
        /// </summary>
        string screenName = "";

        public string ScreenName { get { return this.screenName; } set { this.screenName = value; } }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 设备URI
        /// </summary>
        public string Uri { get; set; }
        /// <summary>
        /// 父节点URI
        /// </summary>
        public string ParentUri { get; set; }
        /// <summary>
        /// 设备是否启用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 屏体OSD图层是否启用
        /// </summary>
        public bool ScreenOSDIsEnabled { get; set; }

        /// <summary>
        /// Until it is set, Type holds the enum's zero value.
        /// </summary>
        DeviceType type;

        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType Type { get { return this.type; } set { this.type = value; } }

        /// <summary>
        /// 设备是否可控制
        /// </summary>
        public bool IsCanControled { get; set; }
        /// <summary>
        /// 深度
        /// </summary>
        public int Depth { get; set; }


        /// <summary>
        /// Children carry only URIs, not nested records, so the tree is linked by matching Uri
        /// strings. The list starts empty, not null.
        /// </summary>
        List<DeviceTopologyChildren> children = new List<DeviceTopologyChildren>();
        /// <summary>
        /// 设备子节点
        /// </summary>
        public List<DeviceTopologyChildren> Children { get { return children; } set { children = value; } }

    }


    /// <summary>
    /// 设备子节点信息
    /// </summary>
    public class DeviceTopologyChildren
    {
        /// <summary>
        /// 子节点URI
        /// </summary>
        public string Uri { get; set; }
    }
}
