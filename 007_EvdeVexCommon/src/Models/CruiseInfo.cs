/*
 * Plain data for two kinds of cruise: a screen cruise that holds a list of scene entries, and a
 * layer (OSD) cruise that holds a list of layer entries. Each entry carries a name, a stay time
 * and a status. No class here has any logic, so IsCycle and IsRunning only record state that other
 * code sets and reads.
 */
namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 巡航信息类
    /// </summary>
    public class CruiseInfo
    {
        public CruiseInfo() { }

        public int ID { get; set; }
        public int ScreenID { get; set; }

        public string Name { get; set; }

        public bool IsCycle { get; set; }
        public bool IsRunning { get; set; }

        
        /// <summary>
        /// Created empty so a new cruise can take scenes at once; the setter replaces the whole
        /// list, so references taken earlier stop seeing changes.
        /// </summary>
        private System.Collections.Generic.List<CruiseSceneInfo> cruiseSceneList = new System.Collections.Generic.List<CruiseSceneInfo>();
        public System.Collections.Generic.List<CruiseSceneInfo> CruiseSceneList { get { return this.cruiseSceneList; } set { this.cruiseSceneList = value; } }

    }

    /// <summary>
    /// 巡航场景信息类
    /// </summary>
    public class CruiseSceneInfo
    {
         public CruiseSceneInfo() { }

        public int ID { get; set; }

        public string Name { get; set; }
        public int StayTime { get; set; }
        public bool Status { get; set; }


    }

    /// <summary>
    /// 图层巡航信息
    /// </summary>
    public class OSDCruiseInfo
    {
        public OSDCruiseInfo() { }

        public int ID { get; set; }
        public int ScreenID { get; set; }

        public string Name { get; set; }

        public bool IsCycle { get; set; }
        public bool IsRunning { get; set; }

        /// <summary>
        /// Starts empty like the scene list, so a new layer cruise has no entries until some are
        /// added.
        /// </summary>
        private System.Collections.Generic.List<OSDCruiseOSDInfo> cruiseOSDList = new System.Collections.Generic.List<OSDCruiseOSDInfo>();
        public System.Collections.Generic.List<OSDCruiseOSDInfo> CruiseOSDList { 
            get { return this.cruiseOSDList; }
            set { this.cruiseOSDList = value; }
        }

    }

    /// <summary>
    /// 图层巡航子图层信息类
    /// </summary>
    public class OSDCruiseOSDInfo
    {
        public OSDCruiseOSDInfo() { }

        public int ID { get; set; }

        public string Name { get; set; }
        public int StayTime { get; set; }
        public bool Status { get; set; }


    }

}
