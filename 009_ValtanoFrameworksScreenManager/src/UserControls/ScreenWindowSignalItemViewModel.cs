/*
 * View model for one window item, holding its id, layer flag, slot and channel, plus a size and
 * corner coordinates for binding. Setting ID rebuilds the display text, and setting ChannelID sets
 * ChannelName one higher. Setting BindingWidth or BindingHeight recomputes the far corner from the
 * current X0 or Y0, so X0 and Y0 must be set first. Only some setters raise change notifications.
 */
using EvdeVex.Common.MVVM;
using System.Windows;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public class ScreenWindowSignalItemViewModel : BindableBase
    {
        /// <summary>
        /// Starts as "WIN:-1", which matches the default id of -1 before ID is ever set.
        /// </summary>
        private string idText = "WIN:-1";
        /// <summary>
        /// 获取表示窗口编号的文本
        /// </summary>
        public string IDText
        {
            get { return idText; }
            set
            {
                idText = value;
                this.OnPropertyChanged("IDText");
            }
        }
        private int id = -1;
        /// <summary>
        /// 获取或设置卡片窗口ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                // The change notification comes through IDText: ID = 5 gives "WIN:5".
                IDText = string.Format("WIN:{0}", this.id);
            }
        }
        /// <summary>
        /// 获取或设置 指示是否大底层
        /// </summary>
        private bool isLowLayer;

        public bool IsLowLayer
        {
            get { return isLowLayer; }
            set
            {
                isLowLayer = value;
                this.OnPropertyChanged("IsLowLayer");
            }
        }
        /// <summary>
        /// 获取或设置窗口的类属性
        /// </summary>
        public InputCardWinClassType ClassType { get; set; }
        /// <summary>
        /// 获取或设置冒泡ID
        /// </summary>
        public string AthenaID { get; set; }
        /// <summary>
        /// 输入源插槽ID
        /// </summary>
        private int slotID = -1;

        public int SlotID
        {
            get { return slotID; }
            set 
            {
                slotID = value;
                this.OnPropertyChanged("SlotID");
            }
        }
        /// <summary>
        /// 输入源物理通道ID 
        /// </summary>
        public int channelID = -1;

        public int ChannelID
        {
            get { return channelID; }
            set
            {
                channelID = value;
                // ChannelName is one-based, so channel 0 shows as 1; ChannelID itself raises no
                // notification.
                ChannelName = channelID + 1;
            }
        }
        /// <summary>
        /// 输入源内部通道名称
        /// </summary>
        public int channelName = -1;
        public int ChannelName
        {
            get { return channelName; }
            set
            {
                channelName = value;
                this.OnPropertyChanged("ChannelName");
            }
        }

        #region Binding Properties
        public double bindingWidth = 0;
        public double BindingWidth
        {
            get { return bindingWidth; }
            set
            {
                bindingWidth = value;
                this.OnPropertyChanged("BindingWidth");
                // Inclusive right edge: X0 = 10 and width 100 give X1 = 109. This reads X0 as it
                // is at this moment, so a later X0 change leaves X1 stale.
                this.X1 = bindingWidth + this.X0 - 1;
            }
        }
        public double bindingHeight = 0;
        public double BindingHeight
        {
            get { return bindingHeight; }
            set
            {
                bindingHeight = value;
                this.OnPropertyChanged("BindingHeight");
                // Same inclusive rule for the bottom edge: Y0 = 0 and height 50 give Y1 = 49.
                this.Y1 = bindingHeight + this.Y0 - 1;
            }
        }
        #endregion

        /// <summary>
        /// These auto-properties raise no change notification, so a bound view is not told when
        /// they change.
        /// </summary>
        public double X0 { get; set; }

        public double X1 { get; set; }

        public double Y0 { get; set; }

        public double Y1 { get; set; }

        public int ZIndex { get; set; }

        public double HStart { get; set; }

        public double HSize { get; set; }

        public double VStart { get; set; }

        public double VSize { get; set; }
    }
}
