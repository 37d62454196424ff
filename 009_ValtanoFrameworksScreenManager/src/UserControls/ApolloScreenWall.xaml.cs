/*
 * Shows a grid of tiles, one per output, and passes requests and replies between those tiles and
 * the host. Changing the size properties or replacing OutputMapping rebuilds the grid through
 * InitScreenWall. Changing SplitCount only updates the tiles already shown. The constructor
 * subscribes to static events on AthenaIIData and on two page view models. Their handlers move the
 * work onto the application dispatcher and send it to the tiles held in PhysicalIDItemMapping.
 * Those static events keep this instance referenced, and keep sending it updates, until Clear
 * removes the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Threading;

using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.ViewModels;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.Models;
using System.Windows.Media.Effects;


namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ApolloScreenWall.xaml 的交互逻辑
    /// </summary>
    public partial class ApolloScreenWall : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to -1. Its change callback has an empty body, so changing ID does not rebuild
        /// the grid.
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register(
                                                                "ID",
                                                                typeof(int),
                                                                typeof(ApolloScreenWall),
                                                                new FrameworkPropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged)));

        public int ID
        {
            get
            {
                return (int)GetValue(IDProperty);

            }
            set
            {
                SetValue(IDProperty, value);
            }
        }

        /// <summary>
        /// Column count. Each change runs InitScreenWall through OnSizePropertyChanged. The default
        /// of 0 creates no columns.
        /// </summary>
        public static readonly DependencyProperty HorizontalNumberProperty = DependencyProperty.Register(
                                                                        "HorizontalNumber",
                                                                        typeof(int),
                                                                        typeof(ApolloScreenWall),
                                                                        new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnSizePropertyChanged)));

        public int HorizontalNumber
        {
            get
            {
                return (int)GetValue(HorizontalNumberProperty);
            }
            set
            {
                SetValue(HorizontalNumberProperty, value);
            }
        }

        /// <summary>
        /// Row count. Changes rebuild the grid the same way as HorizontalNumber. Tiles are placed
        /// by counting columns, so this value sets only how many row definitions exist.
        /// </summary>
        public static readonly DependencyProperty VerticalNumberProperty = DependencyProperty.Register(
                                                                         "VerticalNumber",
                                                                         typeof(int),
                                                                         typeof(ApolloScreenWall),
                                                                            new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnSizePropertyChanged)));

        public int VerticalNumber
        {
            get
            {
                return (int)GetValue(VerticalNumberProperty);
            }
            set
            {
                SetValue(VerticalNumberProperty, value);
            }
        }

        /// <summary>
        /// No default is given, so it starts at 0 for int. InitScreenWall returns early until this
        /// is positive.
        /// </summary>
        public static readonly DependencyProperty HorizontalPixelProperty = DependencyProperty.Register(
                                                                         "HorizontalPixel",
                                                                         typeof(int),
                                                                         typeof(ApolloScreenWall),
                                                                        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSizePropertyChanged)));

        public int HorizontalPixel
        {
            get
            {
                return (int)GetValue(HorizontalPixelProperty);
            }
            set
            {
                SetValue(HorizontalPixelProperty, value);
            }
        }

        /// <summary>
        /// Also starts at 0, and also blocks the rebuild until it is positive. Every row uses it as
        /// the same star weight.
        /// </summary>
        public static readonly DependencyProperty VerticalPixelProperty = DependencyProperty.Register(
                                                                         "VerticalPixel",
                                                                         typeof(int),
                                                                         typeof(ApolloScreenWall),
                                                                        new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSizePropertyChanged)));

        public int VerticalPixel
        {
            get
            {
                return (int)GetValue(VerticalPixelProperty);
            }
            set
            {
                SetValue(VerticalPixelProperty, value);
            }
        }

        public static readonly DependencyProperty CurrentSignalInfoProperty = DependencyProperty.Register(
                                                                                "CurrentSignalInfo",
                                                                                typeof(SignalListItem),
                                                                                typeof(ApolloScreenWall),
                                                                                new UIPropertyMetadata(null));

        public SignalListItem CurrentSignalInfo
        {
            get { return (SignalListItem)GetValue(CurrentSignalInfoProperty); }
            set { SetValue(CurrentSignalInfoProperty, value); }
        }

        /// <summary>
        /// Defaults to 1. A change updates the existing tiles in place without rebuilding. Tiles
        /// created later read it in InitScreenWall.
        /// </summary>
        public static readonly DependencyProperty SplitCountProperty = DependencyProperty.Register(
                                                                                "SplitCount",
                                                                                typeof(int),
                                                                                typeof(ApolloScreenWall),
                                                                                new FrameworkPropertyMetadata(1, new PropertyChangedCallback(OnSplitCountPropertyChanged)));

        public int SplitCount
        {
            get { return (int)GetValue(SplitCountProperty); }
            set { SetValue(SplitCountProperty, value); }
        }

        /// <summary>
        /// Tiles are placed in the order this dictionary enumerates its values. Only assigning a
        /// new dictionary fires the callback. Editing entries in place, as the Response methods
        /// below do, does not rebuild the grid.
        /// </summary>
        public static readonly DependencyProperty OutputMappingProperty = DependencyProperty.Register(
                                                                                "OutputMapping",
                                                                                typeof(Dictionary<int,ApolloOutputInfo>),
                                                                                typeof(ApolloScreenWall),
                                                                                new FrameworkPropertyMetadata(new Dictionary<int,ApolloOutputInfo>(), new PropertyChangedCallback(OnSizePropertyChanged)));

        public Dictionary<int, ApolloOutputInfo> OutputMapping
        {
            get { return (Dictionary<int,ApolloOutputInfo>)GetValue(OutputMappingProperty); }
            set { SetValue(OutputMappingProperty, value); }
        }

        #endregion


        #region Property

        public RatioType ScreenRatioType;

        public double ScreenProportion
        {
            get { return screenProportion; }
            set {
                screenProportion = value;
                Visual_UpdateScreenWindowsPosition();
            }
        }
        #endregion


        #region Event
        /// <summary>
        /// Each handler's first argument is the physical output ID of the tile that made the
        /// request.
        /// </summary>
        public delegate void SetLogicalHandler(int physicalID, int logicalID);
        public delegate void SetPixelHandler(int physicalID);
        public delegate void SetChannelNameHandler(int physicalID, string name);
        public delegate void SetStillPicHandler(int physicalID);

        /// <summary>
        /// Raised only by the request methods in the others region. The host handles them; the
        /// matching Response methods then apply the results to the tiles.
        /// </summary>
        public event SetLogicalHandler SetLogicalEvent;
        public event SetPixelHandler SetPixelEvent;
        public event SetChannelNameHandler SetChannelNameEvent;
        public event SetStillPicHandler SetStillPicEvent;

        #endregion

        #region Private Field
        //Screen Outputs Physical ID -- Window
        private Dictionary<int, ApolloScreenBackItem> PhysicalIDItemMapping = new Dictionary<int, ApolloScreenBackItem>();

        /// <summary>
        /// Taken by InitScreenWall and by the methods that look up tiles by ID. A rebuild therefore
        /// cannot clear PhysicalIDItemMapping while another thread is walking it.
        /// </summary>
        private object WindowIDItemLocker = new object();

        /// <summary>
        /// This runs in the static initializer, so DeclaringType resolves to ApolloScreenWall and
        /// every instance shares one logger.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        #endregion


        #region Constructor

        /// <summary>
        /// The same image and clear handlers are attached to both ApolloScreenPageViewModel and
        /// ApolloScreenEchoPageViewModel, so either page can push frames to this wall.
        /// </summary>
        public ApolloScreenWall()
        {
            InitializeComponent();

            AthenaIIData.OnNotifyScreenWindowsComplate += new NotifyScreenWindowsComplate(AthenaIIData_OnNotifyScreenWindowsComplate);
            ApolloScreenPageViewModel.OnNotifyWindowImageEvent += new ApolloScreenPageViewModel.NotifyWindowImageHandler(ScreenPageViewModel_OnNotifyWindowImageEvent);
            ApolloScreenPageViewModel.OnNotifyClearWindowImageEvent += new ApolloScreenPageViewModel.NotifyClearWindowImageHandler(ScreenPageViewModel_OnNotifyClearWindowImageEvent);

            ApolloScreenEchoPageViewModel.OnNotifyWindowImageEvent += new ApolloScreenEchoPageViewModel.NotifyWindowImageHandler(ScreenPageViewModel_OnNotifyWindowImageEvent);
            ApolloScreenEchoPageViewModel.OnNotifyClearWindowImageEvent += new ApolloScreenEchoPageViewModel.NotifyClearWindowImageHandler(ScreenPageViewModel_OnNotifyClearWindowImageEvent);
        }

        #endregion
        #region Public

        /// <summary>
        /// Rebuilds the whole grid from OutputMapping, placing tiles row by row. For example, with
        /// HorizontalNumber 3 and five outputs, the tiles land at (0,0), (0,1), (0,2), (1,0) and
        /// (1,1). If HorizontalNumber is 0, n reaches 0 right after every item, so each tile starts
        /// a new row in column 0.
        /// </summary>
        private void InitScreenWall()
        {
            // Several properties set one after another each trigger a rebuild. This guard turns
            // the calls made while the inputs are still incomplete into no-ops.
            if (OutputMapping.Count <= 0 || VerticalPixel <= 0 || HorizontalPixel <= 0)
            {
                return;
            }

            lock (WindowIDItemLocker)
            {
                // The old tiles and the ID map are cleared together, so no ID lookup can reach a
                // tile that is no longer in the grid.
                PhysicalIDItemMapping.Clear();
                Root.Children.Clear();
                Root.ColumnDefinitions.Clear();
                Root.RowDefinitions.Clear();

                for (int i = 0; i < HorizontalNumber; i++)
                {
                    ColumnDefinition colDef = new ColumnDefinition();
                    // Every column gets the same star weight, so the columns always have equal
                    // widths. The value of HorizontalPixel does not change their ratio.
                    colDef.Width = new GridLength(HorizontalPixel, GridUnitType.Star);
                    Root.ColumnDefinitions.Add(colDef);
                }

                for (int j = 0; j < VerticalNumber; j++)
                {
                    RowDefinition rowDef = new RowDefinition();
                    rowDef.Height = new GridLength(VerticalPixel, GridUnitType.Star);
                    Root.RowDefinitions.Add(rowDef);
                }

                int m = 0;
                int n = 0;
                foreach (ApolloOutputInfo item in OutputMapping.Values)
                {
                    ApolloScreenBackItem sscreen = new ApolloScreenBackItem(this, item);
                    // OnSplitCountPropertyChanged reaches only tiles that already exist, so each
                    // new tile gets the current SplitCount here.
                    sscreen.UpdateSplitCount(SplitCount);
                    Root.Children.Add(sscreen);
                    sscreen.SetValue(Grid.RowProperty, m);
                    sscreen.SetValue(Grid.ColumnProperty, n);

                    // If two outputs share an ID, only the first tile is registered. The second is
                    // still drawn but never receives updates sent by ID.
                    if (!PhysicalIDItemMapping.ContainsKey(item.ID))
                    {
                        PhysicalIDItemMapping.Add(item.ID, sscreen);
                    }

                    n++;

                    // Wraps to the next row after HorizontalNumber columns.
                    if (n >= HorizontalNumber)
                    {
                        m++;
                        n = 0;
                    }
                }
            }
        }


        /// <summary>
        /// Detaches this instance from the static events it joined in the constructor. Removing a
        /// freshly created delegate works because delegates compare equal by target and method.
        /// Until this runs, the static events keep the control alive and keep sending it work.
        /// </summary>
        public void Clear()
        {
            AthenaIIData.OnNotifyScreenWindowsComplate -= new NotifyScreenWindowsComplate(AthenaIIData_OnNotifyScreenWindowsComplate);
            ApolloScreenPageViewModel.OnNotifyWindowImageEvent -= new ApolloScreenPageViewModel.NotifyWindowImageHandler(ScreenPageViewModel_OnNotifyWindowImageEvent);
            ApolloScreenPageViewModel.OnNotifyClearWindowImageEvent -= new ApolloScreenPageViewModel.NotifyClearWindowImageHandler(ScreenPageViewModel_OnNotifyClearWindowImageEvent);

            ApolloScreenEchoPageViewModel.OnNotifyWindowImageEvent -= new ApolloScreenEchoPageViewModel.NotifyWindowImageHandler(ScreenPageViewModel_OnNotifyWindowImageEvent);
            ApolloScreenEchoPageViewModel.OnNotifyClearWindowImageEvent -= new ApolloScreenEchoPageViewModel.NotifyClearWindowImageHandler(ScreenPageViewModel_OnNotifyClearWindowImageEvent);
        }
        #endregion

        #region   Private

        /// <summary>
        /// Draws Root at its current layout size and 96 DPI, then passes 192 and 108 to
        /// TwoBitImageHelper and returns the result as bytes. It reads ActualWidth, so call it on
        /// the UI thread after layout has given Root a nonzero size.
        /// </summary>
        public byte[] GetScreenPictrue()
        {
            int renderWidth = (int)Root.ActualWidth;
            int renderHeight = (int)Root.ActualHeight;
            RenderTargetBitmap target = new RenderTargetBitmap(renderWidth, renderHeight, 96, 96, PixelFormats.Default);
            target.Render(Root);
            System.Drawing.Bitmap bitmap = TwoBitImageHelper.ToBitmap(target, 192, 108);

            return BitmapHelper.ToBytes(bitmap);
        }
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Shared by the four size properties and OutputMapping. Any change to one of them triggers
        /// a full rebuild.
        /// </summary>
        private static void OnSizePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ApolloScreenWall wall = obj as ApolloScreenWall;
            wall.InitScreenWall();
        }

        private static void OnSplitCountPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ApolloScreenWall wall = obj as ApolloScreenWall;
            if (wall != null)
            {
                wall.UpdateScreenSplitCount();
            }
        }

        /// <summary>
        /// Passes SplitCount to each child that is a ScreenBackItem. Children of any other type are
        /// skipped.
        /// </summary>
        private void UpdateScreenSplitCount()
        {
            foreach (object item in Root.Children)
            {
                if (item is ScreenBackItem)
                {
                    (item as ScreenBackItem).UpdateSplitCount(SplitCount);
                }
            }
        }

        /// <summary>
        /// Copies each output's physical ID and LogicalID from AthenaIIData into a new dictionary,
        /// outside the lock, and applies it through UpdateLogicalMapping. For example, outputs 1
        /// and 2 with logical IDs 5 and 7 give {1:5, 2:7}. Any exception is logged, and the tiles
        /// keep their previous values.
        /// </summary>
        private void UpdateScreenWindows()
        {
            try
            {
                Dictionary<int, int> idDic = new Dictionary<int, int>();
                foreach (KeyValuePair<int, ApolloOutputInfo> item in AthenaIIData.ApolloOutputIDAndItemInfoMapping)
                {

                    if (!idDic.ContainsKey(item.Key))
                    {
                        idDic.Add(item.Key, item.Value.LogicalID);
                    }
                }
                UpdateLogicalMapping(idDic);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Compares each pair against every registered tile and gives a matching tile its new
        /// logical ID. For example, with {1:5, 9:3} and tiles 1 and 2, tile 1 gets 5, ID 9 is
        /// ignored and tile 2 is unchanged. An exception stops the remaining pairs and is only
        /// logged.
        /// </summary>
        private void UpdateLogicalMapping(Dictionary<int, int> dic)
        {
            try
            {
                lock (WindowIDItemLocker)
                {
                    foreach (KeyValuePair<int, int> idItem in dic)
                    {
                        foreach (KeyValuePair<int, ApolloScreenBackItem> windowItem in PhysicalIDItemMapping)
                        {
                            if (idItem.Key == windowItem.Key)
                            {
                                windowItem.Value.UpdateLogicalID(idItem.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Updates at most one tile: the loop stops at the first matching physical ID. An unknown
        /// ID changes nothing.
        /// </summary>
        private void UpdateOutputPixel(int physicalID, double horPix, double verPix)
        {
            try
            {
                lock (WindowIDItemLocker)
                {
                    foreach (KeyValuePair<int, ApolloScreenBackItem> windowItem in PhysicalIDItemMapping)
                    {
                        if (physicalID == windowItem.Key)
                        {
                            windowItem.Value.UpdatePix(horPix, verPix);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Sends the logical ID to every registered tile rather than one. Each tile's
        /// UpdateLogicalName decides what to do with it.
        /// </summary>
        public void UpdateSignalName(int logicalID)
        {
            try
            {
                lock (WindowIDItemLocker)
                {
                    foreach (KeyValuePair<int, ApolloScreenBackItem> windowItem in PhysicalIDItemMapping)
                    {
                        windowItem.Value.UpdateLogicalName(logicalID);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gives the same frame and channelID to every registered tile; each tile's
        /// UpdateWindowImage decides what applies to it. It runs on the dispatcher, queued by the
        /// image event handler.
        /// </summary>
        private void UpdateScreenWindowsImage(int channelID, int width, int height, byte[] data, int stride, double dpix, double dpiy, PixelFormat format, BitmapPalette palette)
        {
            try
            {
                foreach (KeyValuePair<int, ApolloScreenBackItem> windowItem in PhysicalIDItemMapping)
                {
                    windowItem.Value.UpdateWindowImage(channelID, width, height, data, stride, dpix, dpiy, format, palette);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Asks every registered tile to drop its image. It is reached through the synchronous
        /// Invoke in the clear handler.
        /// </summary>
        private void ClearScreenWindowsImage()
        {
            try
            {
                foreach (KeyValuePair<int, ApolloScreenBackItem> windowItem in PhysicalIDItemMapping)
                {
                    windowItem.Value.ClearWindowImage();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void Visual_UpdateScreenWindowsPosition()
        {
        }

        #endregion
        
        #region others
        /// <summary>
        /// If no handler is attached, the request is silently dropped. The other request methods
        /// below behave the same way.
        /// </summary>
        public void SetLogicalRequest(int physicalID, int logicalID)
        {
            if (SetLogicalEvent != null)
            {
                SetLogicalEvent(physicalID, logicalID);
            }
        }

        public void SetPixelMenuRequest(int physicalID)
        {
            if (SetPixelEvent != null)
            {
                SetPixelEvent(physicalID);
            }
        }

        public void ModifyChannelName(int physicalID, string name)
        {
            if (SetChannelNameEvent != null)
            {
                SetChannelNameEvent(physicalID, name);
            }
        }

        public void StillPic(int physicalID)
        {
            if (SetStillPicEvent != null)
            {
                SetStillPicEvent(physicalID);
            }
        }

        /// <summary>
        /// The entry point the host uses to send back logical mappings. It works exactly like the
        /// internal refresh and takes the same lock.
        /// </summary>
        public void SetLogicalMappingResponse(Dictionary<int, int> dic)
        {
            UpdateLogicalMapping(dic);
        }

        /// <summary>
        /// Renames the tile first, then the matching ApolloOutputInfo in OutputMapping, found by
        /// its ID rather than its key. Because that info object is edited in place, a later rebuild
        /// from OutputMapping starts from the new name without triggering a rebuild now.
        /// </summary>
        public void ModifyChannelNameResponse(int physicalID, string name)
        {
            try
            {
                lock (WindowIDItemLocker)
                {
                    foreach (KeyValuePair<int, ApolloScreenBackItem> windowItem in PhysicalIDItemMapping)
                    {
                        if (physicalID == windowItem.Key)
                        {
                            windowItem.Value.ModifyChannelName(name);
                            break;
                        }
                    }
                }

                foreach (ApolloOutputInfo item in OutputMapping.Values)
                {
                    if (item.ID == physicalID)
                    {
                        item.Name = name;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Updates the tile under the lock, then stores the new pixel values on the matching output
        /// info. The second loop is outside any try, so an exception there reaches the caller.
        /// </summary>
        public void SetOutputPixelResponse(int physicalID, double horizontalPix, double verticalPix)
        {
            UpdateOutputPixel(physicalID, horizontalPix, verticalPix);
            foreach (ApolloOutputInfo item in OutputMapping.Values)
            {
                if (item.ID == physicalID)
                {
                    item.HorizontalPixel = horizontalPix;
                    item.VerticalPixel = verticalPix;
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Queues the refresh on the application dispatcher and returns at once. screenID is not
        /// read, so each subscribed wall refreshes whenever any screen reports completion.
        /// </summary>
        void AthenaIIData_OnNotifyScreenWindowsComplate(int screenID)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateScreenWindows();
            }));
        }

        /// <summary>
        /// Uses BeginInvoke, so the raising thread does not wait; the closure keeps the data array
        /// until the dispatcher runs it. screenID is not read, so every subscribed wall receives
        /// every frame.
        /// </summary>
        void ScreenPageViewModel_OnNotifyWindowImageEvent(int screenID, int channelID, int width, int height, byte[] data, int stride, double dpix, double dpiy, PixelFormat format, BitmapPalette palette)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateScreenWindowsImage(channelID, width, height, data, stride, dpix, dpiy, format, palette);
            }));
        }

        /// <summary>
        /// Unlike the other handlers, this uses the synchronous Invoke, so the raising thread
        /// blocks until the tiles have been cleared.
        /// </summary>
        void ScreenPageViewModel_OnNotifyClearWindowImageEvent(int screenID)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ClearScreenWindowsImage();
            }));
        }

        /// <summary>
        /// Backing field for ScreenProportion. The setter writes it before calling
        /// Visual_UpdateScreenWindowsPosition.
        /// </summary>
        private double screenProportion;
    }
}
