using System.Collections.Generic;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// A node of the device's camera tree: an organisation (org) holding cameras (cam).
    /// </summary>
    public class CameraInfo
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string Name { get; set; }
        public string Py { get; set; }
        public AthenaII_CameraType Type { get; set; }
        public string IP { get; set; }
        public string Port { get; set; }
        public string Url { get; set; }
        public bool IsValid { get; set; }
        public bool IsPtz { get; set; }
        public bool IsAlarm { get; set; }
        public bool IsRecord { get; set; }
        public List<CameraInfo> Children { get; set; } = new List<CameraInfo>();
    }
}
