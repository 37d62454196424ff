/*
 * A cell of a signal wall that opens a window when a SignalListItem is dropped onto it. It is
 * built either from a port number or from a row and column; in the second case it numbers itself
 * by grid position and stores a slot ID. On a valid drop it builds an InputCardWinInfo that covers
 * exactly the cell's pixel rectangle, copies the source signal's start offsets and size, and
 * passes it to the parent wall's OpenNewWindowRequest. UpdateSplitCount shows at most one of three
 * split overlays through the view model.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.Models;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackSignalItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackSignalItem : UserControl
    {
        /// <summary>
        /// 日志器.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ScreenWallSignal ParentWall;
        private ScreenBackSignalItemViewModel viewModel = new ScreenBackSignalItemViewModel();

        private int PortNumber = 0;

        private int RowNumber = 0;

        private int ColumnNumber = 0;

        private ScreenBackSignalItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Items built from a port keep row and column 0, so a drop onto them targets the rectangle
        /// of the first cell.
        /// </summary>
        public ScreenBackSignalItem(
            ScreenWallSignal parentWall,
            int port)
        {
            this.ParentWall = parentWall;
            this.PortNumber = port;
            this.InitializeComponent();
            // Shows the one-based port number, so port 0 reads 1.
            this.viewModel.NumText = (port + 1).ToString();
            this.DataContext = this.viewModel;
        }

        public ScreenBackSignalItem(
            ScreenWallSignal parentWall,
            int rowNum,
            int colNum,
            int startID,
            int slotID)
        {
            this.ParentWall = parentWall;
            this.RowNumber = rowNum;
            this.ColumnNumber = colNum;
            this.InitializeComponent();

            this.viewModel.SlotID = slotID;
            // Row-major numbering offset by startID: with HorizontalNumber 4, row 1, column 2 and
            // startID 8, the text is 1*4 + 2 + 1 + 8 = 15.
            this.viewModel.NumText = (rowNum * parentWall.HorizontalNumber + colNum + 1 + startID).ToString();
            this.DataContext = this.viewModel;
        }

        #region 拖放

        private void ScreenItemBorder_DragEnter_1(object sender, System.Windows.DragEventArgs e)
        {
            SignalListItem signalListItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
            if (signalListItem != null)
            {
                this.viewModel.DropEnterBorderColor = "#FF00FF00";
                this.viewModel.DropEnterBorderThickness = "2";
            }
        }

        private void ScreenItemBorder_DragLeave_1(object sender, System.Windows.DragEventArgs e)
        {
            this.viewModel.DropEnterBorderColor = "#FF0768C9";
            this.viewModel.DropEnterBorderThickness = "1";
        }

        private void ScreenItemBorder_Drop_1(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // Clears the DragEnter highlight first, so it is removed even when the drop is
                // ignored or throws.
                this.viewModel.DropEnterBorderColor = "#FF0768C9";
                this.viewModel.DropEnterBorderThickness = "1";

                // 获取PngImage控件上传过来的数据.
                SignalListItem signalListItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;

                // 判断拖入的数据是否在信号列表中.
                if (signalListItem != null && EvdeVex.Core.Datas.AthenaIIData.SignalInfoList.ContainsKey(signalListItem.ID))
                {
                    // 信号列表中的信号源信息.
                    EvdeVex.Common.Models.SignalInfo draggedSignalInfo = EvdeVex.Core.Datas.AthenaIIData.SignalInfoList[signalListItem.ID];

                    // 构建新窗口信息.
                    EvdeVex.Common.Models.InputCardWinInfo inputCardWinInfo = new EvdeVex.Common.Models.InputCardWinInfo();
                    inputCardWinInfo.ID = 0;
                    // The slot comes from the dragged signal, not from the cell's own SlotID.
                    inputCardWinInfo.SlotID = draggedSignalInfo.SlotID;
                    // Covers one cell with inclusive end coordinates: with HorizontalPixel 1920
                    // and VerticalPixel 1080, column 1 and row 0 give X0 1920, X1 3839, Y0 0 and
                    // Y1 1079.
                    inputCardWinInfo.X0 = this.ColumnNumber * this.ParentWall.HorizontalPixel;
                    inputCardWinInfo.Y0 = this.RowNumber * this.ParentWall.VerticalPixel;
                    inputCardWinInfo.X1 = (this.ColumnNumber + 1) * this.ParentWall.HorizontalPixel - 1;
                    inputCardWinInfo.Y1 = (this.RowNumber + 1) * this.ParentWall.VerticalPixel - 1;
                    inputCardWinInfo.SourceInfo.ID = draggedSignalInfo.ID;
                    inputCardWinInfo.SourceInfo.HStart = draggedSignalInfo.HStart;
                    inputCardWinInfo.SourceInfo.VStart = draggedSignalInfo.VStart;
                    // Sub-channel signals keep their start offsets but get size 0 in both
                    // directions; other signals copy the signal's own size.
                    if (signalListItem.IsSubChannel)
                    {
                        inputCardWinInfo.SourceInfo.HSize = 0;
                        inputCardWinInfo.SourceInfo.VSize = 0;
                    }
                    else
                    {
                        inputCardWinInfo.SourceInfo.HSize = draggedSignalInfo.HSize;
                        inputCardWinInfo.SourceInfo.VSize = draggedSignalInfo.VSize;
                    }

                    // 打开一个显示窗口.
                    this.ParentWall.OpenNewWindowRequest(inputCardWinInfo);
                }
            }
            catch (Exception ex)
            {
                // Errors from the lookup or the request are logged and swallowed, so a failed drop
                // does not propagate out of the handler.
                logger.Error(ex.Message, ex);
            }
        }

        #endregion 拖放

        #region 窗口分割数修改

        /// <summary>
        /// 修改窗口分割数事件处理.
        /// </summary>
        /// <param name="count">请求分割数.</param>
        public void UpdateSplitCount(int count)
        {
            // Counts 1 to 4 leave at most one overlay visible; any other count changes nothing and
            // keeps whatever overlay was showing.
            switch (count)
            {
                case 1:
                    {
                        this.viewModel.TwoSplitVisible = Visibility.Collapsed;
                        this.viewModel.ThreeSplitVisible = Visibility.Collapsed;
                        this.viewModel.FourSplitVisible = Visibility.Collapsed;
                        break;
                    }
                case 2:
                    {
                        this.viewModel.TwoSplitVisible = Visibility.Visible;
                        this.viewModel.ThreeSplitVisible = Visibility.Collapsed;
                        this.viewModel.FourSplitVisible = Visibility.Collapsed;
                        break;
                    }
                case 3:
                    {
                        this.viewModel.TwoSplitVisible = Visibility.Collapsed;
                        this.viewModel.ThreeSplitVisible = Visibility.Visible;
                        this.viewModel.FourSplitVisible = Visibility.Collapsed;
                        break;
                    }
                case 4:
                    {
                        this.viewModel.TwoSplitVisible = Visibility.Collapsed;
                        this.viewModel.ThreeSplitVisible = Visibility.Collapsed;
                        this.viewModel.FourSplitVisible = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        #endregion 窗口分割数修改
    }

    /// <summary>
    /// Every property raises PropertyChanged by name; SlotID is a plain field and sends no
    /// notification.
    /// </summary>
    public class ScreenBackSignalItemViewModel : BindableBase
    {
        /// <summary>
        /// 序号.
        /// </summary>
        private string numText = string.Empty;

        /// <summary>
        /// slot号.
        /// </summary>
        public int SlotID = -1;

        /// <summary>
        /// 序号属性.
        /// </summary>
        public string NumText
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

        /// <summary>
        /// 二分屏切换显示.
        /// </summary>
        private Visibility twoSplitVisible = Visibility.Collapsed;

        /// <summary>
        /// 二分屏切换显示.
        /// </summary>
        public Visibility TwoSplitVisible
        {
            get
            {
                return this.twoSplitVisible;
            }
            set
            {
                this.twoSplitVisible = value;
                this.OnPropertyChanged("TwoSplitVisible");
            }
        }

        /// <summary>
        /// 三分屏切换显示.
        /// </summary>
        private Visibility threeSplitVisible;

        /// <summary>
        /// 三分屏切换显示.
        /// </summary>
        public Visibility ThreeSplitVisible
        {
            // The backing field has no initializer, so it starts as Visibility.Visible, the enum's
            // zero value, until UpdateSplitCount assigns it; the same holds for FourSplitVisible.
            get
            {
                return this.threeSplitVisible;
            }
            set
            {
                this.threeSplitVisible = value;
                this.OnPropertyChanged("ThreeSplitVisible");
            }
        }

        /// <summary>
        /// 四分屏切换显示.
        /// </summary>
        private Visibility fourSplitVisible;

        /// <summary>
        /// 四分屏切换显示.
        /// </summary>
        public Visibility FourSplitVisible
        {
            get
            {
                return this.fourSplitVisible;
            }
            set
            {
                this.fourSplitVisible = value;
                this.OnPropertyChanged("FourSplitVisible");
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
