/*
 * Hosts one OSDWinItem inside the Root panel and keeps it in step with dependency properties for
 * pixel size, colors, transparency, motion and window geometry. The child is built once, on the
 * first Loaded event, from the property values current at that moment. Before that, the change
 * callbacks do nothing because UpdatePosition and UpdateImageSource check IsInit. After it, a
 * change to ImageDescribe refreshes the child's image, and a change to any other dependency
 * property, or a new ScreenProportion, recomputes the child's margin. Position changes reported by
 * the child are re-raised through this control's own event. A preview timer, started and stopped
 * from outside, queues periodic margin updates with a direction and speed onto the application
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common;
using EvdeVex.Common.LoggerManager;
using System.Threading;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// OSDScreenWall.xaml 的交互逻辑
    /// </summary>
    public partial class OSDScreenWall : UserControl
    {
        /// <summary>
        /// 日志器.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
               
        /// <summary>
        /// 修改窗口绑定事件.
        /// </summary>
        public event ModifyWinItemPositonHandler ModifyWinItemPositonEvent;

        /// <summary>
        /// delegate 字段属性.
        /// </summary>
        public delegate void ModifyWinItemPositonHandler(int left, int top);

        /// <summary>
        /// 水平像素点数.
        /// </summary>
        public int HorizontalPixel
        {
            get { return (int)GetValue(HorizontalPixelProperty); }
            set { SetValue(HorizontalPixelProperty, value); }
        }
        /// <summary>
        /// Registered with the shared OnPropertyChanged callback, as is every property here except
        /// ImageDescribe, so a new value triggers a margin recalculation once the child exists.
        /// </summary>
        public static readonly DependencyProperty HorizontalPixelProperty = DependencyProperty.Register("HorizontalPixel", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 垂直像素点数.
        /// </summary>
        public int VerticalPixel
        {
            get { return (int)GetValue(VerticalPixelProperty); }
            set { SetValue(VerticalPixelProperty, value); }
        }
        public static readonly DependencyProperty VerticalPixelProperty = DependencyProperty.Register("VerticalPixel", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 图片字符串.
        /// </summary>
        public string ImageDescribe
        {
            get { return (string)GetValue(ImageDescribeProperty); }
            set { SetValue(ImageDescribeProperty, value); }
        }
        /// <summary>
        /// Uses OnDescPropertyChanged rather than OnPropertyChanged, so a new value reloads the
        /// child's image instead of repositioning it.
        /// </summary>
        public static readonly DependencyProperty ImageDescribeProperty = DependencyProperty.Register("ImageDescribe", typeof(string), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnDescPropertyChanged));

        /// <summary>
        /// 字体颜色.
        /// </summary>
        public string ForeColor
        {
            get { return (string)GetValue(ForeColorProperty); }
            set { SetValue(ForeColorProperty, value); }
        }
        public static readonly DependencyProperty ForeColorProperty = DependencyProperty.Register("ForeColor", typeof(string), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 显示背景色.
        /// </summary>
        public string BackColor
        {
            get { return (string)GetValue(BackColorProperty); }
            set { SetValue(BackColorProperty, value); }
        }
        public static readonly DependencyProperty BackColorProperty = DependencyProperty.Register("BackColor", typeof(string), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 是否透明.
        /// </summary>
        public bool IsTtrans
        {
            get { return (bool)GetValue(IsTtransProperty); }
            set { SetValue(IsTtransProperty, value); }
        }
        public static readonly DependencyProperty IsTtransProperty = DependencyProperty.Register("IsTtrans", typeof(bool), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 移动步进.
        /// </summary>
        public int MoveStep
        {
            get { return (int)GetValue(MoveStepProperty); }
            set { SetValue(MoveStepProperty, value); }
        }
        public static readonly DependencyProperty MoveStepProperty = DependencyProperty.Register("MoveStep", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 移动速度.
        /// </summary>
        public int Rate
        {
            get { return (int)GetValue(RateProperty); }
            set { SetValue(RateProperty, value); }
        }
        public static readonly DependencyProperty RateProperty = DependencyProperty.Register("Rate", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 窗口宽.
        /// </summary>
        public int WinWidth
        {
            get { return (int)GetValue(WinWidthProperty); }
            set { SetValue(WinWidthProperty, value); }
        }
        public static readonly DependencyProperty WinWidthProperty = DependencyProperty.Register("WinWidth", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 窗口高.
        /// </summary>
        public int WinHeight
        {
            get { return (int)GetValue(WinHeightProperty); }
            set { SetValue(WinHeightProperty, value); }
        }
        public static readonly DependencyProperty WinHeightProperty = DependencyProperty.Register("WinHeight", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 窗口左边距.
        /// </summary>
        public int WinLeft
        {
            get { return (int)GetValue(WinLeftProperty); }
            set { SetValue(WinLeftProperty, value); }
        }
        public static readonly DependencyProperty WinLeftProperty = DependencyProperty.Register("WinLeft", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// 窗口上边距.
        /// </summary>
        public int WinTop
        {
            get { return (int)GetValue(WinTopProperty); }
            set { SetValue(WinTopProperty, value); }
        }
        public static readonly DependencyProperty WinTopProperty = DependencyProperty.Register("WinTop", typeof(int), typeof(OSDScreenWall), new FrameworkPropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Recomputes the child's margin; because UpdatePosition checks IsInit, values set before
        /// the first Loaded event are only picked up when the child is built.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as OSDScreenWall).UpdatePosition();
        }

        /// <summary>
        /// Routes ImageDescribe changes to the child's image refresh, which is skipped until the
        /// control has loaded.
        /// </summary>
        private static void OnDescPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as OSDScreenWall).UpdateImageSource();
        }

        /// <summary>
        /// 是否初始化.
        /// </summary>
        private bool IsInit = false;

        /// <summary>
        /// 屏幕比例.
        /// </summary>
        private double screenProportion = 0;

        /// <summary>
        /// 屏幕比例.
        /// </summary>
        public double ScreenProportion
        {
            get
            {
                return this.screenProportion;
            }
            set
            {
                this.screenProportion = value;
                // Refreshes the child's margin at once; this path checks only that the child
                // exists, which in practice means Loaded has already run.
                this.Visual_UpdateScreenWindowsPosition();
            }
        }

        /// <summary>
        /// 屏幕的宽高比状态, 比如 4:3的屏幕或者是 19:9的屏幕.
        /// </summary>
        public RatioType ScreenRatioType = RatioType.NULL;
                
        public OSDScreenWall()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The IsInit guard means the child is built on the first Loaded event only; later Loaded
        /// events keep the same child and its event subscription, so the handler is never attached
        /// twice.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsInit)
            {
                this.IsInit = true;

                // Removes any existing children so the created item is the only child of Root.
                this.Root.Children.Clear();
                // Text colors, transparency and image source are read from the properties at this
                // moment, and the item also receives a reference to this control.
                this.WinItem = new OSDWinItem(this.ImageDescribe, this.ForeColor, this.BackColor, this.IsTtrans, this);                    
                // Width and height are copied only here; later WinWidth or WinHeight changes go
                // through UpdatePosition, which calls UpdateWindowMargin but does not reassign
                // Width or Height.
                this.WinItem.Width = this.WinWidth;
                this.WinItem.Height = this.WinHeight;
                // Routing the child's position event through WinItem_ModifyWinItemPositonEvent
                // lets outside code subscribe to this control rather than to the private child.
                this.WinItem.ModifyWinItemPositonEvent += WinItem_ModifyWinItemPositonEvent;
                this.WinItem.UpdateWindowMargin();
                this.Root.Children.Add(this.WinItem);
            }
        }

        /// <summary>
        /// Public entry used by the property callbacks; before Loaded both checks fail and the call
        /// does nothing.
        /// </summary>
        public void UpdatePosition()
        {
            if (this.IsInit)
            {
                if (this.WinItem != null)
                {
                    this.WinItem.UpdateWindowMargin();
                }
            }
        }

        public void UpdateImageSource()
        {
            if (this.IsInit)
            {
                if (this.WinItem != null)
                {
                    this.WinItem.UpdateImageSource();
                }
            }
        }

        /// <summary>
        /// Null until the first Loaded event assigns it; it is not replaced afterwards.
        /// </summary>
        private OSDWinItem WinItem;

        /// <summary>
        /// Checks only for the child, not IsInit; the two agree because the child is assigned right
        /// after IsInit is set.
        /// </summary>
        private void Visual_UpdateScreenWindowsPosition()
        {
            if (this.WinItem != null)
            {
                this.WinItem.UpdateWindowMargin();
            }
        }

        /// <summary>
        /// Passes the child's left and top through unchanged; with no subscribers the null check
        /// turns the call into a no-op.
        /// </summary>
        private void WinItem_ModifyWinItemPositonEvent(int left, int top)
        {
            if (this.ModifyWinItemPositonEvent != null)
            {
                this.ModifyWinItemPositonEvent(left, top);
            }
        }

        /// <summary>
        /// -1 together with speed 0 is the stopped state, also written back by StopPreviewOSD.
        /// </summary>
        private int PreviewDirection = -1;
        private int PreviewSpeed = 0;

        /// <summary>
        /// At most one timer is kept, held here so it can be disposed when preview restarts or
        /// stops.
        /// </summary>
        private Timer previewTimer = null;

        /// <summary>
        /// Ticks about every 17 ms, roughly 60 per second, on a thread-pool timer; a timer that is
        /// still running is disposed before being replaced.
        /// </summary>
        public void StartPreviewOSD(int direction, int speed)
        {            
            // Direction and speed are stored before the timer is created, because with a due time
            // of 0 the first callback can run at once and reads these fields.
            this.PreviewDirection = direction;
            this.PreviewSpeed = speed;
            if (this.previewTimer != null) this.previewTimer.Dispose();
            this.previewTimer = new Timer(RunPreview, null, 0, 17);
        }

        public void StopPreviewOSD()
        {
            // Restores the values a new instance starts with.
            this.PreviewDirection = -1;
            this.PreviewSpeed = 0;
            if (this.previewTimer != null)
            {
                // Disposing and clearing the field lets a later StartPreviewOSD create a new timer
                // and makes a second stop harmless.
                this.previewTimer.Dispose();
                this.previewTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread on each tick, so the UI work is queued to the application
        /// dispatcher with BeginInvoke; direction and speed are read when the queued action runs,
        /// not when the tick fired.
        /// </summary>
        private void RunPreview(object sender)
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Uses the two-argument overload of UpdateWindowMargin, which takes the preview
                // direction and speed.
                this.WinItem.UpdateWindowMargin(this.PreviewDirection, this.PreviewSpeed);
            }));
        }
    }
}
