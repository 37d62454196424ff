/*
 * A user control that draws a screen wall as a grid of HorizontalNumber by VerticalNumber cells,
 * one ScreenBackDisplayItem per screen, each given its logical ID and an output port ID. Any
 * change to its dependency properties rebuilds the whole grid along with the dictionary from
 * logical ID to cell. Callers then update single cells by logical ID through
 * SetLogicalAndPhysical, SetValidate and ClearLogicalMapping.
 * ModifyChannelLogicalPhysicalMappingRequest turns a change request into ModifyChannelEvent for
 * the owner.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenWallDisplay.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenWallDisplay : UserControl
    {
        // 日志模块
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly DependencyProperty HorizontalNumberProperty =
            DependencyProperty.Register("HorizontalNumber", typeof(int), typeof(ScreenWallDisplay),
            new FrameworkPropertyMetadata(0, OnPropertyChanged));

        public static readonly DependencyProperty VerticalNumberProperty =
            DependencyProperty.Register("VerticalNumber", typeof(int), typeof(ScreenWallDisplay),
            new FrameworkPropertyMetadata(0, OnPropertyChanged));

        /// <summary>
        /// No default is given, so the pixel size starts at 0 and the grid stays empty until it is
        /// set.
        /// </summary>
        public static readonly DependencyProperty HorizontalPixelProperty =
            DependencyProperty.Register("HorizontalPixel", typeof(int), typeof(ScreenWallDisplay),
            new FrameworkPropertyMetadata(OnPropertyChanged));

        public static readonly DependencyProperty VerticalPixelProperty =
            DependencyProperty.Register("VerticalPixel", typeof(int), typeof(ScreenWallDisplay),
            new FrameworkPropertyMetadata(OnPropertyChanged));

        public static readonly DependencyProperty IsEchoDisplayProperty =
            DependencyProperty.Register("IsEchoDisplay", typeof(bool), typeof(ScreenWallDisplay),
            new FrameworkPropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Supplies the echo port ID and the logical-to-physical port mapping read during rebuilds;
        /// WPF only calls the change callback when the value changes, so editing the same
        /// ScreenInfo object's mapping does not rebuild the grid.
        /// </summary>
        public static readonly DependencyProperty ScreenInfomationProperty =
            DependencyProperty.Register("ScreenInfomation", typeof(ScreenInfo), typeof(ScreenWallDisplay),
            new FrameworkPropertyMetadata(null, OnPropertyChanged));

        public RatioType ScreenRatioType = RatioType.NULL;
        /// <summary>
        /// Product of screen count and pixel size per axis, e.g. 4 screens of 1920 give 7680;
        /// recomputed on every rebuild.
        /// </summary>
        public double TotalWidth = 0.0;
        public double TotalHeight = 0.0;

        public int HorizontalNumber
        {
            set { this.SetValue(HorizontalNumberProperty, value); }
            get { return (int)GetValue(HorizontalNumberProperty); }
        }

        public int VerticalNumber
        {
            set { this.SetValue(VerticalNumberProperty, value); }
            get { return (int)GetValue(VerticalNumberProperty); }
        }

        public int HorizontalPixel
        {
            set { this.SetValue(HorizontalPixelProperty, value); }
            get { return (int)GetValue(HorizontalPixelProperty); }
        }

        public int VerticalPixel
        {
            set { this.SetValue(VerticalPixelProperty, value); }
            get { return (int)GetValue(VerticalPixelProperty); }
        }

        public bool IsEchoDisplay
        {
            set { this.SetValue(IsEchoDisplayProperty, value); }
            get { return (bool)GetValue(IsEchoDisplayProperty); }
        }

        public ScreenInfo ScreenInfomation
        {
            set { this.SetValue(ScreenInfomationProperty, value); }
            get { return (ScreenInfo)GetValue(ScreenInfomationProperty); }
        }

        // 逻辑ID与输出口ID映射表
        private Dictionary<int, ScreenBackDisplayItem> LogicalIDScreenBackItemMapping = new Dictionary<int, ScreenBackDisplayItem>();

        public ScreenWallDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by all six properties, so setting several in a row rebuilds the grid once per
        /// change.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ScreenWallDisplay screendisplay = obj as ScreenWallDisplay;
            if (screendisplay != null)
            {
                screendisplay.UpdateScreenWallDisplay();
            }
        }

        /// <summary>
        /// 更新屏体组合展示
        /// </summary>
        private void UpdateScreenWallDisplay()
        {
            this.TotalWidth = this.HorizontalNumber * this.HorizontalPixel;
            this.TotalHeight = this.VerticalNumber * this.VerticalPixel;
            // Until both counts and both pixel sizes are non-zero, the method returns before
            // touching Root, leaving the previously drawn grid in place.
            if (this.TotalWidth == 0 || this.TotalHeight == 0)
            {
                return;
            }

            // 清空所有子元素
            Root.Children.Clear();

            #region 画网格

            // 清空列定义
            Root.ColumnDefinitions.Clear();
            // 清空行定义
            Root.RowDefinitions.Clear();
            // Cleared together with Root's children so the dictionary only refers to cells
            // currently in the grid.
            this.LogicalIDScreenBackItemMapping.Clear();

            // 定义网格列
            for (int i = 0; i < HorizontalNumber; i++)
            {
                ColumnDefinition columnDefinition = new ColumnDefinition();
                Root.ColumnDefinitions.Add(columnDefinition);
            }

            // 定义网格行
            for (int i = 0; i < VerticalNumber; i++)
            {
                RowDefinition rowDefinition = new RowDefinition();
                Root.RowDefinitions.Add(rowDefinition);
                // Logical IDs run row by row from 0: with 3 columns, row 1 column 2 gets 1*3+2 =
                // 5, so each cell's ID is unique and the dictionary Add below cannot collide.
                for (int j = 0; j < HorizontalNumber; j++)
                {
                    // 逻辑ID
                    int logicalID = i * this.HorizontalNumber + j;
                    // 输出口ID
                    int portID = -1;
                    // 如果是回显 直接显示回显输出口ID
                    if (this.IsEchoDisplay)
                    {
                        // In echo mode every cell gets the same EchoPortID; a missing ScreenInfo
                        // or a port ID of 0 or less leaves -1.
                        if (this.ScreenInfomation != null && this.ScreenInfomation.EchoPortID > 0)
                        {
                            portID = this.ScreenInfomation.EchoPortID;
                        }
                    }
                    // 不是回显 读取映射表中的输出口ID
                    else if (this.ScreenInfomation != null)
                    {
                        // The mapping is read under the ScreenInfo's own lock object, so this
                        // lookup is serialized with any other code that locks it; a logical ID
                        // with no entry keeps -1.
                        lock (this.ScreenInfomation.LogicalIDPhysicalIDMappingLocker)
                        {
                            if (this.ScreenInfomation.LogicalIDPhysicalIDMapping.ContainsKey(logicalID))
                            {
                                portID = this.ScreenInfomation.LogicalIDPhysicalIDMapping[logicalID];
                            }
                        }
                    }
                    // 初始化元素
                    ScreenBackDisplayItem screenBackItem = new ScreenBackDisplayItem(this, logicalID, portID);
                    Root.Children.Add(screenBackItem);
                    // Row and column are attached Grid properties, set here so each cell lands at
                    // its (i, j) position.
                    screenBackItem.SetValue(Grid.RowProperty, i);
                    screenBackItem.SetValue(Grid.ColumnProperty, j);
                    this.LogicalIDScreenBackItemMapping.Add(logicalID, screenBackItem);
                }
            }
            #endregion
        }

        /// <summary>
        /// 修改逻辑和物理
        /// </summary>
        public void SetLogicalAndPhysical(int logicalID, int physicalID)
        {
            // Unknown logical IDs, for example before the first rebuild or beyond the current
            // grid, are ignored.
            if (this.LogicalIDScreenBackItemMapping.ContainsKey(logicalID))
            {
                ScreenBackDisplayItem item = this.LogicalIDScreenBackItemMapping[logicalID];
                // Always passes false as the validation flag; SetValidate is the variant that lets
                // the caller choose it.
                item.SetValidation(physicalID, false);
            }
        }

        /// <summary>
        /// 清除映射显示
        /// </summary>
        public void ClearLogicalMapping(List<int> logicalList)
        {
            // IDs without a cell are skipped, so a list from a larger or older layout can be
            // passed without error.
            foreach (int logicalID in logicalList)
            {
                if (LogicalIDScreenBackItemMapping.ContainsKey(logicalID))
                {
                    ScreenBackDisplayItem screenBackItem = LogicalIDScreenBackItemMapping[logicalID];
                    screenBackItem.removeMapping();
                }
            }
        }

        /// <summary>
        /// UC主动请求修改单个通道
        /// </summary>
        public void ModifyChannelLogicalPhysicalMappingRequest(int logicalID, int physicalID)
        {
            // Negative logical IDs and a missing subscriber both drop the request without raising
            // anything.
            if (logicalID >= 0 && this.ModifyChannelEvent != null)
            {
                this.ModifyChannelEvent(logicalID, physicalID);
            }
        }

        /// <summary>
        /// 设置映射的显示状态
        /// </summary>
        public void SetValidate(int logicalID, int physicalID, bool isValidate)
        {
            if (this.LogicalIDScreenBackItemMapping.ContainsKey(logicalID))
            {
                ScreenBackDisplayItem item = this.LogicalIDScreenBackItemMapping[logicalID];
                item.SetValidation(physicalID, isValidate);
            }
        }

        /// <summary>
        /// 组件修改通道请求事件
        /// </summary>
        public event ModifyChannelHandler ModifyChannelEvent;
        /// <summary>
        /// 往输出口添加指定逻辑口映射
        /// </summary>
        public delegate void ModifyChannelHandler(int logicalID, int physicalID);
    }
}
