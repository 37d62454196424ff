/*
 * A WPF user control that draws one slot's view of a video wall as a grid of HorizontalNumber by
 * VerticalNumber screen cells. It layers the windows stored for that slot in the shared
 * SlotIDCascadeWindowItemsList over the cells and lets the user drag a rectangle to request a new
 * window. Once the Loaded handler has run InitScreenWall, most dependency property changes rebuild
 * the grid and every window, while SplitCount and ScreenProportion only refresh existing children.
 * User actions leave through request events; the Response methods are the entry points that change
 * the visuals and the shared store. WindowIDItemMapping links window IDs to their items and is the
 * lock object around adding, repositioning and parameter replies, and stacking is held per slot as
 * ZIndex values counted up from a slot-specific base.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 信号源视图下的大屏幕窗体（子通道）
    /// </summary>
    public partial class ScreenWallSignal : UserControl
    {
        #region 依赖属性
        
        /// <summary>
        /// Every property from here through VerticalPixel uses OnPropertyChanged, so a change to
        /// the slot, mode, enabled cells, IsOverly flags, screen counts or pixel sizes triggers a
        /// full UpdateScreenWall rebuild, but only once the control has been initialised.
        /// </summary>
        public static readonly DependencyProperty SlotIDProperty =
            DependencyProperty.Register("SlotID", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(-1, OnPropertyChanged));
        public static readonly DependencyProperty MaxSlotIDProperty =
            DependencyProperty.Register("MaxSlotID", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(-1, OnPropertyChanged));
        public static readonly DependencyProperty IsSingleModeProperty =
            DependencyProperty.Register("IsSingleMode", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty EnabledWallItemOneProperty =
        DependencyProperty.Register("EnabledWallItemOne", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty EnabledWallItemTwoProperty =
            DependencyProperty.Register("EnabledWallItemTwo", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty EnabledWallItemThreeProperty =
            DependencyProperty.Register("EnabledWallItemThree", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty EnabledWallItemFourProperty =
            DependencyProperty.Register("EnabledWallItemFour", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty IsOverlyOneProperty =
            DependencyProperty.Register("IsOverlyOne", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty IsOverlyTwoProperty =
            DependencyProperty.Register("IsOverlyTwo", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty IsOverlyThreeProperty =
            DependencyProperty.Register("IsOverlyThree", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty IsOverlyFourProperty =
            DependencyProperty.Register("IsOverlyFour", typeof(bool), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(false, OnPropertyChanged));
        public static readonly DependencyProperty HorizontalNumberProperty =
            DependencyProperty.Register("HorizontalNumber", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(0, OnPropertyChanged));
        public static readonly DependencyProperty VerticalNumberProperty =
            DependencyProperty.Register("VerticalNumber", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(0, OnPropertyChanged));
        /// <summary>
        /// No default is given for HorizontalPixel and VerticalPixel, so they start at the int
        /// default of 0; until both are set, TotalWidth or TotalHeight is 0 and both wall builders
        /// return before touching the grid.
        /// </summary>
        public static readonly DependencyProperty HorizontalPixelProperty =
            DependencyProperty.Register("HorizontalPixel", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(OnPropertyChanged));
        public static readonly DependencyProperty VerticalPixelProperty =
            DependencyProperty.Register("VerticalPixel", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(OnPropertyChanged));
        /// <summary>
        /// Holds the signal the user picked; it has no change callback, and while it is null the
        /// mouse-down and mouse-move handlers ignore dragging, so no window can be drawn.
        /// </summary>
        public static readonly DependencyProperty CurrentSignalInfoProperty =
            DependencyProperty.Register("CurrentSignalInfo", typeof(Models.SignalListItem), typeof(ScreenWallSignal), new UIPropertyMetadata(null));        
        /// <summary>
        /// SplitCount defaults to 1 and has its own callback, which pushes the value to the
        /// existing background cells instead of rebuilding the wall.
        /// </summary>
        public static readonly DependencyProperty SplitCountProperty =
            DependencyProperty.Register("SplitCount", typeof(int), typeof(ScreenWallSignal), new FrameworkPropertyMetadata(1, OnSplitCountPropertyChanged));

        #endregion
        /*逻辑卡_槽位号_窗口对象Dictionary*/
        private Dictionary<int, ScreenWindowSignalItem> WindowIDItemMapping = new Dictionary<int, ScreenWindowSignalItem>();
        /// <summary>
        /// Set by the first InitScreenWall run; before that, UpdateScreenWall checks this flag and
        /// does nothing, so property changes made before Loaded are picked up only by the initial
        /// build.
        /// </summary>
        private bool IsInit = false;//判断是否这次是第一次初始化
        /// <summary>
        /// One logger shared by all instances; InitOrUpdateScreenWindows and MouseDragOpenWindow
        /// log caught exceptions through it.
        /// </summary>
        private static EvdeVex.Common.LoggerManager.ValtanoLogger logger = new EvdeVex.Common.LoggerManager.ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public RatioType ScreenRatioType;//屏幕长宽比类型
        /// <summary>
        /// Both drag points are in Root coordinates; EndPoint is clamped to Root's actual size
        /// during the move, while StartPoint is kept exactly as pressed.
        /// </summary>
        private Point StartPoint = new Point();//鼠标拉动起始点（相对当前Root）
        private Point EndPoint = new Point();//鼠标拉动终点（相对当前Root）
        private double screenProportion;//屏幕比例
        /// <summary>
        /// TotalWidth and TotalHeight are the wall size in source pixels (screen count times
        /// per-screen pixels); MouseDragOpenWindow divides them by the control's actual size to
        /// turn mouse positions into wall pixels.
        /// </summary>
        public double TotalWidth;//大屏总宽度
        public double TotalHeight;//大屏总高度
        /// <summary>
        /// Top-left corner of the rubber band in Root coordinates, taken as the smaller of the
        /// start and end values on each axis.
        /// </summary>
        private double RectLeft = 0;
        private double RectTop = 0;
        /// <summary>
        /// Created on the first mouse move of a drag and set back to null on button up; the
        /// button-up handler uses its being non-null to tell a drag from a plain click.
        /// </summary>
        private Shape RubberBand;
        #region 属性定义
        /// <summary>
        /// 当前板卡槽位ID
        /// 做窗口相对关系映射，决定Zindex区间
        /// </summary>
        public int SlotID
        {
            get { return (int)GetValue(SlotIDProperty); }
            set { SetValue(SlotIDProperty, value); }
        }
        /// <summary>
        /// 最大槽位ID值
        /// </summary>
        public int MaxSlotID
        {
            get { return (int)GetValue(MaxSlotIDProperty); }
            set { SetValue(MaxSlotIDProperty, value); }
        }
        /// <summary>
        /// 当前是否为单卡模式
        /// </summary>
        public bool IsSingleMode
        {
            get { return (bool)GetValue(IsSingleModeProperty); }
            set { SetValue(IsSingleModeProperty, value); }
        }
        /// <summary>
        /// 大屏单元块是否启用(客户可开放或者禁用单元块）
        /// </summary>
        public bool EnabledWallItemOne
        {
            get { return (bool)GetValue(EnabledWallItemOneProperty); }
            set { SetValue(EnabledWallItemOneProperty, value); }
        }
        public bool EnabledWallItemTwo
        {
            get { return (bool)GetValue(EnabledWallItemTwoProperty); }
            set { SetValue(EnabledWallItemTwoProperty, value); }
        }
        public bool EnabledWallItemThree
        {
            get { return (bool)GetValue(EnabledWallItemThreeProperty); }
            set { SetValue(EnabledWallItemThreeProperty, value); }
        }
        public bool EnabledWallItemFour
        {
            get { return (bool)GetValue(EnabledWallItemFourProperty); }
            set { SetValue(EnabledWallItemFourProperty, value); }
        }
        /// <summary>
        /// 是否过扫描
        /// </summary>
        public bool IsOverlyOne
        {
            get { return (bool)GetValue(IsOverlyOneProperty); }
            set { SetValue(IsOverlyOneProperty, value); }
        }
        public bool IsOverlyTwo
        {
            get { return (bool)GetValue(IsOverlyTwoProperty); }
            set { SetValue(IsOverlyTwoProperty, value); }
        }
        public bool IsOverlyThree
        {
            get { return (bool)GetValue(IsOverlyThreeProperty); }
            set { SetValue(IsOverlyThreeProperty, value); }
        }
        public bool IsOverlyFour
        {
            get { return (bool)GetValue(IsOverlyFourProperty); }
            set { SetValue(IsOverlyFourProperty, value); }
        }
        /// <summary>
        /// 水平屏幕数量
        /// </summary>
        public int HorizontalNumber
        {
            get { return (int)GetValue(HorizontalNumberProperty); }
            set { SetValue(HorizontalNumberProperty, value); }
        }
        /// <summary>
        /// 垂直屏幕数量
        /// </summary>
        public int VerticalNumber
        {
            get { return (int)GetValue(VerticalNumberProperty); }
            set { SetValue(VerticalNumberProperty, value); }
        }
        /// <summary>
        /// 水平像素
        /// </summary>
        public int HorizontalPixel
        {
            get { return (int)GetValue(HorizontalPixelProperty); }
            set { SetValue(HorizontalPixelProperty, value); }
        }
        /// <summary>
        /// 垂直像素
        /// </summary>
        public int VerticalPixel
        {
            get { return (int)GetValue(VerticalPixelProperty); }
            set { SetValue(VerticalPixelProperty, value); }
        }
        /// <summary>
        /// 当前选中的信号源大小（如果为物理信号源，则长宽会已经在相应对象里设置好）在界面上的位置
        /// 子通道需要自主设置
        /// </summary>
        public Models.SignalListItem CurrentSignalInfo
        {
            get { return (Models.SignalListItem)GetValue(CurrentSignalInfoProperty); }
            set { SetValue(CurrentSignalInfoProperty, value); }
        }
        /// <summary>
        /// 分屏大小
        /// </summary>
        public int SplitCount
        {
            get { return (int)GetValue(SplitCountProperty); }
            set { SetValue(SplitCountProperty, value); }
        }
        /// <summary>
        /// Casts the sender and asks for a full rebuild; UpdateScreenWall itself does nothing until
        /// the Loaded handler has initialised the control.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as ScreenWallSignal).UpdateScreenWall();
        }
        /// <summary>
        /// Only the background cells receive the new count; window items and the disabled-cell
        /// overlay are left as they are.
        /// </summary>
        private static void OnSplitCountPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj as ScreenWallSignal != null)
            {
                (obj as ScreenWallSignal).UpdateScreenSplitCount();
            }
        }
        //比例属性
        public double ScreenProportion
        {
            get
            {
                return screenProportion;
            }
            // Setting the proportion does not rebuild the grid; it only asks each mapped window
            // item to recompute its margin, under the same lock used when windows are added.
            set
            {
                screenProportion = value;
                this.Visual_UpdateScreenWindowsPosition();
            }
        }
        #endregion
        public ScreenWallSignal()
        {
            InitializeComponent();
        }

        #region 初始化大屏
        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is re-added to a
        /// visual tree; the IsInit guard inside InitScreenWall keeps later events from rebuilding
        /// the wall.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitScreenWall();
        }
        /// <summary>
        /// 初始化大屏幕界面
        /// </summary>
        private void InitScreenWall()
        {
            // IsInit is set before the size check, so even if a count or pixel size is still 0
            // here, later property changes take the UpdateScreenWall path and build the wall then.
            if (IsInit == false)
            {
                IsInit = true;
                //大屏总宽度
                this.TotalWidth = HorizontalNumber * HorizontalPixel;                //大屏总高度
                this.TotalHeight = VerticalNumber * VerticalPixel;
                // Example: 2 screens across at 1920 pixels gives TotalWidth 3840; a 0 in any
                // factor makes the product 0 and stops the build with the old children left in
                // place.
                if (TotalHeight == 0 || TotalWidth == 0)
                {
                    return;
                }
                //清空缓存字典
                this.WindowIDItemMapping.Clear();
                // Clearing Root.Children also drops every window item, so the mapping is emptied
                // with it to keep the two in step; the disabled-cell overlay lives in
                // UnabledBorderGrid and is rebuilt separately afterwards, before the windows are
                // re-created.
                Root.Children.Clear();
                //初始化大屏rowdefine和columndefine
                Root.ColumnDefinitions.Clear();
                Root.RowDefinitions.Clear();
                // One column per screen across and one row per screen down, each with the default
                // star size, so Root's space is shared evenly between the screens.
                for (int i = 0; i < HorizontalNumber; i++)
                {
                    ColumnDefinition column = new ColumnDefinition();
                    Root.ColumnDefinitions.Add(column);
                }
                for (int i = 0; i < VerticalNumber; i++)
                {
                    RowDefinition row = new RowDefinition();
                    Root.RowDefinitions.Add(row);
                    for (int j = 0; j < HorizontalNumber; j++)
                    {
                        //大屏背景块,分组显示
                        ScreenBackSignalItem wallItem = new ScreenBackSignalItem(this, i, j, SlotID * 4, this.SlotID);
                        wallItem.UpdateSplitCount(SplitCount);
                        Root.Children.Add(wallItem);
                        wallItem.SetValue(Grid.RowProperty, i);
                        wallItem.SetValue(Grid.ColumnProperty, j);
                    }
                }
                //初始化大屏不可编辑屏幕网络
                this.InitUnalbedWall();
                //初始化大屏窗口
                this.InitOrUpdateScreenWindows();
            }
        }
        /// <summary>
        /// 更新大屏幕界面
        /// </summary>
        private void UpdateScreenWall()
        {
            // Repeats the InitScreenWall build step for step, but only after initialisation; each
            // call discards and re-creates every cell and window item, so window ZIndex values are
            // reassigned from the order of the store's list.
            if (IsInit == true)
            {
                //大屏总宽度
                this.TotalWidth = HorizontalNumber * HorizontalPixel;                //大屏总高度
                this.TotalHeight = VerticalNumber * VerticalPixel;
                if (TotalWidth == 0 || TotalHeight == 0)
                {
                    return;
                }
                //清空缓存字典
                this.WindowIDItemMapping.Clear();
                Root.Children.Clear();
                //初始化大屏rowdefine和columndefine
                Root.ColumnDefinitions.Clear();
                Root.RowDefinitions.Clear();
                for (int i = 0; i < HorizontalNumber; i++)
                {
                    ColumnDefinition column = new ColumnDefinition();
                    Root.ColumnDefinitions.Add(column);
                }
                for (int i = 0; i < VerticalNumber; i++)
                {
                    RowDefinition row = new RowDefinition();
                    Root.RowDefinitions.Add(row);
                    for (int j = 0; j < HorizontalNumber; j++)
                    {
                        //大屏背景块,分组显示
                        ScreenBackSignalItem wallItem = new ScreenBackSignalItem(this, i, j, SlotID * 4, this.SlotID);
                        wallItem.UpdateSplitCount(SplitCount);
                        Root.Children.Add(wallItem);
                        wallItem.SetValue(Grid.RowProperty, i);
                        wallItem.SetValue(Grid.ColumnProperty, j);
                    }
                }
                //初始化大屏不可编辑屏幕网络
                this.InitUnalbedWall();
                //初始化大屏窗口
                this.InitOrUpdateScreenWindows();
            }
        }
        /// <summary>
        /// 初始化不可编辑的屏幕
        /// </summary>
        private void InitUnalbedWall()
        {
            // The overlay grid is emptied unconditionally, so when all four enable flags are true
            // the method ends with no overlay at all.
            this.UnabledBorderGrid.Children.Clear();
            this.UnabledBorderGrid.ColumnDefinitions.Clear();
            this.UnabledBorderGrid.RowDefinitions.Clear();
            //当存在不可用的屏幕时，才去绘制，否则不画
            if (EnabledWallItemOne == false || EnabledWallItemTwo == false || EnabledWallItemThree == false || EnabledWallItemFour == false)
            {
                for (int i = 0; i < HorizontalNumber; i++)
                {
                    ColumnDefinition column = new ColumnDefinition();
                    this.UnabledBorderGrid.ColumnDefinitions.Add(column);
                }
                for (int i = 0; i < VerticalNumber; i++)
                {
                    RowDefinition row = new RowDefinition();
                    this.UnabledBorderGrid.RowDefinitions.Add(row);
                    for (int j = 0; j < HorizontalNumber; j++)
                    {
                        // Cells are numbered row by row: in a 2 by 2 wall, row 1 column 0 gives
                        // 1*2+0 = 2 and reads EnabledWallItemThree. Only numbers 0 to 3 have a
                        // flag; any other cell keeps false and so gets a border whenever the
                        // overlay is drawn.
                        int curGroupId = i * HorizontalNumber + j;
                        bool curScreenSimpleEnabled = false;
                        switch (curGroupId)
                        {
                            case 0:
                                curScreenSimpleEnabled = EnabledWallItemOne;
                                break;
                            case 1:
                                curScreenSimpleEnabled = EnabledWallItemTwo;
                                break;
                            case 2:
                                curScreenSimpleEnabled = EnabledWallItemThree;
                                break;
                            case 3:
                                curScreenSimpleEnabled = EnabledWallItemFour;
                                break;
                            default:
                                break;
                        }
                        //当前容器未启用，画上BORDER代表可以隔离
                        if (curScreenSimpleEnabled == false)
                        {
                            ScreenUnableBorder unableBorder = new ScreenUnableBorder();
                            this.UnabledBorderGrid.Children.Add(unableBorder);
                            unableBorder.SetValue(Grid.RowProperty, i);
                            unableBorder.SetValue(Grid.ColumnProperty, j);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 初始化大屏窗口
        /// 刷新当前板卡下的分窗口
        /// </summary>
        private void InitOrUpdateScreenWindows()
        {
            try
            {
                // When the shared store has no entry for this slot nothing happens, so the window
                // items already cleared by the caller stay absent.
                if (EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList.ContainsKey(this.SlotID))
                {
                    // Removes any window items still in Root and empties the mapping before
                    // re-adding from the store list.
                    this.ClearScreenWindowItem();
                    List<EvdeVex.Common.Models.InputCardWinInfo> windowInfoList = EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList[this.SlotID];
                    foreach (EvdeVex.Common.Models.InputCardWinInfo winInfo in windowInfoList)
                    {
                        // A later entry whose ID has already been added is skipped, so each window
                        // ID maps to one item.
                        if (!WindowIDItemMapping.ContainsKey(winInfo.ID))
                        {
                            // Items are added in list order and each gets the next ZIndex for its
                            // slot, so with one slot the list order becomes the stacking order
                            // from bottom to top: the first entry gets the base, the second base
                            // plus one, and so on.
                            this.AddScreenWindowItem(winInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception while rebuilding is logged and swallowed, leaving whatever items
                // were added before it.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 屏幕分栏
        private void UpdateScreenSplitCount()
        {
            foreach (var item in this.Root.Children)
            {
                if (item is ScreenBackSignalItem)
                {
                    (item as ScreenBackSignalItem).UpdateSplitCount(SplitCount);
                }
            }
        }
        #endregion

        /// <summary>
        /// 新建一个屏幕窗口
        /// </summary>
        /// <param name="winInfo"></param>
        private void AddScreenWindowItem(EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            // A null winInfo or an ID already shown is ignored. The ZIndex written back into
            // winInfo is the slot base plus the number of that slot's items already mapped, which
            // places it at the top of that slot's stack.
            if (winInfo != null && !this.WindowIDItemMapping.ContainsKey(winInfo.ID))
            {
                winInfo.ZIndex = GetNewOpenZindex(winInfo.SlotID);
                bool isLockForStack = false;
                try
                {
                    // The mapping doubles as the lock object, shared with
                    // Visual_UpdateScreenWindowsPosition and ModifyWindowParamResponse; lockTaken
                    // is passed by ref so the finally block exits the monitor only if it was
                    // actually entered.
                    Monitor.Enter(this.WindowIDItemMapping, ref isLockForStack);

                    ScreenWindowSignalItem item;
                    bool is4KCard = false;
                    // A window whose SlotID differs from this control's SlotID is flagged through
                    // is4KCard when its item is built.
                    if (winInfo.SlotID != this.SlotID)
                    {
                        //4K卡板卡
                        is4KCard = true;
                    }
                    //复制信号源到元素大屏中，需改参数及相应事件绑定
                    item = new ScreenWindowSignalItem(this, winInfo, this.IsSingleMode, is4KCard);
                    // The item's close, modify and z-order requests are routed to this control's
                    // request methods, which only raise the public events; this control's own
                    // state changes only when the matching response method is called.
                    item.CloseWindowItemEvent += new ScreenWindowSignalItem.CloseWindowItemHandler(this.CloseWindowRequest);
                    item.ModifyWindowItemParameterEvent += new ScreenWindowSignalItem.ModifyWindowItemParameterHandler(this.ModifyWinParamRequest);
                    item.ModifyWindowItemZIndexEvent += new ScreenWindowSignalItem.ModifyWindowItemZIndexHandler(this.ModifyWinZIndexRequest);
                    this.Root.Children.Add(item);
                    // Each window spans all rows and columns, so it is not tied to one screen
                    // cell; Panel.SetZIndex orders it against the background cells and other
                    // windows in Root.
                    Grid.SetColumnSpan(item, HorizontalNumber);
                    Grid.SetRowSpan(item, VerticalNumber);
                    Panel.SetZIndex(item, winInfo.ZIndex);
                    this.WindowIDItemMapping.Add(winInfo.ID, item);
                }
                finally
                {
                    if (isLockForStack)
                        Monitor.Exit(this.WindowIDItemMapping);
                }
            }
        }
        /// <summary>
        /// 清除所有窗口
        /// </summary>
        private void ClearScreenWindowItem()
        {
            // Only items recorded in the mapping are taken out of Root; background cells and the
            // overlay grid stay.
            foreach (var item in this.WindowIDItemMapping.Values)
            {
                this.Root.Children.Remove(item);
            }
            this.WindowIDItemMapping.Clear();
        }
        /// <summary>
        /// 移除一个窗口
        /// </summary>
        /// <param name="winInfo"></param>
        private void RemoveScreenWindowItem(EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            // A null winInfo or an ID with no item is ignored.
            if (winInfo != null && this.WindowIDItemMapping.ContainsKey(winInfo.ID))
            {
                ScreenWindowSignalItem removeItem = this.WindowIDItemMapping[winInfo.ID];
                // The removed item's ZIndex is read before removal so that the same-slot windows
                // above it can close the gap.
                int curZindex = removeItem.GetZIndex();
                this.Root.Children.Remove(removeItem);
                this.WindowIDItemMapping.Remove(winInfo.ID);
                //若当前zindex比某个窗口ZIndex大，相应某个窗口ZIndex需减一
                int newZindex = 0;
                // Example: a slot stack at B, B+1, B+2, B+3 where the window at B+1 closes; the
                // ones at B+2 and B+3 drop to B+1 and B+2, and windows of other slots are
                // untouched. Both the item's own value and Panel.ZIndex are updated.
                foreach (var windowItem in this.WindowIDItemMapping.Values)
                {
                    if (winInfo.SlotID == windowItem.SlotID)
                    {
                        newZindex = windowItem.GetZIndex();
                        if (newZindex > curZindex)
                        {
                            newZindex--;
                            windowItem.SetZIndex(newZindex);
                            Panel.SetZIndex(windowItem, newZindex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取新窗口的Zindex排列索引
        /// </summary>
        private int GetNewOpenZindex(int slotID)
        {
            //每张卡单独区间，按槽位号从Zindex最大值依次往下划分
            int newIndex = EvdeVex.Common.DefineKeys.AthenaIIScreenManagerDefineKeys.ScreenWindowLayerMaxValue - slotID * EvdeVex.Common.DefineKeys.AthenaIIScreenManagerDefineKeys.ScreenWindowSingleCardMaxValue;
            // The slot base is ScreenWindowLayerMaxValue minus slotID times
            // ScreenWindowSingleCardMaxValue, giving each slot its own band. Counting this slot's
            // mapped items then yields base plus count; with base B and three items already shown
            // the new window gets B+3.
            foreach (var windowItem in this.WindowIDItemMapping.Values)
            {
                if (windowItem.SlotID == slotID)
                {
                    newIndex++;
                }
            }
            return newIndex;
        }
        /// <summary>
        /// 把当前点击的窗口移至最上层
        /// </summary>
        private void SetScreenWindowItemToTop(int winID)
        {
            // The -1 values are passed on when winID is unknown, and ModifyWindowListZindex then
            // skips the store; otherwise the clicked window's new ZIndex is copied into its store
            // entry.
            int modifySlotID = -1;
            int zindex = -1;
            if (winID >= 0 && this.WindowIDItemMapping.ContainsKey(winID))
            {
                ScreenWindowSignalItem curItem = this.WindowIDItemMapping[winID];
                int curZindex = curItem.GetZIndex();
                int newIndex = curZindex;//设置移除置顶后的新Index，必然为当前卡窗口数
                int windowIndex = -1;
                // Every same-slot window above the clicked one drops by one, and the highest value
                // seen becomes the clicked window's ZIndex. Example: in stack B..B+3, clicking B+1
                // moves B+2 and B+3 to B+1 and B+2 and puts the clicked window at B+3. A window
                // already on top has nothing above it and keeps its value.
                foreach (var windowItem in this.WindowIDItemMapping.Values)
                {
                    if (windowItem.SlotID == curItem.SlotID)
                    {
                        windowIndex = windowItem.GetZIndex();
                        if (windowIndex > curZindex)
                        {
                            if (newIndex < windowIndex)
                            {
                                newIndex = windowIndex;
                            }
                            windowIndex--;
                            windowItem.SetZIndex(windowIndex);
                            Panel.SetZIndex(windowItem, windowIndex);
                        }
                    }
                }
                curItem.SetZIndex(newIndex);
                Panel.SetZIndex(curItem, newIndex);
                modifySlotID = curItem.SlotID;
                zindex = newIndex;
            }
            this.ModifyWindowListZindex(modifySlotID, winID, zindex);
        }
        /// <summary>
        /// 把当前点击的窗口移至最下层
        /// </summary>
        private void SetScreenWindowItemToBottom(int winID)
        {
            int modifySlotID = -1;
            int zindex = -1;
            if (winID >= 0 && this.WindowIDItemMapping.ContainsKey(winID))
            {
                ScreenWindowSignalItem curItem = this.WindowIDItemMapping[winID];
                int curZindex = curItem.GetZIndex();
                int newIndex = curZindex;//设置移至底层后的新Index，为当前卡窗口中最小值
                int windowIndex = -1;
                // The lowest same-slot ZIndex is taken from values read before they change, and
                // each window below the clicked one moves up by one. Example: in stack B..B+3,
                // clicking B+2 moves B and B+1 to B+1 and B+2, and the clicked window takes B. A
                // window already at the bottom keeps its value.
                foreach (var windowItem in this.WindowIDItemMapping.Values)
                {
                    if (windowItem.SlotID == curItem.SlotID)
                    {
                        windowIndex = windowItem.GetZIndex();
                        if (newIndex > windowIndex)
                        {
                            newIndex = windowIndex;
                        }

                        if (windowIndex < curZindex)
                        {
                            if (newIndex > windowIndex)
                            {
                                newIndex = windowIndex;
                            }
                            windowIndex++;
                            windowItem.SetZIndex(windowIndex);
                            Panel.SetZIndex(windowItem, windowIndex);
                        }
                    }
                }
                curItem.SetZIndex(newIndex);
                Panel.SetZIndex(curItem, newIndex);
                zindex = newIndex;
                modifySlotID = curItem.SlotID;
            }
            this.ModifyWindowListZindex(modifySlotID, winID, zindex);
        }
        /// <summary>
        /// 把当前点击的窗口往上提一层
        /// </summary>
        private void SetScreenWindowItemToUp(int winID)
        {
            int modifySlotID = -1;
            int zindex = -1;
            if (winID >= 0 && this.WindowIDItemMapping.ContainsKey(winID))
            {
                ScreenWindowSignalItem curItem = this.WindowIDItemMapping[winID];
                int count = 0;
                foreach (var windowItem in this.WindowIDItemMapping.Values)
                {
                    if (windowItem.SlotID == curItem.SlotID)
                    {
                        count++;
                    }
                }
                int curZindex = curItem.GetZIndex();
                int newIndex = curZindex;
                // The top of this slot's band is the base plus the slot's window count minus one,
                // e.g. B+3 for four windows; a window already there returns at once, so the shared
                // store is not rewritten either.
                if (curZindex >= (EvdeVex.Common.DefineKeys.AthenaIIScreenManagerDefineKeys.ScreenWindowLayerMaxValue - curItem.SlotID * EvdeVex.Common.DefineKeys.AthenaIIScreenManagerDefineKeys.ScreenWindowSingleCardMaxValue + (count - 1)))
                {
                    return;
                }
                else
                {
                    //相应把上一层窗口Index减一
                    int windowIndex = -1;
                    // Swaps with the same-slot window sitting exactly one above: clicking B+1 in
                    // B..B+3 puts that neighbour at B+1 and this window at B+2. If no window holds
                    // curZindex+1, newIndex stays unchanged and the store receives the same value.
                    foreach (var windowItem in this.WindowIDItemMapping.Values)
                    {
                        if (windowItem.SlotID == curItem.SlotID)
                        {
                            windowIndex = windowItem.GetZIndex();
                            if (windowIndex == curZindex + 1)
                            {
                                newIndex = curZindex + 1;
                                windowItem.SetZIndex(curZindex);
                                Panel.SetZIndex(windowItem, curZindex);
                                break;
                            }
                        }
                    }
                    curItem.SetZIndex(newIndex);
                    Panel.SetZIndex(curItem, newIndex);
                    zindex = newIndex;
                    modifySlotID = curItem.SlotID;
                }
            }
            this.ModifyWindowListZindex(modifySlotID, winID, zindex);
        }
        /// <summary>
        /// 把当前点击的窗口往下层一层
        /// </summary>
        private void SetScreenWindowItemToDown(int winID)
        {
            int modifySlotID = -1;
            int zindex = -1;
            if (winID >= 0 && this.WindowIDItemMapping.ContainsKey(winID))
            {
                ScreenWindowSignalItem curItem = this.WindowIDItemMapping[winID];
                int curZindex = curItem.GetZIndex();
                int newIndex = curZindex;
                // The slot base is the lowest ZIndex this slot's band starts from, so a window at
                // or below it cannot go further down and the method returns without touching the
                // store.
                int lastIndexBound = EvdeVex.Common.DefineKeys.AthenaIIScreenManagerDefineKeys.ScreenWindowLayerMaxValue - curItem.SlotID * EvdeVex.Common.DefineKeys.AthenaIIScreenManagerDefineKeys.ScreenWindowSingleCardMaxValue;
                if (curZindex <= lastIndexBound)
                {
                    return;
                }
                else
                {
                    int windowIndex = -1;
                    // Swaps with the same-slot window exactly one below, e.g. the windows at B+2
                    // and B+1 trade places; if no window holds curZindex-1 the clicked one keeps
                    // its value.
                    foreach (var windowItem in this.WindowIDItemMapping.Values)
                    {
                        if (windowItem.SlotID == curItem.SlotID)
                        {
                            windowIndex = windowItem.GetZIndex();
                            if (windowIndex == curZindex - 1)
                            {
                                newIndex = curZindex - 1;
                                windowItem.SetZIndex(curZindex);
                                Panel.SetZIndex(windowItem, curZindex);
                                break;
                            }
                        }
                    }
                    curItem.SetZIndex(newIndex);
                    Panel.SetZIndex(curItem, newIndex);
                    zindex = newIndex;
                    modifySlotID = curItem.SlotID;
                }
            }
            this.ModifyWindowListZindex(modifySlotID, winID, zindex);
        }

        //鼠标画框
        private void Root_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //未选中区域和信号源则不响应鼠标事件
            if (this.CurrentSignalInfo == null)
            {
                return;
            }
            // Capturing the mouse on Root keeps move and button-up events arriving even if the
            // pointer leaves the control during the drag; the start point is recorded only when no
            // capture is already active.
            if (!this.Root.IsMouseCaptured)
            {
                //获取到相对Rootgird的点
                StartPoint = e.GetPosition(this.Root);
                this.Root.CaptureMouse();
            }
        }
        private void Root_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only while Root holds the capture, which starts with a left-button press
            // made while a signal is selected.
            if (this.Root.IsMouseCaptured)
            {
                if (this.CurrentSignalInfo == null)
                {
                    return;
                }
                EndPoint = e.GetPosition(this.Root);
                // The rubber band is created on the first move, spans the whole grid and is
                // aligned top-left so that its Margin alone positions it; ZIndex 2001 sets its
                // stacking among Root's children.
                if (this.RubberBand == null)
                {
                    this.RubberBand = new Rectangle
                    {
                        Stroke = Brushes.LightGreen,
                        StrokeDashArray = new DoubleCollection(new double[] { 4, 2 })
                    };
                    this.Root.Children.Add(RubberBand);
                    Grid.SetColumnSpan(RubberBand, HorizontalNumber);
                    Grid.SetRowSpan(RubberBand, VerticalNumber);
                    Panel.SetZIndex(RubberBand, 2001);
                    this.RubberBand.HorizontalAlignment = HorizontalAlignment.Left;
                    this.RubberBand.VerticalAlignment = VerticalAlignment.Top;
                }
                //限制矩形宽高(避免超出grid区域)
                EndPoint.X = Math.Max(0, Math.Min(e.GetPosition(this.Root).X, Root.ActualWidth));
                EndPoint.Y = Math.Max(0, Math.Min(e.GetPosition(this.Root).Y, Root.ActualHeight));
                // Width and height are the absolute differences, and the corner is the smaller
                // coordinate on each axis, so dragging up or left works like dragging down and
                // right. Example: start (300,200) and end (100,50) give a 200 by 150 band with its
                // corner at (100,50).
                var left = Math.Abs(StartPoint.X - EndPoint.X);
                var top = Math.Abs(StartPoint.Y - EndPoint.Y);
                RectLeft = Math.Min(StartPoint.X, EndPoint.X);
                RectTop = Math.Min(StartPoint.Y, EndPoint.Y);
                this.RubberBand.Width = left;
                this.RubberBand.Height = top;
                this.RubberBand.Margin = new Thickness(RectLeft, RectTop, 0, 0);
            }
        }
        private void Root_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A non-null rubber band means the mouse moved after the press; a plain click only
            // releases the capture and opens nothing.
            if (this.RubberBand != null)
            {
                this.Root.Children.Remove(this.RubberBand);
                this.RubberBand = null;
                this.Root.ReleaseMouseCapture();
                //画出的矩形大小
                MouseDragOpenWindow();
            }
            else
            {
                this.Root.ReleaseMouseCapture();
            }
        }
        /// <summary>
        /// 鼠标拉动打开窗口
        /// </summary>
        private void MouseDragOpenWindow()
        {
            try
            {
                // The drag must span at least 16 units across and 9 down in Root coordinates;
                // anything smaller opens no window.
                if (Math.Abs(EndPoint.Y - StartPoint.Y) >= 9 && Math.Abs(EndPoint.X - StartPoint.X) >= 16)
                {
                    // The selected signal must also exist in the shared SignalInfoList, whose
                    // entry supplies the source ID, slot, start offsets and, for physical
                    // channels, the size.
                    if (CurrentSignalInfo != null && EvdeVex.Core.Datas.AthenaIIData.SignalInfoList.ContainsKey(CurrentSignalInfo.ID))
                    {
                        EvdeVex.Common.Models.SignalInfo signalInfo = EvdeVex.Core.Datas.AthenaIIData.SignalInfoList[CurrentSignalInfo.ID];
                        EvdeVex.Common.Models.InputCardWinInfo winInfo = new EvdeVex.Common.Models.InputCardWinInfo();

                        winInfo.ID = 0;     //添加窗口默认为0，由大卡给窗口分配ID
                        //作画起始点和最终点在拉近该Item中的位置
                        double dragStartPoint_X = StartPoint.X * (TotalWidth / this.ActualWidth);
                        double dragStartPoint_Y = StartPoint.Y * (TotalHeight / this.ActualHeight);
                        int singleRowStart = 0; //当前窗口所在屏幕行首
                        int singleColumnStart = 0; //当前窗口所在屏幕列首
                        int singleRowEnd = (int)TotalWidth - 1;  //当前窗口所在屏幕行末
                        int singleColumnEnd = (int)TotalHeight - 1; //当前窗口所在屏幕列尾
                        //简单计算起始点所在目标屏幕
                        for (int i = 0; i < HorizontalNumber; i++)
                        {
                            if (dragStartPoint_X >= i * HorizontalPixel && dragStartPoint_X < (i + 1) * HorizontalPixel)
                            {
                                singleRowStart = i * HorizontalPixel;
                                singleRowEnd = (i + 1) * HorizontalPixel - 1;
                                break;
                            }
                        }
                        for (int j = 0; j < VerticalNumber; j++)
                        {
                            if (dragStartPoint_Y >= j * VerticalPixel && dragStartPoint_Y < (j + 1) * VerticalPixel)
                            {
                                singleColumnStart = j * VerticalPixel;
                                singleColumnEnd = (j + 1) * VerticalPixel - 1;
                                break;
                            }
                        }

                        // The corners are clipped to the screen holding the start point. Example:
                        // two 1920 by 1080 screens across give 3840 by 1080, and a 960 by 270
                        // control gives a scale of 4. A drag from (100,50) to (600,200) starts at
                        // pixel (400,200) on screen 0, so X0 = 400, Y0 = 200, X1 = min(1919, 2400)
                        // = 1919 and Y1 = min(1079, 800) = 800.
                        winInfo.X0 = Math.Max(singleRowStart, Math.Floor(Math.Min(EndPoint.X, StartPoint.X) * (TotalWidth / this.ActualWidth)));         //鼠标点写入目标窗口的X0
                        winInfo.Y0 = Math.Max(singleColumnStart, Math.Floor(Math.Min(EndPoint.Y, StartPoint.Y) * (TotalHeight / this.ActualHeight)));       //鼠标点写入目标窗口的Y0
                        winInfo.X1 = Math.Min(singleRowEnd, Math.Floor(Math.Max(EndPoint.X, StartPoint.X) * (TotalWidth / this.ActualWidth)));             //鼠标点写入目标窗口的X1
                        winInfo.Y1 = Math.Min(singleColumnEnd, Math.Floor(Math.Max(EndPoint.Y, StartPoint.Y) * (TotalHeight / this.ActualHeight)));           //鼠标点写入目标窗口的Y1

                        winInfo.SourceInfo.ID = signalInfo.ID;
                        // The window's SlotID comes from the signal, while the open event reports
                        // this control's SlotID alongside it.
                        winInfo.SlotID = signalInfo.SlotID;
                        winInfo.SourceInfo.HStart = signalInfo.HStart;
                        winInfo.SourceInfo.VStart = signalInfo.VStart;

                        if (CurrentSignalInfo.IsSubChannel)
                        {
                            //子通道信号源为拉动大小
                            winInfo.SourceInfo.HSize = 0;
                            winInfo.SourceInfo.VSize = 0;
                        }
                        else
                        {
                            //物理通道信号源为信号源大小
                            winInfo.SourceInfo.HSize = signalInfo.HSize;
                            winInfo.SourceInfo.VSize = signalInfo.VSize;
                        }

                        // Only a request is raised here; the window item appears when
                        // OpenNewWindowResponse is called with the result.
                        this.OpenNewWindowRequest(winInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions while building the request are logged and swallowed.
                logger.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 当屏幕比例或大小变动时，刷新各个子窗口位置大小
        /// </summary>
        private void Visual_UpdateScreenWindowsPosition()
        {
            // Holding the mapping lock keeps this loop from overlapping AddScreenWindowItem or
            // ModifyWindowParamResponse, which take the same lock.
            bool isLockForStack = false;
            try
            {
                Monitor.Enter(this.WindowIDItemMapping, ref isLockForStack);
                foreach (ScreenWindowSignalItem winItem in this.WindowIDItemMapping.Values)
                {
                    winItem.UpdateWindowMargin();
                }
            }
            finally
            {
                if (isLockForStack)
                    Monitor.Exit(this.WindowIDItemMapping);
            }
        }

        #region 工作线程
        //窗口打开请求事件
        public delegate void OpenNewWindowHandler(EvdeVex.Common.Models.InputCardWinInfo winInfo, int SlotID);
        /// <summary>
        /// These events are this control's only outward channel; the Response methods further down
        /// are the entry points that change the visuals and the shared store.
        /// </summary>
        public event OpenNewWindowHandler OpenNewWindowEvent;
        //窗口关闭请求事件
        public delegate void CloseWindowHandler(int winID);
        public event CloseWindowHandler CloseWindowEvent;
        //窗口修改参数请求事件
        public delegate void ModifyWinParamHandler(EvdeVex.Common.Models.InputCardWinInfo winInfo);
        public event ModifyWinParamHandler ModifyWinParamEvent;
        //窗口Zindex请求事件
        public delegate void ModifyWinZIndexHandler(int winID, string indexCmd);
        public event ModifyWinZIndexHandler ModifyWinZIndexEvent;
        //添加窗口请求
        public void OpenNewWindowRequest(EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            // A null winInfo or no subscriber drops the request without any effect.
            if (winInfo != null && this.OpenNewWindowEvent != null)
            {
                this.OpenNewWindowEvent(winInfo, this.SlotID);
            }
        }
        //移除窗口请求
        public void CloseWindowRequest(int winID)
        {
            // Negative window IDs are not forwarded.
            if (winID >= 0 && this.CloseWindowEvent != null)
            {
                this.CloseWindowEvent(winID);
            }
        }
        //修改窗口参数请求（移动、放大）后
        public void ModifyWinParamRequest(EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            if (winInfo != null && this.ModifyWinParamEvent != null)
            {
                this.ModifyWinParamEvent(winInfo);
            }
        }
        //修改层级请求（上移、下移、移至顶层、移至底层）
        public void ModifyWinZIndexRequest(int winID, string indexCmd)
        {
            // indexCmd is passed through unchanged; ModifyWindowZIndexResponse acts on the strings
            // top, bottom, up and down.
            if (winID >= 0 && this.ModifyWinZIndexEvent != null)
            {
                this.ModifyWinZIndexEvent(winID, indexCmd);
            }
        }
        #endregion
        #region 逻辑线程
        /// <summary>
        /// 收到大屏处理器发出的，添加窗口响应
        /// </summary>
        public void OpenNewWindowResponse(EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            // The window is appended to its slot's list in the shared store, creating that list
            // when it is missing, before the visual item is added with the next ZIndex of its
            // slot.
            if (EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList.ContainsKey(winInfo.SlotID))
            {
                EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList[winInfo.SlotID].Add(winInfo);
            }
            else
            {
                List<EvdeVex.Common.Models.InputCardWinInfo> arrayList = new List<EvdeVex.Common.Models.InputCardWinInfo>();
                arrayList.Add(winInfo);
                EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList.Add(winInfo.SlotID, arrayList);
            }
            this.AddScreenWindowItem(winInfo);
        }
        /// <summary>
        /// 关闭某个具体窗口资源处理
        /// </summary>
        public void CloseWindowResponse(EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            // The visual item is removed first, which closes the ZIndex gap among the slot's
            // remaining items; then the first store entry with the same ID is removed from its
            // slot list.
            this.RemoveScreenWindowItem(winInfo);
            if (EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList.ContainsKey(winInfo.SlotID))
            {
                EvdeVex.Common.Models.InputCardWinInfo finder = null;
                List<EvdeVex.Common.Models.InputCardWinInfo> arrayList = EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList[winInfo.SlotID];
                foreach (EvdeVex.Common.Models.InputCardWinInfo winItem in arrayList)
                {
                    if (winItem.ID == winInfo.ID)
                    {
                        finder = winItem;
                        break;
                    }
                }
                if (finder != null)
                {
                    arrayList.Remove(finder);
                }
            }
        }
        /// <summary>
        /// 修改参数成功应答
        /// </summary>
        public void ModifyWindowParamResponse(bool isSuccess, bool isSynchronization, EvdeVex.Common.Models.InputCardWinInfo winInfo)
        {
            bool isLockForStack = false;
            try
            {
                Monitor.Enter(this.WindowIDItemMapping, ref isLockForStack);
                // The item with this ID receives the reply under the mapping lock; an unknown ID
                // is skipped there, but the store is still updated below.
                if (this.WindowIDItemMapping.ContainsKey(winInfo.ID))
                {
                    ScreenWindowSignalItem modifyItem = this.WindowIDItemMapping[winInfo.ID];
                    modifyItem.ModifyWindowParamResponse(isSuccess, isSynchronization, winInfo);
                }
            }
            finally
            {
                if (isLockForStack)
                    Monitor.Exit(this.WindowIDItemMapping);
            }
            //同步修改数据列表中的位置
            if (EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList.ContainsKey(winInfo.SlotID))
            {
                // Only the four corner coordinates of the first store entry with this ID are
                // copied; other fields of that entry stay as they were.
                EvdeVex.Common.Models.InputCardWinInfo finder = null;
                List<EvdeVex.Common.Models.InputCardWinInfo> arrayList = EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList[winInfo.SlotID];
                foreach (EvdeVex.Common.Models.InputCardWinInfo winItem in arrayList)
                {
                    if (winItem.ID == winInfo.ID)
                    {
                        finder = winItem;
                        break;
                    }
                }
                if (finder != null)
                {
                    finder.X0 = winInfo.X0;
                    finder.Y0 = winInfo.Y0;
                    finder.X1 = winInfo.X1;
                    finder.Y1 = winInfo.Y1;
                }
            }
        }
        /// <summary>
        /// 修改ZIndex成功应答
        /// </summary>
        public void ModifyWindowZIndexResponse(int winID, string cmd)
        {
            // Any command other than the four literals is ignored; each branch rewrites the visual
            // ZIndex values and then the store entry of the moved window.
            switch (cmd)
            {
                case "top":
                    this.SetScreenWindowItemToTop(winID);
                    break;
                case "bottom":
                    this.SetScreenWindowItemToBottom(winID);
                    break;
                case "up":
                    this.SetScreenWindowItemToUp(winID);
                    break;
                case "down":
                    this.SetScreenWindowItemToDown(winID);
                    break;
            }
        }
        /// <summary>
        /// 修改数据列表中Zindex
        /// </summary>
        /// <param name="slotID">要修改的槽位号</param>
        /// <param name="winID">窗口ID</param>
        /// <param name="zindex">修改后Zindex值</param>
        private void ModifyWindowListZindex(int slotID, int winID, int zindex)
        {
            // Negative slot or ZIndex values are the markers the move methods send for an unknown
            // window or an early return path, so nothing is written; otherwise the first entry
            // with winID in that slot's list takes the new ZIndex.
            if (zindex >= 0 && slotID >= 0)
            {
                if (EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList.ContainsKey(slotID))
                {
                    EvdeVex.Common.Models.InputCardWinInfo finder = null;
                    List<EvdeVex.Common.Models.InputCardWinInfo> arrayList = EvdeVex.Core.Datas.AthenaIIData.SlotIDCascadeWindowItemsList[slotID];
                    foreach (EvdeVex.Common.Models.InputCardWinInfo winItem in arrayList)
                    {
                        if (winItem.ID == winID)
                        {
                            finder = winItem;
                            break;
                        }
                    }
                    if (finder != null)
                    {
                        finder.ZIndex = zindex;
                    }
                }
            }
        }
        #endregion
    }
}
