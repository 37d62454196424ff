/*
 * Placement of a window on an input card: slot, corner coordinates, stacking order, pixel limits
 * and an attached source description.
 */
namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 窗口信息类
    /// </summary>
    public class InputCardWinInfo
    {
        public int ID { get; set; }
        public string AthenaID { get; set; }


        /// <summary>
        /// Starts as an empty source object, so SourceInfo is not null on a new window until it is
        /// replaced.
        /// </summary>
        ScreenWinSourceInfo sourceInfo = new ScreenWinSourceInfo();
        public ScreenWinSourceInfo SourceInfo { get { return sourceInfo; } set { sourceInfo = value; } }




        public int SlotID { get; set; }

        public double X0 { get; set; }
        public double X1 { get; set; }
        public double Y0 { get; set; }
        public double Y1 { get; set; }

        public int ZIndex { get; set; }
        public int MaxVerticalPixel { get; set; }
        public int MaxHorizatalPixel { get; set; }
    }
}
