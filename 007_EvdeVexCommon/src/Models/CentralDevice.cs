/*
 * Models one controlled device with identity, type and network settings, plus 16 ports that the
 * constructor creates up front. Setting ID pushes the new value into every port in the mapping, so
 * each port records which device it belongs to.
 */
using System.Collections.Generic;
using EvdeVex.Common.DefineKeys;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 单个设备控制属性
    /// </summary>
    public class CentralDevice
    {
        /// <summary>
        /// 设备名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The device ID starts at -1. The ports created in the constructor still show ID 0 until
        /// ID is assigned.
        /// </summary>
        private int id = -1;

        /// <summary>
        /// 设备ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                // The field is written before the loop, so each port receives the new value. Ports
                // added to the dictionary later are only updated the next time ID is set.
                id = value;
                foreach (CentralDevicePort pData in PortIDPortItemMapping.Values)
                {
                    pData.ID = id;
                }
            }
        }

        /// <summary>
        /// 设备类型
        /// </summary>
        public CentralDeviceType Type { get; set; }

        /// <summary>
        /// 端口集合
        /// </summary>
        public Dictionary<int, CentralDevicePort> PortIDPortItemMapping = new Dictionary<int, CentralDevicePort>();

        /// <summary>
        /// 以太网用IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// MAC
        /// </summary>
        public string MAC { get; set; }
        /// <summary>
        /// 以太网用SUBMASK
        /// </summary>
        public string Submask { get; set; }

        /// <summary>
        /// 以太网用Getway
        /// </summary>
        public string Getway { get; set; }

        /// <summary>
        /// 以太网用Port1
        /// </summary>
        public string Port1 { get; set; }

        /// <summary>
        /// 以太网用Port2
        /// </summary>
        public string Port2 { get; set; }

        /// <summary>
        /// Creates ports keyed 0 to 15, each with a PortID equal to its key, so the dictionary is
        /// never empty. Code that removes or adds entries has to keep the keys and PortIDs matching
        /// itself.
        /// </summary>
        public CentralDevice()
        {
            for (int i = 0; i < 16; i++)
            {
                CentralDevicePort item = new CentralDevicePort();
                item.PortID = i;

                PortIDPortItemMapping.Add(i, item);
            }
        }
    }
}
