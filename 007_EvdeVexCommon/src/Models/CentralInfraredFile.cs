/*
 * Holds three stored records: DeviceMacInfo keeps a device's MAC, set time and network settings as
 * strings; CentralInfraredFile describes an infrared file and keeps its keys by ID;
 * InfraredFileKeyItem holds one key's frequency and data.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// MAC存储信息
    /// </summary>
    public class DeviceMacInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// MAC
        /// </summary>
        public string MAC { get; set; }

        /// <summary>
        /// 设置时间
        /// </summary>
        public string SetTime { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 子网掩码
        /// </summary>
        public string Submask { get; set; }

        /// <summary>
        /// 网关
        /// </summary>
        public string Getway { get; set; }

        /// <summary>
        /// Port1
        /// </summary>
        public string Port1 { get; set; }

        /// <summary>
        /// port2
        /// </summary>
        public string Port2 { get; set; }
    }

    /// <summary>
    /// KeyCount is a separate property from KeyIDKeyItemMapping, and nothing here keeps it equal to
    /// the dictionary's Count.
    /// </summary>
    public class CentralInfraredFile
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string ProductionName { get; set; }
        public string TeleControllerType { get; set; }
        public string DeviceType { get; set; }
        public int KeyCount { get; set; }
        /// <summary>
        /// Starts as an empty dictionary. Adding a key ID that is already present throws, so each
        /// key ID can appear only once.
        /// </summary>
        public Dictionary<int, InfraredFileKeyItem> KeyIDKeyItemMapping = new Dictionary<int, InfraredFileKeyItem>();
    }

    public class InfraredFileKeyItem
    {
        public int FileID { get; set; }
        public string FileName { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Freq { get; set; }
        /// <summary>
        /// The key data is stored both as the Data string and as DataBytes; nothing here converts
        /// one into the other or keeps them in step.
        /// </summary>
        public string Data { get; set; }
        public Byte[] DataBytes { get; set; }
    }
}
