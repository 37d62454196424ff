/*
 * Groups a panel's ID and name with the UI items placed on it; ItemList is a public field that
 * starts as an empty list, so items can be added right away.
 */
using System.Collections.Generic;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using System.Xml.Serialization;

namespace EvdeVex.Common.Models.CentralConfig
{
    /// <summary>
    /// App集
    /// </summary>
    public class PannelListInfo
    {
        /// <summary>
        /// 面板ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 面板名
        /// </summary>
        public string Name { get; set; }

        public List<CentralConfigUIItem> ItemList = new List<CentralConfigUIItem>();
    }
}
