/*
 * Describes a window on a screen: the screen it belongs to, the source region it shows, its corner
 * coordinates, its stacking order, and a border colour and width. ScreenWinSourceInfo is also the
 * source type used by input card windows.
 */
namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 窗口信息类
    /// </summary>
    public class ScreenWinInfo
    {
        public int ID { get; set; }
        public string AthenaID { get; set; }
        public string ScreenURI{ get; set; }
        public int ScreenID { get; set; }

        /// <summary>
        /// Starts as an empty source, so a new window can read SourceInfo without a null check.
        /// </summary>
        ScreenWinSourceInfo sourceInfo = new ScreenWinSourceInfo();
        public ScreenWinSourceInfo SourceInfo { get { return sourceInfo; } set { sourceInfo = value; } }


        public double X0 { get; set; }
        public double X1 { get; set; }
        public double Y0 { get; set; }
        public double Y1 { get; set; }

        public int ZIndex { get; set; }
        /// <summary>
        /// 窗口颜色
        /// </summary>
        public int BColor { get; set; }
        /// <summary>
        /// 窗口宽度
        /// </summary>
        public int BWidth { get; set; }
    }
    public class ScreenWinSourceInfo
    {
        public int ID { get; set; }
        /// <summary>
        /// 源的子ID
        /// </summary>
        public int SubID { get; set; }
        /// <summary>
        /// Each axis of the source region is a start plus a size, stored as doubles.
        /// </summary>
        public double HStart { get; set; }
        public double HSize { get; set; }
        public double VStart { get; set; }
        public double VSize { get; set; }
        public string URL { get; set; }
    }
}
