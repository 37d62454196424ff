/*
 * Shows one output tile on an Apollo screen wall and routes the user's actions to its parent wall.
 * The constructor fills a view model from an ApolloOutputInfo and binds it. Dropping a
 * SignalListItem, closing the tile or picking a menu entry sends the tile's output ID to the
 * parent wall. The wall sends state back through the public Update methods: split layout, logical
 * ID, names, resolution and preview frames. A preview frame is drawn only when preview is on and
 * the frame's channel matches the tile's current LogicalID.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ApolloScreenBackItem.xaml 的交互逻辑
    /// </summary>
    public partial class ApolloScreenBackItem : UserControl
    {
        /// <summary>
        /// One logger for the whole class, typed by the declaring class.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private ApolloScreenWall ParentWall;
        /// <summary>
        /// Created at field initialisation, so it already exists when the constructor calls Init on
        /// it.
        /// </summary>
        ApolloScreenBackItemViewModel viewModel = new ApolloScreenBackItemViewModel();

        /// <summary>
        /// The parameterless constructor leaves ParentWall null and the view model uninitialised,
        /// which is why every handler checks ParentWall before using it.
        /// </summary>
        private ApolloScreenBackItem()
        {
            InitializeComponent();
        }

        public ApolloScreenBackItem(ApolloScreenWall parentWall, ApolloOutputInfo info)
        {
            ParentWall = parentWall;
            InitializeComponent();

            // Init assigns LogicalID through its setter, which looks the signal up in
            // AthenaIIData.SignalInfoList to fill the channel text.
            viewModel.Init(info);
            this.DataContext = viewModel;

        }

        /// <summary>
        /// Only a drag that carries a SignalListItem lights the border; any other drag leaves it as
        /// it was.
        /// </summary>
        private void ScreenItemBorder_DragEnter_1(object sender, DragEventArgs e)
        {
            //将输出窗口的背景边框设置为高亮
            SignalListItem signalinfo = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
            if (signalinfo != null)
            {
                viewModel.DropEnterBorderBackColor = "#FF33F5C9";
            }
        }

        /// <summary>
        /// Clears the highlight without checking the drag data, so a highlight from an earlier
        /// DragEnter never stays on.
        /// </summary>
        private void ScreenItemBorder_DragLeave_1(object sender, DragEventArgs e)
        {
            //取消输出窗口背景边框高亮显示
            viewModel.DropEnterBorderBackColor = "Transparent";
        }

        /// <summary>
        /// The highlight is cleared first, so the border resets even when the signal lookup fails
        /// or throws. Exceptions are logged and not rethrown.
        /// </summary>
        private void ScreenItemBorder_Drop_1(object sender, DragEventArgs e)
        {
            try
            {
                //取消输出窗口背景边框高亮显示
                viewModel.DropEnterBorderBackColor = "Transparent";

                //调用应用该窗口的接口去设置分配信号
                SignalListItem signalinfo = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
                // A dropped item whose ID is not in the global signal list is ignored silently.
                if (signalinfo != null && AthenaIIData.SignalInfoList.ContainsKey(signalinfo.ID))
                {
                    SignalInfo signal = AthenaIIData.SignalInfoList[signalinfo.ID];
                    if (ParentWall != null)
                    {
                        // Sends the tile's output ID (viewModel.ID) together with the signal ID.
                        // The tile's LogicalID is not changed here; it changes when the wall calls
                        // UpdateLogicalID.
                        ParentWall.SetLogicalRequest(viewModel.ID, signal.ID);
                    }
                }
            }
            catch (Exception exp)
            {
                logger.Error(exp.Message, exp);
            }
        }

        /// <summary>
        /// A count of 1 hides all three split overlays, and each count from 2 to 4 shows exactly
        /// one of them. Any other count leaves the current visibilities unchanged.
        /// </summary>
        public void UpdateSplitCount(int count)
        {
            switch (count)
            {
                case 1:
                    viewModel.TwoSplitVisible = Visibility.Collapsed;
                    viewModel.ThreeSplitVisible = Visibility.Collapsed;
                    viewModel.FourSplitVisible = Visibility.Collapsed;
                    break;
                case 2:
                    viewModel.TwoSplitVisible = Visibility.Visible;
                    viewModel.ThreeSplitVisible = Visibility.Collapsed;
                    viewModel.FourSplitVisible = Visibility.Collapsed;
                    break;
                case 3:
                    viewModel.TwoSplitVisible = Visibility.Collapsed;
                    viewModel.ThreeSplitVisible = Visibility.Visible;
                    viewModel.FourSplitVisible = Visibility.Collapsed;
                    break;
                case 4:
                    viewModel.TwoSplitVisible = Visibility.Collapsed;
                    viewModel.ThreeSplitVisible = Visibility.Collapsed;
                    viewModel.FourSplitVisible = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Goes through the LogicalID setter, so ChannelID, ChannelName and the signal border are
        /// refreshed, and the image is cleared when the ID is negative.
        /// </summary>
        public void UpdateLogicalID(int logicalID)
        {
            viewModel.LogicalID = logicalID;
        }

        /// <summary>
        /// Reruns the LogicalID setter so ChannelName is read again from the signal list after a
        /// rename. Only the tile showing that logical ID reacts. The temporary -1 also clears
        /// ImageData, so the tile stays blank until the next preview frame arrives.
        /// </summary>
        public void UpdateLogicalName(int logicalID)
        {
            if (viewModel.LogicalID == logicalID)
            {
                viewModel.LogicalID = -1;
                viewModel.LogicalID = logicalID;
            }
        }

        /// <summary>
        /// Changes only the shown text; the wall is not told.
        /// </summary>
        public void ModifyChannelName(string name)
        {
            viewModel.NumText = name;
        }

        /// <summary>
        /// For example, hor 1920 and ver 1080 give "1920x1080". The doubles use default formatting,
        /// so 1920.5 would print as "1920.5".
        /// </summary>
        public void UpdatePix(double hor, double ver)
        {
            viewModel.PixText = string.Format("{0}x{1}", hor, ver);
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWall != null)
            {
                // Asks for logical ID -1 for this output, the same value the view model treats as
                // no signal.
                ParentWall.SetLogicalRequest(viewModel.ID, -1);
            }
        }

        /// <summary>
        /// 弹出设置像素窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_pix_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWall != null)
            {
                ParentWall.SetPixelMenuRequest(viewModel.ID);
            }
        }

        /// <summary>
        /// Can be called on every tile with any channel's frame, because frames whose channelID
        /// differs from LogicalID are ignored. When the frame has the same width and height as the
        /// current bitmap, the pixels are written in place. Otherwise a new bitmap is made; for
        /// example, a 1280x720 frame after a 1920x1080 one replaces the bitmap.
        /// </summary>
        public void UpdateWindowImage(int channelID, int width, int height, byte[] data, int stride, double dpix, double dpiy, PixelFormat format, BitmapPalette palette)
        {
            try
            {
                // With preview off, the old frame is dropped so the tile does not keep showing a
                // stale picture.
                if (!AthenaIIService.IsPreview)
                {
                    viewModel.ImageData = null;
                    return;
                }

                if (viewModel.LogicalID == channelID)
                {
                    if (viewModel.ImageData != null && viewModel.ImageData.Width == width && viewModel.ImageData.Height == height)
                    {
                        // The rectangle covers the whole bitmap at offset 0, so data must hold at
                        // least height rows of stride bytes.
                        viewModel.ImageData.WritePixels(new Int32Rect(0, 0, width, height), data, stride, 0);
                    }
                    else
                    {
                        viewModel.ImageData = new WriteableBitmap(width, height, dpix, dpiy, format, palette);
                        viewModel.ImageData.WritePixels(new Int32Rect(0, 0, width, height), data, stride, 0);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Setting ImageData raises PropertyChanged, so the bound image empties.
        /// </summary>
        public void ClearWindowImage()
        {
            try
            {
                viewModel.ImageData = null;
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }

        }

        private void modifyName_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWall != null)
            {
                // Sends the output ID and the current display text to the wall.
                ParentWall.ModifyChannelName(viewModel.ID, viewModel.NumText);
            }
        }

        private void stillPic_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWall != null)
            {
                // Sends only the output ID; the still picture itself is handled by the wall.
                ParentWall.StillPic(viewModel.ID);
            }
        }
    }
}
