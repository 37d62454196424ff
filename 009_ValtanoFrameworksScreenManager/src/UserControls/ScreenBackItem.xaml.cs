/*
 * Draws one numbered cell of the wall grid behind the windows, and turns a signal dropped on it
 * into a request for a window that exactly covers that cell. The constructor takes the owning wall
 * and the cell's row and column, derives a linear ID from them and binds a ScreenBackItemViewModel
 * that holds the label, the split markers and the drag highlight. Drag events only change that
 * view model's border. The drop reads the wall's grid counts, pixel sizes and gaps, builds a
 * ScreenWinInfo with source cropping taken from AthenaIIData, and hands it to
 * ParentWall.OpenNewWindowRequest. Renames go out through ParentWall.ModifyLogicalName and come
 * back in through UpdateLogicalName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Models;
using System.Reflection;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackItem : UserControl
    {
        /// <summary>
        /// Owning wall. Its grid counts, pixel sizes and gaps are read again on every drop, so the
        /// window geometry follows the wall's settings at drop time.
        /// </summary>
        ScreenWall ParentWall;
        ScreenBackItemViewModel viewModel = new ScreenBackItemViewModel();

        /// <summary>
        /// Zero-based grid position fixed at construction; both the ID and the pixel rectangle
        /// built on drop are derived from it.
        /// </summary>
        int RowNumber;
        int ColumnNumber;
        /// <summary>
        /// 不可显示此类，请使用带参的构造函数
        /// </summary>
        private ScreenBackItem()
        {
            InitializeComponent();
        }
        public ScreenBackItem(ScreenWall parentWall,int rowNum,int colNum,string name)
        {
            ParentWall = parentWall;
            RowNumber = rowNum;
            ColumnNumber = colNum;
            InitializeComponent();

            // The row stride is the column count of whichever mode is active, so IDs run row by
            // row: with 4 columns, row 1 column 2 gets ID 6 and, with no name given, the label
            // "7".
            int hNum = parentWall.HorizontalNumber;
            if (parentWall.VModeEnable)
            {
                hNum = parentWall.HorizontalVNumber;
            }
            viewModel.ID = rowNum * hNum + colNum;
            // A null or empty name falls back to the one-based ID; any other name is shown as
            // given.
            if (string.IsNullOrEmpty(name))
            {
                viewModel.NumText = (viewModel.ID+1).ToString();
            }
            else
            {
                viewModel.NumText = name;
            }
            DataContext = viewModel;
        }

        private void ScreenItemBorder_DragEnter_1(object sender, DragEventArgs e)
        {
            SignalListItem signalItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
            // Only drags carrying a SignalListItem are highlighted; other data leaves the border
            // as it is.
            if (signalItem != null)
            {
                viewModel.DropEnterBorderColor = "#FF00FF00";
                viewModel.DropEnterBorderThickness = "2";
            }
        }

        private void ScreenItemBorder_DragLeave_1(object sender, DragEventArgs e)
        {
            // Restores the view model's initial border values unconditionally, whether or not the
            // drag had been highlighted.
            viewModel.DropEnterBorderColor = "#FF0768C9";
            viewModel.DropEnterBorderThickness = "1";
        }
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Sends this cell's ID and current label to the wall; in this control the label itself
            // changes through UpdateLogicalName.
            ParentWall.ModifyLogicalName(viewModel.ID, viewModel.NumText);
        }

        /// <summary>
        /// 更新当前UI显示的分割模式，1窗口，2窗口，3窗口，4窗口显示模式
        /// </summary>
        /// <param name="count"></param>
        public void UpdateSplitCount(int count)
        {
            // Values other than 1 to 4 match no case and leave all three markers as they were.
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
            }
        }


        /// <summary>
        /// 获取逻辑名后更新画面背景文字
        /// </summary>
        /// <param name="logicalID"></param>
        /// <param name="name"></param>
        public void UpdateLogicalName(int logicalID ,string name)
        {
            // A call for any other ID is ignored, so the same call can be made on every cell and
            // only the matching one changes.
            if (viewModel.ID == logicalID)
            {
                viewModel.NumText = name;
            }
        }

        /// <summary>
        /// 拖拽信号入窗口创建，近通知ScreenPageItem主程序开发新窗口显示出来
        /// </summary>
        private void ScreenItemBorder_Drop_1(object sender, DragEventArgs e)
        {
            try
            {
                // The border is reset here as well as in DragLeave, so it returns to its normal
                // look after a drop.
                viewModel.DropEnterBorderColor = "#FF0768C9";
                viewModel.DropEnterBorderThickness = "1";

                SignalListItem signalItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
                if (signalItem != null)
                {
                    int channelID = signalItem.ID;
                    // For a sub-channel the signal table is keyed by the port ID; the item's own
                    // ID is used further down to pick the sub-area.
                    if (signalItem.IsSubChannel)
                    {
                        channelID = signalItem.PortID;
                    }
                    // A channel that is missing from the table ends the drop without requesting a
                    // window.
                    if (AthenaIIData.SignalInfoList.ContainsKey(channelID))
                    {
                        int hNum = ParentWall.HorizontalNumber;
                        int vNum = ParentWall.VerticalNumber;
                        if(ParentWall.VModeEnable)
                        {
                            hNum = ParentWall.HorizontalVNumber;
                            vNum = ParentWall.VerticalVNumber;
                        }

                        double oneWidth = ParentWall.HorizontalPixel;
                          double oneHeight = ParentWall.VerticalPixel;
                        // In pixel mode the cell size is the total size divided by the grid count;
                        // for example, a total width of 3840 over 2 columns gives 1920 per cell.
                        if (ParentWall.VPixEnable)
                        {
                             oneWidth = ParentWall.HorizontalVTotalPixel/hNum;
                             oneHeight = ParentWall.VerticalVTotalPixel/vNum;
                        }

                        SignalInfo signalInfo = AthenaIIData.SignalInfoList[channelID];

                        ScreenWinInfo info = new ScreenWinInfo();
                        info.ID = 0;
                        // The rectangle is inclusive on both ends: column 1 with 1920-pixel cells
                        // spans X0 1920 to X1 3839.
                        info.X0 = ColumnNumber * oneWidth;
                        info.Y0 = RowNumber * oneHeight;
                        info.X1 = (ColumnNumber + 1) * oneWidth - 1;
                        info.Y1 = (RowNumber + 1) * oneHeight - 1;
                        // Gaps add up for every preceding column or row and shift both edges, so
                        // the size stays one cell. With a gap of 10 the column 1 example moves to
                        // 1930 through 3849. A grid with a single column or row gets no gap.
                        if (ParentWall.HorizontalGap > 0 && hNum >1)
                        {
                            info.X0 = info.X0 + ColumnNumber * ParentWall.HorizontalGap;
                            info.X1 = info.X1 + ColumnNumber * ParentWall.HorizontalGap;
                           
                        }
                        if (ParentWall.VerticalGap > 0 && vNum > 1)
                        {
                            info.Y0 = info.Y0 + RowNumber * ParentWall.VerticalGap;
                            info.Y1 = info.Y1 + RowNumber * ParentWall.VerticalGap;
                        }
                        info.SourceInfo.ID = signalInfo.ID;
                        // Only the sub-entry whose ID equals the dragged item's ID supplies the
                        // crop; if none matches, SubID and the crop fields are not set here.
                        if (signalItem.IsSubChannel)
                        {
                             foreach (var subitem in signalInfo.Subs)
                             {
                                 if (subitem.ID == signalItem.ID)
                                 {
                                     info.SourceInfo.SubID = subitem.ID;
                                     info.SourceInfo.HStart = subitem.HStart;
                                     info.SourceInfo.HSize = subitem.HSize;
                                     info.SourceInfo.VStart = subitem.VStart;
                                     info.SourceInfo.VSize = subitem.VSize;
                                     break;
                                 }

                             }
                        }
                        else
                        {
                            // A whole signal is cropped to the signal's own start and size.
                            info.SourceInfo.HStart = signalInfo.HStart;
                            info.SourceInfo.HSize = signalInfo.HSize;
                            info.SourceInfo.VStart = signalInfo.VStart;
                            info.SourceInfo.VSize = signalInfo.VSize;
                        }

                        // The wall receives the finished description; this control does not create
                        // the window itself.
                        ParentWall.OpenNewWindowRequest(info);

                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception during the drop is logged with its message and is not rethrown out
                // of the drag handler.
                logger.Error(ex.Message, ex);
            }

        }
        /// <summary>
        /// One logger is shared by all instances and is named after the declaring type, found
        /// through reflection.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);


    }
}
