/*
 * Shows one logical output channel of a display wall and lets the user change which physical
 * signal it maps to, either by dropping a SignalListItem onto it or by removing the mapping. Each
 * change marks the view model NotValidate, updates PhysicalID and calls the parent wall's
 * ModifyChannelLogicalPhysicalMappingRequest with the zero-based logical index, recovered as
 * NumText - 1. SetValidation carries the parent's answer back: a confirmed ID becomes
 * ValidatePhysicalID, and State returns to Validate only if that ID matches the pending one. The
 * view model turns PhysicalID and State into a label and a color name for binding.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EvdeVex.Common;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.Models;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackDisplayItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackDisplayItem : UserControl
    {
        /// <summary>
        /// 日志器.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Receives every mapping request; it is assigned only by the public constructor.
        /// </summary>
        private ScreenWallDisplay ParentWall;

        private ScreenBackDisplayItemViewModel viewModel = new ScreenBackDisplayItemViewModel();

        private int LogicalNumber = 0;

        private int PhysicalNumber = 0;

        private ScreenBackDisplayItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// logicalNum is zero-based and is shown one-based, so logical channel 0 displays as 1.
        /// </summary>
        public ScreenBackDisplayItem(
            ScreenWallDisplay parentWall,
            int logicalNum,
            int physicalNum)
        {
            this.ParentWall = parentWall;
            this.LogicalNumber = logicalNum;
            this.PhysicalNumber = physicalNum;
            this.InitializeComponent();
            this.viewModel.NumText = logicalNum + 1;
            // State is Validate before PhysicalID is set, and the PhysicalID setter runs before
            // ValidatePhysicalID is assigned on the next line. For physicalNum 3, the check
            // against the initial ValidatePhysicalID of -1 fails, so the label is the port text
            // followed by 4 in White. Only a physicalNum of -1 matches and shows the no-mapping
            // text in Gray.
            this.viewModel.State = ChannelMappingState.Validate;
            this.viewModel.ValidatePhysicalID = viewModel.PhysicalID = physicalNum;
            this.DataContext = this.viewModel;
        }

        #region 拖放

        /// <summary>
        /// Highlights the border only when the drag carries a SignalListItem; any other data leaves
        /// it unchanged.
        /// </summary>
        private void ScreenItemBorder_DragEnter_1(object sender, System.Windows.DragEventArgs e)
        {
            SignalListItem signalListItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
            if (signalListItem != null)
            {
                this.viewModel.DropEnterBorderColor = "#FF00FF00";
                this.viewModel.DropEnterBorderThickness = "2";
            }
        }

        /// <summary>
        /// Restores the resting border unconditionally, whatever is being dragged.
        /// </summary>
        private void ScreenItemBorder_DragLeave_1(object sender, System.Windows.DragEventArgs e)
        {
            this.viewModel.DropEnterBorderColor = "#FF0768C9";
            this.viewModel.DropEnterBorderThickness = "1";
        }

        private void ScreenItemBorder_Drop_1(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // Resets the border before anything else, so the DragEnter highlight is cleared
                // even when the drop is rejected or throws.
                this.viewModel.DropEnterBorderColor = "#FF0768C9";
                this.viewModel.DropEnterBorderThickness = "1";

                // 获取PngImage控件上传过来的数据.
                SignalListItem signalListItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;

                // 判断拖入的数据是否在信号列表中.
                if (signalListItem != null)
                {
                    // Output signals are checked before echo signals; an ID found in neither
                    // dictionary is ignored, and the item's state does not change.
                    if (EvdeVex.Core.Datas.AthenaIIData.OutSignalInfoList.ContainsKey(signalListItem.ID))
                    {
                        EvdeVex.Common.Models.SignalInfo outputCardInfo = EvdeVex.Core.Datas.AthenaIIData.OutSignalInfoList[signalListItem.ID];
                        // State is set before PhysicalID so the setter takes the NotValidate
                        // branch; dropping ID 5 shows the port text followed by 6 in Green.
                        this.viewModel.State = ChannelMappingState.NotValidate;
                        this.viewModel.PhysicalID = signalListItem.ID;
                        // NumText - 1 turns the displayed one-based number back into the
                        // zero-based logical index the constructor received.
                        this.ParentWall.ModifyChannelLogicalPhysicalMappingRequest(this.viewModel.NumText - 1, signalListItem.ID);
                    }
                    else if (EvdeVex.Core.Datas.AthenaIIData.EchoSignalInfoList.ContainsKey(signalListItem.ID))
                    {
                        EvdeVex.Common.Models.SignalInfo echoCardInfo = EvdeVex.Core.Datas.AthenaIIData.EchoSignalInfoList[signalListItem.ID];
                        this.viewModel.State = ChannelMappingState.NotValidate;
                        this.viewModel.PhysicalID = signalListItem.ID;
                        this.ParentWall.ModifyChannelLogicalPhysicalMappingRequest(this.viewModel.NumText - 1, signalListItem.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the lookups or from the parent request are logged and swallowed, so
                // a failed drop does not propagate out of the drag-and-drop handler.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Context-menu handler; it does the same as removeMapping.
        /// </summary>
        private void removeMappingMenu_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.State = ChannelMappingState.NotValidate;
            // -1 means unmapped: the setter shows the no-mapping text in Gray, and the same -1 is
            // sent to the parent.
            this.viewModel.PhysicalID = -1;
            this.ParentWall.ModifyChannelLogicalPhysicalMappingRequest(this.viewModel.NumText - 1, viewModel.PhysicalID);
        }

        /// <summary>
        /// Public form of the menu action, for callers outside the menu.
        /// </summary>
        public void removeMapping()
        {
            this.viewModel.State = ChannelMappingState.NotValidate;
            this.viewModel.PhysicalID = -1;
            this.ParentWall.ModifyChannelLogicalPhysicalMappingRequest(this.viewModel.NumText - 1, viewModel.PhysicalID);
        }

        /// <summary>
        /// On confirmation the ID is recorded, and State becomes Validate only if it equals the
        /// pending PhysicalID: with 5 pending, a confirmation of 5 turns the label White, while a
        /// confirmation of 7 leaves it pending. On rejection the item stays NotValidate and shows
        /// the given ID as its pending mapping.
        /// </summary>
        public void SetValidation(int physicalID, bool isValidate)
        {
            if (isValidate)
            {
                this.viewModel.ValidatePhysicalID = physicalID;
                if (physicalID == this.viewModel.PhysicalID)
                {
                    this.viewModel.State = ChannelMappingState.Validate;
                }
            }
            else
            {
                this.viewModel.State = ChannelMappingState.NotValidate;
                this.viewModel.PhysicalID = physicalID;
            }
        }

        #endregion 拖放
    }

    /// <summary>
    /// NumText, PhysicalText, PhysicalTextColor and the drop-border properties raise
    /// PropertyChanged. PhysicalID and State do not raise it for themselves; they reach the view
    /// only through the text and color they set.
    /// </summary>
    public class ScreenBackDisplayItemViewModel : BindableBase
    {
        /// <summary>
        /// 序号.
        /// </summary>
        private int numText;

        /// <summary>
        /// 序号属性.
        /// </summary>
        public int NumText
        {
            get
            {
                return this.numText;
            }
            set
            {
                this.numText = value;
                this.OnPropertyChanged("NumText");
            }
        }

        private string physicalText = string.Empty;
        public string PhysicalText
        {
            get
            {
                return this.physicalText;
            }
            set
            {
                this.physicalText = value;
                this.OnPropertyChanged("PhysicalText");
            }
        }

        /// <summary>
        /// Physical ID last confirmed by the parent; -1 means none has been confirmed.
        /// </summary>
        public int ValidatePhysicalID = -1;
        private int physicalID = -1;
        public int PhysicalID
        {
            get
            {
                return this.physicalID;
            }
            set
            {
                this.physicalID = value;
                // Both branches produce the same text; only the color differs. Gray or Green is
                // used while the mapping is pending or equals the confirmed ID, and White
                // otherwise.
                if (this.State == ChannelMappingState.NotValidate || physicalID == this.ValidatePhysicalID)
                {
                    if (physicalID < 0)
                    {
                        this.PhysicalText = System.Windows.Application.Current.FindResource("ScreenManager_Window_NoMapping").ToString();
                        this.PhysicalTextColor = "Gray";
                    }
                    else
                    {
                        // The port resource text is followed by the one-based ID, so ID 0 reads as
                        // port 1.
                        this.PhysicalText = string.Format("{0}{1}", System.Windows.Application.Current.FindResource("ScreenManager_Window_Port").ToString(), physicalID + 1);
                        this.PhysicalTextColor = "Green";
                    }
                }
                else
                {
                    this.PhysicalTextColor = "White";
                    if (physicalID < 0)
                    {
                        this.PhysicalText = System.Windows.Application.Current.FindResource("ScreenManager_Window_NoMapping").ToString();                        
                    }
                    else
                    {
                        this.PhysicalText = string.Format("{0}{1}", System.Windows.Application.Current.FindResource("ScreenManager_Window_Port").ToString(), physicalID + 1);                        
                    }
                }
            }
        }

        private string physicalTextColor = "Gray";
        public string PhysicalTextColor
        {
            get
            {
                return this.physicalTextColor;
            }
            set
            {
                this.physicalTextColor = value;
                this.OnPropertyChanged("PhysicalTextColor");
            }
        }

        private ChannelMappingState state = ChannelMappingState.NotValidate;

        public ChannelMappingState State
        {
            get { return this.state; }
            set 
            {
                this.state = value;
                // Only the color is recomputed, from the current physicalID; PhysicalText keeps
                // its previous value.
                if (this.state == ChannelMappingState.NotValidate)
                {
                    // A pending ID above 0 gives Green; an ID of 0 or -1 gives Gray.
                    if (this.physicalID > 0)
                    {
                        this.PhysicalTextColor = "Green";
                    }
                    else
                    {
                        this.PhysicalTextColor = "Gray";
                    }
                }
                else
                {
                    this.PhysicalTextColor  = "White";
                }
            }
        }


        /// <summary>
        /// 拖放进入时边框颜色属性.
        /// </summary>
        private string dropEnterBorderColor = "#FF0768C9";

        /// <summary>
        /// 拖放进入时边框颜色属性.
        /// </summary>
        public string DropEnterBorderColor
        {
            get
            {
                return this.dropEnterBorderColor;
            }
            set
            {
                this.dropEnterBorderColor = value;
                this.OnPropertyChanged("DropEnterBorderColor");
            }
        }

        /// <summary>
        /// 拖放进入时边框厚度属性.
        /// </summary>
        private string dropEnterBorderThickness = "1";

        /// <summary>
        /// 拖放进入时边框厚度属性.
        /// </summary>
        public string DropEnterBorderThickness
        {
            get
            {
                return this.dropEnterBorderThickness;
            }
            set
            {
                this.dropEnterBorderThickness = value;
                this.OnPropertyChanged("DropEnterBorderThickness");
            }
        }
    }
}
